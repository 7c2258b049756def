/*
 * Base for the tutorial PlayMaker actions; Zenject method injection sets TutorialSystem, which
 * subclasses use in OnEnter, so injection must precede entry.
 */
using HutongGames.PlayMaker;
using Zenject;

namespace Zaltanix.IdleMarket.Tutorial
{
    [ActionCategory("Zaltanix/Tutorial")]
    public abstract class TutorialAction : FsmStateAction
    {
        protected TutorialSystem TutorialSystem { get; private set; }

        [Inject]
        public void InjectDependencies(TutorialSystem tutorialSystem)
        {
            TutorialSystem = tutorialSystem;
        }
    }
}
