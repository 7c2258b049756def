/*
 * Builds and queries the visual side of a market. It spawns the island prefab for the current shop
 * count and additively loads the decoration scene for the current evolution. It then exposes
 * points, paths and zones from the spawned MarketVisualModel. Init must supply the MarketModel
 * before RefreshVisuals or RefreshDecorations run, since both read its evolution. Most getters use
 * _currentViewModel without a null check, so they expect RefreshVisuals to have spawned a prefab
 * first.
 */
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Zaltanix.IdleMarket.Market
{
    /// <summary>
    /// This class is for Market representation, must contain almost
    /// every asset that represents the market, sort of a Model View
    /// for the gameMode.
    /// </summary>
    public class MarketView : MonoBehaviour
    {
        #region Visual Variables

        public Zaltanix.IdleMarket.Utils.MovableStatic CheckoutsContainer;

        #endregion

        #region Zenject variables

        [Inject]
        private UI.UISystem _uiSystem;

        [Inject]
        private MarketGameStaticModel _marketGameStaticModel;

        [Inject]
        private PremiumResearchRuntimeModel _premiumResearchRuntimeModel;

        #endregion Zenject

        #region Properties

        /// <summary>
        /// These properties forward to the current MarketVisualModel and fail if RefreshVisuals has
        /// not set it yet.
        /// </summary>
        public GameObject GeneralManager { get { return _currentViewModel.generalManager.gameObject; } }

        public Transform VIPSpawnPoint { get { return _currentViewModel.vipSpawnPoint; } }
        
        public Transform BusBoosterPoint { get { return _currentViewModel.busBoosterPoint; } }

        public Transform[] BusOnFootEntryPath { get { return _currentViewModel.busOnFootEntryPath; } }

        public Transform[] BusOnFootExitPath { get { return _currentViewModel.busOnFootExitPath; } }

        /// <summary>
        /// Unlike PlaneVisuals below, this returns a default Visuals value when FindCustomV found
        /// no CustomCarVisuals.
        /// </summary>
        public CarSystem.Visuals CarVisuals        
        {
            get
            {
                if (_customCarVisuals != null)
                    return _customCarVisuals.CarVisuals;

                return default(CarSystem.Visuals);
            }
        }
        public CarSystem.PlaneVisuals[] PlaneVisuals { get { return _customCarVisuals.PlaneVisals; } }
        #endregion

        private MarketModel _model;
        private Transform lastPrefabInstantiated;
        /// <summary>
        /// A value of -1 means no island has been loaded yet, so the first RefreshVisuals always
        /// spawns one.
        /// </summary>
        private int _lastLevelLoaded = -1;
        /// <summary>
        /// Holds the scene name of the additively loaded decorations; empty means there is nothing
        /// to unload.
        /// </summary>
        private string _lastLoadedDecorations = "";
        private MarketVisualModel _currentViewModel;
        [SerializeField]
        private Transform marketPosition;
        [SerializeField]
        private Transform parkingPosition;
        private CustomCarVisuals _customCarVisuals;

        public void Init(MarketModel model)
        {
            _model = model;
        }

        #region Market logic Methods

        public MoneyVanView[] GetMoneyVanViews()
        {
            return _currentViewModel.vanViews;
        }

        public Transform GetExitTransform(bool isAngry = false)
        {
            if (!isAngry)
            { return _currentViewModel.exit; }
            else
            { return _currentViewModel.angryExit; }
        }

        public Vector3 GetRandomWaitingPosition()
        {
            // When there is no visual model or wait zone, this falls back to this object's own
            // position.
            if (_currentViewModel == null)
            {
                return transform.position;
            }
            BoxCollider selectedZone = GetRandomWaitingZone();
   
            if (_currentViewModel == null || selectedZone == null)
            {
                return transform.position;
            }
            // Picks a uniform point across the box's horizontal extent, with y kept at the box
            // centre. For example, a size.x of 4 shifts x by between -2 and 2. The local centre
            // and size are applied directly along world axes.
            Vector3 position = selectedZone.transform.position + selectedZone.center;
            position.x += UnityEngine.Random.Range(-selectedZone.size.x / 2, selectedZone.size.x / 2);
            position.z += UnityEngine.Random.Range(-selectedZone.size.z / 2, selectedZone.size.z / 2);

            return position;
        }

        private BoxCollider GetRandomWaitingZone()
        {
            // The single waitZone is the default. When waitingZones has entries, one of them is
            // picked uniformly and waitZone is not used.
            BoxCollider selectedZone = _currentViewModel.waitZone;

            if (_currentViewModel.waitingZones != null && _currentViewModel.waitingZones.Length > 0)
            {
                int rndZone = UnityEngine.Random.Range(0, _currentViewModel.waitingZones.Length);
                selectedZone = _currentViewModel.waitingZones[rndZone];
            }

            return selectedZone;
        }

        /// <summary>
        /// Samples the same way as GetRandomWaitingPosition but on checkoutWaitZone, and without
        /// any null checks.
        /// </summary>
        public Vector3 GetRandomCheckoutWaitingPosition()
        {
            Vector3 position = _currentViewModel.checkoutWaitZone.transform.position + _currentViewModel.checkoutWaitZone.center;
            position.x += UnityEngine.Random.Range(-_currentViewModel.checkoutWaitZone.size.x / 2, _currentViewModel.checkoutWaitZone.size.x / 2);
            position.z += UnityEngine.Random.Range(-_currentViewModel.checkoutWaitZone.size.z / 2, _currentViewModel.checkoutWaitZone.size.z / 2);

            return position;
        }

        public Transform GetTransformFor(string zone)
        {
            switch (zone)
            {
                // PARKING is served by the serialized parkingPosition rather than by the visual
                // model's zone map.
                case "PARKING":
                    return parkingPosition;
                default:
                    // An unknown zone and a zone mapped to null both return null, so callers must
                    // check the result.
                    if (_currentViewModel.zone2Transform.ContainsKey(zone) && _currentViewModel.zone2Transform[zone] != null)
                    {
                        return _currentViewModel.zone2Transform[zone];
                    }
                    else
                    {
                        return null;
                    }                    
            }
        }

        public bool RefreshVisuals()
        {
            int nShops; 
            // The island prefab is chosen by the maximum shop count for the current evolution, and
            // a count of zero or less is raised to 1. For example, a maximum of 4 loads island_4.
            var maxShopCount = _marketGameStaticModel.GetMaxShopCount(_model.evolution);
            nShops = (maxShopCount <= 0) ? 1 : maxShopCount;
            // The island is rebuilt only when the count changes; otherwise the call does nothing
            // and returns false.
            if (_lastLevelLoaded == -1 || _lastLevelLoaded != nShops)
            {
                if (lastPrefabInstantiated != null)
                {
                    // The old island is deactivated first because Destroy takes effect only later
                    // in the frame, and it would stay visible until then.
                    lastPrefabInstantiated.gameObject.SetActive(false);
                    GameObject.Destroy(lastPrefabInstantiated.gameObject);
                }
                lastPrefabInstantiated = GameObject.Instantiate(Resources.Load<Transform>("ThemePark/island/island_" + nShops));
                lastPrefabInstantiated.transform.position = marketPosition.position;
                lastPrefabInstantiated.transform.rotation = marketPosition.rotation;
                _currentViewModel = lastPrefabInstantiated.GetComponent<MarketVisualModel>();
                _lastLevelLoaded = nShops;
                // A prefab without a MarketVisualModel is logged but still reported as a change,
                // which leaves _currentViewModel null for later calls.
                if (_currentViewModel == null)
                {
                    DortanorLog.Error("Invalid MarketVisualModel in market level " + _model.shopsBuilded);
                }
                else 
                {
                   _currentViewModel.Init();
                }
                return true;
            }
            return false;
        }
        #endregion

        public void RefreshEntrance(bool isUpdateDoor = true)
        {
            _currentViewModel.RefreshEntrance(DataManager.GetCount(5) > 0, isUpdateDoor);
        }

        public int GetMaxCashiers()
        {
            return _currentViewModel.GetMaxCashiers();
        }

        internal Transform[] GetVIPGemsPathPoints()
        {
            return _currentViewModel.pointsVIPGems;
        }

        internal Transform[] GetVIPMoneyPathPoints()
        {
            return _currentViewModel.pointsVIPShops;
        }

        #region Load Airport Environment in Runtime
        /// <summary>
        /// Coroutine that swaps the decoration scene. The previous scene's unload is awaited before
        /// the current evolution's scene is loaded additively, so the camera bounds looked up below
        /// come from the new scene.
        /// </summary>
        public IEnumerator RefreshDecorations(Action onCompleted)
        {
            if (!string.IsNullOrEmpty(_lastLoadedDecorations))
            {
                yield return SceneManager.UnloadSceneAsync(_lastLoadedDecorations);
            }
            _lastLoadedDecorations = _marketGameStaticModel.GetMarketEvolutionFor(_model.evolution).scene;
            yield return SceneManager.LoadSceneAsync(_lastLoadedDecorations, LoadSceneMode.Additive);
            // The ambient light is set to the same light grey after every load.
            RenderSettings.ambientLight = new Color(0.85f, 0.85f, 0.85f);

            // The custom car visuals are looked up only after the new scene has finished loading,
            // so they come from that scene.
            FindCustomV();

            GameObject partialBoundObj = GameObject.Find("cameraBound1");
            GameObject extremeBoundObj = GameObject.Find("cameraBound2");
            // The bounds are found by object name across the loaded scenes. A missing object
            // clears its camera bound instead of keeping the old one.
            if (partialBoundObj != null)
            {
                _uiSystem.WorldCameraMovement.priorityBound1 = partialBoundObj.transform;
            }
            else
            {
                _uiSystem.WorldCameraMovement.priorityBound1 = null;
            }
            if (extremeBoundObj != null)
            {
                _uiSystem.WorldCameraMovement.priorityBound2 = extremeBoundObj.transform;
            }
            else
            {
                _uiSystem.WorldCameraMovement.priorityBound2 = null;
            }

            // onCompleted may be null; completion is signalled only after the scene load and the
            // rebinding are done.
            onCompleted?.Invoke();
        }
        #endregion

        public void FindCustomV()
        {
            _customCarVisuals = FindObjectOfType<CustomCarVisuals>();
        }

        #region Manager turism center methods
        public void ShowManagerInOffice()
        {
            // Showing and hiding the manager assume a loaded visual model, unlike the notification
            // methods below, which return quietly when it is null.
            _currentViewModel.generalManager.gameObject.SetActive(true);
        }

        public void HideManagerInOffice()
        {
            _currentViewModel.generalManager.gameObject.SetActive(false);
        }

        public void ShowManagerNotification()
        {
            // With no visual model yet, the call returns without logging; a model that lacks a
            // notification object is logged as an error.
            if (_currentViewModel == null)
            {
                return;
            }
            if (_currentViewModel.managerNotification == null)
            {
                DortanorLog.Error("Current market view does not have a Manager Notification assigned. Notification operation ignored.");
                return;
            }
            _currentViewModel.managerNotification.Show();
        }

        public void HideManagerNotification()
        {
            if (_currentViewModel == null)
            {
                return;
            }
            if (_currentViewModel.managerNotification == null)
            {
                DortanorLog.Error("Current market view does not have a Manager Notification assigned. Notification operation ignored.");
                return;
            }
            _currentViewModel.managerNotification.Hide();
        }

        #endregion
    }
}
