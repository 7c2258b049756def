using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.IdleMarket.UI;
using zaltanix.game.ui;
using zaltanix.corebase.user;
using zaltanix.game;
using zaltanix.gameeditor;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Zenject;

namespace Host
{
    /// <summary>
    /// 002's game template in "Market - Start": the local player's view beside the server calls,
    /// the friends system and the in-game editor with its settings.
    /// </summary>
    public static partial class Scenes
    {
        public const string TemplateLevel = "Template - Level";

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
            // The toast that TipUtil loads and moves for each tip it shows.
            Engine.RegisterPrefab("UIPrefabs/TipObj", () => new GameObject("TipObj", typeof(RectTransform), typeof(TextMeshProUGUI)));

            kernelSettings.scenes = kernelSettings.scenes.Concat(new[] { Scene(TemplateLevel, 2, "TemplateSceneController") }).ToArray();
            SceneManager.Register(TemplateLevel, BuildTemplateLevel);
        }

        /// <summary>
        /// The template's own scene (KernelSettings id 2, entered from a level cell): its context
        /// holds the template's game data and the pools of its lists; the enter tasks set the
        /// pools up and fill its static model from the server's game data. The level menu lists its levels from the "LevelCellView" pool.
        /// </summary>
        private static void BuildTemplateLevel()
        {
            SceneContext context = new GameObject("SceneContext").AddComponent<SceneContext>();
            GameObject installers = new GameObject("TemplateInstallers");
            DIControllerInstaller controllers = installers.AddComponent<DIControllerInstaller>();
            controllers.pooledByTypeController = Child(installers, "PooledByTypeController").AddComponent<PooledByTypeController>();
            GameObject levelCells = Child(controllers.pooledByTypeController.gameObject, "LevelCells");
            levelCells.AddComponent<GenericPooledController>();
            levelCells.GetComponent<Zaltanix.Core.Game.Utils.Pools.ObjectPool>().prefab = LevelCellPrefab();
            controllers.pooledByTypeController.Pools = new[] { new PoolByTypeNode { Type = nameof(LevelCellView), Pool = levelCells.GetComponent<GenericPooledController>() } };
            context.Installers = new List<MonoInstaller> { installers.AddComponent<DIGameDataInstaller>(), controllers };

            SceneController controller = new GameObject("TemplateSceneController").AddComponent<SceneController>();
            controller.enterTasks = Child(controller.gameObject, "EnterTasks").AddComponent<TaskManager>();
            AddTask<zaltanix.game.TaskInitControllers>(controller.enterTasks.gameObject, true);
            // The template's own static model (the menus read its building and resource keys).
            AddTask<TaskRefreshGameData>(controller.enterTasks.gameObject, true);

            GameObject menu = new GameObject("LevelMenu", typeof(RectTransform));
            menu.AddComponent<LevelMenu>().scroller = Child(menu, "Scroller").AddComponent<EnhancedUI.EnhancedScroller.EnhancedScroller>();
        }

        /// <summary>
        /// A row of the level list with its label; a click on it calls OnCellViewClick.
        /// </summary>
        private static GameObject LevelCellPrefab()
        {
            GameObject cell = new GameObject("LevelCellView", typeof(RectTransform));
            LevelCellView view = cell.AddComponent<LevelCellView>();
            view.text = Child(cell, "Label").AddComponent<TextMeshProUGUI>();
            cell.SetActive(false);
            return cell;
        }

        /// <summary>
        /// The cheat buttons on the market's canvas; GoldButton takes itself away unless
        /// LogControl opens it.
        /// </summary>
        private static void AddGoldButton(UISystem ui)
        {
            GoldButton gold = Child(ui.transform.Find("Canvas").gameObject, "GoldButton").AddComponent<GoldButton>();
            Child(gold.gameObject, "AddMoneyButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(gold.OnAddMoneyDouble);
            Child(gold.gameObject, "AddDiamondButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(gold.OnAddDiamondDouble);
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
