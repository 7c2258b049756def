/*
 * Task that checks for a local save when started and calls CreateStartSave if there is none. It
 * then completes either way. Its dependencies come from injection, with the user model bound under
 * the localplayer id.
 */
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.Tutorial;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;
using zaltanix.corebase.user;
using Zaltanix.IdleMarket.Saves;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskLoadSave : Task
	{
		public TaskLoadSave ()
		{
		}

		[Inject]
		SaveSystem _saveSystem;
		[Inject(Id = "localplayer")]
		UserModel _userModel;
		[Inject]
		Zaltanix.Kernel.IMessageBusGlobalSubscriber _messageBus;

		private void CreateStartSave()
		{
		}

		protected override void DoStart ()
		{
			if(!_saveSystem.IsLocalSaveAvailable())
			{
				CreateStartSave();
			}
			 
			Complete();
		}
	}
}
