/*
 * Tracks step progress for each tutorial, decides when tutorials may start, and forwards gameplay
 * events to the running tutorial controller. Progress lives in each Tutorial's LastCompletedStep.
 * Each local step write mirrors it to PlayerPrefs under the enum name, and it goes to the server
 * as a progress level when a tutorial's last step completes. The constructor loads saved steps,
 * SyncWithServer overwrites them from the server model, and ShouldStartTutorial can mark tutorials
 * complete when game state shows they are already done. UI, camera and input calls pass through to
 * the controller or input module found in the scene.
 */
using System;
using zaltanix.input;

using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.progress;
using Zaltanix.Core.Analytics;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Marketing;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Selection;
using DG.Tweening;
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.Tutorial
{
	public class TutorialSystem
	{
		#region Fields

		private readonly Settings _settings;
		private readonly IGameDynamicModel _gameDynamicModel;
		private readonly CallFactory _callFactory;
		private readonly IAnalyticsProvider _analytics;
		private readonly SelectSystem _selectSystem;
		private readonly GameSettings _gameSettings;
		private readonly GameplaySystem _gameplaySystem;

		/// <summary>
		/// Zenject fills this field after the constructor returns, so the constructor and
		/// LoadFromDisk cannot use it.
		/// </summary>
		[Inject] private UI.UISystem _uiSystem;
		
		private TutorialsController _controller;
		private FilteredInputModule _input;

		#endregion

		#region Constants

		/// <summary>
		/// Category prefixes end in a slash, so a category plus an event name forms a path such as
		/// "People/SPAWNED_FROM_CAR" for the controller.
		/// </summary>
		private const string PeopleEventCategory = "People/";
		private const string UiEventCategory = "Ui/";
		private const string UiOpenEventCategory = "Open/";
		private const string UiCloseEventCategory = "Close/";
		private const string ProductEventCategory = "Product/";
		private const string ParkingEventCategory = "Parking/";
		private const string MarketingEventCategory = "Marketing/";
		private const string EmployeeEventCategory = "Employee/";
		private const string ShopEventCategory = "Shop/";
		private const string MoneyVanCategory = "Money Van/";

		/// <summary>
		/// Products and parking both use "UPGRADED", and their category prefixes keep the resulting
		/// event strings apart.
		/// </summary>
		private const string ProductUpgradedEventName = "UPGRADED";
		private const string PeopleSpawnedFromCarEventName = "SPAWNED_FROM_CAR";
		private const string PeoplePayInCheckoutEventName = "PAY_IN_CHECKOUT";
		private const string ParkingUpgradedEventName = "UPGRADED";
		private const string ParkingMarketingUpgradedEventName = "MARKETING_UPGRADED";
		private const string EmployeeHiredEventName = "HIRED";
		private const string MoneyVanClaimedEventName = "CLAIMED";
		private const string ShopBuildEventName = "BUILD";
		private const string PeopleBuyProductStartEventName = "BUY_START";
		private const string PeopleBuyTicketEventName = "BUY_TICKET";
		private const string PeopleBuyProductFinishEventName = "BUY_FINISH";
		private const string PeopleCheckoutStartEventName = "CHECKOUT_START";
		private const string PeopleCheckoutFinishEventName = "CHECKOUT_FINISH";
		private const string MarketingPurchasedEventName = "CAMPAIGN_PURCHASED";
		private const string MarketingRadioSelectedEventName = "RADIO_SELECTED";
		#endregion

		/// <summary>
		/// Finds the scene's TutorialsController on first use and caches it. While none is found
		/// the getter returns null and searches again on the next access, and Unity's overloaded ==
		/// treats a destroyed controller as null as well.
		/// </summary>
		public TutorialsController Controller
		{
			get
			{
				if (_controller == null)
				{
					_controller = UnityEngine.Object.FindObjectOfType<TutorialsController>();
				}

				return _controller;
			}
		}

		/// <summary>
		/// Uses the same lazy scene lookup and caching as Controller, here for the input module
		/// that filters clicks.
		/// </summary>
		public FilteredInputModule Input
		{
			get
			{
				if (_input == null)
				{
					_input = UnityEngine.Object.FindObjectOfType<FilteredInputModule>();
				}

				return _input;
			}
		}

		public bool IsAnyTutorialRunning => Controller.IsPlayingAnyTutorial;

		/// <summary>
		/// The game model is bound under the "localplayer" id. Saved progress is read here, so step
		/// state exists before any sync or start check.
		/// </summary>
		public TutorialSystem(Settings settings, SelectSystem selectSystem, [Inject(Id = "localplayer")] IGameDynamicModel gameDynamicModel, CallFactory callFactory, IAnalyticsProvider analytics, GameSettings gameSettings, GameplaySystem gameplaySystem)
		{
			_gameDynamicModel = gameDynamicModel;
			_callFactory = callFactory;
			_settings = settings;
			_analytics = analytics;
			_selectSystem = selectSystem;
			_gameSettings = gameSettings;
			_gameplaySystem = gameplaySystem;

			LoadFromDisk();
		}

		private void LoadFromDisk()
		{
			foreach(var tutorial in _settings.Tutorials)
				LoadFromDisk(tutorial.Id);
		}

		/// <summary>
		/// PlayerPrefs.GetInt returns 0 for a missing key, so a tutorial that was never saved
		/// starts with no completed steps.
		/// </summary>
		private void LoadFromDisk(ETutorial tutorialId)
		{
			var tutorial = FindTutorial(tutorialId);

			if (tutorial != null)
			{
				tutorial.LastCompletedStep = PlayerPrefs.GetInt(tutorial.Id.ToString());
			}
		}

		public void SyncWithServer()
		{
			foreach(var tutorial in _settings.Tutorials)
			{
				// The value is 0 when the server model has no progress for this tutorial's
				// ProgressId, and then the loop below changes nothing.
				int serverProgress = FindProgress(tutorial);
				
				// Complete every step.
				for(int s = 1; s <= serverProgress; ++s)
				{
					// Each call also writes PlayerPrefs, so after the loop memory and disk both
					// hold serverProgress, even if the local value was higher.
					CompleteStepLocal(tutorial, s);
				}
				
				// If the server level is short of Steps, local progress is kept as it is, below
				// Steps. For example, a server level of 3 on a 5-step tutorial leaves LastCompletedStep at 3.
				if (AreAllStepsCompleted(tutorial))
				{
					// Sets LastCompletedStep to Steps in memory only; PlayerPrefs keeps the value
					// the loop wrote.
					CompleteLocal(tutorial);
				}
				else
				{
					// Example: a server level of 0 with a locally finished 5-step tutorial leaves
					// LastCompletedStep at 5 after the loop, so this pulls it back to 4.
					UncompleteLocal(tutorial);
				}
			}
		}

		public void CompleteFinishedTutorials()
		{
			// Catches tutorials whose goal the game state already shows as met, such as a parking
			// upgraded beyond level 1. It runs the full completion path for them, with server save
			// and analytics.
			foreach (var tutorial in _settings.Tutorials)
			{
				if(!IsCompleted(tutorial.Id)
				   && ShouldBeCompleted(tutorial.Id))
				{
					Complete(tutorial.Id);
				}
			}
		}

		



		public void ShowUiPointer(GameObject element, Vector2 value)
		{
			Controller.ShowUiPointer(element, value);
		}

		public void HideUiPointer()
		{
			Controller.HideUiPointer();
		}

		public void PauseSystems()
		{
			Controller.PauseSystems();
		}

		public void ResumeSystems()
		{
			Controller.ResumeSystems();
		}

		public void ShowBlackCover(float duration, Action onFinished = null)
		{
			Controller.ShowBlackCover(duration, onFinished);
		}

		public void HideBlackCover(float duration, Action onFinished = null)
		{
			Controller.HideBlackCover(duration, onFinished);

		}

		/// <summary>
		/// Limits clicks to the element named "TutorialBackgroundButton" and locks the camera
		/// before the dialog appears. HideDialog only unlocks the camera, so this input filter
		/// stays until UnlockInput is called.
		/// </summary>
		public void ShowDialog(string messageKey, string sheet, TutorialDialog.Face face = TutorialDialog.Face.Face1, Action onLineDispatched = null)
		{
			DortanorLog.Log("展示对话",messageKey);
			this.LockInput("TutorialBackgroundButton");
			Controller.ShowDialog(messageKey, sheet, face, onLineDispatched);
		}

		public void HideDialog(Action onFinished = null)
		{
			Controller.HideDialog(() =>
			{
				this.UnlockCamera();
				onFinished?.Invoke();
			});
		}

		public void ShowWorldPointer(Vector3 worldPoint, Action onFinished = null)
		{
			Controller.ShowWorldPointer(worldPoint, onFinished);
		}

		public void HideWorldPointer(Action onFinished = null)
		{
			Controller.HideWorldPointer(onFinished);
		}

		/// <summary>
		/// An input lock has three parts: the input module accepts only the element with this name,
		/// the selection system applies MANUAL_BLOCK, and the camera is locked. UnlockInput undoes
		/// all three.
		/// </summary>
		public void LockInput(string allowedElementName)
		{
			Input.clickableObject = allowedElementName;

			_selectSystem.Filter(SelectController.eType.MANUAL_BLOCK);
			
			LockCamera();
		}

		public void LockInputToGeneratorType(SelectController.eType type)
		{
			// Applies the full lock with a fixed element name, then swaps the MANUAL_BLOCK filter
			// for a filter on the given generator type.
			LockInput("perrico_bonico_123");
			_selectSystem.Unfilter();
			_selectSystem.Filter(type);
		}

		public void UnlockInput()
		{
			// Clears every input module field a tutorial may set, including both touch callbacks.
			Input.clickableObject = null;
			Input.clickableWithoutCallbackObjects = null;

			Input.onTouchUnhandled = null;
			Input.onTouchHandled = null;

			_selectSystem.Unfilter();

			UnlockCamera();
		}

		public void MoveCamera(Vector3 focusPoint, float duration, Action onFinish = null, bool isGeneManager = false)
		{
			Controller.MoveCamera(focusPoint, duration, onFinish, isGeneManager);
		}

		public void LockCamera()
		{
			Controller.LockCamera();
		}

		public void UnlockCamera()
		{
			Controller.UnlockCamera();
		}

		public void LockCameraOnElement(GameObject sceneObject)
		{
			Controller.LockCameraOnElement(sceneObject);
		}

		public void UnlockCameraFromSceneElement()
		{
			Controller.UnlockCameraFromSceneElement();
		}

		public CarController SpawnCar()
		{
			return Controller.SpawnCar();
		}

		public void StartTutorial(ETutorial tutorial)
		{
			DortanorLog.Log("开始教程 # Tutorial# Starting tutorial " + tutorial);

			// Any open popup and menu are closed before the controller starts the tutorial.
			_gameplaySystem.UiSystem.Popups.HideCurrentPopup();
			_gameplaySystem.UiSystem.HideCurrentMenu();

			Controller.StartTutorial(tutorial);
		}

		public void FinishTutorial(ETutorial tutorial)
		{
			// Progress is completed before the controller is told, so checks made while it
			// finishes already see the tutorial as done.
			Complete(tutorial);
			Controller.FinishTutorial(tutorial);
		}

		public bool ShouldStartTutorial(ETutorial tutorial)
		{
			// Side effect: a tutorial whose goal is already met in the game is completed here,
			// with server save and analytics, and is then reported as not startable.
			if (ShouldBeCompleted(tutorial) && !IsCompleted(tutorial))
				Complete(tutorial); // Si se supone que debe estar completado pero no lo está, avanzar.

			// Si el tutorial fue completado, no arrancar.
			if (IsCompleted(tutorial))
				return false;

			// Earlier tutorials are judged by enum integer order, not by settings order. The last
			// three cases also wait for a quiet screen: no menu, no popup, no gacha animation and
			// no running tutorial.
			switch (tutorial)
			{
				case ETutorial.Basic:
					return true;
				case ETutorial.UpgradeShop:
				case ETutorial.UpgradeCheckout:
				case ETutorial.UpgradeParking:
				case ETutorial.MarketingCampaign:
					return ArePreviousTutorialsCompleted(tutorial);

				case ETutorial.BuildBackery:
					if(!ArePreviousTutorialsCompleted(tutorial))
						return false;
					if (_gameplaySystem.UiSystem.HasMenuVisible)
						return false;
					if (_gameplaySystem.UiSystem.HasPopupVisible)
						return false;
					if (_gameplaySystem.IsGachaAnimationActive)
						return false;
					if (Controller.IsPlayingAnyTutorial)
						return false;

					return _gameplaySystem.MarketSystem.CanBuildBakery;

				case ETutorial.Evolution:
					if(!ArePreviousTutorialsCompleted(tutorial))
						return false;
					if (_gameplaySystem.UiSystem.HasMenuVisible)
						return false;
					if (_gameplaySystem.UiSystem.HasPopupVisible)
						return false;
					if (_gameplaySystem.IsGachaAnimationActive)
						return false;
					if (Controller.IsPlayingAnyTutorial)
						return false;

					return _gameplaySystem.MarketSystem.CanEvolveMarket;

				case ETutorial.FinishEvolution:
					if(!ArePreviousTutorialsCompleted(tutorial))
						return false;
					if (_gameplaySystem.UiSystem.HasMenuVisible)
						return false;
					if (_gameplaySystem.UiSystem.HasPopupVisible)
						return false;
					if (_gameplaySystem.IsGachaAnimationActive)
						return false;
					if (Controller.IsPlayingAnyTutorial)
						return false;

					return _gameplaySystem.MarketSystem.EvolutionModel.id >= 1;

				// Any tutorial not listed here never starts on its own.
				default:
					DortanorLog.Log($"#Tutorial# No condition definned for tutorial {tutorial} start. Avoiding start.");
					return false;
			}
		}

		public bool ShouldBeCompleted(ETutorial tutorial)
		{
			// Derives completion from game state, not from stored progress. UpgradeShop counts as
			// done once model "SHOOTING_GALLERY" is above level 1, and UpgradeParking once the
			// parking has more than one employee or a level above 1. Basic and Evolution are never
			// inferred this way.
			switch (tutorial)
			{
				case ETutorial.Basic:
					return false;
				case ETutorial.UpgradeShop:
					if (_gameplaySystem.MarketSystem.FindModel("SHOOTING_GALLERY").level > 1)
					{
						return true;
					}
					return false;

				case ETutorial.UpgradeParking:
					var parking = _gameplaySystem.MarketSystem.FindModel("PARKING");
					if (parking.TotalEmployees > 1)
					{
						return true;
					}
					if (parking.level > 1)
					{
						return true;
					}
					return false;
				case ETutorial.MarketingCampaign:
					if (_gameplaySystem.MarketingSystem.GetMarketingCampaignProgress() > 0.0f)
					{
						return true;
					}
					return false;

				case ETutorial.UpgradeCheckout:
					if (_gameplaySystem.MarketSystem.FindModel("SECURITY2").level > 0)
					{
						return true;
					}
					return false;

				case ETutorial.BuildBackery:
					if (_gameplaySystem.MarketSystem.FindModel("FERRIS_WHEEL").level > 0)
					{
						return true;
					}
					return false;

				case ETutorial.Evolution:
					return false;

				case ETutorial.FinishEvolution:
					return _gameplaySystem.MarketSystem.GetModel().evolution >= 2;

				default:
					return false;
			}
		}



		/// <summary>
		/// Runs when the evolution tutorial finishes, and starts FinishEvolution only if
		/// ShouldStartTutorial allows it.
		/// </summary>
		private void TryToStartFinishEvolutionTutorial()
		{
			if(ShouldStartTutorial(ETutorial.FinishEvolution))
				StartTutorial(ETutorial.FinishEvolution);
		}

		/// <summary>
		/// Intenta iniciar algun tutorial relacionado a dinero
		/// </summary>
		private void TryToStartMoneyRelatedTutorial()
		{
			// Returns early while a menu, a popup or a gacha animation is on screen.
			if (_gameplaySystem.UiSystem.HasMenuVisible)
				return;
			if (_gameplaySystem.UiSystem.HasPopupVisible)
				return;
			if (_gameplaySystem.IsGachaAnimationActive)
				return;

			// Primero verificar que estén cumplidas todas las condiciones
			// (Que la aplicación esté libre de tutoriales, que el tutorial no ha sido finalizado anteriormente, que se cumpla una condición de inicio, etc).
			if (_gameplaySystem.GetMarketModel().evolution < 1)
			{
				// Both flags are read before any tutorial starts below. The popup also needs the
				// popup system's permission and no running tutorial.
				bool popupVisible = !IsAnyTutorialRunning && _uiSystem.Popups.CanShowQuantitiesPopup;
				bool canEvolve = _gameplaySystem.MarketSystem.GetMoney() >= 1e+15;

				// Ejecutamos la misión más importante
				if (ShouldStartTutorial(ETutorial.BuildBackery))
				{
					StartTutorial(ETutorial.BuildBackery);	
					return;
				}
				
				if (ShouldStartTutorial(ETutorial.Evolution))
				{
					StartTutorial(ETutorial.Evolution);	
					return;
				}

				if (popupVisible && canEvolve)
				{
					_uiSystem.Popups.ShowQuantitiesPopup();
				}
			}
		}

		/// <summary>
		/// Checks tutorials in settings order and stops at the first one that may start.
		/// ShouldStartTutorial can complete tutorials, so calling this can change progress.
		/// </summary>
		public bool ShouldStartAnyTutorial()
		{
			for (int i = 0; i < _settings.Tutorials.Length; i++)
			{
				ETutorial tutorial = _settings.Tutorials[i].Id;
				if (ShouldStartTutorial(tutorial))
				{
					DortanorLog.Log("#Tutorial# Tutorial " + tutorial + " should start.");
					return true;
				}
			}
			return false;
		}

		#region Methods


		#region Step & Tutorial Completion

		public bool AreAllStepsCompleted(ETutorial tutorialId)
		{
			var tutorial = FindTutorial(tutorialId);

			return AreAllStepsCompleted(tutorial);
		}

		/// <summary>
		/// A null tutorial counts as incomplete. A LastCompletedStep above Steps still counts as
		/// complete.
		/// </summary>
		public static bool AreAllStepsCompleted(Tutorial tutorial)
		{
			if (tutorial == null)
				return false;

			if (tutorial.LastCompletedStep >= tutorial.Steps)
				return true;

			return false;
		}

		/// <summary>
		/// Casts an integer id to ETutorial; a value with no settings entry yields false.
		/// </summary>
		public bool AreAllStepsCompleted(int tutorialId)
		{
			return AreAllStepsCompleted((ETutorial)tutorialId);
		}

		public bool IsCompleted(ETutorial tutorialId)
		{
			var tutorial = FindTutorial(tutorialId);

			return IsCompleted(tutorial);
		}

		/// <summary>
		/// Runs CompleteStep from the current checkpoint through Steps inclusive. For example,
		/// checkpoint 2 of 5 calls steps 2, 3, 4 and 5, and step 5 triggers the server save and the
		/// finish analytic.
		/// </summary>
		public void Complete(ETutorial tutorialId)
		{
			var tutorial = FindTutorial(tutorialId);

			if (tutorial == null)
			{
				Debug.LogError("#Tutorial# No tutorial with id " + tutorialId + " is defined. Ignoring 'Complete' operation.");
				return;
			}

			if (!tutorial.IsCompleted)
			{
				for (int i = tutorial.LastCompletedStep; i <= tutorial.Steps; ++i)
				{
					CompleteStep(tutorialId, i);
				}
			}
		}

		#endregion

		#region Step Completion

		public bool IsStepCompleted(ETutorial tutorialId, int step)
		{
			var tutorial = FindTutorial(tutorialId);

			return IsStepCompleted(tutorial, step);
		}

		public bool IsStepCompleted(int tutorialId, int step)
		{
			return IsStepCompleted((ETutorial)tutorialId, step);
		}

		/// <summary>
		/// The tutorial must exist in settings, because the lookup result is used without a null
		/// check. Steps below the checkpoint are ignored, so this method never moves the checkpoint
		/// back. Any step at or above it becomes the new checkpoint, even when steps are skipped.
		/// </summary>
		public void CompleteStep(ETutorial tutorialId, int step)
		{
			var tutorial = FindTutorial(tutorialId);

			if (IsStepCompleted(tutorial, step))
				return;

			CompleteStepLocal(tutorial, step);

			bool isLastStep = IsLastStep(tutorial, step);

			// A step at or beyond Steps completes the tutorial and sends the finish analytic.
			if (AreAllStepsCompleted(tutorialId))
			{
				CompleteLocal(tutorial);
				SendTutorialFinishedAnalytic(tutorialId);
			}
			
			// Server progress is written only for the final step, so a partial run is stored only
			// in PlayerPrefs. Both result callbacks ignore the outcome.
			if (isLastStep)
			{
				DortanorLog.Log("#Tutorial# Saving tutorial progress in server for step " + step + "/" + tutorial.Steps);
				var progressCall = _callFactory.Create<CallProgressSet>();
				progressCall.chapter = tutorial.ProgressId;
				progressCall.currentLevel = step;
				progressCall.Call(
					(a) => { },
					(a) => { }
				);
			}

			SendStepCompletedAnalytic(tutorial, step);
			SendTutorialStepCompletedAnalytic(tutorialId, step);
			// The Start analytic is sent after the step-1 events, not before them.
			if (step == 1)
			{
				SendTutorialStartedAnalytic(tutorialId);
			}
		}

		#endregion

		#region Checkpoint

		/// <summary>
		/// Returns the last completed step; the tutorial must be defined in settings.
		/// </summary>
		public int FindCheckpoint(ETutorial tutorialId)
		{
			var tutorial = FindTutorial(tutorialId);

			return FindCheckpoint(tutorial);
		}

		private static int FindCheckpoint(Tutorial tutorial)
		{
			return tutorial.LastCompletedStep;
		}

		#endregion

		#region Modifiers

		/// <summary>
		/// Changes memory only; PlayerPrefs is not written here.
		/// </summary>
		private static void CompleteLocal(Tutorial tutorial)
		{
			tutorial.LastCompletedStep = tutorial.Steps;
		}

		private static void UncompleteLocal(Tutorial tutorial)
		{
			// Keeps an incomplete tutorial below Steps without moving its checkpoint back.
			if (tutorial.LastCompletedStep >= tutorial.Steps)
				CompleteStepLocal(tutorial, tutorial.Steps - 1);
		}

		/// <summary>
		/// The only place in this class that persists a step. The PlayerPrefs key is the enum name,
		/// which LoadFromDisk reads back.
		/// </summary>
		private static void CompleteStepLocal(Tutorial tutorial, int step)
		{
			tutorial.LastCompletedStep = step;
			PlayerPrefs.SetInt(tutorial.Id.ToString(), step);
		}

		#endregion

		#region Predicates

		private static bool IsCompleted(Tutorial tutorial)
		{
			return AreAllStepsCompleted(tutorial);
		}

		/// <summary>
		/// A step counts as completed only when the checkpoint is past it: with LastCompletedStep
		/// 3, steps 1 and 2 are completed and step 3 is not.
		/// </summary>
		private static bool IsStepCompleted(Tutorial tutorial, int step)
		{
			return tutorial.LastCompletedStep > step;
		}

		/// <summary>
		/// True only for a step equal to Steps, not for one beyond it.
		/// </summary>
		private static bool IsLastStep(Tutorial tutorial, int step)
		{
			return step == tutorial.Steps;
		}

		#endregion

		#region Server helpers

		private Zaltanix.Core.Game.Base.Model.Progress.ProgressDynamicModel FindTutorialProgressInstance(string id)
		{
			return _gameDynamicModel.GetProgressByTemplateId(id);
		}

		private int FindProgress(ETutorial tutorialId)
		{
			var tutorial = FindTutorial(tutorialId);

			return FindProgress(tutorial);
		}

		private int FindProgress(Tutorial tutorial)
		{
			return FindProgress(tutorial.ProgressId);
		}

		private int FindProgress(string progressId)
		{
			var progress = FindTutorialProgressInstance(progressId);

			// Missing progress reads as level 0.
			return progress?.currentLevel ?? 0;
		}

		#endregion

		#region Searcher

		private Tutorial FindTutorial(ETutorial tutorialId)
		{
			// Searches linearly in settings order; the first match wins, and the result is null
			// when the id is absent.
			foreach (var tutorial in _settings.Tutorials)
			{
				if (tutorial.Id == tutorialId)
				{
					return tutorial;
				}
			}

			return null;
		}

		#endregion

		/// <summary>
		/// Walks enum values from 1 up to one below this tutorial's value, and value 0 is never
		/// checked. Any value without a settings entry counts as incomplete and blocks the start.
		/// </summary>
		private bool ArePreviousTutorialsCompleted(ETutorial tutorial)
		{
			var intTuto = (int)tutorial;

			for (int i = 1; i < intTuto; ++i)
			{
				ETutorial currentTuto = (ETutorial)i;
				if (!IsCompleted(currentTuto))
				{
					return false;
				}
			}

			return true;
		}

		private void SendStepCompletedAnalytic(Tutorial tutorial, int step)
		{
			// Packs tutorial and step into one number: tutorial value 3 and step 2 give the event
			// name "3002".
			int eventName = (int) tutorial.Id * 1000 + step;

			string[] categories = { "Tutorial" };

			DesignEvent evt = new DesignEvent(eventName.ToString(), null, categories);

			_analytics.SendEvent(evt);
		}

		private void SendTutorialStepCompletedAnalytic(ETutorial tutorial, int step)
		{
			string[] categories = { "Tutorial", tutorial.ToString(), "Steps"};

			// "00" pads the step to two digits: step 7 becomes "07", and step 12 stays "12".
			DesignEvent evt = new DesignEvent(step.ToString("00"), null, categories);

			_analytics.SendEvent(evt);
		}

		private void SendTutorialStartedAnalytic(ETutorial tutorial)
		{

			string[] categories = { "Tutorial", tutorial.ToString()};

			DesignEvent evt = new DesignEvent("Start", null, categories);

			_analytics.SendEvent(evt);
		}
		
		private void SendTutorialFinishedAnalytic(ETutorial tutorial)
		{
			string[] categories = { "Tutorial", tutorial.ToString()};

			DesignEvent evt = new DesignEvent("Finish", null, categories);

			_analytics.SendEvent(evt);
		}

		#endregion

		#region Events

		public void OnPeopleSpawnedFromCar(PeopleSpawnedFromCarEvent eventData)
		{
			// Reads the running tutorial FSM's "Car" and "People" variables. The event is
			// forwarded only when the FSM's car is the one this person came from.
			FsmGameObject carGameObject = Controller.CurrentController.FsmVariables.GetFsmGameObject("Car");
			FsmGameObject peopleGameObject = Controller.CurrentController.FsmVariables.GetFsmGameObject("People");

			if (carGameObject != null && carGameObject.Value == eventData.Car.View.VisualObject)
			{
				if (peopleGameObject != null)
				{
					// Stores the spawned person in the FSM so later states can point at them.
					peopleGameObject.Value = eventData.People.VisualObject;
				}
				Controller.SendEventToController(PeopleEventCategory + PeopleSpawnedFromCarEventName);
			}
		}

		public void OnPeoplePayInCheckout(PeoplePayInCheckoutEvent eventData)
		{
			// Forwards the event only for the person the tutorial references as "People".
			if (Controller.GetSceneObjectReference("People") == eventData.People.VisualObject)
			{
				Controller.SendEventToController(PeopleEventCategory + PeoplePayInCheckoutEventName);
			}
		}

		public void OnMenuOpened(MenuOpenedEvent eventData)
		{
			string menuName = eventData.Menu.name;
			// A menu named "Shop" produces "Ui/Open/Shop".
			Controller.SendEventToController(UiEventCategory + UiOpenEventCategory + menuName);
		}

		public void OnMenuClosed(MenuClosedEvent eventData)
		{
			string menuName = eventData.Menu.name;
			Controller.SendEventToController(UiEventCategory + UiCloseEventCategory + menuName);
			
			// Intenta arrancar algún tutorial relacionado a dinero
			TryToStartMoneyRelatedTutorial();
		}

		public void OnEvolutionTutorialFinished(EvolutionTutorialFinishedEvent eventData)
		{
			TryToStartFinishEvolutionTutorial();
		}

		public void OnRadioTabSelected(RadioTabSelectedEvent eventData)
		{
			Controller.SendEventToController(MarketingEventCategory + MarketingRadioSelectedEventName);
		}

		public void OnCampaignPurchased(CampaignPurchasedEvent eventData)
		{
			Controller.SendEventToController(MarketingEventCategory + MarketingPurchasedEventName);
		}

		public void OnProductUpgraded(ProductUpgradedEvent eventData)
		{
			var id = eventData.Generator.GetId();
			var level = eventData.Level;
			
			// Sends a level-free event and a level-specific one, such as "Product/<id>/UPGRADED"
			// and then "Product/<id>/UPGRADED/3", so an FSM can wait on either.
			Controller.SendEventToController(ProductEventCategory + id + "/" + ProductUpgradedEventName);
			Controller.SendEventToController(ProductEventCategory + id + "/" + ProductUpgradedEventName + "/" + eventData.Level);
		}

		public void OnParkingUpgraded(ParkingUpgradedEvent eventData)
		{
			Controller.SendEventToController(ParkingEventCategory + ParkingUpgradedEventName);
		}

		public void OnParkingMarketingUpgraded(ParkingMarketingUpgradedEvent eventData)
		{
			Controller.SendEventToController(ParkingEventCategory + ParkingMarketingUpgradedEventName);
			// Follows the same pair pattern as products: the general event, then the same event
			// with the level appended.
			Controller.SendEventToController(ParkingEventCategory + ParkingMarketingUpgradedEventName + "/" + eventData.Level);
		}

		public void OnEmployeeHire(HireEmployeeEvent eventData)
		{
			Controller.SendEventToController(EmployeeEventCategory + EmployeeHiredEventName);
		}

		public void OnMoneyVanClaimed(MoneyVanClaimedEvent eventData)
		{
			Controller.SendEventToController(MoneyVanCategory + MoneyVanClaimedEventName);
		}

		public void OnMoneyAdded(MoneyAddedEvent eventData)
		{
			// Each money gain retries the money-based tutorial starts and the quantities popup.
			TryToStartMoneyRelatedTutorial();
		}

		public void OnShopBuild(ShopBuildEvent eventData)
		{
			Controller.SendEventToController(ShopEventCategory + ShopBuildEventName);
		}

		public void OnPeopleFinishesBuyingProduct(PeopleBuyProductFinishedEvent eventData)
		{
			Controller.SendEventToController(PeopleEventCategory + PeopleBuyProductFinishEventName);
		}

		public void OnPeopleStartsBuyingProduct(PeopleBuyProductStartedEvent eventData)
		{
			Controller.SendEventToController(PeopleEventCategory + PeopleBuyProductStartEventName);
		}

		public void OnPeopleBuysTicket(PeopleBuyTicketEvent eventData)
		{
			Controller.SendEventToController(PeopleEventCategory + PeopleBuyTicketEventName);
		}

		public void OnPeopleCheckoutStarted(PeopleCheckoutStartedEvent obj)
		{
			DortanorLog.Log("注册PeopleCheckoutStartedEvent-----");
			Controller.SendEventToController(PeopleEventCategory + PeopleCheckoutStartEventName);
			
		}

		public void OnPeopleCheckoutFinished(PeopleCheckoutFinishedEvent obj)
		{
			Controller.SendEventToController(PeopleEventCategory + PeopleCheckoutFinishEventName);
		}

		#endregion

		public void PeopleTestEvent()
		{

			
		}


		#region Types

		[Serializable]
		public struct Settings
		{
			/// <summary>
			/// Array order sets the order of loading, syncing, auto-completion and start checks.
			/// </summary>
			public Tutorial[] Tutorials;
		}

		#endregion
	}
}
