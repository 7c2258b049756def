/*
 * Builds a position tween on this object's transform in Awake, playing or paused, and clears the
 * field when the tween is killed.
 */
using DG.Tweening;
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public float duration = 1f;
		public Ease ease = Ease.OutQuad;
		public Vector3 endVec3;
		public float delay;
		public bool autoPlay = true;
		public bool autoKill = true;

		public TweenCallback onComplete;

		public Tween tween;


		void Awake()
		{
			tween = transform.DOMove(endVec3, duration)
				.SetEase(ease)
				.SetAutoKill(autoKill)
				.OnKill(() => { tween = null; });
			// onComplete is only attached here, so it must be set before Awake runs.
			if (onComplete != null)
				tween.OnComplete(onComplete);

			if (autoPlay)
				tween.Play();
			else
				tween.Pause();
		}

		public void DOPlayForward()
		{
			DOTween.PlayForward(gameObject);
		}

	}
}
