/*
 * Watches the building warehouse on a timer and publishes created and finished events on the
 * message bus by comparing each building with a snapshot kept from the previous check. Initialize
 * must run first to build that snapshot, and Tick does nothing until Enable is also called. On
 * each due tick every building is checked for being new and for having finished, and only then is
 * the snapshot refreshed. BuildingSystem is used to force-finish buildings whose remaining time
 * has run out.
 */
using System.Collections.Generic;
using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.Base.Events
{
    public class BuildingsEventsDispatcher : ITickable, IInitializable
    {
        [Inject] private IWarehouse<Building> _buildingsWarehouse;
        [Inject] private IMessageBus _messageBus;
        [Inject] private BuildingSystem _buildingSystem;
        /// <summary>
        /// Seconds between checks, compared against accumulated Time.deltaTime.
        /// </summary>
        public float checkCycle = 1f;

        #region Private Variables

        private bool _isInitialized;
        private float _timeElapsed;
        private bool _isEnabled;

        /// <summary>
        /// Snapshot keyed by building Id; entries are added or overwritten but never removed.
        /// </summary>
        private IDictionary<string, BuildingStateNode> _buildingsStateHistory;

        #endregion


        public void Enable()
        {
            _isEnabled = true;
            _timeElapsed = 0;
        }

        public void Disable()
        {
            _isEnabled = false;
        }

        public void Tick()
        {
            if (!_isEnabled || !_isInitialized)
            {
                return;
            }

            // The frame that runs a check adds no delta, so at a steady 0.02 s per frame with
            // checkCycle 1, roughly fifty frames add time and the next one runs the check.
            if (_timeElapsed >= checkCycle)
            {
                _timeElapsed = 0;
                CheckForEvents();
            }
            else
            {
                _timeElapsed += Time.deltaTime;
            }
        }

        public void Initialize()
        {
            if (!_isInitialized)
            {
                // Seeding the snapshot here means buildings already present at startup never raise
                // a created event.
                _isInitialized = true;
                _timeElapsed = 0;
                _buildingsStateHistory = new Dictionary<string, BuildingStateNode>();
                UpdateHistory();
            }
        }

        public void CheckForEvents()
        {
            foreach (var building in _buildingsWarehouse)
            {
                CheckIsNew(building);
                CheckFinishedBuilding(building);
            }

            // Refreshing after the loop, not before, keeps the previous state visible to both
            // checks; reversing the order would suppress every event.
            UpdateHistory();
        }

        private void UpdateHistory()
        {
            foreach (var building in _buildingsWarehouse)
            {
                if (!_buildingsStateHistory.TryGetValue(building.Id, out var buildingState))
                {
                    buildingState = new BuildingStateNode();
                    _buildingsStateHistory.Add(building.Id, buildingState);
                }

                buildingState.isBuilding = building.IsBuilding;
            }
        }

        private void CheckIsNew(Building building)
        {
            if (_buildingsStateHistory.ContainsKey(building.Id)) return;
            _messageBus.Notify<BuildingCreatedEvent>(new BuildingCreatedEvent { building = building });
        }

        private void CheckFinishedBuilding(Building building)
        {
            // A building seen for the first time has no entry yet, so it cannot report finished in
            // the same cycle it is reported as created.
            if (!_buildingsStateHistory.TryGetValue(building.Id, out var lastBuildingState)) return;

            // Se notifica cuando un edificio deja de construirse.
            if (lastBuildingState.isBuilding && !building.IsBuilding)
            {
                _messageBus.Notify<BuildingFinishedEvent>(new BuildingFinishedEvent { building = building });
                return;
            }

            // Las verificaciones en la siguiente linea se deben a que el cliente retorna el establecimiento de edificios en paquetes no persistidos, tarda medio segundo en refrescarse. Mientras tanto ademas reporta un tiempo de construcción negativo, asi que es necesaria esta verificación.
            if (building.IsBuilding && _buildingSystem.CalculateBuildRemainingTime(building.Id, building.Level + 1) <= 0)
            {
                _buildingSystem.FinishBuild(building.Id, true);
                _messageBus.Notify<BuildingFinishedEvent>(new BuildingFinishedEvent { building = building });
            }


        }

        private class BuildingStateNode
        {
            public string id;
            public bool isBuilding;
        }
    }
}
