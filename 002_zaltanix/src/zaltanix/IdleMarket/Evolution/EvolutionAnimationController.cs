/*
 * Plays the evolution transition as a single DOTween sequence tagged "UI". The sequence fades to
 * white, attaches the normal camera to a follow object and runs the caller's visual-change
 * callback. It then activates the prestige prefab in place of the regular UI, shows and hides the
 * prestige overlay, and restores camera control, UI and music before invoking the caller's finish
 * callback. Tutorial input is locked when StartAnimation begins and unlocked only in the
 * sequence's last step. The overlay phase scales with the prefab's prestigeTime, while the first
 * second has fixed timing.
 */
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Evolution;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.VIP;
using Zaltanix.Messaging;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using Zenject;

namespace Zaltanix.IdleMarket.Evolution
{
    [RequireComponent(typeof(PlayableDirector))]
    public class EvolutionAnimationController : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] Camera _normalCamera = null;
        [SerializeField] Camera _evolutionCamera = null;
        [SerializeField] EvolutionAnimationMenu _menu = null;
        [SerializeField] AudioSource _music = null;
        [SerializeField] EvolutionVisuals[] _visuals = null;

        /// <summary>
        /// Scene object that is switched on for the middle of the sequence and off at its end; its
        /// prestigeTime value sets how long the overlay phase lasts.
        /// </summary>
        [SerializeField]
        [DortanorInspectorLabel("转场场景预制体")]
        private PrestigeControl _prestigePrefab;

        /// <summary>
        /// Parent the normal camera is moved under during the sequence, with its local position and
        /// rotation zeroed so it follows this object exactly.
        /// </summary>
        [SerializeField]
        private GameObject _evolutionCameraFollow;

        [Header("Settings")]
        [SerializeField] float _transitionsDuration = 0.2f;
        [SerializeField] float _timeToChangeVisuals = 2f;
        [SerializeField] float _cameraTravelingDuration = 2f;

        /// <summary>
        /// Callbacks from the latest StartAnimation call; OnFinished is invoked by
        /// OnDirectorAnimationFinished, so a second StartAnimation replaces the callback of the
        /// first.
        /// </summary>
        System.Action OnChangeVisuals = null;
        System.Action OnFinished = null;

        [Inject] AudioSystem _audioSystem = null;
        [Inject] protected MarketSystem MarketSystem { get; private set; } = null;
        [Inject] protected UISystem UISystem { get; private set; } = null;
        [Inject] private VIPSystem _vipSystem = null;
        [Inject] private IMessageBus _messageBus = null;
        [Inject] private TutorialSystem _tutorialSystem = null;

        public bool IsInitialized { get; private set; } = false;

        UnityEngine.Animation _cameraAnimation = null;

        /// <summary>
        /// Sets up the menu once; later calls return early because of the IsInitialized flag.
        /// </summary>
        public void Initialize()
        {
            if (IsInitialized)
                return;

            _menu.Initialize();
            IsInitialized = true;
        }
        
        /// <summary>
        /// Timeline, with d = prestigeTime. Fixed steps run at 0 s and 0.25 s, the prefab turns on
        /// at 1 s, the overlay shows at 1 + 0.1d and starts hiding at 1 + 0.9d, and the final
        /// restore runs at 1 + d. Example: d = 10 gives overlay at 2 s, hide at 10 s and restore at
        /// 11 s.
        /// </summary>
        public void StartAnimation(int evolutionLevel, System.Action onChangeVisuals = null, System.Action onFinished = null)
        {
            DortanorLog.Log("#Evolution# Showing evolution animtion to level " + evolutionLevel);//进化信息

            // The matching UnlockInput is in the last callback of the sequence, so input stays
            // locked for the whole 1 + prestigeTime seconds.
            _tutorialSystem.LockInput("perrito_bonito_123");//觉醒时暂停引导

            OnChangeVisuals = onChangeVisuals;
            OnFinished = onFinished;

            // The duration is read once here, so changing prestigeTime during playback does not
            // change this run's timings.
            var sequence = DOTween.Sequence();
            var duration = _prestigePrefab.prestigeTime;
            // Tagging with the "UI" id lets DOTween calls that target that id reach this sequence.
            sequence.SetId("UI");

            // Camera movement and zoom are disabled before reparenting so the controllers do not
            // fight the follow object.
            sequence.AppendCallback(() =>
            {
                _normalCamera.GetComponent<CameraMovementController>().OnDisableFromTutorial();
                _normalCamera.GetComponent<CameraZoomController>().DisableZoomFromTutorial();

                // The zeroed local pose makes the camera sit exactly on the follow object; the
                // last step only unparents it and leaves the world position where the follow
                // object was.
                _normalCamera.transform.parent = _evolutionCameraFollow.transform;
                _normalCamera.transform.localPosition = Vector3.zero;
                _normalCamera.transform.localRotation = Quaternion.identity;

                // 添加视频溶解在白色
                UISystem.GetEvolutionMenu().FadeToWhite();
            });

            sequence.AppendInterval(0.25f);

            // Start Building Animations
            sequence.AppendCallback(() =>
            {
                // Runs the onChangeVisuals parameter captured by this closure; the visual swap
                // happens here while the screen is fading to white.
                onChangeVisuals?.Invoke();
                _vipSystem.DestroyHelicopter();
            });

            sequence.AppendInterval(0.75f);
            // End Building Animations

            sequence.AppendCallback(() =>
            {
                // From this step the prestige prefab is visible and the main menu, current menu
                // and header are hidden.
                _prestigePrefab.gameObject.SetActive(true);

                UISystem.DisableMainMenu();
                UISystem.HideCurrentMenu();
                UISystem.HideHeader(0.2f);

                // The music is swapped only when the Music category is not muted, so a muted
                // player gets no prestige track started.
                if (!_audioSystem.IsMute(AudioSystem.ECategory.Music))
                {
                    _audioSystem.Stop(AudioSystem.ECategory.Music);
                    _audioSystem.Play("prestige_music", AudioSystem.ECategory.Music, 1, AudioSystem.EPlayMode.Once);
                }
            });

            sequence.AppendInterval(0.1f * duration);

            // Start Overlay UI Animations
            sequence.AppendCallback(() =>
            {
                // The overlay animates in over 0.65 of the duration, inside the 0.8 wait that
                // follows, so it is fully shown before the hide begins.
                ShowOverlayMenu(duration * 0.65f);
            });
            // End Overlay UI Animations

            sequence.AppendInterval(0.8f * duration);

            // Start Overlay UI Animations
            sequence.AppendCallback(() =>
            {
                // Hiding takes 0.1 of the duration, the same as the wait after it, so the overlay
                // is gone when the final step runs.
                HideOverlayMenu(duration * 0.1f);
            });
            // End Overlay UI Animations

            sequence.AppendInterval(0.1f * duration);

            // Restores camera control and UI. It then notifies EvolutionTutorialFinishedEvent
            // before OnFinished, so bus listeners react before the caller's callback. The prestige
            // prefab is turned off and input unlocked last.
            sequence.AppendCallback(() =>
            {
                _normalCamera.GetComponent<CameraMovementController>().OnEnableFromTutorial();
                _normalCamera.GetComponent<CameraZoomController>().EnableZoomFromTutorial();
                _normalCamera.transform.parent = null;

                UISystem.EnableMainMenu();
                UISystem.ShowHeader(0.2f);
                UISystem.ShowMainMenu(0.2f);

                _messageBus.Notify(new EvolutionTutorialFinishedEvent());
                // This runs before the music switch below, so the volume reset applies to the
                // category in which the looping market track then starts.
                OnDirectorAnimationFinished();

                if (!_audioSystem.IsMute(AudioSystem.ECategory.Music))
                {
                    _audioSystem.Stop(AudioSystem.ECategory.Music);
                    _audioSystem.Play("xjbg_music_1", AudioSystem.ECategory.Music, 1, AudioSystem.EPlayMode.Loop);
                }

                _prestigePrefab.gameObject.SetActive(false);
                _tutorialSystem.UnlockInput();//引导时解锁
            });

            sequence.Play();
        }

        /// <summary>
        /// Resets Music volume to 1 when the category is not muted, then invokes the stored finish
        /// callback if there is one.
        /// </summary>
        void OnDirectorAnimationFinished()
        {
            if (!_audioSystem.IsMute(AudioSystem.ECategory.Music))
            {
                _audioSystem.SetVolume(AudioSystem.ECategory.Music, 1f);
            }

            OnFinished?.Invoke();
        }

        /// <summary>
        /// Shows the animated evolution menu; HideMenu deactivates it only once its hide tween
        /// completes.
        /// </summary>
        private void ShowMenu(float duration)
        {
            _menu.gameObject.SetActive(true);
            _menu.ShowAnimated(duration);
        }

        private void HideMenu(float duration)
        {
            _menu.HideAnimated(duration).OnComplete(() =>
            {
                _menu.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Delegates to UISystem's prestige menu, which the sequence uses as the overlay.
        /// </summary>
        private void ShowOverlayMenu(float duration = 1)
        {
            UISystem.ShowPrestigeMenu(duration);
        }

        private void HideOverlayMenu(float duration = 1)
        {
            UISystem.HidePrestigeMenu(duration);
        }

        /// <summary>
        /// Activates exactly one of the two cameras; SwitchToNormalCamera does the reverse.
        /// </summary>
        private void SwitchToEvolutionCamera()
        {
            _normalCamera.gameObject.SetActive(false);
            _evolutionCamera.gameObject.SetActive(true);
        }

        private void SwitchToNormalCamera()
        {
            _normalCamera.gameObject.SetActive(true);
            _evolutionCamera.gameObject.SetActive(false);
        }

        /// <summary>
        /// Takes the visuals entry for the level from FindVisuals and puts its camera clip on
        /// _cameraAnimation, which has to be set before this is called.
        /// </summary>
        private void ApplyVisuals(int level)
        {
            var visuals = FindVisuals(level);

            _cameraAnimation.clip = visuals.cameraAnimation; 

            var currentMultiplier = MarketSystem.GetEvolutionMultiplier(level);
        }

        /// <summary>
        /// Linear search by evolution number. When no entry matches, it returns the last element,
        /// so levels beyond the table reuse the final visuals. _visuals needs at least one entry.
        /// </summary>
        private EvolutionVisuals FindVisuals(int evolution)
        {
            for (int i = 0; i < _visuals.Length; i++)
            {
                if (_visuals[i].evolution == evolution)
                    return _visuals[i];
            }

            return _visuals[(_visuals.Length - 1)];
        }

        /// <summary>
        /// Inspector-editable pair linking an evolution number to a camera animation clip.
        /// </summary>
        [System.Serializable]
        public struct EvolutionVisuals
        {
            public int evolution;
            public AnimationClip cameraAnimation;
        }
    }
}
