/*
 * A market action that reapplies the tutorial variables for the tutorial controller's current
 * controller and then finishes at once.
 */
using Tutorial = Zaltanix.IdleMarket.Tutorial;

namespace Zaltanix.IdleMarket.Market
{
	public class RefreshVariables : MarketAction
	{
		public override void OnEnter()
		{
			Tutorial.TutorialsController tutorialController = GameplaySystem.TutorialSystem.Controller;
			tutorialController.SetVariables(tutorialController.CurrentController);
			Finish();
		}
	}
}
