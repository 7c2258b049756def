/*
 * Shows a waiting popup while a session refresh call runs.
 */
using Zaltanix.IdleMarket.Calls;
using Zaltanix.IdleMarket.UI;
using zaltanix.coreserver.calls;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskRefreshSession : Task
	{
		[Inject] private CallFactory _callFactory = default;

		protected override void DoStart()
		{
			UISystem uiSystem = Object.FindObjectOfType<UISystem>();
			uiSystem.Popups.ShowWaitingServerResponsePopup();

			// Success and failure both hide the popup and complete the task, so the task chain
			// goes on either way; a failure only logs an error.
			_callFactory.Create<CallRefreshSession>().Call(
				( CallBase call ) =>
				{
					uiSystem.Popups.HideCurrentPopup();
					Debug.Log( "Sessions refreshed correctly." );
					Complete();
				},
				( CallBase call ) =>
				{
					uiSystem.Popups.HideCurrentPopup();
					Debug.LogError( "Failed to refresh session." );
					Complete();
				} );
		}
	}
}
