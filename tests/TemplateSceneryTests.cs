/*
 * These tests build template menus, scenery helpers, timeline mixers and a unit walker on fresh
 * GameObjects and drive them through direct calls, pointer events and game.Wait. Menus and views
 * take their dependencies from Zenject: the project container, or a scene container found by scene
 * name through the statically imported Host.Scenes. Components are usually added to inactive
 * objects and their fields set first, so that their enable-time code sees those fields once the
 * object is activated. Tests that start twice with the same device path check that quest progress
 * survives a restart, and one test changes the static channel and puts it back in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using Xunit;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.game.ui;
using zaltanix.kernel;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;
using static Host.Scenes;

namespace Game.Tests
{
    /// <summary>
    /// 002's template menus that only its scene would hold, built here over the template's scene
    /// "Template - Level": the city-building menu and the inventory's drag and drop.
    /// </summary>
    public class TemplateSceneryTests
    {
        /// <summary>
        /// This is the project-wide container, which holds the user, building, inventory and walk
        /// services that the tests resolve.
        /// </summary>
        private static DiContainer Container => ProjectContext.Instance.Container;

        /// <summary>
        /// This creates a named child and adds any component type to it, not only text: the tests
        /// also use it for a dropdown and an item info widget.
        /// </summary>
        private static T Text<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>
        /// The scene comes from the kernel settings by id 2, with no loading screen. After a
        /// one-second wait, the container is taken from the one SceneContext whose scene is
        /// TemplateLevel; Single throws if there is none or more than one.
        /// </summary>
        private static DiContainer EnterTemplateLevel(Host.Game game)
        {
            Kernel kernel = Object.FindObjectOfType<Kernel>();
            kernel.EnterScene(kernel.settings.GetSceneById(2), (LoadingScreen)null);
            game.Wait(1f);
            return Object.FindObjectsOfType<SceneContext>().Single(c => c.gameObject.scene.name == TemplateLevel).Container;
        }

        [Fact]
        public void TheCityBuildingMenuCreatesAFarmListsItAndBuildsItsNextLevelInstantly()
        {
            Host.Game game = Boot.Start();
            ModelTests.GiveTheMainCharacter(Container);
            game.Wait(3f);
            DiContainer level = EnterTemplateLevel(game);
            UserController user = Container.Resolve<UserController>();
            // Adding the difference sets an exact amount: with 250 gold, 1000 - 250 = 750 is added
            // and the balance becomes 1000.
            user.AddResourceAmount("gold", 1000 - user.GetResourceAmount("gold"));
            user.AddResourceAmount("gems", 100 - user.GetResourceAmount("gems"));

            GameObject root = new GameObject("CityBuildingMenu");
            // The root is kept inactive until the menu's fields are assigned and the menu is
            // injected, so it starts with everything in place.
            root.SetActive(false);
            CityBuildingMenu menu = root.AddComponent<CityBuildingMenu>();
            GameObject scroller = Child(root, "Scroller");
            scroller.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 600);
            menu.buildingsScroller = scroller.AddComponent<EnhancedUI.EnhancedScroller.EnhancedScroller>();
            GameObject cell = new GameObject("BuildingCellView");
            menu.buildingsCellViewPrefab = cell.AddComponent<BuildingCellView>();
            menu.buildingsCellViewPrefab.text = Text<TextMeshProUGUI>(cell, "Label");
            menu.templateIdDropdown = Text<TMP_Dropdown>(root, "TemplateId");
            menu.timeLeftLabel = Text<TextMeshProUGUI>(root, "TimeLeft");
            menu.statsLabel = Text<TextMeshProUGUI>(root, "Stats");
            menu.resultLabel = Text<TextMeshProUGUI>(root, "Result");
            menu.resourcesLabel = Text<TextMeshProUGUI>(root, "Resources");
            level.Inject(menu);
            root.SetActive(true);
            // Initialize is called by hand after activation, and the resources label is expected
            // to show the exact amounts set above.
            menu.Initialize();
            Assert.Contains("gold: 1000", menu.resourcesLabel.text);

            // What the create button calls with the template picked in the dropdown: a farm
            // needs the main building first.
            menu.templateIdDropdown.value = menu.templateIdDropdown.options.FindIndex(o => o.text == "FARM");
            menu.OnCreateButtonClick();
            Assert.Equal("ERROR: " + zaltanix.ErrorCodes.BuildingsMainBuildingMissing, menu.resultLabel.text);
            menu.templateIdDropdown.value = menu.templateIdDropdown.options.FindIndex(o => o.text == "MAIN_BUILDING");
            menu.OnCreateButtonClick();
            menu.templateIdDropdown.value = menu.templateIdDropdown.options.FindIndex(o => o.text == "FARM");
            menu.OnCreateButtonClick();
            Assert.Equal("SUCCESS", menu.resultLabel.text);
            // Creating the main building and then the farm leaves 890 of the 1000 gold, so 110 was
            // spent between the two.
            Assert.Contains("gold: 890", menu.resourcesLabel.text);
            // The menu names each cell by its building's place in the list.
            BuildingCellView shown = menu.buildingsScroller.ActiveCellViews.Cast<BuildingCellView>().Single(c => c.name == "Cell 1");
            Building farm = Container.Resolve<BuildingSystem>().buildings[1];
            Assert.Equal("FARM", farm.TemplateId);
            Assert.Equal("Building " + farm.Id, shown.text.text);

            // Clicking the cell selects that building, and the build-instantly button then acts on
            // it.
            shown.OnCellViewClick();
            menu.OnBuildInstantlyButtonClick();
            Assert.Equal("SUCCESS", menu.resultLabel.text);
            Assert.Equal(1, farm.Level);
            Assert.Equal(farm.Id + ", template: FARM, level: 1", menu.statsLabel.text);
            // The time label is checked only after a short wait, so it has had a chance to
            // refresh.
            game.Wait(0.1f);
            Assert.Equal("BUILD TIME LEFT: 0s, BOOST TIME LEFT: 0s", menu.timeLeftLabel.text);
        }

        /// <summary>
        /// A bag of two slots holding two items: dragging the first onto the second swaps them in
        /// the inventory and on screen; dropping it onto nothing puts it back in its slot.
        /// </summary>
        [Fact]
        public void DraggingAnItemOntoAnotherSwapsThemAndADropOntoNothingPutsItBack()
        {
            Host.Game game = Boot.Start();
            // The main character gets the bag id "bag1" before the item and inventory models below
            // are given the same ids.
            ModelTests.GiveTheMainCharacter(Container).inventories = new[] { "bag1" };
            var player = Container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer");
            foreach (string id in new[] { "i1", "i2" })
            {
                // Empty stats arrays are given instead of leaving them null, so each item model is
                // complete before it is stored.
                player.SetItem(id, new ItemDynamicModel { id = id, templateId = "SWORD", quantity = 1, stats_modified = new string[0], stats_modified_values = new string[0] });
            }
            player.SetInventory("bag1", new InventoryDynamicModel { id = "bag1", templateId = "BAG", slots = new List<Slot> { new Slot { position = 0, itemId = "i1" }, new Slot { position = 1, itemId = "i2" } } });
            // The wait lets the game build its Inventory objects from the models, so that the
            // warehouse lookup for "bag1" finds one.
            game.Wait(3f);
            Inventory bag = Container.Resolve<IWarehouse<Inventory>>().Find("bag1");

            GameObject root = new GameObject("Inventory", typeof(RectTransform));
            InventoryWidget widget = root.AddComponent<InventoryWidget>();
            widget.draggingItemTransform = (RectTransform)new GameObject("Dragging", typeof(RectTransform)).transform;
            widget.slotsContainer = Child(root, "Slots").transform;
            // The two slot widgets are children of slotsContainer before SetInventory, and the
            // test expects them in slotWidgets in the same order, index 0 and 1.
            for (int i = 0; i < 2; i++)
            {
                GameObject slot = Child(widget.slotsContainer.gameObject, "Slot" + i);
                slot.AddComponent<RectTransform>();
                slot.AddComponent<InventorySlotWidget>();
            }
            // The item prefab carries a CanvasGroup alongside its RectTransform, both added at
            // creation.
            GameObject item = new GameObject("ItemWidget", typeof(RectTransform), typeof(CanvasGroup));
            item.AddComponent<InventoryItemWidget>().quantityLabel = Text<TextMeshProUGUI>(item, "Quantity");
            widget.itemPrefab = item;
            widget.itemInfoWidget = Child(root, "ItemInfo").AddComponent<ItemInfoWidget>();
            widget.SetInventory(bag);
            widget.Enable();

            InventorySlotWidget first = widget.slotWidgets[0], second = widget.slotWidgets[1];
            InventoryItemWidget dragged = first.itemWidget;
            Assert.Same(bag.GetItemBySlotPosition(0), dragged.item);
            // One left-button pointer event with no event system is reused for press, drag and
            // end; only pointerEnter changes to pick the drop target.
            PointerEventData pointer = new PointerEventData(null) { button = PointerEventData.InputButton.Left };
            dragged.OnPointerDown(pointer);
            dragged.OnDrag(pointer);
            // While dragging, the item is parented to draggingItemTransform.
            Assert.Same(widget.draggingItemTransform, dragged.transform.parent);
            pointer.pointerEnter = second.gameObject;
            dragged.OnEndDrag(pointer);
            Assert.Equal("i2", bag.GetItemBySlotPosition(0).Id);
            Assert.Equal("i1", bag.GetItemBySlotPosition(1).Id);
            Assert.Same(dragged, second.itemWidget);
            Assert.Same(second.transform, dragged.transform.parent);
            // After the swap, the first slot holds the other item's widget, parented to that slot.
            Assert.Same(first.transform, first.itemWidget.transform.parent);

            dragged.OnPointerDown(pointer);
            dragged.OnDrag(pointer);
            // With no object under the pointer, the drop goes back to where the drag began: the
            // second slot, with the inventory unchanged.
            pointer.pointerEnter = null;
            dragged.OnEndDrag(pointer);
            Assert.Same(second.transform, dragged.transform.parent);
            Assert.Equal("i1", bag.GetItemBySlotPosition(1).Id);
        }
    
        /// <summary>
        /// A quest task counts the statistic gained since it began, also after the game starts again.
        /// </summary>
        [Fact]
        public void AQuestTaskCountsFromItsStartAcrossARestart()
        {
            // This is the statistic the quest task counts.
            const string attended = "ATTENDEDCUSTOMERS_FRUIT";
            string device = Boot.NewDataPath();
            Boot.Start(device).Wait(3f);
            Zaltanix.IdleMarket.Market.MarketSystem market = Object.FindObjectOfType<Zaltanix.IdleMarket.Market.MarketSystem>();
            UMgrTask tasks = Object.FindObjectsOfType<SceneContext>().Single(c => c.gameObject.scene.name == MarketGame).Container.Resolve<UMgrTask>();
            market.SetStatistic(attended, 100);
            // Two NextTask calls move from the starting task to the one with id 8003, which the
            // assertion checks.
            tasks.NextTask();
            tasks.NextTask();
            Assert.Equal(8003, tasks.currTask.id);
            // Progress is measured from the value the statistic has once the task has begun. For
            // example, from 100, adding 5 gives 105 - 100 = "5/1000".
            int start = market.GetStatistic(attended);
            market.AddToStatistic(attended, 5);
            Assert.Equal(market.GetStatistic(attended) - start + "/1000", tasks.progressLabel);

            // Starting again with the same device path reloads the saved state, and the label is
            // expected to still count from the same starting value.
            Boot.Start(device).Wait(3f);
            market = Object.FindObjectOfType<Zaltanix.IdleMarket.Market.MarketSystem>();
            tasks = Object.FindObjectsOfType<SceneContext>().Single(c => c.gameObject.scene.name == MarketGame).Container.Resolve<UMgrTask>();
            Assert.Equal(8003, tasks.currTask.id);
            Assert.Equal(market.GetStatistic(attended) - start + "/1000", tasks.progressLabel);
        }
    
        /// <summary>
        /// Scenery and timeline pieces that a scene places, on objects built here: a path walked
        /// to its end and back, a tween to its end point, the train's run in, the light and
        /// agent tracks' mixers and a body turned by physics.
        /// </summary>
        [Fact]
        public void TheSceneryAndTimelineHelpersMoveAndBlendWhatTheyAreGiven()
        {
            Host.Game game = Boot.Start();
            PathDefine path = new GameObject("Path").AddComponent<PathDefine>();
            // Each path point is a new Transform placed at the given position, at 0 and at 2 along
            // x.
            path.pathPoints = new[] { Vector3.zero, new Vector3(2, 0, 0) }.Select(p => { Transform t = new GameObject("Point").transform; t.position = p; return t; }).ToArray();
            GameObject walker = new GameObject("Walker");
            walker.SetActive(false);
            FollowPath follow = walker.AddComponent<FollowPath>();
            follow.path = path;
            follow.moveSpeed = 4f;
            int ends = 0;
            // The end callback counts arrivals, so the first assertion below shows that the walker
            // reached the far end exactly once.
            follow.OnMoveEnd = go => ends++;
            walker.SetActive(true);
            // Two units at four a second: at the far end after half a second, then on the way back.
            game.Wait(0.7f);
            Assert.Equal(1, ends);
            float x = walker.transform.position.x;
            // After arriving at 0.5 s, the extra 0.2 s at 4 units a second takes the walker about
            // 0.8 back, to x near 1.2, inside the range.
            Assert.InRange(x, 0.5f, 1.9f);
            game.Wait(0.1f);
            Assert.True(walker.transform.position.x < x);

            GameObject tweened = new GameObject("Tweened");
            tweened.SetActive(false);
            DG.Tweening.DOTweenAnimation animation = tweened.AddComponent<DG.Tweening.DOTweenAnimation>();
            animation.endVec3 = new Vector3(0, 5, 0);
            tweened.SetActive(true);
            CustomTrainAni train = new GameObject("Train").AddComponent<CustomTrainAni>();
            train.isStartMove = true;
            game.Wait(2f);
            Assert.Equal(new Vector3(0, 5, 0), tweened.transform.position);
            // The train's position and zero y scale are the values the test expects after its
            // two-second run in.
            Assert.Equal(new Vector3(-15, -17, -50), train.transform.localPosition);
            Assert.Equal(0f, train.transform.localScale.y);

            var graph = UnityEngine.Playables.PlayableGraph.Create();
            Light light = new GameObject("Light").AddComponent<Light>();
            light.intensity = 2f;
            // The track mixer is built with one input on a graph made here, so there is no
            // director and no timeline asset.
            var lights = ScriptableObject.CreateInstance<LightControlTrack>().CreateTrackMixer(graph, null, 1);
            LightControlClip dim = ScriptableObject.CreateInstance<LightControlClip>();
            dim.template.intensity = 0f;
            // The clip is connected with weight 0.5, and the test expects the blend 2 * 0.5 + 0 *
            // 0.5 = 1 on the light.
            lights.ConnectInput(0, dim.CreatePlayable(graph, null), 0, 0.5f);
            var mixer = ((UnityEngine.Playables.ScriptPlayable<LightControlMixerBehaviour>)lights).GetBehaviour();
            mixer.ProcessFrame(lights, default, light);
            Assert.Equal(1f, light.intensity);
            // Destroying the mixer is expected to restore the intensity the light had before
            // mixing, which was 2.
            mixer.OnPlayableDestroy(lights);
            Assert.Equal(2f, light.intensity);

            UnityEngine.AI.NavMeshAgent agent = new GameObject("Agent").AddComponent<UnityEngine.AI.NavMeshAgent>();
            var director = new GameObject("Director").AddComponent<UnityEngine.Playables.PlayableDirector>();
            // The director registers the target under "target", and the clip's exposed reference
            // uses the same name so that it resolves through the director's graph.
            director.SetReferenceValue("target", new GameObject("Target") { transform = { position = new Vector3(3, 0, 3) } }.transform);
            NavMeshAgentControlClip go = ScriptableObject.CreateInstance<NavMeshAgentControlClip>();
            go.destination.exposedName = "target";
            var agents = ScriptableObject.CreateInstance<NavMeshAgentControlTrack>().CreateTrackMixer(director.playableGraph, null, 1);
            agents.ConnectInput(0, go.CreatePlayable(director.playableGraph, null), 0, 1f);
            ((UnityEngine.Playables.ScriptPlayable<NavMeshAgentControlMixerBehaviour>)agents).GetBehaviour().ProcessFrame(agents, default, agent);
            Assert.Equal(new Vector3(3, 0, 3), agent.destination);

            GameObject body = new GameObject("Body");
            body.AddComponent<Rigidbody>();
            Zaltanix.Core.ImageEffects.Example.Rotate rotate = body.AddComponent<Zaltanix.Core.ImageEffects.Example.Rotate>();
            // Speed and axis are non-public fields, so they are set by reflection: 90 degrees a
            // second around the up axis.
            typeof(Zaltanix.Core.ImageEffects.Example.Rotate).GetField("RotationSpeed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(rotate, 90f);
            typeof(Zaltanix.Core.ImageEffects.Example.Rotate).GetField("Axis", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(rotate, Vector3.up);
            game.Wait(1f);
            // One second at 90 degrees a second gives about 90 around y; the range leaves room for
            // frame timing.
            Assert.InRange(body.transform.eulerAngles.y, 85f, 95f);
        }

        /// <summary>
        /// The rest of the scenery helpers on objects built here: an effect's particles started, a
        /// mesh picked from the list, a ride's turn slowed, the bus's landing and take-off events,
        /// the blur and the snapshot camera, a toast, the logo by language, the objects kept on
        /// this platform and the channel's login button.
        /// </summary>
        [Fact]
        public void TheSceneryHelpersPlayPickSlowSignalBlurShowAndHideWhatTheyAreGiven()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            AniWithEffect effect = new GameObject("Ride").AddComponent<AniWithEffect>();
            effect.effectTranA = Child(effect.gameObject, "Effect").transform;
            ParticleSystem sparks = Child(effect.effectTranA.gameObject, "Sparks").AddComponent<ParticleSystem>();
            var main = sparks.main;
            // Play on awake is turned off, so the sparks start only when PlayEffect_A is called.
            main.playOnAwake = false;
            game.Wait(0.1f);
            Assert.False(sparks.isPlaying);
            effect.PlayEffect_A();
            Assert.True(sparks.isPlaying);

            // Either mesh of two can be picked.
            Mesh[] meshes = { new Mesh(), new Mesh() };
            // Twenty trees, each choosing its mesh when activated, make it very unlikely that one
            // of the two meshes is never picked.
            List<MeshFilter> filters = Enumerable.Range(0, 20).Select(i =>
            {
                GameObject tree = new GameObject("Tree");
                tree.SetActive(false);
                tree.AddComponent<RandomMesh>().meshs = meshes;
                MeshFilter filter = tree.AddComponent<MeshFilter>();
                tree.SetActive(true);
                return filter;
            }).ToList();
            Animation ride = new GameObject("Rollercoaster").AddComponent<Animation>();
            ride.clip = new AnimationClip { name = "rollercoaster@turn" };
            ride.gameObject.AddComponent<animspeed>().anim = ride;
            game.Wait(0.1f);
            Assert.Equal(meshes, filters.Select(f => f.mesh).Distinct().OrderBy(m => System.Array.IndexOf(meshes, m)));
            // The turn clip's speed is expected at 0.5 after a frame with animspeed attached.
            Assert.Equal(0.5f, ride["rollercoaster@turn"].speed);

            // The bus's animation events: its landing ends the arrival, its take-off flies it out.
            GameObject bus = Object.Instantiate(Resources.Load<GameObject>("Host/Pool/BusBoosterView"));
            // The bus comes from a Resources prefab and gets its dependencies from the MarketGame
            // scene's container.
            Object.FindObjectsOfType<SceneContext>().Single(c => c.gameObject.scene.name == MarketGame).Container.InjectGameObject(bus);
            Zaltanix.IdleMarket.Boosters.Bus.BusBoosterView view = bus.GetComponent<Zaltanix.IdleMarket.Boosters.Bus.BusBoosterView>();
            SpecialAniEvent events = Child(bus, "Body").AddComponent<SpecialAniEvent>();
            // The event relay's non-public specialT field is pointed at the bus view, so the
            // animation events reach it.
            typeof(SpecialAniEvent).GetField("specialT", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(events, view);
            int finished = 0;
            view.MoveThroughPath(() => finished++);
            // The landing event ends the arrival and calls the callback passed to MoveThroughPath
            // once.
            events.OnDownEnd();
            Assert.Equal(1, finished);
            events.OnFlyEnd();
            Assert.True(view.moveEffect.activeSelf);
            // The take-off shows the move effect; after moveTime plus half a second it is hidden
            // and the callback has run a second time.
            game.Wait(view.moveTime + 0.5f);
            Assert.False(view.moveEffect.activeSelf);
            Assert.Equal(2, finished);

            Zaltanix.Core.ImageEffects.BlurEffect blur = new GameObject("Blur").AddComponent<Zaltanix.Core.ImageEffects.BlurEffect>();
            blur.iterations = 2;
            blur.downResolution = 2;
            RenderTexture screen = new RenderTexture(1920, 1080, 0);
            // OnRenderImage is non-public and is called by reflection with a 1920 by 1080 source;
            // afterwards the destination is the active render texture.
            typeof(Zaltanix.Core.ImageEffects.BlurEffect).GetMethod("OnRenderImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(blur, new object[] { new RenderTexture(1920, 1080, 0), screen });
            Assert.Same(screen, RenderTexture.active);

            GameObject snapshot = new GameObject("SnapshotCamera");
            // The object is inactive while the downsampling, exposure and target are set, so they
            // take effect on activation.
            snapshot.SetActive(false);
            Camera camera = snapshot.AddComponent<Camera>();
            Zaltanix.Core.Utils.SnapshotCamera shot = snapshot.AddComponent<Zaltanix.Core.Utils.SnapshotCamera>();
            shot.resolutionDownsampling = 2;
            shot.exposureTime = 0.5f;
            shot.targetTexture = new RenderTexture(1, 1, 0);
            snapshot.SetActive(true);
            // The 1 by 1 target is resized to half the screen, for example 1920 / 2 = 960 wide.
            Assert.Equal(Screen.width / 2, shot.targetTexture.width);
            Assert.Equal(Screen.height / 2, shot.targetTexture.height);
            Assert.Same(shot.targetTexture, camera.targetTexture);
            Assert.False(camera.enabled);
            shot.TakeSnapshot();
            game.Wait(0.3f);
            // TakeSnapshot turns the camera on for the 0.5 s exposure: it is on at 0.3 s and off
            // again at 0.8 s.
            Assert.True(camera.enabled);
            game.Wait(0.5f);
            Assert.False(camera.enabled);

            // A toast rises with its text and hides at the end, to be used again by the next.
            GameObject tips = new GameObject("Tips", typeof(RectTransform));
            TipUtil toast = tips.AddComponent<TipUtil>();
            toast.endPos = new Vector2(0, 100);
            toast.duration = 0.5f;
            TipUtil.Show("UI_LOADING");
            // The toast's text object is the first child created under Tips.
            GameObject tip = tips.transform.GetChild(0).gameObject;
            Assert.Equal("Loading...", tip.GetComponent<TextMeshProUGUI>().text);
            Assert.True(tip.activeSelf);
            game.Wait(1f);
            Assert.Equal(new Vector2(0, 100), tip.GetComponent<RectTransform>().anchoredPosition);
            Assert.False(tip.activeSelf);
            TipUtil.Show("UI_CONFIRM");
            // The second Show reuses the hidden toast instead of adding a child.
            Assert.Equal(1, tips.transform.childCount);
            Assert.Equal("Confirm", tip.GetComponent<TextMeshProUGUI>().text);

            // The two sprites differ in width, so the assertion below can tell which one the logo
            // shows.
            Sprite english = Sprite.Create(null, new Rect(0, 0, 300, 80), Vector2.zero), chinese = Sprite.Create(null, new Rect(0, 0, 200, 80), Vector2.zero);
            GameObject title = new GameObject("Logo", typeof(RectTransform));
            LogoChange logo = title.AddComponent<LogoChange>();
            logo.logo = title.AddComponent<UnityEngine.UI.Image>();
            logo.title_en = english;
            logo.title_cn = chinese;

            // This build is Google Play's: what is shown only in China goes.
            GameObject playOnly = new GameObject("PlayOnly");
            playOnly.SetActive(false);
            playOnly.AddComponent<PlatformObject>().isGP = true;
            playOnly.SetActive(true);
            GameObject chinaOnly = new GameObject("ChinaOnly");
            chinaOnly.SetActive(false);
            chinaOnly.AddComponent<PlatformObject>().isCN = true;
            chinaOnly.SetActive(true);

            // The login button shows only on the TapTap channel, and hides after a 360 login.
            ChannelButton other = new GameObject("Login").AddComponent<ChannelButton>();
            game.Wait(0.1f);
            Assert.Same(english, logo.logo.sprite);
            Assert.True(playOnly.activeSelf);
            Assert.False(chinaOnly.activeSelf);
            // On the default channel the login button with its default type is hidden.
            Assert.False(other.gameObject.activeSelf);
            // The channel is static and shared by later tests, so the finally block puts back the
            // default.
            USDKUtils.curChannel = UGameChannel.TapTap;
            try
            {
                GameObject login = new GameObject("TapTapLogin");
                login.SetActive(false);
                login.AddComponent<ChannelButton>().m_type = TypeChannel.Login;
                login.SetActive(true);
                Assert.True(login.activeSelf);
                // Saving the Is360Login flag and refreshing the buttons hides the login button.
                UTools.UPlayerUtils.Save("Is360Login", 1);
                ChannelButton.RefreshButton();
                Assert.False(login.activeSelf);
            }
            finally
            {
                USDKUtils.curChannel = UGameChannel.默认;
            }
        }

        /// <summary>
        /// This records walk callbacks; only completed paths are counted.
        /// </summary>
        private class WalkEvents : Zaltanix.UnitWalk.IUnitWalkEvents
        {
            public int completed;
            public void OnPathCompleted() => completed++;
            public void OnSegmentCompleted(Vector3 newDirection) { }
        }

        /// <summary>
        /// A named route is walked from the cache the second time: its transfer (a jump of more
        /// than 50 along z) stays a jump, and finishing it at once lands at its own end.
        /// </summary>
        [Fact]
        public void ACachedRouteKeepsItsJumpAndFinishesAtItsOwnEnd()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            var system = Object.FindObjectsOfType<SceneContext>().Single(c => c.gameObject.scene.name == MarketGame).Container.Resolve<Zaltanix.UnitWalk.UnitWalkSystem>();
            GameObject walker = new GameObject("Walker");
            Zaltanix.UnitWalk.UnitWalkController walk = walker.AddComponent<Zaltanix.UnitWalk.UnitWalkController>();
            // The walker's private _seeker field is set by reflection to a Seeker on the same
            // object.
            typeof(Zaltanix.UnitWalk.UnitWalkController).GetField("_seeker", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(walk, walker.AddComponent<Pathfinding.Seeker>());
            // At one unit a second, 100 along z could not be covered in half a second without the
            // jump.
            walk.speedForPath = 1f;
            WalkEvents events = new WalkEvents();
            walk.Initialize(system, walker.transform, events);
            Vector3 gate = Vector3.zero, far = new Vector3(0, 0, 100);

            // The named route is found by pathfinding the first time, and walking it again reuses
            // the cached route.
            walk.MoveWithPathfinding(gate, far, "Gate", "Far");
            game.Wait(0.5f);
            Assert.Equal(1, events.completed);
            walk.MoveWithPathfinding(gate, far, "Gate", "Far");
            game.Wait(0.5f);
            Assert.Equal(2, events.completed);
            Assert.Equal(far, walker.transform.position);

            // An unnamed 3-unit walk takes 3 s at this speed, so waiting 5 s is enough for it to
            // complete.
            walk.MoveWithPathfinding(far, far + Vector3.right * 3);
            game.Wait(5f);
            Assert.Equal(3, events.completed);
            walk.MoveWithPathfinding(gate, far, "Gate", "Far");
            // Finishing at once moves the walker to the route's end and still reports completion.
            walk.FinishInstantly(true);
            Assert.Equal(far, walker.transform.position);
            Assert.Equal(4, events.completed);

            // After a pause, which stops the walk clock, a cached route still sets off at once.
            var gameplay = Object.FindObjectOfType<Zaltanix.IdleMarket.GameplaySystem>();
            game.Wait(0.1f);
            gameplay.Pause();
            game.Wait(2f);
            gameplay.Resume();
            walk.MoveWithPathfinding(gate, far, "Gate", "Far");
            game.Wait(0.5f);
            Assert.Equal(5, events.completed);

            // A prebuilt path given while a named route is still being found is not kept as that route.
            Vector3 near = new Vector3(2, 0, 0);
            walk.MoveWithPathfinding(gate, near, "Gate", "Near");
            // The prebuilt path replaces the walk while "Near" is still being found, and the test
            // checks below that it is not stored as that route.
            walk.MoveWithPath(new List<Vector3> { far, far + Vector3.right });
            game.Wait(2f);
            Assert.Equal(6, events.completed);
            walk.MoveWithPathfinding(gate, near, "Gate", "Near");
            game.Wait(3f);
            // The route is found again on its own, and after 3 s the walker stands at near, 2
            // units from the gate.
            Assert.Equal(near, walker.transform.position);
        }
    }
}
