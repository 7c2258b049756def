/*
 * Base MonoBehaviour for a generator zone: it owns the GeneratorModel, its view and the list of
 * employees, and handles level bonuses, boost timers and the customer queue. Init must come first,
 * since every other member reads _model. A coroutine started from RefreshGenerator regularly asks
 * the market system for a customer and sends it to the ticket point. After ComeToQueueFromTicket,
 * the customer joins peopleQueue, and QueuePosition places each entry along the view's queue path.
 * Subclasses hook into boosts through OnBoostStarted and OnBoostFinished and can change the
 * employee type through CreateNewEmployee.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Saves;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Generators
{
    public abstract class GeneratorControllerBase : MonoBehaviour
    {
        protected const float RIDE_FINISH_DELAY = 1.5f;
        protected const float RIDE_QUEUE_DELAY = 0.5f;

        [Inject]
        protected IMessageBus MessageBus { get; private set; }
        [Inject]
        private SaveSystem _saveSystem;
        [Inject]
        protected MarketSystem _marketSystem;        
        [Inject]
        protected BoostersSystem BoostersSystem { get; private set; }

        [SerializeField]
        protected GeneratorViewBase _view;
        public GeneratorViewBase View
        {
            get
            {
                return _view;
            }
        }

        /// <summary>
        /// Casts the serialized view, so members using it need _view to be a GeneratorView; any
        /// other subclass throws InvalidCastException.
        /// </summary>
        protected GeneratorView _generatorView { 
            get 
            { 
                return (GeneratorView)_view; 
            }
        }

        protected GeneratorModel _model;

        protected List<EmployeeController> _employees = new List<EmployeeController>();

        [Inject]
        protected DiContainer mi;

        public virtual void Init(GeneratorModel model)
        {            
            _model = model;
            _view.Init(_model);

            // Overwrites productionMultiplier with the value for the current level.
            RebuildLevelBonus();
        }

        public virtual void Tick(float deltaTime)
        {
            RefreshBoost(deltaTime);
        }

        public virtual bool BuildOrLevelUp(bool changeVisuals = true)
        {
            bool saveRequired = false;
            // Only the bonus tied to the exact current level applies, and -1 means none.
            // Production and speed bonuses multiply into the running value, so across level-ups
            // 1.5 then 2 gives 3.
            int bonusIndex = _model.GetBonusIndexForLevel(_model.level);
            if (bonusIndex != -1)
            {
                float multiplierBonusValue = _model.GetBonusParameter(bonusIndex);
                var bonusType = _model.GetBonusType(bonusIndex);
                switch (bonusType)
                {
                    case GeneratorStaticModel.eBonusType.BONUS_PRODUCTION:                        
                        _model.productionMultiplier *= multiplierBonusValue;
                        saveRequired = true;
                        break;
                    case GeneratorStaticModel.eBonusType.BONUS_SPEED:
                        _model.speedMultiplier *= multiplierBonusValue;
                        saveRequired = true;
                        break;
                    case GeneratorStaticModel.eBonusType.EMPLOYEE:
                        _model.employeesGifted++;
                        saveRequired = true;
                        break;
                    default:
                        Debug.LogError("UNKNOWN BONUS TYPE FOR ZONE " + name + " at level " + _model.level);
                        break;
                }
            }

            int productIndex = _model.FindIndexForLevel(_model.level);
            _model.ProductIndex = productIndex;

            if (saveRequired) // guardamos en cuanto hay que guardar cambios
            {
                _saveSystem.Save(false);
            }
            return RefreshVisuals(changeVisuals);
        }

        public virtual bool RefreshVisuals(bool changeVisuals = true, Action beforeRefreshVisuals = null)
        {
            // Syncs the boost time from the booster system without using up any time before the
            // view refreshes.
            RefreshBoost(0);
            return _view.RefreshVisuals(changeVisuals, beforeRefreshVisuals);
        }
        
        public string GetId()
        {
            return _model.id;
        }

        public void SetPosition(Transform position)
        {
            _view.SetPosition(position, false);
        }

        public virtual void Reset()
        {
            StopAllCoroutines();
            _view.Reset();
        }

        public void StartBoost(float duration)
        {
            _model.boostRemainingTime = duration;
            _view.StartBoost();

            OnBoostStarted();
        }

        public void FinishBoost()
        {
            _model.boostRemainingTime = 0;
            _view.FinishBoost();

            OnBoostFinished();
        }

        protected virtual void OnBoostStarted()
        {
        }

        protected virtual void OnBoostFinished()
        {
        }

        /// <summary>
        /// While a shop or checkout booster is active globally, each call copies the remaining time
        /// from the booster system. Any active boost then loses deltaTime, and FinishBoost runs on
        /// the call where the generator stops being boosted.
        /// </summary>
        protected void RefreshBoost(float deltaTime)
        {
            if (_model.isShop)
            {
                if (BoostersSystem.IsBoosterActive(BoosterType.Shops))
                {
                    _model.boostRemainingTime = BoostersSystem.GetRemainingTime(BoosterType.Shops);
                }
            }
            else if (_model.isCheckout)
            {
                if (BoostersSystem.IsBoosterActive(BoosterType.Checkouts))
                {
                    _model.boostRemainingTime = BoostersSystem.GetRemainingTime(BoosterType.Checkouts);
                }
            }
            if (_model.IsBoosted)
            {
                _model.boostRemainingTime -= deltaTime;
                if (!_model.IsBoosted)
                {
                    FinishBoost();
                }
            }
        }

        private void RebuildLevelBonus()
        {
            _model.productionMultiplier = _model.GetBonusWithLevel(_model.level);
        }

        public void ComeToQueueFromTicket(PeopleController newClient, double amount)
        {
            MessageBus.Notify(new PeopleBuyTicketEvent());
            StartCoroutine(WaitAndGoToShop(newClient, amount));
        }

        /// <summary>
        /// After 0.5 seconds the money amount shows at the customer. 0.1 seconds later the customer
        /// moves from the ticket list to the end of the queue and walks to that slot.
        /// </summary>
        private IEnumerator WaitAndGoToShop(PeopleController newClient, double amount)
        {
            yield return new WaitForSeconds(0.5f);
            _marketSystem.VisualFeedback.ShowMoneyFeedback(amount, newClient.VisualObject.transform.position, 3);
            yield return new WaitForSeconds(0.1f);
            if(_model.peopleOnTicket.Contains(newClient))
            {
                _model.peopleOnTicket.Remove(newClient);
            }
            _model.peopleQueue.Add(newClient);
            newClient.ComeToShop(this, QueuePosition(_model.peopleQueue.Count - 1));
        }

        /// <summary>
        /// Places queue slot queueOrder along the queue's polyline, one slot every 0.9 units. Each
        /// segment holds its length divided by 0.9, truncated. The loop finds the segment whose
        /// running total reaches the slot, then offsets from that segment's start. For example,
        /// segments of 3.6 and 2.7 hold 4 and 3 slots, so slot 5 lands 0.9 units into the second
        /// segment. Slots beyond the total extend along the last segment past its end. Without a
        /// queue the result is the origin.
        /// </summary>
        protected Vector3 QueuePosition(int queueOrder)
        {
            Vector3 result = Vector3.zero;

            GeneratorQueueVisualModel queue = _generatorView.GetCurrentQueue();

            if (queue != null)
            {
                const float separation = 0.9f;
                int accDistance = 0;
                int previousDisttance = 0;
                int targetIndex = 0;
                Vector3 orientation = Vector3.zero;

                //SE CALCULA EN QUÉ TRAMO DEL PATH HAY QUE PONERSE PARA ESA COLA
                for (int i = 0; i < queue.queuePoints.Length - 1; i++)
                {
                    accDistance += (int)(Vector3.Distance(queue.queuePoints[i + 1].position, queue.queuePoints[i].position) / separation);

                    if (accDistance >= queueOrder || i == queue.queuePoints.Length - 2)
                    {
                        targetIndex = i;
                        orientation = queue.queuePoints[i + 1].position - queue.queuePoints[i].position;
                        // Flattened so queue slots stay at the height of the segment start.
                        orientation.y = 0;
                        break;
                    }

                    previousDisttance = accDistance;
                }

                //DESPUÉS EL PUNTO EXACTO SEGÚN LA DISTANCIA 
                result = queue.queuePoints[targetIndex].position + (queueOrder - previousDisttance) * separation * orientation.normalized;
            }

            return result;
        }

        protected virtual void RefreshGenerator()
        {
            if (_model.level > 0)
            {
                // Creates only the employees not yet built, up to TotalEmployees, so repeated
                // refreshes after a level-up add new ones and keep existing ones.
                for (int i = _employees.Count; i < _model.TotalEmployees; i++)
                {
                    EmployeeController employee = CreateNewEmployee(_model.shopEmployees[i], _generatorView, _model);                    
                    _employees.Add(employee);
                    // Injection must follow construction because the employee's message bus and
                    // market system come from the container.
                    mi.Inject(employee);
                    employee.SearchCustomers();
                }
                // Started by name so this string StopCoroutine can stop the previous loop; without
                // it each refresh would add another queue loop.
                StopCoroutine("GetCustomersToQueue");
                StartCoroutine("GetCustomersToQueue");

                RefreshPeopleInQueue();
            }
        }

        protected virtual EmployeeController CreateNewEmployee(EmployeeModel model, GeneratorView view, GeneratorModel generatorModel)
        {
            return new EmployeeController(model, view, generatorModel);
        }

        protected virtual void RefreshEmployees()
        {
            if (!_model.isShop)
            {
                foreach (EmployeeController employee in _employees)
                {
                    employee.RefreshPeoplePoint();
                }
            }
        }

        /// <summary>
        /// Moves each arrived, unselected person to the slot matching their current list index, so
        /// people step forward after removals. People still walking keep their targets.
        /// </summary>
        protected virtual void RefreshPeopleInQueue()
        {
            for (int i = 0; i < _model.peopleQueue.Count; i++)
            {
                if(_model.peopleQueue[i].IsArrivedToShopQueue() && !_model.peopleQueue[i].selectedToEnterCabin)
                {
                    ComeToQueue(i);
                }
            }
        }

        private void ComeToQueue(int i)
        {
            _model.peopleQueue[i].ComeToShop(this, QueuePosition(i)); 
        }

        protected IEnumerator GetCustomersToQueue()
        {
            while (true)
            {
                // Checks about every searchEvery seconds, randomised by ±20%, and runs until
                // StopCoroutine or StopAllCoroutines stops it.
                yield return new WaitForSeconds(MarketConfigurationStaticModel.searchEvery * UnityEngine.Random.Range(0.8f, 1.2f));
                // People at the ticket count toward the limit together with those already queued.
                if (_model.peopleQueue.Count + _model.peopleOnTicket.Count < _model.ShopQueueMaxLenght)
                {
                    PeopleController newClient = _marketSystem.GetCustomer(_model.bitId);
                    if (newClient != null)
                    {
                        ComeToTicket(newClient);
                    }
                }
                RefreshPeopleInQueue();
            }
            
        }

        private void ComeToTicket(PeopleController newClient)
        {
            // The customer is tracked even without a queue path, but the walk to the ticket is
            // only ordered when a path exists.
            _model.peopleOnTicket.Add(newClient);
            GeneratorQueueVisualModel queue = _generatorView.GetCurrentQueue();
            if (queue != null)
            {
                newClient.ComeToTicket(this, _model, queue.ticketPosition.position);
            }
        }

        public int GetClientsCapacity(int employeeIndex)
        {
            if(employeeIndex < 0)
            {
                return 0;
            }
            if (employeeIndex >= _employees.Count)
            {
                return 0;
            }

            return _generatorView.GetCabinCapacity(employeeIndex);    // = numero de clientes por tren
        }

        public int GetClientsCapacity()
        {
            int amount = 0;
            // Counts only employees already created, since indexes past _employees return 0.
            for (int i = 0; i < _model.TotalEmployees; i++)
            {
                amount += GetClientsCapacity(i);
            }
            return amount; // cabinas * clientes por cabina
        }

        public void SetPeopleOnEmployee(EmployeeModel employee, List<PeopleController> people)
        {
            // Looks the employee up by its model's Index, so list position and Index must match.
            _employees[employee.Index].SetInstatnCustomer(people);
        }

        public float GetRideDuration(bool withQueueDelay = false)
        {
            float rideDuration = 0;
            rideDuration = _generatorView.GetAmusementAnimationDuration();

            if (withQueueDelay)
            {
                rideDuration += RIDE_QUEUE_DELAY;
            }

            return rideDuration; 
        }

        /// <summary>
        /// Skips the ticket step and its money feedback and joins the queue at once.
        /// </summary>
        public void GoToShopNow(PeopleController newClient)
        {
            _model.peopleQueue.Add(newClient);
            newClient.ComeToShopNow(this, QueuePosition(_model.peopleQueue.Count - 1));
        } 
    }
}
