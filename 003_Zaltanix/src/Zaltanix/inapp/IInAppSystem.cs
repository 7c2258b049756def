/*
 * Purchase contracts for in-app and in-game items; each callback receives its finished call, and
 * each exposes LastPurchaseResult.
 */
using zaltanix.corebase;

namespace zaltanix.inapp
{
	public interface IInAppSystem
	{
		PURCHASE_RESULT LastPurchaseResult { get; }

		void Purchase( InAppStaticModel inApp, string context, OnPurchaseEnds onPurchaseEnds );
	}

	public interface IInGameSystem
	{
		PURCHASE_RESULT LastPurchaseResult { get; }

		void Purchase( InGameStaticModel inGame, string context, OnInGamePurchaseEnds onPurchaseEnds );
	}
}
