/*
 * Starts gameplay as a task step: it makes the "Market - Game" scene active, runs
 * GameplaySystem.Init, locks tutorial input under a key, then completes the task at once.
 */
using Zaltanix.IdleMarket.Tutorial;
using zaltanix.kernel;
using zaltanix.taskmanager;
using UnityEngine.SceneManagement;
using Zenject;

namespace Zaltanix.IdleMarket
{
    public class TaskStartGame : Task
    {
        [Inject] private GameplaySystem _gameplaySystem;
        [Inject] private TutorialSystem _tutorialSystem;
        [Inject] private zaltanix.kernel.Kernel _kernel;

        protected override void DoStart()
        {

            SceneManager.SetActiveScene(SceneManager.GetSceneByName("Market - Game"));
            _gameplaySystem.Init();
            _tutorialSystem.LockInput("perrito_bonito_123");

            Complete();
        }
    }
}
