// Stand-in for Unity's audio (UnityEngine, UnityEngine.Audio): sources track play state and time, mixers keep their parameters; no sound is made.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
    }

    public sealed class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_Delay;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        [field: NonSerialized] public float time { get; set; }

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public bool isPlaying => m_Playing;

        public void Play()
        {
            m_Playing = true;
            m_Delay = 0f;
            time = 0f;
        }

        /// <summary>
        /// This stub does nothing here and leaves isPlaying unchanged, while Unity plays the clip
        /// once over whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }

        public void Stop()
        {
            m_Playing = false;
            time = 0f;
        }

        // Playback runs on game time; a clip that is not looped stops at its end.
        private void Update()
        {
            if (!m_Playing) return;
            if (m_Delay > 0f)
            {
                m_Delay -= Time.deltaTime;
                return;
            }
            time += Time.deltaTime * Mathf.Abs(pitch);
            if (clip == null || clip.length <= 0f || time < clip.length) return;
            if (loop) time %= clip.length;
            else Stop();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [NonSerialized] private Dictionary<string, float> m_Values;

        private Dictionary<string, float> Values => m_Values ??= new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            Values[name] = value;
            // This stub stores any name and always returns true, while Unity returns false when
            // the mixer has no exposed parameter of that name.
            return true;
        }
    }
}
