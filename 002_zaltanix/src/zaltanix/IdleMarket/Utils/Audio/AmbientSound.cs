/*
 * Plays ambient clips on the required AudioSource, choosing the clip, volume and delay at random
 * each time. PrepareNextSound chooses these ahead of time. Update accumulates elapsed time and,
 * once the chosen delay has passed, plays the prepared clip and prepares the next one.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils.Audio
{
    [RequireComponent(typeof(AudioSource))]
    public class AmbientSound : MonoBehaviour
    {
        
        [SerializeField]
        private bool _loop;
        
        [SerializeField]
        [MinMaxSlider(0, 60, true)]
        private Vector2 _delay;
        
        [SerializeField]
        [MinMaxSlider(0, 1, true)]
        private Vector2 _volume;
        
        [SerializeField]
        [AssetList(Path = "_Audio/Sound/Ambient", AutoPopulate = false)]
        private List<AudioClip> _clips;
        
        private AudioSource _source;
        
        private float _timeSinceLastSound;
        
        private float _timeForNextSound;
        
        private AudioClip _nextSound;
        
        private float _volumeNextSound;
        
        private void Start()
        {
            _source = GetComponent<AudioSource>();
            _source.loop = _loop;
            // Zero Doppler level keeps pitch constant when the listener or source moves.
            _source.dopplerLevel = 0;
            // No clip has been prepared yet, so the first delay is only the random part.
            PrepareNextSound();
        }
        
        private void Update()
        {
            _timeSinceLastSound += Time.deltaTime;
            if (_timeSinceLastSound >= _timeForNextSound)
            {
                PlaySound(_nextSound, _volumeNextSound);
                PrepareNextSound();
            }
        }
        
        private void PlaySound(AudioClip sound, float volume)
        {
            _source.clip = sound;
            _source.volume = volume;
            // In loop mode, Play replaces whatever the source was playing; otherwise PlayOneShot
            // lets successive sounds overlap.
            if (_loop)
            {
                _source.loop = true;
                _source.Play();
            }
            else
            {
                _source.PlayOneShot(sound);
            }
        }
        
        private void PrepareNextSound()
        {
            _timeSinceLastSound = 0;
            _timeForNextSound = Random.Range(_delay.x, _delay.y);
            
            // _nextSound still holds the clip just played, so its length is added and the wait
            // starts after it ends. For example, a 7 s random delay plus a 3 s clip gives 10 s.
            if (_nextSound != null)
            {
                _timeForNextSound += _nextSound.length;
            }
            _volumeNextSound = Random.Range(_volume.x, _volume.y);
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count
            // - 1.
            _nextSound = _clips[Random.Range(0, _clips.Count)];
        }
    }
}
