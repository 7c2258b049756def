// Stand-in for UnityEngine's audio (AudioSource, AudioClip, AudioListener, AudioMixer) (engine not available here): sources keep their settings and play for the clip's length, silently.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour, ITicked
    {
        bool m_playing, m_paused, m_woke;
        float m_time;

        public AudioSource() { Ticker.Add(this); }

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool isPlaying => m_playing && !m_paused;
        public float time { get => m_time; set => m_time = value; }

        // What was played (clip names, one-shots included), for checks.
        public List<string> PlayedClips { get; } = new List<string>();

        public void Play() { if (clip == null) return; m_playing = true; m_paused = false; m_time = 0f; PlayedClips.Add(clip.name); }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        /// <summary>
        /// Only records the clip name and no sound plays, whereas Unity plays the clip once
        /// alongside whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) PlayedClips.Add(clip.name); }
        public void Stop() { m_playing = false; m_paused = false; m_time = 0f; }
        public void Pause() { if (m_playing) m_paused = true; }

        void ITicked.Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (!m_woke) { m_woke = true; if (playOnAwake && !m_playing) Play(); }
            if (!m_playing || m_paused || clip == null) return;
            m_time += deltaTime * Mathf.Abs(pitch);
            if (m_time < clip.length) return;
            if (loop && clip.length > 0f) m_time %= clip.length;
            else { m_playing = false; m_time = 0f; }
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// No members are exposed here, whereas Unity's mixer offers SetFloat, GetFloat and ClearFloat
    /// for its exposed parameters.
    /// </summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_values = new Dictionary<string, float>();
    }
}
