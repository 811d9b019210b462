// Stand-in for Unity's audio: AudioClip (AudioClip.Create makes the blank placeholders),
// AudioSource whose time runs while it plays, and the AudioMixer's exposed parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying;
        public float time;
        /// <summary>The last clip given to PlayOneShot.</summary>
        public AudioClip lastOneShot;

        public void Play() { if (clip == null) return; time = 0; isPlaying = true; }
        public void Stop() { isPlaying = false; time = 0; }
        public void PlayOneShot(AudioClip c) => lastOneShot = c;

        /// <summary>Audio runs on real time, whatever the time scale.</summary>
        internal void Tick(float dt)
        {
            if (!isPlaying || clip == null) return;
            time += dt;
            if (time < clip.length) return;
            if (loop) time -= clip.length; else Stop();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { if (!parameters.TryGetValue(name, out value)) value = 0; return true; }
        public override string ToString() => string.Join(", ", parameters);
    }
}
