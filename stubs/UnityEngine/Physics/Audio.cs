// Stand-in for UnityEngine's audio (AudioClip, AudioSource) and WWW: they hold values, play and fetch nothing.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }

    // Makes no request (the launch telemetry's answer is never read).
    public class WWW
    {
        public WWW(string url) { }
    }
}
