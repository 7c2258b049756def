/*
 * Server call that loads named save data. Injection adds the session parameter and sets the
 * command, and setting dataName adds the data_name parameter.
 */
using Newtonsoft.Json;
using UnityEngine;
using Zenject;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;

namespace Zaltanix.IdleMarket.Saves
{
	public class CallLoadData : CallBase
	{
		[JsonIgnore]
		public string dataName
		{
			set
			{
				this.AddParameter("data_name",value);
			}
		}

		[Inject]
		public CoreServerSettings serverSettings;

		[Inject]
		public void OnInject()
		{
			this.AddParameter("session", serverSettings.session);
			this.command = "/Save/LoadData";
		}

		public string body;

		public class Factory : CallCreator<CallLoadData>
		{
			
		}
	}
}
