/*
 * A tutorial action that releases the camera from a scene element and finishes at once.
 */
namespace Zaltanix.IdleMarket.Tutorial
{
	public class UnlockCameraFromSceneElement : TutorialAction
	{
		public override void OnEnter()
		{
			TutorialSystem.UnlockCameraFromSceneElement();
			Finish();
		}
	}
}
