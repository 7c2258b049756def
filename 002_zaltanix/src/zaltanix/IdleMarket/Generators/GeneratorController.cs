/*
 * Runs a generator whose employees load and unload together as one ride. GeneralTick advances a
 * four-step cycle. First it waits until employee 0 is ready and a group can be taken from the
 * queue. Then it waits until every employee reports all its customers seated, plays the ride
 * animation and starts every employee producing. Last, it waits until every customer has left
 * before looking for the next group. Boosts and visual refreshes on shops cut the cycle short
 * through ForceEndProducingNow, which finishes each employee according to the current step and
 * returns to waiting.
 */
using System.Collections;
using System.Collections.Generic;
using Zaltanix.IdleMarket.People;
using UnityEngine;

namespace Zaltanix.IdleMarket.Generators
{
    public class GeneratorController : GeneratorControllerBase
    {
        private enum eGeneratorStatus
        {
            WAIT_LOAD_PEOPLE,
            LOADING_PEOPLE,
            RUNNING,
            UNLOADING_PEOPLE
        }

        private eGeneratorStatus _currentStatus;

        public override void Init(GeneratorModel model)
        {
            base.Init(model);
            RefreshGenerator();
        }

        public override bool RefreshVisuals(bool changeVisuals = true, System.Action beforeRefreshVisuals = null)
        {
            // The view gets this class's own BeforeRefreshVisuals callback, so a shop ends any
            // ride in progress before its visuals change. Missing employees are created and people
            // re-targeted afterwards.
            bool result = base.RefreshVisuals(changeVisuals, BeforeRefreshVisuals);

            RefreshGenerator();
            RefreshEmployees();
            return result;
        }

        private void BeforeRefreshVisuals()
        {
            if (_model.isShop)
            {
                ForceEndProducingNow();
            }
        }

        private void ForceEndProducingEmployee(EmployeeController employee)
        {
            // People still walking to their seats are snapped in and people still walking out are
            // finished, so EndProducingNow starts from a settled state.
            if (_currentStatus == eGeneratorStatus.LOADING_PEOPLE)
            {
                employee.ForceCustomersInSeat(); 
            }
            if (_currentStatus == eGeneratorStatus.UNLOADING_PEOPLE)
            {
                employee.ForceTerminateLeaveCabin();
            }
            employee.EndProducingNow();
        }

        public override void Tick(float deltatime)
        {
            GeneralTick(deltatime);
        }

        public void GeneralTick(float deltaTime)
        {
            base.Tick(deltaTime);

            // Generators at level 0 or below only update their boost; employees and the ride cycle
            // stay idle.
            if (_model.level <= 0)
            {
                return;
            }        

            TickToEmployees(deltaTime);

            switch (_currentStatus)
            {
                case eGeneratorStatus.WAIT_LOAD_PEOPLE:
                    GeneratorStateWaitLoadPeople();
                    break;
                case eGeneratorStatus.LOADING_PEOPLE:
                    GeneratorStateLoadingPeople();
                    break;
                case eGeneratorStatus.RUNNING:
                    GeneratorStateRunning(deltaTime);
                    break;
                case eGeneratorStatus.UNLOADING_PEOPLE:
                    GeneratorStateUnloadingPeople();
                    break;            
            }
        }

        /// <summary>
        /// Moves back to WAIT_LOAD_PEOPLE only once every employee's customersLeftToUnload has
        /// reached zero.
        /// </summary>
        private void GeneratorStateUnloadingPeople()
        {
            bool hasPeopleToUnload = false;
            foreach (EmployeeController employee in _employees)
            {
                if (!employee.AllClientesLeftCabin())
                {
                    hasPeopleToUnload = true;
                    break;
                }
            }
            if (!hasPeopleToUnload)
            {
                _currentStatus = eGeneratorStatus.WAIT_LOAD_PEOPLE;
            }
        }

        private void GeneratorStateRunning(float deltaTime)
        {
            bool stillProducingAnyClient = false;

            _model.RemainingTimeToLeaveCabin -= deltaTime;

            foreach (EmployeeController employee in _employees)
            {
                employee.StateProducing(deltaTime);
                if (employee.IsProcessingClient)
                {
                    stillProducingAnyClient = true;
                }
            }

            // The ride ends for the generator once no employee is still in PRODUCING.
            if (!stillProducingAnyClient)
            {
                _currentStatus = eGeneratorStatus.UNLOADING_PEOPLE;
            }
        }

        private void GeneratorStateWaitLoadPeople()
        {
            if (TryLoadPeople())
            {
                _currentStatus = eGeneratorStatus.LOADING_PEOPLE;
            }
        }

        private void GeneratorStateLoadingPeople()
        {
            if (IsAllPeopleLoaded())
            {
                // Must run before the StartProducing calls below, because StartProducing copies
                // RemainingTimeToLeaveCabin, which this sets.
                PlayAmusementAnimation();

                foreach (EmployeeController employee in _employees)
                {
                    employee.StartProducing();                    
                }

                _currentStatus = eGeneratorStatus.RUNNING;

                // Queued people move up into the slots freed by those who just boarded.
                RefreshPeopleInQueue();
            }
        }

        private bool IsAllPeopleLoaded()
        {
            foreach (EmployeeController employee in _employees)
            {
                if (!employee.GetAllCustomersInSeat())
                {
                    return false;
                }
            }
            return true;
        }

        private bool TryLoadPeople()
        {
            // Only employee 0's state gates loading. A waiting shop fills all cabins at once; any
            // other generator only advances employee 0's search timer and gets false here.
            if (_model.isShop && _employees[0].IsWaitingCustomer())
            {
                if (TryToFillCabins())
                {
                    return true;
                }
                else
                {
                    // A failed fill puts employee 0 back to searching with a 0 to 0.5 second
                    // random delay, so the queue is not rechecked every frame.
                    _employees[0].SearchCustomers(0f);
                    return false;
                }
            }
            else
            {
                _employees[0].StateWaitingToSearch();
                return false;
            }
        }

        private void PlayAmusementAnimation()
        {
            float amusementAnimationDelay = 0.95f;
            StartCoroutine(WaitAndStartAnimation(amusementAnimationDelay));
            // The cabin stays closed for the start delay, 0.4 more seconds and the animation; for
            // example, 0.95 + 0.4 + 5 = 6.35 seconds for a 5-second animation.
            _model.RemainingTimeToLeaveCabin = amusementAnimationDelay + 0.4f + _generatorView.GetAmusementAnimationDuration();
            
            _model.AmusementAnimationDuration = _generatorView.GetAmusementAnimationDuration();
        }

        /// <summary>
        /// Fills every cabin, in queue order, from people who have reached the queue. It returns
        /// false if nobody has arrived, or if fewer than the total capacity have arrived while
        /// others are still walking in. For example, two cabins of 4 with 7 arrived and 1 coming
        /// must wait. With 5 arrived and none coming, 4 go to cabin 0 and 1 goes to cabin 1.
        /// </summary>
        private bool TryToFillCabins()
        {
            int totalCabinCapacity = 0;
            for (int i = 0; i < _employees.Count; i++)
            {
                totalCabinCapacity += _view.GetCabinCapacity(i);
            }

            int comingPeople = GetCountPeopleComingToQueue();
            int peopleInQueue = _model.peopleQueue.Count - comingPeople;

            if (peopleInQueue == 0)
            {
                return false;
            }

            if (peopleInQueue < totalCabinCapacity && comingPeople > 0)
            {
                return false;
            }

            for (int i = 0; i < _employees.Count; i++)
            {
                List<PeopleController> devoteesForDispatch = new List<PeopleController>();
                for (int j = 0; j < _view.GetCabinCapacity(i); j++)
                {
                    // Each pick leaves the queue right away, so the next call returns the next
                    // arrived person, or null once none remain.
                    PeopleController firstClient = GetFirstCustomerInQueue();
                    if (firstClient != null)
                    {
                        _model.peopleQueue.Remove(firstClient);
                        devoteesForDispatch.Add(firstClient);
                    }                    
                }
                if(devoteesForDispatch.Count > 0)
                {
                    _employees[i].SetCustomerInSeat(devoteesForDispatch);
                }
                else
                {
                    // An empty cabin is marked as fully seated so IsAllPeopleLoaded does not wait
                    // on it.
                    _employees[i].SetAllCustomersAsSit();
                }
            }

            return true;
        }

        private void TickToEmployees(float deltaTime)
        {
            for (int i = 0; i < _employees.Count; i++)
            {
                _employees[i].Tick(deltaTime);
            }
        }

        /// <summary>
        /// Waits, then takes the given people out of the queue and seats them with the employee.
        /// </summary>
        private IEnumerator WaitAndSit(EmployeeController employee, List<PeopleController> people, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            for(int i = 0; i < people.Count; i++)
            {
                _model.peopleQueue.Remove(people[i]);
            }
            employee.SetCustomerInSeat(people);
        }

        private IEnumerator WaitAndStartAnimation(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            _generatorView.PlayAmusementAnimations(_generatorView.GetAmusementAnimationDuration());
        }

        public override void Reset()
        {
            base.Reset();

            // The base reset stops coroutines and resets the view; clearing employees here lets
            // RefreshGenerator build them anew from the model.
            _employees.Clear();
        }

        /// <summary>
        /// Returns the first person in list order who has reached the queue, skipping those still
        /// walking; returns null when nobody has arrived.
        /// </summary>
        protected PeopleController GetFirstCustomerInQueue()
        {
            foreach (PeopleController person in _model.peopleQueue)
            {
                if (person.IsArrivedToShopQueue())
                {
                    return person;
                }
            }
            return null;
        }

        /// <summary>
        /// Besides giving its answer, this drops from the queue anyone whose target zone is another
        /// generator.
        /// </summary>
        protected bool PeopleComingToQueue()
        {
            //SACAMOS DE LA COLA A LAS PERSONAS QUE VAN A OTRA COLA
            List<PeopleController> people = new List<PeopleController>();
            foreach (PeopleController person in _model.peopleQueue)
            {
                if (person.GetModel().targetZone != this)
                {
                    people.Add(person);
                }
            }
            for (int i = 0; i < people.Count; i++)
            {
                _model.peopleQueue.Remove(people[i]);
            }
            //SI TENEMOS EL MAXIMO EN LA COLA DEVOLVEMOS FALSO
            if (_model.peopleQueue.Count >= _model.MaxQueue)
            {
                return false;
            }
            //SI YENEMOS A ALGUIEN AUN POR LLEGAR A LA COLA DECIMOS QUE SI y SAMOS FALSO PARA QUE NO LLEGUE OTRA PERSONA AÚN
            foreach (PeopleController person in _model.peopleQueue)
            {
                if(!person.IsArrivedToShopQueue())
                {
                    return true;
                }
            }
            //SI NO HAY NADIE LLEGANDO Y LA COLA NO ESTÁ LLENA DECIMOS FALSO PARA QUE SI LLEGUE OTRA PERSONA
            return false;
        }

        /// <summary>
        /// Counts queued people who are still walking and have not reached the queue.
        /// </summary>
        protected int GetCountPeopleComingToQueue()
        {
            int count = 0;
            foreach (PeopleController person in _model.peopleQueue)
            {
                if (!person.IsArrivedToShopQueue())
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Editor context-menu helper that logs the visual object names in the queue, in order.
        /// </summary>
        [ContextMenu("Print people in queue")]
        public void PrintPeopleInQueue()
        {
            string names = "";
            for (int i = 0; i < _model.peopleQueue.Count; i++)
            {
                names += " " + _model.peopleQueue[i].VisualObject.name;
            }
            DortanorLog.Log("#Queue# START/ " + names + " /END");
        }

        protected override void OnBoostStarted()
        {
            _model.RemainingTimeToLeaveCabin = -1.5f; // needed to wait for the people arriving when boosting a ride
            ForceEndProducingNow();
        }

        /// <summary>
        /// Leaves the generator in WAIT_LOAD_PEOPLE with employee 0 searching again, whatever step
        /// was running.
        /// </summary>
        private void ForceEndProducingNow()
        {
            _view.StopAllAnimations();
            foreach (EmployeeController employee in _employees)
            {
                ForceEndProducingEmployee(employee);
            }
            _currentStatus = eGeneratorStatus.WAIT_LOAD_PEOPLE;
            if (_employees.Count > 0)
            {
                _employees[0].SearchCustomers();
            }
        }
    }
}
