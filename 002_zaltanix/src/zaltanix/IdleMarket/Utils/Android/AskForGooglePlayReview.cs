/*
 * Sets the shop-build review flag, requests a review, and finishes the state when the review
 * callback fires.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Utils.Android
{
    public class AskForGooglePlayReview : AndroidActions
    {
        public override void OnEnter()
        {
            ReviewSystem.HasToAskForReviewOnShopBuild = true;

            ReviewSystem.AskForReview(() => Finish());
        }
    }
}
