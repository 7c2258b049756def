/*
 * An abstract base that files derived PlayMaker actions under the iOS category.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Utils.iOS {
	[ActionCategory("iOS")]
	public abstract class iOSAction : FsmStateAction {}
}
