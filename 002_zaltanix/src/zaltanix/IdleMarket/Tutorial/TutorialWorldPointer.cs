/*
 * Moves a world-space pointer and toggles its animator's "IsVisible" flag inside DOTween sequences
 * tagged "UI", then waits one second before calling back. Neither method returns its sequence.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.Tutorial
{
	public class TutorialWorldPointer : MonoBehaviour
	{
		[SerializeField] private Animator _animator;

		public void Show(Vector3 worldPoint, Action onFinished = null)
		{
			var sequence = DOTween.Sequence();

			// The "UI" id lets DOTween calls that target that id pause or kill this sequence.
			sequence.SetId("UI");

			sequence.AppendCallback(() =>
			{
				transform.position = worldPoint;
				_animator.SetBool("IsVisible", true);
			});

			// A fixed one-second wait runs before onFinished is invoked.
			sequence.AppendInterval(1);

			sequence.AppendCallback(() =>
			{
				onFinished?.Invoke();
			});
		}
		
		public void Hide(Action onFinished = null)
		{
			var sequence = DOTween.Sequence();
			
			sequence.SetId("UI");
			
			sequence.AppendCallback(() =>
			{
				_animator.SetBool("IsVisible", false);
			});

			sequence.AppendInterval(1);

			sequence.AppendCallback(() =>
			{
				onFinished?.Invoke();
			});
		}
	}
}
