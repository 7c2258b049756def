/*
 * Builds "Market - Game": AddMarketGame creates the gameplay systems under a single "Gameplay"
 * object and hands them to the installers. It then replaces the scene context's installer lists,
 * chains the boot tasks on the controller's enter task manager, and calls the helpers that add the
 * market's core objects, features, flow and gold button. Set writes private serialized fields
 * through reflection, the same fields the inspector would fill.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Tasks;
using Zaltanix.IdleMarket.Toilets;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.Utils;
using zaltanix.kernel;
using zaltanix.taskmanager;
using zaltanix.video;
using Zenject;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// "Market - Game": the gameplay systems under the scene's context and the controller's
        /// enter tasks that boot the market.
        /// </summary>
        private static void AddMarketGame(SceneContext context, SceneController controller)
        {
            // The controller must already have an enter task manager, because the boot tasks are
            // added to its object.
            TaskManager enterTasks = controller.enterTasks;
            GameObject systems = new GameObject("Gameplay");
            GameplaySystem gameplay = Child(systems, "GameplaySystem").AddComponent<GameplaySystem>();
            gameplay._pauseButton = Child(systems, "PauseButton").AddComponent<Zaltanix.IdleMarket.UI.Buttons.MarketButton>();
            MarketSystem market = Child(systems, "MarketSystem").AddComponent<MarketSystem>();

            // The installer's references are private fields, so each one is written with Set by
            // its exact field name.
            DIGameplayInstaller gameplayInstaller = systems.AddComponent<DIGameplayInstaller>();
            Set(gameplayInstaller, "_gameplaySystem", gameplay);
            GameObjectPool pool = Child(systems, "GameplayPool").AddComponent<GameObjectPool>();
            Set(gameplayInstaller, "_gameplayPool", pool);
            UISystem ui = Child(systems, "UISystem").AddComponent<UISystem>();
            Set(gameplayInstaller, "_uiSystem", ui);
            Set(gameplayInstaller, "_checkoutSystem", Child(systems, "CheckoutSystem").AddComponent<CheckoutSystem>());
            Set(gameplayInstaller, "_carSystem", Child(systems, "CarSystem").AddComponent<CarSystem>());
            Set(gameplayInstaller, "_marketSystem", market);
            Set(gameplayInstaller, "_moneyVanSystem", Child(systems, "MoneyVanSystem").AddComponent<MoneyVanSystem>());
            Set(gameplayInstaller, "_epicResearchCamera", Child(systems, "EpicResearchCamera").AddComponent<EpicResearchCamera>());
            Set(gameplayInstaller, "_gachaShopCamera", Child(systems, "GachaShopCamera").AddComponent<GachaShopCamera>());
            Set(gameplayInstaller, "_toiletSystem", Child(systems, "ToiletSystem").AddComponent<ToiletSystem>());

            DIAudioSystemInstaller audioInstaller = systems.AddComponent<DIAudioSystemInstaller>();
            audioInstaller.audioSystem = Child(systems, "AudioSystem").AddComponent<AudioSystem>();

            // Assigning a new list drops any installers the context already held. ColorLibrary
            // adds its installer to the same object and returns it for this list.
            context.Installers = new List<MonoInstaller>
            {
                gameplayInstaller, audioInstaller, systems.AddComponent<DiPremiumResearchesInstaller>(), systems.AddComponent<UDataInstaller>(),
                systems.AddComponent<zaltanix.authentication.DIAuthenticationSystemInstaller>(), ColorLibrary(systems), systems.AddComponent<DIBundleInstaller>(),
            };
            // The settings hold an empty tutorial array, so this installer configures no market
            // tutorial.
            TutorialInstaller tutorials = ScriptableObject.CreateInstance<TutorialInstaller>();
            Set(tutorials, "_settings", new TutorialSystem.Settings { Tutorials = new Zaltanix.IdleMarket.Tutorial.Tutorial[0] });
            context.ScriptableObjectInstallers = new List<ScriptableObjectInstaller> { tutorials };

            // Boot chain: static models first, then the save, then the game start. The model tasks
            // are also chained after the static models, and the market tasks after the game start.
            Task statics = AddTask<TaskInjectStaticModels>(enterTasks.gameObject, true);
            Task save = AddTask<TaskLoadSave>(enterTasks.gameObject, true, statics);
            AddModelTasks(enterTasks.gameObject, statics);
            AddMarketTasks(controller, AddTask<TaskStartGame>(enterTasks.gameObject, true, save));
            // These helpers also register the decorations scene that the exit tasks later unload.
            AddMarketCore(systems, gameplay, market, pool, ui);
            AddMarketFeatures(context, systems, gameplay, ui);
            AddMarketFlow(pool);
            AddGoldButton(ui);
        }

        /// <summary>
        /// What the inspector sets on a private serialized field.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            // The field is looked up on the runtime type, public or not. A private field declared
            // only in a base class is not found this way, and a missing field makes GetValue-free
            // GetField return null, so SetValue throws a NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
