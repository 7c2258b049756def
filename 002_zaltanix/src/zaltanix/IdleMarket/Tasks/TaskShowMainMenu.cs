/*
 * Asks the UI system to show the main menu and completes only when the shown callback fires.
 */
using Zaltanix.IdleMarket.UI;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskShowMainMenu : Task
	{
		[Inject] private UISystem _uiSystem = default;

		protected override void DoStart()
		{
			_uiSystem.ShowMainMenu( 0f, OnMainMenuShown );
		}

		private void OnMainMenuShown()
		{
			Complete();
		}
	}
}
