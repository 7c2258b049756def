/*
 * A tutorial action that clears the input, selection and camera locks, then finishes.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
	public class UnlockInput : TutorialAction
	{
		public override void OnEnter()
		{
			TutorialSystem.UnlockInput();
			Finish();
		}
	}
}
