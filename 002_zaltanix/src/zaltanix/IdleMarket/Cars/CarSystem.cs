/*
 * Creates, tracks, ticks and removes every car in play. A normal car gets the next id from a
 * shared counter, a new CarModel and a pooled view with randomized meshes, and is wrapped by the
 * Zenject CarController factory. VIP cars are built by VIPSystem but draw ids from the same
 * counter. All cars live in one dictionary keyed by id, which Tick, ParkAllCars and
 * CarsParkedCount iterate. Deleting takes two steps: DeleteCar only queues an id, and
 * ProcessDeletedCars later disposes and removes it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Zenject;

using Zaltanix.IdleMarket.Behaviours;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.VIP;
using Zaltanix.UnitWalk;
using Zaltanix.IdleMarket.Market;

namespace Zaltanix.IdleMarket.Cars
{
	public class CarSystem : MonoBehaviour
	{
		[Serializable]
		public struct Visuals
		{
			public CarMovementView.VisualSetup[] Cars;
		}
		[Serializable]
		public struct PlaneVisuals
		{
            public Mesh[] planeBody;
		}
		[Inject(Id = "gameplay")]
		private GameObjectPool                  _gameplayPool;

		[Inject] private CarController.Factory  _carFactory;
		[Inject] protected VIPSystem VIPSystem { get; private set; }
		[Inject] protected MarketSystem MarketSystem { get; private set; }
		[Inject] private CarVIPController.Factory   _carVIPFactory;

		protected int IdCounter          { get; private set; }
		/// <summary>
		/// Counts by walking all active cars on every read.
		/// </summary>
		public int    CarsParkedCount
		{
			get
			{
				int parkedCarsCount = 0;

				foreach (CarController car in _activeCars.Values)
				{
					if (car.IsCarParked) parkedCarsCount++;
				}

				return parkedCarsCount;
			}
		}

		public bool CanSpawnVIPCar { get { return VIPSystem.CanSpawnVIPCar; } }

		private Dictionary<int, CarController>  _activeCars = new Dictionary<int, CarController>();
		private List<int> _carsToDelete = new List<int>();

		/// <summary>
		/// Ids restart at 0, so call this only when no cars are active. Dictionary.Add throws for a
		/// key that is already present.
		/// </summary>
		public void Init()
		{
			IdCounter = 0;
		}
		/// <summary>
		/// With the counter at 4, the car gets id 4 and the counter moves to 5.
		/// </summary>
		public CarController CreateNormalCar()
		{
			int id = IdCounter;
			IdCounter++;

			CarModel        model = new CarModel(id);
			CarView         view = CreateNormalCarView();
			CarController   newCar = _carFactory.Create(model, view);
			_activeCars.Add(model.id, newCar);

			return newCar;
		}

		public CarVIPController CreateVipCar()
		{
			int id = IdCounter;
			IdCounter++;
			CarVIPController newCar = VIPSystem.CreateCar(id);
			
			_activeCars.Add(newCar.Model.id, newCar);
			return newCar;
		}

		/// <summary>
		/// Ignores unknown ids and ids already queued. Only the list changes, so it can run while
		/// _activeCars is being enumerated, as DeleteAll does.
		/// </summary>
		public void DeleteCar(int carId)
		{
			if (_activeCars.ContainsKey(carId) && !_carsToDelete.Contains(carId))
			{
				_carsToDelete.Add(carId);
			}
		}

		public void DeleteAll()
		{
			foreach (int carId in _activeCars.Keys)
			{
				DeleteCar(carId);
			}

			ProcessDeletedCars();
		}

		/// <summary>
		/// Empties the queue front to back. VIPSystem.RemoveCar is checked for each queued id, even
		/// when the car was already gone from _activeCars.
		/// </summary>
		public void ProcessDeletedCars()
		{
			while (_carsToDelete.Count > 0)
			{
				int carId = _carsToDelete[0];

				if (_activeCars.ContainsKey(carId))
				{
					_activeCars[carId].Dispose();
					_activeCars.Remove(carId);
				}
				_carsToDelete.RemoveAt(0);

				if (VIPSystem.IsVIPCar(carId))
				{
					VIPSystem.RemoveCar(carId);
				}
			}
		}

		public void ParkAllCars()
		{
			foreach (CarController car in _activeCars.Values)
			{
				car.ForcePark();
			}
		}

		public void Tick(float deltaTime)
		{
			foreach (CarController car in _activeCars.Values)
			{
				car.Tick(deltaTime);
			}
		}

		private CarView CreateNormalCarView()
		{
			// The integer Range excludes 4, so the pool key is "PlaneView1", "PlaneView2" or
			// "PlaneView3".
			string carId = "PlaneView" + UnityEngine.Random.Range(1,4);
			CarView carView = _gameplayPool.getObject(carId).GetComponent<CarView>();
			RandomizeVisuals(carView);
			return carView;
		}

		private CarVIPView CreateVIPCarView()
		{
			return _gameplayPool.getObject("CarVIPView").GetComponent<CarVIPView>();
		}

		/// <summary>
		/// Uses the mesh lists configured on MarketSystem's view when they are non-empty. Otherwise
		/// it falls back to the arrays on the view itself. Planes index their list by the view's
		/// PlaneType.
		/// </summary>
		public void RandomizeVisuals(CarView carView)
		{
            if (carView.IsPlane)
            {
                PlaneVisuals planeVidsuals = MarketSystem.View.PlaneVisuals[carView.PlaneType];
                if (planeVidsuals.planeBody != null && planeVidsuals.planeBody.Length > 0)
                {
	                carView.SetVisuals(planeVidsuals.planeBody[UnityEngine.Random.Range(0, planeVidsuals.planeBody.Length)]);
	                return;
                }
            }
            else
            {
                Visuals visuals = MarketSystem.View.CarVisuals;
                if (visuals.Cars != null && visuals.Cars.Length > 0)
                {
	                carView.SetVisuals(visuals.Cars[UnityEngine.Random.Range(0, visuals.Cars.Length)]);
	                return;
                }
            }

            carView.RandomizeVisuals();
		}
	}
}
