/*
 * Keeps the registry of live customers, mapping each integer id to its PeopleController, and
 * routes market, toilet and VIP requests to the right controller by id. Init must run first: it
 * creates the dictionaries and rebuilds controllers for the people stored in MarketSystem. Normal
 * and VIP clients draw ids from one shared counter. Removal has two phases: DeletePeople only
 * marks an id, and ProcessDeletedPeople later tells MarketSystem, returns the view to the gameplay
 * pool and drops the entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Toilets;
using Zaltanix.IdleMarket.VIP;

namespace Zaltanix.IdleMarket.People
{
    public class PeopleSystem
    {
        [Inject(Id = "gameplay")]
        private GameObjectPool _gameplayPool;
        [Inject]
        private MarketSystem _marketSystem;
        [Inject]
        private ToiletSystem _toiletSystem;
        
        [Inject] 
        protected VIPSystem VIPSystem { get; private set;}

        private Dictionary<int, PeopleController> _activePeople;
        private List<int> _peopleToDelete;
        protected int IdCounter { get; private set; }
        /// <summary>
        /// Ceiling on people held at once, checked by CreateNormalClient against the active count
        /// plus the pending-delete count.
        /// </summary>
        public readonly int MAX_SIMULATENOUS_PEOPLE = 1500;
        
        /// <summary>
        /// Recounted on each read by walking every live controller, so its cost grows with the
        /// number of people.
        /// </summary>
        public int PeoplePurchasingCount
        {
            get
            {
                var total = 0;
                foreach (var person in _activePeople.Values)
                {
                    if (person.IsPurchasingInMarket) total++;
                }

                return total;
            }
        }

        /// <summary>
        /// Rebuilds the dictionaries from scratch and recreates a controller for each stored model.
        /// IdCounter restarts at zero here and then moves past the highest stored model id, so new
        /// client ids do not collide with stored ones.
        /// </summary>
        public void Init()
        {
            IdCounter = 0;
            _activePeople = new Dictionary<int, PeopleController>();
            _peopleToDelete = new List<int>();
            
            foreach (PeopleModel peopleModel in _marketSystem.GetPeopleList())
            {
                var normalPeopleController = new PeopleController(_marketSystem, peopleModel, GenerateNewPeopleView(), this, VIPSystem);
                normalPeopleController.Initialize();
                
                _activePeople.Add(peopleModel.id, normalPeopleController);
                // Example: stored ids 0, 4 and 2 leave IdCounter at 5.
                IdCounter = Math.Max(IdCounter, peopleModel.id + 1);
            }
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing. The methods below that use the
        /// dictionary indexer directly need the id to be present.
        /// </summary>
        public PeopleController GetControllerFor(int v)
        {
            if (_activePeople.ContainsKey(v))
            {
                return _activePeople[v];
            }
            else
            {
                return null;
            }
        }

        public PeopleController CreateNormalClient()
        {
            // An id queued by DeletePeople stays in _activePeople until ProcessDeletedPeople runs,
            // so it counts in both terms. Example: 1400 active and 100 pending reach 1500, and the
            // request returns null.
            if ((_activePeople.Count + _peopleToDelete.Count) >= MAX_SIMULATENOUS_PEOPLE)
            {
                Debug.LogWarning("Ignoring create people. Limit reached. Active: " + _activePeople.Count + " To delete: " + _peopleToDelete.Count + " Limit: " + MAX_SIMULATENOUS_PEOPLE);
                return null;
            }

            // Reading the id before incrementing gives each client, normal or VIP, a distinct id
            // from the shared counter.
            var currentId = IdCounter;
            IdCounter++;
            
            var person = new PeopleModel
            {
                id = currentId
            };
            
            var normalPeopleController = new PeopleController(_marketSystem, person, GenerateNewPeopleView(), this, VIPSystem);
            normalPeopleController.Initialize();
            
            _activePeople.Add(currentId, normalPeopleController);
            
            return normalPeopleController;
        }


        public PeopleController CreateVIPClient()
        {
            var currentId = IdCounter;
            IdCounter++;

            // VIPSystem builds the controller for the given id; this registry only stores it.
            var vipPeopleController = VIPSystem.CreatePerson(currentId);
            _activePeople.Add(currentId, vipPeopleController);

            return vipPeopleController;
        }
        
        
        /// <summary>
        /// Decides where a client goes after a zone. An unknown id yields -1 and nothing happens.
        /// Example: with 3 available zones, a client who visited 3 heads for the exit, while one
        /// who visited 1 is queued for the waiting zone.
        /// </summary>
        public void SetInWaitingZone(int id)
        {
            var visitedZones = GetVisitedZonesCount(id);

            if (visitedZones >= 0)
            {
                if (visitedZones >= _marketSystem.GetAvaiableZones())
                {
                    GoToExit(id);
                }
                else
                {
                    GoToWaitingZone(id);
                }
            }
        }
        
        private void GoToWaitingZone(int id)
        {
            var client = GetControllerFor(id);
            if (client != null)
            {
                // The market queue is updated before the controller starts walking, and only when
                // the controller exists.
                _marketSystem.AddToWaitingZoneQueue(id);
                client.GoToWaitingZone();
            }
        }

        public void GoToWaitingWCZone(int id)
        {
            var client = GetControllerFor(id);
            if (client != null)
            {
                _toiletSystem.AddToToiletQueue(id);
                client.GoToWaitingWCZone();
            }
        }

        public int GetVisitedZonesCount(int clientId)
        {
            var client = GetControllerFor(clientId);
            // -1 marks an id with no controller, distinct from a real count of zero.
            return client?.GetZonesVisited() ?? -1;
        }

        
        /// <summary>
        /// These forwarders use the indexer, which throws KeyNotFoundException for an id not in
        /// _activePeople.
        /// </summary>
        public void ExitMarket(int peopleId)
        {
            _activePeople[peopleId].ExitMarket();
        }

        public void GoToExit(int peopleId)
        {
            _activePeople[peopleId].GoToExit();
        }

        public void GoToCheckout(int peopleId)
        {
            _activePeople[peopleId].GoToCheckout();
        }

        /// <summary>
        /// Pulls the client out of the waiting queue. A client who has visited no zone leaves
        /// angry; anyone else walks to the exit normally.
        /// </summary>
        public void ForceExitWaiting(int peopleId)
        {
            _marketSystem.RemoveFromWaitingZone(peopleId);
        
            if (_activePeople[peopleId].GetZonesVisited() == 0)
            {
                _activePeople[peopleId].ExitMarketAngry();
            }
            else
            {
                GoToExit(peopleId);
            }
        }
        
        /// <summary>
        /// Waiting for the toilet always ends with the sick exit, whatever number of zones were
        /// visited.
        /// </summary>
        public void ForceExitWaitingWC(int peopleId)
        {
            _toiletSystem.RemoveFromWaitingWC(peopleId);  
            _activePeople[peopleId].ExitMarketSick();
        }
        
        /// <summary>
        /// Ids already gone from _activePeople are skipped for cleanup, but the VIP check still
        /// runs for them. The view returned by Dispose goes back to the pool, and the list is
        /// cleared only after the loop so it is not changed while enumerated.
        /// </summary>
        public void ProcessDeletedPeople()
        {
            foreach (var peopleId in _peopleToDelete)
            {
                if (_activePeople.ContainsKey(peopleId))
                {
                    var people = _activePeople[peopleId];
                    _marketSystem.RemovePeople(peopleId);
                    var peopleView = people.Dispose();
                    _gameplayPool.unloadObject(peopleView);
                    _activePeople.Remove(peopleId);
                }

                if (VIPSystem.IsVIPPerson(peopleId))
                {
                    VIPSystem.RemovePerson(peopleId);
                }
            }
            _peopleToDelete.Clear();
        }

        public double GetValueFor(int peopleId)
        {
            return _activePeople[peopleId].GetValue();
        }

        public Vector3 GetWorldPosition(int peopleId)
        {
            return _activePeople[peopleId].WorldPosition;
        }
        
        /// <summary>
        /// Sums GetValue only over controllers that report IsPurchasingInMarket.
        /// </summary>
        public double GetTotalAccumulatedValue()
        {
            double totalValue = 0;
            foreach (var people in _activePeople)
            {
                var controller = people.Value;
                if (controller.IsPurchasingInMarket)
                    totalValue += controller.GetValue();
            }

            return totalValue;
        }

        /// <summary>
        /// Marking in a first pass and removing afterwards means _activePeople is not changed while
        /// its keys are enumerated.
        /// </summary>
        public void DeleteAll()
        {
            foreach (var people in _activePeople.Keys)
            {
                DeletePeople(people);
            }
            ProcessDeletedPeople();
        }

        /// <summary>
        /// Detaches the view and puts the controller in its none state right away, but leaves it in
        /// _activePeople until ProcessDeletedPeople; unknown ids are ignored. The same id can be
        /// queued twice, and ProcessDeletedPeople tolerates that through its ContainsKey check.
        /// </summary>
        public void DeletePeople(int id)
        {
            if (_activePeople.ContainsKey(id))
            {
                _activePeople[id].ChangeManParentView();
                _activePeople[id].EnterNoneState();
                _peopleToDelete.Add(id);
                
                if(VIPSystem.IsVIPPerson(id))
                {
                    VIPSystem.RemovePerson(id);
                }
            }
        }

        /// <summary>
        /// Controllers marked for deletion but not yet processed still receive Tick.
        /// </summary>
        public  void Tick(float deltaTime)
        {
            foreach (var person in _activePeople.Values)
            {
                person.Tick(deltaTime);
            }
        }

        public void AddValueTo(int id, double v)
        {
            _activePeople[id].AddValue(v);
        }

        /// <summary>
        /// Views come from the gameplay pool under the PeopleView key and go back to it in
        /// ProcessDeletedPeople.
        /// </summary>
        private PeopleView GenerateNewPeopleView()
        {
            var item = _gameplayPool.getObject("PeopleView");
            var peopleView = item.GetComponent<PeopleView>();
            return peopleView;
        }
        
        /// <summary>
        /// Unknown ids are ignored; otherwise the client pays its full accumulated value.
        /// </summary>
        public void PayInCheckout(int clientId)
        {
            if (_activePeople.TryGetValue(clientId, out PeopleController client))
            {
                var totalValue = GetValueFor(clientId);
                client.PayInCheckout(totalValue);
            }
        }
    }
}
