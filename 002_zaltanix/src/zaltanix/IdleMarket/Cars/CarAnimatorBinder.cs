using System;
using UnityEngine;

// This is used to specify an animator bind to the Car Model.

namespace Zaltanix.IdleMarket.Cars {
	/// <summary>
	/// Forwards animation events and mouse clicks on the car model to whoever subscribes; nothing
	/// happens when no handler is set.
	/// </summary>
	public class CarAnimatorBinder : MonoBehaviour {
		public Animator Animator;
		public Action OnParkInFinished;
		public Action OnParkOutFinished; 
		public Action OnClicked;

		public void FinishParkIn() {
			OnParkInFinished?.Invoke();
		}

		public void FinishParkOut() {
			OnParkOutFinished?.Invoke();
		}

		private void OnMouseDown() {
			OnClicked?.Invoke();
		}
	}
}
