using System;
using UnityEngine;
using zaltanix.corebase.user;
using zaltanix.game;
using zaltanix.gameeditor;
using zaltanix.kernel;
using Zenject;

namespace Host
{
    /// <summary>
    /// 002's game template in "Market - Start": the local player's view beside the server calls,
    /// the friends system and the in-game editor with its settings.
    /// </summary>
    public static partial class Scenes
    {
        public static GameEditorSettings gameEditorSettings;

        private static void AddTemplate(GameObject project, ProjectContext context)
        {
            project.transform.Find("CoreServer").gameObject.AddComponent<UserView>();

            // Internal to the game's assembly, as the scene holds it.
            Type friends = typeof(Kernel).Assembly.GetType("Zaltanix.Assets.Game.Scripts.Installers.DIFriendSystemInstaller");
            context.Installers.Add((MonoInstaller)project.AddComponent(friends));

            gameEditorSettings = ScriptableObject.CreateInstance<GameEditorSettings>();
            DIGameEditorInstaller editor = project.AddComponent<DIGameEditorInstaller>();
            editor.settings = gameEditorSettings;
            context.Installers.Add(editor);
            Child(project, "GameEditorRegister").AddComponent<GameEditorRegister>();
        }

        /// <summary>
        /// The first scene's listener for the orders the SDK reports paid outside the game; it
        /// outlives the scene.
        /// </summary>
        private static void AddServerCallback()
        {
            new GameObject("ServerCallback").AddComponent<ServerCallback>();
        }
    }
}
