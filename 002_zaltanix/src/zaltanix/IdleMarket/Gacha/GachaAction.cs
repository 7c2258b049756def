/*
 * Base for gacha PlayMaker actions; Initialize must supply the animation controller before
 * OnEnter, since subclasses call Controller unchecked.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Gacha
{
    [ActionCategory("Zaltanix/Gacha")]
    public abstract class GachaAction : FsmStateAction
    {
        public GachaAnimationController Controller { get; private set; }

        public void Initialize(GachaAnimationController controller)
        {
            Controller = controller;
        }
    }
}
