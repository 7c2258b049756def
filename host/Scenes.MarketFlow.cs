using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Zaltanix.IdleMarket.Behaviours;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Evolution;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.VIP;
using Zaltanix.UnitWalk;

namespace Host
{
    public static partial class Scenes
    {
        private const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

        /// <summary>
        /// Where the market's walkers go in the island: the zones close around the entrance, the
        /// wait zones and the exits.
        /// </summary>
        private static readonly Dictionary<string, Vector3> ZonePoints = new Dictionary<string, Vector3>
        {
            { "PARKING", new Vector3(0, 0, -12) }, { "SECURITY1", new Vector3(4, 0, 2) }, { "TOILET", new Vector3(-6, 0, 2) },
            { "FERRIS_WHEEL", new Vector3(-3, 0, 7) }, { "BAKERY", new Vector3(3, 0, 8) }, { "FRUIT", new Vector3(7, 0, 6) },
        };

        /// <summary>
        /// Everyone who moves in the market: the pool's planes, shoppers and VIP airship, the
        /// parking prefabs with their lanes, queue and underground level, the island's paths and
        /// money vans, and the plane looks of the decorations.
        /// </summary>
        private static void AddMarketFlow(GameObjectPool pool)
        {
            List<GameObjectPool.PoolItem> items = (List<GameObjectPool.PoolItem>)Get(pool, "_items");
            for (int plane = 1; plane <= 3; plane++)
            {
                int type = plane - 1;
                items.Add(new GameObjectPool.PoolItem { id = "PlaneView" + plane, prefab = Prefab("Host/Pool/PlaneView" + plane, () => PlaneView(type)) });
            }
            items.Add(new GameObjectPool.PoolItem { id = "PeopleView", prefab = Prefab("Host/Pool/PeopleView", () => PeopleView<PeopleView>("PeopleView")) });
            items.Add(new GameObjectPool.PoolItem { id = "PeopleVIPView", prefab = Prefab("Host/Pool/PeopleVIPView", () => PeopleView<PeopleVIPView>("PeopleVIPView")) });
            items.Add(new GameObjectPool.PoolItem { id = "VIPHelicopter", prefab = Prefab("Host/Pool/VIPHelicopter", Airship) });
            // The till's register sound plays from the checkout's own audio source (not named "Register", the editor's Player button).
            Child(items.Find(item => item.id == "CheckoutController").prefab, "Till").AddComponent<AudioSource>();

            // The evolution's animation: the game camera it carries, the point it follows and the
            // prestige flight, which plays when it is shown.
            EvolutionAnimationController evolution = pool.transform.parent.GetComponentInChildren<EvolutionAnimationController>();
            Set(evolution, "_normalCamera", Get(pool.transform.parent.GetComponentInChildren<Zaltanix.IdleMarket.GameplaySystem>(), "_gameCamera"));
            Set(evolution, "_evolutionCameraFollow", Child(evolution.gameObject, "EvolutionCameraFollow"));
            GameObject prestige = Child(evolution.gameObject, "Prestige");
            prestige.SetActive(false);
            PrestigeControl flight = prestige.AddComponent<PrestigeControl>();
            flight.planeObj = Child(prestige, "Plane");
            flight.lineParList = new[] { Child(prestige, "Lines").AddComponent<ParticleSystem>() };
            Set(evolution, "_prestigePrefab", flight);

            for (int level = 1; level <= 9; level++)
            {
                Engine.RegisterPrefab("ThemePark/parking/parking_lvl_" + level, FlowParking);
            }
            for (int shops = 1; shops <= Zones.Length; shops++)
            {
                Engine.RegisterPrefab("ThemePark/island/island_" + shops, FlowIsland);
            }
        }

        /// <summary>
        /// One plane of the pool: the car view and its mover at the root, the moved visual with
        /// the animator whose park-in and park-out clips call back the binder at their end.
        /// </summary>
        private static GameObject PlaneView(int planeType)
        {
            GameObject root = new GameObject("PlaneView");
            CarView view = root.AddComponent<CarView>();
            CarMovementView movement = root.AddComponent<CarMovementView>();
            UnitWalkController walk = root.AddComponent<UnitWalkController>();
            walk.speedForPath = 20;
            GameObject visual = Child(root, "Visual");
            SplineMovable movable = visual.AddComponent<SplineMovable>();
            GameObject model = Child(visual, "Plane");
            Animator animator = model.AddComponent<Animator>();
            animator.AddState("Idle", 1, true);
            animator.AddState("A_Plane@ParkIn", 0.5f).Then("Parked").Event(0.5f, "FinishParkIn");
            animator.AddState("Parked", 1, true);
            animator.AddState("ParkOut", 0.5f).Then("Idle").Event(0.5f, "FinishParkOut");
            animator.AddTransition("ParkIn", "A_Plane@ParkIn");
            animator.AddTransition("ParkOut", "ParkOut");
            CarAnimatorBinder binder = model.AddComponent<CarAnimatorBinder>();
            binder.Animator = animator;
            model.AddComponent<BoxCollider>();

            movement.isPlane = true;
            movement.planeType = planeType;
            Set(movement, "_movable", movable);
            Set(movement, "_animatorBinder", binder);
            Set(movement, "_planeMesh", model.AddComponent<SkinnedMeshRenderer>());
            Set(movement, "_unitWalkController", walk);
            Set(movement, "_visuals", new CarMovementView.VisualSetup[0]);
            Set(movement, "_planeVisuals", new[] { new CarMovementView.VisualPSetup { Body = new Mesh { name = "Plane" } } });
            Set(view, "_car", movement);
            Set(view, "_visualObject", visual);
            return root;
        }

        /// <summary>
        /// A shopper: the view at the root and the walking man below it, with his seeker, walk and
        /// idle clips, look, pay sound and effects.
        /// </summary>
        private static GameObject PeopleView<TView>(string name) where TView : PeopleView
        {
            GameObject root = new GameObject(name);
            TView view = root.AddComponent<TView>();
            GameObject manObject = Child(root, "Man");
            Man man = manObject.AddComponent<Man>();
            UnitWalkController walk = manObject.AddComponent<UnitWalkController>();
            Set(walk, "_seeker", manObject.AddComponent<Pathfinding.Seeker>());
            Animation animation = manObject.AddComponent<Animation>();
            Set(man, "_animation", animation);
            Set(man, "_idleClip", new AnimationClip { name = "Idle", wrapMode = WrapMode.Loop });
            Set(man, "_walkClip", new AnimationClip { name = "Walk", wrapMode = WrapMode.Loop });
            Set(man, "_carMeshFilter", manObject.AddComponent<SkinnedMeshRenderer>());
            Set(man, "_walkController", walk);
            Set(man, "_carVisualMeshes", new[] { new Mesh { name = "Shopper" } });

            typeof(PeopleView).GetField("_man", Private).SetValue(view, man);
            typeof(PeopleView).GetField("_visualMan", Private).SetValue(view, manObject.transform);
            foreach (string fx in new[] { "_payFx", "_angryFx", "_angryOfWaitingFx", "_sickFx", "_respawnFromCabinFx" })
            {
                typeof(PeopleView).GetField(fx, Private).SetValue(view, Child(manObject, fx).AddComponent<ParticleSystem>());
            }
            typeof(PeopleView).GetField("_paySounds", Private).SetValue(view, new[] { new AudioClip { name = "pay" } });
            typeof(PeopleView).GetField("_audio", Private).SetValue(view, root.AddComponent<AudioSource>());
            if (view is PeopleVIPView)
            {
                root.AddComponent<Animator>();
            }
            return root;
        }

        /// <summary>
        /// The VIP airship: the ship that flies in, its end points, the click detector and the
        /// animation events that turn the collider on when it lands.
        /// </summary>
        private static GameObject Airship()
        {
            GameObject root = new GameObject("VIPHelicopter");
            VIPHelicopter airship = root.AddComponent<VIPHelicopter>();
            airship.flyShop = Child(root, "Ship").transform;
            airship.inEndPos = Child(root, "InEnd").transform;
            airship.inEndPos.localPosition = new Vector3(0, 10, 0);
            airship.downEndPos = Child(root, "DownEnd").transform;
            airship.outEndPos = Child(root, "OutEnd").transform;
            airship.outEndPos.localPosition = new Vector3(50, 10, 0);
            GameObject events = Child(root, "Events");
            airship.helicopterEvent = events.AddComponent<VIPHelicopterAnimationEvents>();
            Set(airship.helicopterEvent, "collider", events.AddComponent<BoxCollider>());
            GameObject click = Child(airship.flyShop.gameObject, "VIPAirship");
            click.AddComponent<BoxCollider>();
            ClickDetector detector = click.AddComponent<ClickDetector>();
            detector.OnClicked = new UnityEngine.UI.Button.ButtonClickedEvent();
            Set(airship, "_clickDetector", detector);
            Set(airship, "_glowParticles", Child(root, "Glow").AddComponent<ParticleSystem>());
            return root;
        }

        /// <summary>
        /// A parking level: one lane of three slots with the planes' ways in and out and the walk
        /// to the market, two queue slots by the road, the underground level that opens with the
        /// fifth employee, the bus passengers' way off the map and the usage sign.
        /// </summary>
        private static GameObject FlowParking()
        {
            GameObject root = new GameObject("Parking");
            ParkingVisualModel model = root.AddComponent<ParkingVisualModel>();
            Vector3 spawn = new Vector3(-20, 0, -20), despawn = new Vector3(20, 0, -20);
            model.CarSpawnPoint = Point(root, "CarSpawn", spawn);
            model.CarDespawnPoint = Point(root, "CarDespawn", despawn);
            model.EntryPath = new[] { Point(root, "Entry", new Vector3(-10, 0, -20)) };
            model.ExitPath = new[] { Point(root, "Exit", new Vector3(10, 0, -20)) };
            model.VipPoint = Point(root, "VipPoint", new Vector3(8, 0, -14));
            model.VipClientPoint = Point(root, "VipClientPoint", new Vector3(8, 0, -10));
            model.UsageDisplayer = Child(root, "Usage").AddComponent<ParkingUsageDisplayer>();
            Set(model.UsageDisplayer, "_label", Child(model.UsageDisplayer.gameObject, "Label").AddComponent<TextMeshPro>());
            model.SecurityCameras = Child(root, "SecurityCameras");
            model.SecurityGuards = Child(root, "SecurityGuards");
            model.ParkingCenter = Child(root, "ParkingCenter");
            GameObject offMap = Child(root, "OnFootExit");
            Point(offMap, "P1", new Vector3(-8, 0, -2));
            Point(offMap, "P2", new Vector3(-16, 0, -2));
            model.OnFootExitPathContainers = new[] { offMap.transform };

            GameObject lane = Child(root, "Lane");
            ParkingLane parkingLane = lane.AddComponent<ParkingLane>();
            parkingLane.InPoint = Point(lane, "In", new Vector3(-6, 0, -20));
            parkingLane.OutPoint = Point(lane, "Out", new Vector3(6, 0, -20));
            parkingLane.walkInWay = BakedPath(lane, "WalkIn", new Vector3(0, 0, -6), new Vector3(0, 0, -1));
            parkingLane.walkWay_Out = new[] { Point(lane, "WalkOut", new Vector3(0, 0, -6)) };
            for (int i = 0; i < 3; i++)
            {
                Vector3 position = new Vector3(-4 + 4 * i, 0, -12);
                Vector3 road = new Vector3(position.x, 0, -20);
                ParkingSlot slot = Point(lane, "Slot" + i, position).gameObject.AddComponent<ParkingSlot>();
                slot.inPath = BakedPath(slot.gameObject, "In", spawn, road, position);
                slot.outPath = BakedPath(slot.gameObject, "Out", position, road, despawn);
            }
            GameObject queue = Child(root, "Queue");
            Point(queue, "Q0", new Vector3(-14, 0, -22)).gameObject.AddComponent<ParkingQueueSlot>();
            Point(queue, "Q1", new Vector3(-18, 0, -22)).gameObject.AddComponent<ParkingQueueSlot>();

            ParkingUndergroundLane underground = Child(root, "Underground").AddComponent<ParkingUndergroundLane>();
            underground.walkInWay = BakedPath(underground.gameObject, "WalkIn", new Vector3(-8, 0, -8), new Vector3(0, 0, -1));
            underground.walkWay_Out = new[] { Point(underground.gameObject, "WalkOut", new Vector3(-8, 0, -8)) };
            underground.enterPathList = new[] { BakedPath(underground.gameObject, "Enter", spawn, new Vector3(-8, 0, -20), new Vector3(-8, 0, -14)) };
            underground.exitPath = BakedPath(underground.gameObject, "Leave", new Vector3(-8, 0, -14), new Vector3(-8, 0, -20), despawn);
            return root;
        }

        /// <summary>
        /// The island with its zones by the entrance, the wait zones and exits the shoppers walk
        /// to, the bus passengers' way in and out, and one money van.
        /// </summary>
        private static GameObject FlowIsland()
        {
            GameObject island = Island();
            MarketVisualModel model = island.GetComponent<MarketVisualModel>();
            foreach (KeyValuePair<string, Vector3> zone in ZonePoints)
            {
                island.transform.Find(zone.Key).position = zone.Value;
            }
            model.exit.position = new Vector3(0, 0, -1);
            model.angryExit.position = new Vector3(1, 0, -1);
            model.waitZone.transform.position = new Vector3(0, 0, 4);
            model.waitZone.size = new Vector3(2, 1, 2);
            model.checkoutWaitZone.transform.position = new Vector3(2, 0, 1);
            model.busOnFootEntryPath[0].position = new Vector3(-8, 0, -1);
            model.busOnFootExitPath[0].position = new Vector3(-8, 0, -1);
            model.pointsVIPGems[0].position = new Vector3(1, 0, 3);
            model.pointsVIPShops[0].position = new Vector3(-1, 0, 3);
            model.vanViews = new[] { MoneyVan(island) };
            return island;
        }

        /// <summary>
        /// A money van: its animator parks in and out on the "IsParked" bool and calls the binder
        /// back at the end of each clip; the train animator runs beside it.
        /// </summary>
        private static MoneyVanView MoneyVan(GameObject island)
        {
            GameObject root = Child(island, "MoneyVanView");
            MoneyVanView van = root.AddComponent<MoneyVanView>();
            GameObject model = Child(root, "MoneyVan");
            model.transform.position = new Vector3(12, 0, -16);
            Animator animator = model.AddComponent<Animator>();
            animator.AddState("Away", 1, true);
            animator.AddState("ParkIn", 2).Then("Parked").Event(2, "FinishParkIn");
            animator.AddState("Parked", 1, true);
            animator.AddState("ParkOut", 2).Then("Away").Event(2, "FinishParkOut");
            animator.AddTransition("IsParked", "ParkIn");
            animator.AddTransition("IsParked", "ParkOut", false);
            CarAnimatorBinder binder = model.AddComponent<CarAnimatorBinder>();
            binder.Animator = animator;
            model.AddComponent<BoxCollider>();
            Set(van, "_animatorBinder", binder);
            Set(van, "_clickedFx", Child(model, "ClickedFx").AddComponent<ParticleSystem>());
            van.trainAni = Child(root, "Train").AddComponent<Animator>();
            return van;
        }

        /// <summary>
        /// The decorations' plane looks, one set for each of the three plane types.
        /// </summary>
        private static void PlaneLooks(CustomCarVisuals visuals)
        {
            visuals.PlaneVisals = new CarSystem.PlaneVisuals[3];
            for (int type = 0; type < 3; type++)
            {
                visuals.PlaneVisals[type].planeBody = new[] { new Mesh { name = "Plane" + (type + 1) } };
            }
        }

        private static Transform Point(GameObject parent, string name, Vector3 position)
        {
            Transform point = Child(parent, name).transform;
            point.position = position;
            return point;
        }

        /// <summary>
        /// A path with the points that the editor bakes into pointPath.
        /// </summary>
        private static WalkPathControl BakedPath(GameObject parent, string name, params Vector3[] points)
        {
            GameObject path = Child(parent, name);
            WalkPathControl control = path.AddComponent<WalkPathControl>();
            foreach (Vector3 point in points)
            {
                control.pathPointList.Add(Point(path, "P", point));
            }
            control.pointPath = points;
            return control;
        }
    }
}
