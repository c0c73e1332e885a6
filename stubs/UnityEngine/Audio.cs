// Stands in for UnityEngine's AudioSource and AudioClip (silent: a source only tracks its play position).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public float spatialBlend;
        public float time;
        private bool playing;

        public void Play() => playing = true;

        public void Stop()
        {
            playing = false;
            time = 0;
        }

        private void Update()
        {
            if (!playing || clip == null) return;
            time += Time.unscaledDeltaTime;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else Stop();
        }
    }
}
