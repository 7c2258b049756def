/*
 * A MonoBehaviour that carries one eType value, set for each instance in the inspector.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Selection
{
	public class SelectController : MonoBehaviour
	{
		public eType type;

		public enum eType
		{
			ZONE,
			CHECKOUT,
			PARKING,
			OFFICE,
			TOILET,
			NONE,
			INVALID,
			MANUAL_BLOCK
		}
	}
}
