/*
 * Prestige menu that, when shown, writes the current evolution's localized title and bonus
 * percentage. It then animates its title, name and subtitle areas in, and on hide slides them out
 * and fades the background. InitializeInternal must run before any show, since it caches the rects
 * and their layout positions that each show offsets from.
 */
using UnityEngine;
using TMPro;
using Zenject;
using DG.Tweening;
using UTools;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Selection;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.VIP;
using System.Linq;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.IdleMarket.UI
{
    public class PrestigeMenu : MarketMenu
    {
        [SerializeField] private TextMeshProUGUI islandName;
        [SerializeField] private TextMeshProUGUI multiplierName;
        
        [Inject] protected MarketSystem marketSystem { get; private set; }

        [Header( "Areas" )]
        [SerializeField] private CanvasGroup _background;
        [SerializeField] private CanvasGroup _titleArea;
        [SerializeField] private CanvasGroup _nameArea;
        [SerializeField] private CanvasGroup _subtitleArea;

        private RectTransform _titleRect;
        private RectTransform _nameRect;
        private RectTransform _subtitleRect;
        
        /// <summary>
        /// Captured once, so each show starts from the layout position rather than wherever the
        /// last animation left the area.
        /// </summary>
        private Vector2 _titleOriginalPos;
        private Vector2 _nameOriginalPos;
        private Vector2 _subtitleOriginalPos;

        protected override void InitializeInternal()
        {
            _titleRect = _titleArea.GetComponent<RectTransform>();
            _nameRect = _nameArea.GetComponent<RectTransform>();
            _subtitleRect = _subtitleArea.GetComponent<RectTransform>();
            
            _titleOriginalPos = _titleRect.anchoredPosition;
            _nameOriginalPos = _nameRect.anchoredPosition;
            _subtitleOriginalPos = _subtitleRect.anchoredPosition;
        }

        protected override Sequence ShowAnimatedInternal( float duration = 0.2f )
        {
            islandName.text = Language.Get("TITLE_" + marketSystem.EvolutionModel.id, "EVOLUTIONS");
            // Converts the multiplier to a bonus percent: 1.25 gives 125 - 100 = 25, shown as
            // "+25%"; "N0" drops decimals.
            double multiplierVal = (marketSystem.GetEvolutionMultiplier(marketSystem.EvolutionModel.id) * 100) - 100;
            multiplierName.text = "+" + multiplierVal.ToDotSeparated("N0") + "%";
            
            
            var showSequence = DOTween.Sequence().SetId("UI");

            // Title and subtitle start 100 units below their original spots; the name starts at
            // its original spot.
            _titleRect.anchoredPosition = _titleOriginalPos + new Vector2(0f, -100);
            _nameRect.anchoredPosition = _nameOriginalPos + new Vector2(0f, 0);
            _subtitleRect.anchoredPosition = _subtitleOriginalPos + new Vector2(0f, -100);
            
            // With the default 0.2: title 0.04 with the background fade (0.02) joined, then name
            // 0.08, pause 0.02 and subtitle 0.03, for 0.17 in total.
            showSequence.Append( UIAnimations.ShowVerticalIn( _titleArea, duration * 0.2f, 100.0f, Ease.OutBack ));
            showSequence.Join( UIAnimations.ShowGroupFadeIn( _background, duration * 0.1f ));
            showSequence.Append( UIAnimations.ShowHorizontalIn( _nameArea, duration * 0.4f, 0f, Ease.OutBack) );
            showSequence.AppendInterval(duration * 0.1f);
            showSequence.Append( UIAnimations.ShowVerticalIn( _subtitleArea, duration * 0.15f, 100.0f, Ease.OutBack) );
            return showSequence;
        }
        
        
        
        protected override Sequence HideAnimatedInternal( float duration = 0.2f )
        {    
            // All three areas move out together over half the duration, then the background fades
            // over the other half: 0.1 + 0.1 with the default.
            return DOTween.Sequence().SetId("UI")
                .Append( UIAnimations.HideVerticalOut( _titleArea, duration * 0.5f, -100.0f ) )
                .Join( UIAnimations.HideVerticalOut( _nameArea, duration * 0.5f, -100.0f ))
                .Join( UIAnimations.HideVerticalOut( _subtitleArea, duration * 0.5f, -100.0f) )
                .Append( UIAnimations.HideGroupFadeOut( _background, duration * 0.5f ));
        }

        /// <summary>
        /// The menu needs no event subscriptions, so both hooks are empty.
        /// </summary>
        protected override void SubscribeToEventsInternal()
        {}

        protected override void UnSubscribeToEventsInternal()
        {}
    }
}
