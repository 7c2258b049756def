/*
 * Audio manager with one AudioSource per category, created lazily on this GameObject the first
 * time a category is used. Play looks a clip up by name in the inspector list and starts it as a
 * one-shot, a replacing single play, a loop, or a queued entry. Fades and queues advance only when
 * the owner calls UpdateSystem, for example each frame. Each source is muted when either its saved
 * preference or the video-wide flag says so.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Core.Game.Audio
{
    /// <summary>
    /// Plays the game's clips by name. Each category has its own source, volume and saved mute
    /// state; clips are set per category in the inspector.
    /// </summary>
    public class AudioSystem : MonoBehaviour
    {
        public enum ECategory
        {
            None,
            Music,
            SFX,
            Sound,
            SoundEffect,
            UI,
            Ui,
            REWARDS,
            ParkingAmbience,
            MarketAmbience
        }

        public enum EPlayMode
        {
            OneShot,
            Once,
            Loop,
            Queue
        }

        public enum EPriority
        {
            Low,
            Important
        }

        [Serializable]
        public class CategoryClips
        {
            public ECategory category;
            public AudioClip[] clips;
        }

        private const string MUTE_KEY = "AUDIO_MUTE_";
        private const float DEFAULT_FADE = 0.5f;

        /// <summary>
        /// A category may appear in several entries; FindClip takes the first clip with a matching
        /// name in array order.
        /// </summary>
        [SerializeField] private CategoryClips[] _clips = new CategoryClips[0];

        private readonly Dictionary<ECategory, AudioSource> _sources = new Dictionary<ECategory, AudioSource>();
        private readonly Dictionary<ECategory, float> _volumes = new Dictionary<ECategory, float>();
        /// <summary>
        /// Volume units per second, set by SetVolume.
        /// </summary>
        private readonly Dictionary<ECategory, float> _fadeSpeeds = new Dictionary<ECategory, float>();
        private readonly Dictionary<ECategory, List<AudioClip>> _queues = new Dictionary<ECategory, List<AudioClip>>();
        /// <summary>
        /// Set by VideoMuteAll and combined with each category's saved mute state.
        /// </summary>
        private bool _videoMuted;

        public void UpdateSystem(float deltaTime)
        {
            foreach (var pair in _sources)
            {
                AudioSource source = pair.Value;
                float target = GetVolume(pair.Key);
                if (source.volume != target)
                {
                    float speed;
                    // With no stored speed, or a speed of zero, the volume snaps straight to its
                    // target.
                    if (!_fadeSpeeds.TryGetValue(pair.Key, out speed) || speed <= 0)
                        source.volume = target;
                    else
                        source.volume = Mathf.MoveTowards(source.volume, target, speed * deltaTime);
                }

                // A queued clip starts when the one before it has ended.
                List<AudioClip> queue;
                if (_queues.TryGetValue(pair.Key, out queue) && queue.Count > 0 && !source.isPlaying)
                {
                    AudioClip next = queue[0];
                    queue.RemoveAt(0);
                    source.clip = next;
                    source.loop = false;
                    source.Play();
                }
            }
        }

        public void Play(string id, ECategory category = ECategory.SFX, float pitch = 1f, EPlayMode playMode = EPlayMode.OneShot, EPriority priority = EPriority.Low)
        {
            AudioClip clip = FindClip(id, category);
            if (clip == null)
            {
                Debug.LogWarning("AudioSystem: no clip " + id + " in " + category);
                return;
            }

            // Pitch is set on the shared category source, so it also changes whatever that source
            // is already playing.
            AudioSource source = GetSource(category);
            source.pitch = pitch;
            switch (playMode)
            {
                case EPlayMode.OneShot:
                    source.PlayOneShot(clip);
                    break;
                case EPlayMode.Once:
                // Once and Loop replace the source's current clip; the only difference is the loop
                // flag.
                case EPlayMode.Loop:
                    source.clip = clip;
                    source.loop = playMode == EPlayMode.Loop;
                    source.Play();
                    break;
                case EPlayMode.Queue:
                    // An idle source starts the clip at once instead of queuing it; the break
                    // keeps the clip from also being enqueued.
                    if (!source.isPlaying)
                    {
                        source.clip = clip;
                        source.loop = false;
                        source.Play();
                        break;
                    }
                    List<AudioClip> queue;
                    if (!_queues.TryGetValue(category, out queue))
                    {
                        queue = new List<AudioClip>();
                        _queues[category] = queue;
                    }
                    // Important clips go before the ones already waiting.
                    if (priority == EPriority.Important)
                        queue.Insert(0, clip);
                    else
                        queue.Add(clip);
                    break;
            }
        }

        /// <summary>
        /// Looks in the category's clips; with no category, in all of them.
        /// </summary>
        public AudioClip FindClip(string id, ECategory category)
        {
            foreach (CategoryClips entry in _clips)
            {
                if (entry == null || entry.clips == null)
                    continue;
                if (category != ECategory.None && entry.category != category)
                    continue;
                foreach (AudioClip clip in entry.clips)
                {
                    // Matching is on the clip asset's name, exact and case-sensitive.
                    if (clip != null && clip.name == id)
                        return clip;
                }
            }
            return null;
        }

        public void PlayRandomMusic()
        {
            var musics = new List<AudioClip>();
            foreach (CategoryClips entry in _clips)
            {
                if (entry != null && entry.category == ECategory.Music && entry.clips != null)
                    musics.AddRange(entry.clips);
            }
            if (musics.Count == 0)
                return;

            // Random.Range with ints excludes the upper bound, so the index stays within the list;
            // Play then looks the clip up again by name.
            Play(musics[UnityEngine.Random.Range(0, musics.Count)].name, ECategory.Music, 1f, EPlayMode.Loop);
        }

        public void Stop(ECategory category)
        {
            // Clearing the queue first stops UpdateSystem from starting the next clip after the
            // stop.
            if (_queues.ContainsKey(category))
                _queues[category].Clear();
            if (_sources.ContainsKey(category))
                _sources[category].Stop();
        }

        public void StopAll()
        {
            // Only categories that already have a source are stopped.
            foreach (ECategory category in new List<ECategory>(_sources.Keys))
                Stop(category);
        }

        /// <summary>
        /// The mute state is saved, so it holds on the next start.
        /// </summary>
        public bool IsMute(ECategory category)
        {
            // The key is the prefix plus the enum name, e.g. AUDIO_MUTE_Music; any stored value
            // other than 1 reads as unmuted.
            return PlayerPrefs.GetInt(MUTE_KEY + category, 0) == 1;
        }

        public void Mute(ECategory category)
        {
            PlayerPrefs.SetInt(MUTE_KEY + category, 1);
            // The new state is applied at once, and GetSource creates a source if the category has
            // none yet.
            RefreshMute(category);
        }

        public void Unmute(ECategory category)
        {
            PlayerPrefs.SetInt(MUTE_KEY + category, 0);
            RefreshMute(category);
        }

        /// <summary>
        /// The volume moves to its new value over fadeTime seconds; 0 sets it at once.
        /// </summary>
        public void SetVolume(ECategory category, float volume, float fadeTime = DEFAULT_FADE)
        {
            _volumes[category] = volume;
            AudioSource source = GetSource(category);
            // The speed comes from the distance at call time so the fade lasts fadeTime, e.g. 0.2
            // to 1 over 0.5 s gives 1.6 per second.
            _fadeSpeeds[category] = fadeTime > 0 ? Mathf.Abs(volume - source.volume) / fadeTime : 0;
            if (fadeTime <= 0)
                source.volume = volume;
        }

        /// <summary>
        /// Silences every category while a video plays, and gives back each saved mute state after.
        /// </summary>
        public void VideoMuteAll(bool mute)
        {
            _videoMuted = mute;
            // Only existing sources are refreshed; sources made later pick up the flag inside
            // GetSource.
            foreach (ECategory category in _sources.Keys)
                RefreshMute(category);
        }

        private float GetVolume(ECategory category)
        {
            float volume;
            // A category with no set volume plays at full volume 1.
            return _volumes.TryGetValue(category, out volume) ? volume : 1f;
        }

        private void RefreshMute(ECategory category)
        {
            GetSource(category).mute = _videoMuted || IsMute(category);
        }

        private AudioSource GetSource(ECategory category)
        {
            AudioSource source;
            if (!_sources.TryGetValue(category, out source))
            {
                // Each new category adds another AudioSource component to this GameObject, so
                // sources are never shared between categories.
                source = gameObject.AddComponent<AudioSource>();
                source.playOnAwake = false;
                // Starting at the stored volume means a new source never fades in; for SetVolume
                // on an unused category, the speed computed next is zero.
                source.volume = GetVolume(category);
                _sources[category] = source;
                source.mute = _videoMuted || IsMute(category);
            }
            return source;
        }
    }
}
