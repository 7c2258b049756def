/*
 * Drives the market gameplay loop as a Unity component. Init boots the injected systems in a fixed
 * order, handing the saved market model to MarketSystem before the refresh steps run, then starts
 * the first tutorial that is due. Update ticks each listed system every frame, but only while both
 * IsRunning and _isInitialized are true. When the model reports readyToEvolve, ticking stops and
 * the evolution animation runs; its visuals callback wipes the scene, saves a fresh model that
 * carries over a few values, and calls Init again. The rest handles pausing, hiding and restoring
 * the UI around the gacha reveal, and server-time arithmetic for video power-ups and reward
 * cooldowns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Gacha;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.PathFinding;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.Saves;
using Zaltanix.IdleMarket.Selection;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.VIP;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Marketing;
using Zaltanix.IdleMarket.Evolution;
using Zaltanix.Messaging;
using Zaltanix.UnitWalk;
using DG.Tweening;
using Game.Scripts.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Zenject;
using zaltanix.kernel;

namespace Zaltanix.IdleMarket
{
    public class GameplaySystem : MonoBehaviour
    {
        /// <summary>
        /// True from the start of ShowGachaOpeningAnimation until its completion callback has run,
        /// which happens after the caller's onFinished.
        /// </summary>
        public bool IsGachaAnimationActive { get; private set; }
        public MarketModel GetMarketModel() => MarketSystem.GetModel();

        private Dictionary<string, GeneratorControllerBase> _generatorControllers =
            new Dictionary<string, GeneratorControllerBase>();

        [Serializable]
        private class ZoneEntry {
            public string name;
            public GeneratorControllerBase controller;
        }

        [HeaderAttribute("References")]
        [SerializeField] public MarketButton _pauseButton;
        [SerializeField] private Camera _gameCamera;
        [SerializeField] private GachaAnimationController _gachaAnimation;

        [Inject] protected IMessageBus MessageBus { get; private set; }
        public bool IsRunning { get; private set; }
        private bool _isInitialized;

        [Inject] private zaltanix.coreserver.controllers.ServerTimeController _serverTimeController;
        [Inject] private PremiumResearchRuntimeModel _premiumResearchRuntimeModel;
        [Inject] private MarketGameStaticModel _gameStaticModel;

        [Inject] public MarketSystem MarketSystem { get; private set; }
        [Inject] private PeopleSystem _peopleSystem;
        [Inject] private AudioSystem _audioSystem;
        [Inject] private VIPSystem _peopleVIPSystem;
        [Inject(Id = "gameplay")] private GameObjectPool _gameplayPool;

        [Inject] private DiContainer _container;
        [Inject] private SelectSystem _selectSystem;
        [Inject] private CheckoutSystem _checkoutSystem;
        [Inject] private SaveSystem _saveSystem;
        [Inject] private CarSystem _carSystem;
        [Inject] private PathFindingSystem _pathFindingSystem;
        [Inject] private PremiumResearchController _premiumResearchController;
        [Inject] public BoostersSystem BoostersSystem;
        [Inject] private KernelSettings _kernelSettings;

        [Inject(Id = "localplayer")]
        protected zaltanix.corebase.user.UserModel _userModel;

        [Inject] public MarketingSystem MarketingSystem { get; private set; }
        [Inject] public UISystem UiSystem { get; private set; }
        [Inject] public MoneyVanSystem MoneyVanSystem { get; private set; }
        [Inject] public TutorialSystem TutorialSystem { get; private set; }
        [Inject] private UnitWalkSystem _unitWalkSystem;
        [Inject] private Market.MarketAnalytics _marketAnalytics;

        private EvolutionAnimationController _evolutionAnimationController;

        #region Boot sequence
        /// <summary>
        /// Runs more than once on the same instance: TaskStartGame calls it at start, and
        /// OnChangeEvolutionVisuals calls it again after an evolution reset.
        /// </summary>
        public void Init()
        {
            _unitWalkSystem.Initialize(Time.time);

            // Removing the listener before adding it keeps a single click handler when Init runs
            // again after an evolution.
            _pauseButton.onClick.RemoveListener(OnPauseButtonClicked);
            _pauseButton.onClick.AddListener(OnPauseButtonClicked);

            Application.targetFrameRate = 60;
            DOTween.SetTweensCapacity(500, 350); // Allow concurrent tweens up to 500, and the huge extra-capacity container up to 350 active tweens.

            _gameplayPool.Init();

            _saveSystem.Initialize(this);
            _saveSystem.SubscribeToEvents();

            _marketAnalytics.Initialize();
            _marketAnalytics.SubscribeToEvents();

            // Loaded before MarketSystem.Init receives it; after an evolution,
            // OnChangeEvolutionVisuals saves a fresh model right before calling Init again.
            var loadedModel = _saveSystem.LoadMarketModel();

            MarketSystem.Init(loadedModel);
            _peopleSystem.Init();
            _peopleVIPSystem.Init();
            
            BoostersSystem.Init();
            // The camera is assigned before Initialize, so the selection system already has it
            // when it sets itself up.
            _selectSystem.gameCamera = _gameCamera;
            _selectSystem.Initialize();
            _pathFindingSystem.Init();
            _premiumResearchController.Initialize();



            // Generator controllers, decorations and visuals are refreshed only after the market,
            // people, VIP, boosters, selection, path finding and research systems are initialised.
            MarketSystem.RefreshGeneratorControllers();
            MarketSystem.RefreshDecorations(null);
            MarketSystem.RefreshMarketVisuals(true);


            _pathFindingSystem.Manage();
            UiSystem.Initialize();

            _premiumResearchController.RefreshAll();


            MoneyVanSystem.Initialize();

            // Looked up in the scene on every Init; PlayEvolutionAnimation skips the animation
            // when this is null.
            _evolutionAnimationController = FindObjectOfType<EvolutionAnimationController>();
            _evolutionAnimationController.Initialize();

            _gachaAnimation.Initialize(_container);

            // Resume sets IsRunning, but Update still waits for _isInitialized, which is set only
            // after this call.
            Resume();

            _isInitialized = true;
            TutorialSystem.SyncWithServer();
            TutorialSystem.CompleteFinishedTutorials();

            // Only the first tutorial in this chain whose ShouldStartTutorial is true is started,
            // so the order sets priority; for example, if both Basic and Evolution are due, only
            // Basic starts this time.
            if (TutorialSystem.ShouldStartTutorial(ETutorial.Basic))
            {
                TutorialSystem.StartTutorial(ETutorial.Basic);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.UpgradeShop))
            {
                TutorialSystem.StartTutorial(ETutorial.UpgradeShop);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.UpgradeParking))
            {
                TutorialSystem.StartTutorial(ETutorial.UpgradeParking);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.MarketingCampaign))
            {
                TutorialSystem.StartTutorial(ETutorial.MarketingCampaign);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.UpgradeCheckout))
            {
                TutorialSystem.StartTutorial(ETutorial.UpgradeCheckout);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.BuildBackery))
            {
                TutorialSystem.StartTutorial(ETutorial.BuildBackery);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.Evolution))
            {
                TutorialSystem.StartTutorial(ETutorial.Evolution);
            }
            else if (TutorialSystem.ShouldStartTutorial(ETutorial.FinishEvolution))
            {
                TutorialSystem.StartTutorial(ETutorial.FinishEvolution);
            }
        }

        /// <summary>
        /// Stops the Update loop and pauses every DOTween tween with the id "Gameplay"; tweens
        /// without that id keep running.
        /// </summary>
        public void Pause()
        {
            IsRunning = false;
            DOTween.Pause("Gameplay");
        }

        public void Resume()
        {
            IsRunning = true;
            DOTween.Play("Gameplay");
        }

        /// <summary>
        /// Toggles between Pause and Resume depending on IsRunning.
        /// </summary>
        private void OnPauseButtonClicked()
        {
            if (IsRunning)
            {
                Pause();
                return;
            }

            Resume();
        }
        #endregion

        /// <summary>
        /// Does nothing before Init finishes, while paused, and while an evolution is in progress.
        /// </summary>
        private void Update()
        {
            if (!IsRunning || !_isInitialized) return;

            // The walk job started last frame is ended and its events are processed before a new
            // job starts with this frame's delta, so the systems below tick while the new job is
            // in flight.
            _unitWalkSystem.EndJob();
            _unitWalkSystem.ProcessEvents();

            var deltaTime = Time.deltaTime;
            _unitWalkSystem.StartJob(Time.deltaTime);

            _selectSystem.Tick(deltaTime);
            MarketSystem.Tick(deltaTime);
            _peopleSystem.Tick(deltaTime);
            _peopleVIPSystem.Tick(deltaTime);
            _carSystem.Tick(deltaTime);
            // Checkout placement runs after people and cars have moved this frame, and deleted
            // people and cars are processed only after all the movement ticks.
            _checkoutSystem.PlacePeopleOnCheckouts();
            MoneyVanSystem.Tick(Time.deltaTime);
            _peopleSystem.ProcessDeletedPeople();
            _carSystem.ProcessDeletedCars();
            UiSystem.Tick(deltaTime);
            BoostersSystem.Tick(deltaTime);
            _audioSystem.UpdateSystem(deltaTime);


            // Clearing _isInitialized stops further ticks until Init, called again from
            // OnChangeEvolutionVisuals, sets it back to true.
            if (MarketSystem.GetModel().readyToEvolve)
            {
                _isInitialized = false;
                EvolveMarket();
            }
        }

        /// <summary>
        /// Unity calls this with true when the app goes to the background and with false when it
        /// returns; each case is broadcast as an event on the message bus.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                MessageBus.Notify(new GameReturnsFromBackgroundEvent());
            }
            else
            {
                MessageBus.Notify(new GameGoesToBackgroundEvent());
            }
        }

        #region Evolution

        /// <summary>
        /// Ends the walk job first, so no job is in flight while the evolution deletes cars and
        /// people.
        /// </summary>
        private void EvolveMarket()
        {
            _unitWalkSystem.EndJob();

            PlayEvolutionAnimation();
        }

        private void PlayEvolutionAnimation()
        {
            if (_evolutionAnimationController == null) return;

            // IsRunning stays false until OnEvolutionAnimationFinished sets it again; both
            // evolution callbacks are handed to the controller here.
            IsRunning = false;
            _evolutionAnimationController.StartAnimation(
                MarketSystem.GetModel().evolution,
                OnChangeEvolutionVisuals,
                OnEvolutionAnimationFinished);
        }

        private void OnChangeEvolutionVisuals()
        {
            DortanorLog.Log("#Evolution# Changing visuals for market evolution.");

            // Failures while deleting cars and people are only logged, so generator deletion, the
            // save and the re-Init still run.
            try
            {
                _carSystem.DeleteAll();
                _peopleSystem.DeleteAll();
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("An exception has been catched on change evolution visuals. Exception: " + e.ToString() + " Stack trace: " + e.StackTrace);
            }


            MarketSystem.DeleteAllGenerators();

            //保存章节达成结果
            MarketSystem.SetStatistic("REACH_EVOLUTION", MarketSystem.GetModel().evolution);

            // The new save starts from the static initial state, is stamped with the current
            // server time, and keeps only evolution, customersServed and the video power-up end
            // time from the old model.
            var model = SaveModel.CreateInitialModel(_gameStaticModel);
            model.timestamp = _serverTimeController.GetServerTimestamp();
            model.evolution = MarketSystem.GetModel().evolution;
            DortanorLog.Log("保存新章节数据", model.evolution);
            model.customersServed = MarketSystem.GetModel().customersServed;
            model.finishVideoPowerUpTimestamp = MarketSystem.GetModel().finishVideoPowerUpTimestamp;
            _saveSystem.Save(model, false);

            // Walk state is reset before Init calls _unitWalkSystem.Initialize again.
            _unitWalkSystem.Reset();
            Init();
        }

        /// <summary>
        /// Restarts the Update loop, tells the tutorial system the evolution has finished, and
        /// reapplies the camera bounds.
        /// </summary>
        private void OnEvolutionAnimationFinished()
        {
            IsRunning = true;
            DortanorLog.Log("Evolution finished");
            TutorialSystem.OnEvolutionTutorialFinished(new EvolutionTutorialFinishedEvent());

            // Camera bounds are looked up by object name in the rebuilt scene; a missing object
            // sets that bound to null, so no bound carries over from the previous evolution.
            var cameraBound1 = GameObject.Find("cameraBound1");
            var cameraBound2 = GameObject.Find("cameraBound2");

            if (cameraBound1 != null)
            {
                UiSystem.WorldCameraMovement.priorityBound1 = cameraBound1.transform;
            }
            else
            {
                UiSystem.WorldCameraMovement.priorityBound1 = null;
            }

            if (cameraBound2 != null)
            {
                UiSystem.WorldCameraMovement.priorityBound2 = cameraBound2.transform;
            }
            else
            {
                UiSystem.WorldCameraMovement.priorityBound2 = null;
            }

            UiSystem.ShowMainMenu(0.2f);
        }
        #endregion

        #region Gacha Animation

        /// <summary>
        /// Hides the UI 0.2 s after the call and restores it when the gacha animation's completion
        /// callback runs; onLastPrizeFinished is passed straight through to the animation.
        /// </summary>
        public void ShowGachaOpeningAnimation(
            zaltanix.coreserver.calls.gachas.GachaPrizesModel[] prizes,
            EGachaMachine machine = EGachaMachine.Regular,
            Action onLastPrizeFinished = null,
            Action onFinished = null)
        {
            IsGachaAnimationActive = true;

            // Research and market visuals are refreshed before the animation starts playing.
            _premiumResearchController.RefreshAll();

            MarketSystem.RefreshMarketVisuals(true);

            _gachaAnimation.Play(prizes, machine, onLastPrizeFinished, () =>
            {
                UiSystem.ShowProgressWidgets(0.2f);
                UiSystem.EnableMainMenu();
                UiSystem.ShowHeader(0.2f);
                // onFinished runs before IsGachaAnimationActive is cleared, so it still sees the
                // animation as active.
                onFinished?.Invoke();
                IsGachaAnimationActive = false;
            });

            // This sequence gets no "Gameplay" id, so Pause does not hold it.
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() =>
            {
                UiSystem.DisableMainMenu();
                UiSystem.HideCurrentMenu(null);
                UiSystem.HideMainMenu(0.2f);
                UiSystem.HideProgressWidgets(0.2f);
                UiSystem.HideHeader(0.2f);
            });

            sequence.Play();
        }
        #endregion

        #region Ads
        /// <summary>
        /// Extends the video power-up end time, counting from now if it has lapsed or from the
        /// current end otherwise, then caps it at now plus the maximum. Example: now 1000, duration
        /// 300, max 900 and a current end of 1800 give 2100, which is capped to 1900; a current end
        /// of 500 gives 1300.
        /// </summary>
        public void AddVideoPowerUp()
        {
            var serverTimestamp = this._serverTimeController.GetServerTimestamp();
            var model = GetMarketModel();

            // The ad campaign counter goes up only when the video cooldown from
            // GetVideoBonusTimeLeft has run out.
            if (!IsMultiplyPriceLocked()) model.videosWatchedForAdCampaign++;

            if (model.finishVideoPowerUpTimestamp < serverTimestamp)
            {
                model.finishVideoPowerUpTimestamp =
                    serverTimestamp + GetVideoBonusDuration();
            }
            else
            {
                model.finishVideoPowerUpTimestamp += GetVideoBonusDuration();
            }

            if (model.finishVideoPowerUpTimestamp > serverTimestamp + GetMaxVideoPowerUpDuration())
            {
                model.finishVideoPowerUpTimestamp = serverTimestamp + GetMaxVideoPowerUpDuration();
            }
        }

        /// <summary>
        /// True while the video cooldown is still running, that is, while GetVideoBonusTimeLeft is
        /// positive.
        /// </summary>
        public bool IsMultiplyPriceLocked()
        {
            return GetVideoBonusTimeLeft() > 0;
        }
        /// <summary>
        /// Time left on the power-up; a value at or below zero means the end time has already
        /// passed.
        /// </summary>
        public int GetVideoMultiplierTimeLeft()
        {
            var finishTimestamp = GetMarketModel().finishVideoPowerUpTimestamp;
            var serverTimestamp = _serverTimeController.GetServerTimestamp();

            return finishTimestamp - serverTimestamp;
        }

        //获取互动奖励时间间隔
        public int GetVideoBonusTimeLeft()
        {
            // The cooldown ends videoWaitTime after the user's last video reward time; e.g. a
            // reward at 1000, a wait of 600 and now 1300 give 300 left, and a result at or below
            // zero means no wait.
            var serverTimestamp = _serverTimeController.GetServerTimestamp();
            return _userModel.video_reward_time + MarketConfigurationStaticModel.videoWaitTime - serverTimestamp;
        }
        #endregion

        /// <summary>
        /// Base duration plus the research bonus; AddVideoPowerUp uses it for each extension, and
        /// GetMaxVideoPowerUpDuration below sets its cap.
        /// </summary>
        public int GetVideoBonusDuration()
        {
            return MarketConfigurationStaticModel.videoPowerUpDuration + _premiumResearchRuntimeModel.videoPowerUp;
        }

        public int GetMaxVideoPowerUpDuration()
        {
            return MarketConfigurationStaticModel.maxVideoPowerUpDuration + _premiumResearchRuntimeModel.maxVideoPowerUp;
        }

        //秒传盒子CD时间
        public int GetBoxRewardEndTime()
        {
            // Stored end time of the box reward cooldown, or 0 if it was never set; pass it to
            // GetCutDowmTime to get the time left.
            var SecRetime = SaveDataManager.GetIntData("KEYVIDEPBOXCDTIME", 0);
            return SecRetime;
        }

        public void SetBoxRewardEndTime()
        {
            // Stores now plus videoWaitTime as the end of the box cooldown.
            var SecRetime = MarketConfigurationStaticModel.videoWaitTime + _serverTimeController.GetServerTimestamp();
            SaveDataManager.SaveData("KEYVIDEPBOXCDTIME", SecRetime);
        }

        /// <summary>
        /// Time left until endTime by server time; e.g. endTime 1600 at server time 1000 gives 600,
        /// and the result turns negative once endTime has passed.
        /// </summary>
        public int GetCutDowmTime(int endTime)
        {
            var serverTimestamp = _serverTimeController.GetServerTimestamp();
            return endTime - serverTimestamp;
        }

        /// <summary>
        /// Calls Finish on the walk system when this component is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            _unitWalkSystem.Finish();
        }
    }
}
