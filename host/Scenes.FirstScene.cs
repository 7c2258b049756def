using UnityEngine;
using UnityEngine.SceneManagement;
using UTools;

namespace Host
{
    public static partial class Scenes
    {
        public const string Start = "Start";

        /// <summary>
        /// The program's first scene: the start loader, the log switches, the objects that outlive
        /// the scene and the SDK linker, whose init makes LoadStartScene load "Market - Start".
        /// </summary>
        private static void RegisterFirstScene()
        {
            GMGSDK.Reset();
            SceneManager.Register(Start, BuildFirstScene);
        }

        private static void BuildFirstScene()
        {
            new GameObject("LoadStartScene").AddComponent<LoadStartScene>();
            LogControl logControl = new GameObject("LogControl").AddComponent<LogControl>();
            logControl.gameObject.AddComponent<DontDestroyMono>();
            new GameObject("USDKLinker").AddComponent<USDKLinker>();
            AddServerCallback();
        }
    }
}
