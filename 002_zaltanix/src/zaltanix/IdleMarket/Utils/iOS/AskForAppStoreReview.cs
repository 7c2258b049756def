/*
 * A PlayMaker action that, on entering its state, looks up the title and message keys through
 * Language.Get with category "UI". It passes them with the app id to RequestReview and finishes at
 * once.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Utils.iOS {
    public class AskForAppStoreReview : iOSAction {
        public FsmString TitleKey;
        public FsmString MessageKey;
        public FsmString AppId;

        public override void OnEnter() {
            string title = Language.Get(TitleKey.Value, "UI");
            string message = Language.Get(MessageKey.Value, "UI");
            RequestReview(title, message, AppId.Value);
            Finish();
        }

        public void RequestReview(string title, string message, string iTunesAppId) {
        }
    }
}
