/*
 * Replays an Animation component's clip in a loop with a random pause between plays. Initialize
 * runs once, caching the clip length and starting the loop if automatic activation is set. Start
 * calls Initialize, and callers may also call it earlier. After each play, the coroutine waits the
 * clip length plus a random delay.
 */
using System.Collections;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils.Animations
{
    public class AnimationLoopWithRandomDelay : MonoBehaviour
    {
        [SerializeField]
        private Animation _animation;
        
        [SerializeField]
        private float _minTimeDelay;
        
        [SerializeField]
        private float _maxTimeDelay;
        
        [SerializeField]
        private bool _activationAutomatically;

        private bool _active;
        
        private bool _isInitialized;
        
        private float _animationDuration;
        
        private void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            // The guard makes repeated calls, including the one from Start, do nothing after the
            // first.
            if (!_isInitialized)
            {
                _isInitialized = true;
                _animationDuration = _animation.clip.length;
                if (_activationAutomatically)
                {
                    ActivateLoop();
                }
            }
        }

        public void ActivateLoop()
        {
            _active = true;
            StartCoroutine(OnAnimationFinished());
        }
        
        public void StopLoop()
        {
            _active = false;
            // Stops every coroutine on this component, not just the loop.
            StopAllCoroutines();
        }
        
        private IEnumerator OnAnimationFinished()
        {
            for (;;)
            {
                // While inactive, the coroutine keeps waiting without playing. It ends only when
                // the Animation reference becomes null or StopLoop stops it.
                if (_active)
                {
                    if (_animation == null)
                    {
                        break;
                    }
                    _animation.Play();
                }
                float randomTime = Random.Range(_minTimeDelay, _maxTimeDelay);
                // Example: a 2–5 s delay range with a 1.5 s clip waits between 3.5 and 6.5 s per
                // cycle.
                yield return new WaitForSeconds(randomTime + _animationDuration);
            }
        }
    }
}
