/*
 * Unloads the named scene asynchronously if it is loaded and completes once unloading finishes. At
 * the next end of frame it runs garbage collection and frees unused assets. If the scene is not
 * loaded, the task completes at once.
 */
using System;
using System.Collections;
using zaltanix.taskmanager;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace zaltanix.kernel
{
    public class TaskUnloadScene : Task
    {
        public string sceneName;

        protected override void DoStart()
        {
            Scene scene = SceneManager.GetSceneByName(sceneName);
            if (scene.isLoaded)
            {
                StartCoroutine (UnloadAndWait (scene));
            }
            else
                Complete();
        }

        private IEnumerator UnloadAndWait(Scene scene)
        {
            AsyncOperation loadOp = SceneManager.UnloadSceneAsync (scene);
            while (!loadOp.isDone)
            {
                yield return null;
            }

            // CleanMemory starts before Complete is called but does its work after an end-of-frame
            // wait, so cleanup happens after the task has reported completion.
            StartCoroutine ("CleanMemory");
            Complete();
        }

        private IEnumerator CleanMemory()
        {
            yield return new WaitForEndOfFrame(); 
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }
    }
}
