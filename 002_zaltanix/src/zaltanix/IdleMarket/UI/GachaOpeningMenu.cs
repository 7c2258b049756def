/*
 * Drives the screen that reveals a gacha prize of research fragments and animates those fragments
 * filling the research's level bar. AssociateWith stores the prize and its research template, then
 * draws the starting view. The animated show relies on those two fields: it rebuilds the starting
 * state from the researches backup and appends one bar-filling segment for each level the
 * fragments reach. Each time a bar fills, the view is redrawn for the new level and particles
 * play. Hiding slides the header and footer out, plus the money area if it is shown, and
 * background clicks are forwarded through onBackgroundClicked while subscribed.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.IdleMarket.Utils;
using Zenject;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.IdleMarket.UI
{
    public class GachaOpeningMenu : MarketMenu
    {
        /// <summary>
        /// Snapshot of a research's progress: its level, the tokens held and the tokens needed for
        /// the next level. At max level both token counts equal the last TokensNeeded entry, so the
        /// bar reads full.
        /// </summary>
        private struct GachaState
        {
            public bool isNew;
            public bool isAtMaxLevel;
            public int level;
            public int currentTokens;
            public int requiredTokens;
            /// <summary>
            /// Example: 3 of 10 tokens gives 0.3. The missing-template fallback sets requiredTokens
            /// to 1, so this division never divides by zero in that case.
            /// </summary>
            public float progress => currentTokens / (float) requiredTokens;
        }

        /// <summary>
        /// Seconds to fill an entire bar; a partial fill takes the same fraction of this time. For
        /// example, going from 30% to 100% takes 1.4 s.
        /// </summary>
        private const float FRAGMENTS_ANIMATION_DURATION = 2f;
        
        [SerializeField]
        private CanvasGroup _headerArea;

        [SerializeField]
        private CanvasGroup _footerArea;

        [SerializeField]
        private CanvasGroup _moneyArea;

        [Header("References")]
        [SerializeField]
        private TextMeshProUGUI _nameLabel;
        
        [SerializeField]
        private TextMeshProUGUI _descriptionLabel;

        [SerializeField]
        private TextMeshProUGUI _typeLabel;

        [SerializeField]
        private GameObject _newArea;

        [SerializeField]
        private TextMeshProUGUI _amountLabel;
        
        [SerializeField]
        private TextMeshProUGUI _levelLabel;
        
        [SerializeField]
        private TextMeshProUGUI _nextLevelLabel;

        [SerializeField]
        private TextMeshProUGUI _fragmentsLabel;

        [SerializeField]
        private Slider _levelProgress;

        [SerializeField]
        private Button _backgroundButton;
        
        [SerializeField]
        private ParticleSystem _levelUpParticles;

        [SerializeField]
        private TextMeshProUGUI _moneyLabel;

        [Inject]
        private Zaltanix.IdleMarket.Model.MarketGameStaticModel _staticModel;

        [Inject(Id = "localplayer")]
        private Zaltanix.IdleMarket.Model.MarketGameDynamicModel _dynamicModel;

        [Inject]
        private Zaltanix.IdleMarket.Market.MarketSystem _marketSystem;

        /// <summary>
        /// Assigned by AssociateWith together with _researchTemplate and read when the show
        /// animation is built, so AssociateWith must run first.
        /// </summary>
        private zaltanix.coreserver.calls.gachas.GachaPrizesModel _prize;

        private Zaltanix.IdleMarket.PremiumResearch.PremiumResearchStaticModel _researchTemplate;

        /// <summary>
        /// Invoked on each background-button click while events are subscribed; when it is null,
        /// clicks do nothing.
        /// </summary>
        public Action onBackgroundClicked;

        /// <summary>
        /// Starts true, so the first hide also slides the money area out. ShowMoneyData and
        /// HideMoneyData flip it as soon as their sequence is built, not when it plays.
        /// </summary>
        private bool _isMoneyDataVisible = true;

        /// <summary>
        /// Builds the starting state from the researches backup rather than from the prize. The
        /// prize's json field is used as the research id, and its value is added later by the
        /// animation.
        /// </summary>
        private GachaState CreateInitialState(zaltanix.coreserver.calls.gachas.GachaPrizesModel prize)
        {
            string researchId = prize.json;
            var researchTemplate = _staticModel.GetResearch(researchId);
            var researchData = _marketSystem.researchesBackup.Get(researchId);
            // No backup entry for the id means the research has no saved progress yet, so it is
            // shown as new.
            bool isNew = researchData == null;
            GachaState state = default;

            // Missing template: log an error and fall back to a new, level-0, empty bar.
            // requiredTokens is set to 1 so that later ratios stay finite.
            if (researchTemplate == null)
            {
                Debug.LogError($"Template {researchId} not found when opening a gacha");
                state.isNew = true;
                state.isAtMaxLevel = false;
                state.level = 0;
                state.currentTokens = 0;
                state.requiredTokens = 1;
                return state;
            }

            if (isNew)
            {
                state.isNew = true;
                state.isAtMaxLevel = false;
                state.level = 0;
                state.currentTokens = 0;
                // TokensNeeded is indexed by the current level, so entry 0 is what a new research
                // needs to reach level 1.
                state.requiredTokens = (int)researchTemplate.TokensNeeded[0];
            }
            else
            {
                state.isNew = false;
                state.isAtMaxLevel = researchData.level >= researchTemplate.max_level;
                state.level = researchData.level;
                // At or above max_level the bar is pinned full using the last TokensNeeded entry,
                // and the stored token count is ignored.
                if (state.isAtMaxLevel)
                {
                    state.currentTokens =
                        (int)researchTemplate.TokensNeeded[researchTemplate.TokensNeeded.Length - 1];
                    state.requiredTokens =
                        (int)researchTemplate.TokensNeeded[researchTemplate.TokensNeeded.Length - 1];
                }
                else
                {
                    state.currentTokens = researchData.tokens;
                    // TokensNeeded[level] is the amount needed to go from this level to the next;
                    // for example, level 2 uses entry 2.
                    state.requiredTokens = (int)researchTemplate. TokensNeeded[state.level];
                }
            }

            return state;
        }

        /// <summary>
        /// Stores the prize and its template, then draws the static view shown before the
        /// animation. If the template is missing, it logs and returns before touching any label.
        /// </summary>
        public void AssociateWith(zaltanix.coreserver.calls.gachas.GachaPrizesModel prize)
        {
            _prize = prize;
            _researchTemplate = _staticModel.GetResearch(prize.json);
            if (_researchTemplate == null)
            {
                Debug.LogError($"#Gacha# No research of type {prize.json} found.");
                return;
            }

            string fragmentsFormat = Language.Get("UI_GACHA_FRAGMENTS", "UI");
            _nameLabel.text = Language.Get(_researchTemplate.id, "RESEARCHES");
            // Level-0 bonus text; DisplayData later rewrites it with the bonus for the level being
            // shown.
            _descriptionLabel.text = _researchTemplate.GetDescriptionBonus(0);
            // Fragment count with group separators for the current culture (for example 1500 as
            // 1,500), inserted into the localized format.
            _amountLabel.text = string.Format(fragmentsFormat, prize.value.ToString("N0"));
            // Tiers other than 0, 1 and 2 leave the type label as it was.
            switch (_researchTemplate.tier)
            {
                case 0:
                    _typeLabel.text = Language.Get("TIER_COMMON", "RESEARCHES");
                    break;
                case 1:
                    _typeLabel.text = Language.Get("TIER_SPECIAL", "RESEARCHES");
                    break;
                case 2:
                    _typeLabel.text = Language.Get("TIER_COLLECTOR", "RESEARCHES");
                    break;
            }

            var state = CreateInitialState(prize);
            if (state.isAtMaxLevel)
            {
                DisplayMaxLevelData(state.isNew, state.level, state.requiredTokens);
            }
            else
            {
                DisplayData(state.isNew, state.level, state.currentTokens, state.requiredTokens, state.level + 1);

            }
        }

        /// <summary>
        /// Builds the reveal sequence. It repaints the starting state, slides the header and footer
        /// in together from opposite offsets and pauses 1 s. It then adds one segment for each
        /// level the fragments reach, each followed by a 0.5 s pause.
        /// </summary>
        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
        {
            var initialState = CreateInitialState(_prize);
            var requiredTokens = initialState.requiredTokens;
            var fragments = _prize.value;
            Sequence animation = DOTween.Sequence();

            Debug.Log($"#Gachas# Initial level {initialState.level} with {initialState.currentTokens} " +
                      $"tokens of {initialState.requiredTokens} required. Adding {_prize.value} fragments.");
            // The first callback repaints this state, so the bar starts from the backup values
            // when the sequence begins, whatever was displayed before.
            if (initialState.isAtMaxLevel)
            {
                animation.AppendCallback(() =>
                {
                    DisplayMaxLevelData(initialState);
                });
            }
            else
            {
                animation.AppendCallback(() =>
                {
                    DisplayData(initialState);
                });
            }

            animation.Append(UIAnimations.ShowVerticalIn(_headerArea, duration, -100));
            animation.Join(UIAnimations.ShowVerticalIn(_footerArea, duration, 100));
            
            animation.AppendInterval(1f);

            var state = initialState;
            int currentLevel = state.level;
            // Each pass fills the bar for currentLevel with as many fragments as fit, subtracts
            // what it used and moves to the next level. It stops when the fragments run out or max
            // level is reached. Example: 3/10 tokens and 12 fragments fill 3→10 (7 used, linear
            // ease, 1.4 s). The next level, needing say 20, then takes the remaining 5 to 5/20
            // (OutQuad ease, 0.5 s).
            while(fragments > 0 && !state.isAtMaxLevel)
            {
                // Re-evaluated on each pass because currentLevel advances by one after every
                // filled bar.
                state.isAtMaxLevel = currentLevel >= _researchTemplate.max_level;

                int finalTokens;
                int consumedTokens;
                // Fragments left over at max level are not consumed. This branch shows the full
                // max-level bar, and the flag set above ends the loop.
                if (state.isAtMaxLevel)
                {
                    currentLevel -= 1;
                    requiredTokens = (int) _researchTemplate.TokensNeeded[_researchTemplate.TokensNeeded.Length - 1];
                    finalTokens = requiredTokens;
                    consumedTokens = 0;
                    animation.AppendCallback(() =>
                    {
                        DisplayMaxLevelData(state.isNew, currentLevel, requiredTokens);
                    });
                }
                else
                {
                    int targetLevel = currentLevel + 1;
                    int startTokens = state.currentTokens;
                    requiredTokens = (int) _researchTemplate.TokensNeeded[currentLevel];
                    // Capped at the bar's size, so surplus fragments carry over to the next pass.
                    finalTokens = Mathf.Min(state.currentTokens + fragments, requiredTokens);
                    consumedTokens = finalTokens - startTokens;
                    // Linear while fragments will spill into another level, so consecutive
                    // segments run on evenly; OutQuad eases out the final segment.
                    var ease = fragments - consumedTokens > 0 ? Ease.Linear : Ease.OutQuad;
                    // Duration is proportional to the share of the bar filled in this segment, not
                    // to the raw token count.
                    float fragmentsToCompleteAtStart = startTokens / (float) requiredTokens;
                    float fragmentsToComplete = (finalTokens / (float) requiredTokens) - fragmentsToCompleteAtStart;
                    var animationDuration = fragmentsToComplete * FRAGMENTS_ANIMATION_DURATION;
                    animation.Append(AnimateLevelUp(state.isNew, startTokens, finalTokens, currentLevel, targetLevel,
                        animationDuration, ease));
                }
                animation.AppendInterval(0.5f);

                fragments -= consumedTokens;
                // A filled bar means the next level starts from zero tokens. A partial fill uses
                // up all remaining fragments, so it happens only on the last pass.
                if (finalTokens >= requiredTokens)
                {
                    state.currentTokens = 0;
                }
                currentLevel++;
            }

            return animation;
        }

        private void DisplayData(GachaState state)
        {
            DisplayData(state.isNew, state.level, state.currentTokens, state.requiredTokens, state.level + 1);
        }

        /// <summary>
        /// Repaints the non-max view. Both level labels use the localized level format, the count
        /// reads current/required, the slider shows their ratio and the new badge follows isNew.
        /// For example, 4 of 16 sets the slider to 0.25.
        /// </summary>
        private void DisplayData(bool isNew, int level, int currentTokens, int requiredTokens, int nextLevel)
        {
            Debug.Log($"#Gachas# Displaying - isNew: {isNew} level: {level} currentTokens: {currentTokens} " +
                      $"requiredTokens: {requiredTokens} nextLevel: {nextLevel}");
            string levelFormat = Language.Get("UI_PARKING_LEVEL", "UI");
            string descriptionFormat = Language.Get(_researchTemplate.id + "_DESCRIPTION", "RESEARCHES");
            float fragmentsRate = currentTokens / (float) requiredTokens;
            
            _levelLabel.text = string.Format(levelFormat, level.ToString("N0"));
            _nextLevelLabel.text = string.Format(levelFormat, nextLevel.ToString("N0"));
            _fragmentsLabel.text = $"{currentTokens}/{requiredTokens}";
            _levelProgress.value = fragmentsRate;
            _newArea.gameObject.SetActive(isNew);
            _descriptionLabel.text = _researchTemplate.GetDescriptionBonus(level);
        }

        private void DisplayMaxLevelData(GachaState state)
        {
            DisplayMaxLevelData(state.isNew, state.level, state.requiredTokens);
        }
        
        /// <summary>
        /// Repaints the max-level view: a full bar, the count as required/required, and the
        /// max-reached text in place of the next level.
        /// </summary>
        private void DisplayMaxLevelData(bool isNew, int level, int requiredTokens)
        {
            Debug.Log($"#Gachas# Displaying at MAX - isNew: {isNew} level: {level} currentTokens: {requiredTokens} " +
                      $"requiredTokens: {requiredTokens} nextLevel: MAX");
            string levelFormat = Language.Get("UI_PARKING_LEVEL", "UI");
            string descriptionFormat = Language.Get(_researchTemplate.id + "_DESCRIPTION", "RESEARCHES");
            string nextLevelFormat = Language.Get("UI_MAX_REACHED", "UI");
            float fragmentsRate = 1;
            
            _levelLabel.text = string.Format(levelFormat, level.ToString("N0"));
            _nextLevelLabel.text = nextLevelFormat;
            _fragmentsLabel.text = $"{requiredTokens}/{requiredTokens}";
            _levelProgress.value = fragmentsRate;
            _newArea.gameObject.SetActive(isNew);
            _descriptionLabel.text = _researchTemplate.GetDescriptionBonus(level);
        }

        /// <summary>
        /// One level's segment: set the two level labels and tween the bar. If the bar ends full,
        /// append a callback that repaints for the new level and plays the level-up particles.
        /// </summary>
        private Sequence AnimateLevelUp(bool isNew, int startTokens, int finalTokens, int startLevel, int targetLevel,
            float duration, Ease ease = Ease.Linear)
        {
            Sequence animation = DOTween.Sequence();
            string levelFormat = Language.Get("UI_PARKING_LEVEL", "UI");
            // This is the same TokensNeeded[startLevel] entry the caller capped finalTokens
            // against, so the full-bar test below agrees with the caller.
            int requiredTokens = (int) _researchTemplate.TokensNeeded[startLevel];
            animation.AppendCallback(() =>
            {
                _levelLabel.text = string.Format(levelFormat, startLevel);
                _nextLevelLabel.text = string.Format(levelFormat, targetLevel);
            });
            animation.Append(AnimateProgressBar(startTokens, finalTokens, requiredTokens, duration));

            if (finalTokens >= requiredTokens)
            {
                // Reaching max_level switches to the max view; otherwise the next level is shown
                // empty against TokensNeeded[targetLevel].
                var isAtMaxLevel = targetLevel >= _researchTemplate.max_level;
                string descriptionFormat = Language.Get(_researchTemplate.id + "_DESCRIPTION", "RESEARCHES");
                
                if (isAtMaxLevel)
                {
                    string nextLevelFormat = Language.Get("UI_MAX_REACHED", "UI");

                    animation.AppendCallback(() =>
                    {
                        DisplayMaxLevelData(isNew, targetLevel, requiredTokens);
                        _levelUpParticles.Play();
                    });
                }
                else
                {
                    // The progress tween above already received the old value as an argument. The
                    // callback below captures the variable, so it sees this reassigned value.
                    requiredTokens = (int) _researchTemplate.TokensNeeded[targetLevel];
                    animation.AppendCallback(() =>
                    {
                        Debug.Log($"#Gachas# Level up!");
                        DisplayData(isNew, targetLevel, 0, requiredTokens, targetLevel + 1);
                        _levelUpParticles.Play();
                    });
                }
            }
            
            return animation;
        }

        /// <summary>
        /// Tweens a float token count from startTokens to finalTokens. Each step floors the count
        /// for the label and divides it by requiredTokens for the slider; for example, going from 3
        /// to 10 of 10 moves the slider from 0.3 to 1.0.
        /// </summary>
        private Tween AnimateProgressBar(int startTokens, int finalTokens, int requiredTokens, float duration, Ease ease = Ease.Linear)
        {
            float tokens = startTokens;
            
            return DOTween.To(
                    () => tokens,
                    x =>
                    {
                        _fragmentsLabel.text = $"{Mathf.FloorToInt(x)}/{requiredTokens}";
                        _levelProgress.value = x / requiredTokens;
                    },
                    finalTokens,
                    duration)
                .SetEase(ease);
        }

        /// <summary>
        /// Header and footer slide out together, with offsets opposite to those used when showing.
        /// The money area joins only while it is flagged visible.
        /// </summary>
        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            Sequence animation = DOTween.Sequence();
            
            animation.Append(UIAnimations.HideVerticalOut(_headerArea, duration, 100));
            animation.Join(UIAnimations.HideVerticalOut(_footerArea, duration, -100));

            if (_isMoneyDataVisible)
                animation.Join(HideMoneyData(duration));
            
            return animation;
        }
        
        /// <summary>
        /// The money text is set in a callback, so it changes when the sequence reaches that point,
        /// just before the money area slides in.
        /// </summary>
        public Sequence ShowMoneyData(double money, float duration = 0.5f)
        {
            _isMoneyDataVisible = true;
            Sequence animation = DOTween.Sequence();

            animation.AppendCallback(() =>
            {
                _moneyLabel.text = $"+{money.ToShortUnitWithUnits()}";
            });
            animation.Append(UIAnimations.ShowVerticalIn(_moneyArea, duration, 100));
            
            return animation;
        }
        
        public Sequence HideMoneyData(float duration = 0.5f)
        {
            _isMoneyDataVisible = false;
            Sequence animation = DOTween.Sequence();

            animation.Append(UIAnimations.HideVerticalOut(_moneyArea, duration, -100));
            
            return animation;
        }

        /// <summary>
        /// The click handler is added here and removed in the matching unsubscribe hook, so each
        /// subscription adds it exactly once.
        /// </summary>
        protected override void SubscribeToEventsInternal()
        {
            _backgroundButton.onClick.AddListener(OnBackgroundClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _backgroundButton.onClick.RemoveListener(OnBackgroundClicked);
        }

        private void OnBackgroundClicked()
        {
            onBackgroundClicked?.Invoke();
        }
    }
}
