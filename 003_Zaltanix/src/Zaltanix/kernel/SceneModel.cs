/*
 * Serializable description of a scene. It holds the scene's name, a numeric id, the name of the
 * GameObject with its SceneController, and how the scene is loaded, with ASYNC as the default.
 */
using UnityEngine;

namespace zaltanix.kernel
{
    [System.Serializable]
    public class SceneModel
    {
        public string sceneName;
        public int id;
        public string sceneControllerName;
        public SceneModel.LOAD_TYPE loadType = SceneModel.LOAD_TYPE.ASYNC;
        /// <summary>
        /// NonSerialized keeps the runtime progress value out of stored data. SceneLoad writes this
        /// value while loading.
        /// </summary>
        [System.NonSerialized]
        public float loadProgress;

        public SceneController sceneController
        {
            get 
            {
                // GameObject.Find searches active objects by name, and this lookup runs again
                // every time the property is read.
                GameObject obj = GameObject.Find(sceneControllerName);
                if (obj == null) 
                {
                    DortanorLog.Error ("Unable to find scene controller named " + sceneControllerName + " for scene model " + sceneName);
                    return null;
                }
                return obj.GetComponent<SceneController>();
            }
        }

        public bool isAsync
        {
            get { return loadType == LOAD_TYPE.ASYNC ||loadType == LOAD_TYPE.ADDITIVE_ASYNC; }
        }

        public bool isAdditive
        {
            get { return loadType == LOAD_TYPE.ADDITIVE_SYNC ||loadType == LOAD_TYPE.ADDITIVE_ASYNC; }
        }

        public enum LOAD_TYPE
        {
            SYNC,
            ADDITIVE_SYNC,
            ASYNC,
            ADDITIVE_ASYNC
        }
    }
}
