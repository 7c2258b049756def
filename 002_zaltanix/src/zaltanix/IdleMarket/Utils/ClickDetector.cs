/*
 * Invokes OnClicked on mouse-down over this object's collider, but while the injected input filter
 * is on, only when this object's name is the allowed clickableObject.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;
using zaltanix.input;

namespace Zaltanix.IdleMarket.Utils
{
	public class ClickDetector : MonoBehaviour
	{
		public Button.ButtonClickedEvent OnClicked;

		[Inject]
		protected FilteredInputModule Input { get; private set; }

		protected void OnMouseDown()
		{
			if(!Input.isFilterEnabled || Input.clickableObject == this.name)
				OnClicked.Invoke();
		}
	}
}
