/*
 * Holds the checkout wait zone and a list of checkout points taken from the container's direct
 * children, in child order.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zaltanix.IdleMarket.Ticket
{
	public class TicketVisualModel : MonoBehaviour
	{
		[TabGroup( "Checkouts" )]
		public BoxCollider checkoutWaitZone;

		/// <summary>
		/// In the inspector, changing the container rebuilds the points, and validation flags an
		/// error when the container is missing or has no children. HasCheckouts rebuilds the array
		/// as a side effect of checking.
		/// </summary>
		[TabGroup( "Checkouts" )]
		[OnValueChanged( "FindCheckouts" )]
		[ValidateInput( "HasCheckouts", null, InfoMessageType.Error )]
		public Transform checkoutsContainer;

		[TabGroup( "Checkouts" )]
		[ReadOnly]
		public Transform[] checkoutsPoints;

		/// <summary>
		/// Returns null for any index outside the array instead of throwing.
		/// </summary>
		public Transform GetCheckoutPoint( int index )
		{
			if ( index < 0 ) return null;
			if ( index >= checkoutsPoints.Length ) return null;
			return checkoutsPoints[index];
		}

		private void FindCheckouts( Transform container )
		{
			if ( container == null )
			{
				checkoutsPoints = new Transform[0];
				return;
			}

			checkoutsPoints = new Transform[container.childCount];
			for ( int i = 0; i < container.childCount; i++ )
			{
				checkoutsPoints[i] = container.GetChild( i );
			}
		}

		private bool HasCheckouts( Transform container )
		{
			if ( container == null ) return false;

			FindCheckouts( container );
			if ( checkoutsPoints.Length < 1 ) return false;

			return true;
		}
	}
}
