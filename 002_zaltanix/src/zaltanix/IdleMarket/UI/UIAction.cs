using HutongGames.PlayMaker;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Base for PlayMaker UI actions. UISystem is injected when the FSM's actions are injected.
    /// </summary>
    [ActionCategory("Zaltanix/UI")]
    public abstract class UIAction : FsmStateAction
    {
        [Inject]
        protected UISystem UISystem { get; private set; }
    }
}
