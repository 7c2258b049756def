/*
 * Keeps the ask count, a reviewed flag and an ask-on-shop-build flag in PlayerPrefs, so they
 * persist between sessions. AskForReview refuses once three asks are used or the user has
 * accepted; otherwise it counts the ask and shows a yes/no popup. Accepting marks the user as
 * reviewed, then hands off to a platform-specific store call. Each branch ends by calling
 * onFinished, either directly or from a popup button. The constructor also subscribes to
 * ShopBuildEvent and filters those events for generators at level 1.
 */
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;
using System;

namespace Zaltanix.IdleMarket.Utils {
    /// <summary>
    /// Handles requests to the stores to get a review from the user.
    /// </summary>
    public class ReviewSystem {

        [Zenject.Inject]
        private zaltanix.corebase.GameSettings _gameSettings;

        protected MarketSystem MarketSystem { get; private set; }
        protected UISystem UISystem { get; private set; }
        protected IMessageBus MessageBus { get; private set; }
        protected TutorialSystem TutorialSystem { get; private set; }

        /// <summary>
        /// AskForReview stops once AskCount reaches this, so at most three asks are counted across
        /// all sessions.
        /// </summary>
        private const int AskCountMax = 3;
        private const string AskForReviewOnShopBuildKey = "REVIEW_ASK_ON_SHOP_BUILD";
        private const string ReviewTitleKey = "REVIEW_TITLE";
        private const string ReviewMessageKey = "REVIEW_DESCRIPTION";
        private const string AskCountKey = "REVIEW_ASK_COUNT";
        private const string HasReviewedKey = "REVIEW_HAS_REVIEWED";

        public bool HasToAskForReviewOnShopBuild {
            // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install this and
            // HasReviewed read false and AskCount reads 0.
            get { return UnityEngine.PlayerPrefs.GetInt(AskForReviewOnShopBuildKey) == 1; }
            set { UnityEngine.PlayerPrefs.SetInt(AskForReviewOnShopBuildKey, value ? 1 : 0); }
        }

        public int AskCount {
            get { return UnityEngine.PlayerPrefs.GetInt(AskCountKey); }
            private set { UnityEngine.PlayerPrefs.SetInt(AskCountKey, value); }
        }

        public bool HasReviewed { 
            get { return UnityEngine.PlayerPrefs.GetInt(HasReviewedKey) == 1; }
            private set { UnityEngine.PlayerPrefs.SetInt(HasReviewedKey, value ? 1 : 0); }
        }

        public ReviewSystem(MarketSystem marketSystem, UISystem uiSystem, IMessageBus messageBus, TutorialSystem tutorialSystem) {
            MarketSystem = marketSystem;
            UISystem = uiSystem;
            MessageBus = messageBus;
            TutorialSystem = tutorialSystem;
            // Subscribing in the constructor means shop build events are handled as soon as the
            // system is created.
            MessageBus.Subscribe<ShopBuildEvent>(OnGeneratorLeveledUp);
        }

        public void AskForReview(Action onFinished = null) {
            // The count check comes before the reviewed check; both refusal branches still call
            // onFinished so a waiting caller can continue.
            if (AskCount >= AskCountMax) {
                DortanorLog.Log("#Review# Review has been asked too many times. Ignoring review request.");
                onFinished?.Invoke();
            }
            else if (HasReviewed) {
                DortanorLog.Log("#Review# User has already reviewed the game. Ignoring review request.");
                onFinished?.Invoke();
            }
            else {
                // The count rises before any popup appears, so a declined popup still uses up an
                // ask. Counts 0, 1 and 2 pass, and 3 is refused.
                AskCount++;
                AskForAndroidReview(onFinished);
            }
        }

        void OnGeneratorLeveledUp(IMessageBusEvent eventData) {
            // The event is ignored unless the ask-on-shop-build flag is set and no tutorial is
            // running.
            if (!HasToAskForReviewOnShopBuild || TutorialSystem.IsAnyTutorialRunning) { return; }
            // The cast yields null for any other event type, and that event is then dropped.
            ShopBuildEvent evnt = eventData as ShopBuildEvent;
            if(evnt != null) {
                GeneratorModel generatorModel = MarketSystem.FindModel(evnt.Generator.GetId());
                // Only a generator whose model exists and is at level 1 is passed on to
                // OnShopBuilt.
                if (generatorModel != null && generatorModel.level == 1) {
                    OnShopBuilt(generatorModel);
                }
            }
        }

        private void OnShopBuilt(GeneratorModel model) {

        }

        private void AskForAndroidReview(Action onFinished = null) {
            // When IsCN is true, no popup is shown, but the ask was already counted in
            // AskForReview.
            if (UToolsVersionUtil.IsCN)
            {
                onFinished?.Invoke();
            }
            else
            {
				// The title and message are passed as keys, not as final text.
				UISystem.Popups.ShowBinaryChoicePopup(ReviewTitleKey, ReviewMessageKey, () =>
				{
					// Set first, so later AskForReview calls are refused whether or not the store
					// call succeeds.
					HasReviewed = true;

					DortanorLog.Log("五星好评", UnityEngine.Application.identifier);

					if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
					{
						GMGSDK.jumpToGP();
					}
					else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
					{
						string iOSAppUrl = string.Format("itms-apps://itunes.apple.com/cn/app/id{0}?mt=8&action=write-review", "YOUR_APP_STORE_ID");
						UnityEngine.Application.OpenURL(iOSAppUrl);
					}
					else
					{
						DortanorLog.Log("默认关闭");
					}
					// The accept callback hides the popup itself before calling onFinished; the
					// decline callback only calls onFinished.
					UISystem.Popups.HideCurrentPopup();
					onFinished?.Invoke();

				}, delegate {
					onFinished?.Invoke();
				});
			}
        }
    }
}
