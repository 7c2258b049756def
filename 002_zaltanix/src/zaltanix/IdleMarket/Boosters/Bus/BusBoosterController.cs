/*
 * Runs the life of one spawned bus. GoToMarket moves the view in along its path. On arrival it
 * plays a horn and spawns Model.PeopleInsideCount clients one after another through a DOTween
 * sequence. It then leaves along the out path, raises OnLeavesMap, and asks the owning system to
 * destroy the bus by its model id. BindTo must be called first, because every step reads Model or
 * View.
 */
using System;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Model;
using DG.Tweening;
using UnityEngine;
using GameObject = UnityEngine.GameObject;

namespace Zaltanix.IdleMarket.Boosters.Bus
{
    public class BusBoosterController : IDisposable
    {
        public BusBoosterModel Model { get; private set; }
        public BusBoosterView View { get; private set; }

        protected BusBoosterSystem BusSystem { get; private set; }

        private AudioSystem _audioSystem;

        /// <summary>
        /// Raised once when the bus has left the map, before it is destroyed; the system uses it to
        /// clear its active flag.
        /// </summary>
        public Action OnLeavesMap;

        public BusBoosterController(BusBoosterSystem busSystem, AudioSystem audioSystem)
        {
            BusSystem = busSystem;
            _audioSystem = audioSystem;
        }

        public void BindTo(BusBoosterModel model, BusBoosterView view)
        {
            BindToModel(model);
            BindToView(view);
        }

        public void BindToModel(BusBoosterModel model)
        {
            Model = model;
        }

        public void BindToView(BusBoosterView view)
        {
            View = view;
            // Hooks the view up to its animator finish reporters before any movement starts.
            View.Initialize();
        }

        public void GoToMarket()
        {
            // The arrival callback is stored by the view and fires only when the view later
            // reports arrival, after the landing animation.
            View.MoveThroughPath(OnBusReachesMarket, isIn: true);
        }

        private void OnBusReachesMarket()
        {
            _audioSystem.Play("bus_horn");
            // Clients appear within 0.10 units of the spawn point on x and z, 0.4 apart in the
            // sequence.
            SpawnPeople(BusSystem.PeopleSpawnPoint.position, 0.10f, 0.4f, OnClientsSpawnFinished);
        }

        /// <summary>
        /// Each client gets a random offset in [-range, range] on x and z, with y unchanged. With 3
        /// clients and delay 0.4, spawns fire at 0.4, 0.8 and 1.2, then onFinished runs.
        /// </summary>
        public void SpawnPeople(Vector3 centerPoint, float range, float delay = 1.0f, Action onFinished = null)
        {
            Sequence seq = DOTween.Sequence();

            for (int i = 0; i < Model.PeopleInsideCount; i++)
            {
                // x, y and z are declared inside the loop, so each callback captures its own point
                // rather than the last one.
                float x = centerPoint.x + UnityEngine.Random.Range(-range, range);
                float y = centerPoint.y;
                float z = centerPoint.z + UnityEngine.Random.Range(-range, range);

                seq.AppendInterval(delay);
                seq.AppendCallback(() => SpawnPerson(new Vector3(x, y, z)));
            }

            seq.AppendCallback(() => onFinished?.Invoke());
        }
        
        private void SpawnPerson(Vector3 point)
        {
            PeopleController client = BusSystem.CreateClient();
            
            // The extra waiting time is 90 minus the configured maximum, e.g. a maximum of 60
            // gives 30.
            client.SetExtraTimeInWaitingZone(90 - MarketConfigurationStaticModel.maxTimeInWaitingZone);
            client.StartFromBus(point);
        }

        private void OnClientsSpawnFinished()
        {
            LeaveMarket(OnLeaveMarketFinished);
        }

        public void LeaveMarket(Action onFinished = null)
        {
            // Without the inbound flag the view only triggers its fly animation; the outbound path
            // and this callback follow when the view's AniEvent is invoked with false.
            View.MoveThroughPath(OnLeaveMarketFinished);
        }

        private void OnLeaveMarketFinished()
        {
            // The listener is notified before Dispose, so the system clears its active state while
            // the bus entry still exists.
            OnLeavesMap?.Invoke();
            Dispose();
        }

        public void Dispose()
        {
            // Removal goes through the system, which returns the view to the pool and drops the
            // bus entry.
            BusSystem.Destroy(Model.Id);
        }
    }
}
