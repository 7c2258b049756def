/*
 * Zenject installer that binds each listed TutorialController under its progressId, for example
 * "tutorial_intro", so a specific tutorial can be injected by that id.
 */
using Zenject;

namespace zaltanix.tutorial
{
    public class DITutorialControllersInstaller : MonoInstaller
    {
        public TutorialController[] tutorials;

        public override void InstallBindings()
        {
            for (int i = 0; i < tutorials.Length; i++) {
                TutorialController tutorial = tutorials[i];

                string tutorialId = tutorial.progressId;
                Container.Bind<TutorialController>().WithId(tutorialId).FromInstance(tutorial);
            }
        }
    }
}
