/*
 * Runs a toilet generator. It keeps one WCController per employee, and every few seconds it pulls
 * pending toilet users from ToiletSystem into the model's peopleQueue. Each tick, every ready
 * stall takes the first queued person who has reached the queue. Queued people are placed along
 * the queue path points, and their places are recomputed whenever someone leaves. The stalls and
 * this class share the generator model, including peopleQueue and the toiletWC entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Model;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;
using System.Linq;

namespace Zaltanix.IdleMarket.Toilets
{
	public class ToiletController : GeneratorControllerBase
	{
		[Inject] private ToiletSystem _toiletSystem = default;
		[Inject] private DiContainer  _container    = default;

		/// <summary>
		/// The explicit cast throws when the view is some other type; a null view stays null, and
		/// QueuePosition checks for that.
		/// </summary>
		private GeneratorView _generatorView => (GeneratorView) _view;
		/// <summary>
		/// List position must equal each stall's Index, because entry i is built from
		/// _model.toiletWC[i] and SetPeopleOnWC looks stalls up by Index.
		/// </summary>
		private List<WCController> _wcs = new List<WCController>();

		public override void Init( GeneratorModel model )
		{
			base.Init( model );
			// Builds the stalls and starts the queue-filling coroutine once the base has set
			// _model.
			RefreshGenerator();
		}

		public override bool RefreshVisuals( bool changeVisuals = true, Action beforeRefreshVisuals = null )
		{
			bool result = base.RefreshVisuals( changeVisuals );
			// Adds stalls for new employees and restarts the queue loop. It then moves people at a
			// stall to that stall's current customer position, which may have changed with the
			// visuals.
			RefreshGenerator();

			RefreshEmployees();

			return result;
		}

		public void SetPeopleOnWC(WCModel wc, PeopleController people)
		{
			// Puts the person straight into PRODUCING at that stall with no walk, using the
			// production time already stored in its model.
			var wcToRefresh = _wcs[wc.Index];
			wcToRefresh.SetInstatnCustomer( people );
		}

		//	Acciones a realizar en cada update
		public override void Tick( float deltaTime )
		{
			// Stalls only run when the generator has a level above 0.
			base.Tick( deltaTime );

			bool refreshPeopleInQueue = false;
			if ( _model.level > 0 )
			{
				foreach ( WCController wc in _wcs )
				{
					wc.Tick( deltaTime );
					//if the wc is waiting customers
					if ( wc.IsWaitingCustomer() )
					{
						//if no customers in queue
						if ( _model.peopleQueue.Count == 0 )
						{
							// With an empty queue, a READY stall goes back to WAITING_TO_SEARCH
							// with a random 0–0.5 s delay.
							wc.SearchCustomers();
						}
						else
						{
							// If people are queued but none has arrived yet, the stall stays READY
							// and tries again next tick.
							PeopleController customerInQueue = GetFirstCustomerInQueue();
							if ( customerInQueue != null )
							{
								wc.SetCustomer( customerInQueue );
								_model.peopleQueue.Remove( customerInQueue );
								refreshPeopleInQueue = true;
							}
						}
					}
				}
				// Queue places are recomputed once after the loop, so each person shifts forward
				// by as many places as were taken.
				if ( refreshPeopleInQueue ) RefreshPeopleInQueue();
			}
		}

		public override void Reset() 
		{
			// Clearing the list makes the next RefreshGenerator build every stall again from index
			// 0.
			base.Reset();
			_wcs.Clear();
		}

		protected PeopleController GetFirstCustomerInQueue() 
		{
			// Skips null entries and people still walking, so the result is the earliest arrived
			// person and not always index 0.
			foreach ( PeopleController peopleController in _model.peopleQueue )
			{
				if ( peopleController != null && peopleController.IsArrivedToShopQueue() ) 
				{
					return peopleController;
				}
			}
			return null;
		}

		private IEnumerator GetCustomersToQueue()
		{
			while ( true )
			{
				// Waits searchEvery scaled by a random 0.8–1.2; for example, 10 s becomes 8–12 s.
				yield return new WaitForSeconds( MarketConfigurationStaticModel.searchEvery * UnityEngine.Random.Range( 0.8f, 1.2f ) );
				if ( _model.peopleQueue.Count < _model.MaxQueue )
				{
					// GetAllToiletUsers clears the pending ids. People left over after the cap
					// stops the loop are not queued, and their ids are gone.
					List<PeopleController> people = _toiletSystem.GetAllToiletUsers();
					foreach ( var item in people )
					{
						_model.peopleQueue.Add(item);
						ComeToQueue( _model.peopleQueue.Count - 1 );
						if ( _model.peopleQueue.Count >= _model.MaxQueue ) break;
					}
					RefreshPeopleInQueue();
				}
			}
		}

		private void RefreshPeopleInQueue() 
		{
			if ( _model == null || _model.peopleQueue == null ) return;
			// The count is read once at the start. Only people who have already arrived are
			// re-sent, to the place matching their current index.
			for ( int i = _model.peopleQueue.Count, j = 0; j < i; j++ )
			{
				PeopleController peopleController = _model.peopleQueue[j];
				if ( peopleController != null && peopleController.IsArrivedToShopQueue() )
				{
					ComeToQueue( j );
				}
			}
		}

		//	Set the NPC to move to the queue
		private void ComeToQueue( int i )
		{
			if ( _model != null && _model.peopleQueue[i] != null ) 
			{
				// Only entries that are not null are sent to the toilet queue.
				_model.peopleQueue[i].ComeToToilet( this, QueuePosition( i ) );
			}
		}

		//	Set the NPC to move instantly to the queue
		public void ComeToQueueNow( PeopleController newClient )
		{
			_model.peopleQueue.Add( newClient );
			// Appends the person and places them at once on the new last queue place.
			newClient.ComeToToiletNow( this, QueuePosition( _model.peopleQueue.Count - 1 ) );
		}

		private Vector3 QueuePosition( int queueOrder ) 
		{
			// Stays Vector3.zero when the view or queue data is missing; each such case only logs
			// an error.
			Vector3 pos = Vector3.zero;
			if ( _generatorView == null ) 
			{
				Debug.LogError( "Generator view is null on QueuePosition for ToiletController" );
			} 
			else
			{
				GeneratorQueueVisualModel queueVisual = _generatorView.GetCurrentQueue();
				if ( queueVisual == null )
				{
					Debug.LogError( "Generator Queue Visual Model is null on QueuePosition for ToiletController" );
				} 
				else 
				{
					if ( queueVisual == null || queueVisual.queuePoints == null ) 
					{
						Debug.LogError( "Queue points is null on QueuePosition for ToiletController" );
					} 
					else 
					{
						//	Calculo posición según puntos
						float distPerChar = 0.9f;

						// prevI holds the slot count before the chosen segment, and sum holds the
						// running count of 0.9-unit slots per segment.
						int prevI         = 0;
						int sum           = 0;
						int lastI         = 0;

						Vector3 dir = Vector3.zero;
						for ( int i = 0; i < queueVisual.queuePoints.Length - 1; i++ )
						{
							// Each segment adds the floor of its length divided by 0.9; for
							// example, a 2.7 segment adds 3 slots.
							sum += (int) ( Vector3.Distance( queueVisual.queuePoints[i + 1].position, queueVisual.queuePoints[i].position ) / distPerChar );

							// Takes the first segment whose running total reaches queueOrder.
							// Otherwise it takes the last segment, so overflow places extend past
							// the final point in the same direction.
							if ( sum >= queueOrder || i == queueVisual.queuePoints.Length - 2 )
							{
								lastI = i;
								dir = queueVisual.queuePoints[i + 1].position - queueVisual.queuePoints[i].position;
								// Flattening the direction keeps the offset horizontal, while the
								// height comes from the segment's start point.
								dir.y = 0;
								break;
							}
							prevI = sum;
						}
						// For example, segments of 2.7 and 1.8 with queueOrder 4 give sum 3, then
						// 5. The place is then point 1 + (4 − 3) × 0.9 along the second segment.
						// With fewer than two points the loop never runs, and the place is the
						// first point.
						pos = queueVisual.queuePoints[lastI].position + ( queueOrder - prevI ) * distPerChar * dir.normalized;
					}
				}
			}

			return pos ;
		}
		
		private void RefreshGenerator() 
		{
			//La cantidad de empleados cambia
			if ( _model.level > 0 ) 
			{
				// Starting at the current count means only newly hired employees get stalls;
				// existing ones keep their state.
				for ( int i = _wcs.Count; i < _model.TotalEmployees; i++ )
				{
					WCController employee = new WCController( _model.toiletWC[i], _generatorView, _model );
					_wcs.Add( employee );
					// Injection runs before the stall is used, so its MessageBus and market system
					// are set by the time EndProducing needs them.
					_container.Inject( employee );
					employee.SearchCustomers();
				}

				// Stopping by name before starting keeps one loop running, because the loop is
				// always started by name.
				StopCoroutine("GetCustomersToQueue");
				StartCoroutine("GetCustomersToQueue");

				RefreshPeopleInQueue();
			}
		}

		private void RefreshEmployees()
		{
			foreach ( var item in _wcs )
			{
				item.RefreshPeoplePoint();
			}
		}

		protected override void OnBoostStarted()
		{
			// A boost ends every stall that is mid-production right away, dispatching its person
			// with the current production.
			foreach ( WCController wc in _wcs )
			{
				if ( wc.IsProcessingClient )
				{
					wc.EndProducing();
				}
			}
		}
	}
}
