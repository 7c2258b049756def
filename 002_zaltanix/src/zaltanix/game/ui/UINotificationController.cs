/*
 * Reacts to the game event "Notification" by showing a DoozyUI notification that lasts 5 seconds;
 * every other event is ignored.
 */
using DoozyUI;
using UnityEngine;

namespace zaltanix.game.ui
{
	public class UINotificationController : MonoBehaviour
	{

		public void OnGameEvent(string gameEvent)
		{
			if (gameEvent == "Notification")
			{
				UIManager.ShowNotification("Notification", 5f, true,
					"", "Quick notification \n 5 seconds lifetime");
			}
		}
	}
}
