/*
 * Builds the market's UI hierarchy in code, with no prefabs. AddMarketUI creates the canvas,
 * header, main menu, zone buttons and menus, and then calls AddMarketUITabs for the shop,
 * research, multiplier and settings screens. At its end it calls AddMarketUIScreens, which handles
 * the campaign toggles, the evolution buttons, the prestige transition and the bus pool item. Most
 * components pass through Fill, which reads their serialized fields by reflection and gives each
 * empty one a child named through UIName, recursing through Part. Private fields are written with
 * Set and read with Get by string name, so every string must match a field on the target. Row,
 * Menu and Price are small builders on top of Fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Boosters.Bus;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Evolution;
using Zaltanix.IdleMarket.UI.GeneralManager;
using Zaltanix.IdleMarket.UI.OfficeManager;
using Zaltanix.IdleMarket.UI.Restroom;
using Zaltanix.IdleMarket.UI.SellingPoint;
using Zaltanix.IdleMarket.UI.Widgets;
using Zaltanix.IdleMarket.Utils;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The market's UI under UISystem: the header with money and gems, the main menu with its
        /// bottom bar (MainBtnMenu), a tap target over each zone, every menu and popup with the
        /// children their fields name, the effects, the menu background and the progress widgets.
        /// </summary>
        private static void AddMarketUI(UISystem ui)
        {
            GameObject canvas = Child(ui.gameObject, "Canvas");
            canvas.AddComponent<Canvas>();
            // Tips is created with a RectTransform from the start, and SetParent with
            // worldPositionStays false keeps its local layout under the canvas.
            GameObject tips = new GameObject("Tips", typeof(RectTransform));
            tips.transform.SetParent(canvas.transform, false);
            tips.AddComponent<TipUtil>();
            Set(ui, "_header", Child(canvas, "Header").AddComponent<CanvasGroup>());
            // The Header made on the line above is found again by name with Find, so both labels
            // end up under that one object.
            Set(ui, "_moneyLabel", Child(Find(canvas, "Header"), "MoneyLabel").AddComponent<TextMeshProUGUI>());
            Set(ui, "_gemsLabel", Child(Find(canvas, "Header"), "GemsLabel").AddComponent<TextMeshProUGUI>());
            Set(ui, "_progressWidgets", Child(canvas, "ProgressWidgets").AddComponent<CanvasGroup>());
            Set(ui, "_worldCameraMovement", Child(ui.gameObject, "WorldCamera").AddComponent<CameraMovementController>());

            MainMenu main = UIChild(canvas, "MainMenu").AddComponent<MainMenu>();
            main.gameObject.AddComponent<CanvasGroup>();
            // _refreshEachSecond is a private field declared on the base MarketMenu. GetField on
            // the derived MainMenu type would not return a base class's private field, so the
            // lookup has to go through typeof(MarketMenu).
            typeof(MarketMenu).GetField("_refreshEachSecond", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, true);
            GameObject bar = UIChild(main.gameObject, "MainBtnMenu");
            MainBtnMenu mainBtnMenu = bar.AddComponent<MainBtnMenu>();
            // Each name is both the field name and, through UIName, the child name: "_mainShopBtn"
            // becomes "MainShopBtn". The same MarketButton instance goes into the same-named field
            // on both MainBtnMenu and MainMenu.
            foreach (string button in new[] { "_multiplyButton", "_toolsButton", "_managementButton", "_mainShopBtn", "_shopButton" })
            {
                MarketButton marketButton = Fill(UIChild(bar, UIName(button)).AddComponent<MarketButton>());
                Set(mainBtnMenu, button, marketButton);
                Set(main, button, marketButton);
            }
            mainBtnMenu._btnChooseBG = Child(bar, "ChooseBG").AddComponent<UnityEngine.UI.Image>();
            Set(main, "_btnChooseBG", mainBtnMenu._btnChooseBG);
            // Fill runs only after the buttons and _btnChooseBG are set, and it skips fields that
            // already hold a live object, so only MainMenu's remaining fields get generated
            // children.
            Set(ui, "_mainMenu", Fill(main));

            GameObject zones = Child(canvas, "Zones");
            foreach (string zone in Zones)
            {
                // The tap on a zone in the world: it opens the zone's own screen.
                MarketButton button = UIChild(zones, zone + "Button").AddComponent<MarketButton>();
                // foreach gives each iteration its own zone variable, so each lambda opens the
                // menu of the zone it was made for.
                button.onClick.AddListener(() => ui.ShowSellingPointMenu(zone));
            }

            GameObject menus = Child(canvas, "Menus");
            Set(ui, "_questsMenu", Menu<QuestsMenu>(menus));
            Set(ui, "_evolutionMenu", Menu<EvolutionMenu>(menus));
            Set(ui, "_prestigeMenu", Menu<PrestigeMenu>(menus));
            Set(ui, "_generalManagerMenu", Menu<GeneralManagerMenu>(menus));
            Set(ui, "_qualitySealMenu", Menu<QualitySealMenu>(menus));
            Set(ui, "_saleMenu", Menu<SaleMenu>(menus));
            // The office menu is built by hand so that its two tabs are set before
            // Fill(officeMenu) runs, and Fill then leaves them as they are.
            OfficeManagerMenu officeMenu = UIChild(menus, "OfficeManagerMenu").AddComponent<OfficeManagerMenu>();
            Set(officeMenu, "_marketingTab", Fill(UIChild(officeMenu.gameObject, "MarketingTab").AddComponent<OfficeManagerMarketingTab>()));
            Set(officeMenu, "_improvementsTab", Fill(UIChild(officeMenu.gameObject, "ImprovementsTab").AddComponent<OfficeManagerImprovementsTab>()));
            Set(ui, "_officeManagerMenu", Fill(officeMenu));
            Set(ui, "_restroomMenu", Menu<RestroomMenu>(menus));
            Set(ui, "_sellingPointMenu", Menu<SellingPointMenu>(menus));
            AddMarketUITabs(ui, menus);

            // The rows that lists clone are placed under their containers, as in the prefabs.
            OfficeManagerMenu office = (OfficeManagerMenu)Get(ui, "_officeManagerMenu");
            // _statsProductsList and its _productsContainer were both created by Fill on the
            // office menu. The row is added as a child named "OfficeManagerStatsProductOverview"
            // under that container.
            Row<OfficeManagerStatsProductOverview>((Transform)Get(Get(office, "_statsProductsList"), "_productsContainer"));
            SellingPointMenu sellingPoint = (SellingPointMenu)Get(ui, "_sellingPointMenu");
            // _productsContainer is a List<Transform>. Fill gave it exactly one element, so index
            // 0 is that single container.
            Row<SellingPointProductListNode>(((List<Transform>)Get(Get(sellingPoint, "_productsDisplayer"), "_productsContainer"))[0]);

            EvolutionMenu evolution = (EvolutionMenu)Get(ui, "_evolutionMenu");
            ((List<EvolutionWidget>)Get(evolution, "widgets")).Add(Row<EvolutionWidget>(((List<EvolutionWidget>)Get(evolution, "widgets"))[0].transform.parent));

            PopupsSystem popups = Child(canvas, "Popups").AddComponent<PopupsSystem>();
            Set(ui, "_popups", Fill(popups));
            Set(ui, "_effects", Fill(Child(canvas, "Effects").AddComponent<UiEffectsSystem>()));
            MenuThemeController theme = Fill(Child(canvas, "MenuTheme").AddComponent<MenuThemeController>());
            // One ThemeSetup per EMenuTheme value, in the order Enum.GetValues returns them.
            Array themes = Enum.GetValues(typeof(EMenuTheme));
            MenuThemeController.ThemeSetup[] setups = new MenuThemeController.ThemeSetup[themes.Length];
            for (int i = 0; i < setups.Length; i++)
            {
                // Array elements are written in place. This works only because ThemeSetup is a
                // value type; a class array would hold nulls here.
                setups[i].theme = (EMenuTheme)themes.GetValue(i);
                setups[i].backgroundImage = Sprite.Create(null, new Rect(), Vector2.zero);
                // The sprite is named after the lowercased theme, so PURPLE gives
                // "gradient_purple".
                setups[i].backgroundImage.name = "gradient_" + setups[i].theme.ToString().ToLower();
            }
            Set(theme, "_setup", setups);
            Set(ui, "_menuThemeController", theme);
            Set(ui, "_employeesProgressSystem", Fill(Child(canvas, "EmployeesProgress").AddComponent<EmployeesProgressSystem>()));
            // This call comes last, because the office and evolution objects it receives must
            // already be filled and their rows added.
            AddMarketUIScreens(ui, office, evolution);
        }

        /// <summary>
        /// What the screens' prefabs join or hold beyond their fields: the campaign toggles in the
        /// enum's order (NONE is no campaign), each island's buy button, the evolution's
        /// transition, and the bus that the bus booster's video calls in.
        /// </summary>
        private static void AddMarketUIScreens(UISystem ui, OfficeManagerMenu office, EvolutionMenu evolution)
        {
            // The tab comes from the office menu filled in AddMarketUI.
            OfficeManagerMarketingTab marketing = (OfficeManagerMarketingTab)Get(office, "_marketingTab");
            GameObject toggles = Child(marketing.gameObject, "CampaignToggles");
            Array campaigns = Enum.GetValues(typeof(Zaltanix.IdleMarket.Marketing.MarketingStaticModel.MarketingType));
            // The array has one toggle fewer than the enum has values. The loop covers every value
            // except the last one Enum.GetValues returns (ordered by underlying value); an enum of
            // four values gives three toggles named like "<value>TabButton".
            MarketToggleButton[] tabButtons = new MarketToggleButton[campaigns.Length - 1];
            for (int i = 0; i < tabButtons.Length; i++)
            {
                tabButtons[i] = Fill(UIChild(toggles, campaigns.GetValue(i) + "TabButton").AddComponent<MarketToggleButton>());
            }
            // Fill had built a "TabButtons" child for the _tabButtons field. It is destroyed and
            // the field is pointed at the toggles instead.
            Object.DestroyImmediate(Find(marketing.gameObject, "TabButtons"));
            Set(marketing, "_tabButtons", tabButtons);

            // This now runs over both widgets: the one from Fill and the row added in AddMarketUI.
            foreach (EvolutionWidget widget in (List<EvolutionWidget>)Get(evolution, "widgets"))
            {
                ((UnityEngine.UI.Button)Get(widget, "buyButton")).onClick.AddListener(widget.OnEvolutionButtonClick);
            }

            // The evolution's transition: the main camera it carries along and the fly-through.
            Zaltanix.IdleMarket.Evolution.EvolutionAnimationController transition = ui.transform.parent.GetComponentInChildren<Zaltanix.IdleMarket.Evolution.EvolutionAnimationController>();
            // The transition and GameplaySystem are looked up among the objects under the
            // UISystem's parent, so they must exist there before this runs.
            Set(transition, "_normalCamera", Get(ui.transform.parent.GetComponentInChildren<GameplaySystem>(), "_gameCamera"));
            Set(transition, "_evolutionCameraFollow", Child(transition.gameObject, "EvolutionCameraFollow"));
            GameObject prestige = Child(transition.gameObject, "Prestige");
            // The prestige object is kept inactive, so the object set as _prestigePrefab does not
            // run its own behaviour in the scene.
            prestige.SetActive(false);
            PrestigeControl flight = prestige.AddComponent<PrestigeControl>();
            flight.planeObj = Child(prestige, "Plane");
            flight.lineParList = new[] { Child(prestige, "Lines").AddComponent<ParticleSystem>() };
            Set(transition, "_prestigePrefab", flight);

            // The pool is found under the UISystem's parent. Bus is passed as a method group to
            // Prefab, not called here.
            GameObjectPool pool = ui.transform.parent.GetComponentInChildren<GameObjectPool>();
            ((List<GameObjectPool.PoolItem>)Get(pool, "_items")).Add(new GameObjectPool.PoolItem { id = "BusBoosterView", prefab = Prefab("Host/Pool/BusBoosterView", Bus) });
        }

        /// <summary>
        /// The bus: its moving body, the animator whose landing and take-off end in the view's
        /// AniEvent, the way in and out, and the flight effect.
        /// </summary>
        private static GameObject Bus()
        {
            GameObject root = new GameObject("BusBoosterView");
            BusBoosterView view = root.AddComponent<BusBoosterView>();
            Set(view, "_movable", Child(root, "Movable").transform);
            Animator animator = root.AddComponent<Animator>();
            // Down ends in Landed and Fly ends in Flying. The isDown and isFly transitions below
            // are the only ways into the two moving states.
            animator.AddState("Flying", 1, true);
            animator.AddState("Down", 1f).Event(1f, "AniEvent", true).Then("Landed");
            animator.AddState("Landed", 1, true);
            animator.AddState("Fly", 1f).Event(1f, "AniEvent", false).Then("Flying");
            animator.AddTransition("isDown", "Down");
            animator.AddTransition("isFly", "Fly");
            Set(view, "_animator", animator);
            view.inPath = Child(root, "InPath").AddComponent<WalkPathControl>();
            // The bus comes in from 10 units up and 20 units back along z, down to the root's
            // origin.
            view.inPath.pointPath = new[] { new Vector3(0f, 10f, -20f), Vector3.zero };
            view.outPath = Child(root, "OutPath").AddComponent<WalkPathControl>();
            // The bus leaves from the origin to 10 units up and 20 units forward, which mirrors
            // the way in.
            view.outPath.pointPath = new[] { Vector3.zero, new Vector3(0f, 10f, 20f) };
            view.moveEffect = Child(root, "MoveEffect");
            return root;
        }

        /// <summary>
        /// The screens of the bottom bar's tabs and of the settings button, with the buttons that
        /// their prefabs join to a widget's public handler.
        /// </summary>
        private static void AddMarketUITabs(UISystem ui, GameObject menus)
        {
            ShopMenu shop = Menu<ShopMenu>(menus);
            Set(ui, "_shopMenu", shop);
            // Menu<ShopMenu> already ran Fill, so the list starts with one widget. The Row call
            // below adds a sibling, so the loop covers two packs.
            List<ShopInAppWidget> packs = (List<ShopInAppWidget>)Get(shop, "_inAppWidgets");
            packs.Add(Row<ShopInAppWidget>(packs[0].transform.parent));
            for (int i = 0; i < packs.Count; i++)
            {
                Set(packs[i], "payConfig", Price(packs[i].gameObject));
                // The buttons are numbered from 1, giving PurchaseButton1 and PurchaseButton2.
                // Each pack gets its own PayConfig from Price. The method group binds packs[i]
                // when it is added, so no loop variable is captured.
                Child(packs[i].gameObject, "PurchaseButton" + (i + 1)).AddComponent<MarketButton>().onClick.AddListener(packs[i].BuyInApp);
            }

            PremiumResearchesMenu researches = Menu<PremiumResearchesMenu>(menus);
            Set(ui, "_premiumResearchesMenu", researches);
            List<EpicResearchWidget> widgets = (List<EpicResearchWidget>)Get(researches, "_researchWidgets");
            // As with the shop packs: one widget from Fill plus one row gives UpgradeButton1 and
            // UpgradeButton2.
            widgets.Add(Row<EpicResearchWidget>(widgets[0].transform.parent));
            for (int i = 0; i < widgets.Count; i++)
            {
                Set(widgets[i], "payConfig", Price(widgets[i].gameObject));
                Child(widgets[i].gameObject, "UpgradeButton" + (i + 1)).AddComponent<MarketButton>().onClick.AddListener(widgets[i].OnUpgradeButtonClick);
            }

            // Each gacha machine's button opens its info view, which waits hidden under the shop.
            List<ShopGachaWidget> machines = (List<ShopGachaWidget>)Get(shop, "_gachaWidgets");
            for (int i = 0; i < machines.Count; i++)
            {
                // The lambda needs a per-iteration copy. A for loop's i is shared across
                // iterations, so without the copy every button would call
                // ShowGachaInfo(machines.Count).
                int index = i;
                Child(machines[i].gameObject, "GachaButton" + (i + 1)).AddComponent<MarketButton>().onClick.AddListener(() => shop.ShowGachaInfo(index));
            }
            ((Component)Get(shop, "_gachaInfoView")).gameObject.SetActive(false);
            // The gacha camera is found under the UISystem's parent, like the transition, and
            // receives a camera, a machine container and an animator with a single Shop state.
            GachaShopCamera gachaCamera = ui.transform.parent.GetComponentInChildren<GachaShopCamera>();
            Set(gachaCamera, "_gachaShopCamera", Child(gachaCamera.gameObject, "Camera").AddComponent<Camera>());
            Set(gachaCamera, "_machineContainer", Child(gachaCamera.gameObject, "Machine").transform);
            Animator machineAnimator = gachaCamera.gameObject.AddComponent<Animator>();
            machineAnimator.AddState("Shop", 1f);
            Set(gachaCamera, "_machineAnimator", machineAnimator);

            // The menus' backgrounds as their prefabs set them; a sale's comes from its colour.
            foreach (var themed in new (MarketMenu menu, EMenuTheme theme)[] { (shop, EMenuTheme.PURPLE), (researches, EMenuTheme.GREEN), ((MarketMenu)Get(ui, "_questsMenu"), EMenuTheme.BLUE), ((MarketMenu)Get(ui, "_officeManagerMenu"), EMenuTheme.RED) })
            {
                // _theme is an enum, so Fill never touched it, and the value set here is the only
                // one the menu holds.
                Set(themed.menu, "_theme", themed.theme);
            }

            // The videos that the menus and the boosters play go through the scene's VideoUtil.
            Child(ui.gameObject, "VideoUtil").AddComponent<VideoUtil>();
            // Like the menus in AddMarketUI, each is named after its type under Menus and filled
            // at depth 0.
            Set(ui, "_multiplierMenu", Menu<MultiplierMenu>(menus));
            Set(ui, "_settingsMenu", Menu<SettingsMenu>(menus));
        }

        /// <summary>
        /// The price area of a pay item: the diamond price or the real-money price.
        /// </summary>
        private static PayConfig Price(GameObject parent)
        {
            // PayConfig is created with new, not added as a component, so Fill cannot reach it.
            // Each of its children and labels is built here instead.
            PayConfig price = new PayConfig();
            GameObject diamond = Child(parent, "DiamondPrice");
            GameObject money = Child(parent, "MoneyPrice");
            Set(price, "diamondObj", diamond);
            Set(price, "diamondPriceTxt", Child(diamond, "PriceLabel").AddComponent<TextMeshProUGUI>());
            Set(price, "rmbObj", money);
            Set(price, "rmbPriceTxt", Child(money, "PriceLabel").AddComponent<TextMeshProUGUI>());
            return price;
        }

        /// <summary>
        /// Adds one row named after the component's type under a list's container;
        /// Row&lt;EvolutionWidget&gt; adds a child named "EvolutionWidget" and fills it.
        /// </summary>
        private static T Row<T>(Transform container) where T : Component
        {
            return Fill(UIChild(container.gameObject, typeof(T).Name).AddComponent<T>());
        }

        /// <summary>
        /// Adds a menu named after its type under the Menus object and fills it from depth 0.
        /// </summary>
        private static T Menu<T>(GameObject menus) where T : MarketMenu
        {
            T menu = UIChild(menus, typeof(T).Name).AddComponent<T>();
            return Fill(menu);
        }

        /// <summary>
        /// The scene objects a screen's serialized fields name, built as a prefab with no art would
        /// have them: a child named after the field carrying the referenced component, its own
        /// fields filled the same way, one element in each list, and the sub-objects that the code
        /// looks up by path under a buy button.
        /// </summary>
        public static T Fill<T>(T component, int depth = 0) where T : Component
        {
            // The walk starts at the runtime type and climbs base types. It stops at
            // MonoBehaviour, at null, or at any type from MonoBehaviour's own assembly, so only
            // game types' fields are touched. DeclaredOnly makes each level report only its own
            // fields, so no field is visited twice.
            for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null && type.Assembly != typeof(MonoBehaviour).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    // Only fields Unity would serialize are considered: public fields or ones
                    // marked SerializeField, and not marked NonSerialized.
                    if ((!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.GetCustomAttribute<NonSerializedAttribute>() != null)
                    {
                        continue;
                    }
                    if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(field.FieldType))
                    {
                        // A missing UnityEvent is created, so later AddListener calls such as
                        // onClick.AddListener have an instance to work on.
                        if (value == null) field.SetValue(component, Activator.CreateInstance(field.FieldType));
                    }
                    else if (value is Object set && set != null)
                    {
                        continue;
                    }
                    else if (field.FieldType == typeof(GameObject))
                    {
                        // A GameObject field gets a plain child named through UIName, so _header
                        // becomes "Header".
                        field.SetValue(component, Child(component.gameObject, UIName(field.Name)));
                    }
                    else if (UIPart(field.FieldType))
                    {
                        field.SetValue(component, Part(component.gameObject, UIName(field.Name), field.FieldType, depth));
                    }
                    else if (field.FieldType.IsArray && UIPart(field.FieldType.GetElementType()) && (value == null || ((Array)value).Length == 0))
                    {
                        Array array = Array.CreateInstance(field.FieldType.GetElementType(), 1);
                        array.SetValue(Part(component.gameObject, UIName(field.Name), field.FieldType.GetElementType(), depth), 0);
                        field.SetValue(component, array);
                    }
                    else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && UIPart(field.FieldType.GetGenericArguments()[0]) && (value == null || ((IList)value).Count == 0))
                    {
                        IList list = (IList)Activator.CreateInstance(field.FieldType);
                        list.Add(Part(component.gameObject, UIName(field.Name), field.FieldType.GetGenericArguments()[0], depth));
                        field.SetValue(component, list);
                    }
                }
            }
            // Buttons and popups get a CanvasGroup only if they lack one, so calling Fill twice
            // adds nothing.
            if ((component is MarketButton || component is MarketPopup) && component.GetComponent<CanvasGroup>() == null)
            {
                component.gameObject.AddComponent<CanvasGroup>();
            }
            // The match is on the object's name and is case-sensitive, so a field named _buyButton
            // qualifies through UIName's capital "BuyButton".
            if (component is MarketButton && component.name.Contains("Buy") && component.GetComponent<ButtonPriceReactive>() == null)
            {
                component.gameObject.AddComponent<ButtonPriceReactive>();
            }
            if (component is zaltanix.ui.TextLocalize && component.GetComponent<TextMeshProUGUI>() == null)
            {
                // A localized label is a text that the component fills with its key's text.
                component.gameObject.AddComponent<TextMeshProUGUI>();
            }
            if (component is MarketRepeatableButton)
            {
                // These are the sub-objects found by path under a repeatable button:
                // NormalArea/Label and NormalArea/Amount/AmountLabel, each with a text.
                GameObject normal = Child(component.gameObject, "NormalArea");
                Child(normal, "Label").AddComponent<TextMeshProUGUI>();
                Child(Child(normal, "Amount"), "AmountLabel").AddComponent<TextMeshProUGUI>();
            }
            // The same component is returned so calls can chain, as in Set(ui, "_popups",
            // Fill(popups)).
            return component;
        }

        /// <summary>
        /// The screens' own parts and the engine's UI pieces; the systems they reach through the
        /// container are not children of a screen.
        /// </summary>
        private static bool UIPart(Type type)
        {
            // Abstract types are excluded because AddComponent cannot create them. Transform
            // passes this test, and Part handles it separately.
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(UISystem) && type != typeof(MarketSystem) && type != typeof(GameplaySystem);
        }

        private static Component Part(GameObject parent, string name, Type type, int depth)
        {
            GameObject child = UIChild(parent, name);
            // A GameObject already has exactly one Transform, which UIChild turned into a
            // RectTransform, so it is returned instead of added. Asking for Transform returns that
            // RectTransform.
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return child.GetComponent(type);
            }
            // An existing component of the requested type is reused, so two fields that resolve to
            // the same child share one instance.
            Component part = child.GetComponent(type) ?? child.AddComponent(type);
            // Recursion covers only game types, up to depth 4. A Part call at depth 3 fills its
            // part at depth 4, and that part's own parts are created but not filled, which stops
            // types that refer to each other from nesting without end.
            if (type.Assembly != typeof(MonoBehaviour).Assembly && depth < 4)
            {
                Fill(part, depth + 1);
            }
            return part;
        }

        private static GameObject UIChild(GameObject parent, string name)
        {
            GameObject child = Child(parent, name);
            // On a new GameObject, adding a RectTransform replaces its Transform, making the child
            // a UI element.
            child.AddComponent<RectTransform>();
            return child;
        }

        /// <summary>
        /// "_questButton" is named "QuestButton" in the scene.
        /// </summary>
        private static string UIName(string field)
        {
            // TrimStart removes every leading underscore. A name with none, such as payConfig,
            // simply gets a capital letter, giving "PayConfig". A name made only of underscores
            // leaves an empty string, and name[0] then throws.
            string name = field.TrimStart('_');
            return char.ToUpperInvariant(name[0]) + name.Substring(1);
        }
    }
}
