/*
 * Shows nine research displayers, one per market generator, inside an Office Manager tab.
 * InitializeInternal prepares each displayer once. ShowAnimated binds each displayer to its
 * generator model from the injected MarketSystem and fades the tab's own CanvasGroup in, while
 * HideAnimated only fades it out. OnSecondElapsed refreshes every displayer in place, so no new
 * model is passed to them between shows.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerImprovementsTab : OfficeManagerTab
    {
        [SerializeField]
        private CanvasGroup _descriptionArea;
        [SerializeField]
        private CanvasGroup _researchesArea;

        [Header("Researches")]
        [SerializeField]
        private OfficeManagerResearchDisplayer _parkingResearch;
        [SerializeField]
        private OfficeManagerResearchDisplayer _backeryResearch;
        [SerializeField]
        private OfficeManagerResearchDisplayer _fruitResearch;
        [SerializeField]
        private OfficeManagerResearchDisplayer _meatResearch;
        [SerializeField]
        private OfficeManagerResearchDisplayer _fishResearch;
        [SerializeField]
        private OfficeManagerResearchDisplayer _clothingResearch;
        [SerializeField]
        private OfficeManagerResearchDisplayer _fraganceResearch;
        [SerializeField]
        private OfficeManagerResearchDisplayer _electronicsResearch;
        [SerializeField]
        private OfficeManagerResearchDisplayer _smartphoneResearch;

        [Inject] protected Market.MarketSystem MarketSystem { get; private set; }

        /// <summary>
        /// Only calls Initialize on each serialized displayer; their generator models are handed
        /// over later in ShowAnimated.
        /// </summary>
        protected override void InitializeInternal()
        {
            _parkingResearch.Initialize();
            _backeryResearch.Initialize();
            _fruitResearch.Initialize();
            _meatResearch.Initialize();
            _fishResearch.Initialize();
            _clothingResearch.Initialize();
            _fraganceResearch.Initialize();
            _electronicsResearch.Initialize();
            _smartphoneResearch.Initialize();
        }

        public override Sequence ShowAnimated(float duration = 0.2f)
        {
            // Fades the CanvasGroup on this same GameObject, so the tab's root must carry one for
            // GetComponent to find.
            CanvasGroup cg = GetComponent<CanvasGroup>();
            Sequence sequence = DOTween.Sequence();
            // Tags the tween with the "UI" id shared by the other tabs and the pagination nodes,
            // so DOTween calls made by id reach all of them together.
            sequence.SetId("UI");
            // The binding runs as a callback when the sequence starts playing, not when
            // ShowAnimated returns, so the model lookups happen just before the fade. Each string
            // key must match a generator id that MarketSystem knows.
            sequence.AppendCallback(delegate
            {
                _parkingResearch.Show(MarketSystem.GetGeneratorModel("PARKING"));
                _backeryResearch.Show(MarketSystem.GetGeneratorModel("BAKERY"));
                _fruitResearch.Show(MarketSystem.GetGeneratorModel("FRUIT"));
                _meatResearch.Show(MarketSystem.GetGeneratorModel("MEAT"));
                _fishResearch.Show(MarketSystem.GetGeneratorModel("FISH"));
                _clothingResearch.Show(MarketSystem.GetGeneratorModel("CLOTHING"));
                _fraganceResearch.Show(MarketSystem.GetGeneratorModel("FRAGANCE"));
                _electronicsResearch.Show(MarketSystem.GetGeneratorModel("ELECTRONICS"));
                _smartphoneResearch.Show(MarketSystem.GetGeneratorModel("SMARTPHONE"));
            });
            sequence.Append(cg.DOFade(1f, duration));
            return sequence;
        }

        public override Sequence HideAnimated(float duration = 0.2f)
        {
            CanvasGroup cg = GetComponent<CanvasGroup>();
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");
            // Hiding leaves the displayers bound to their models; only the alpha changes.
            sequence.Append(cg.DOFade(0f, duration));
            return sequence;
        }

        /// <summary>
        /// Refreshes all nine displayers in the same fixed order used for initialization and
        /// binding.
        /// </summary>
        protected override void OnSecondElapsed()
        {
            _parkingResearch.Refresh();
            _backeryResearch.Refresh();
            _fruitResearch.Refresh();
            _meatResearch.Refresh();
            _fishResearch.Refresh();
            _clothingResearch.Refresh();
            _fraganceResearch.Refresh();
            _electronicsResearch.Refresh();
            _smartphoneResearch.Refresh();
        }
    }
}
