/*
 * On start, kills every running DOTween tween, disables the selection system, then marks the task
 * complete.
 */
using Zaltanix.IdleMarket.Selection;
using zaltanix.taskmanager;
using DG.Tweening;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskDisableSelectSystem : Task
	{
		[Inject] private SelectSystem _selectSystem = default;

		protected override void DoStart()
		{
			DOTween.KillAll();
			_selectSystem.Disable();
			Complete();
		}
	}
}
