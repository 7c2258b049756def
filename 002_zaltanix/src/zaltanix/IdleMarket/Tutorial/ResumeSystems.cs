/*
 * Counterpart of PauseSystems: resumes the paused systems and ends the state at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class ResumeSystems : TutorialAction
    {
        public override void OnEnter()
        {
            TutorialSystem.ResumeSystems();
            Finish();
        }
    }
}
