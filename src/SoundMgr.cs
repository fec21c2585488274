/*
 * Component on the persistent SoundMgr object; in Awake it caches AudioSources from the children
 * named "BGM" and "Sound".
 */
using UnityEngine;

public class SoundMgr : MonoBehaviour {
    public AudioSource bgm { get; private set; }
    public AudioSource sound { get; private set; }

    void Awake()
    {
        Transform trans = transform;
        bgm = trans.Find("BGM").GetComponent<AudioSource>();
        sound = trans.Find("Sound").GetComponent<AudioSource>();
    }
}
