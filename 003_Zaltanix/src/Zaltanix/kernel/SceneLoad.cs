/*
 * Loads the scene described by a SceneModel in the mode its loadType selects. Progress is reported
 * through the model's loadProgress, which is 0 at the start and 1 once loading ends.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace zaltanix.kernel
{
    public class SceneLoad : MonoBehaviour
    {
        public static IEnumerator LoadScene(SceneModel scene)
        {
            scene.loadProgress = 0.0f;
            switch (scene.loadType)
            {
                case SceneModel.LOAD_TYPE.SYNC:
                    // The synchronous modes do not yield, so loadProgress goes from 0 to 1 in the
                    // same step.
                    LoadScene(scene, LoadSceneMode.Single);
                    break;
                case SceneModel.LOAD_TYPE.ADDITIVE_SYNC:
                    LoadScene(scene, LoadSceneMode.Additive);
                    break;
                case SceneModel.LOAD_TYPE.ASYNC:
                    // Yielding the nested IEnumerator lets Unity run it to completion before the
                    // switch goes on.
                    yield return LoadSceneAsync(scene, LoadSceneMode.Single);
                    break;
                case SceneModel.LOAD_TYPE.ADDITIVE_ASYNC:
                    yield return LoadSceneAsync(scene, LoadSceneMode.Additive);
                    break;
            }
            scene.loadProgress = 1.0f;

        }

        public static void LoadScene(SceneModel scene, LoadSceneMode loadSceneMode)
        {
            string sceneName = scene.sceneName;
            SceneManager.LoadScene(sceneName, loadSceneMode);
        }

        public static IEnumerator LoadSceneAsync(SceneModel scene, LoadSceneMode loadSceneMode)
        {
            string sceneName = scene.sceneName;
            AsyncOperation loadOp = SceneManager.LoadSceneAsync(sceneName, loadSceneMode);
            while (!loadOp.isDone)
            {
                yield return null;
                // Progress is copied after each yielded frame, so the model trails the operation
                // by one frame.
                scene.loadProgress = loadOp.progress;
            }

        }
    }
}
