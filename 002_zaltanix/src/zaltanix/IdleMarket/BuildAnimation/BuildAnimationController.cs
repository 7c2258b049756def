/*
 * Shows one shared effect object over a newly built zone for a set time, then hides it and runs a
 * callback. Play starts a coroutine that asks the injected market's view for the zone's transform,
 * moves the effect there and shows it, waits _duration seconds, hides it and invokes onFinished.
 * Initialize stops every running play and hides the effect, so a callback still waiting is then
 * never invoked.
 */
using System;
using System.Collections;
using Zaltanix.IdleMarket.Market;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.BuildAnimation
{
    /// <summary>
    /// Shows the build effect over a newly built zone for a while, then calls back.
    /// </summary>
    public class BuildAnimationController : MonoBehaviour
    {
        [SerializeField] private GameObject _effect;
        [SerializeField] private float _duration = 1.5f;

        [Inject] private MarketSystem _marketSystem;

        public void Initialize()
        {
            StopAllCoroutines();
            if (_effect != null)
                _effect.SetActive(false);
        }

        public void Play(string zone, Action onFinished)
        {
            StartCoroutine(PlayAnimation(zone, onFinished));
        }

        private IEnumerator PlayAnimation(string zone, Action onFinished)
        {
            Transform target = _marketSystem.View.GetTransformFor(zone);
            if (_effect != null && target != null)
            {
                _effect.transform.position = target.position;
                _effect.SetActive(true);
            }

            yield return new WaitForSeconds(_duration);

            if (_effect != null)
                _effect.SetActive(false);
            onFinished?.Invoke();
        }
    }
}
