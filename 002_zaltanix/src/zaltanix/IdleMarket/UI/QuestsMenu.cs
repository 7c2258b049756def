/*
 * Shows the current task from UMgrTask, with its title, description, reward, progress bar and
 * completion icon. The player can claim it once it is complete, or whenever LogControl's skip flag
 * is set. Every focus calls RefreshData, which updates quest progress on QuestController and then
 * redraws; with no task left, the menu hides itself. Claiming pays gems or money by reward id,
 * advances UMgrTask, redraws and closes the menu. OnClaimedOk handles a separate claim result: it
 * reads the reward from the quest static model and re-animates the matching QuestWidget.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Frameworks.Quests.Warehouses;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using Zaltanix.IdleMarket.Utils;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zenject;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.inapp;
using zaltanix.corebase;
using UnityEngine.Events;
using System.Linq;

namespace Zaltanix.IdleMarket.UI
{
    public class QuestsMenu : MarketMenu
    {
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private QuestController _questController;
        [Inject] private QuestsGroupsWarehouse _questsGroupsWarehouse;
        [Inject] private MarketSystem _marketSystem;
        [Inject] private MarketGameStaticModel _staticModel;
        [Inject] private UMgrTask mgrTask;

        [SerializeField] private CanvasGroup _header;
        [SerializeField] private CanvasGroup _content;
        /// <summary>
        /// FindWidget searches these by id, and OnClaimedOk hides and re-shows the one it finds.
        /// </summary>
        [SerializeField] private QuestWidget[] _questWidgets;
        [SerializeField] private GameObject _noMoreQuestsLabel;
        [SerializeField] private TextMeshProUGUI _questsAmountLabel;

        [Header("new component")]
        [SerializeField] private MarketButton _claimButton;
        [SerializeField] private Image _questCompletedIcon;
        [SerializeField] private Image _questRewardIcon;
        [SerializeField] private TextMeshProUGUI _questTitle;
        [SerializeField] private TextMeshProUGUI _questDesc;
        [SerializeField][DortanorInspectorLabel("任务进度文本")] private TextMeshProUGUI _questProgressLabel;
        [SerializeField] private TextMeshProUGUI _questRewardLabel;
        [SerializeField] private TextMeshProUGUI _completeProgressLabel;
        [SerializeField] private Slider _progressSlider;


        protected override void InitializeInternal()
        {
        }

        /// <summary>
        /// Runs on every focus, not only on first open, so the labels are rebuilt each time the
        /// menu regains focus.
        /// </summary>
        public override void GetFocus()
        {
            base.GetFocus();
            RefreshData();
        }

        public void RefreshData()
        {
            // Quest progress is updated on the controller before the visuals are redrawn.
            _questController.RefreshActiveQuestsProgress();
            RefreshVisuals();
        }

        private void RefreshVisuals()
        {
            // With no current task nothing can be shown, so the menu closes before any label is
            // touched.
            if (!mgrTask.hasTask)
            {
                UiSystem.HideCurrentMenu();
                return;
            }

            var currTask = mgrTask.currTask;
            // Turns the task id into a 1-based number: id 8001 gives 1 and 8005 gives 5. The same
            // number builds the "QUEST_n" and "QUEST_n_DESC" keys.
            int taskId = (currTask.id - 8001) + 1;

            // Unity's bool check skips this label when it isn't assigned. The text reads like
            // "3/20", the task number over mgrTask's data count.
            if(_completeProgressLabel) _completeProgressLabel.text = taskId + "/" + mgrTask.DataCount();

            // The skip flag lets a task be claimed before it is complete, and it also picks the
            // completed icon below.
            bool canClaimTask = LogControl.Instance.isSkipTask || mgrTask.isTaskComplete;

            _claimButton.interactable = canClaimTask;
            string spriteQuestCompleted = canClaimTask ? "icon_quest_completed" : "icon_quest_incompleted";
            _questCompletedIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(spriteQuestCompleted);
            // Reward id 1 shows the premium icon; every other reward id shows the money icon.
            string sourcequestCompleted = currTask.rewardId == 1 ? "icon_premium" : "icon_money";
            _questRewardIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(sourcequestCompleted);

            _questTitle.text = Language.Get("QUEST_" + taskId, "QUEST");
            double count = currTask.checkValue;
            string unit;
            // Values under 1,000,000 use the no-decimals short format, and larger ones use
            // ToShortUnit. The unit comes back separately and is appended after a space.
            string valueStr = count < 1000000 ? count.ToShortNoDecimalsUnit(out unit) : count.ToShortUnit(out unit);
            // The localized description fills its placeholder with that value and unit; for task
            // 8003 the key is "QUEST_3_DESC".
            string questDesc = string.Format(Language.Get("QUEST_" + taskId + "_DESC", "QUEST"), valueStr + " " + unit);
            _questDesc.text = questDesc;
            _questProgressLabel.text = mgrTask.progressLabel;
            _questRewardLabel.text = currTask.rewardCount.ToDotSeparated();
            _progressSlider.value = mgrTask.progressValue;
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2F)
        {
            return UIAnimations.HideMenu(_header, new CanvasGroup[] { _content }, duration);
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2F)
        {
            return UIAnimations.ShowMenu(_header, new CanvasGroup[] { _content }, duration);
        }

        protected override void SubscribeToEventsInternal()
        {
            _claimButton.onClick.AddListener(OnClaimButtonClick);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _claimButton.onClick.RemoveListener(OnClaimButtonClick);
        }

        private QuestWidget FindWidget(string questId)
        {
            foreach (var widget in _questWidgets)
            {
                if (widget.Id == questId)
                {
                    return widget;
                }
            }
            // Returns null when no widget has the given id.
            return null;
        }

        private Sequence ShowWidget(QuestWidget widget)
        {
            // Wraps the widget's own tween in a new sequence so callers can append it to a longer
            // sequence.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(widget.Show());
            return sequence;
        }

        private Sequence HideWidget(QuestWidget widget)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(widget.Hide());
            return sequence;
        }

        public void OnClaimButtonClick()
        {
            // Does nothing when there is no current task.
            if (!mgrTask.hasTask)
                return;

            var task = mgrTask.currTask;
            // Reward id 1 pays gems and id 2 pays coins. Any other id pays nothing but still
            // advances the task.
            if (task.rewardId == 1)
            {
                int gems = task.rewardCount;
                UiSystem.Effects.ShowGemsExplosion();
                UiSystem.Effects.AddGemsAnimated(gems, Vector2.zero);
            }
            else if (task.rewardId == 2)
            {
                double coins = task.rewardCount;
                // The money effect adds the coins when its fly-in ends.
                UiSystem.Effects.ShowMoneyExplosion();
                UiSystem.Effects.AddMoneyAnimated(coins, Vector2.zero);
            }

            // The task advances before redrawing. If NextTask leaves no task, RefreshVisuals
            // already hides the menu before the explicit hide below.
            mgrTask.NextTask();
            RefreshVisuals();
            UiSystem.HideCurrentMenu();
        }

        public void OnClaimButtonClick(string questId)
        {
        }


        private void OnClaimedOk(zaltanix.coreserver.calls.quests.CallQuestsClaim call)
        {
            UiSystem.Popups.HideCurrentPopup();
            UiSystem.GetMainMenu().RefreshNewQuestButton();
            // Only the first reward entry is read. A "gold" reward is added to the market model's
            // money directly and is also played as a money effect.
            QuestStaticModel questModel = _staticModel.GetQuest(call.QuestTemplateId);
            if (questModel.reward_resource.Length > 0)
            {
                string resourceId = questModel.reward_resource[0];
                if (resourceId == "gems")
                {
                    int gems = questModel.reward_amount[0];
                    UiSystem.Effects.ShowGemsExplosion();
                    UiSystem.Effects.AddGemsAnimated(gems, Vector2.zero);
                }
                else if (resourceId == "gold")
                {
                    double coins = questModel.reward_amount[0];
                    _marketSystem.GetModel().money += coins;
                    UiSystem.Effects.ShowMoneyExplosion();
                    UiSystem.Effects.AddMoneyAnimated(coins, Vector2.zero);
                }
            }
            QuestWidget widget = FindWidget(call.QuestId);
            // Waits 0.5 s and hides the widget. It then refreshes the data and moves the widget to
            // the end of its parent's children, waits another 0.5 s and shows it again.
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.5f);
            sequence.Append(HideWidget(widget));
            sequence.AppendCallback(() =>
            {
                RefreshData();
                widget.transform.SetAsLastSibling();
            });
            sequence.AppendInterval(0.5f);
            sequence.Append(ShowWidget(widget));
        }

        private void OnClaimedFail(zaltanix.coreserver.calls.quests.CallQuestsClaim call)
        {
            UiSystem.Popups.HideCurrentPopup();
            Debug.LogError("Error claiming quest reward");
        }




    }
}
