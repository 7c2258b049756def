/*
 * Adds scene switching to the task manager: Start calls StartTasks, which subscribes the restart
 * manager before the child tasks begin waiting. EnterScene raises changingMainScene and runs a
 * coroutine that starts the loading screen's in-animation unless it is already marked shown, waits
 * for the current controller to exit, loads the scene and records it, waits for its controller to
 * enter, then sets progress to 1 and clears the flag.
 */
using System.Collections;
using zaltanix.corebase;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel
{
    /// <summary>
    /// Runs the boot tasks below it and switches the main scene: the scene left runs its exit
    /// tasks, the new one is loaded and runs its enter tasks.
    /// </summary>
    public class Kernel : TaskManager
    {
        public KernelSettings settings;

        [Inject] private RestartManager _restartManager;
        [Inject] public IGameStaticModel gameData;

        private bool _loadingScreenShown;

        public bool changingMainScene { get; private set; }

        public SceneModel currentScene { get; private set; }

        private void Start()
        {
            StartTasks();
        }

        public override void StartTasks()
        {
            _restartManager.SubscribeToEvents();
            base.StartTasks();
        }

        public void MarksLoadingScreenAsShown()
        {
            _loadingScreenShown = true;
        }

        public void EnterScene(SceneModel sceneModel)
        {
            EnterScene(sceneModel, null);
        }

        public void EnterScene(SceneModel sceneModel, LoadingScreen loadingScreen)
        {
            changingMainScene = true;
            StartCoroutine(DoEnterScene(sceneModel, loadingScreen));
        }

        private IEnumerator DoEnterScene(SceneModel sceneModel, LoadingScreen loadingScreen)
        {
            if (loadingScreen != null && !_loadingScreenShown)
            {
                loadingScreen.OnInAnimationStart();
            }
            // The shown mark covers only one scene change and is reset whether or not a loading
            // screen was passed.
            _loadingScreenShown = false;

            SceneController oldController = currentScene != null ? currentScene.sceneController : null;
            if (oldController != null)
            {
                yield return oldController.ExitAndWait();
            }

            yield return SceneLoad.LoadScene(sceneModel);
            // currentScene changes only after the load finishes, so the next change exits this
            // scene's controller.
            currentScene = sceneModel;

            SceneController controller = sceneModel.sceneController;
            if (controller != null)
            {
                yield return controller.EnterAndWait();
            }
            if (loadingScreen != null)
            {
                loadingScreen.SetProgress(1f);
            }
            changingMainScene = false;
        }
    }
}
