/*
 * Builds DOTween sequences for menus and leaves them for the caller to join, append to or ignore.
 * The slide helpers compute a target from the group's current anchored position and pass the move
 * to Slide, which activates or deactivates the object around it. The fade helpers tween a
 * CanvasGroup's alpha. ShowMenu and HideMenu combine these fades for a header and its content
 * groups.
 */
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Shared menu tweens. Slides move the group's anchored position by the given distance from
    /// where it stands; every sequence is tagged "UI".
    /// </summary>
    public static class UIAnimations
    {
        /// <summary>
        /// An extension usable on any component. It looks the RectTransform up again on every call.
        /// </summary>
        public static RectTransform rectTransform(this Component component)
        {
            return component.GetComponent<RectTransform>();
        }

        public static Sequence ShowVerticalIn(CanvasGroup canvas, float duration, float distance, Ease ease = Ease.OutQuad)
        {
            var rect = canvas.rectTransform();
            // The target is relative: from y 100 with a distance of -300 the group ends at -200.
            // Calling it again from -200 would move the group on to -500.
            return Slide(canvas, rect.DOAnchorPosY(rect.anchoredPosition.y + distance, duration).SetEase(ease), true, false);
        }

        public static Sequence HideVerticalOut(CanvasGroup canvas, float duration, float distance, bool deactivate = true, Ease ease = Ease.InQuad)
        {
            var rect = canvas.rectTransform();
            // Uses the same relative rule. A group brought in with a distance of 300 returns to
            // where it started with -300.
            return Slide(canvas, rect.DOAnchorPosY(rect.anchoredPosition.y + distance, duration).SetEase(ease), false, deactivate);
        }

        public static Sequence ShowHorizontalIn(CanvasGroup canvas, float duration, float distance, Ease ease = Ease.OutQuad)
        {
            var rect = canvas.rectTransform();
            // The horizontal counterpart: the target is the current x plus the distance.
            return Slide(canvas, rect.DOAnchorPosX(rect.anchoredPosition.x + distance, duration).SetEase(ease), true, false);
        }

        public static Sequence HideHorizontalOut(CanvasGroup canvas, float duration, float distance, bool deactivate = true, Ease ease = Ease.InQuad)
        {
            var rect = canvas.rectTransform();
            // Deactivation defaults to true, so the group is inactive once the slide ends unless
            // false is passed.
            return Slide(canvas, rect.DOAnchorPosX(rect.anchoredPosition.x + distance, duration).SetEase(ease), false, deactivate);
        }

        /// <summary>
        /// A shown group is activated before it moves; a hidden one may be deactivated after.
        /// </summary>
        private static Sequence Slide(CanvasGroup canvas, Tween move, bool activate, bool deactivate)
        {
            // Activation is the first step so the object is active before it moves. Deactivation
            // is the last step, after the move has finished.
            var sequence = DOTween.Sequence().SetId("UI");
            if (activate)
                sequence.AppendCallback(() => canvas.gameObject.SetActive(true));
            sequence.Append(move);
            if (deactivate)
                sequence.AppendCallback(() => canvas.gameObject.SetActive(false));
            return sequence;
        }

        public static Sequence ShowGroupFadeIn(CanvasGroup canvas, float duration)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            // The fade runs from the current alpha. A group already at 1 shows no change but still
            // takes the full duration.
            sequence.Append(canvas.DOFade(1f, duration));
            return sequence;
        }

        public static Sequence HideGroupFadeOut(CanvasGroup canvas, float duration)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            sequence.Append(canvas.DOFade(0f, duration));
            return sequence;
        }

        /// <summary>
        /// The header fades in first; each content group follows a quarter of the duration after
        /// the previous one.
        /// </summary>
        public static Sequence ShowMenu(CanvasGroup header, CanvasGroup[] content, float duration)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            sequence.Append(ShowGroupFadeIn(header, duration));
            // With a duration of 0.2 s and three content groups, the header fades from 0 to 0.2 s
            // and the groups start at 0.1, 0.15 and 0.2 s. The last group finishes at 0.4 s.
            var at = duration * 0.5f;
            foreach (var group in content)
            {
                sequence.Insert(at, ShowGroupFadeIn(group, duration));
                at += duration * 0.25f;
            }
            return sequence;
        }

        public static Sequence HideMenu(CanvasGroup header, CanvasGroup[] content, float duration)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            sequence.Append(HideGroupFadeOut(header, duration));
            foreach (var group in content)
                sequence.Insert(0, HideGroupFadeOut(group, duration));
            return sequence;
        }
    }
}
