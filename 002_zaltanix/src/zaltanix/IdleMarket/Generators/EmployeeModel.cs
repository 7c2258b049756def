/*
 * Plain state for one employee: its fixed Index, its current phase with search and production
 * timers, the customers it is handling, and two counters that decrease as customers sit and leave.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.People;

namespace Zaltanix.IdleMarket.Generators
{
    public class EmployeeModel
    {
        public enum ePhase
        {
            NONE,
            WAITING_TO_SEARCH,
            READY,
            WAIT_PEOPLE_TO_ARRIVE,
            PRODUCING
        }

        public int Index { get; private set; }

        public ePhase phase;
        /// <summary>
        /// Time.time value at or after which the employee turns READY.
        /// </summary>
        public float nextTimeSearch;
        public bool remainingCustomersToArrive;

        public float timeToEndProduction;

        public List<PeopleController> peopleDispatching = new List<PeopleController>();

        public int customersWaitingToSit;
        public int customersLeftToUnload;

        public EmployeeModel(int index)
        {
            Index = index;
        }        

        public void StartSearching()
        {
            phase = ePhase.WAITING_TO_SEARCH;
        }
    }
}
