/*
 * Switches a table's ambient sound object on in Use and off in Free. Both do nothing when no sound
 * is assigned.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zaltanix.IdleMarket.Shops
{
	public class Table : MonoBehaviour
	{
		public const int NO_TABLE_INDEX = -1;

		[Header( "References" )]
		public Transform   entryPoint;
		public Transform[] chairs;
		public GameObject  food;
		public GameObject  ambientSound;

		[Header( "Parameters" )]
		[ReadOnly]
		public int index;

		public void Use()
		{
			if ( ambientSound != null )
			{
				ambientSound.gameObject.SetActive( true );
			}
		}

		public void Free()
		{
			if ( ambientSound != null )
			{
				ambientSound.gameObject.SetActive( false );
			}
		}
	}
}
