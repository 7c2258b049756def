/*
 * Keeps the task open until a CustomCarVisuals object exists in the scene, checking once per
 * frame. It then calls FindCustomV on the market system and completes.
 */
using System.Collections;
using Zaltanix.IdleMarket.Market;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskLoadDecorations : Task
	{
		[Inject] private MarketSystem _marketSystem = default;

		protected override void DoStart()
		{
			StartCoroutine(WaitForDecorations());
		}

		private IEnumerator WaitForDecorations()
		{
			while (FindObjectOfType<CustomCarVisuals>() == null)
			{
				yield return null;
			}
			_marketSystem.FindCustomV();
			OnSceneLoaded();
		}

		private void OnSceneLoaded()
		{
			Complete();
		}
	}
}
