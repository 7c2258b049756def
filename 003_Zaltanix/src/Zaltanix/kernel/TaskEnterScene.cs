/*
 * Looks up the scene by name when sceneName is set, otherwise by sceneId. It asks the kernel to
 * enter that scene and completes without waiting for the change.
 */
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel
{
    public class TaskEnterScene : Task
    {
        public int sceneId;
        public string sceneName;

        [Inject] protected Kernel _kernel;

        protected override void DoStart()
        {
            SceneModel sceneModel = null;
            // A null or empty name falls back to the id lookup.
            if (string.IsNullOrEmpty(sceneName))
            {
                sceneModel = _kernel.settings.GetSceneById(sceneId);
            }
            else
            {
                sceneModel = _kernel.settings.GetSceneByName(sceneName);
            }
            DortanorLog.Error("#SCENE BBBBBBBBBBBBBBB");
            _kernel.EnterScene(sceneModel);
            Complete();
        }
    }
}
