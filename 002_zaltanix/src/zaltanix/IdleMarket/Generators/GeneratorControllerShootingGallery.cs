/*
 * Drives a shooting-gallery generator each tick. It ticks its employees, then, for each employee
 * waiting for customers, picks up to one cabin's capacity of arrived, unselected people from the
 * model queue and seats them through a delayed coroutine. While they wait for that coroutine, the
 * chosen people are marked selectedToEnterCabin, so they stay in peopleQueue but later picks skip
 * them until WaitAndSit removes them. PeopleComingToQueue prunes people heading elsewhere from the
 * queue before any group is built. Groups seated in the same tick get growing random delays, so
 * the queue drains in steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.IdleMarket.People;

namespace Zaltanix.IdleMarket.Generators
{
    public class GeneratorControllerShootingGallery : GeneratorControllerBase
    {
        /// <summary>
        /// Bounds, in seconds, of the random gap added between consecutive groups seated in the
        /// same tick.
        /// </summary>
        const float NEW_USER_NATURAL_DELAY_MIN = 0.14f;
        const float NEW_USER_NATURAL_DELAY_MAX = 0.29f;
        #region InitFunctions
        public override void Init(GeneratorModel model)
        {
            base.Init(model);

            RefreshGenerator();
        }
        #endregion

        #region RefreshFunctions
        public override bool RefreshVisuals(bool changeVisuals = true, System.Action beforeRefreshVisuals = null)
        {
            // The caller's beforeRefreshVisuals is not passed on; the base always receives this
            // class's BeforeRefreshVisuals, and the generator and employees are refreshed after
            // the base call returns.
            bool result = base.RefreshVisuals(changeVisuals, BeforeRefreshVisuals);
            RefreshGenerator();
            RefreshEmployees();
            return result;
        }
        /// <summary>
        /// Applies only to shops and ends production of every employee at once. Animations are
        /// stopped inside the loop, so with no employees they are not stopped.
        /// </summary>
        void BeforeRefreshVisuals()
        {
            if (_model.isShop)
            {
                for (int i = 0; i < _employees.Count; i++)
                {
                    _employees[i].EndProducingNow();
                    _generatorView.StopAllAnimations();
                }
            }
        }
        #endregion

        /// <summary>
        /// Delegates to ShootingGalleryTick, which calls base.Tick before the level check, so the
        /// base tick still runs at level 0 or below.
        /// </summary>
        public override void Tick(float deltatime)
        {
            ShootingGalleryTick(deltatime);
        }

        public void ShootingGalleryTick(float deltaTime)
        {
            base.Tick(deltaTime);

            bool peopleFound = false;

            if (_model.level <= 0)
            {
                return;
            }

            // Employees tick before the seating pass reads IsWaitingCustomer.
            foreach (EmployeeController employee in _employees)
            {
                employee.Tick(deltaTime);
            }

            // Counts down every tick with no clamp here; OnBoostStarted sets it to -1.5.
            _model.RemainingTimeToLeaveCabin -= deltaTime;

            //REQUIREMENT
            //New clients must wait a natural delay to go to the cabin
            float natural_delay_for_new_user = 0.0f;

            // Computed once per tick, and it also removes people whose target zone is another
            // generator from the queue.
            bool someoneComing = PeopleComingToQueue();
            for (int i = 0; i < _employees.Count; i++)
            {
                EmployeeController employee = _employees[i];

                //REQUIREMENT
                //Sync the aminations with the game simulation to make people leave the cabins at the same time the ammunation ends
                _model.AmusementAnimationDuration = _generatorView.GetAmusementAnimationDuration();

                if (employee.IsWaitingCustomer() == false)
                {
                    continue;
                }

                //REQUIREMENT
                //When there are NO clients in the queue the customers should not be able to skip the natural delay

                if (_model.peopleQueue.Count == 0)
                {
                    employee.SearchCustomers(0.0f);
                    continue;
                }

                List<PeopleController> peopleToGet = new List<PeopleController>();
                // Each unit of capacity asks for the first arrived, unselected person. Marking
                // that person selected makes the next call return the next one, and a null just
                // leaves the group smaller.
                int capacity = _generatorView.GetCabinCapacity(i);
                for (int j = 0; j < capacity; j++)
                {
                    PeopleController customer = GetFirstCustomerInQueue();
                    if (customer != null)
                    {
                        customer.selectedToEnterCabin = true;

                        peopleToGet.Add(customer);
                    }
                }

                if (peopleToGet.Count > 0)
                {
                    //REQUIREMENT
                    //Only accept new group of customers if there are at least one client per cabin seat(SG=3)
                    if (peopleToGet.Count < _generatorView.GetCabinCapacity(i) && someoneComing)
                    {
                        for (int e = 0; e < peopleToGet.Count; e++)
                        {
                            peopleToGet[e].selectedToEnterCabin = false;
                        }
                        break;
                    }

                    //REQUIREMENT
                    //A person can't be at the queue and in the cabin at the same time
                    employee.clientsAssigned = true;
                    // The chosen people leave peopleQueue only when WaitAndSit resumes, while
                    // clientsAssigned is set now.
                    StartCoroutine(WaitAndSit(employee, peopleToGet, natural_delay_for_new_user));
                    peopleFound = true;

                    //REQUIREMENT
                    //Wait a random time between each customer to Make the queue to move and flow natural
                    natural_delay_for_new_user += Random.Range(NEW_USER_NATURAL_DELAY_MIN, NEW_USER_NATURAL_DELAY_MAX);
                }

            }

            // Runs in this tick, before the started WaitAndSit coroutines have resumed and removed
            // anyone.
            if (peopleFound)
            {
                //Send informtion about people who remains in queue
                RefreshPeopleInQueue();
            }
        }

        /// <summary>
        /// After waitTime, removes each person from the queue, clears their flag, and hands the
        /// whole group to the employee at once.
        /// </summary>
        IEnumerator WaitAndSit(EmployeeController employee, List<PeopleController> people, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            for (int i = 0; i < people.Count; i++)
            {
                _model.peopleQueue.Remove(people[i]);
                people[i].selectedToEnterCabin = false;
            }

            employee.SetCustomerInSeat(people);
        }

        IEnumerator WaitAndStartAnimation(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            _generatorView.PlayAmusementAnimations(_generatorView.GetAmusementAnimationDuration());
        }

        public override void Reset()
        {
            base.Reset();

            _employees.Clear();
        }


        /// <summary>
        /// Scans peopleQueue in order and returns null when no one has both arrived and not yet
        /// been selected.
        /// </summary>
        protected PeopleController GetFirstCustomerInQueue()
        {
            PeopleController customer = null;
            foreach (PeopleController playerPeople in _model.peopleQueue)
            {
                if (playerPeople.IsArrivedToShopQueue() == true && !playerPeople.selectedToEnterCabin)
                {
                    customer = playerPeople;
                    break;
                }
            }
            return customer;
        }

        /// <summary>
        /// Returns false when the pruned queue is at or above MaxQueue; otherwise returns true if
        /// anyone in it has not yet arrived. Removal goes through a separate list because a List
        /// cannot change while foreach iterates it.
        /// </summary>
        protected bool PeopleComingToQueue()
        {
            List<PeopleController> pplToKeep = new List<PeopleController>();

            foreach (PeopleController playerPeople in _model.peopleQueue)
            {
                if (playerPeople.GetModel().targetZone != this)
                {
                    pplToKeep.Add(playerPeople);
                }
            }

            for (int i = 0; i < pplToKeep.Count; i++)
            {
                _model.peopleQueue.Remove(pplToKeep[i]);
            }

            if (_model.peopleQueue.Count >= _model.MaxQueue)
            {
                return false;
            }

            foreach (PeopleController playerPeople in _model.peopleQueue)
            {
                if (playerPeople.IsArrivedToShopQueue() == false)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Available from the inspector context menu; logs the visual object names in queue order.
        /// </summary>
        [ContextMenu("Print people in queue")]
        public void PrintPeopleInQueue()
        {
            string result = "";
            for (int i = 0; i < _model.peopleQueue.Count; i++)
            {
                result += " " + _model.peopleQueue[i].VisualObject.name;
            }

            DortanorLog.Log("#Queue# START/ " + result + " /END");
        }

        /// <summary>
        /// Stops all animations, and ends production only for employees currently processing a
        /// client.
        /// </summary>
        protected override void OnBoostStarted()
        {
            _model.RemainingTimeToLeaveCabin = -1.5f;
            View.StopAllAnimations();
            foreach (EmployeeController employeeController in _employees)
            {
                if (employeeController.IsProcessingClient)
                {
                    employeeController.EndProducingNow();
                }
            }
        }

        /// <summary>
        /// Every employee of this generator is an EmployeeIndividual.
        /// </summary>
        protected override EmployeeController CreateNewEmployee(EmployeeModel model, GeneratorView view,
            GeneratorModel generatorModel)
        {
            return new EmployeeIndividual(model, view, generatorModel);
        }

    }

}
