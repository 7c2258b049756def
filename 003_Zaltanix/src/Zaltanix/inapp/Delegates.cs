/*
 * Callback types: a raw purchase result, or the finished CallInApp or CallInGame.
 */
using zaltanix.coreserver.calls.inapp;

namespace zaltanix.inapp
{
	public delegate void OnPurchase( PURCHASE_RESULT result );

	public delegate void OnPurchaseEnds( CallInApp call );

	public delegate void OnInGamePurchaseEnds( CallInGame call );
}
