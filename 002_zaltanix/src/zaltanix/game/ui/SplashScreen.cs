using zaltanix.corebase;
using zaltanix.kernel;
using Zaltanix.Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using TMPro;
using Zaltanix.Core.Game.Utils;
using Zaltanix.IdleMarket.Model;


namespace zaltanix.game.ui
{
    /// <summary>
    /// <para>The screen to be displayed while the SceneController is loading the game elements.</para>
    /// <para>It is responsible for updating the progress bar, with the progress that the scene receives from the SceneController.</para>
    /// <para>And it is responsible for doing the screen transition animation.</para>
    /// </summary>
    public class SplashScreen : LoadingScreen
    {
        public Sprite title_en;
        public Sprite title_cn;
        public Image logo;
        public Slider progressBar;
        public Button enterButton;
        public GameObject popupError;
        public TextMeshProUGUI popupErrorText;
        public TextMeshProUGUI downloadingText;

        public GameObject UI;
        public CanvasGroup canvasGroup;

        [SerializeField] private TextMeshProUGUI _userIDLabel;
        [SerializeField] private TextMeshProUGUI _versionLabel;
        [SerializeField] private TextMeshProUGUI _loadingLabel;


        GameSettings _gameSettings;

        MarketGameStaticModel _staticModel;

        private SceneModel _sceneModel;

        /// <summary>
        /// Zenject calls this after injection; the intro setup runs here as well as when the in
        /// animation starts.
        /// </summary>
        [Inject]
        private void OnInject(MarketGameStaticModel staticModel, GameSettings gameSettings)
        {
            _staticModel = staticModel;

            _gameSettings = gameSettings;
            
            OnInAnimationStart();
        }

        public override void OnInAnimationStart()
        {
            base.OnInAnimationStart();
            
            // Any language other than English gets the other title sprite.
            logo.sprite =  LanguageUtil.IsEn() ? title_en : title_cn;
            // The scene with id 1 is the one whose progress drives the bar and which Enter opens.
            _sceneModel = _kernel.settings.GetSceneById(1);
            enterButton.gameObject.SetActive(false);
            popupError.SetActive(false);
        }

        
        public void RefreshUserInfo()
        {
            _versionLabel.text = "v" + _gameSettings.APP_VERSION;
            if (_loadingLabel != null)
                _loadingLabel.text = Language.Get("UI_LOADING", "UI");
            _userIDLabel.text = _staticModel.LocalUserId;
        }

        public void OnOutAnimationFinish()
        {
            // Unloads the initial scene once the fade-out ends, so the splash doesn't stay loaded
            // below the game.
            SceneManager.UnloadSceneAsync(_kernel.settings.GetSceneById(_kernel.settings.initialSceneId).sceneName);
        }

        /// <summary>
        /// Executed when the player taps in the button enter game.
        /// </summary>
        public void OnEnterButtonClick()
        {
            // The screen is marked as shown before the scene is entered, and this screen is handed
            // over for the transition.
            _kernel.MarksLoadingScreenAsShown();
        
            _kernel.EnterScene(_sceneModel, this);
        }
        
        /// <summary>
        /// Executed when the progress loading change
        /// </summary>
        protected override void RefreshProgressUI()
        {
            // At zero progress the bar shows 0.01 so it isn't empty; the value is then kept within
            // 0 to 1.
            var currentProgress = progress == 0 ? progress + 0.01 : progress;

            var progressPercent = Mathf.Clamp01((float)currentProgress);
            
            progressBar.value = progressPercent;
        }
        
        /// <summary>
        /// Check end Loading Scene
        /// </summary>
        void Update()
        {
            // Polled every frame, since the scene model has no progress callback here.
            if (_sceneModel != null)
                SetProgress(_sceneModel.loadProgress);
        }
        
        /// <summary>
        /// Shows the message and also reveals the Enter button; ShowError keeps the button hidden.
        /// </summary>
        public void Unlock(string text)
        {
            popupError.SetActive(true);
            popupErrorText.text = text;
            enterButton.gameObject.SetActive(true);
        }

        public void ShowError(string text)
        {
            popupError.SetActive(true);
            popupErrorText.text = text;
        }
    }
}
