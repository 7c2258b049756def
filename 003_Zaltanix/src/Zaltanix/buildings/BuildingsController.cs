/*
 * Keeps building templates and building instances keyed by id, counts the instances of each
 * template, and runs their life cycle against one shared resource warehouse and a clock set
 * through UpdateTime. Creation adds an instance at level -1 and hands it to the build path, which
 * checks main-building, level, cost and worker rules, spends resources and marks the instance as
 * building; finishing, instant finishing or cancelling then settles the level, the worker and any
 * refund. Production is worked out from the time since lastProductionTime, plus an extra share
 * inside a boost window, and stays inside the instance until collected into the warehouse. Most
 * operations come in pairs whose Internal half takes a recordOperation flag that decides whether a
 * success record replaces lastOperation, while most failures write an error record there.
 * Hash-keyed field and method dispatch at the end lets the Haxe runtime reach these members by
 * name.
 */
using System;


namespace zaltanix.buildings
{
	/// <summary>
	/// Instances point at templates through templateId. The per-level arrays on a template (costs,
	/// durations, production, storage, rewards, boost costs) are indexed by level, and level -1
	/// marks an instance whose first construction has not finished.
	/// </summary>
	public class BuildingsController : haxe.lang.HxObject
	{
		/// <summary>
		/// Runs the shared initialiser, so a new controller starts with empty maps, a fresh
		/// warehouse and the main building id set.
		/// </summary>
		public BuildingsController()
		{
			zaltanix.buildings.BuildingsController.__hx_ctor_zaltanix_buildings_BuildingsController(this);
		}
		
		
		/// <summary>
		/// Static body of the constructor, taking the instance as a parameter. The main building is
		/// recognised by this instance id, not by a template, and the warehouse made here is the
		/// one every cost, worker and collection uses unless it is replaced through __hx_setField.
		/// </summary>
		public static  void __hx_ctor_zaltanix_buildings_BuildingsController(zaltanix.buildings.BuildingsController __hx_this)
		{
			__hx_this.main_building_id = "MAIN_BUILDING";
			__hx_this.buildings_templates = new haxe.ds.StringMap();
			__hx_this.buildings_data = new haxe.ds.StringMap();
			__hx_this.buildings_type_quantities = new haxe.ds.StringMap();
			__hx_this.resources = new zaltanix.resources.ResourcesWarehouse();
		}
		
		
		/// <summary>
		/// Returns only the extra output earned inside the boost window between the last collection
		/// and now, on top of the share from CalculateRegularProduction. Example: rate 100, last
		/// collection 0, boost from 1800 lasting 3600 with factor 2, now 7200: the window ends at
		/// 5400, the overlap is 5400 - 1800 = 3600, so 1 × 100 × (2 - 1) = 100 extra.
		/// </summary>
		public static  double CalculateBoostedProduction(double production, int lastCollectionTime, int boostStartTime, int boostDuration, double boostFactor, int currentTime)
		{
			int boostedStartTime = 0;
			int boostedTime = 0;
			// A window that closed at or before the last collection adds nothing.
			if (lastCollectionTime >= boostStartTime + boostDuration)
			{
				return (double) (0);
			}
			
			// The counted span starts at whichever is later, the boost start or the last
			// collection, so boosted time before the last collection is left out.
			boostedStartTime = (boostStartTime >= lastCollectionTime)?boostStartTime:lastCollectionTime;
			
			int boostEndTime = boostStartTime + boostDuration;
			// It ends at whichever is earlier, now or the boost end; a boost that starts after now
			// gives a negative span, which the next check turns into 0.
			boostedTime = ((currentTime < boostEndTime)?currentTime:boostEndTime) - boostedStartTime;
			if (boostedTime <= 0)
			{
				return (double) (0);
			}
			
			// Dividing by 3600.0 keeps fractions, so rates are per 3600 clock units and partial
			// units survive. A factor of 1 adds nothing, and a factor below 1 gives a negative
			// amount that lowers the total.
			return (boostedTime / 3600.0) * production * (boostFactor - 1);
		}
		
		
		/// <summary>
		/// Straight-line output over the whole span since the last collection at the same per-3600
		/// rate; a currentTime earlier than lastCollectionTime gives a negative result. Example:
		/// rate 100 over 900 units gives 900 / 3600 × 100 = 25.
		/// </summary>
		public static  double CalculateRegularProduction(double production, int lastCollectionTime, int currentTime)
		{
			return (currentTime - lastCollectionTime) / 3600.0 * production;
		}
		
		
		/// <summary>
		/// Total uncollected output is the regular share over the full span plus the boost extra.
		/// With the boost example above, 200 regular plus 100 extra gives 300.
		/// </summary>
		public static  double CalculateProduction(double production, int lastCollectionTime, int boostStartTime, int boostDuration, double boostFactor, int currentTime)
		{
			double regularProduction = zaltanix.buildings.BuildingsController.CalculateRegularProduction(production, lastCollectionTime, currentTime);
			double boostedProduction = zaltanix.buildings.BuildingsController.CalculateBoostedProduction(production, lastCollectionTime, boostStartTime, boostDuration, boostFactor, currentTime);
			return regularProduction + boostedProduction;
		}
		
		
		/// <summary>
		/// Parses the JSON text as an array and registers each element as a template under its id,
		/// with a quantity counter of 0.
		/// </summary>
		public virtual  void Init(string buildingsJson)
		{
			// The cast expects the top-level JSON value to be an array; each element is then cast
			// to BuildingStaticModel.
			haxe.root.Array templatesData = ((haxe.root.Array) (new haxe.format.JsonParser(buildingsJson).parseRec()) );
			int index = 0;
			while (index < templatesData.length)
			{
				zaltanix.buildings.BuildingStaticModel templateData = ((zaltanix.buildings.BuildingStaticModel) (templatesData.__get(index)) );
				++index;
				// A repeated template id overwrites the earlier template and resets its counter to
				// 0.
				this.buildings_templates.set(templateData.id, templateData);
				this.buildings_type_quantities.set(templateData.id, 0);
			}
			
		}
		
		
		/// <summary>
		/// Data is cleared first because ClearData finds the quantity keys to drop by walking
		/// buildings_templates; with templates cleared first those counters would stay behind.
		/// </summary>
		public virtual  void Clear()
		{
			this.ClearData();
			this.ClearTemplates();
		}
		
		
		/// <summary>
		/// Empties the template map in place, keeping the same map object; the null test allows for
		/// a controller made through the empty-object constructor.
		/// </summary>
		public virtual  void ClearTemplates()
		{
			if (this.buildings_templates != default(haxe.ds.StringMap))
			{
				{
					haxe.ds._StringMap.StringMapKeyIterator key_iterator = new haxe.ds._StringMap.StringMapKeyIterator(this.buildings_templates);
					while (((bool) (key_iterator.hasNext()) ))
					{
						string key = ((string) (key_iterator.next()) );
						this.buildings_templates.remove(key);
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Removes every instance, then the quantity counter of every template still registered;
		/// counters under template ids missing from buildings_templates stay.
		/// </summary>
		public virtual  void ClearData()
		{
			if (this.buildings_data != default(haxe.ds.StringMap))
			{
				{
					haxe.ds._StringMap.StringMapKeyIterator key_iterator1 = new haxe.ds._StringMap.StringMapKeyIterator(this.buildings_data);
					while (((bool) (key_iterator1.hasNext()) ))
					{
						string key1 = ((string) (key_iterator1.next()) );
						this.buildings_data.remove(key1);
					}
					
				}
				
				{
					// Walks templates rather than instances because the counters are keyed by
					// template id.
					haxe.ds._StringMap.StringMapValueIterator value_iterator = new haxe.ds._StringMap.StringMapValueIterator(this.buildings_templates);
					while (((bool) (value_iterator.hasNext()) ))
					{
						zaltanix.buildings.BuildingStaticModel value = ((zaltanix.buildings.BuildingStaticModel) (value_iterator.next()) );
						this.buildings_type_quantities.remove(value.id);
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Adds or overwrites templates by id without touching the quantity counters, unlike Init,
		/// so a template new to the controller gets no counter entry here.
		/// </summary>
		public virtual  void SetTemplates(haxe.root.Array templates)
		{
			int index = 0;
			while (index < templates.length)
			{
				zaltanix.buildings.BuildingStaticModel templateData = ((zaltanix.buildings.BuildingStaticModel) (templates.__get(index)) );
				++index;
				this.buildings_templates.set(templateData.id, templateData);
			}
			
		}
		
		
		/// <summary>
		/// Loads saved instances into the map and raises the counter of each one's template.
		/// </summary>
		public virtual  void SetData(haxe.root.Array buildings)
		{
			int index = 0;
			while (index < buildings.length)
			{
				zaltanix.buildings.BuildingDynamicModel data = ((zaltanix.buildings.BuildingDynamicModel) (buildings.__get(index)) );
				++index;
				// An id already present is skipped, so the first copy wins and each distinct id
				// raises its counter once.
				if (! (this.buildings_data.exists(data.id) ))
				{
					this.buildings_data.set(data.id, data);
					string templateId = data.templateId;
					haxe.ds.StringMap quantities = this.buildings_type_quantities;
					// Adds one to the stored count for the template through the runtime's dynamic
					// addition and writes the result back.
					int value = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.plus(quantities.get(templateId), 1));
					quantities.set(templateId, value);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Converts the stored counter with Runtime.toInt; the counter follows the create paths,
		/// SetData and DestroyInternal, but not RemoveData.
		/// </summary>
		public virtual  int QuantityOf(string templateId)
		{
			return global::haxe.lang.Runtime.toInt((this.buildings_type_quantities.get(templateId)));
		}
		
		
		/// <summary>
		/// Null for an unknown template id; the Internal operations test for that and write a
		/// missing-template error.
		/// </summary>
		public virtual  zaltanix.buildings.BuildingStaticModel GetTemplate(string id)
		{
			return ((zaltanix.buildings.BuildingStaticModel) (this.buildings_templates.get(id)) );
		}
		
		
		/// <summary>
		/// Null for an unknown instance id; the Internal operations test for that and write a
		/// missing-instance error.
		/// </summary>
		public virtual  zaltanix.buildings.BuildingDynamicModel GetData(string id)
		{
			return ((zaltanix.buildings.BuildingDynamicModel) (this.buildings_data.get(id)) );
		}
		
		
		/// <summary>
		/// Drops the instance only; unlike DestroyInternal it leaves the template counter and
		/// lastOperation unchanged.
		/// </summary>
		public virtual  void RemoveData(string id)
		{
			this.buildings_data.remove(id);
		}
		
		
		/// <summary>
		/// Builds a bracketed list of template ids with a comma after each one, in the map's
		/// iteration order. Example: ids A and B give "[A,B,]", and no templates give "[]".
		/// </summary>
		public virtual  string TemplatesList()
		{
			string list = "[";
			{
				haxe.ds._StringMap.StringMapValueIterator value_iterator = new haxe.ds._StringMap.StringMapValueIterator(this.buildings_templates);
				while (((bool) (value_iterator.hasNext()) ))
				{
					zaltanix.buildings.BuildingStaticModel value = ((zaltanix.buildings.BuildingStaticModel) (value_iterator.next()) );
					list = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(list, ((string) (value.id) )), ",");
				}
				
			}
			
			return global::haxe.lang.Runtime.concat(list, "]");
		}
		
		
		/// <summary>
		/// Sets the clock every operation reads for build timing, production and record timestamps;
		/// nothing here moves it forward, so operations see whatever value was last passed in.
		/// </summary>
		public virtual  void UpdateTime(int time)
		{
			this.time = time;
		}
		
		
		/// <summary>
		/// True when the id contains at least one ASCII letter anywhere, because match searches the
		/// whole string for the pattern. Example: "12a" passes and "123" fails.
		/// </summary>
		public virtual  bool IsValidId(string id)
		{
			return new global::haxe.root.EReg("([A-Za-z]).*", "i").match(id);
		}
		
		
		/// <summary>
		/// An id is free when no instance is stored under it; template ids are not consulted.
		/// </summary>
		public virtual  bool IsIdAvailable(string id)
		{
			return ((zaltanix.buildings.BuildingDynamicModel) (this.buildings_data.get(id)) ) == default(zaltanix.buildings.BuildingDynamicModel);
		}
		
		
		/// <summary>
		/// Sums, over every built instance, the storage value of its level when that level produces
		/// the given worker resource, so storage doubles as worker capacity. Example: two instances
		/// at level 1 of a template producing that worker with storage [2, 4, 6] give 4 + 4 = 8.
		/// </summary>
		public virtual  int CalculateWorkerCapacity(string workerId)
		{
			int result = 0;
			{
				haxe.ds._StringMap.StringMapValueIterator value_iterator = new haxe.ds._StringMap.StringMapValueIterator(this.buildings_data);
				while (((bool) (value_iterator.hasNext()) ))
				{
					zaltanix.buildings.BuildingDynamicModel value = ((zaltanix.buildings.BuildingDynamicModel) (value_iterator.next()) );
					zaltanix.buildings.BuildingStaticModel template = ((zaltanix.buildings.BuildingStaticModel) (this.buildings_templates.get(value.templateId)) );
					int level = value.level;
					// The level is clamped into the storage array's range for the lookups; the
					// level >= 0 test below still leaves out instances whose first construction is
					// unfinished.
					if (level < 0)
					{
						level = 0;
					}
					
					if (level >= template.resource_storage.Length - 1)
					{
						level = template.resource_storage.Length - 1;
					}
					
					// The produced resource is read at the clamped index too, so an instance past
					// the end of the array uses the last entry.
					if (value.level >= 0 && template.resource_produced[level] == workerId)
					{
						result = result + template.resource_storage[level];
					}
					
				}
				
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Counts instances under construction whose template needs this worker;
		/// FinishBuildInternal and CancelBuildInternal clear bIsBuilding, so idle instances drop
		/// out of the count.
		/// </summary>
		public virtual  int CalculateWorkersInUse(string workerId)
		{
			int result = 0;
			{
				haxe.ds._StringMap.StringMapValueIterator value_iterator = new haxe.ds._StringMap.StringMapValueIterator(this.buildings_data);
				while (((bool) (value_iterator.hasNext()) ))
				{
					zaltanix.buildings.BuildingDynamicModel value = ((zaltanix.buildings.BuildingDynamicModel) (value_iterator.next()) );
					zaltanix.buildings.BuildingStaticModel template = ((zaltanix.buildings.BuildingStaticModel) (this.buildings_templates.get(value.templateId)) );
					// bIsBuilding is an int flag, 1 while a construction runs.
					if (value.bIsBuilding == 1 && template.worker_required == workerId)
					{
						result++;
					}
					
				}
				
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Applies the capacity limit only when recordOperation is truthy; otherwise it only asks
		/// whether the warehouse holds at least one of the worker resource.
		/// </summary>
		public virtual  bool IsWorkerAvailable(string workerId, object recordOperation)
		{
			// Here null means false, the reverse of the flag parsing in the Internal methods, so
			// the calls in this class, which pass null, skip the capacity test.
			bool flag = recordOperation != default(object) && ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			int workersUsed = this.CalculateWorkersInUse(workerId);
			int capacity = this.CalculateWorkerCapacity(workerId);
			
			// Example: 3 in use with capacity 3 stops here with an all-workers-used error,
			// whatever the warehouse holds.
			if (flag && workersUsed >= capacity)
			{
				this.lastOperation = this.GenerateAllWorkersUsedError(workersUsed, capacity, this.resources.Get(workerId));
				return false;
			}
			
			// Availability is a positive warehouse count, which UseWorker and FreeWorker move by
			// one.
			return this.resources.Get(workerId) > 0;
		}
		
		
		/// <summary>
		/// Takes one worker out of the warehouse when a construction starts.
		/// </summary>
		public virtual  void UseWorker(string workerId)
		{
			this.resources.Spend(workerId, 1);
		}
		
		
		/// <summary>
		/// Puts one worker back into the warehouse when a construction ends or is cancelled.
		/// </summary>
		public virtual  void FreeWorker(string workerId)
		{
			this.resources.Store(workerId, 1);
		}
		
		
		/// <summary>
		/// Compares with the literal "none"; any other value, including a resource id, means the
		/// template needs a worker.
		/// </summary>
		public virtual  bool RequiresWorker(string templateId)
		{
			return ! ((this.GetTemplate(templateId).worker_required == "none"))
			;
		}
		
		
		/// <summary>
		/// Caps the instances of a template by the main building's level, reading
		/// max_per_main_building_level at that level clamped into the array. Example: caps [1, 2,
		/// 3] with main level 5 read index 2 and allow a count below 3; main level -1 reads index
		/// 0.
		/// </summary>
		public virtual  bool CanBeBuiltByQuantity(string templateId)
		{
			zaltanix.buildings.BuildingStaticModel templateData = this.GetTemplate(templateId);
			// Reads the main building by instance id; CreateInternal and CreateInstantlyInternal
			// check that it exists before calling this.
			zaltanix.buildings.BuildingDynamicModel mainBuilding = ((zaltanix.buildings.BuildingDynamicModel) (this.buildings_data.get(this.main_building_id)) );
			int currentQuantity = this.QuantityOf(templateId);
			int mainBuildingLevel = 0;
			mainBuildingLevel = (mainBuilding.level >= templateData.max_per_main_building_level.Length - 1)?(templateData.max_per_main_building_level.Length - 1):mainBuilding.level;
			if (mainBuildingLevel < 0)
			{
				mainBuildingLevel = 0;
			}
			
			if (mainBuildingLevel > templateData.max_per_main_building_level.Length - 1)
			{
				mainBuildingLevel = templateData.max_per_main_building_level.Length - 1;
			}
			
			// The count is taken before the new instance is added, so with a cap of 1 and none
			// built the check passes and the count then becomes 1.
			return currentQuantity < templateData.max_per_main_building_level[mainBuildingLevel];
		}
		
		
		/// <summary>
		/// True when the main building's level meets the requirement for the given target level.
		/// </summary>
		public virtual  bool CanBeBuiltByLevel(string templateId, int level)
		{
			this.GetTemplate(templateId);
			zaltanix.buildings.BuildingDynamicModel mainBuilding = ((zaltanix.buildings.BuildingDynamicModel) (this.buildings_data.get(this.main_building_id)) );
			int mainBuildingLevel = this.GetMainBuildingRequirement(templateId, level);
			return mainBuilding.level >= mainBuildingLevel;
		}
		
		
		/// <summary>
		/// Compares the warehouse amounts of both build resources at this level with their costs;
		/// nothing is spent.
		/// </summary>
		public virtual  bool CanBeBuiltByResources(string templateId, int level)
		{
			zaltanix.buildings.BuildingStaticModel templateData = this.GetTemplate(templateId);
			int resource1Amount = this.resources.Get(templateData.build_resource_1[level]);
			int resource2Amount = this.resources.Get(templateData.build_resource_2[level]);
			return resource1Amount >= templateData.build_cost_1[level] && resource2Amount >= templateData.build_cost_2[level];
		}
		
		
		/// <summary>
		/// Main-building level needed for a template level: 0 when the template lists no
		/// requirements, the last entry for levels past the list. Example: requirements [0, 2, 5]
		/// give 2 for level 1 and 5 for level 4.
		/// </summary>
		public virtual  int GetMainBuildingRequirement(string templateId, int level)
		{
			zaltanix.buildings.BuildingStaticModel templateData = this.GetTemplate(templateId);
			if (templateData.main_building_requeriment == null)
			{
				return 0;
			}
			
			if (templateData.main_building_requeriment.Length <= level)
			{
				return templateData.main_building_requeriment[templateData.main_building_requeriment.Length - 1];
			}
			
			return templateData.main_building_requeriment[level];
		}
		
		
		/// <summary>
		/// Public entry for a timed creation; a null spendResources means spend, and the operation
		/// is always recorded.
		/// </summary>
		public virtual  bool Create(string id, string templateId, object spendResources)
		{
			bool spendInternalResources = spendResources == default(object) || ( spendResources is bool ? ((bool) (spendResources) ) : global::haxe.lang.Runtime.toBool(spendResources) );
			return this.CreateInternal(id, templateId, spendInternalResources, true);
		}
		
		
		/// <summary>
		/// Validates and registers a new instance at level -1, then starts its level-0 construction
		/// through BuildInternal. Each failed check writes its error to lastOperation and returns
		/// false before the instance is added.
		/// </summary>
		public virtual  bool CreateInternal(string id, string templateId, object spendResources, object recordOperation)
		{
			// Both options default to true when null; bools pass straight through and other values
			// go through Runtime.toBool. The Internal methods below open with the same parsing.
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			bool flag1 = spendResources == default(object) || ( spendResources is bool ? ((bool) (spendResources) ) : global::haxe.lang.Runtime.toBool(spendResources) );
			zaltanix.buildings.BuildingStaticModel bstm = default(zaltanix.buildings.BuildingStaticModel);
			string resource1Id = default(string);
			string resource2Id = default(string);
			bool enough = default(bool);
			
			// Checks run in this order: id format, id free, template known, main-building rules
			// for other ids, a non-negative level-0 duration, resources when spending, then a
			// worker.
			if (! (this.IsValidId(id) ))
			{
				this.lastOperation = this.GenerateInvalidIdError(id);
				return false;
			}
			
			if (! (this.IsIdAvailable(id) ))
			{
				this.lastOperation = this.GenerateIdUsedError(id);
				return false;
			}
			
			bstm = ((zaltanix.buildings.BuildingStaticModel) (this.GetTemplate(templateId)) );
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(templateId, this.time);
				return false;
			}
			
			resource1Id = ((string) (bstm.build_resource_1[0]) );
			resource2Id = ((string) (bstm.build_resource_2[0]) );
			this.resources.Get(resource1Id);
			this.resources.Get(resource2Id);
			// The main building skips the main-building, quantity and level checks, so it can be
			// the first instance created.
			if (! (string.Equals(id, this.main_building_id)) )
			{
				
				if (this.GetData(this.main_building_id) == default(zaltanix.buildings.BuildingDynamicModel))
				{
					this.lastOperation = this.GenerateMissingMainBuildingError(id, templateId, this.time);
					return false;
				}
				
				if (! (this.CanBeBuiltByQuantity(templateId)) )
				{
					this.lastOperation = this.GenerateMaxQuantityReachedError(id, templateId, this.time);
					return false;
				}
				
				if (! (this.CanBeBuiltByLevel(templateId, 0)) )
				{
					this.lastOperation = this.GenerateInvalidMainBuildingLevelError(id, templateId, this.time);
					return false;
				}
				
			}
			
			// A negative level-0 duration marks the definition invalid; 0 is allowed and finishes
			// at once inside BuildInternal.
			if (bstm.build_duration[0] < 0)
			{
				this.lastOperation = this.GenerateInvalidDefinitionError(id, templateId, this.time);
				return false;
			}
			
			// HasEnoughResources treats a resource id of "none" as always affordable; the result
			// only blocks creation when spending is on.
			enough = this.HasEnoughResources(((string) (bstm.build_resource_1[0]) ), ((int) (bstm.build_cost_1[0]) )) && this.HasEnoughResources(((string) (bstm.build_resource_2[0]) ), ((int) (bstm.build_cost_2[0]) ));
			if (flag1 && ! (enough) )
			{
				this.lastOperation = this.GenerateNoResourcesError(id, templateId, this.time);
				return false;
			}
			
			// Null is passed as recordOperation, so only the warehouse count is tested, not the
			// capacity limit.
			if (this.RequiresWorker(bstm.id) && ! (this.IsWorkerAvailable(bstm.worker_required, default(object))) )
			{
				this.lastOperation = this.GenerateWorkerNotAvailableError(id, templateId, this.time);
				return false;
			}
			
			zaltanix.buildings.BuildingDynamicModel dynamicModel = new zaltanix.buildings.BuildingDynamicModel();
			dynamicModel.id = id;
			dynamicModel.templateId = templateId;
			// Level -1 marks an unbuilt instance; ProduceResourcesInternal refuses it and the
			// capacity sums leave it out.
			dynamicModel.level = -1;
			dynamicModel.storedResources = 0;
			dynamicModel.lastProductionTime = 0;
			dynamicModel.startBuildTime = 0;
			dynamicModel.bIsBuilding = 0;
			dynamicModel.bIsBoosted = 0;
			dynamicModel.boostStartTime = 0;
			// The instance and its counter are added before the build starts, so QuantityOf
			// includes it from here on and the build step can find it by id.
			this.buildings_data.set(id, dynamicModel);
			string templateId1 = templateId;
			haxe.ds.StringMap quantities = this.buildings_type_quantities;
			int value = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.plus(quantities.get(templateId1), 1));
			quantities.set(templateId1, value);
			// This success record holds the level-0 costs; BuildInternal below runs with recording
			// off, so on success this record stays in lastOperation, while a failure there
			// replaces it with an error.
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = templateId;
				record.resources.__set(0, bstm.build_resource_1[0]);
				record.amounts.__set(0, bstm.build_cost_1[0]);
				record.resources.__set(1, bstm.build_resource_2[0]);
				record.amounts.__set(1, bstm.build_cost_2[0]);
				this.lastOperation = record;
			}
			
			// If this build step fails, the instance added above stays at level -1 with its
			// counter raised. A zero level-0 duration completes the building inside this call.
			return this.BuildInternal(id, 0, flag1, false);
		}
		
		
		/// <summary>
		/// Public entry for creation paid in premium; a null spendResources means spend.
		/// </summary>
		public virtual  bool CreateInstantly(string id, string templateId, object spendResources)
		{
			bool spendInternalResources = spendResources == default(object) || ( spendResources is bool ? ((bool) (spendResources) ) : global::haxe.lang.Runtime.toBool(spendResources) );
			return this.CreateInstantlyInternal(id, templateId, spendInternalResources, true);
		}
		
		
		/// <summary>
		/// Same validation as CreateInternal except that the price is premium and no worker check
		/// is made; the level-0 build then goes through BuildInstantlyInternal, which completes it
		/// at once.
		/// </summary>
		public virtual  bool CreateInstantlyInternal(string id, string templateId, object spendResources, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			bool flag1 = spendResources == default(object) || ( spendResources is bool ? ((bool) (spendResources) ) : global::haxe.lang.Runtime.toBool(spendResources) );
			zaltanix.buildings.BuildingStaticModel bstm = default(zaltanix.buildings.BuildingStaticModel);
			string resource1Id = default(string);
			string resource2Id = default(string);
			int cost;
			bool enough;
			
			if (! (this.IsValidId(id)) )
			{
				this.lastOperation = this.GenerateInvalidIdError(id);
				return false;
			}
			
			if (! (this.IsIdAvailable(id)) )
			{
				this.lastOperation = this.GenerateIdUsedError(id);
				return false;
			}
			
			bstm = ((zaltanix.buildings.BuildingStaticModel) (this.GetTemplate(templateId)) );
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(templateId, this.time);
				return false;
			}
			
			resource1Id = ((string) (bstm.build_resource_1[0]) );
			resource2Id = ((string) (bstm.build_resource_2[0]) );
			this.resources.Get(resource1Id);
			this.resources.Get(resource2Id);
			this.GetData(this.main_building_id);
			if (! (string.Equals(id, this.main_building_id)) )
			{
				
				if (this.GetData(this.main_building_id) == default(zaltanix.buildings.BuildingDynamicModel))
				{
					this.lastOperation = this.GenerateMissingMainBuildingError(id, templateId, this.time);
					return false;
				}
				
				if (! (this.CanBeBuiltByQuantity(templateId)) )
				{
					this.lastOperation = this.GenerateMaxQuantityReachedError(id, templateId, this.time);
					return false;
				}
				
				if (! (this.CanBeBuiltByLevel(templateId, 0)) )
				{
					this.lastOperation = this.GenerateInvalidMainBuildingLevelError(id, templateId, this.time);
					return false;
				}
				
			}
			
			if (bstm.build_duration[0] < 0)
			{
				this.lastOperation = this.GenerateInvalidDefinitionError(id, templateId, this.time);
				return false;
			}
			
			// Premium price of level 0: the build time plus both build costs, each converted by
			// the warehouse; recording is off, so lastOperation is left alone.
			cost = this.CalculateCreatePremiumCostInternal(templateId, false);
			enough = this.HasEnoughResources(this.resources.GetPremiumId(), cost);
			// Only enforced when spending; nothing is spent in this method.
			if (flag1 && ! (enough) )
			{
				this.lastOperation = this.GenerateNoResourcesError(id, templateId, this.time);
				return false;
			}
			
			zaltanix.buildings.BuildingDynamicModel dynamicModel = new zaltanix.buildings.BuildingDynamicModel();
			dynamicModel.id = id;
			dynamicModel.templateId = templateId;
			dynamicModel.level = -1;
			dynamicModel.storedResources = 0;
			dynamicModel.lastProductionTime = 0;
			dynamicModel.startBuildTime = 0;
			dynamicModel.bIsBuilding = 0;
			dynamicModel.bIsBoosted = 0;
			dynamicModel.boostStartTime = 0;
			this.buildings_data.set(id, dynamicModel);
			string templateId1 = templateId;
			haxe.ds.StringMap quantities = this.buildings_type_quantities;
			int value = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.plus(quantities.get(templateId1), 1));
			quantities.set(templateId1, value);
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = templateId;
				record.resources.__set(0, this.resources.GetPremiumId());
				record.amounts.__set(0, cost);
				this.lastOperation = record;
			}
			
			// BuildInstantlyInternal recomputes the same level-0 price from the new instance and
			// spends it there; it runs with recording off, so this record survives a success.
			return this.BuildInstantlyInternal(id, 0, flag1, false);
		}
		
		
		/// <summary>
		/// Public entry for a timed build to the target level; a null spendResources means spend.
		/// </summary>
		public virtual  bool Build(string id, int level, object spendResources)
		{
			bool spendInternalResources = spendResources == default(object) || ( spendResources is bool ? ((bool) (spendResources) ) : global::haxe.lang.Runtime.toBool(spendResources) );
			return this.BuildInternal(id, level, spendInternalResources, true);
		}
		
		
		/// <summary>
		/// Starts construction of the given target level: validates, takes a worker, spends both
		/// costs when asked, stamps the start time and marks the instance as building.
		/// FinishBuildInternal and CheckBuildCompletionInternal later read durations at data.level
		/// + 1, so their timing matches this call only when level is one above the current level.
		/// </summary>
		public virtual  bool BuildInternal(string id, int level, object spendResources, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			bool flag1 = spendResources == default(object) || ( spendResources is bool ? ((bool) (spendResources) ) : global::haxe.lang.Runtime.toBool(spendResources) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return false;
			}
			
			// An instance runs at most one construction at a time.
			if (data.bIsBuilding == 1)
			{
				this.lastOperation = this.GenerateInvalidStateError(id, data.templateId);
				return false;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return false;
			}
			
			this.GetData(this.main_building_id);
			// The main building is exempt from the main-building checks, including its own level
			// requirement.
			if (! (string.Equals(id, this.main_building_id)) )
			{
				
				if (this.GetData(this.main_building_id) == default(zaltanix.buildings.BuildingDynamicModel))
				{
					this.lastOperation = this.GenerateMissingMainBuildingError(id, data.templateId, this.time);
					return false;
				}
				
				if (! (this.CanBeBuiltByLevel(bstm.id, level)) )
				{
					this.lastOperation = this.GenerateInvalidMainBuildingLevelError(id, data.templateId, this.time);
					return false;
				}
				
			}
			
			// The length of build_cost_1 sets the top level; the other per-level arrays are
			// indexed with the same level.
			if (level > bstm.build_cost_1.Length - 1)
			{
				this.lastOperation = this.GenerateMaxLevelReachedError(id, data.templateId, this.time);
				return false;
			}
			
			if (bstm.build_duration[level] < 0)
			{
				this.lastOperation = this.GenerateInvalidDefinitionError(id, data.templateId, this.time);
				return false;
			}
			
			string resource1 = default(string);
			string resource2 = default(string);
			int cost1 = 0;
			int cost2 = 0;
			// Null recordOperation again skips the capacity limit, so availability means at least
			// one worker in the warehouse.
			if (this.RequiresWorker(bstm.id))
			{
				if (! (this.IsWorkerAvailable(bstm.worker_required, default(object))) )
				{
					this.lastOperation = this.GenerateWorkerNotAvailableError(id, data.templateId, this.time);
					return false;
				}
				
				// The worker is taken from the warehouse before resources are checked and spent, and
				// given back if they fall short.
				this.UseWorker(bstm.worker_required);
			}
			
			resource1 = ((string) (bstm.build_resource_1[level]) );
			resource2 = ((string) (bstm.build_resource_2[level]) );
			this.resources.Get(resource1);
			this.resources.Get(resource2);
			cost1 = ((int) (bstm.build_cost_1[level]) );
			cost2 = ((int) (bstm.build_cost_2[level]) );
			if (flag1)
			{
				
				if (! (this.HasEnoughResources(((string) (bstm.build_resource_1[level]) ), ((int) (bstm.build_cost_1[level]) ))) || ! (this.HasEnoughResources(((string) (bstm.build_resource_2[level]) ), ((int) (bstm.build_cost_2[level]) ))) )
				{
					// The worker taken above goes back.
					if (this.RequiresWorker(bstm.id))
					{
						this.FreeWorker(bstm.worker_required);
					}
					
					this.lastOperation = this.GenerateNoResourcesError(id, data.templateId, this.time);
					return false;
				}
				
				// A "none" resource costs nothing and is not spent.
				if (! (global::haxe.lang.Runtime.eq(resource1, "none")) )
				{
					this.resources.Spend(resource1, cost1);
				}
				
				if (! (global::haxe.lang.Runtime.eq(resource2, "none")) )
				{
					this.resources.Spend(resource2, cost2);
				}
				
			}
			
			// An upgrade first stores what the building has produced so far, while it is still
			// idle.
			if (level > 0)
			{
				// The returned amount is not used, and because null counts as recording on, the
				// production record or error lands in lastOperation, where the build record below
				// replaces it when this call records.
				this.ProduceResourcesInternal(id, default(object));
			}
			
			// Both production paths measure from this value, so output accrued and not yet stored
			// stops counting here; FinishBuildInternal sets it again when the build completes.
			data.lastProductionTime = this.time;
			data.startBuildTime = this.time;
			data.bIsBuilding = 1;
			// With bIsBuilding now 1, this clears any active boost flag.
			this.UpdateBoostStateInternal(id, false);
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				if (flag1)
				{
					record.resources.__set(0, bstm.build_resource_1[level]);
					record.amounts.__set(0, bstm.build_cost_1[level]);
					record.resources.__set(1, bstm.build_resource_2[level]);
					record.amounts.__set(1, bstm.build_cost_2[level]);
				}
				
				this.lastOperation = record;
			}
			
			// A non-zero duration returns true with the build running. A zero duration finishes at
			// once: startBuildTime equals the clock, so FinishBuildInternal's time check passes,
			// it frees the worker, and its result is returned.
			return bstm.build_duration[level] != 0 || this.FinishBuildInternal(id, false);
		}
		
		
		/// <summary>
		/// Public entry for a build paid in premium; a null spendResources means spend.
		/// </summary>
		public virtual  bool BuildInstantly(string id, int level, object spendResources)
		{
			bool spendInternalResources = spendResources == default(object) || ( spendResources is bool ? ((bool) (spendResources) ) : global::haxe.lang.Runtime.toBool(spendResources) );
			return this.BuildInstantlyInternal(id, level, spendInternalResources, true);
		}
		
		
		/// <summary>
		/// Premium-paid build: runs BuildInternal without spending normal resources, completes the
		/// level at once, then charges the premium price of that level.
		/// </summary>
		public virtual  bool BuildInstantlyInternal(string id, int level, object spendResources, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			bool flag1 = spendResources == default(object) || ( spendResources is bool ? ((bool) (spendResources) ) : global::haxe.lang.Runtime.toBool(spendResources) );
			zaltanix.buildings.BuildingDynamicModel data = default(zaltanix.buildings.BuildingDynamicModel);
			int buildDuration = 0;
			int cost = 0;
			data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return false;
			}
			
			if (data.bIsBuilding == 1)
			{
				this.lastOperation = this.GenerateInvalidStateError(id, data.templateId);
				return false;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return false;
			}
			
			this.GetData(this.main_building_id);
			if (! (string.Equals(id, this.main_building_id)) )
			{
				
				if (this.GetData(this.main_building_id) == default(zaltanix.buildings.BuildingDynamicModel))
				{
					this.lastOperation = this.GenerateMissingMainBuildingError(id, data.templateId, this.time);
					return false;
				}
				
				if (! (this.CanBeBuiltByLevel(bstm.id, level)) )
				{
					this.lastOperation = this.GenerateInvalidMainBuildingLevelError(id, data.templateId, this.time);
					return false;
				}
				
			}
			
			if (level > bstm.build_cost_1.Length - 1)
			{
				this.lastOperation = this.GenerateMaxLevelReachedError(id, data.templateId, this.time);
				return false;
			}
			
			buildDuration = ((int) (bstm.build_duration[level]) );
			// Recording is off, so the lookup leaves lastOperation alone; the level is clamped
			// inside, though it already passed the max-level check above.
			cost = this.CalculateBuildPremiumCostInternal(id, level, false);
			if (bstm.build_duration[level] < 0)
			{
				this.lastOperation = this.GenerateInvalidDefinitionError(id, data.templateId, this.time);
				return false;
			}
			
			// Premium is checked against the full converted price of time and both resources for
			// this level.
			bool enough = this.HasEnoughResources(this.resources.GetPremiumId(), cost);
			if (flag1 && ! (enough) )
			{
				this.lastOperation = this.GenerateNoResourcesError(id, data.templateId, this.time);
				return false;
			}
			
			if (this.RequiresWorker(bstm.id))
			{
				// This releases a worker ahead of BuildInternal, which takes one again via
				// UseWorker, so the worker count is balanced across the two calls. A zero-duration
				// level has it freed again by FinishBuildInternal, so it is taken back below.
				this.FreeWorker(bstm.worker_required);
			}
			
			// No normal resources are spent and nothing is recorded; on failure the error written
			// by BuildInternal stays in lastOperation.
			if (! (this.BuildInternal(id, level, false, false)) )
			{
				return false;
			}
			
			// A timed level is completed by hand here instead of through FinishBuildInternal, so
			// no worker is freed and the worker count comes out even. Example: an instance at
			// level 0 building level 1 with duration 600 leaves this branch at level 1 and idle.
			if (buildDuration > 0)
			{
				data.bIsBuilding = 0;
				data.level++;
			}
			else if (this.RequiresWorker(bstm.id))
			{
				this.UseWorker(bstm.worker_required);
			}
			
			// The premium is spent only after the build succeeded; when not spending, the record
			// shows a cost of 0.
			if (flag1)
			{
				this.resources.Spend(this.resources.GetPremiumId(), cost);
			}
			else
			{
				cost = 0;
			}
			
			this.UpdateBoostStateInternal(id, false);
			// Read after the level moved up, so the reward is that of the new level. Example:
			// going from level 0 to 1 reads experience_reward[1] in either branch.
			int xp = ((int) (bstm.experience_reward[data.level]) );
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, this.resources.GetPremiumId());
				record.amounts.__set(0, cost);
				record.xp = xp;
				this.lastOperation = record;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// True for the "none" resource whatever the amount; otherwise compares the warehouse
		/// amount with the needed amount.
		/// </summary>
		public virtual  bool HasEnoughResources(string resource, int amount)
		{
			if (global::haxe.lang.Runtime.eq(resource, "none"))
			{
				return true;
			}
			
			int resourceAmount = this.resources.Get(resource);
			return resourceAmount >= amount;
		}
		
		
		/// <summary>
		/// Public entry; a still-running build is recorded.
		/// </summary>
		public virtual  bool CheckBuildCompletion(string id)
		{
			return this.CheckBuildCompletionInternal(id, true);
		}
		
		
		/// <summary>
		/// Reports whether the current construction is past its end time; bIsBuilding is not
		/// consulted.
		/// </summary>
		public virtual  bool CheckBuildCompletionInternal(string id, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return false;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return false;
			}
			
			// The end time uses the duration of the next level, data.level + 1. Example: start 100
			// with duration 60 gives 160; this check is true from 161 on, while
			// FinishBuildInternal already accepts 160.
			int t = data.startBuildTime + bstm.build_duration[data.level + 1];
			// A finished build returns true without writing a record.
			if (this.time > t)
			{
				return true;
			}
			
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				this.lastOperation = record;
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Public entry; the target level is passed in directly rather than taken from the
		/// instance.
		/// </summary>
		public virtual  int CalculateBuildRemainingTime(string id, int level)
		{
			return this.CalculateBuildRemainingTimeInternal(id, level, true);
		}
		
		
		/// <summary>
		/// Time left until startBuildTime plus the duration of the given level: 0 once past it, -1
		/// on a missing instance or template.
		/// </summary>
		public virtual  int CalculateBuildRemainingTimeInternal(string id, int level, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return -1;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return -1;
			}
			
			// The level is clamped into the range of build_cost_1, the same bound BuildInternal
			// uses for the top level.
			if (level < 0)
			{
				level = 0;
			}
			
			if (level >= bstm.build_cost_1.Length - 1)
			{
				level = bstm.build_cost_1.Length - 1;
			}
			
			int remaining = 0;
			// Example: start 100, duration 300 and clock 250 leave 150; at a clock of 450 the
			// result is 0.
			int t = data.startBuildTime + bstm.build_duration[level];
			remaining = t - this.time;
			// A zero result is returned without a record; a positive one is recorded when asked.
			if (remaining < 0)
			{
				return 0;
			}
			
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				this.lastOperation = record;
			}
			
			return remaining;
		}
		
		
		/// <summary>
		/// Public entry; the lookup is recorded.
		/// </summary>
		public virtual  int CalculateCreatePremiumCost(string templateId)
		{
			return this.CalculateCreatePremiumCostInternal(templateId, true);
		}
		
		
		/// <summary>
		/// Premium price of creating an instance of the template, -1 for an unknown template;
		/// CreateInstantlyInternal charges the same figure through BuildInstantlyInternal.
		/// </summary>
		public virtual  int CalculateCreatePremiumCostInternal(string templateId, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(templateId, this.time);
				return -1;
			}
			
			// Build time is priced through the warehouse under the "time" id alongside the two
			// resource costs; the conversion rates live in the warehouse.
			int timePremiumCost = this.resources.CalculateConversionToPremium("time", bstm.build_duration[0]);
			int resource1PremiumCost = this.resources.CalculateConversionToPremium(((string) (bstm.build_resource_1[0]) ), bstm.build_cost_1[0]);
			int resource2PremiumCost = this.resources.CalculateConversionToPremium(((string) (bstm.build_resource_2[0]) ), bstm.build_cost_2[0]);
			
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingTemplateId = templateId;
				this.lastOperation = record;
			}
			
			// The price is the plain sum of the three conversions.
			return timePremiumCost + resource1PremiumCost + resource2PremiumCost;
		}
		
		
		/// <summary>
		/// Public entry; the lookup is recorded.
		/// </summary>
		public virtual  int CalculateBuildPremiumCost(string id, int level)
		{
			return this.CalculateBuildPremiumCostInternal(id, level, true);
		}
		
		
		/// <summary>
		/// Same three-part premium price for an existing instance at a target level clamped into
		/// the levels of build_cost_1; -1 when the instance or its template is missing.
		/// </summary>
		public virtual  int CalculateBuildPremiumCostInternal(string id, int level, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return -1;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return -1;
			}
			
			if (level < 0)
			{
				level = 0;
			}
			
			if (level >= bstm.build_cost_1.Length - 1)
			{
				level = bstm.build_cost_1.Length - 1;
			}
			
			int timePremiumCost = this.resources.CalculateConversionToPremium("time", bstm.build_duration[level]);
			int resource1PremiumCost = this.resources.CalculateConversionToPremium(((string) (bstm.build_resource_1[level]) ), bstm.build_cost_1[level]);
			int resource2PremiumCost = this.resources.CalculateConversionToPremium(((string) (bstm.build_resource_2[level]) ), bstm.build_cost_2[level]);
			
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				this.lastOperation = record;
			}
			
			return timePremiumCost + resource1PremiumCost + resource2PremiumCost;
		}
		
		
		/// <summary>
		/// Public entry; the lookup is recorded.
		/// </summary>
		public virtual  int CalculateFinishPremiumCost(string id, int level)
		{
			return this.CalculateFinishPremiumCostInternal(id, level, true);
		}
		
		
		/// <summary>
		/// Premium price of finishing the given level's construction now: the time left from
		/// CalculateBuildRemainingTimeInternal, converted under "time".
		/// </summary>
		public virtual  int CalculateFinishPremiumCostInternal(string id, int level, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return -1;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return -1;
			}
			
			if (level < 0)
			{
				level = 0;
			}
			
			// Clamped against build_duration here, then clamped again against build_cost_1 inside
			// the remaining-time call.
			if (level >= bstm.build_duration.Length - 1)
			{
				level = bstm.build_duration.Length - 1;
			}
			
			// Instance and template were already found above, so this call cannot take its -1
			// paths; a finished build gives 0 remaining.
			int remainingBuildTime = this.CalculateBuildRemainingTimeInternal(id, level, false);
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				this.lastOperation = record;
			}
			
			return this.resources.CalculateConversionToPremium("time", remainingBuildTime);
		}
		
		
		/// <summary>
		/// Public entry; a completion is recorded with its reward.
		/// </summary>
		public virtual  bool FinishBuild(string id)
		{
			return this.FinishBuildInternal(id, true);
		}
		
		
		/// <summary>
		/// Completes a running construction once the clock reaches its end: raises the level,
		/// restarts production timing from now, frees the worker and records the completed level's
		/// experience reward.
		/// </summary>
		public virtual  bool FinishBuildInternal(string id, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return false;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return false;
			}
			
			// An idle instance gets an invalid-state error.
			if (data.bIsBuilding == 0)
			{
				this.lastOperation = this.GenerateInvalidStateError(data.id, data.templateId);
				return false;
			}
			
			// Same end time as CheckBuildCompletionInternal, but completion is allowed exactly at
			// it. Example: start 100 with duration 60 fails at a clock of 159 and succeeds at 160.
			int t = data.startBuildTime + bstm.build_duration[data.level + 1];
			if (this.time < t)
			{
				this.lastOperation = this.GenerateInvalidOperationError(data.id, data.templateId, this.time);
				return false;
			}
			
			// Read before the level changes, so index data.level + 1 is the level being completed.
			int xp = ((int) (bstm.experience_reward[data.level + 1]) );
			data.bIsBuilding = 0;
			// Production counts from completion, so the time spent building yields nothing.
			data.lastProductionTime = this.time;
			data.level++;
			// Gives back the worker BuildInternal took when this construction started.
			if (this.RequiresWorker(bstm.id))
			{
				this.FreeWorker(bstm.worker_required);
			}
			
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.xp = xp;
				this.lastOperation = record;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Public entry for finishing early with premium; a null spendResources means spend.
		/// </summary>
		public virtual  bool FinishBuildInstantly(string id, object spendResources)
		{
			bool spendInternalResources = spendResources == default(object) || ( spendResources is bool ? ((bool) (spendResources) ) : global::haxe.lang.Runtime.toBool(spendResources) );
			return this.FinishBuildInstantlyInternal(id, spendInternalResources, true);
		}
		
		
		/// <summary>
		/// Finishes the running construction now, paying the premium price of the time left when
		/// spending; the completion steps then match FinishBuildInternal.
		/// </summary>
		public virtual  bool FinishBuildInstantlyInternal(string id, object spendResources, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			bool flag1 = spendResources == default(object) || ( spendResources is bool ? ((bool) (spendResources) ) : global::haxe.lang.Runtime.toBool(spendResources) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return false;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return false;
			}
			
			if (data.bIsBuilding == 0)
			{
				this.lastOperation = this.GenerateInvalidStateError(data.id, bstm.id);
				return false;
			}
			
			int buildDuration = 0;
			int timeRemaining = 0;
			int cost = 0;
			// Duration of the level being built; a negative value marks the definition invalid.
			buildDuration = ((int) (bstm.build_duration[data.level + 1]) );
			if (buildDuration < 0)
			{
				this.lastOperation = this.GenerateInvalidDefinitionError(id, data.templateId, this.time);
				return false;
			}
			
			// Example: a duration of 600 started at 1000 with the clock at 1200 leaves 600 - 200 =
			// 400 to convert. Past the end the difference is negative and goes to the conversion
			// as is.
			timeRemaining = buildDuration - (this.time - data.startBuildTime);
			cost = this.resources.CalculateConversionToPremium("time", timeRemaining);
			if (flag1)
			{
				// A shortfall fails with a no-resources error before the instance changes.
				if (this.resources.GetPremium() < cost)
				{
					this.lastOperation = this.GenerateNoResourcesError(id, data.templateId, this.time);
					return false;
				}
				
				this.resources.Spend(this.resources.GetPremiumId(), cost);
			}
			
			// As in FinishBuildInternal, the reward is read for the level being completed, before
			// the increment.
			int xp = ((int) (bstm.experience_reward[data.level + 1]) );
			data.bIsBuilding = 0;
			data.lastProductionTime = this.time;
			data.level++;
			if (this.RequiresWorker(bstm.id))
			{
				this.FreeWorker(bstm.worker_required);
			}
			
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, this.resources.GetPremiumId());
				record.amounts.__set(0, cost);
				record.xp = xp;
				this.lastOperation = record;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Public entry; the refund is recorded.
		/// </summary>
		public virtual  bool CancelBuild(string id)
		{
			return this.CancelBuildInternal(id, true);
		}
		
		
		/// <summary>
		/// Stops a running construction, refunds the build costs of the level in progress into the
		/// warehouse, frees the worker, and removes the instance if it never reached level 0.
		/// </summary>
		public virtual  bool CancelBuildInternal(string id, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return false;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return false;
			}
			
			// Cancelling an idle instance returns false without writing an error.
			if (data.bIsBuilding == 0)
			{
				return false;
			}
			
			data.bIsBuilding = 0;
			// The refund reads the level being built, data.level + 1, the level BuildInternal
			// charged when it was started one above the current level.
			string resource1 = ((string) (bstm.build_resource_1[data.level + 1]) );
			int cost1 = ((int) (bstm.build_cost_1[data.level + 1]) );
			string resource2 = ((string) (bstm.build_resource_2[data.level + 1]) );
			int cost2 = ((int) (bstm.build_cost_2[data.level + 1]) );
			this.resources.Store(resource1, cost1);
			this.resources.Store(resource2, cost2);
			// Production restarts from now; the level stays as it was.
			data.lastProductionTime = this.time;
			if (this.RequiresWorker(bstm.id))
			{
				this.FreeWorker(bstm.worker_required);
			}
			
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, resource1);
				record.amounts.__set(0, cost1);
				record.resources.__set(1, resource2);
				record.amounts.__set(1, cost2);
				this.lastOperation = record;
			}
			
			// An instance that already had a level keeps it and the result is true. A first
			// construction at level -1 is destroyed without a record, which also lowers the
			// template counter, and the result of that removal is returned.
			return data.level >= 0 || this.DestroyInternal(id, false);
		}
		
		
		/// <summary>
		/// Public entry; the removal is recorded.
		/// </summary>
		public virtual  bool Destroy(string id)
		{
			return this.DestroyInternal(id, true);
		}
		
		
		/// <summary>
		/// Removes the instance and lowers its template counter by one; the instance's state,
		/// including a running construction, is not consulted.
		/// </summary>
		public virtual  bool DestroyInternal(string id, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return false;
			}
			
			this.buildings_data.remove(id);
			string templateId = data.templateId;
			haxe.ds.StringMap quantities = this.buildings_type_quantities;
			// Example: a counter of 3 becomes 2, which keeps CanBeBuiltByQuantity in step with the
			// instances that remain.
			int value = global::haxe.lang.Runtime.toInt((quantities.get(templateId))) - 1;
			quantities.set(templateId, value);
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				this.lastOperation = record;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Storage capacity for a resource from built instances whose level produces it at a zero
		/// rate, so pure storage buildings count and producers do not. Example: production [0, 0]
		/// and storage [500, 1000] at level 1 adds 1000.
		/// </summary>
		public virtual  int CalculateMaxCapacity(string resource)
		{
			int result = 0;
			{
				haxe.ds._StringMap.StringMapValueIterator value_iterator = new haxe.ds._StringMap.StringMapValueIterator(this.buildings_data);
				while (((bool) (value_iterator.hasNext()) ))
				{
					zaltanix.buildings.BuildingDynamicModel value = ((zaltanix.buildings.BuildingDynamicModel) (value_iterator.next()) );
					zaltanix.buildings.BuildingStaticModel template = this.GetTemplate(value.templateId);
					int level = value.level;
					if (level < 0)
					{
						level = 0;
					}
					
					// Clamped against resource_production, while resource_produced and
					// resource_storage are read with the same index.
					if (level >= template.resource_production.Length - 1)
					{
						level = template.resource_production.Length - 1;
					}
					
					if (value.level >= 0 && template.resource_produced[level] == resource)
					{
						if (template.resource_production[level] == 0)
						{
							result = result + template.resource_storage[level];
						}
						
					}
					
				}
				
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Sums the storedResources held inside instances whose template produces the resource;
		/// unlike the capacity sums, unbuilt level -1 instances are included, read at index 0.
		/// </summary>
		public virtual  int CalculateCurrentAmount(string resource)
		{
			int result = 0;
			{
				haxe.ds._StringMap.StringMapValueIterator value_iterator = new haxe.ds._StringMap.StringMapValueIterator(this.buildings_data);
				while (((bool) (value_iterator.hasNext()) ))
				{
					zaltanix.buildings.BuildingDynamicModel value = ((zaltanix.buildings.BuildingDynamicModel) (value_iterator.next()) );
					zaltanix.buildings.BuildingStaticModel template = this.GetTemplate(value.templateId);
					int level = value.level;
					if (level < 0)
					{
						level = 0;
					}
					
					if (level >= template.resource_storage.Length - 1)
					{
						level = template.resource_storage.Length - 1;
					}
					
					if (template.resource_produced[level] == resource)
					{
						result = result + ((int) (value.storedResources) );
					}
					
				}
				
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Public entry; the production is recorded.
		/// </summary>
		public virtual  int ProduceResources(string id)
		{
			return this.ProduceResourcesInternal(id, true);
		}
		
		
		/// <summary>
		/// Moves output accrued since lastProductionTime into the instance's storedResources for
		/// templates with produce_when_full set; the warehouse is not touched until
		/// CollectResourcesInternal.
		/// </summary>
		public virtual  int ProduceResourcesInternal(string id, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return 0;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return 0;
			}
			
			// Templates without produce_when_full go through ProduceCombinedResourcesInternal
			// instead.
			if (! (bstm.produce_when_full) )
			{
				this.lastOperation = this.GenerateInvalidOperationError(id, data.templateId, this.time);
				return 0;
			}
			
			// Only a built, idle instance produces.
			if (data.bIsBuilding == 1 || data.level < 0)
			{
				this.lastOperation = this.GenerateInvalidStateError(id, data.templateId);
				return 0;
			}
			
			int level = data.level;
			if (level < 0)
			{
				level = 0;
			}
			
			if (level > bstm.resource_production.Length - 1)
			{
				level = bstm.resource_production.Length - 1;
			}
			
			int amount = 0;
			// A non-positive rate at this level gives a no-production error.
			if (bstm.resource_production[level] <= 0)
			{
				this.lastOperation = this.GenerateNoProductionError(id, data.templateId, this.time);
				return 0;
			}
			
			// The boost extra is computed from boostStartTime and the template's boost_duration
			// whatever bIsBoosted says.
			double produceAmount = zaltanix.buildings.BuildingsController.CalculateProduction(((int) (bstm.resource_production[level]) ), data.lastProductionTime, data.boostStartTime, ((int) (bstm.boost_duration) ), ((double) (bstm.boost_factor) ), this.time);
			// Nothing accrued: a success record with amount 0 is written even with recording off,
			// and lastProductionTime stays as it was.
			if (produceAmount <= 0)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, bstm.resource_produced[level]);
				record.amounts.__set(0, amount);
				this.lastOperation = record;
				return 0;
			}
			
			// Whole units only, then capped by the space left in the instance's storage at this
			// level.
			amount = ((int) (global::System.Math.Floor(produceAmount)) );
			amount = ((int) (global::System.Math.Min(amount, bstm.resource_storage[level] - data.storedResources)) );
			data.storedResources += amount;
			// The part not stored, both the fraction and anything cut by the cap, is turned back
			// into time so it is still owed on the next call.
			double effectiveAmount = produceAmount - amount;
			double production = ((int) (bstm.resource_production[level]) ) / 3600.0;
			// Seconds per unit, rounded up. Example: rate 100 gives 3600 / 100 = 36.
			int timeIncrement = ((int) (global::System.Math.Ceiling(1 / production)) );
			int secondsToAddAsCollected = ((int) (global::System.Math.Floor(effectiveAmount * timeIncrement)) );
			// Example: rate 100 and 90 units since the last time with no boost: 2.5 accrued, 2
			// stored, 0.5 left × 36 = 18, so lastProductionTime becomes the clock minus 18. With
			// storage full nothing is stored and the timer stays about where it was.
			data.lastProductionTime = this.time - secondsToAddAsCollected;
			// Clears the boost flag once its window has passed.
			this.UpdateBoostStateInternal(id, false);
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, bstm.resource_produced[level]);
				// The record carries the production rate of this level, not the amount stored.
				record.amounts.__set(0, bstm.resource_production[level]);
				this.lastOperation = record;
			}
			
			return amount;
		}
		
		
		/// <summary>
		/// Public entry; the production is recorded.
		/// </summary>
		public virtual  int ProduceCombinedResources(string id)
		{
			return this.ProduceCombinedResourcesInternal(id, true);
		}
		
		
		/// <summary>
		/// Production for templates without produce_when_full, where the building's storage caps
		/// the warehouse stock plus what the instance holds; output goes into storedResources as in
		/// ProduceResourcesInternal.
		/// </summary>
		public virtual  int ProduceCombinedResourcesInternal(string id, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return 0;
			}
			
			// Unlike ProduceResourcesInternal, the state check runs before the template lookup.
			if (data.level < 0 || data.bIsBuilding == 1)
			{
				this.lastOperation = this.GenerateInvalidStateError(id, data.templateId);
				return 0;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return 0;
			}
			
			int level = data.level;
			if (level < 0)
			{
				level = 0;
			}
			
			if (level > bstm.resource_production.Length - 1)
			{
				level = bstm.resource_production.Length - 1;
			}
			
			int amount = 0;
			if (bstm.resource_production[level] <= 0)
			{
				this.lastOperation = this.GenerateNoProductionError(id, data.templateId, this.time);
				return 0;
			}
			
			// The reverse of ProduceResourcesInternal's test: produce_when_full templates are
			// refused here.
			if (bstm.produce_when_full)
			{
				this.lastOperation = this.GenerateInvalidOperationError(id, data.templateId, this.time);
				return 0;
			}
			
			double uncollectedAmount = zaltanix.buildings.BuildingsController.CalculateProduction(((int) (bstm.resource_production[level]) ), data.lastProductionTime, data.boostStartTime, ((int) (bstm.boost_duration) ), ((double) (bstm.boost_factor) ), this.time);
			// Nothing accrued: recorded even with recording off, carrying the rate rather than an
			// amount, with no change to the instance.
			if (uncollectedAmount <= 0)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, bstm.resource_produced[level]);
				record.amounts.__set(0, bstm.resource_production[level]);
				this.lastOperation = record;
				return 0;
			}
			
			amount = ((int) (global::System.Math.Floor(uncollectedAmount)) );
			int currentResource = this.resources.Get(bstm.resource_produced[level]) + data.storedResources;
			// Example: storage 1000, warehouse 950 and 30 stored leave room for 20, so an accrued
			// 45.5 is cut to 20 and the other 25.5 units are carried as time. A warehouse already
			// above the storage figure gives negative room.
			int maxCanAdd = bstm.resource_storage[level] - currentResource;
			amount = ((int) (global::System.Math.Min(amount, maxCanAdd)) );
			// With no room, lastProductionTime stays put and output keeps accruing toward the next
			// call.
			if (amount > 0)
			{
				data.storedResources += amount;
				double effectiveAmount = uncollectedAmount - amount;
				double production = ((int) (bstm.resource_production[level]) ) / 3600.0;
				int timeIncrement = ((int) (global::System.Math.Ceiling(1 / production)) );
				int secondsToAddAsCollected = ((int) (global::System.Math.Floor(effectiveAmount * timeIncrement)) );
				// Same carry-over into time as in ProduceResourcesInternal.
				data.lastProductionTime = this.time - secondsToAddAsCollected;
			}
			
			this.UpdateBoostStateInternal(id, false);
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, bstm.resource_produced[level]);
				// Unlike ProduceResourcesInternal, the record carries the amount stored, which can
				// be 0 or negative here.
				record.amounts.__set(0, amount);
				this.lastOperation = record;
			}
			
			return amount;
		}
		
		
		/// <summary>
		/// Public entry; the reset is recorded.
		/// </summary>
		public virtual  bool UpdateLastProductionTime(string id)
		{
			return this.UpdateLastProductionTimeInternal(id, true);
		}
		
		
		/// <summary>
		/// Restarts the production timer from now, dropping whatever had accrued; refused when the
		/// current level has no production, while the instance's build state is not checked.
		/// </summary>
		public virtual  bool UpdateLastProductionTimeInternal(string id, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return false;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return false;
			}
			
			int level = data.level;
			if (level < 0)
			{
				level = 0;
			}
			
			if (level > bstm.resource_production.Length - 1)
			{
				level = bstm.resource_production.Length - 1;
			}
			
			if (bstm.resource_production[level] <= 0)
			{
				this.lastOperation = this.GenerateNoProductionError(id, data.templateId, this.time);
				return false;
			}
			
			data.lastProductionTime = this.time;
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, bstm.resource_produced[level]);
				record.amounts.__set(0, bstm.resource_production[level]);
				this.lastOperation = record;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Public entry; the collection is recorded.
		/// </summary>
		public virtual  int CollectResources(string id)
		{
			return this.CollectResourcesInternal(id, true);
		}
		
		
		/// <summary>
		/// Empties the instance's storedResources into the warehouse and returns the amount; when
		/// storage was full it also restarts production timing from now.
		/// </summary>
		public virtual  int CollectResourcesInternal(string id, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			int amountToAdd = 0;
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return 0;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return 0;
			}
			
			int level = data.level;
			if (level < 0)
			{
				level = 0;
			}
			
			if (level > bstm.resource_production.Length - 1)
			{
				level = bstm.resource_production.Length - 1;
			}
			
			amountToAdd = data.storedResources;
			data.storedResources = 0;
			// The two branches follow the two production paths: produce_when_full templates
			// measure fullness against their own storage, the others against the warehouse stock
			// plus the collected amount.
			if (bstm.produce_when_full)
			{
				// Example: storage 500 with 500 collected resets the timer; 499 collected keeps
				// it, so accrual carries on.
				if (amountToAdd >= bstm.resource_storage[level])
				{
					data.lastProductionTime = this.time;
				}
				
			}
			else
			{
				// The warehouse stock is read before this store. Example: 200 collected with 800
				// in the warehouse and storage 1000 resets the timer.
				if (amountToAdd + this.resources.Get(bstm.resource_produced[level]) >= bstm.resource_storage[level])
				{
					data.lastProductionTime = this.time;
				}
				
			}
			
			// Stored even when the amount is 0; the instance's level and build state are not
			// checked beyond the clamp.
			this.resources.Store(bstm.resource_produced[level], amountToAdd);
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, bstm.resource_produced[level]);
				record.amounts.__set(0, amountToAdd);
				this.lastOperation = record;
			}
			
			return amountToAdd;
		}
		
		
		/// <summary>
		/// Public entry; the removal is recorded.
		/// </summary>
		public virtual  int RemoveResources(string id, int amount)
		{
			return this.RemoveResourcesInternal(id, amount, true);
		}
		
		
		/// <summary>
		/// Takes up to amount out of the instance's storedResources without adding it anywhere else
		/// and returns what was taken.
		/// </summary>
		public virtual  int RemoveResourcesInternal(string id, int amount, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			int amountToRemove = 0;
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return 0;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return 0;
			}
			
			int level = data.level;
			if (level < 0)
			{
				level = 0;
			}
			
			if (level > bstm.resource_production.Length - 1)
			{
				level = bstm.resource_production.Length - 1;
			}
			
			// Example: asking for 50 with 30 stored takes 30 and leaves 0.
			amountToRemove = ( amount <= data.storedResources ? amount : data.storedResources );
			data.storedResources -= amountToRemove;
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, bstm.resource_produced[level]);
				// Recorded as a negative amount to show the loss.
				record.amounts.__set(0, - amountToRemove);
				this.lastOperation = record;
			}
			
			return amountToRemove;
		}
		
		
		/// <summary>
		/// Public entry; the boost is recorded.
		/// </summary>
		public virtual  bool BoostProduction(string id)
		{
			return this.BoostProductionInternal(id, true);
		}
		
		
		/// <summary>
		/// Starts a boost from the current clock and pays the level's boost_cost in premium;
		/// refused while a boost is flagged.
		/// </summary>
		public virtual  bool BoostProductionInternal(string id, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return false;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return false;
			}
			
			// UpdateBoostStateInternal clears bIsBoosted once the window passes or a build starts,
			// after which a new boost is allowed.
			if (data.bIsBoosted == 1)
			{
				this.lastOperation = this.GenerateInvalidOperationError(id, data.templateId, this.time);
				return false;
			}
			
			int level = data.level;
			if (level < 0)
			{
				level = 0;
			}
			
			if (level > bstm.resource_production.Length - 1)
			{
				level = bstm.resource_production.Length - 1;
			}
			
			// Compared before any change, so a failed boost leaves the instance as it was.
			if (this.resources.GetPremium() < ((int) (bstm.boost_cost[level]) ))
			{
				this.lastOperation = this.GenerateNoResourcesError(id, data.templateId, this.time);
				return false;
			}
			
			// boostStartTime is the value the production maths reads.
			data.boostStartTime = this.time;
			data.bIsBoosted = 1;
			this.resources.Spend(this.resources.GetPremiumId(), ((int) (bstm.boost_cost[level]) ));
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				record.resources.__set(0, this.resources.GetPremiumId());
				record.amounts.__set(0, bstm.boost_cost[level]);
				this.lastOperation = record;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Time left in the boost window counted from boostStartTime, 0 once over; bIsBoosted is
		/// not consulted and no success record is written. Example: start 1000, length 3600, clock
		/// 2000 leaves 2600.
		/// </summary>
		public virtual  int CalculateRemainingBoostTime(string id)
		{
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return 0;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return 0;
			}
			
			int remaining = data.boostStartTime + bstm.boost_duration - this.time;
			if (remaining < 0)
			{
				return 0;
			}
			
			return remaining;
		}
		
		
		/// <summary>
		/// Public entry; the check is recorded.
		/// </summary>
		public virtual  bool UpdateBoostState(string id)
		{
			return this.UpdateBoostStateInternal(id, true);
		}
		
		
		/// <summary>
		/// Clears bIsBoosted when the window has passed or the instance is building, then returns
		/// whether it is still set.
		/// </summary>
		public virtual  bool UpdateBoostStateInternal(string id, object recordOperation)
		{
			bool flag = recordOperation == default(object) || ( recordOperation is bool ? ((bool) (recordOperation) ) : global::haxe.lang.Runtime.toBool(recordOperation) );
			zaltanix.buildings.BuildingDynamicModel data = this.GetData(id);
			if (data == default(zaltanix.buildings.BuildingDynamicModel))
			{
				this.lastOperation = this.GenerateMissingDataError(id, this.time);
				return false;
			}
			
			zaltanix.buildings.BuildingStaticModel bstm = this.GetTemplate(data.templateId);
			if (bstm == default(zaltanix.buildings.BuildingStaticModel))
			{
				this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
				return false;
			}
			
			if (data.bIsBoosted == 1)
			{
				
				// Strictly after the end: at exactly boostStartTime + boost_duration the flag
				// stays set.
				if (this.time > data.boostStartTime + bstm.boost_duration)
				{
					data.bIsBoosted = 0;
				}
				
				if (data.bIsBuilding == 1)
				{
					data.bIsBoosted = 0;
				}
				
			}
			
			if (flag)
			{
				zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
				record.time = this.time;
				record.success = true;
				record.errorCode = zaltanix.ErrorCodes.BuildingsNone;
				record.buildingDataId = id;
				record.buildingTemplateId = data.templateId;
				this.lastOperation = record;
			}
			
			return data.bIsBoosted == 1;
		}
		
		
		/// <summary>
		/// Each error builder returns a failed record with a message, an error code and the ids
		/// involved, and the callers store it in lastOperation; this one sets only the template id.
		/// </summary>
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateMissingTemplateError(string templateId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat("Missing template with id ", templateId);
			record.errorCode = zaltanix.ErrorCodes.BuildingsInvalidTemplateId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		/// <summary>
		/// Error for an unknown instance id; only the instance id is set.
		/// </summary>
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateMissingDataError(string dataId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat("Missing instance with id ", dataId);
			record.errorCode = zaltanix.ErrorCodes.BuildingsInvalidInstanceId;
			record.buildingDataId = dataId;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateMissingMainBuildingError(string dataId, string templateId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Missing main building to build ", dataId), " with template "), templateId);
			record.errorCode = zaltanix.ErrorCodes.BuildingsMainBuildingMissing;
			record.buildingDataId = dataId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateMaxQuantityReachedError(string dataId, string templateId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Max amount of buildings of type ", templateId), " when building "), dataId);
			record.errorCode = zaltanix.ErrorCodes.BuildingsMaxQuantityReached;
			record.buildingDataId = dataId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateInvalidDefinitionError(string dataId, string templateId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Building construction definition with template ", templateId), " is invalid.");
			record.errorCode = zaltanix.ErrorCodes.BuildingsInvalidDefinition;
			record.buildingDataId = dataId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateMaxLevelReachedError(string dataId, string templateId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Building ", dataId), " with template "), templateId), " has reached max level.");
			record.errorCode = zaltanix.ErrorCodes.BuildingsMaxLevelReached;
			record.buildingDataId = dataId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateNoResourcesError(string dataId, string templateId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Not enough resource to build ", dataId), " with template "), templateId);
			record.errorCode = zaltanix.ErrorCodes.BuildingsNoResources;
			record.buildingDataId = dataId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateNoProductionError(string dataId, string templateId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Building ", dataId), " with template "), templateId), " has no production defined.");
			record.errorCode = zaltanix.ErrorCodes.BuildingsNoProduction;
			record.buildingDataId = dataId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateInvalidOperationError(string dataId, string templateId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Invalid operation over ", dataId), " with template "), templateId);
			record.errorCode = zaltanix.ErrorCodes.BuildingsInvalidOperation;
			record.buildingDataId = dataId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateInvalidMainBuildingLevelError(string dataId, string templateId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Main building level requirement not met by ", dataId), " with template "), templateId);
			record.errorCode = zaltanix.ErrorCodes.BuildingsInvalidMainBuildingLevel;
			record.buildingDataId = dataId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		/// <summary>
		/// Takes its timestamp from the controller's clock rather than a parameter, as do
		/// GenerateIdUsedError, GenerateInvalidStateError and GenerateAllWorkersUsedError.
		/// </summary>
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateInvalidIdError(string id)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = this.time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Id ", id), " is not valid for new buildings. It should contain at least a letter.");
			record.errorCode = zaltanix.ErrorCodes.BuildingsInvalidId;
			record.buildingDataId = id;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateIdUsedError(string id)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = this.time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Id ", id), " is already in use by another building. Use unique Ids.");
			record.errorCode = zaltanix.ErrorCodes.BuildingUsedId;
			record.buildingDataId = id;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateInvalidStateError(string dataId, string templateId)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = this.time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Building ", dataId), " with template "), templateId), " is in a state where the operation can't be performed.");
			record.errorCode = zaltanix.ErrorCodes.BuildingStateInvalid;
			record.buildingDataId = dataId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateWorkerNotAvailableError(string dataId, string templateId, int time)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = time;
			record.success = false;
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Building ", dataId), " with template "), templateId), " needs a worker but there is none available.");
			record.errorCode = zaltanix.ErrorCodes.BuildingsWorkerNotAvailable;
			record.buildingDataId = dataId;
			record.buildingTemplateId = templateId;
			return record;
		}
		
		
		/// <summary>
		/// Error from the capacity test in IsWorkerAvailable; it names no building, so both id
		/// fields are blank.
		/// </summary>
		public virtual  zaltanix.buildings.records.BuildingOperationRecord GenerateAllWorkersUsedError(int currentWorkersUsed, int workersCapacity, int workersInResources)
		{
			zaltanix.buildings.records.BuildingOperationRecord record = new zaltanix.buildings.records.BuildingOperationRecord();
			record.time = this.time;
			record.success = false;
			// Example: 3 in use, capacity 3 and 0 in the warehouse give "There are 3/3 workers
			// being used, so no more workers can be used." followed by the warehouse count.
			record.message = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("There are ", global::haxe.lang.Runtime.toString(currentWorkersUsed)), "/"), global::haxe.lang.Runtime.toString(workersCapacity)), " workers being used, so no more workers can be used. (Workers in resources = "), global::haxe.lang.Runtime.toString(workersInResources));
			record.errorCode = zaltanix.ErrorCodes.BuildingsMaxWorkersUsed;
			record.buildingDataId = "";
			record.buildingTemplateId = "";
			return record;
		}
		
		
		/// <summary>
		/// Dynamic numeric write by field-name hash; only the clock is handled here, with the value
		/// truncated to int, and every other name goes to the base class.
		/// </summary>
		public override  double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			switch (hash)
			{
				
				case 1291635725:
				{
					this.time = ((int) (value) );
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic write by field-name hash for the seven fields, casting the value to each field's
		/// type; unknown hashes go to the base class.
		/// </summary>
		public override  object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			switch (hash)
			{
				
				case 511270641:
				{
					this.lastOperation = ( (zaltanix.buildings.records.BuildingOperationRecord) (value) );
					return value;
				}
				
				
				case 967890917:
				{
					this.resources = ( (zaltanix.resources.ResourcesWarehouse) (value) );
					return value;
				}
				
				
				case 1291635725:
				{
					this.time = ( (int) (global::haxe.lang.Runtime.toInt(value)) );
					return value;
				}
				
				
				case 745957312:
				{
					this.main_building_id = global::haxe.lang.Runtime.toString(value);
					return value;
				}
				
				
				case 220211534:
				{
					this.buildings_type_quantities = ( (haxe.ds.StringMap) (value) );
					return value;
				}
				
				
				case 504767018:
				{
					this.buildings_data = ( (haxe.ds.StringMap) (value) );
					return value;
				}
				
				
				case 1598881529:
				{
					this.buildings_templates = ( (haxe.ds.StringMap) (value) );
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic read by name hash: method names return a closure bound to this instance, field
		/// names return the field's value, and anything else goes to the base class.
		/// </summary>
		public override  object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				
				case 356314178:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateAllWorkersUsedError", 356314178)) );
				}
				
				
				case 546998911:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateWorkerNotAvailableError", 546998911)) );
				}
				
				
				case 1724487353:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateInvalidStateError", 1724487353)) );
				}
				
				
				case 748609435:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateIdUsedError", 748609435)) );
				}
				
				
				case 1479059947:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateInvalidIdError", 1479059947)) );
				}
				
				
				case 178786195:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateInvalidMainBuildingLevelError", 178786195)) );
				}
				
				
				case 954679779:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateInvalidOperationError", 954679779)) );
				}
				
				
				case 1001725113:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateNoProductionError", 1001725113)) );
				}
				
				
				case 981457721:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateNoResourcesError", 981457721)) );
				}
				
				
				case 389403691:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateMaxLevelReachedError", 389403691)) );
				}
				
				
				case 1773151027:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateInvalidDefinitionError", 1773151027)) );
				}
				
				
				case 108044272:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateMaxQuantityReachedError", 108044272)) );
				}
				
				
				case 1437833450:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateMissingMainBuildingError", 1437833450)) );
				}
				
				
				case 728564333:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateMissingDataError", 728564333)) );
				}
				
				
				case 599833053:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GenerateMissingTemplateError", 599833053)) );
				}
				
				
				case 1262132692:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "UpdateBoostStateInternal", 1262132692)) );
				}
				
				
				case 1790421879:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "UpdateBoostState", 1790421879)) );
				}
				
				
				case 578804192:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateRemainingBoostTime", 578804192)) );
				}
				
				
				case 1011188281:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "BoostProductionInternal", 1011188281)) );
				}
				
				
				case 632627932:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "BoostProduction", 632627932)) );
				}
				
				
				case 582674238:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "RemoveResourcesInternal", 582674238)) );
				}
				
				
				case 1532721889:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "RemoveResources", 1532721889)) );
				}
				
				
				case 483852120:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CollectResourcesInternal", 483852120)) );
				}
				
				
				case 215279867:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CollectResources", 215279867)) );
				}
				
				
				case 1770415234:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "UpdateLastProductionTimeInternal", 1770415234)) );
				}
				
				
				case 1480987685:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "UpdateLastProductionTime", 1480987685)) );
				}
				
				
				case 1255560797:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "ProduceCombinedResourcesInternal", 1255560797)) );
				}
				
				
				case 901985024:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "ProduceCombinedResources", 901985024)) );
				}
				
				
				case 1854255394:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "ProduceResourcesInternal", 1854255394)) );
				}
				
				
				case 1524089029:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "ProduceResources", 1524089029)) );
				}
				
				
				case 1232214475:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateCurrentAmount", 1232214475)) );
				}
				
				
				case 1829259352:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateMaxCapacity", 1829259352)) );
				}
				
				
				case 2064048695:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "DestroyInternal", 2064048695)) );
				}
				
				
				case 1909937370:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "Destroy", 1909937370)) );
				}
				
				
				case 1783255697:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CancelBuildInternal", 1783255697)) );
				}
				
				
				case 1027988276:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CancelBuild", 1027988276)) );
				}
				
				
				case 1192687824:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "FinishBuildInstantlyInternal", 1192687824)) );
				}
				
				
				case 549628531:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "FinishBuildInstantly", 549628531)) );
				}
				
				
				case 1388276760:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "FinishBuildInternal", 1388276760)) );
				}
				
				
				case 1176671675:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "FinishBuild", 1176671675)) );
				}
				
				
				case 1619880168:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateFinishPremiumCostInternal", 1619880168)) );
				}
				
				
				case 1094664843:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateFinishPremiumCost", 1094664843)) );
				}
				
				
				case 117903481:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateBuildPremiumCostInternal", 117903481)) );
				}
				
				
				case 354316572:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateBuildPremiumCost", 354316572)) );
				}
				
				
				case 769503199:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateCreatePremiumCostInternal", 769503199)) );
				}
				
				
				case 1733573250:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateCreatePremiumCost", 1733573250)) );
				}
				
				
				case 41253720:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateBuildRemainingTimeInternal", 41253720)) );
				}
				
				
				case 1905747195:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateBuildRemainingTime", 1905747195)) );
				}
				
				
				case 1778041215:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CheckBuildCompletionInternal", 1778041215)) );
				}
				
				
				case 188132386:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CheckBuildCompletion", 188132386)) );
				}
				
				
				case 832647675:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "HasEnoughResources", 832647675)) );
				}
				
				
				case 432805405:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "BuildInstantlyInternal", 432805405)) );
				}
				
				
				case 1897083584:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "BuildInstantly", 1897083584)) );
				}
				
				
				case 1798777963:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "BuildInternal", 1798777963)) );
				}
				
				
				case 1310214926:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "Build", 1310214926)) );
				}
				
				
				case 1656067663:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CreateInstantlyInternal", 1656067663)) );
				}
				
				
				case 1286090994:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CreateInstantly", 1286090994)) );
				}
				
				
				case 621181561:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CreateInternal", 621181561)) );
				}
				
				
				case 816044828:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "Create", 816044828)) );
				}
				
				
				case 782420704:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GetMainBuildingRequirement", 782420704)) );
				}
				
				
				case 1511312483:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CanBeBuiltByResources", 1511312483)) );
				}
				
				
				case 945255170:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CanBeBuiltByLevel", 945255170)) );
				}
				
				
				case 1659825357:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CanBeBuiltByQuantity", 1659825357)) );
				}
				
				
				case 1457950892:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "RequiresWorker", 1457950892)) );
				}
				
				
				case 2062487146:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "FreeWorker", 2062487146)) );
				}
				
				
				case 570138629:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "UseWorker", 570138629)) );
				}
				
				
				case 2043571329:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "IsWorkerAvailable", 2043571329)) );
				}
				
				
				case 16869715:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateWorkersInUse", 16869715)) );
				}
				
				
				case 716182462:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "CalculateWorkerCapacity", 716182462)) );
				}
				
				
				case 1656466052:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "IsIdAvailable", 1656466052)) );
				}
				
				
				case 240011533:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "IsValidId", 240011533)) );
				}
				
				
				case 2086845142:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "UpdateTime", 2086845142)) );
				}
				
				
				case 542331863:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "TemplatesList", 542331863)) );
				}
				
				
				case 909350062:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "RemoveData", 909350062)) );
				}
				
				
				case 1647783360:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GetData", 1647783360)) );
				}
				
				
				case 913195728:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "GetTemplate", 913195728)) );
				}
				
				
				case 1841088930:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "QuantityOf", 1841088930)) );
				}
				
				
				case 1429782220:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "SetData", 1429782220)) );
				}
				
				
				case 2131056407:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "SetTemplates", 2131056407)) );
				}
				
				
				case 1475812919:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "ClearData", 1475812919)) );
				}
				
				
				case 2063479756:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "ClearTemplates", 2063479756)) );
				}
				
				
				case 1535697261:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "Clear", 1535697261)) );
				}
				
				
				case 815032112:
				{
					return ((haxe.lang.Function) (new haxe.lang.Closure(this, "Init", 815032112)) );
				}
				
				
				case 511270641:
				{
					return this.lastOperation;
				}
				
				
				case 967890917:
				{
					return this.resources;
				}
				
				
				case 1291635725:
				{
					return this.time;
				}
				
				
				case 745957312:
				{
					return this.main_building_id;
				}
				
				
				case 220211534:
				{
					return this.buildings_type_quantities;
				}
				
				
				case 504767018:
				{
					return this.buildings_data;
				}
				
				
				case 1598881529:
				{
					return this.buildings_templates;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic numeric read by name hash; only the clock is served here.
		/// </summary>
		public override  double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			switch (hash)
			{
				
				case 1291635725:
				{
					return ((double) (this.time) );
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic call by method-name hash: each case converts the arguments in dynargs with the
		/// runtime helpers and calls the method, passing the optional flag arguments through as
		/// objects so the methods' own null handling applies.
		/// </summary>
		public override  object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash)
			{
				
				case 356314178:
				{
					return this.GenerateAllWorkersUsedError(((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(0))) ), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(2))) ));
				}
				
				
				case 546998911:
				{
					return this.GenerateWorkerNotAvailableError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(2))) ));
				}
				
				
				case 1724487353:
				{
					return this.GenerateInvalidStateError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)));
				}
				
				
				case 748609435:
				{
					return this.GenerateIdUsedError(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1479059947:
				{
					return this.GenerateInvalidIdError(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 178786195:
				{
					return this.GenerateInvalidMainBuildingLevelError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(2))) ));
				}
				
				
				case 954679779:
				{
					return this.GenerateInvalidOperationError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(2))) ));
				}
				
				
				case 1001725113:
				{
					return this.GenerateNoProductionError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(2))) ));
				}
				
				
				case 981457721:
				{
					return this.GenerateNoResourcesError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(2))) ));
				}
				
				
				case 389403691:
				{
					return this.GenerateMaxLevelReachedError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(2))) ));
				}
				
				
				case 1773151027:
				{
					return this.GenerateInvalidDefinitionError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(2))) ));
				}
				
				
				case 108044272:
				{
					return this.GenerateMaxQuantityReachedError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(2))) ));
				}
				
				
				case 1437833450:
				{
					return this.GenerateMissingMainBuildingError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(2))) ));
				}
				
				
				case 728564333:
				{
					return this.GenerateMissingDataError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ));
				}
				
				
				case 599833053:
				{
					return this.GenerateMissingTemplateError(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ));
				}
				
				
				case 1262132692:
				{
					return this.UpdateBoostStateInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 1790421879:
				{
					return this.UpdateBoostState(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 578804192:
				{
					return this.CalculateRemainingBoostTime(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1011188281:
				{
					return this.BoostProductionInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 632627932:
				{
					return this.BoostProduction(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 582674238:
				{
					return this.RemoveResourcesInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ), dynargs.__get(2));
				}
				
				
				case 1532721889:
				{
					return this.RemoveResources(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ));
				}
				
				
				case 483852120:
				{
					return this.CollectResourcesInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 215279867:
				{
					return this.CollectResources(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1770415234:
				{
					return this.UpdateLastProductionTimeInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 1480987685:
				{
					return this.UpdateLastProductionTime(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1255560797:
				{
					return this.ProduceCombinedResourcesInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 901985024:
				{
					return this.ProduceCombinedResources(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1854255394:
				{
					return this.ProduceResourcesInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 1524089029:
				{
					return this.ProduceResources(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1232214475:
				{
					return this.CalculateCurrentAmount(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1829259352:
				{
					return this.CalculateMaxCapacity(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 2064048695:
				{
					return this.DestroyInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 1909937370:
				{
					return this.Destroy(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1783255697:
				{
					return this.CancelBuildInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 1027988276:
				{
					return this.CancelBuild(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1192687824:
				{
					return this.FinishBuildInstantlyInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1), dynargs.__get(2));
				}
				
				
				case 549628531:
				{
					return this.FinishBuildInstantly(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 1388276760:
				{
					return this.FinishBuildInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 1176671675:
				{
					return this.FinishBuild(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1619880168:
				{
					return this.CalculateFinishPremiumCostInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ), dynargs.__get(2));
				}
				
				
				case 1094664843:
				{
					return this.CalculateFinishPremiumCost(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ));
				}
				
				
				case 117903481:
				{
					return this.CalculateBuildPremiumCostInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ), dynargs.__get(2));
				}
				
				
				case 354316572:
				{
					return this.CalculateBuildPremiumCost(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ));
				}
				
				
				case 769503199:
				{
					return this.CalculateCreatePremiumCostInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 1733573250:
				{
					return this.CalculateCreatePremiumCost(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 41253720:
				{
					return this.CalculateBuildRemainingTimeInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ), dynargs.__get(2));
				}
				
				
				case 1905747195:
				{
					return this.CalculateBuildRemainingTime(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ));
				}
				
				
				case 1778041215:
				{
					return this.CheckBuildCompletionInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 188132386:
				{
					return this.CheckBuildCompletion(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 832647675:
				{
					return this.HasEnoughResources(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ));
				}
				
				
				case 432805405:
				{
					return this.BuildInstantlyInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ), dynargs.__get(2), dynargs.__get(3));
				}
				
				
				case 1897083584:
				{
					return this.BuildInstantly(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ), dynargs.__get(2));
				}
				
				
				case 1798777963:
				{
					return this.BuildInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ), dynargs.__get(2), dynargs.__get(3));
				}
				
				
				case 1310214926:
				{
					return this.Build(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ), dynargs.__get(2));
				}
				
				
				case 1656067663:
				{
					return this.CreateInstantlyInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), dynargs.__get(2), dynargs.__get(3));
				}
				
				
				case 1286090994:
				{
					return this.CreateInstantly(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), dynargs.__get(2));
				}
				
				
				case 621181561:
				{
					return this.CreateInternal(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), dynargs.__get(2), dynargs.__get(3));
				}
				
				
				case 816044828:
				{
					return this.Create(global::haxe.lang.Runtime.toString(dynargs.__get(0)), global::haxe.lang.Runtime.toString(dynargs.__get(1)), dynargs.__get(2));
				}
				
				
				case 782420704:
				{
					return this.GetMainBuildingRequirement(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ));
				}
				
				
				case 1511312483:
				{
					return this.CanBeBuiltByResources(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ));
				}
				
				
				case 945255170:
				{
					return this.CanBeBuiltByLevel(global::haxe.lang.Runtime.toString(dynargs.__get(0)), ((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(1))) ));
				}
				
				
				case 1659825357:
				{
					return this.CanBeBuiltByQuantity(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1457950892:
				{
					return this.RequiresWorker(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				// Void methods break out of the switch and fall through to the null return below.
				case 2062487146:
				{
					this.FreeWorker(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
					break;
				}
				
				
				case 570138629:
				{
					this.UseWorker(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
					break;
				}
				
				
				case 2043571329:
				{
					return this.IsWorkerAvailable(global::haxe.lang.Runtime.toString(dynargs.__get(0)), dynargs.__get(1));
				}
				
				
				case 16869715:
				{
					return this.CalculateWorkersInUse(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 716182462:
				{
					return this.CalculateWorkerCapacity(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1656466052:
				{
					return this.IsIdAvailable(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 240011533:
				{
					return this.IsValidId(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 2086845142:
				{
					this.UpdateTime(((int) (global::haxe.lang.Runtime.toInt(dynargs.__get(0))) ));
					break;
				}
				
				
				case 542331863:
				{
					return this.TemplatesList();
				}
				
				
				case 909350062:
				{
					this.RemoveData(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
					break;
				}
				
				
				case 1647783360:
				{
					return this.GetData(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 913195728:
				{
					return this.GetTemplate(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1841088930:
				{
					return this.QuantityOf(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 1429782220:
				{
					this.SetData(((haxe.root.Array) (dynargs.__get(0)) ));
					break;
				}
				
				
				case 2131056407:
				{
					this.SetTemplates(((haxe.root.Array) (dynargs.__get(0)) ));
					break;
				}
				
				
				case 1475812919:
				{
					this.ClearData();
					break;
				}
				
				
				case 2063479756:
				{
					this.ClearTemplates();
					break;
				}
				
				
				case 1535697261:
				{
					this.Clear();
					break;
				}
				
				
				case 815032112:
				{
					this.Init(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			// Result of every void method called this way.
			return default(object);
		}
		
		
		/// <summary>
		/// Adds the seven field names for reflection, then the base class's names.
		/// </summary>
		public override  void __hx_getFields(haxe.root.Array baseArr)
		{
			baseArr.push("lastOperation");
			baseArr.push("resources");
			baseArr.push("time");
			baseArr.push("main_building_id");
			baseArr.push("buildings_type_quantities");
			baseArr.push("buildings_data");
			baseArr.push("buildings_templates");
			{
				base.__hx_getFields(baseArr);
			}
			
		}
		
		/// <summary>
		/// Skips initialisation: every field keeps its default, so the maps and the warehouse are
		/// null until assigned.
		/// </summary>
		public BuildingsController(haxe.lang.EmptyObject empty)
		{
		}
		
		/// <summary>
		/// Shared warehouse through which build costs, refunds, premium payments, workers and
		/// collected output all pass.
		/// </summary>
		public  zaltanix.resources.ResourcesWarehouse resources;
		
		/// <summary>
		/// Result of the latest operation: most failures write an error here, success records only
		/// when recording is on.
		/// </summary>
		public  zaltanix.buildings.records.BuildingOperationRecord lastOperation;
		
		/// <summary>
		/// Template id to BuildingStaticModel.
		/// </summary>
		public  haxe.ds.StringMap buildings_templates;
		
		/// <summary>
		/// Instance id to BuildingDynamicModel.
		/// </summary>
		public  haxe.ds.StringMap buildings_data;
		
		/// <summary>
		/// Template id to the number of instances; the create paths and SetData raise it,
		/// DestroyInternal lowers it, RemoveData leaves it.
		/// </summary>
		public  haxe.ds.StringMap buildings_type_quantities;
		
		/// <summary>
		/// Instance id of the main building, whose level gates the other templates' counts and
		/// levels.
		/// </summary>
		public  string main_building_id;
		
		/// <summary>
		/// Clock set by UpdateTime; build durations use its units, and production rates are spread
		/// over 3600 of them.
		/// </summary>
		public  int time;
	}
}
