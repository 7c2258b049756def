/*
 * Base for PlayMaker actions in the Android category; Zenject injects the shared ReviewSystem.
 */
using HutongGames.PlayMaker;
using Zenject;

namespace Zaltanix.IdleMarket.Utils.Android
{
    [ActionCategory("Android")]
    public abstract class AndroidActions : FsmStateAction
    {
        [Inject] protected ReviewSystem ReviewSystem { get; private set; }
    }
}
