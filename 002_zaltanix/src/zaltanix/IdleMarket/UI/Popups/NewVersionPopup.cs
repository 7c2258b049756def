/*
 * Popup announcing a newer app version: Version writes the label with a "v" prefix, and the
 * download button opens the store link from the injected GameSettings. It replaces the base show
 * and hide animations with two-step sequences. Showing activates the object, fades in the
 * background, then slides the content in. Hiding runs the same steps in reverse and then
 * deactivates the object.
 */
using zaltanix.corebase;
using Zaltanix.IdleMarket.UI.Buttons;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Popups
{
    public class NewVersionPopup : MarketPopup
    {
        [SerializeField] private CanvasGroup _background;
        [SerializeField] private CanvasGroup _content;
        [SerializeField] private TextMeshProUGUI _versionLabel;
        [SerializeField] private MarketButton _downloadButton;

        [Inject] private GameSettings _gameSettings;
        
        #region PROPERTIES
        public string Version
        { 
            // Example: setting "1.4.2" shows "v1.4.2".
            set => _versionLabel.text = "v"+ value;
        }
        #endregion

        #region ANIMATION
        protected override Sequence ShowInternal(float duration = 0.4f)
        {
            var sequence = DOTween.Sequence();
            sequence.AppendCallback(() => {gameObject.SetActive(true);});
            sequence.Append(_background.DOFade(1,duration * 0.5f));
            // Appended, so it starts only after the background fade; with the default 0.4 s each
            // step takes 0.2 s.
            sequence.Append(UIAnimations.ShowVerticalIn(_content, duration * 0.5f, -100, Ease.OutBack));

            return sequence;
        }

        protected override Sequence HideInternal(float duration = 0.4f)
        {
            var sequence = DOTween.Sequence();
            sequence.Append(UIAnimations.HideVerticalOut(_content, duration * 0.5F, -100, true, Ease.OutQuad));
            sequence.Append(_background.DOFade(0,duration * 0.5f));
            // Deactivation is the last callback, so the object stays active while both tweens
            // play.
            sequence.AppendCallback(() => {gameObject.SetActive(false);});

            return sequence;
        }
        #endregion

        #region EVENTS
        protected override void SubscribeToEventsInternal()
        {
            _downloadButton.onClick.AddListener(OnDownloadButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _downloadButton.onClick.RemoveListener(OnDownloadButtonClicked);
        }

        private void OnDownloadButtonClicked()
        {
            Application.OpenURL(_gameSettings.URL_GOOGLE_PLAY);
        }
        #endregion
    }
}
