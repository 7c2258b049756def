/*
 * Renders one quest row. SetData stores the Quest and rebinds the button, and RefreshVisuals reads
 * completion, reward, description and progress from the quest and the injected QuestController.
 * Show and Hide animate the row's LayoutElement size together with a group fade. Initialize must
 * run before Show or Hide, because both read the preferred size it captures. A click on
 * _marketButton reports the quest id through OnClaimCallback.
 */
using System;
using zaltanix.corebase;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UTools;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class QuestWidget : MonoBehaviour
    {
        [SerializeField] private CanvasGroup _mainGroup;
        [SerializeField] private MarketButton _claimButton;
        [SerializeField] private TextMeshProUGUI _questTitle;
        [SerializeField] private TextMeshProUGUI _questDesc;
        [SerializeField] private TextMeshProUGUI _questProgressLabel;
        [SerializeField] private TextMeshProUGUI _questRewardLabel;
        [SerializeField] private Image _questCompletedIcon;
        [SerializeField] private Image _questRewardIcon;
        [SerializeField] private Slider _progressSlider;
        [SerializeField] private MarketButton _marketButton;

        /// <summary>
        /// Empty string until SetData has been given a quest.
        /// </summary>
        public string Id =>
            _questModel == null ? String.Empty : _questModel.Id;

        /// <summary>
        /// Receives the id of this row's quest on click; while unset, clicks do nothing.
        /// </summary>
        public Action<string> OnClaimCallback;

        private Quest _questModel;
        private QuestGroup _questGroup;

        [Inject] private IAssetProvider _assetProvider;
        [Inject] private QuestController _questController;

        private LayoutElement _layoutElement;
        /// <summary>
        /// Preferred size from the prefab, used as the expanded target of Show; Hide collapses the
        /// height to zero and keeps this width.
        /// </summary>
        private float _preferredHeight;
        private float _preferredWidth;

        private const string QUEST_GROUP = "DEFAULT_QUEST";


        public void Initialize()
        {
            _layoutElement = GetComponent<LayoutElement>();
            _preferredHeight = _layoutElement.preferredHeight;
            _preferredWidth = _layoutElement.preferredWidth;
        }

        public void SetData(Quest quest)
        {
            _questModel = quest;

            SetListener();
        }

        public void RefreshVisuals()
        {
            // With no quest set the row is left untouched, neither shown nor hidden.
            if (_questModel != null)
            {
                gameObject.SetActive(true);

                bool isCompleted = _questController.IsQuestCompleted(_questModel);

                // Claiming is possible only once the controller reports the quest complete.
                _claimButton.interactable = isCompleted;

                string icon_completed = isCompleted ? "icon_quest_completed" : "icon_quest_incompleted";
                _questCompletedIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(icon_completed);

                // Only the first reward is shown. An id of "gems" picks the premium icon, and any
                // other id picks the money icon.
                string icon_type = _questModel.GetResourceRewardId(0) == "gems" ? "icon_premium" : "icon_money";
                _questRewardIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(icon_type);

                _questTitle.text = Language.Get(_questModel.Template.id, "QUEST");

                double targetValue = _questModel.GetTargetValueDouble(0);
                string unit;
                // Targets below 1,000,000 use the no-decimals short form and larger ones use
                // ToShortUnit. The number plus unit then fills placeholder {0} of the localized
                // description.
                string dictionaryKeyName = targetValue < 1000000
                    ? targetValue.ToShortNoDecimalsUnit(out unit)
                    : targetValue.ToShortUnit(out unit);
                string descriptionString = string.Format(
                    Language.Get(_questModel.Template.description, "QUEST"),
                    dictionaryKeyName + " " + unit);
                _questDesc.text = descriptionString;

                _questProgressLabel.text = _questModel.GetVisualProgress(0);
                _questRewardLabel.text = _questModel.GetResourceRewardAmount(0).ToDotSeparated();
                _progressSlider.value = _questModel.GetProgress(0);
            }
        }

        public Sequence Show(float duration = 0.2f)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(_layoutElement.DOPreferredSize(new Vector2(_preferredWidth, _preferredHeight), duration));
            // The fade starts at 20% of the duration and lasts the remaining 80%. With the default
            // 0.2 s it runs from 0.04 s to 0.2 s while the row grows.
            seq.Insert(duration * 0.2f, UIAnimations.ShowGroupFadeIn(_mainGroup, duration * 0.8f));

            return seq;
        }

        public Sequence Hide(float duration = 0.2f)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(UIAnimations.HideGroupFadeOut(_mainGroup, duration));
            // Mirrors Show: the fade comes first, then the height shrinks from 0.04 s to 0.2 s by
            // default.
            seq.Insert(duration * 0.2f, _layoutElement.DOPreferredSize(new Vector2(_preferredWidth, 0f),
                duration * 0.8f));

            return seq;
        }

        private void SetListener()
        {
            // Clearing listeners first keeps repeated SetData calls from stacking click handlers.
            _marketButton.onClick.RemoveAllListeners();
            _marketButton.onClick.AddListener(OnClaimButtonClicked);
        }

        private void OnClaimButtonClicked()
        {
            if (OnClaimCallback != null && _questModel != null)
                OnClaimCallback(_questModel.Id);
        }
    }
}
