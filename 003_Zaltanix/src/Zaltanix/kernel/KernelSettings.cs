using UnityEngine;

namespace zaltanix.kernel
{
    [CreateAssetMenu(fileName = "KernelSettings", menuName = "Zaltanix/Kernel Settings")]
    public class KernelSettings : ScriptableObject
    {
        public SceneModel[] scenes = new SceneModel[0];

        public int initialSceneId;

        /// <summary>
        /// Seconds without a touch before the inactivity tasks run.
        /// </summary>
        public float maxInactivityDuration = 300f;

        /// <summary>
        /// Seconds of pause after which the game restarts.
        /// </summary>
        public double maxMinimizedDuration = 600;

        /// <summary>
        /// Hours added to the time away, for testing the welcome back; 0 in a release.
        /// </summary>
        public int forceTimeElapsed;

        public SceneModel GetSceneById(int id)
        {
            foreach (SceneModel scene in scenes)
            {
                if (scene.id == id)
                {
                    return scene;
                }
            }
            return null;
        }

        public SceneModel GetSceneByName(string sceneName)
        {
            foreach (SceneModel scene in scenes)
            {
                if (scene.sceneName == sceneName)
                {
                    return scene;
                }
            }
            return null;
        }
    }
}
