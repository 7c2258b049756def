/*
 * Builds DOTween sequences for a floating money label: it is placed at a world point plus _offset,
 * turned so its forward axis points away from the main camera, then moved and faded. Show fades in
 * while moving, Stay only moves, Hide fades out, and ShowAndHide runs the whole cycle in one
 * sequence. Each sequence is tagged with the id "Gameplay".
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Zaltanix.IdleMarket.Utils {
	public class MoneyFeedback : MonoBehaviour {
		[SerializeField]
		TextMeshPro _label = default;

		[SerializeField]
		Vector3 _offset = default;

		public Sequence Show(double amount, Vector3 point, float duration = 0.2f) {
			Sequence sequence = DOTween.Sequence();
			// Without a label, an empty sequence is still returned, so callers can chain or play
			// it without a null check.
			if (_label == null) {
				return sequence;
			}
			
			sequence.SetId("Gameplay");
			// Text, position and rotation are set inside a callback, so they take effect when the
			// sequence plays rather than when Show is called.
			sequence.AppendCallback(() => {
				Camera cam = Camera.main;
				if (cam != null) {
					_label.text = amount.ToShortUnitWithUnits();
					_label.transform.position = point + _offset;

					Vector3 dir = (_label.transform.position - cam.transform.position).normalized;
					// A zero direction means the label sits exactly at the camera, where
					// LookRotation has no direction, so the rotation is left as it was.
					if (dir != Vector3.zero) {
						_label.transform.rotation = Quaternion.LookRotation(dir);
					}
				}
			});
			// DOMoveY moves to an absolute world Y of 3, not up by 3 from the current height.
			sequence.Append(_label.transform.DOMoveY(3, duration).SetEase(Ease.OutBack));
			// Inserting at time 0 runs the fade in parallel with the move instead of after it.
			sequence.Insert(0, _label.DOFade(1, duration));
			
			return sequence;
		}
		
		public Sequence Stay(float duration = 0.2f) {
			Sequence sequence = DOTween.Sequence();
			sequence.SetId("Gameplay");
			sequence.Append(_label.transform.DOMoveY(3, duration).SetEase(Ease.Linear));
			return sequence;
		}
		
		public Sequence Hide(float duration = 0.2f) {
			Sequence sequence = DOTween.Sequence();
			sequence.SetId("Gameplay");
			sequence.Append(_label.transform.DOMoveY(3, duration));
			sequence.Insert(0, _label.DOFade(0, duration));
			return sequence;
		}
		
		public Sequence ShowAndHide(double amount, Vector3 point, float duration = 1f, float upValue = 3) {
			Sequence sequence = DOTween.Sequence();
			sequence.SetId("Gameplay");
			sequence.AppendCallback(() => {
				_label.text = amount.ToShortUnitWithUnits();
				_label.transform.position = point + _offset;
				
				Camera cam = Camera.main;
				if (cam != null) {
					Vector3 dir = (_label.transform.position - cam.transform.position).normalized;
					if (dir != Vector3.zero) {
						_label.transform.rotation = Quaternion.LookRotation(dir);
					}
				}
			});
			sequence.Append(_label.transform.DOMoveY(upValue, duration));
			sequence.Insert(0, _label.DOFade(1, duration * 0.5f));
			// With duration 1, the fade-in runs from 0 to 0.5 s, the fade-out from 0.5 to 0.7 s,
			// and the move lasts the full second, so the label rises unseen for its last 0.3 s.
			sequence.Insert(duration * 0.5f, _label.DOFade(0, duration * 0.2f));
			return sequence;
		}
	}
}
