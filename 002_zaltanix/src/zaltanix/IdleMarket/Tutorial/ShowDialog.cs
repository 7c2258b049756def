/*
 * Shows a dialog line by localization key and sheet with a chosen face and finishes only after the
 * system's line callback.
 */
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class ShowDialog : TutorialAction
    {
        public FsmString MessageKey;
        public FsmString MessageSheet;
        public FsmBool HideOnExit;
        public TutorialDialog.Face Face;

        public override void OnEnter()
        {
            TutorialSystem.ShowDialog(MessageKey.Value, MessageSheet.Value, Face, OnLineDispached);
        }

        /// <summary>
        /// With HideOnExit set, Finish waits for the hide to complete; otherwise the dialog stays
        /// on screen as the state ends.
        /// </summary>
        private void OnLineDispached()
        {
            if (HideOnExit.Value)
            {
                TutorialSystem.HideDialog(Finish);
            }
            else
            {
                Finish();
            }
        }
    }
}
