/*
 * Awake is empty, and InitCallback only writes a fixed log line.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils {
	public class InitializeFacebook : MonoBehaviour {

		void Awake()
		{
		}

		private void InitCallback()
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}
}
