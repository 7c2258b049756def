/*
 * Shows a timed toast with a text and an icon. ShowInfo fills the label and sprite and plays a
 * slide-in tween. A coroutine then waits four seconds and plays the reverse tween, and when that
 * tween completes the object is deactivated. Calling ShowInfo again cancels the pending hide, so
 * each new message gets a full wait.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UTools;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class QuestInfoWidget : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public TextMeshProUGUI label;
        public Image icon;
        public RectTransform rectTransform;

        /// <summary>
        /// Pending WaitAndHide run; null when no hide is scheduled.
        /// </summary>
        private Coroutine _waitAndHideCoroutine;

        private const float ANIMATION_DURATION = 0.2f;
        private const float POSITION_Y = -220;
        /// <summary>
        /// Slide distance: the panel enters from -220 - 108 = -328 and exits toward -220 + 108 =
        /// -112.
        /// </summary>
        private const float OFFSET_Y = 108;
        private const float WAIT_DURATION = 4;

        public void ShowInfo(string text, Sprite sprite)
        {
            label.text = text;
            icon.sprite = sprite;

            if (_waitAndHideCoroutine != null)
            {
                StopCoroutine(_waitAndHideCoroutine);
                _waitAndHideCoroutine = null;
            }

            Show();

            // StartCoroutine cannot run on an inactive hierarchy, so when a parent is off the
            // widget hides instead of scheduling the wait.
            if (gameObject.activeInHierarchy)
            {
                _waitAndHideCoroutine = StartCoroutine(WaitAndHide());
            }
            else
            {
                Hide();
            }
        }

        private IEnumerator WaitAndHide()
        {
            yield return new WaitForSeconds(WAIT_DURATION);
            Hide();
        }


        private void Show()
        {
            gameObject.SetActive(true);
            Sequence seq = DOTween.Sequence();
            // Tagging the sequence with "UI" lets these tweens be addressed by that id.
            seq.SetId("UI");
            seq.Append(rectTransform.DOAnchorPosY(POSITION_Y - OFFSET_Y, 0));
            seq.Append(canvasGroup.DOFade(0, 0));
            seq.AppendInterval(0.05f);
            seq.Append(rectTransform.DOAnchorPosY(POSITION_Y, ANIMATION_DURATION));
            seq.Append(canvasGroup.DOFade(1, ANIMATION_DURATION));
            seq.SetEase(Ease.OutBack);
            seq.Play();
        }

        public void Hide()
        {
            Sequence seq = DOTween.Sequence();
            seq.SetId("UI");
            seq.Append(rectTransform.DOAnchorPosY(POSITION_Y, 0));
            seq.Append(canvasGroup.DOFade(1, 0));
            seq.AppendInterval(0.05f);
            seq.Append(rectTransform.DOAnchorPosY(POSITION_Y + OFFSET_Y, ANIMATION_DURATION));
            seq.Append(canvasGroup.DOFade(0f, ANIMATION_DURATION));
            seq.SetEase(Ease.OutBack);
            // Deactivating only on completion keeps the fade-out visible.
            seq.OnComplete(HideInmediatly);
            seq.Play();
        }

        public void HideInmediatly()
        {
            gameObject.SetActive(false);
        }
    }
}
