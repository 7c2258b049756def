using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.IdleMarket.Gacha;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.Utils;
using zaltanix.ui;
using Zenject;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The bus event (as the FSM event TutorialSystem sends) that each tutorial waits for after
        /// its dialog, and the element it points at and locks the input to: the one whose use sends
        /// that event (a zone's tap target opens the zone whose level-up sends it). The van and the
        /// plane are the ones the tutorial spawns; the plane's people come by themselves.
        /// </summary>
        public static readonly Dictionary<ETutorial, (string Event, string Element)> TutorialAwaits = new Dictionary<ETutorial, (string, string)>
        {
            { ETutorial.Basic, ("Ui/Open/QuestsMenu", "QuestButton") },
            { ETutorial.UpgradeShop, ("Product/SHOOTING_GALLERY/UPGRADED", "SHOOTING_GALLERYButton") },
            { ETutorial.UpgradeParking, ("Parking/MARKETING_UPGRADED", "PARKINGButton") },
            { ETutorial.MarketingCampaign, ("Marketing/CAMPAIGN_PURCHASED", "ManagementButton") },
            { ETutorial.UpgradeCheckout, ("Employee/HIRED", "SECURITY2Button") },
            { ETutorial.BuildBackery, ("Shop/BUILD", "FERRIS_WHEELButton") },
            { ETutorial.Evolution, ("Money Van/CLAIMED", "MoneyVanView") },
            { ETutorial.FinishEvolution, ("People/SPAWNED_FROM_CAR", "PlaneView") },
        };

        public const int TutorialSteps = 2;

        /// <summary>
        /// The premium researches the gacha can give: the figure of each is a prefab under
        /// ThemePark/Figures.
        /// </summary>
        public static readonly string[] Researches = { "CLIENTS_SPEED", "PROFITS_MULT" };

        /// <summary>
        /// "Market - Game"'s features: the tutorials' settings and FSMs with their dialog, the gacha
        /// machines and reveal FSM, and the world camera's movement, pan and zoom.
        /// </summary>
        private static void AddMarketFeatures(SceneContext context, GameObject systems, Zaltanix.IdleMarket.GameplaySystem gameplay, UISystem ui)
        {
            var tutorials = new List<Zaltanix.IdleMarket.Tutorial.Tutorial>();
            foreach (ETutorial id in TutorialAwaits.Keys)
            {
                tutorials.Add(new Zaltanix.IdleMarket.Tutorial.Tutorial { Id = id, Steps = TutorialSteps });
            }
            Set(context.ScriptableObjectInstallers.Find(installer => installer is TutorialInstaller), "_settings", new TutorialSystem.Settings { Tutorials = tutorials.ToArray() });

            CameraMovementController camera = WorldCamera((Camera)Get(gameplay, "_gameCamera"));
            ui.transform.Find("WorldCamera").gameObject.SetActive(false);
            Set(ui, "_worldCameraMovement", camera);
            TutorialsController controller = ui.GetComponentInChildren<TutorialsController>();
            Set(controller, "_worldCamera", camera);
            TutorialDialog((TutorialDialog)Get(controller, "_floatingDialog"));
            var settings = new List<TutorialsController.Setting>();
            foreach (KeyValuePair<ETutorial, (string Event, string Element)> tutorial in TutorialAwaits)
            {
                PlayMakerFSM fsm = Child(controller.gameObject, tutorial.Key + " Tutorial").AddComponent<PlayMakerFSM>();
                fsm.Fsm = TutorialFsm(tutorial.Key, tutorial.Value.Event, tutorial.Value.Element);
                fsm.gameObject.SetActive(false);
                settings.Add(new TutorialsController.Setting { Tutorial = tutorial.Key, Controller = fsm });
            }
            Set(controller, "_settings", settings.ToArray());

            GachaMachines(systems.GetComponentInChildren<GachaAnimationController>());
            EpicResearchPreview(systems.GetComponentInChildren<EpicResearchCamera>());
            GachaShopPreview(systems.GetComponentInChildren<GachaShopCamera>(), ui);
            // The bakery's building site, its look until it is built (its level-0 product).
            Engine.RegisterPrefab("ThemePark/BAKERY_SITE", () => ZoneVisual("BAKERY_SITE"));
        }

        /// <summary>
        /// The main camera looks down at the island: the tutorials move and lock it, the player pans
        /// and pinches it inside its bounds.
        /// </summary>
        private static CameraMovementController WorldCamera(Camera camera)
        {
            camera.orthographic = true;
            camera.orthographicSize = 18;
            camera.transform.position = new Vector3(30, 30, -20);
            camera.transform.rotation = Quaternion.Euler(45, 0, 0);
            CameraInputHandler input = camera.gameObject.AddComponent<CameraInputHandler>();
            input.BottomLeftPoint = new GameObject("CameraBottomLeft").transform;
            input.BottomLeftPoint.position = new Vector3(0, 0, -40);
            input.TopRightPoint = new GameObject("CameraTopRight").transform;
            input.TopRightPoint.position = new Vector3(70, 0, 10);
            camera.gameObject.AddComponent<CameraZoomController>();
            return camera.gameObject.AddComponent<CameraMovementController>();
        }

        /// <summary>
        /// The floating dialog: its button is the one the tutorials leave clickable, and its label
        /// is localised and typed out.
        /// </summary>
        private static void TutorialDialog(TutorialDialog dialog)
        {
            Set(dialog, "_charactersPerSecond", 40);
            foreach (string blank in new[] { "_backgroundButton", "_messageLabel", "_label" })
            {
                dialog.transform.Find(blank)?.gameObject.SetActive(false);
            }
            Set(dialog, "_backgroundButton", Child(dialog.gameObject, "TutorialBackgroundButton").AddComponent<Button>());
            GameObject message = Child(dialog.gameObject, "Message");
            Set(dialog, "_label", message.AddComponent<TextMeshProUGUI>());
            Set(dialog, "_messageLabel", message.AddComponent<TextLocalize>());
            Blank(dialog);
        }

        /// <summary>
        /// A tutorial's FSM in its plainest form: a second for the scene to settle, a dialog, a first
        /// step with a pointer over its element while the input is locked to it, a wait for its
        /// event, then a covered pause and the last step that unlocks the input and finishes the
        /// tutorial.
        /// </summary>
        private static Fsm TutorialFsm(ETutorial tutorial, string awaited, string element)
        {
            Fsm fsm = new Fsm { Name = tutorial.ToString() };
            var variables = new Dictionary<string, FsmGameObject>();
            foreach (string name in new[] { "PARKING_CENTER", "PARKING_DISPLAYER", "GENERAL_MANAGER", "SECURITY", "MONEY_VAN", "FERRIS_WHEEL_SHOP", "SHOOTING_GALLERY_SHOP", "Car", "People" })
            {
                variables[name] = fsm.Variables.Add(new FsmGameObject(name));
            }
            fsm.AddState("Start", new Wait { time = 1f }).AddTransition(FsmEvent.FinishedName, "Intro");
            fsm.AddState("Intro", new ShowDialog { MessageKey = "TUTORIAL_" + tutorial.ToString().ToUpper(), MessageSheet = "TUTORIAL", HideOnExit = true })
                .AddTransition(FsmEvent.FinishedName, "Point");
            var point = new List<FsmStateAction> { new CompleteTutorialStep { Tutorial = tutorial, Step = 1 } };
            // The van and the plane are spawned for the tutorial and pointed at in the world.
            FsmGameObject spawned = null;
            if (tutorial == ETutorial.Evolution)
            {
                point.Add(new SpawnMoneyVanParked { VanReferenceOutput = spawned = variables["MONEY_VAN"] });
            }
            else if (tutorial == ETutorial.FinishEvolution)
            {
                point.Add(new SpawnCar { SpawnedCar = spawned = variables["Car"] });
            }
            if (spawned == null)
            {
                point.Add(new ShowUiPointerOverElement { ElementName = element });
            }
            else
            {
                point.Add(new MoveCameraOverElement { SceneObject = spawned, Duration = 0.5f });
                point.Add(new ShowWorldPointerOverElement { SceneElement = spawned, Offset = new Vector3(0, 2, 0) });
            }
            point.Add(new LockInputToElement { ElementName = element });
            fsm.AddState("Point", point.ToArray()).AddTransition(FsmEvent.FinishedName, "Wait");
            fsm.AddState("Wait").AddTransition(awaited, "Cover");
            fsm.AddState("Cover", new HideUiPointer(), new HideWorldPointer(), new PauseSystems(), new ShowBlackCover { Duration = 0.3f })
                .AddTransition(FsmEvent.FinishedName, "Outro");
            fsm.AddState("Outro",
                new HideBlackCover { Duration = 0.3f },
                new ResumeSystems(),
                new UnlockInput(),
                new CompleteTutorialStep { Tutorial = tutorial, Step = TutorialSteps },
                new FinishTutorial { Tutorial = tutorial });
            return fsm;
        }

        /// <summary>
        /// The research preview's camera with a container (and its base's renderer) per tier, and
        /// the toon and shadow materials in colour and grey.
        /// </summary>
        private static void EpicResearchPreview(EpicResearchCamera preview)
        {
            Set(preview, "_epicResearchCamera", Child(preview.gameObject, "Camera").AddComponent<Camera>());
            var containers = new List<Animation>();
            var renderers = new List<MeshRenderer>();
            var colour = new List<Material>();
            var grey = new List<Material>();
            for (int tier = 0; tier < 3; tier++)
            {
                GameObject container = Child(preview.gameObject, "Tier" + tier);
                containers.Add(container.AddComponent<Animation>());
                renderers.Add(container.AddComponent<MeshRenderer>());
                colour.Add(new Material((Shader)null) { name = "shadow_colour_" + tier });
                grey.Add(new Material((Shader)null) { name = "shadow_grey_" + tier });
            }
            Set(preview, "_tierContainers", containers.ToArray());
            Set(preview, "_tierContainersRenderers", renderers.ToArray());
            Set(preview, "_shadowColorMaterials", colour.ToArray());
            Set(preview, "_shadowGreyMaterials", grey.ToArray());
            Set(preview, "_toonMaterialColor", new Material((Shader)null) { name = "toon_colour" });
            Set(preview, "_toonMaterialGrey", new Material((Shader)null) { name = "toon_grey" });
        }

        /// <summary>
        /// The shop's gacha machine preview (its camera, the machine's place and its animator with the
        /// "Shop" state) and the two panels that show the previews: a machine's detail panel and a
        /// research's 3D view, hidden until shown.
        /// </summary>
        private static void GachaShopPreview(GachaShopCamera preview, UISystem ui)
        {
            ((Animator)Get(Blank(preview), "_machineAnimator")).AddState("Shop");
            Fill(UIChild(ui.gameObject, "ShopGachaInfoView").AddComponent<Zaltanix.IdleMarket.UI.Widgets.ShopGachaInfoView>()).gameObject.SetActive(false);
            Fill(UIChild(ui.gameObject, "EpicResearch3DView").AddComponent<Zaltanix.IdleMarket.UI.Widgets.EpicResearch3DView>()).gameObject.SetActive(false);
        }

        /// <summary>
        /// The gacha reveal: the machines and figures as blank prefabs, one base, ball and particle
        /// per tier, and the FSM that shows each prize (with its money when the research is at its
        /// max), waits for a tap and goes on to the next one.
        /// </summary>
        private static void GachaMachines(GachaAnimationController gacha)
        {
            foreach (string machine in new[] { "gacha_machine", "gacha_machine_vip", "gacha_machine_legendary" })
            {
                Engine.RegisterPrefab("ThemePark/Machines/" + machine, () => new GameObject(machine));
            }
            foreach (string research in Researches)
            {
                Engine.RegisterPrefab("ThemePark/Figures/" + research.ToLower(), () =>
                {
                    // A figure is drawn with its toon and shadow materials.
                    GameObject figure = new GameObject("figure_" + research.ToLower());
                    figure.AddComponent<MeshRenderer>().materials = new Material[2];
                    return figure;
                });
            }
            var particles = new List<ParticleSystem>();
            var meshes = new List<Mesh>();
            for (int tier = 0; tier < 3; tier++)
            {
                particles.Add(Child(gacha.gameObject, "Particles" + tier).AddComponent<ParticleSystem>());
                meshes.Add(new Mesh { name = "tier" + tier });
            }
            Set(gacha, "_particlesByTier", particles.ToArray());
            Set(gacha, "_baseMeshByTier", meshes.ToArray());
            Set(gacha, "_ballMeshByTier", meshes.ToArray());

            Fsm fsm = new Fsm { Name = "Gacha" };
            FsmInt prize = fsm.Variables.Add(new FsmInt("PrizeIndex"));
            fsm.AddState("Reveal", new ShowPrize { index = prize }, new ShowPrizeMenu { index = prize, duration = 0.2f, waitForAnimation = true })
                .AddTransition(FsmEvent.FinishedName, "Money?");
            fsm.AddState("Money?", new HasMoneyFromTokens()).AddTransition("Yes", "Money").AddTransition("No", "Wait");
            fsm.AddState("Money", new ShowMoneyData { duration = 0.2f, waitForAnimation = true }).AddTransition(FsmEvent.FinishedName, "Wait");
            fsm.AddState("Wait").AddTransition("Tap", "Hide");
            fsm.AddState("Hide", new HidePrize(), new HidePrizeMenu { duration = 0.2f, waitForAnimation = true }, new IntAdd { intVariable = prize, add = 1 })
                .AddTransition(FsmEvent.FinishedName, "Next?");
            fsm.AddState("Next?", new HasPrize { index = prize }).AddTransition("Yes", "Reveal").AddTransition("No", "Finish");
            fsm.AddState("Finish", new FinishGachaLastPrizeAnimation(), new FinishGachaAnimation());
            PlayMakerFSM playMaker = (PlayMakerFSM)Get(gacha, "_playMaker");
            playMaker.Fsm = fsm;
            playMaker.gameObject.SetActive(false);
        }
    }
}
