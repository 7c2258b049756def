/*
 * Fills "Market - Game" with the market's own objects. It registers builders for the island and
 * zone prefabs by path, sets the pool's controller prefabs, and wires the view, timer, feedback
 * and animation controllers into private fields through Set. Blank then walks a component's
 * serialized fields and gives every empty reference a child object, so code that reads those
 * references finds objects rather than nulls. The order matters throughout: fields set by hand
 * must be set before Blank runs, because Blank keeps any reference that is already set. Prefab
 * registers a builder and then loads the result by the same path.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.BuildAnimation;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Evolution;
using Zaltanix.IdleMarket.Gacha;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.Tasks;
using Zaltanix.IdleMarket.Toilets;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Evolution;
using Zaltanix.IdleMarket.Utils;
using zaltanix.idlechoco;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Zenject;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// This is also the name that AddMarketTasks unloads on exit.
        /// </summary>
        public const string Decorations = "Market - Decorations";

        /// <summary>
        /// The zones of the shipped data and the pool id of each one's controller.
        /// </summary>
        public static readonly string[] Zones = { "PARKING", "SECURITY1", "TOILET", "FERRIS_WHEEL", "BAKERY", "FRUIT", "SHOOTING_GALLERY", "SECURITY2" };

        /// <summary>
        /// The market's own objects in "Market - Game": the market view with its island, the
        /// timer, the money feedback, the build animation, the pool's generator prefabs, the
        /// evolution and gacha animations, and the UI the boot and the frame read.
        /// </summary>
        private static void AddMarketCore(GameObject systems, GameplaySystem gameplay, MarketSystem market, GameObjectPool pool, UISystem ui)
        {
            // The gameplay system reads its camera from _gameCamera, so a bare camera is created
            // here for it.
            Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
            Set(gameplay, "_gameCamera", camera);

            GameObject view = new GameObject("MarketView");
            MarketView marketView = view.AddComponent<MarketView>();
            // The market view's anchor points are empty child transforms placed at the view's
            // origin.
            Set(marketView, "marketPosition", Child(view, "MarketPosition").transform);
            Set(marketView, "parkingPosition", Child(view, "ParkingPosition").transform);
            marketView.CheckoutsContainer = Child(view, "Checkouts").AddComponent<MovableStatic>();
            Set(market, "_view", marketView);
            // One island prefab is registered for each shop count from 1 to 8, and all eight use
            // the same Island builder. The last path is "ThemePark/island/island_8".
            for (int shops = 1; shops <= Zones.Length; shops++)
            {
                Engine.RegisterPrefab("ThemePark/island/island_" + shops, Island);
            }

            Timer timer = Child(systems, "Timer").AddComponent<Timer>();
            // The timer's label is a TextMeshProUGUI on a child object, written into the timer's
            // private _label field.
            Set(timer, "_label", Child(timer.gameObject, "Label").AddComponent<TextMeshProUGUI>());
            Set(market, "_timer", timer);
            MarketVisualFeedbackSystem feedback = Child(systems, "VisualFeedback").AddComponent<MarketVisualFeedbackSystem>();
            // The MoneyFeedback prefab is built once with its empty references filled by Blank,
            // loaded by path, and its MoneyFeedback component is passed to the feedback system.
            Set(feedback, "_moneyFeedbackPrefab", Prefab("Host/MoneyFeedback", () => Blank(new GameObject("MoneyFeedback").AddComponent<MoneyFeedback>()).gameObject).GetComponent<MoneyFeedback>());
            market.VisualFeedback = feedback;
            Set(market, "_buildAnimationController", Child(systems, "BuildAnimation").AddComponent<BuildAnimationController>());

            // The pool's list is replaced with five items, each with a prefab built by PoolItem
            // and nothing preloaded.
            Set(pool, "_items", new List<GameObjectPool.PoolItem>
            {
                PoolItem<ParkingController, ParkingView>("ParkingController"),
                PoolItem<CheckoutController, GeneratorView>("CheckoutController"),
                PoolItem<ToiletController, GeneratorView>("ToiletController"),
                PoolItem<GeneratorController, GeneratorView>("GeneratorController"),
                PoolItem<GeneratorControllerShootingGallery, GeneratorView>("GeneratorControllerShootingGallery"),
            });
            foreach (string zone in Zones)
            {
                // Each loop iteration has its own zone variable, so each registered builder makes
                // the visual of its own zone.
                Engine.RegisterPrefab("ThemePark/" + zone, () => ZoneVisual(zone));
            }

            EvolutionAnimationController evolution = Child(systems, "EvolutionAnimation").AddComponent<EvolutionAnimationController>();
            // The menu is blanked before it is assigned, so the controller receives a menu whose
            // own references are already filled.
            Set(evolution, "_menu", Blank(Child(evolution.gameObject, "EvolutionAnimationMenu").AddComponent<EvolutionAnimationMenu>()));
            GachaAnimationController gacha = Child(systems, "GachaAnimation").AddComponent<GachaAnimationController>();
            Set(gacha, "_menu", Blank(Child(gacha.gameObject, "GachaOpeningMenu").AddComponent<GachaOpeningMenu>()));
            // _menu is set before Blank(gacha) runs, so Blank keeps that menu and fills only the
            // gacha controller's other empty references.
            Set(gameplay, "_gachaAnimation", Blank(gacha));

            AddMarketUI(ui);
            // The tutorials' FSMs come with the tutorials; the controller holds none yet.
            Zaltanix.IdleMarket.Tutorial.TutorialsController tutorials = Child(ui.gameObject, "Tutorials").AddComponent<Zaltanix.IdleMarket.Tutorial.TutorialsController>();
            // _worldCamera and _settings are set before Blank, so Blank leaves them alone.
            Set(tutorials, "_worldCamera", ui.WorldCameraMovement);
            Set(tutorials, "_settings", new Zaltanix.IdleMarket.Tutorial.TutorialsController.Setting[0]);
            Blank(tutorials);
            // These three reads must come after Blank(tutorials), which is what creates the
            // pointer and dialog objects. Before that call, Get would return null and Blank would
            // fail on it.
            Blank((Component)Get(tutorials, "_pointer"));
            Blank((Component)Get(tutorials, "_floatingDialog"));
            Blank((Component)Get(tutorials, "_worldPointer"));
            SceneManager.Register(Decorations, BuildDecorations);
        }

        /// <summary>
        /// The enter tasks after the game starts, and the exit task that stops the market's tweens
        /// and selection when the scene is left.
        /// </summary>
        private static void AddMarketTasks(SceneController controller, Task startGame)
        {
            // The enter tasks run as one chain after the game start: decorations, main menu,
            // welcome-back menu, statistics check, then the inactivity check.
            GameObject tasks = controller.enterTasks.gameObject;
            Task decorations = AddTask<TaskLoadDecorations>(tasks, true, startGame);
            Task mainMenu = AddTask<TaskShowMainMenu>(tasks, true, decorations);
            Task welcomeBack = AddTask<TaskShowWelcomeBackMenu>(tasks, true, mainMenu);
            Task statistics = AddTask<TaskCheckStatistics>(tasks, true, welcomeBack);
            AddTask<TaskEnableInactivityCheck>(tasks, true, statistics);
            // A new exit task manager replaces any the controller had.
            controller.exitTasks = Child(controller.gameObject, "ExitTasks").AddComponent<TaskManager>();
            Task disableSelect = AddTask<TaskDisableSelectSystem>(controller.exitTasks.gameObject, true);
            // Both scene unloads are chained after the selection system is disabled, not after
            // each other.
            AddTask<TaskUnloadScene>(controller.exitTasks.gameObject, true, disableSelect).sceneName = MarketGame;
            AddTask<TaskUnloadScene>(controller.exitTasks.gameObject, true, disableSelect).sceneName = Decorations;
        }

        /// <summary>
        /// A blank UI child for each empty serialized reference of the component: an object carrying
        /// the referenced component (missing art), as a prefab with nothing drawn would have.
        /// </summary>
        public static T Blank<T>(T component) where T : Component
        {
            // The walk goes from the runtime type up through its base classes and stops before
            // MonoBehaviour, so fields declared in Unity's own classes are never touched.
            for (System.Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // A field is skipped when it already holds a live Unity object, or when it is
                    // non-public without [SerializeField] and so would not be serialized. Unity's
                    // null check counts a destroyed object as empty.
                    if (field.GetValue(component) is Object set && set != null || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null))
                    {
                        continue;
                    }
                    // A missing UnityEvent gets a new instance, so listeners can be added to it
                    // without a null check.
                    if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(field.FieldType) && field.GetValue(component) == null)
                    {
                        field.SetValue(component, System.Activator.CreateInstance(field.FieldType));
                    }
                    else if (field.FieldType == typeof(GameObject))
                    {
                        // A GameObject field gets a child named after the field, for example a
                        // field _icon gets a child "_icon".
                        field.SetValue(component, Child(component.gameObject, field.Name));
                    }
                    else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                    {
                        GameObject child = Child(component.gameObject, field.Name);
                        // The RectTransform lets UI components be added. A Transform-typed field
                        // receives the child's transform, and other types reuse a matching
                        // component on the child or add one.
                        child.AddComponent<RectTransform>();
                        field.SetValue(component, field.FieldType == typeof(Transform) ? child.transform : child.GetComponent(field.FieldType) ?? child.AddComponent(field.FieldType));
                    }
                }
            }
            return component;
        }

        public static object Get(object target, string field)
        {
            // Uses the same lookup as Set, so the same rules apply: the field must be on the
            // runtime type or public.
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        private static GameObject Find(GameObject parent, string name)
        {
            // transform.Find accepts a name or a slash-separated path below parent. The child must
            // exist, or reading .gameObject throws.
            return parent.transform.Find(name).gameObject;
        }

        /// <summary>
        /// A prefab asset built once and loaded as the editor would have referenced it.
        /// </summary>
        public static GameObject Prefab(string path, System.Func<GameObject> build)
        {
            // The builder is registered before the load, because the load asks for the same path.
            Engine.RegisterPrefab(path, build);
            return Resources.Load<GameObject>(path);
        }

        private static GameObjectPool.PoolItem PoolItem<TController, TView>(string id) where TController : GeneratorControllerBase where TView : GeneratorViewBase
        {
            // Each prefab's path is "Host/Pool/" + id, for example "Host/Pool/ParkingController".
            GameObject prefab = Prefab("Host/Pool/" + id, () =>
            {
                GameObject root = new GameObject(id);
                TView view = root.AddComponent<TView>();
                // The controller's private _view points at the view on the same root object.
                Set(root.AddComponent<TController>(), "_view", view);
                return root;
            });
            // A preload of 0 means the pool starts with no instances of this prefab.
            return new GameObjectPool.PoolItem { id = id, prefab = prefab, preload = 0 };
        }

        /// <summary>
        /// The island: a point for every zone, the manager, the entrance, the exits and the
        /// waiting zones.
        /// </summary>
        private static GameObject Island()
        {
            GameObject island = new GameObject("Island");
            MarketVisualModel model = island.AddComponent<MarketVisualModel>();
            var zones = new List<MarketVisualModel.ZoneTransform>();
            // x is increased before use, so the zones sit 10 units apart along x at z = 10.
            // PARKING is at (10, 0, 10) and SECURITY2 at (80, 0, 10).
            float x = 0;
            foreach (string zone in Zones)
            {
                GameObject point = Child(island, zone);
                point.transform.position = new Vector3(x += 10, 0, 10);
                zones.Add(new MarketVisualModel.ZoneTransform { zone = zone, transform = point.transform });
            }
            Set(model, "_zones", zones);
            model.generalManager = Child(island, "GeneralManager").transform;
            model.vipSpawnPoint = Child(island, "VipSpawnPoint").transform;
            model.busBoosterPoint = Child(island, "BusBoosterPoint").transform;
            model.busOnFootEntryPath = new[] { Child(island, "BusEntry").transform };
            model.busOnFootExitPath = new[] { Child(island, "BusExit").transform };
            model.exit = Child(island, "Exit").transform;
            model.angryExit = Child(island, "AngryExit").transform;
            model.waitZone = Child(island, "WaitZone").AddComponent<BoxCollider>();
            // The waiting zones are an empty array rather than null.
            model.waitingZones = new BoxCollider[0];
            model.checkoutWaitZone = Child(island, "CheckoutWaitZone").AddComponent<BoxCollider>();
            model.pointsVIPGems = new[] { Child(island, "VipGems").transform };
            model.pointsVIPShops = new[] { Child(island, "VipShops").transform };
            model.door = Child(island, "Door");
            model.goldDoor = Child(island, "GoldDoor");
            return island;
        }

        /// <summary>
        /// A zone's look: one employee with its cabin seats, the customer point and a queue with
        /// its ticket booth.
        /// </summary>
        private static GameObject ZoneVisual(string zone)
        {
            GameObject root = new GameObject(zone);
            GeneratorVisualModel model = root.AddComponent<GeneratorVisualModel>();
            model.animator = null;
            // A cabin for each employee a shop of the data can hire (three), two seats each.
            model.employees = new Transform[3];
            for (int i = 0; i < model.employees.Length; i++)
            {
                GameObject employee = Child(root, "Employee" + (i + 1));
                EmployeeCabin cabin = employee.AddComponent<EmployeeCabin>();
                cabin.seats = new[] { Child(employee, "Seat1").transform, Child(employee, "Seat2").transform };
                Child(employee, "ProgressWidgetPosition");
                model.employees[i] = employee.transform;
            }
            model.pointCustomer = new[] { Child(root, "Customer").transform };
            model.leaveCabinPosition = Child(root, "Leave").transform;
            model.progressWidgetPosition = Child(root, "ProgressWidgetPosition").transform;
            model.queuesContainer = Child(root, "Queues").transform;
            GameObject queue = Child(model.queuesContainer.gameObject, "Queue");
            GeneratorQueueVisualModel queueModel = queue.AddComponent<GeneratorQueueVisualModel>();
            queueModel.queueContainer = Child(queue, "Points").transform;
            queueModel.queuePoints = new[] { Child(queueModel.queueContainer.gameObject, "P1").transform, Child(queueModel.queueContainer.gameObject, "P2").transform };
            // P1 stays at the queue's origin and P2 is set 3 units behind it on z, which gives the
            // queue a length.
            queueModel.queuePoints[1].localPosition = new Vector3(0, 0, 3);
            queueModel.ticketPosition = Child(queue, "Ticket").transform;
            model.queues = new[] { queueModel };
            return root;
        }

        private static MonoInstaller ColorLibrary(GameObject systems)
        {
            Zaltanix.Game.Installers.DIColorLibraryInstaller installer = systems.AddComponent<Zaltanix.Game.Installers.DIColorLibraryInstaller>();
            // The color library holds an empty color array, not a null one.
            installer.colorLibrary = ScriptableObject.CreateInstance<Zaltanix.Core.Game.Utils.ColorLibrary>();
            installer.colorLibrary.colors = new Zaltanix.Core.Game.Utils.ColorLibrary.ColorLibraryNode[0];
            return installer;
        }

        /// <summary>
        /// The evolution's decorations, loaded additively: the car looks and the camera bounds.
        /// </summary>
        private static void BuildDecorations()
        {
            // The two camera bounds are bare objects with only a Transform.
            PlaneLooks(new GameObject("CustomCarVisuals").AddComponent<CustomCarVisuals>());
            new GameObject("cameraBound1");
            new GameObject("cameraBound2");
        }
    }
}
