/*
 * Drives one employee of a generator, such as a cabin or counter, through the phases kept in its
 * EmployeeModel: searching, waiting for seated customers, producing, then releasing them. The
 * owning generator hands over customers through SetCustomerInSeat or SetInstatnCustomer. It calls
 * StartProducing once all of them are seated, StateProducing every tick to count down, and
 * EndProducing when time runs out. Customers report back through CustomerArrivedToSeat and
 * CustomerLeaveCabin, which decrement counters the generator polls. The container must inject the
 * message bus and market system before StartProducing or EndProducing run.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Generators
{
    public class EmployeeController
    {
        [Inject]
        protected IMessageBus MessageBus { get; private set; }

        [Inject]
        private MarketSystem _marketSystem;

        public bool clientsAssigned;

        public bool IsProcessingClient
        {
            get 
            { 
                return _model.phase == EmployeeModel.ePhase.PRODUCING;
            }
        }

        protected EmployeeModel _model;

        protected GeneratorView _generatorView;
        protected GeneratorModel _generatorModel;

        protected EmployeeView _view;
        protected float _nextUpdateWidget;
        /// <summary>
        /// Copy of the dispatched customers taken in EndProducing, so ForceTerminateLeaveCabin can
        /// still finish their exit after peopleDispatching is cleared.
        /// </summary>
        private List<PeopleController> _peopleLeavingCabin;

        public EmployeeController(EmployeeModel model, GeneratorView view, GeneratorModel generatorModel)
        {
            _model = model;
            _generatorView = view;
            _generatorModel = generatorModel;
            // Starts with an empty customer list and binds a view to the scene object that the
            // generator view returns for this employee's index.
            _model.peopleDispatching = new List<PeopleController>();
            _view = new EmployeeView(model, view.GetEmployeeGameObject(model.Index));
            clientsAssigned = false;
        }

        public void SearchCustomers(float waitTime = 0f)
        {
            _model.phase = EmployeeModel.ePhase.WAITING_TO_SEARCH;
            // Adds 0 to 0.5 seconds of random spread on top of waitTime; for example, waitTime 1.2
            // gives a search between 1.2 and 1.7 seconds from now.
            _model.nextTimeSearch = Time.time + Random.Range(0f, 0.5f) + waitTime;
        }     

        internal virtual void Tick(float deltaTime)
        {            
            _view.Tick(deltaTime);
        }

        internal bool IsWaitingCustomer()
        {
            // Shops accept a new group while READY or still in WAIT_PEOPLE_TO_ARRIVE, as long as
            // clientsAssigned is false; other generators accept one only when READY.
            if (_generatorModel.isShop)
            {
                return (_model.phase == EmployeeModel.ePhase.WAIT_PEOPLE_TO_ARRIVE || _model.phase == EmployeeModel.ePhase.READY) && !clientsAssigned;
            }
            return _model.phase == EmployeeModel.ePhase.READY;
        }

        public void StateProducing(float deltaTime)
        {
            _nextUpdateWidget -= deltaTime;
            _model.timeToEndProduction -= deltaTime;
            if (_model.timeToEndProduction > 0)
            {
                // Progress is the remaining time over the animation duration; for example, 2 of 4
                // seconds left gives 0.5.
                UpdateProduction(_model.timeToEndProduction / (float)_generatorModel.AmusementAnimationDuration);
            }
            else
            {
                EndProducing();
            }
        }

        /// <summary>
        /// Puts customers straight into production at this employee's customer position, with no
        /// seating step, and marks each as having visited this generator by its bitId.
        /// </summary>
        internal void SetInstatnCustomer(List<PeopleController> peopleController)
        {
            _model.peopleDispatching = peopleController;

            for (int i = 0; i < _model.peopleDispatching.Count; i++)
            {
                _model.peopleDispatching[i].MarkHasVisited(_generatorModel.bitId);
                _model.peopleDispatching[i].SetOnEmployee(this, _generatorView.GetCostumerPosition(_model.Index));
            }

            _model.phase = EmployeeModel.ePhase.PRODUCING;
            _model.remainingCustomersToArrive = false;

            _generatorView.StartProduction(_model.Index);
        }

        internal void SetCustomerInSeat(List<PeopleController> peopleController)
        {
            _model.peopleDispatching = peopleController;
            // GetAllCustomersInSeat stays false until CustomerArrivedToSeat has been called once
            // for each person here.
            _model.customersWaitingToSit = _model.peopleDispatching.Count;

            _model.phase = EmployeeModel.ePhase.WAIT_PEOPLE_TO_ARRIVE;

            // Seating is staggered: the first customer starts after Index × 0.2 seconds and each
            // next one 0.08 to 0.12 seconds later. For example, employee 2 with three people
            // starts them at about 0.4, 0.5 and 0.6 seconds.
            float extraWaitTime = _model.Index * 0.2f; 

            for (int i = 0; i < _model.peopleDispatching.Count; i++)
            {
                _model.peopleDispatching[i].MarkHasVisited(_generatorModel.bitId);
                _model.remainingCustomersToArrive = true;
                _model.peopleDispatching[i].SitOncabin(this, _generatorView.GetCostumerSeat(_model.Index, i), _generatorView.GetLeaveCabinPosition(), extraWaitTime);
                extraWaitTime += Random.Range(0.08f, 0.12f); // Ride tickets
            }
        }

        public void ForceCustomersInSeat()
        {
            for (int i = 0; i < _model.peopleDispatching.Count; i++)
            {
                _model.peopleDispatching[i].ForceTerminateSitOnCabin(_generatorView.GetCostumerSeat(_model.Index, i));
            }
        }

        public bool GetAllCustomersInSeat()
        {
            return _model.customersWaitingToSit == 0;
        }

        public void StateWaitingToSearch()
        {
            if (Time.time >= _model.nextTimeSearch)
            {
                _model.phase = EmployeeModel.ePhase.READY;
            }
        }

        public bool AllClientesLeftCabin()
        {
            return _model.customersLeftToUnload == 0;
        }

        public void StartProducing()
        {
            _model.phase = EmployeeModel.ePhase.PRODUCING;
            // A shooting gallery runs for exactly the animation duration. Other generators use the
            // generator-wide time left in the cabin, which PlayAmusementAnimation sets before this
            // is called.
            if (_generatorModel.templateId == "SHOOTING_GALLERY")
            {
                _model.timeToEndProduction = (float)_generatorModel.AmusementAnimationDuration;
            }
            else
            {
                _model.timeToEndProduction = _generatorModel.RemainingTimeToLeaveCabin;
            }
            
            _generatorView.StartProduction(_model.Index);
            _nextUpdateWidget = 0.1f;
            _view.StartWork();

            MessageBus.Notify(new PeopleBuyProductStartedEvent());
        }

        public virtual void CustomerArrived()
        {
        }

        internal void RefreshPeoplePoint()
        {
            if(_model.peopleDispatching != null)
            {
                // Only customers still bound to this employee are re-targeted, so a moved or
                // rebuilt view does not leave them walking to an old spot.
                if (_model.phase == EmployeeModel.ePhase.PRODUCING || _model.phase == EmployeeModel.ePhase.WAIT_PEOPLE_TO_ARRIVE)
                {
                    for (int i = 0; i < _model.peopleDispatching.Count; i++)
                    {
                        _model.peopleDispatching[i].SetPositionTarget(_generatorView.GetCostumerPosition(_model.Index));
                    }            
                }                
            }
            
        }

        private void UpdateProduction(float progress)
        {
            // Limits widget updates to about one every 0.05 seconds; adding to the timer instead
            // of resetting it keeps the rate steady when frames are long.
            if (_nextUpdateWidget < 0)
            {
                _nextUpdateWidget += 0.05f;
                _generatorView.UpdateProductionStatus(_model.Index, progress);
            }
        }

        public void ForceTerminateLeaveCabin()
        {
            for (int i = 0; i < _peopleLeavingCabin.Count; i++)
            {
                _peopleLeavingCabin[i].ForceTerminateLeaveCabin();
            }
            _peopleLeavingCabin.Clear();
        }

        public void EndProducing()
        {
            clientsAssigned = false;
            _view.StopWork();
            _generatorView.EndProduction(_model.Index);
            _generatorView.UnactivateObjects(_model.Index);

            // Exit times are staggered per employee and per person: Index × 0.3 plus up to 0.1
            // seconds, then 0.2 to 0.4 more for each shop customer. The final value becomes this
            // employee's delay before searching again.
            float timeForNextTrain = _model.Index * 0.3f  + Random.Range(0f, 0.1f);
            // Set before the loop so the generator's unloading step waits until each customer has
            // called CustomerLeaveCabin.
            _model.customersLeftToUnload = _model.peopleDispatching.Count;

            for (int i = 0; i < _model.peopleDispatching.Count; i++)
            {
                if (_generatorModel.isShop)
                {
                    // Each shop customer rolls once against wcChance; a chance of 0.25 sends about
                    // one in four out by the WC.
                    bool leavesByWC = (Random.Range(0f, 1f) < _generatorModel.wcChance);
                    _model.peopleDispatching[i].LeaveCabin(timeForNextTrain, leavesByWC, this);

                    timeForNextTrain += Random.Range(0.2f, 0.4f);
                }
                else
                {
                    // Non-shop customers are counted as attended and dispatched at once with the
                    // current production, with no leaving walk.
                    _marketSystem.AddToStatistic(UMgrTask.GetAttendedCustomerStatistic(_generatorModel.id), 1);                                        
                    _marketSystem.PeopleDispatched(_model.peopleDispatching[i].GetModel().id, _generatorModel.GetCurrentProduction(), true);
                }
            }

            // Copied before the clear below, which empties the list these customers were tracked
            // in.
            _peopleLeavingCabin = new List<PeopleController>(_model.peopleDispatching);
            _model.peopleDispatching.Clear();

            SearchCustomers(timeForNextTrain);

            MessageBus.Notify(new PeopleBuyProductFinishedEvent());
        }

        /// <summary>
        /// Immediate variant for a ride forced to end: customers leave with no delay, and the next
        /// search starts after 0.45 seconds plus the random spread.
        /// </summary>
        public void EndProducingNow()
        {
            clientsAssigned = false;
            _model.timeToEndProduction = 0.1f;
            _view.StopWork();
            _generatorView.EndProduction(_model.Index);
            _generatorView.UnactivateObjects(_model.Index);

            for (int i = 0; i < _model.peopleDispatching.Count; i++)
            {
                if (_generatorModel.isShop)
                {
                    bool leavesByWC = (Random.Range(0f, 1f) < _generatorModel.wcChance);
                    _model.peopleDispatching[i].LeaveCabin(0f, leavesByWC, this);
                }
            }

            _model.peopleDispatching.Clear();

            _generatorModel.RemainingTimeToLeaveCabin = 0.5f;

            SearchCustomers(0.45f);
            MessageBus.Notify(new PeopleBuyProductFinishedEvent());
        }

        internal void SetAllCustomersAsSit()
        {
            _model.customersWaitingToSit = 0;
        }

        internal void CustomerArrivedToSeat()
        {
            _model.customersWaitingToSit--;
        }

        internal void CustomerLeaveCabin()
        {
            _model.customersLeftToUnload--;
        }
    }
}
