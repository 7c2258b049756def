/*
 * Holds the local user's profile, clan, social-network, arena, shield and reward-timing data.
 * nick, elo and each resource amount are UniRx ReactiveProperty values, so observers are notified
 * when they change. Newtonsoft.Json attributes decide what is serialized, and resources and
 * tutorial state are excluded. Call LoadResources to seed or merge resource amounts, and call Init
 * after injection to restore the video reward timestamp from local player storage.
 */
using zaltanix.json;
using zaltanix.coreserver.controllers;
using Zaltanix.Frameworks.MVC;
using Newtonsoft.Json;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Zenject;
using UTools;

namespace zaltanix.corebase.user
{
    public class UserModel : IModel
    {
        [Inject]
		protected IJsonSystem _jsonSystem = null;
        
        /// <summary>
        /// Marked explicitly for serialization even though it is a reactive wrapper rather than a
        /// plain string.
        /// </summary>
        [JsonProperty]
        public ReactiveProperty<string> nick = new ReactiveProperty<string>("");
		public string device = "";
		public int funnel = -1;
        public string data = "";

        // Clan user data
        public string clanId;
        public string clanName;
        public IDictionary<string,string> clanVisuals;
        public int clanLeaveDate;
        public int clanExpelDate;

        protected Dictionary<string, ReactiveProperty<int>> _resources = new Dictionary<string, ReactiveProperty<int>>();
        /// <summary>
        /// Excluded from JSON, so it is filled only through LoadResources.
        /// </summary>
        [JsonIgnore]
		public Dictionary<string, ReactiveProperty<int>> resources = new Dictionary<string, ReactiveProperty<int>>();

        public ReactiveProperty<int> elo = new ReactiveProperty<int>(0);

        public bool isfirstSessionOfDay = false;

        #region TUTORIAL
        [JsonIgnore]
        public bool isTutorialRunning = false;
        [JsonIgnore]
        public string currentTutorialId = null;
        #endregion

        #region UNCLASSIFIED
        public string id_user = "";
        public int first_session;
        #endregion

		#region SOCIAL_NETWORK
		public Dictionary<string,SocialNetworkData> social_network_data = new Dictionary<string, SocialNetworkData>();
        #endregion

        #region TIMESUMMARY
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
		public int data_save_time;
		#endregion

		#region ARENA
		public string arena_rank = "notRanked";
		public string last_attack_recieved = "";
        #endregion

        #region SHIELD
        public string shield_until = "";
        #endregion

        #region VIDEO REWARD
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public int video_reward_time;
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public int video_reward_steps;
        /// <summary>
        /// Local-storage key shared by SetVideoRewardTime and GetVideoRewardTime.
        /// </summary>
        private string KeyVideoRewardTime = "VideoRewardTime";
        #endregion
        
		/// <summary>
		/// Defaults are seeded only when both the saved and the current dictionaries are empty; on
		/// a first run that gives, for example, gold 10, gems 30 and lives 5. Otherwise saved
		/// amounts overwrite existing entries' Value, keeping the same ReactiveProperty so
		/// subscribers are notified, and unknown keys are added. Keys absent from the save keep
		/// their current values.
		/// </summary>
		public void LoadResources(Dictionary<string, int> saveResources)
		{
            	if (saveResources.Count == 0 && resources.Count == 0)
				{
                    resources.Add("gold", new ReactiveProperty<int>(10));
                    resources.Add("gems", new ReactiveProperty<int>(30));
					resources.Add("lives", new ReactiveProperty<int>(5));

                    //building resources
                    resources.Add("wood", new ReactiveProperty<int>(10));
                    resources.Add("builder", new ReactiveProperty<int>(1));
					resources.Add("scientist", new ReactiveProperty<int>(1));

					//Premium, temporal resources and event resources
					resources.Add("none", new ReactiveProperty<int>());			// Temporal default resource
					resources.Add("time", new ReactiveProperty<int>());
					resources.Add("event_resource", new ReactiveProperty<int>());
				}
				else
				{
					foreach (KeyValuePair<string, int> res in saveResources)
					{
						if (resources.ContainsKey(res.Key))
						{
							resources[res.Key].Value = res.Value;
						}
						else
						{
							resources.Add(res.Key, new ReactiveProperty<int>(res.Value));
						}
					}
				}
			}

		#region PROPERTIES
		/// <summary>
		/// The setter discards assigned values, so Id always reflects id_user.
		/// </summary>
		public string Id
		{
			get{ return id_user; }
			set{}
		}

		public string LastAttackRecieved
		{
			get { return last_attack_recieved; }
			set { }
		}

		#region SHIELD PROPERTIES
		public string ShieldUntil
		{
			get { return shield_until; }
			set { }
		}

		#endregion

		#region SOCIAL NETWORK PROPERTIES
		/// <summary>
		/// Linked as soon as at least one social-network entry exists.
		/// </summary>
		public bool IsUserModelLinked
		{
			get { return social_network_data.Values.Count > 0; }
		}

		#endregion

		/// <summary>
		/// Needed by SetVideoRewardTime, which fails if this has not been injected.
		/// </summary>
		[Inject]
		protected ServerTimeController _serverTimeController = null;

		#region CONTROLLER FUNCTIONS
		public void Init()
		{
			GetVideoRewardTime();
		}

		/// <summary>
		/// Writes the current server timestamp to both the field and persistent storage so the two
		/// stay equal.
		/// </summary>
		public void SetVideoRewardTime()
		{
			video_reward_time = _serverTimeController.GetServerTimestamp();
			UPlayerUtils.Save(KeyVideoRewardTime, video_reward_time);
		}

		/// <summary>
		/// Reloads the timestamp from persistent storage, giving 0 when nothing was saved.
		/// </summary>
		public void GetVideoRewardTime()
		{
			video_reward_time = UPlayerUtils.GetInt(KeyVideoRewardTime, 0);
		}
        #endregion
		#endregion

        /// <summary>
        /// Value type for the social_network_data dictionary entries.
        /// </summary>
        public class SocialNetworkData
		{
			public string id;
			public string social_network;
			public string real_name;
			public string email;
			public string extra;
		}

        
    }
}
