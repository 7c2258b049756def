/*
 * Runs the player's building actions on the client and mirrors them to the server. Init must run
 * first: it loads every template, the saved buildings and the resource table into
 * BuildingsController. Each action then refreshes the controller's clock and resource copy
 * (Update) and runs the operation locally. It reads lastOperation for the error code, resource
 * amounts and xp, and applies costs or refunds to UserController. It then sends the matching
 * server call, whose success callback re-checks _gameDynamicModel and whose failure callback logs
 * an ErrorEvent. Callers get the local error code at once, before the server answers.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Kernel;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.core.model.character;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.buildingservice;
using zaltanix.buildings.records;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Utils;

namespace zaltanix.buildings
{
	public class BuildingSystem
	{
		[Inject]
		protected BuildingsController _buildingsController;

		[Inject]
		protected IWarehouse<Building> _buildingWarehouse;

		[Inject]
		protected IWarehouse<Character> _charactersWarehouse;

		[Inject]
		protected IGameStaticModel _gameStaticModel;

		/// <summary>
		/// The "localplayer" id selects which IGameDynamicModel binding Zenject injects here.
		/// </summary>
		[Inject(Id = "localplayer")]
		protected IGameDynamicModel _gameDynamicModel;

		[Inject]
		protected DiContainer _zenject;

		[Inject]
		protected IMessageBusGlobalSubscriber _messageBus;

		[Inject]
		protected IAnalyticsProvider _analyticsProvider;

		[Inject]
		protected UserController _userController;

		[Inject]
		protected ServerTimeController _serverTime;

		[Inject]
		protected GameSettings _gameSettings;

		private Character _user;

		protected Character user
		{
			get{
				// Lazily resolves the main character from the warehouse and caches it. While Find
				// yields null, the lookup repeats on every access.
				if(_user == null)
				{
					_user = _charactersWarehouse.Find(_gameDynamicModel.GetMainCharacter().id);
				}
				return _user;
			}
		}

		/// <summary>
		/// Building instances known to this system; Init rebuilds the list from save data and
		/// AddBuilding appends newly created ones.
		/// </summary>
		public List<Building> buildings = new List<Building>();

		public void Init()
		{
			// Order matters: templates are registered before SetData hands over the saved
			// buildings, and resources are initialised last.
			_buildingsController.Clear();
			{
				foreach(String buildingTemplate in _gameStaticModel.Buildings)
				{
					BuildingStaticModel building = _gameStaticModel.GetBuilding(buildingTemplate);
					_buildingsController.buildings_templates.@set(buildingTemplate, building);
				}
			}
			{

				//Load save data from game dynamic model
				object[] saveData = _gameDynamicModel.GetBuildingsArray();
				// The controller takes a haxe.root.Array wrapper rather than the raw object[].
				haxe.root.Array dataArray = new haxe.root.Array(saveData);
				_buildingsController.SetData(dataArray);

				//Initialize buildings
				this.buildings.Clear();
				// Casting object[] to BuildingDynamicModel[] succeeds only if the runtime array
				// really is BuildingDynamicModel[], otherwise it throws InvalidCastException. Each
				// saved id must already be registered in the warehouse, since whatever Find
				// returns is added unchecked.
				foreach(BuildingDynamicModel data in (BuildingDynamicModel[])(object)saveData)
				{
					Building building = _buildingWarehouse.Find(data.id);
					this.buildings.Add(building);
				}

				//Initialize resources
				object[] resourceArray = _gameStaticModel.GetResourcesArray();
				haxe.root.Array resources = new haxe.root.Array(resourceArray);
				_buildingsController.resources.InitWithArray(resources);
			}
		}

		public int GetMaxCapacity(string resourceName)
		{
			// Capacity never drops below the resource's configured minimum: a computed 500 with
			// min_warehouse_capacity 1000 gives 1000.
			return Mathf.Max(_buildingsController.CalculateMaxCapacity(resourceName), 
				_gameStaticModel.GetResource(resourceName).min_warehouse_capacity);
		}

		//UI calls - Create
		public int Create(String id, String templateId, bool spendResources = true)
		{
			// Refreshing time and resources first lets the controller judge the operation against
			// the current server time and the user's real amounts.
			Update();

			//Execute operation on controller
			bool success = _buildingsController.Create(id, templateId, (object)spendResources);
			// lastOperation is overwritten by the next controller operation, so it is captured
			// right away and also closed over by the callbacks below.
			BuildingOperationRecord record = _buildingsController.lastOperation;
			if(!success)
			{
				return record.errorCode;
			}
			// With spendResources false, the controller still receives the flag, but the user's
			// resources are left untouched here.
			if(spendResources)
			{
				ApplyResourceCosts(record);
			}
			AddBuilding(id);

			//Send to server
			if(id == _buildingsController.main_building_id)
			{
				// The main building's id equals main_building_id (see GetNewBuildingId), so its
				// creation call sends only the time, not Id or StaticId.
				CallCreateMainBuilding callCreateMainBuilding = _zenject.Resolve<CallCreateMainBuilding>();
				callCreateMainBuilding.Time = _buildingsController.time;
				callCreateMainBuilding.Call((CallBase a) => {
					// Server accepted; confirm the local model holds a fresh level-0 building of
					// this template before tracking, otherwise report a sync error and skip
					// tracking.
					success = ValidateCreate(id, templateId);
					if(!success)
					{
						SendSyncErrorEvent();
						return;
					}

					//Track
					TrackBuildEvents("Build", record, id);
				}, (CallBase callObject) => {
					_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_CREATE_FAILED", ErrorEvent.ESeverity.Error, 
						"Failed to create building of type " + templateId + " with error code " + callObject.errorCode));
					SendSyncErrorEvent();
				});
			}
			else
			{
				CallCreate callCreate = _zenject.Resolve<CallCreate>();
				callCreate.StaticId = templateId;
				callCreate.Id = id;
				callCreate.Time = _buildingsController.time;
				callCreate.Call((CallBase a) => {
					success = ValidateCreate(id, templateId);
					if(!success)
					{
						SendSyncErrorEvent();
						return;
					}

					//Track
					TrackBuildEvents("Build", record, id);
				}, (CallBase callObject) => {
					_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_CREATE_FAILED", ErrorEvent.ESeverity.Error, 
						"Failed to create building of type " + templateId + " with error code " + callObject.errorCode));
					SendSyncErrorEvent();
				});
			}

			return record.errorCode;
		}

		 protected bool ValidateCreate(string id, string templateId)
        {
            BuildingDynamicModel building = _gameDynamicModel.GetBuilding(id);
			if(!CommonValidateCallCreate(building, templateId))
			{
				return false; 
			}
            return true;
        }

		 /// <summary>
		 /// A just-created building must exist, be at level 0 and carry the requested template; a
		 /// building already at level 1 or of another template fails.
		 /// </summary>
		 protected bool CommonValidateCallCreate(BuildingDynamicModel building, string templateId)
        {
            if (building == null || building.level != 0 || building.templateId != templateId)
            {
                return false;
            }
            return true;
        }

		/// <summary>
		/// Same flow as Create, but it always uses CallCreateInstantly, even for the main building.
		/// XP is added immediately after the call is sent, without waiting for the server.
		/// </summary>
		public int CreateInstantly(String id, String templateId, bool spendResources = true)
		{
			Update();

			//Execute operation on controller
			bool success = _buildingsController.CreateInstantly(id, templateId, (object)spendResources);
			BuildingOperationRecord record = _buildingsController.lastOperation;
			if(!success)
			{
				return record.errorCode;
			}
			if(spendResources)
			{
				ApplyResourceCosts(record);
			}
			AddBuilding(id);

			//Send event
			CallCreateInstantly callCreateInstantly = _zenject.Resolve<CallCreateInstantly>();
			callCreateInstantly.StaticId = templateId;
			callCreateInstantly.Id = id;
			callCreateInstantly.Time = _buildingsController.time;
			callCreateInstantly.Call((CallBase a) => {
				success = ValidateCreateInstantly(id, templateId);
				if(!success)
				{
					SendSyncErrorEvent();
					return;
				}

				//Track
				TrackBuildEvents("Build", record, id);
			}, (CallBase callObject) => {
				_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_CREATE_INSTANTLY_FAILED", ErrorEvent.ESeverity.Error, 
					"Failed to create building of type " + templateId + " using premium with error code " + callObject.errorCode));
				SendSyncErrorEvent();
			});

			//Apply xp reward
			user.ExperiencePoints += record.xp;

			//Return
			return record.errorCode;
		}

		protected bool ValidateCreateInstantly(string id, string templateId)
        {
            BuildingDynamicModel building = _gameDynamicModel.GetBuilding(id);
			if(!CommonValidateCallCreate(building,templateId))
			{
				return false; 
			}
            // An instant creation must leave no construction pending, so a non-zero bIsBuilding
            // fails validation.
            if (building.bIsBuilding != 0)
            {
                return false;
            }
            return true;
        }

		//UI calls - Build
		public int Build(String id, int level, bool spendResources = true)
		{
			// level is the current level; the controller and validation both work with the target.
			// From level 2, the controller is asked for level 3, and ValidateBuild later expects
			// level 3.
			int newLevel = level + 1;
			Update();

			//Execute operation on controller
			bool success = _buildingsController.Build(id, newLevel, (object)spendResources);
			BuildingOperationRecord record = _buildingsController.lastOperation;
			if(!success)
			{
				return record.errorCode;
			}
			if(spendResources)
			{
				ApplyResourceCosts(record);
			}

			//Send to server
			CallLevelUp callLevelUp = _zenject.Resolve<CallLevelUp>();
			callLevelUp.Id = id;
			callLevelUp.Time = _buildingsController.time;
			callLevelUp.Call((CallBase a) => {
				success = ValidateBuild(id, newLevel);
				if(!success)
				{
					SendSyncErrorEvent();
					return;
				}

				//Track
				TrackBuildEvents("Build", record, id);
			}, (CallBase callObject) => {
                // Template id comes from the controller's copy of the building data for the error
                // message.
                BuildingDynamicModel building = _buildingsController.GetData(id);
				_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_CREATE_FAILED", ErrorEvent.ESeverity.Error, 
					"Failed to upgrade building " + id + "(" + building.templateId + ") to level " + level + " with error code " + callObject.errorCode));
				SendSyncErrorEvent();
			});

			return record.errorCode;
		}

		 protected bool ValidateBuild(string id, int newLevel)
        {
            BuildingDynamicModel building = _gameDynamicModel.GetBuilding(id);
            // A timed upgrade records the target level up front with construction still running,
            // so the building must be at newLevel with bIsBuilding non-zero.
            if (building == null || building.level != newLevel || building.bIsBuilding == 0)
            {
                return false;
            }
            return true;
        }

		/// <summary>
		/// Like Build, but validation expects construction already finished, and the xp reward is
		/// applied locally right away.
		/// </summary>
		public int BuildInstantly(String id, int level, bool spendResources = true)
		{
			int newLevel = level + 1;
			Update();

			//Execute operation on controller
			bool success = _buildingsController.BuildInstantly(id, newLevel, (object)spendResources);
			BuildingOperationRecord record = _buildingsController.lastOperation;
			if(!success)
			{
				return record.errorCode;
			}
			if(spendResources)
			{
				ApplyResourceCosts(record);
			}

			//Send to server
			CallLevelUpInstantly callLevelUpInstantly = _zenject.Resolve<CallLevelUpInstantly>();
			callLevelUpInstantly.Id = id;
			callLevelUpInstantly.Time = _buildingsController.time;
			callLevelUpInstantly.Call((CallBase a) => {
				success = ValidateBuildInstantly(id, newLevel);
				if(!success)
				{
					SendSyncErrorEvent();
					return;
				}

				//Track
				TrackBuildEvents("Build", record, id);
			}, (CallBase callObject) => {
                BuildingDynamicModel building = _buildingsController.GetData(id);
				_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_BUILD_INSTANTLY_FAILED", ErrorEvent.ESeverity.Error, 
					"Failed to upgrade building " + id + "(" + building.templateId + ") to level " + level + " using premium with error code " + callObject.errorCode));
				SendSyncErrorEvent();
			});

			//Apply xp reward
			user.ExperiencePoints += record.xp;

			//Return
			return record.errorCode;
		}

		 protected bool ValidateBuildInstantly(string id, int newLevel)
        {
            BuildingDynamicModel building = _gameDynamicModel.GetBuilding(id);
            if (building == null || building.level != newLevel || building.bIsBuilding != 0)
            {
                return false;
            }
            return true;
        }

		public int CancelBuild(String id)
		{
			// Read before the controller cancels, so the pre-cancel level is known; the id must
			// exist in the dynamic model or building.level throws. From level 3, oldLevel is 2;
			// from level 0, oldLevel is -1.
			BuildingDynamicModel building = _gameDynamicModel.GetBuilding(id);
			int oldLevel = building.level - 1;
			Update();

			//Execute operation on controller
			bool success = _buildingsController.CancelBuild(id);
			BuildingOperationRecord record = _buildingsController.lastOperation;
			if(!success)
			{
				return record.errorCode;
			}
			// Cancelling refunds the recorded amounts through ApplyResourceRewards, which caps
			// each at storage capacity.
			ApplyResourceRewards(record);

			//Send to server
			CallCancelLevelUp callCancelLevelUp = _zenject.Resolve<CallCancelLevelUp>();
			callCancelLevelUp.Id = id;
			callCancelLevelUp.Time = _buildingsController.time;
			callCancelLevelUp.Call((CallBase a) => {
                success = ValidateCancelBuild(id, oldLevel);
				if(!success)
				{
					SendSyncErrorEvent();
					return;
				}

				//Track
				TrackBuildingEvents(ResourceEvent.EType.Addition, "Cancel", building.templateId, record);
			}, (CallBase callObject) => {
				_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_CANCEL_FAILED", ErrorEvent.ESeverity.Error, 
					"Failed to cancel construction of building " + id + "(" + building.templateId + ") with error code " + callObject.errorCode));
				SendSyncErrorEvent();
			});

			return record.errorCode;
		}

		 protected bool ValidateCancelBuild(string id, int oldLevel)
        {
            BuildingDynamicModel building = _gameDynamicModel.GetBuilding(id);
            // oldLevel >= 0 means the building must still exist at that level with no construction
            // pending. oldLevel < 0 (a cancelled creation) means it must be gone: cancelling a
            // level-0 building is valid only if GetBuilding returns null.
            if ((building == null && oldLevel >= 0) || (building != null && oldLevel < 0) ||
                (building != null && building.level != oldLevel) ||
                (building != null && building.bIsBuilding != 0))
            {
                return false;
            }
            return true;
        }

		public int FinishBuild(String id, bool spendResources = true)
		{
			// The level is captured before finishing; a timed build already carries its target
			// level, so validation expects it unchanged.
			BuildingDynamicModel building = _gameDynamicModel.GetBuilding(id);
			int level = building.level;
			Update();

			//Execute operation on controller
			bool success = _buildingsController.FinishBuild(id);
			BuildingOperationRecord record = _buildingsController.lastOperation;
			if(!success)
			{
				return record.errorCode;
			}
			if(spendResources)
			{
				ApplyResourceCosts(record);
			}

			//Send to server
			CallFinishLevelUp callFinishLevelUp = _zenject.Resolve<CallFinishLevelUp>();
			callFinishLevelUp.Id = id;
			callFinishLevelUp.Time = _buildingsController.time;
			callFinishLevelUp.Call((CallBase a) => {
				// The success path only validates; unlike the other build actions, no resource
				// events are tracked here.
				success = ValidateFinishBuild(id, level);
				if(!success)
				{
					SendSyncErrorEvent();
					return;
				}
			}, (CallBase callObject) => {
				_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_FINISH_FAILED", ErrorEvent.ESeverity.Error, 
					"Failed to finish construction of building " + id + "(" + building.templateId + ") with error code " + callObject.errorCode));
				SendSyncErrorEvent();
			});

			//Apply xp reward
			user.ExperiencePoints += record.xp;

			return record.errorCode;
		}

		 protected bool ValidateFinishBuild(string id, int level)
        {
            BuildingDynamicModel building = _gameDynamicModel.GetBuilding(id);
            if (building == null || building.level != level || building.bIsBuilding != 0)
            {
                return false;
            }
            return true;
        }

		public int FinishBuildInstantly(String id, bool spendResources = true)
		{
			BuildingDynamicModel building = _gameDynamicModel.GetBuilding(id);
			int level = building.level;
			Update();

			//Execute operation on controller
			bool success = _buildingsController.FinishBuildInstantly(id, (object)spendResources);
			BuildingOperationRecord record = _buildingsController.lastOperation;
			if(!success)
			{
				return record.errorCode;
			}
			if(spendResources)
			{
				ApplyResourceCosts(record);
			}

			//Send to server
			CallFinishLevelUpInstantly callFinishLevelUpInstantly = _zenject.Resolve<CallFinishLevelUpInstantly>();
			callFinishLevelUpInstantly.Id = id;
			callFinishLevelUpInstantly.Time = _buildingsController.time;
			callFinishLevelUpInstantly.Call((CallBase a) => {
				success = ValidateFinishBuildInstantly(id, level);
				if(!success)
				{
					SendSyncErrorEvent();
					return;
				}

				//Track
				TrackBuildEvents("Build", record, id);
			}, (CallBase callObject) => {
				_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_FINISH_INSTANTLY_FAILED", ErrorEvent.ESeverity.Error, 
					"Failed to finish building " + id + "(" + building.templateId + ") using premium with error code " + callObject.errorCode));
				SendSyncErrorEvent();
			});

			//Apply xp reward
			user.ExperiencePoints += record.xp;

			return record.errorCode;
		}

		protected bool ValidateFinishBuildInstantly(string id, int level)
        {
            // Same check as a normal finish: level unchanged and construction cleared.
            return ValidateFinishBuild(id, level);
        }

		//UI calls - Produce & Collect
		public int ProduceAndCollectResources(String id)
		{
			// No controller operation runs before CallProduce is sent; local production and
			// collection happen in CollectResources. The server therefore receives the produce
			// call before the collect call. The return value is the collected amount, not an error
			// code.
			Update();
			BuildingDynamicModel dynamicModel = _gameDynamicModel.GetBuilding(id);

			//Send to server
			CallProduce callProduce = _zenject.Resolve<CallProduce>();
			callProduce.Id = id;
			callProduce.Time = _buildingsController.time;
			BuildingOperationRecord record = _buildingsController.lastOperation;
			callProduce.Call((CallBase a) => {
				
				//Nothing more needed here, track when Collect call was made

			}, (CallBase callObject) => {
				_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_PRODUCE_FAILED", ErrorEvent.ESeverity.Error, 
					"Failed to produce resources from building " + id + "(" + dynamicModel.templateId + ") with error code " + callObject.errorCode));
				SendSyncErrorEvent();
			});

			//Perform collect
			return CollectResources(id);
		}

		public virtual int CollectResources(String id)
		{
			Update();
			BuildingDynamicModel dynamicModel = _gameDynamicModel.GetBuilding(id);
			BuildingStaticModel staticModel = _gameStaticModel.GetBuilding(dynamicModel.templateId);

			//Execute operation on controller
			if(staticModel.produce_when_full)
			{
				// Templates with produce_when_full use ProduceResources, the rest
				// ProduceCombinedResources; either way production is brought up to date before
				// CollectResources reads it.
				_buildingsController.ProduceResources(id);
			}
			else
			{
				_buildingsController.ProduceCombinedResources(id);
			}
			int totalCollected = _buildingsController.CollectResources(id);
			BuildingOperationRecord record = _buildingsController.lastOperation;

			//Send to server
			CallCollect callCollect = _zenject.Resolve<CallCollect>();
			// Collect has no validation step: the success callback only tracks, labelled by
			// template id rather than by display name.
			callCollect.Id = id;
			callCollect.Time = _buildingsController.time;
			callCollect.Call((CallBase a) => {
				//Track
				TrackBuildingEvents(ResourceEvent.EType.Addition, "Collect", staticModel.id, record);
			}, (CallBase callObject) => {
				_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_COLLECT_FAILED", ErrorEvent.ESeverity.Error, 
					"Failed to collect resources from building " + id + "(" + dynamicModel.templateId + ") with error code " + callObject.errorCode));
				SendSyncErrorEvent();
			});

			return totalCollected;
		}

		public bool CheckBuildCompletion(String id)
		{
			// No Update first, so the controller judges completion against the last time it was
			// given.
			return _buildingsController.CheckBuildCompletion(id);
		}

		public int CalculateBuildRemainingTime(String id, int level)
		{
			// Only the clock matters for a remaining-time query, so resources are not refreshed.
			UpdateTime();
			return _buildingsController.CalculateBuildRemainingTime(id, level);
		}

		public int CalculateRemainingBoostTime(String id)
		{
			UpdateTime();
			return _buildingsController.CalculateRemainingBoostTime(id);
		}

		public int BoostProduction(String id)
		{
			Update();

			//Execute operation on controller
			bool success = _buildingsController.BoostProduction(id);
			BuildingOperationRecord record = _buildingsController.lastOperation;
			if(!success)
			{
				return record.errorCode;
			}
			// Boosting always deducts its cost; there is no spendResources option.
			ApplyResourceCosts(record);

			//Send to server
			CallBoost callBoost = _zenject.Resolve<CallBoost>();
			callBoost.Id = id;
			BuildingDynamicModel dynamicModel = _gameDynamicModel.GetBuilding(id);
			BuildingStaticModel staticModel = _gameStaticModel.GetBuilding(dynamicModel.templateId);
			callBoost.Time = _buildingsController.time;
			callBoost.Call((CallBase a) => {
				// A successful boost must leave bIsBoosted non-zero on the building.
				success = ValidateBoostProduction(id); 
				if(!success)
				{
					SendSyncErrorEvent();
					return;
				}

				//Track
				string boostName = "BOOST-"+staticModel.name;
				TrackBuildingEvents(ResourceEvent.EType.Substraction, "Boost", boostName, record);
			}, (CallBase callObject) => {
				_analyticsProvider.SendEvent(new ErrorEvent("BUILDING_BOOST_FAILED", ErrorEvent.ESeverity.Error, 
					"Failed to boost production of building " + id + "(" + dynamicModel.templateId + ") with error code " + callObject.errorCode));

				SendSyncErrorEvent();
			});

			return record.errorCode;
		}

		 protected bool ValidateBoostProduction(string id)
        {
            BuildingDynamicModel building = _gameDynamicModel.GetBuilding(id);
            if (building == null || building.bIsBoosted == 0)
            {
                return false;
            }
            return true;
        }

		public bool UpdateBoostState(String id)
		{
			Update();
			return _buildingsController.UpdateBoostState(id);
		}

		public String GetNewBuildingId(String templateId)
		{
			//Main building has a different id
			if(templateId == _buildingsController.main_building_id)
			{
				// The main building's instance id is its template id, so only one can exist; every
				// other template gets a fresh random id.
				return _buildingsController.main_building_id;
			}
			else
			{
				return RandomIdGenerator.GenerateNewId();
			}
		}

		public void Update()
		{
			// Time first, then resources, so the controller sees current amounts at the current
			// server time.
			UpdateTime();
			UpdateResources();
		}

		public void UpdateTime()
		{
			int now = _serverTime.GetServerTimestamp();
			_buildingsController.UpdateTime(now);
		}

		public void UpdateResources()
		{
			// UserController is the source of the amounts; the controller's copy of every static
			// resource is overwritten on each refresh.
			foreach(String resourceId in _gameStaticModel.Resources)
			{
				int amount = _userController.GetResourceAmount(resourceId);
				_buildingsController.resources.Set(resourceId, amount);
			}
		}

		protected void AddBuilding(String id)
		{
			// The controller must already hold data for id (Create and CreateInstantly call this
			// only after it succeeds), otherwise data.templateId throws.
			BuildingDynamicModel data = (BuildingDynamicModel)_buildingsController.buildings_data.@get(id);
			BuildingStaticModel building = _gameStaticModel.GetBuilding(data.templateId);
			Building instance = _zenject.Resolve<Building>();
			instance.Init(building, data);
			// The controller's data object is stored in the dynamic model, then the new instance
			// is registered and listed.
			_gameDynamicModel.SetBuilding(id, data);
			_buildingWarehouse.RegisterAndResolve(id, instance);
			this.buildings.Add(instance);
		}

		protected void ApplyResourceCosts(BuildingOperationRecord lastOperation)
		{
			// resources and amounts are parallel arrays; each non-zero amount is subtracted.
			// [wood, stone] with [50, 0] removes 50 wood only. No lower bound is applied here.
			for(int i = 0 ; i < lastOperation.resources.length ; i++)
			{
				int amount = (int)(lastOperation.amounts[i]);
				if(amount != 0)
				{
					string resourceType = (string)lastOperation.resources[i];
					_userController.AddResourceAmount(resourceType, -amount);
				}
			}
		}

		protected void ApplyResourceRewards(BuildingOperationRecord lastOperation)
		{
			for(int i = 0 ; i < lastOperation.resources.length ; i++)
			{
				int amount = (int)(lastOperation.amounts[i]);
				if(amount != 0)
				{
					string resourceType = (string)lastOperation.resources[i];

					//Do not store more than max capacity of each resource
					int maxCapacity = GetMaxCapacity(resourceType);

					// Caps the refund at capacity: holding 900 of 1000 with a refund of 300 adds
					// only 100. When already above capacity, the amount turns negative: holding
					// 1200 of 1000 with a refund of 50 leaves exactly 1000.
					if(_userController.GetResourceAmount(resourceType) + amount > maxCapacity)
					{
						amount = maxCapacity - _userController.GetResourceAmount(resourceType);
					}

					_userController.AddResourceAmount(resourceType, amount);
				}
			}
		}

		protected void TrackBuildEvents(String itemType, BuildingOperationRecord lastOperation, string buildingId)
		{
			// Runs inside server callbacks, so the building must still be in the dynamic model to
			// resolve its display name.
			BuildingDynamicModel dynamicModel = _gameDynamicModel.GetBuilding(buildingId);
			string buildingTemplateId = dynamicModel.templateId;

			BuildingStaticModel staticModel = _gameStaticModel.GetBuilding(buildingTemplateId);
			string buildingName = staticModel.name;

			TrackBuildingEvents(ResourceEvent.EType.Substraction, itemType, buildingName, lastOperation);
		}

		protected void TrackBuildingEvents(ResourceEvent.EType eventType, String itemType, string itemId, BuildingOperationRecord lastOperation)
		{
			// Sends one ResourceEvent per non-zero amount, labelled with the given type, item type
			// and item id.
			for(int i = 0 ; i < lastOperation.resources.length ; i++)
			{
				int amount = (int)(lastOperation.amounts[i]);
				if(amount != 0)
				{
					string resourceType = (string)lastOperation.resources[i];
					_analyticsProvider.SendEvent(
						new ResourceEvent(eventType, itemType, itemId, amount, resourceType));
				}
			}
		}

		public int GetPremiumForResource(string resourceName, int amount)
		{
			// Delegates the premium price for a resource amount to the controller's resource
			// table.
			return _buildingsController.resources.CalculateConversionToPremium(resourceName, amount);
		}


		protected void SendSyncErrorEvent()
		{
		}

	}
}
