/*
 * Enters the scene whose id is the kernel's initialSceneId. It completes only after the kernel has
 * finished changing its main scene.
 */
using System.Collections;
using zaltanix.corebase;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel
{
    public class TaskEnterInitialScene : Task
    {
        [Inject] protected Kernel _kernel;

        protected override void DoStart()
        {
            StartCoroutine (WaitAndEnterScene());
        }

        private IEnumerator WaitAndEnterScene()
        {
            int sceneId = _kernel.settings.initialSceneId;
            SceneModel sceneModel = _kernel.settings.GetSceneById (sceneId);

            // Waiting both before and after EnterScene keeps this from overlapping a scene change
            // already under way, and holds Complete until its own change is done.
            while (_kernel.changingMainScene)
            {
                yield return null;
            }

            _kernel.EnterScene (sceneModel);

            while (_kernel.changingMainScene)
            {
                yield return null;
            }

            Complete ();
        }
    }
}
