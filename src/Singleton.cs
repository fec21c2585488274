using UnityEngine;

/// <summary>
/// Manager singleton: made on first use on a new object named after T, kept across scene loads, and
/// made again if it was destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    public static T Get
    {
        get
        {
            if (!_instance)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
            }
            return _instance;
        }
    }
}
