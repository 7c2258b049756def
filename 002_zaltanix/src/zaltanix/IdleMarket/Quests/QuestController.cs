/*
 * Tracks the player's quests through the fixed array of active quest slots in the market model,
 * where a null entry is a free slot. Initialize must run first, because it loads the market model
 * that almost every member reads. RefreshQuests frees the slots of claimed quests, fills slots
 * from the player's dynamic quest list, updates progress against market statistics and then drops
 * every warehouse quest that is no longer active. Progress lives in CurrentQuestModel objects and
 * is copied into each Quest's data. Claim marks a quest claimed locally, sends the claim to the
 * server and, once it succeeds, removes the quest and refills the slots.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Utils;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.quests;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Quests
{
    public class QuestController
    {
        /// <summary>
        /// True when any slot is occupied, even when the quest in it is claimed or missing from the
        /// warehouse.
        /// </summary>
        public bool HasQuests
        {
            get
            {
                foreach (CurrentQuestModel questModel in _marketModel.activeQuests)
                {
                    if (questModel != null)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        
        /// <summary>
        /// A slot counts only when its quest exists, has not been claimed and its statistic
        /// currently reaches the objective, read live rather than from the stored progress value.
        /// </summary>
        public bool HasQuestToClaim
        {
            get
            {
                foreach (CurrentQuestModel currentQuestModel in ActiveQuests)
                {
                    if (currentQuestModel != null)
                    {
                        Quest quest = FindQuest(currentQuestModel.currentQuestId);
                        if (quest != null && IsQuestCompleted(quest) && !quest.IsClaimed)
                        {
                            return true;
                        }
                    }
                }
                
                return false;
            }
        }

        /// <summary>
        /// Returns the model's own array, so writing an element through it changes the slot itself.
        /// </summary>
        public CurrentQuestModel[] ActiveQuests => _marketModel.activeQuests;
        
        private readonly MarketSystem _marketSystem;
        private readonly MarketGameStaticModel _staticModel;
        private readonly MarketGameDynamicModel _dynamicModel;
        private readonly IWarehouse<Quest> _questsWarehouse;
        private readonly IWarehouse<QuestGroup> _questGroupWarehouse;
        private readonly CallFactory _callFactory;
        private readonly IAnalyticsProvider _analytics;
        /// <summary>
        /// Not readonly because it is only set in Initialize; until then, members that read slots
        /// throw NullReferenceException.
        /// </summary>
        private MarketModel _marketModel;
        
        /// <summary>
        /// Multicast delegate that SetListener adds to; CompleteQuest invokes it.
        /// </summary>
        private Action _onQuestCompleted;

        public QuestController(
            MarketSystem marketSystem,
            MarketGameStaticModel staticModel,
            [Inject(Id = "localplayer")] MarketGameDynamicModel dynamicModel,
            IWarehouse<Quest> questsWarehouse,
            IWarehouse<QuestGroup> questGroupsWarehouse,
            CallFactory callFactory,
            IAnalyticsProvider analytics)
        {
            _marketSystem = marketSystem;
            _staticModel = staticModel;
            _dynamicModel = dynamicModel;
            _questsWarehouse = questsWarehouse;
            _questGroupWarehouse = questGroupsWarehouse;
            _callFactory = callFactory;
            _analytics = analytics;
        }

        public void Initialize()
        {
            _marketModel = _marketSystem.GetModel();
            RefreshQuests();
        }

        /// <summary>
        /// A null or empty id returns null without querying the warehouse; the same guard is used
        /// in the other Find methods.
        /// </summary>
        public Quest FindQuest(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            return _questsWarehouse.Find(id);
        }
        
        public QuestStaticModel FindQuestTemplate(string templateId)
        {
            if (string.IsNullOrEmpty(templateId)) return null;
            return _staticModel.GetQuest(templateId);
        }

        public QuestDynamicModel FindQuestData(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            return _dynamicModel.GetQuest(id);
        }

        /// <summary>
        /// Linear scan of the slots that returns the first one holding this quest id.
        /// </summary>
        public CurrentQuestModel FindQuestProgress(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;

            foreach (CurrentQuestModel currentQuestModel in _marketModel.activeQuests)
            {
                if (currentQuestModel != null && currentQuestModel.currentQuestId == id)
                {
                    return currentQuestModel;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses only the first goal parameter as the statistic name and the first goal context. For
        /// CURRENT_LEVEL_SUM the objective is offset from the statistic's current value: with a
        /// current value of 40 and a target of 10, the start is 40 and the objective is 50.
        /// Otherwise the objective is the raw target, so a statistic already past it completes the
        /// quest at the next refresh.
        /// </summary>
        private CurrentQuestModel CreateQuestProgress(Quest quest)
        {
            CurrentQuestModel progress = new CurrentQuestModel();
            string statistic = quest.GetParameter(0);
            double target = quest.GetTargetValueDouble();
            progress.currentQuestId = quest.Id;
            progress.context = quest.GoalContext[0];
            progress.statistic = statistic;
            if (quest.GoalContext[0] == Quest.EContext.CURRENT_LEVEL_SUM)
            {   
                progress.startCounter = _marketSystem.GetStatistic(statistic);
                progress.objective = progress.startCounter + target;
            }
            else
            {   
                progress.startCounter = 0;
                progress.objective = target;
            }
            
            if (quest.GetResourceRewardId() == QuestConstants.MONEY_RESOURCE)
            {
                progress.moneyPrize = quest.GetResourceRewardAmount();
            }
            else
            {
                progress.moneyPrize = 0;
            }
            return progress;
        }

        /// <summary>
        /// Reads the template id from the dynamic record; the overload it calls then looks up the
        /// same dynamic record again.
        /// </summary>
        public Quest CreateQuest(string id)
        {
            QuestDynamicModel dataModel = FindQuestData(id);
            if (dataModel == null)
            {
                Debug.LogError("#Quests# Failed to create quest model for " + id + ". No Dyanmic data with that id found.");
                return null;
            }
            return CreateQuest(id, dataModel.template_id);
        }
        
        /// <summary>
        /// Returns null and registers nothing when either the dynamic data or the template is
        /// missing; on success the new Quest is registered in the warehouse under the given id.
        /// </summary>
        public Quest CreateQuest(string id, string templateId)
        {
            QuestDynamicModel dataModel = FindQuestData(id);
            QuestStaticModel templateModel = FindQuestTemplate(templateId);
            if (dataModel == null)
            {
                Debug.LogError("#Quests# Failed to create quest model with id " + id + ". No dynamic with that ID.");
                return null;
            }
            if (templateModel == null)
            {
                Debug.LogError("#Quests# Failed to create quest model with id " + id + " using template "+ templateId + ". No template " + templateId + " found.");
                return null;
            }
            Quest quest = new Quest(templateModel, dataModel);
            _questsWarehouse.Register(id, quest);
            return quest;
        }
        
        /// <summary>
        /// Takes the first slot that is empty, holds a quest missing from the warehouse, or holds a
        /// claimed quest, and overwrites it with fresh progress. It does not check whether the
        /// quest already has a slot, so RefreshActiveQuests calls it only after IsActive returns
        /// false. It returns false for a null quest or when every slot holds a known, unclaimed
        /// quest.
        /// </summary>
        public bool RegisterAsActiveQuest(Quest quest)
        {
            if (quest == null) return false;
                    
            for (int i = 0; i < _marketModel.activeQuests.Length; i++)
            {
                bool canPutHere = _marketModel.activeQuests[i] == null;
                if (!canPutHere)
                {
                    Quest slotQuest = _marketModel.activeQuests[i] != null ? FindQuest(_marketModel.activeQuests[i].currentQuestId) : null;
                    
                    canPutHere = slotQuest == null || slotQuest.IsClaimed;
                }

                if (canPutHere)
                {
                    CurrentQuestModel progressModel = CreateQuestProgress(quest);
                    _marketModel.activeQuests[i] = progressModel;
                    DortanorLog.Log("#Quests# Registered quest " + quest.Id + " of type " + quest.Template.id + " as active quest. at slot " + i);
                    return true;
                }
            }
            
            DortanorLog.Error("#Quests# Unable to register quest " + quest.Id + " of type " + quest.Template.id + " as active quest. No available slot found.");
            return false;
        }

        /// <summary>
        /// True only when the quest exists in the warehouse, holds a slot and is not claimed.
        /// </summary>
        public bool IsActive(string id)
        {
            if (string.IsNullOrEmpty(id)) return false;
            Quest quest = FindQuest(id);
            if (quest != null)
            {
                foreach (CurrentQuestModel questModel in _marketModel.activeQuests)
                {
                    if (questModel != null && questModel.currentQuestId == quest.Id)
                    {
                        return !quest.IsClaimed;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// First frees the slots of claimed quests, then walks the player's quest ids in list
        /// order. Each unclaimed quest either has its progress refreshed, if it already holds a
        /// slot, or is registered into a free one. The walk stops after as many unclaimed quests as
        /// there are slots, so with 3 slots only the first 3 unclaimed ids are considered.
        /// </summary>
        public void RefreshActiveQuests()
        {
            int activeQuestsCount = 0;
            List<string> questsToRemove = new List<string>();
            foreach (CurrentQuestModel questModel in ActiveQuests)
            {
                if (questModel != null)
                {
                    Quest quest = FindQuest(questModel.currentQuestId);
                    if (quest != null && quest.IsClaimed)
                    {
                        questsToRemove.Add(quest.Id);
                    }
                }
            }

            foreach (string questID in questsToRemove)
            {
                DortanorLog.Error("移除了  ", questID);
                RemoveFromActiveQuests(questID);
            }
            
            
            foreach (string questId in _dynamicModel.Quests)
            {
                if (activeQuestsCount >= _marketModel.activeQuests.Length)
                {
                    break;
                }
                
                // A quest id with no model yet is built from its dynamic data; if that fails,
                // quest stays null and the id is skipped without being counted.
                Quest quest = FindQuest(questId);
                if (quest == null)
                {
                    Debug.LogWarning("#Quests# No quest model for quest " + questId + " found. Creating it now.");
                    quest = CreateQuest(questId);
                }
                if (quest != null && !quest.IsClaimed)
                {
                    if (IsActive(questId))
                    {
                        RefreshQuestProgress(quest);
                    }
                    else
                    {
                        // The registration result is not checked, and the quest is counted either
                        // way.
                        RegisterAsActiveQuest(quest);
                    }
                    activeQuestsCount++;
                }
                
            }
        }

        /// <summary>
        /// Adds to the existing listeners without replacing them, so adding the same delegate twice
        /// makes it run twice per completion.
        /// </summary>
        public void SetListener(Action onCompletedListener)
        {
            _onQuestCompleted += onCompletedListener;
        }

        /// <summary>
        /// The quest is marked claimed and completed before the server answers, so the UI treats it
        /// as claimed at once; on failure it is unmarked as claimed and the quest lists are refreshed.
        /// </summary>
        public void Claim(string questId, Action<CallQuestsClaim> onSuccess = null, Action<CallQuestsClaim> onError = null)
        {
            Debug.Log("#Quests# Claiming quest " + questId);
            // FindQuest returns null for an unknown id, which makes the next line throw, so only
            // ids of registered quests can be claimed.
            Quest quest = FindQuest(questId);
            CurrentQuestModel progress = FindQuestProgress(questId);
            quest.IsClaimed = true;
            quest.IsCompleted = true;
            CallQuestsClaim callClaim = _callFactory.Create<CallQuestsClaim>();
            callClaim.QuestGroup = QuestConstants.GAME_QUEST_GROUP;
            callClaim.QuestId = questId;
            callClaim.QuestTemplateId = quest.Template.id;
            // On success the quest is removed from the group, warehouse, dynamic data and slots,
            // and the refresh can move another quest into the freed slot. On failure IsCompleted
            // stays true.
            callClaim.Call((rq) =>
            {
                Debug.Log("#Quests# Quest " + questId + " claimed successfully.");
                // A gems analytic is sent only for gem rewards, and the template id is passed as
                // the quest id.
                if (quest.GetResourceRewardId() == "gems")
                {
                    SendGemsAddedAnalytic(quest.Template.id, quest.GetResourceRewardAmount());
                }
                RemoveQuest(questId);
                RefreshQuests();
                onSuccess?.Invoke((CallQuestsClaim)rq);
            }, (rq) =>
            {
                Debug.LogError("#Quests# Quest " + questId + " failed to claim.");
                quest.IsClaimed = false;
                RefreshQuests();
                onError?.Invoke((CallQuestsClaim)rq);
            });
        }

        /// <summary>
        /// Does the same local steps as Claim but never sends the call it builds: it runs the
        /// success path at once and hands onSuccess the configured call object, which was never
        /// sent.
        /// </summary>
        public void Claim_01(string questId, Action<CallQuestsClaim> onSuccess = null)
        {
            Debug.Log("#Quests# Claiming quest " + questId);
            Quest quest = FindQuest(questId);
            CurrentQuestModel progress = FindQuestProgress(questId);
            quest.IsClaimed = true;
            quest.IsCompleted = true;
            CallQuestsClaim callClaim = _callFactory.Create<CallQuestsClaim>();
            callClaim.QuestGroup = QuestConstants.GAME_QUEST_GROUP;
            callClaim.QuestId = questId;
            callClaim.QuestTemplateId = quest.Template.id;

            Debug.Log("#Quests# Quest " + questId + " claimed successfully.");
            if (quest.GetResourceRewardId() == "gems")
            {
                SendGemsAddedAnalytic(quest.Template.id, quest.GetResourceRewardAmount());
            }
            RemoveQuest(questId);
            RefreshQuests();
            if (onSuccess != null)
            {
                onSuccess.Invoke((CallQuestsClaim)callClaim);
            }
        }

        /// <summary>
        /// Compares the live statistic with the objective stored in the quest's slot; a quest
        /// without a slot is never completed, and IsClaimed is not consulted.
        /// </summary>
        public bool IsQuestCompleted(Quest quest)
        {
            if (quest == null) return false;
            bool questCompleted = false;
            CurrentQuestModel progress = FindQuestProgress(quest.Id);
            if (progress != null)
            {
                if (_marketSystem.GetStatistic(progress.statistic) >= progress.objective)
                {
                    questCompleted = true;
                }
            }
            return questCompleted;
        }

        /// <summary>
        /// Sets progress as a fraction in [0, 1] plus display text, then copies both into the
        /// quest's data. A claimed quest shows full progress. Reaching the objective calls
        /// CompleteQuest only while the stored progress is still below 1, so listeners fire once
        /// per quest rather than on every refresh.
        /// </summary>
        private void RefreshQuestProgress(Quest quest)
        {
            if (quest == null) return;
            CurrentQuestModel progress = FindQuestProgress(quest.Id);
            // Without a slot there is nothing to update, so the method returns before linking any
            // data to the quest.
            if (progress == null)
            {
                Debug.LogError($"#Quests# Unable to update quest progress for quest {quest.Id} of type {quest.Template.id}. No progress found for it. Creating new progress for it.");
                return;
            }
            
            if (quest.IsClaimed)
            {
                progress.progress = 1;
                progress.visualProgress = GenerateVisualProgressText(progress.VisualObjective, progress.VisualObjective);
            }
            else
            {
                double currentValue = _marketSystem.GetStatistic(progress.statistic);
                if (currentValue >= progress.objective)
                {
                    if (progress.progress < 1)
                    {
                        CompleteQuest(quest);
                    }
                    
                    progress.progress = 1;
                    progress.visualProgress = GenerateVisualProgressText(progress.VisualObjective, progress.VisualObjective);
                }
                else if (progress.context == Quest.EContext.TOTAL_ACCUMULATED)
                {
                    // Measured from zero: a value of 30 against an objective of 120 gives 0.25.
                    // This branch is not clamped, but values at or above the objective already
                    // took the branch above.
                    progress.progress = currentValue / progress.objective;
                    progress.visualProgress = GenerateVisualProgressText(currentValue, progress.VisualObjective);
                }
                else
                {
                    // Measured from the start counter: start 40, objective 50 and current 45 give
                    // 5 / 10 = 0.5, and the text shows 5 of 10 rather than 45 of 50.
                    double currentProgress = currentValue - progress.startCounter;
                    double maxProgress = progress.objective - progress.startCounter;
                    double visualProgress = currentProgress / maxProgress;
                    if (visualProgress <= 0)
                    {
                        progress.progress = 0;
                        progress.visualProgress = GenerateVisualProgressText(0, progress.VisualObjective);
                    }
                    else if (visualProgress >= 1)
                    {
                        progress.progress = 1;
                        progress.visualProgress = GenerateVisualProgressText(progress.VisualObjective, progress.VisualObjective);
                    }
                    else
                    {
                        progress.progress = visualProgress;
                        progress.visualProgress = GenerateVisualProgressText(currentProgress, maxProgress);
                    }
                }
            }
            LinkProgressFromLocalQuest(quest);
        }

        /// <summary>
        /// Slots whose quest is no longer in the warehouse pass null, which RefreshQuestProgress
        /// ignores.
        /// </summary>
        public void RefreshActiveQuestsProgress()
        {
            foreach (CurrentQuestModel questModel in _marketModel.activeQuests)
            {
                if (questModel != null)
                {
                    Quest quest = FindQuest(questModel.currentQuestId);
                    RefreshQuestProgress(quest);
                }
            }
        }

        /// <summary>
        /// Expects the quest to hold a slot; its only caller reaches it after that slot has been
        /// found.
        /// </summary>
        private void CompleteQuest(Quest quest)
        {
            CurrentQuestModel progress = FindQuestProgress(quest.Id);
            progress.progress = 1;
            _onQuestCompleted?.Invoke();
        }

        /// <summary>
        /// Values below 1,000,000 use the no-decimals short format and larger ones use ToShortUnit;
        /// each number is followed by a space and its abbreviation, and the two halves are joined
        /// by a slash.
        /// </summary>
        public static string GenerateVisualProgressText(double current, double total)
        {
            string currentAbrv;
            string currentInUnits = current < 1000000 ? current.ToShortNoDecimalsUnit(out currentAbrv) : current.ToShortUnit(out currentAbrv);
            string totalAbrv;
            string totalInUnits = total < 1000000 ? total.ToShortNoDecimalsUnit(out totalAbrv) : total.ToShortUnit(out totalAbrv);
            return currentInUnits + " " + currentAbrv + "/" + totalInUnits + " " + totalAbrv;
        }

        /// <summary>
        /// The slots must be updated first, because RemoveOldQuests deletes every quest that is not
        /// active at that point.
        /// </summary>
        private void RefreshQuests()
        {
            RefreshActiveQuests();
            RemoveOldQuests();
        }

        /// <summary>
        /// Ids are collected first so the warehouse is not changed while it is being enumerated.
        /// Every quest that is not active, including claimed ones, is removed from the group, the
        /// warehouse, the player's dynamic data and the slots.
        /// </summary>
        private void RemoveOldQuests()
        {
            List<String> questToRemove = new List<string>();
            foreach (Quest quest in _questsWarehouse)
            {
                if (!IsActive(quest.Id))
                {
                    questToRemove.Add(quest.Id);
                }
            }

            foreach (string questId in questToRemove)
            {
                RemoveQuest(questId);
            }
        }

        private void RemoveQuest(Quest quest)
        {
            if (quest != null)
            {
                RemoveQuest(quest.Id);
            }
        }

        /// <summary>
        /// Does nothing for a null or empty id; a missing group is tolerated through the
        /// null-conditional call.
        /// </summary>
        private void RemoveQuest(string questId)
        {
            if (!string.IsNullOrEmpty(questId))
            {
                Debug.Log("#Quests# Removing quest " + questId);
                
                QuestGroup group = _questGroupWarehouse.Find(QuestConstants.GAME_QUEST_GROUP);
                group?.Quests.Remove(questId);
                _questsWarehouse.Unregister(questId);
                _dynamicModel.RemoveQuest(questId);
                _questsWarehouse.Unregister(questId);
                RemoveFromActiveQuests(questId);
            }
        }

        /// <summary>
        /// With fewer than 3 quests left in the group data, the result is the template count minus
        /// the remaining count: 60 template quests with 2 left gives 58. Otherwise each remaining
        /// quest's position in the template list is found, and the highest position minus the
        /// remaining count plus 1 is returned. Remaining quests at positions 10, 11 and 12 give 12
        /// - 3 + 1 = 10. If no remaining quest is found in the warehouse, the highest position
        /// stays 0, the result goes negative and the full template count is returned.
        /// </summary>
        public int GetCompletedQuestsAmount()
        {
            if (_questGroupWarehouse == null) return 0;
            QuestGroup group = _questGroupWarehouse.Find(QuestConstants.GAME_QUEST_GROUP);
            if (group == null || group.Template == null || group.Template.quests == null)
            {
                return 0;
            }

            if (group.Data.quests.Length < 3)
            {
                return group.Template.quests.Length - group.Data.quests.Length;
            }

            int indexWithMostProgress = 0;
            
            for (int i = 0; i < group.Data.quests.Length; i++)
            {
                Quest auxQuest = FindQuest(group.Data.quests[i]);

                if (auxQuest != null)
                {
                    int indexWithMostProgressAux = 0;
                    
                    // The position is the number of template entries before the match; a template
                    // id that is not listed yields the full template length.
                    for (int j = 0; j < group.Template.quests.Length; j++)
                    {
                        if (auxQuest.Template.id != group.Template.quests[j])
                        {
                            indexWithMostProgressAux++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (indexWithMostProgressAux > indexWithMostProgress)
                    {
                        indexWithMostProgress = indexWithMostProgressAux;
                    }
                }
            }
            
            if (indexWithMostProgress - group.Data.quests.Length + 1 < 0)
            {
                return group.Template.quests.Length;
            }

            return indexWithMostProgress - group.Data.quests.Length + 1;
        }

        /// <summary>
        /// Returns the group's template quest count, or 60 when the warehouse, the group or its
        /// template list is missing.
        /// </summary>
        public int GetTotalQuestsAmount()
        {
            if (_questGroupWarehouse == null) return 60;
            QuestGroup group = _questGroupWarehouse.Find(QuestConstants.GAME_QUEST_GROUP);
            if (group == null || group.Template == null || group.Template.quests == null)
            {
                return 60;
            }
            return group.Template.quests.Length;
        }

        /// <summary>
        /// Clears every slot holding the id, not only the first one.
        /// </summary>
        private void RemoveFromActiveQuests(string questId)
        {
            for (int i = 0; i < _marketModel.activeQuests.Length; i++)
            {
                if (_marketModel.activeQuests[i] != null && _marketModel.activeQuests[i].currentQuestId == questId)
                {
                    DortanorLog.Log("#Quests# Quest " + questId + " removed from active quests. Freeing slot " + i);
                    _marketModel.activeQuests[i] = null;
                }
            }
        }

        /// <summary>
        /// Only the first entries of the data's progress and visual_progress arrays receive values,
        /// and the progress is narrowed from double to float.
        /// </summary>
        private void LinkProgressFromLocalQuest(Quest quest)
        {
            if (quest != null && quest.Data != null)
            {
                var progressData = FindQuestProgress(quest.Id);
                if (progressData != null)
                {
                    quest.Data.progress[0] = (float) progressData.progress;
                    quest.Data.visual_progress[0] = progressData.visualProgress;
                }
                else
                {
                    Debug.LogError("#Quests# Unable to link progress to quest " + quest.Id + ". No quest progress data found.");
                }
            }
        }

        /// <summary>
        /// Records an addition of the gem amount with "QUEST" as its source and the given id.
        /// </summary>
        private void SendGemsAddedAnalytic(string questId, int gemsAmount)
        {
            ResourceEvent analyticEvent = new ResourceEvent(ResourceEvent.EType.Addition, "QUEST", questId, gemsAmount, "gems");
            _analytics.SendEvent(analyticEvent);
        }
    }
}
