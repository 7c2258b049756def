/*
 * Server call that stores save data. The time, name and body setters each add a request parameter
 * rather than keep a value, and OnInject adds the session and sets the command.
 */
using Newtonsoft.Json;
using UnityEngine;
using Zenject;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;

namespace Zaltanix.IdleMarket.Saves
{
	public class CallSaveData : CallBase
	{
		[JsonIgnore]
		public int dataTime
		{
			set 
			{
				// The time is sent as its string form.
				this.AddParameter("data_time",value.ToString());
			}
		}
		[JsonIgnore]
		public string dataName
		{
			set 
			{
				this.AddParameter("data_name",value);
			}
		}

		[JsonIgnore]
		public string body
		{
			set 
			{
				this.AddParameter("body",value);
			}
		}

		[Inject]
		public CoreServerSettings serverSettings;
		[Inject]
		public void OnInject()
		{
			this.AddParameter("session", serverSettings.session);
			this.command = "/Save/SaveData";
		}

		public class Factory : CallCreator<CallSaveData>
		{
			
		}
	}
}
