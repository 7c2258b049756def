/*
 * Calls Initialize on the injected analytics provider as soon as Zenject injects this component.
 */
using Zaltanix.Core.Analytics;
using Zenject;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils {
	public class InitializeAnalytics : MonoBehaviour {
		[Inject]
		void OnInject(IAnalyticsProvider _analyticsController) {
			_analyticsController.Initialize();
		}
	}
}
