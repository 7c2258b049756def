/*
 * ToiletSystem keeps the ids of people waiting for a toilet in the market model, and hands them
 * out once as controllers. WCController runs each stall's cycle: NONE, then WAITING_TO_SEARCH,
 * then READY, then WAIT_PEOPLE_TO_ARRIVE, then PRODUCING, then back to waiting. ToiletController
 * drives it by ticking the stall and assigning customers from the queue. The person's
 * CustomerArrived call moves the stall from arrival to production. The stall's state lives in
 * WCModel, and WCView plays the employee's animations.
 */
using System;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.People;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;
using System.Linq;

namespace Zaltanix.IdleMarket.Toilets 
{
	public class ToiletSystem : MonoBehaviour
	{
		[Inject] private PeopleSystem          _peopleSystem    = default;
		[Inject] private MarketGameStaticModel _gameStaticModel = default;
		[Inject] private MarketSystem          _marketSystem    = default;

		public void RemoveFromWaitingWC( int peopleId )
		{
			_marketSystem.GetModel().toiletUsersID.Remove( peopleId );
		}

		public void AddToToiletQueue( int id )
		{
			_marketSystem.GetModel().toiletUsersID.Add( id );
		}

		/// <summary>
		/// Ids with no live controller are skipped, but the list is cleared afterwards, so every
		/// id, resolved or not, is handed out only once.
		/// </summary>
		public List<PeopleController> GetAllToiletUsers()
		{
			List<PeopleController> users = new List<PeopleController>();
			foreach ( int id in _marketSystem.GetModel().toiletUsersID )
			{
				PeopleController people = _peopleSystem.GetControllerFor( id );
				if ( people != null )
				{
					users.Add( people );
				}
			}
			_marketSystem.GetModel().toiletUsersID.Clear();
			return users;
		}
	}

	public class WCController : MonoBehaviour
	{
		/// <summary>
		/// This is the entry from the generator model's toiletWC list, so stall state is held there
		/// and not here.
		/// </summary>
		private WCModel                   _model;
		private GeneratorView             _generatorView;
		private WCView                    _view;
		private GeneratorModel            _generatorModel;
		/// <summary>
		/// Counts down during production to limit how often the progress widget updates.
		/// </summary>
		private float                     _nextUpdateWidget = 0.0f;
		[Inject] protected IMessageBus    MessageBus { get; private set; }
		[Inject] private MarketSystem     _marketSystem;

		public bool IsProcessingClient => _model.phase == WCModel.ePhase.PRODUCING;

		public WCController( WCModel model, GeneratorView view, GeneratorModel generatorModel )
		{
			_model          = model;
			_generatorView  = view;
			_generatorModel = generatorModel;
			// The employee object at this stall's Index drives the animations.
			_view           = new WCView( model, view.GetEmployeeGameObject( model.Index ) );
		}

		public void SearchCustomers()
		{
			_model.phase = WCModel.ePhase.WAITING_TO_SEARCH;
			// READY comes after a random 0–0.5 s delay, measured on Time.time.
			_model.nextTimeSearch = Time.time + UnityEngine.Random.Range(0.0f,0.5f);
		}

		internal void Tick( float deltaTime )
		{
			switch ( _model.phase )
			{
				case WCModel.ePhase.NONE:
					// nextTimeSearch is not set here, so the stall becomes READY as soon as
					// Time.time reaches the stored value; with the default of 0, that is the next
					// tick.
					_model.StartSearching();
					break;

				case WCModel.ePhase.WAITING_TO_SEARCH:
					StateWaitingToSearch();
					break;

				// READY and WAIT_PEOPLE_TO_ARRIVE do nothing here: ToiletController consumes
				// READY, and CustomerArrived ends the wait.
				case WCModel.ePhase.PRODUCING:
					_nextUpdateWidget -= deltaTime;
					StateProducing( deltaTime );
					break;
			}

			_view.Tick( deltaTime );
		}

		internal bool IsWaitingCustomer()
		{
			return _model.phase == WCModel.ePhase.READY;
		}

		private void StateProducing( float deltaTime )
		{
			_model.timeToEndProduction -= deltaTime;

			//Waiting till the end
			if ( _model.timeToEndProduction > 0.0f ) 
			{
				// Progress runs from 1 down to 0; for example, 1 s left of a 4 s duration gives
				// 0.25.
				UpdateProduction( _model.timeToEndProduction / _generatorModel.CalculateWCDuration() );
				return;
			}

			// Reached on the first producing tick when a boost set the remaining time to 0.
			EndProducing();
		}

		internal void SetCustomer( PeopleController peopleController )
		{
			_model.peopleDispatching = peopleController;
			_model.phase = WCModel.ePhase.WAIT_PEOPLE_TO_ARRIVE;
			// The flag makes CustomerArrived start production only once for this customer.
			_model.remainingCustomersToArrive = true;
			_model.peopleDispatching.ComeToWC( this, _generatorView.GetCostumerPosition( _model.Index ) );
		}

		internal void SetInstatnCustomer( PeopleController peopleController )
		{
			_model.peopleDispatching = peopleController;
			// Unlike StartProducing, this keeps the stored timeToEndProduction and does not start
			// the work animation.
			_model.phase = WCModel.ePhase.PRODUCING;
			_model.remainingCustomersToArrive = false;
			_generatorView.StartProduction( _model.Index );
			_model.peopleDispatching.SetOnWC( this, _generatorView.GetCostumerPosition( _model.Index ) );
		}

		private void StateWaitingToSearch()
		{
			if ( Time.time >= _model.nextTimeSearch ) 
			{
				_model.phase = WCModel.ePhase.READY;
			}
		}

		public void StartProducing()
		{
			_model.phase = WCModel.ePhase.PRODUCING;
			// A boosted generator sets the time to 0, so the customer is dispatched on the next
			// tick.
			_model.timeToEndProduction = _generatorModel.IsBoosted ? 0.0f : _generatorModel.CalculateWCDuration();
			_generatorView.StartProduction( _model.Index );

			// The first widget update comes after about 0.1 s of production.
			_nextUpdateWidget = 0.1f;

			_view.StartWork();
		}

		//We will use this for the people to notificate the customer is already at the WC
		public void CustomerArrived() 
		{
			// Repeated or late calls do nothing once the flag is cleared.
			if ( _model.remainingCustomersToArrive ) 
			{
				_model.remainingCustomersToArrive = false;
				StartProducing();
			}
		}

		internal void RefreshPeoplePoint()
		{
			if ( _model.peopleDispatching != null )
			{
				// Only a person walking to the stall or using it is moved to the stall's customer
				// position.
				if ( _model.phase == WCModel.ePhase.PRODUCING || _model.phase == WCModel.ePhase.WAIT_PEOPLE_TO_ARRIVE ) 
				{
					_model.peopleDispatching.SetPositionTarget( _generatorView.GetCostumerPosition( _model.Index ) );
				}
			}
		}

		private void UpdateProduction( float progress )
		{
			if ( _nextUpdateWidget < 0 )
			{
				// Adding 0.05 instead of resetting gives roughly 20 updates a second; after a long
				// frame it can stay negative and update again next frame.
				_nextUpdateWidget += 0.05f;
				_generatorView.UpdateProductionStatus( _model.Index, progress );
			}
		}

		public void EndProducing()
		{
			_view.StopWork();
			_generatorView.EndProduction( _model.Index );
			// peopleDispatching must be set, because its id is reported with the current
			// production before the stall looks for the next customer.
			_marketSystem.PeopleDispatched( _model.peopleDispatching.GetModel().id, _generatorModel.GetCurrentProduction(), true );
			SearchCustomers();
		}
	}

	public class WCModel 
	{
		public int   Index      { get ;private set; }
		/// <summary>
		/// New stalls start in NONE, and their first tick moves them to searching.
		/// </summary>
		public ePhase  phase  = ePhase.NONE;
		public float nextTimeSearch;
		public bool  remainingCustomersToArrive;
		public float  timeToEndProduction;
		public PeopleController peopleDispatching;

		public enum ePhase
		{
			NONE,
			WAITING_TO_SEARCH,
			READY,
			WAIT_PEOPLE_TO_ARRIVE,
			PRODUCING
		}

		public WCModel( int index )
		{
			Index = index;
		}

		public void StartSearching() 
		{
			phase = ePhase.WAITING_TO_SEARCH;
		}
	}

	public class WCView
	{
		private Animator        _animator;

		private WCModel         _model;

		private bool            _working;

		private float           _timerBreakAnimation;

		public WCView( WCModel model, GameObject employeeObject )
		{
			_model              = model;
			_animator           = employeeObject.GetComponent<Animator>();
		}

		public void StartWork()
		{
			if ( _animator != null )
			{
				_animator.SetBool( "working", true );
			}

			_working = true;
			// The first work_variation trigger comes after 0.2–2 s; later ones come every 1–3 s
			// while working.
			_timerBreakAnimation = UnityEngine.Random.Range( 0.2f, 2f );
		}

		public void StopWork()
		{
			if ( _animator != null )
			{
				_animator.SetBool( "working", false );
			}
			
			_working = false;
		}

		public void Tick( float deltaTime )
		{
			// Timers stop while idle; StartWork picks a fresh delay for the next session.
			if ( !_working ) return;

			_timerBreakAnimation -= deltaTime;
			if ( _timerBreakAnimation < 0 )
			{
				if ( _animator != null )
				{
					_animator.SetTrigger( "work_variation" );
				}
				
				_timerBreakAnimation = UnityEngine.Random.Range( 1f, 3f );
			}
		}
	}
}
