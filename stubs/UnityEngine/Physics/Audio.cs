// Stand-in for UnityEngine's audio (AudioClip, AudioSource) and WWW: they hold values, play and fetch nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }

    // Makes no request: done at once, with no data and the error "offline".
    public class WWW : System.IDisposable
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public bool isDone => true;
        public string text => "";
        public byte[] bytes => new byte[0];
        public string error => "offline";
        public void Dispose() { }
    }
}
