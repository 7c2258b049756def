/*
 * Slides and swaps full-screen menu backgrounds using two layered areas, each a CanvasGroup with
 * an Image. A theme is looked up in the serialized setup list, and its sprite, image type and
 * material are copied onto an area's Image. Show slides the primary area up from one screen height
 * below. Hide slides it back down and deactivates it. Both transitions fade in the secondary area
 * with the new theme, then copy that theme onto the primary area and reset the secondary.
 * Initialize starts both areas hidden and inactive.
 */
using System;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI
{
  public class MenuThemeController : MonoBehaviour {
    /// <summary>
    /// FindSetup returns the first entry whose theme matches.
    /// </summary>
    [Serializable] public struct ThemeSetup {
      public EMenuTheme theme;
      [AssetList(Path = "Zaltanix/ThemePark_Art/UI/Sprites/gradients")]
      [InlineEditor(InlineEditorModes.SmallPreview)]
      public Sprite backgroundImage;
      public Image.Type imageType;
      public Material material;
    }

    [Header("References")]
    [SerializeField] private CanvasGroup _primaryBackgroundArea;
    [SerializeField] private Image _primaryBackgroundImage;
    [SerializeField] private CanvasGroup _secondaryBackgroundArea;
    [SerializeField] private Image _secondaryBackgroundImage;

    [Header("Parameters")]
    [SerializeField] private ThemeSetup[] _setup;
    
    public bool IsInitialized { get; private set; }

    public void Initialize() {
      if (!IsInitialized) {
        // With zero duration, each area is snapped to the origin, then moved below the screen and
        // deactivated when its sequence completes.
        HideBackground(_primaryBackgroundArea, 0);
        HideBackground(_secondaryBackgroundArea, 0);

        IsInitialized = true;
      }
    }

    public Sequence Show(EMenuTheme theme, float duration) {
      var sequence = DOTween.Sequence();
      // The theme is applied as the sequence's first step. ShowBackground has already positioned
      // and activated the area by the time this line runs.
      sequence.AppendCallback(() => ApplyPrimaryTheme(theme));
      sequence.Append(ShowBackground(_primaryBackgroundArea, duration));

      return sequence;
    }
    
    public Sequence Hide(float duration) {
      var sequence = DOTween.Sequence();
      sequence.Append(HideBackground(_primaryBackgroundArea, duration));

      return sequence;
    }

    public Sequence TransitionToLeft(EMenuTheme theme) {
      var sequence = DOTween.Sequence();
      
      sequence.Append(TransitionLeftAnimation(_primaryBackgroundArea, _secondaryBackgroundArea, theme));
      
      return sequence;
    }
    
    public Sequence TransitionToRight(EMenuTheme theme) {
      var sequence = DOTween.Sequence();
      sequence.Append(TransitionRightAnimation(_primaryBackgroundArea, _secondaryBackgroundArea, theme));
      
      return sequence;
    }
    
    private void ApplyPrimaryTheme(EMenuTheme theme) {
      var setup = FindSetup(theme);
      ApplyPrimaryTheme(setup);
    }
    
    private void ApplySecondaryTheme(EMenuTheme theme) {
      var setup = FindSetup(theme);
      ApplySecondaryTheme(setup);
    }
    
    private void ApplyPrimaryTheme(ThemeSetup setup) {
      _primaryBackgroundImage.sprite = setup.backgroundImage;
      _primaryBackgroundImage.type = setup.imageType;
      _primaryBackgroundImage.material = setup.material;
    }

    private void ApplySecondaryTheme(ThemeSetup setup) {
      _secondaryBackgroundImage.sprite = setup.backgroundImage;
      _secondaryBackgroundImage.type = setup.imageType;
      _secondaryBackgroundImage.material = setup.material;
    }

    private ThemeSetup FindSetup(EMenuTheme theme) {
      foreach (var themeSetup in _setup)
        if (themeSetup.theme == theme)
          return themeSetup;

      // An unknown theme yields a default setup, so the Image gets a null sprite and a null
      // material.
      return default;
    }

    private Sequence ShowBackground(CanvasGroup canvas, float duration) {
      var sequence = DOTween.Sequence();

      var rectTransform = canvas.GetComponent<RectTransform>();
      // The area starts one screen height below, e.g. (0, -1920) on a 1920 pixel tall screen, and
      // slides up to (0, 0).
      rectTransform.anchoredPosition = new Vector2(0, -Screen.height);

      canvas.gameObject.SetActive(true);
      sequence.Append(rectTransform.DOAnchorPos(Vector2.zero, duration));

      return sequence;
    }

    private Sequence HideBackground(CanvasGroup canvas, float duration) {
      var sequence = DOTween.Sequence();

      var rectTransform = canvas.GetComponent<RectTransform>();
      // Snapped to (0, 0) first so that the slide always covers a full screen height.
      rectTransform.anchoredPosition = new Vector2(0, 0);

      sequence.Append(rectTransform.DOAnchorPos(new Vector2(0, -Screen.height), duration));
      sequence.AppendCallback(() => canvas.gameObject.SetActive(false));
      
      return sequence;
    }

    private Sequence TransitionLeftAnimation(CanvasGroup primaryCanvas, CanvasGroup secondaryCanvas, EMenuTheme theme) {
      var sequence = DOTween.Sequence();

      // Applied immediately, before the sequence plays, together with the repositioning that
      // ShowBackground does when it is called.
      ApplySecondaryTheme(theme);
      sequence.Append(ShowBackground(secondaryCanvas, 0));
      sequence.Append(secondaryCanvas.DOFade(1, 0.2f));
      // Once the secondary area is fully opaque, the primary area takes the same theme beneath it,
      // so the secondary area can be moved away without the shown theme changing.
      sequence.AppendCallback(() => {
        ApplyPrimaryTheme(theme);
        primaryCanvas.alpha = 1;
        HideBackground(secondaryCanvas, 0);
      });

      return sequence;
    }

    private Sequence TransitionRightAnimation(CanvasGroup primaryCanvas, CanvasGroup secondaryCanvas, EMenuTheme theme) {
      var sequence = DOTween.Sequence();

      ApplySecondaryTheme(theme);
      sequence.Append(ShowBackground(secondaryCanvas, 0));
      sequence.Append(secondaryCanvas.DOFade(1, 0.2f));
      // Same steps as the left transition.
      sequence.AppendCallback(() => {
        ApplyPrimaryTheme(theme);
        primaryCanvas.alpha = 1;
        HideBackground(secondaryCanvas, 0);
      });

      return sequence;
    }
  }
}
