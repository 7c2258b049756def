/*
 * Drives the alert Animator's IsVisible flag. Initialize jumps the Hide state to its end before
 * clearing the flag.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils {
	public class WorldNotificationAlert : MonoBehaviour {
		[SerializeField]
		Animator _animator = default;

		public void Initialize() {
			_animator.Play("Hide", 0, 1);
			Hide();
		}

		public void Show() {
			_animator.SetBool("IsVisible", true);
		}
		public void Hide() {
			_animator.SetBool("IsVisible", false);
		}
	}
}
