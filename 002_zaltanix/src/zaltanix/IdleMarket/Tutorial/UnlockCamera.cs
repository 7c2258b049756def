/*
 * A tutorial action that unlocks the camera through TutorialSystem and finishes at once.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
	public class UnlockCamera : TutorialAction
	{
		public override void OnEnter()
		{
			TutorialSystem.UnlockCamera();
			Finish();
		}
	}
}
