/*
 * Runs the tutorial sequences, each a PlayMaker state machine mapped to an ETutorial value in
 * _settings, and offers the UI, camera and gameplay operations those machines call. Start hides
 * the overlay, dialog and pointers and deactivates every machine. StartTutorial then activates one
 * machine, injects its actions through the Zenject container and fills its scene-object variables
 * by name from the gameplay systems. Starting another tutorial finishes the current one first, and
 * finishing clears CurrentController so IsPlayingAnyTutorial turns false. Dialog events are
 * relayed to callbacks stored by the latest ShowDialog call.
 */
using HutongGames.PlayMaker;
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Zenject;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.Messaging;
using Zaltanix.Kernel;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Cars;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class TutorialsController : MonoBehaviour
    {
        /// <summary>
        /// Pairs a tutorial with the state machine that plays it; FindController returns the first
        /// entry whose Tutorial matches.
        /// </summary>
        [Serializable]
        public struct Setting
        {
            public ETutorial Tutorial;
            public PlayMakerFSM Controller;
        }

        [SerializeField]
        private CameraMovementController _worldCamera;

        [SerializeField]
        private Image _blackCover;

        [SerializeField]
        private Canvas _tutorialCanvas;

        [SerializeField]
        private TutorialDialog _floatingDialog;

        [SerializeField]
        private TutorialPointer _pointer;

        [SerializeField]
        private TutorialWorldPointer _worldPointer;

        [SerializeField]
        private Setting[] _settings;

        /// <summary>
        /// Callbacks relayed from the dialog's events; ShowDialog overwrites the two line callbacks
        /// on each call, so only the latest dialog's callbacks fire.
        /// </summary>
        protected Action OnDialogLineFinishedDisplaying;
        protected Action OnDialogLineDismissed;
        protected Action OnDialogClosed;

        private IMessageBusGlobalSubscriber MessageBus { get; set; }
        private DiContainer Container { get; set; }

        /// <summary>
        /// Guards against adding the dialog listeners twice.
        /// </summary>
        private bool _isSubscribedToEvents;

        /// <summary>
        /// True only while a current machine exists and its component is active and enabled, so it
        /// turns false after FinishTutorial or if that machine's object is deactivated.
        /// </summary>
        public bool IsPlayingAnyTutorial
        {
            get
            {
                if (CurrentController == null)
                {
                    return false;
                }

                return CurrentController.isActiveAndEnabled;
            }
        }

        public PlayMakerFSM CurrentController { get; private set; }
        public ETutorial CurrentTutorial { get; private set; }

        public GameplaySystem GameplaySystem { get; private set; }

        [Inject]
        public void InjectDependencies(DiContainer container, IMessageBusGlobalSubscriber messageBus, GameplaySystem gameplaySystem)
        {
            MessageBus = messageBus;
            Container = container;
            GameplaySystem = gameplaySystem;
        }

        public void SubscribeToEvents()
        {
            // Removing first keeps a second call from registering each listener twice, which would
            // fire every callback twice.
            if (_isSubscribedToEvents)
            {
                UnSubscribeToEvents();
            }

            _floatingDialog.OnClose.AddListener(OnDialogClosedEvent);
            _floatingDialog.OnLineDismissed.AddListener(OnDialogContinueEvent);
            _floatingDialog.OnLineFinishedDisplaying.AddListener(OnDialogLineFinishedDisplayingEvent);

            _isSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (_isSubscribedToEvents)
            {
                _floatingDialog.OnClose.RemoveListener(OnDialogClosedEvent);
                _floatingDialog.OnLineDismissed.RemoveListener(OnDialogContinueEvent);
                _floatingDialog.OnLineFinishedDisplaying.RemoveListener(OnDialogLineFinishedDisplayingEvent);

                _isSubscribedToEvents = false;
            }
        }

        protected void Start()
        {
            // Initialize caches the rects the pointer needs before any pointer call.
            // HideBlackCover(0) fades instantly and deactivates the cover when the tween
            // completes.
            _pointer.Initialize();
            _tutorialCanvas.gameObject.SetActive(false);
            HideDialog();
            HideBlackCover(0);
            HideWorldPointer();
            HideUiPointer();
            SubscribeToEvents();

            // Machines start inactive, so none runs until StartTutorial enables it.
            foreach (Setting setting in _settings)
            {
                setting.Controller.gameObject.SetActive(false);
            }
        }

        public void StartTutorial(ETutorial tutorial)
        {
            // The isCloseTutorial flag on LogControl turns off every tutorial start.
            if(LogControl.Instance.isCloseTutorial)
                return;

            // Finishing the current tutorial first keeps only one machine active and current.
            if (CurrentController != null)
            {
                FinishTutorial(CurrentTutorial);
            }

            // Deactivates the requested machine if it is still active without being current.
            if (IsPlaying(tutorial))
            {
                FinishTutorial(tutorial);
            }

            PlayMakerFSM controller = FindController(tutorial);

            if (controller == null)
            {
                DortanorLog.Error("#Tutorial# No controller defined for tutorial " + tutorial + " in " + name);
                return;
            }

            CurrentController = controller;
            CurrentTutorial = tutorial;

            _tutorialCanvas.gameObject.SetActive(true);
            controller.gameObject.SetActive(true);

            // Every action in every state is passed to the container for injection on each start,
            // after the machine's object is activated.
            foreach (var state in controller.Fsm.States)
            {
                foreach (var action in state.Actions)
                {
                    Container.Inject(action);
                }
            }

            // Variables are filled after activation and injection; a shop, checkout or money-van
            // lookup that finds nothing is skipped, leaving that variable unchanged.
            SetVariables(CurrentController);

            DortanorLog.Log("#Tutorial# Tutorial controller for " + tutorial + " started successfully.");
        }

        /// <summary>
        /// Reads a GameObject variable of the current machine by name; returns null when no
        /// tutorial is current or the variable lookup returns null.
        /// </summary>
        public GameObject GetSceneObjectReference(string name)
        {
            if (CurrentController == null)
            {
                return null;
            }

            return CurrentController.FsmVariables.GetFsmGameObject(name)?.Value;
        }

        public void SetVariables(PlayMakerFSM controller)
        {
            SetShopReference(controller, "SHOOTING_GALLERY");
            SetShopReference(controller, "FERRIS_WHEEL");
            SetShopReference(controller, "ROLLER_COASTER");
            SetShopReference(controller, "JUNGLE_RIDE");
            SetShopReference(controller, "TERROR_RIDE");
            SetShopReference(controller, "PIRATE_ISLE");
            SetShopReference(controller, "SPACE_LAUNCH");

            SetCheckoutReference(controller, 1);
            SetMoneyVanReference(0);
            SetParkingReference(controller);
            SetParkingUsageDisplayerReference(controller);
            SetManagerReference();
        }

        private void SetMoneyVanReference(int index)
        {
            MoneyVanView view = GameplaySystem.MoneyVanSystem.FindView(index);

            if (view != null)
            {
                SetSceneObjectReference(CurrentController, "MONEY_VAN", view.VisualElement);
            }
        }

        private void SetCheckoutReference(PlayMakerFSM controller, int index)
        {
            // For index 1 the lookup id is SECURITY1; the result's view element goes into the
            // machine variable SECURITY.
            GeneratorControllerBase genConButcher = GameplaySystem.MarketSystem.FindController("SECURITY" + index);

            if (genConButcher != null)
            {
                SetSceneObjectReference(controller, "SECURITY", genConButcher.View.VisualElement);
            }
        }

        private void SetShopReference(PlayMakerFSM controller, string name)
        {
            var controllerBase = GameplaySystem.MarketSystem.FindController(name);
            if (controllerBase != null && controllerBase.View != null)
            {
                // For FERRIS_WHEEL this sets variable FERRIS_WHEEL_SHOP to the view's employee
                // object at index 0; shops with no controller or view are skipped.
                SetShopObjectReference(controller, name, controllerBase.View.GetEmployeeGameObject(0));
            }
        }

        private void SetParkingReference(PlayMakerFSM controller)
        {
            ParkingVisualModel visualModel = (GameplaySystem.MarketSystem.FindController("PARKING") as ParkingController).GetComponentInChildren<ParkingVisualModel>();
            SetSceneObjectReference(controller, "PARKING_CENTER", visualModel.ParkingCenter);
        }

        private void SetParkingUsageDisplayerReference(PlayMakerFSM controller)
        {
            ParkingController parkingController = GameplaySystem.MarketSystem.FindController("PARKING") as ParkingController;
            SetSceneObjectReference(controller, "PARKING_DISPLAYER", parkingController.UsageDisplayer.gameObject);
        }


        private void SetShopObjectReference(PlayMakerFSM controller, string name, GameObject reference)
        {
            var key = name + "_SHOP";
            SetSceneObjectReference(controller, key, reference);
        }

        private void SetManagerReference()
        {
            MarketView marketView = GameplaySystem.MarketSystem.View;
            SetSceneObjectReference(CurrentController, "GENERAL_MANAGER", marketView.GeneralManager);
        }

        /// <summary>
        /// Does nothing when the machine, name or reference is missing, or when the machine
        /// declares no GameObject variable of that name, so machines need only declare the
        /// variables they use.
        /// </summary>
        private void SetSceneObjectReference(PlayMakerFSM controller, string name, GameObject reference)
        {
            if (controller == null || string.IsNullOrEmpty(name) || reference == null)
            {
                return;
            }

            FsmGameObject variable = controller.FsmVariables.GetFsmGameObject(name);

            if (variable != null)
            {
                variable.Value = reference;
            }
        }

        /// <summary>
        /// Deactivates the given tutorial's machine, hides the tutorial canvas, then clears the
        /// current state, whether or not that tutorial was the current one.
        /// </summary>
        public void FinishTutorial(ETutorial tutorial)
        {
            PlayMakerFSM controller = FindController(tutorial);

            if (controller == null)
            {
                DortanorLog.Error("#Tutorial# No controller defined for tutorial " + tutorial + " in " + name);
                return;
            }

            _tutorialCanvas.gameObject.SetActive(false);
            controller.gameObject.SetActive(false);

            CurrentController = null;
            CurrentTutorial = ETutorial.None;
        }

        /// <summary>
        /// Checks the machine's object with activeInHierarchy, unlike IsPlayingAnyTutorial, which
        /// checks the current component.
        /// </summary>
        public bool IsPlaying(ETutorial tutorial)
        {
            PlayMakerFSM controller = FindController(tutorial);
            return controller != null && controller.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Activates the cover and fades its alpha to 1 over duration seconds, then invokes
        /// onFinished.
        /// </summary>
        public void ShowBlackCover(float duration = 1, Action onFinished = null)
        {
            _blackCover.gameObject.SetActive(true);
            _blackCover
                .DOFade(1, duration)
                .OnComplete(() => onFinished?.Invoke());
        }

        public void HideBlackCover(float duration = 1, Action onFinished = null)
        {
            // The cover is deactivated only after the fade completes, so it stays on screen during
            // the fade.
            _blackCover
                .DOFade(0, duration)
                .OnComplete(() =>
                {
                    _blackCover.gameObject.SetActive(false);
                    onFinished?.Invoke();
                });
        }

        public void ShowDialog(string messageKey, string sheet, TutorialDialog.Face face = TutorialDialog.Face.Face1, Action onLineDispatched = null, Action onLineFinishedDisplaying = null)
        {
            // Replaces any earlier callbacks; they fire later from the dialog's OnLineDismissed
            // and OnLineFinishedDisplaying events through the relay methods below.
            OnDialogLineDismissed = onLineDispatched;
            OnDialogLineFinishedDisplaying = onLineFinishedDisplaying;
            _floatingDialog.Show(messageKey, sheet, face);
        }

        public void HideDialog(Action onFinished = null)
        {
            _floatingDialog.Hide(onFinished);
        }

        public void ShowPointer(Vector2 position)
        {
            _pointer.ShowPointerAt(position);
        }

        public void ShowUiPointer(GameObject element, Vector2 offset)
        {
            _pointer.gameObject.SetActive(true);
            _pointer.ShowPointerOver(element, offset);
        }

        public void HideUiPointer()
        {
            // Lets the pointer's hide animation play for 1 second before deactivating its object;
            // the sequence carries the id UI, like the pointer's own.
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");

            sequence.AppendCallback(() => _pointer.Hide());
            sequence.AppendInterval(1);
            sequence.AppendCallback(() => _pointer.gameObject.SetActive(false));
        }

        public void ShowWorldPointer(Vector3 worldPoint, Action onFinished = null)
        {
            _worldPointer.gameObject.SetActive(true);
            _worldPointer.Show(worldPoint, onFinished);
        }

        public void HideWorldPointer(Action onFinished = null)
        {
            // The object is deactivated in the pointer's completion callback, before onFinished
            // runs.
            _worldPointer.Hide(() =>
            {
                _worldPointer.gameObject.SetActive(false);
                onFinished?.Invoke();
            });
        }

        public void PauseSystems()
        {
            GameplaySystem.Pause();
        }

        public void ResumeSystems()
        {
            GameplaySystem.Resume();
        }

        /// <summary>
        /// Forwards to the camera controller's animated focus; isGeneManager is passed through
        /// unchanged.
        /// </summary>
        public void MoveCamera(Vector3 focusPoint, float duration, Action onFinish = null, bool isGeneManager = false)
        {
            _worldCamera.FocusOnWorldPointAnimated(focusPoint, duration, onFinish, isGeneManager);
        }

        public bool IsCameraLocked
        {
            get
            {
                return _worldCamera.IsLocked;
            }
        }

        public void LockCamera()
        {
            _worldCamera.Lock();
        }

        public void UnlockCamera()
        {
            _worldCamera.Unlock();
        }

        public void LockCameraOnElement(GameObject sceneObject)
        {
            _worldCamera.LockOnElement(sceneObject);
        }

        public void UnlockCameraFromSceneElement()
        {
            _worldCamera.Unlock();
        }

        public CarController SpawnCar()
        {
            return GameplaySystem.MarketSystem.CreateNormalCarWithPeople(1);
        }

        /// <summary>
        /// Linear scan returning the first match; a tutorial with no entry gives null, which
        /// StartTutorial and FinishTutorial log as an error.
        /// </summary>
        private PlayMakerFSM FindController(ETutorial tutorial)
        {
            foreach (Setting setting in _settings)
            {
                if (setting.Tutorial == tutorial)
                {
                    return setting.Controller;
                }
            }

            return null;
        }

        /// <summary>
        /// Does nothing when no tutorial is current.
        /// </summary>
        public void SendEventToController(string eventName)
        {
            if (CurrentController == null)
            {
                return;
            }

            CurrentController.SendEvent(eventName);
        }

        /// <summary>
        /// These relays are registered on the dialog by SubscribeToEvents and invoke the stored
        /// callback if one is set.
        /// </summary>
        private void OnDialogClosedEvent()
        {
            OnDialogClosed?.Invoke();
        }

        private void OnDialogLineFinishedDisplayingEvent()
        {
            OnDialogLineFinishedDisplaying?.Invoke();
        }

        private void OnDialogContinueEvent()
        {
            OnDialogLineDismissed?.Invoke();
        }
    }
}
