/*
 * Empty abstract base for PlayMaker state actions, tagged with the Zaltanix/Custom action
 * category.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Utils
{
	[ActionCategory("Zaltanix/Custom")]
	public abstract class CustomPlayMakerActions : FsmStateAction
	{
	}
}
