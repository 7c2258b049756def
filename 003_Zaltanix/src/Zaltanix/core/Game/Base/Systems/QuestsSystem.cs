/*
 * Keeps the local player's quests in step with server data and judges quest goals against local
 * game state. After each successful server call announced on the global message bus, it rebuilds
 * quest and quest group objects from the dynamic and static models into their warehouses and then
 * resolves references. Completion checks compare a value read from buildings, characters, items,
 * progress, statistics, resources or arena rank with each goal's target, optionally relative to an
 * initial value. Claiming grants rewards locally, sends the claim with analytics on success, and
 * removes the quest everywhere.
 */
using System;
using System.Collections.Generic;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.quests;
using zaltanix.coreserver.controllers;
using zaltanix.corebase;
using zaltanix.core.model.character;
using zaltanix.buildings;
using zaltanix.corebase.user;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Frameworks.Statistics;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.coreserver.calls.receives;

using Zenject;

using UnityEngine;

namespace Zaltanix.Core.Game.Base.Systems
{
    public class QuestsSystem
    {
        [Inject]
        private IWarehouse<Arena> _arenasWarehouse;

        [Inject]
        private IWarehouse<Quest> _questsWarehouse;
        
        [Inject]
        private IWarehouse<QuestGroup> _questsGroupWarehouse;

        [Inject]
        private IWarehouse<Progress> _progressWarehouse;

        [Inject]
        private IWarehouse<Building> _buildingsWarehouse;
        
        [Inject]
        private IWarehouse<Character> _charactersWarehouse;
        
        [Inject]
        private IWarehouse<Item> _itemsWarehouse;

        [Inject]
        private ServerTimeController _serverTimeController;

        [Inject]
        private UserController _userController;

        [Inject] 
        private StatisticsSystem _statisticsSystem;
        
        [Inject]
        private CallFactory _callFactory;

        [Inject] 
        private Quest.Factory _questFactory;
        
        [Inject]
        private QuestGroup.Factory _questGroupFactory;
        
        /// <summary>
        /// Bound by the "localplayer" id, so every quest read, rebuilt or removed here belongs to
        /// the local player's model.
        /// </summary>
        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;

        [Inject]
        private IGameStaticModel _gameStaticModel;

        /// <summary>
        /// Its DISABLE_REBUILD_WAREHOUSES_IN_QUESTS flag lets OnCallSuccess skip rebuilding the
        /// warehouses.
        /// </summary>
        [Inject]
        private GameSettings _gameSettings;

        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;

        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        /// <summary>
        /// Marked [Inject], so Zenject calls it after the fields are injected. From then on, every
        /// OnCallBaseOk published on the global bus runs OnCallSuccess.
        /// </summary>
        [Inject]
        public void Initialize()
        {
            _messageBus.Subscribe<OnCallBaseOk>(OnCallSuccess);
        }

        public void Claim(QuestGroup group, Quest quest, Action<CallQuestsClaim> onOk, Action<CallQuestsClaim> onFail)
        {
            // Local state changes before the server answers: the quest is marked claimed and each
            // reward is added to the user's resources at once, whatever the call's outcome. The
            // failure handler only forwards the call to onFail.
            quest.IsClaimed = true;
            for (int index = 0; index < quest.RewardsCount; index++)
            {
                _userController.AddResourceAmount(quest.GetResourceRewardId(index), quest.GetResourceRewardAmount(index));
            }
            
            CallQuestsClaim callClaimAll = _callFactory.Create<CallQuestsClaim>();
            callClaimAll.QuestGroup = group.Id;
            callClaimAll.QuestId = quest.Id;
            // Both handlers cast the finished call back to CallQuestsClaim, and onOk or onFail may
            // be null.
            callClaimAll.Call
            (
                call => 
                {
                    // The design event carries no segments and the milestones Quests and Claimed,
                    // keyed by the quest's template id. One resource event per reward follows,
                    // recording the same amounts granted above.
                    var dictSegments = new Dictionary<string, string>();

                    var milestones = new string[] { "Quests", "Claimed" };

                    var designEvent = new DesignEvent(quest.Template.id, dictSegments, milestones);
                    _analyticsProvider.SendEvent(designEvent);

                    for (int index = 0; index < quest.RewardsCount; index++)
                    {
                        var resourceId = quest.GetResourceRewardId(index);
                        var addAmount = quest.GetResourceRewardAmount(index);
                        
                        var resourceEvent = new ResourceEvent(ResourceEvent.EType.Addition,
                            "Quest", quest.Template.id, addAmount, resourceId);
                        _analyticsProvider.SendEvent(resourceEvent);
                    }
                    
                    if (onOk != null)
                    {
                        onOk.Invoke((CallQuestsClaim)call);
                    }
                },
                call => 
                {
                    if (onFail != null)
                    {
                        onFail.Invoke((CallQuestsClaim)call);
                    }
                }
            );
            
            // Runs right after the call is sent, not inside its handlers, so the quest leaves its
            // group, the warehouse and the dynamic model even if the claim later fails. The
            // analytics closure still holds the quest object and can read it after removal.
            DeleteClaimedQuest(group, quest);
        }

        /// <summary>
        /// Sends a refresh call and passes the finished call to whichever of onOk or onFail
        /// applies; either may be null.
        /// </summary>
        public void Refresh(Action<CallQuestsRefresh> onOk, Action<CallQuestsRefresh> onFail)
        {
            CallQuestsRefresh callRefresh = _callFactory.Create<CallQuestsRefresh>();
            callRefresh.Call
            (
                call => 
                {
                    if (onOk != null)
                    {
                        onOk.Invoke((CallQuestsRefresh)call);
                    }
                },
                call => 
                {
                    if (onFail != null)
                    {
                        onFail.Invoke((CallQuestsRefresh)call);
                    }
                }
            );
        }
        
        /// <summary>
        /// All three removals belong together. If the quest stayed listed in the dynamic model's
        /// Quests, the next AddNewQuestsToWarehouses would find no warehouse entry and would create
        /// and register it again.
        /// </summary>
        protected void DeleteClaimedQuest(QuestGroup group, Quest quest)
        {
            group.Quests.Remove(quest.Id);
            _questsWarehouse.Unregister(quest.Id);
            _gameDynamicModel.RemoveQuest(quest.Id);
        }

        /// <summary>
        /// Runs on every successful server call. InitSubscriptions is called on each listed quest's
        /// dynamic model, not only new ones, before the warehouses are rebuilt, unless the setting
        /// turns the rebuild off.
        /// </summary>
        protected void OnCallSuccess(IMessageBusEvent eventData)
        {
            foreach(string questId in _gameDynamicModel.Quests)
            {
                _gameDynamicModel.GetQuest(questId).InitSubscriptions(_messageBus);
            }

            if(!_gameSettings.DISABLE_REBUILD_WAREHOUSES_IN_QUESTS)
            {
                AddNewQuestsToWarehouses();
            }
        }

        private void CheckRxSubscriptions()
        {
        }

        /// <summary>
        /// Quests are consolidated before groups, and references are resolved only after both
        /// loops, so resolution sees everything registered in this pass. Existing entries are kept
        /// as they are, so only quests and groups new to the dynamic model get created.
        /// </summary>
        private void AddNewQuestsToWarehouses()
        {
            foreach(string questId in _gameDynamicModel.Quests)
            {
                ConsolidateQuestInWarehouses(questId);
            }

            foreach(string questGroupId in _gameDynamicModel.QuestsGroups)
            {
                ConsolidateQuestGroupInWarehouses(questGroupId);
            }
            
            _questsWarehouse.ResolveAllReferences();
            _questsGroupWarehouse.ResolveAllReferences();
        }

        /// <summary>
        /// Returns the warehouse's existing Quest found by the dynamic data's id. Otherwise it
        /// builds one from the template and that data and registers it under id. An existing Quest
        /// is not updated from newer data. A missing dynamic entry or template logs an error and
        /// returns null without registering anything.
        /// </summary>
        public Quest ConsolidateQuestInWarehouses(string id)
        {
            QuestDynamicModel questData = _gameDynamicModel.GetQuest(id);
            if (questData == null)
            {
                Debug.LogError("No quest data found in game dynamic model with id " + id + " and user id " + _gameStaticModel.LocalUserId);
                return null;
            }

            QuestStaticModel templateData = _gameStaticModel.GetQuest(questData.template_id);
            if (templateData == null)
            {
                Debug.LogError("No template with id " + questData.template_id + " found for quest " + id + " and user id " + _gameStaticModel.LocalUserId);
                return null;
            }

            Quest quest = _questsWarehouse.Find(questData.id);
            if(quest == null)
            {
                quest = _questFactory.Create(templateData, questData);
                _questsWarehouse.Register(id, quest);
            }
            
            return quest;
        }

        /// <summary>
        /// Follows the same pattern as ConsolidateQuestInWarehouses, with quest group data,
        /// templates, factory and warehouse.
        /// </summary>
        public QuestGroup ConsolidateQuestGroupInWarehouses(string id)
        {
            QuestGroupDynamicModel questGroupData = _gameDynamicModel.GetQuestGroup(id);
            if (questGroupData == null)
            {
                Debug.LogError("No quest group data found in game dynamic model with id " + id + " and user id " + _gameStaticModel.LocalUserId);
                return null;
            }

            QuestGroupStaticModel templateData = _gameStaticModel.GetQuestGroup(questGroupData.template_id);
            if (templateData == null)
            {
                Debug.LogError("No template with id " + questGroupData.template_id + " found for quest group " + id + " and user id " + _gameStaticModel.LocalUserId);
                return null;
            }

            QuestGroup questGroup = _questsGroupWarehouse.Find(questGroupData.id);
            if(questGroup == null)
            {
                questGroup = _questGroupFactory.Create(templateData, questGroupData);
                _questsGroupWarehouse.Register(id, questGroup);
            }
            
            return questGroup;
        }

        /// <summary>
        /// Server quests rely only on their IsCompleted flag. For other quests every goal must
        /// pass, so a quest with an empty GoalCheck counts as complete. LOCAL goals measure
        /// progress from the stored initial value; any other context passes 0, so the goal compares
        /// the absolute value.
        /// </summary>
        public bool CheckQuestCompletion(Quest quest)
        {
            if(quest.GetIsServerQuest())
            {
                return quest.IsCompleted;
            }

            for(int i = 0; i < quest.GoalCheck.Length; ++i)
            {          
                int initialValue = quest.GetContext(i) == Quest.EContext.LOCAL ? quest.GetInitialValue(i) : 0;
                
                if(!CheckGoal(quest.GetCheckType(i), quest.GetParameter(i), initialValue, quest.GetTargetValue(i)))
                {
                    return false;
                }
            }        

            return true;
        }    

        /// <summary>
        /// Quests already flagged IsCompleted are skipped, and the first remaining quest that fails
        /// its goals makes the group fail. An empty group passes.
        /// </summary>
        public bool CheckQuestsCompletion(QuestGroup questGroup)
        {
            foreach(KeyValuePair<string, Quest> kvpQuests in questGroup.Quests)
            {
                if(!IsQuestCompleted(kvpQuests.Value))
                {
                    if(!CheckQuestCompletion(kvpQuests.Value))
                    {
                        return false;
                    }
                }
            }
            return true;
        }    

        /// <summary>
        /// Only groups available at the current server time are checked, so an expired or future
        /// group never makes this false. With no available groups the result is true.
        /// </summary>
        public bool CheckQuestsCompletion()
        {
            foreach(QuestGroup group in _questsGroupWarehouse)
            {
                if(IsGroupAvailable(group))
                {
                    if(!CheckQuestsCompletion(group))
                    {
                        return false;
                    }
                }
            }
            return true;
        }    

        public bool IsGroupAvailable(QuestGroup group)
        {
            int serverTimestamp = _serverTimeController.GetServerTimestamp();

            // Both bounds are inclusive: with StartTime 100 and EndTime 200, timestamps 100
            // through 200 count as available, while 99 and 201 do not.
            if (serverTimestamp < group.StartTime)
                return false;

            return !(serverTimestamp > group.EndTime);
        }    

        public bool IsQuestAvailable(QuestGroup group, Quest quest)
        {
            if(!IsGroupAvailable(group))
            {
                return false;
            }

            // A quest also needs its own StartTime reached and must not be claimed. Claim sets
            // IsClaimed before the server answers.
            return _serverTimeController.GetServerTimestamp() >= quest.StartTime && !quest.IsClaimed;
        }

        public bool IsQuestCompleted(Quest quest)
        {
            return quest.IsCompleted;
        }

        /// <summary>
        /// Reports the value a goal measures, using the same readings as the Check methods behind
        /// CheckGoal. Building and character goals take the highest Level + 1 among matching
        /// instances, or 0 when none match. Item goals count matching items. CHECK_QUEST_COMPLETED,
        /// "none" and unknown types give 0.
        /// </summary>
        public int GetCurrentProgress(string checkType, Quest.EContext context, string parameter, int initialValue)
        {
            int value = 0;

            switch(checkType)
            {
                case "none":
                    value = 0;
                    break;
                case "CHECK_BUILDING_LEVEL":
                    foreach (var building in _buildingsWarehouse)
                    {
                        if (building.Template.id == parameter && building.Level + 1 > value)
                        {
                            value = building.Level + 1;
                        }
                    }              
                    break;
                case "CHECK_CHARACTER_LEVEL":
                    foreach (var character in _charactersWarehouse)
                    {
                        if (character.Template.id == parameter && character.Level + 1 > value)
                        {
                            value = character.Level + 1;
                        }
                    }                  
                    break;
                case "CHECK_ITEM_QUANTITY":
                    foreach (var item in _itemsWarehouse)
                    {
                        if (item.TemplateId == parameter)
                        {
                            value += 1;
                        }
                    }
                    break;
                case "CHECK_PROGRESS_AMOUNT":
                    // The progress entry is looked up with the parameter as its id, and its
                    // currentLevel is the value.
                    value = _progressWarehouse.Find(parameter).Data.currentLevel;
                    break;
                case "CHECK_STATISTIC":
                    value = _statisticsSystem.GetProgressValue(parameter);
                    break;
                case "CHECK_RESOURCE_AMOUNT":
                    value = _userController.GetResourceAmount(parameter);
                    break;
                case "CHECK_RESOURCE_COLLECTION_AMOUNT":
                    value = _progressWarehouse.Find(parameter + "_COLLECTED").Data.currentLevel;
                    break;
                // The value is the index, in the static model's arena order, of the last arena
                // whose range holds the Elo, with MinElo inclusive and MaxElo exclusive. With
                // ranges 0-1000 and 1000-2000 and an Elo of 1500, the value is 1. When no arena
                // matches it stays 0, the same as the first arena.
                case "CHECK_ARENA_LEVEL":
                    int elo = _userController.GetElo();
                    int index = 0;
                    foreach (var arenaId in _gameStaticModel.Arenas)
                    {
                        var arena = _arenasWarehouse.Find(arenaId);
                        if (arena.MinElo <= elo && arena.MaxElo > elo)
                        {
                            value = index;
                        }

                        index++;
                    }

                    break;
            }

            // Only LOCAL progress is made relative: an initial value of 3 and a current value of 7
            // report 4. Other contexts report the raw value and ignore initialValue.
            if(context == Quest.EContext.LOCAL)
            {
                value -= initialValue;
            }

            return value;
        }
        
        private bool CheckGoal(string checkType, string parameter, int initialValue, int targetValue)
        {
            bool isGoalReached = false;

            // Unknown check types and "none" never pass. CHECK_QUEST_COMPLETED ignores the initial
            // and target values and reads the named quest's IsCompleted.
            switch(checkType)
            {
                case "none":
                    isGoalReached = false;
                    break;
                case "CHECK_BUILDING_LEVEL":
                    isGoalReached = CheckBuildingLevel(parameter, initialValue, targetValue);
                    break;
                case "CHECK_CHARACTER_LEVEL":
                    isGoalReached = CheckCharacterLevel(parameter, initialValue, targetValue);
                    break;
                case "CHECK_ITEM_QUANTITY":
                    isGoalReached = CheckItemQuantity(parameter, initialValue, targetValue);
                    break;
                case "CHECK_PROGRESS_AMOUNT":
                    isGoalReached = CheckProgress(parameter, initialValue, targetValue);
                    break;
                case "CHECK_QUEST_COMPLETED":
                    isGoalReached = CheckQuest(parameter);
                    break;
                case "CHECK_RESOURCE_AMOUNT":
                    isGoalReached = CheckResource(parameter, initialValue, targetValue);
                    break;
                case "CHECK_RESOURCE_COLLECTION_AMOUNT":
                    isGoalReached = CheckResourceCollection(parameter, initialValue, targetValue);
                    break;
                case "CHECK_STATISTIC":
                    isGoalReached = CheckStatistic(parameter, initialValue, targetValue);
                    break;
                case "CHECK_ARENA_LEVEL":
                    isGoalReached = CheckArenaLevel(initialValue, targetValue);
                    break;
            }

            return isGoalReached;
        }

        /// <summary>
        /// Uses the same arena-index rule as CHECK_ARENA_LEVEL in GetCurrentProgress, so the target
        /// is compared against an arena index.
        /// </summary>
        private bool CheckArenaLevel(int initialValue, int targetValue)
        {
            int value = 0;
            int index = 0;
            int elo = _userController.GetElo();
            
            foreach (var arenaId in _gameStaticModel.Arenas)
            {
                var arena = _arenasWarehouse.Find(arenaId);
                if (arena.MinElo <= elo && arena.MaxElo > elo)
                {
                    value = index;
                }

                index++;
            }

            return CheckValue(initialValue, value, targetValue);
        }

        private bool CheckResource(string parameter, int initialValue, int targetValue)
        {
            int value = _userController.GetResourceAmount(parameter);
            return CheckValue(initialValue, value, targetValue);
        }      

        private bool CheckResourceCollection(string parameter, int initialValue, int targetValue)
        {
            // Collection totals are read from the progress entry whose id is the parameter with
            // "_COLLECTED" appended.
            int value = _progressWarehouse.Find(parameter + "_COLLECTED").Data.currentLevel;
            return CheckValue(initialValue, value, targetValue);
        } 

        private bool CheckProgress(string parameter, int initialValue, int targetValue)
        {
            int value = _progressWarehouse.Find(parameter).Data.currentLevel;
            return CheckValue(initialValue, value, targetValue);
        }    

        private bool CheckQuest(string parameter)
        {
            // The parameter is used as the quest's warehouse id.
            return _questsWarehouse.Find(parameter).IsCompleted;
        }

        private bool CheckBuildingLevel(string parameter, int initialValue, int targetValue)
        {
            int value = 0;
            foreach (var building in _buildingsWarehouse)
            {
                if (building.Template.id == parameter && building.Level + 1 > value)
                {
                    value = building.Level + 1;
                }
            }
            return CheckValue(initialValue, value, targetValue);
        }

        private bool CheckCharacterLevel(string parameter, int initialValue, int targetValue)
        {
            int value = 0;
            foreach (var character in _charactersWarehouse)
            {
                if (character.Template.id == parameter && character.Level + 1 > value)
                {
                    value = character.Level + 1;
                }
            }
            return CheckValue(initialValue, value, targetValue);
        }

        /// <summary>
        /// The value is the number of items in the warehouse whose TemplateId equals the parameter.
        /// </summary>
        private bool CheckItemQuantity(string parameter, int initialValue, int targetValue)
        {
            int value = 0;
            foreach (var item in _itemsWarehouse)
            {
                if (item.TemplateId == parameter)
                {
                    value += 1;
                }
            }
            return CheckValue(initialValue, value, targetValue);
        }

        private bool CheckStatistic(string parameter, int initialValue, int targetValue)
        {
            var value = _statisticsSystem.GetProgressValue(parameter);
            return CheckValue(initialValue, value, targetValue);
        }

        /// <summary>
        /// Progress is measured from the initial value, matching GetCurrentProgress: e.g.
        /// initial 3, current 7, target 4 passes.
        /// </summary>
        private bool CheckValue(int initialValue, int currentValue, int targetValue)
        {
            // For goals whose context is not LOCAL, CheckQuestCompletion passes 0 here, so the
            // check becomes current >= target: a current value of 5 with target 5 passes, and 4
            // does not.
            return currentValue - initialValue >= targetValue;
        }
    }
}
