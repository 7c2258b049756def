/*
 * Spreads the customers waiting in the market's checkout queue over the registered checkout lanes
 * and adds up their figures. PlacePeopleOnCheckouts drains that queue and gives each customer to
 * the open lane with the shortest queue. Customers who cannot be placed leave angry, unless the
 * first lane is boosted; then they are put back in the queue. Cashier counts come from static and
 * live generator models looked up by "SECURITY" plus a 1-based index up to maxCashiers. Lanes are
 * registered through AddCheckout and cleared with RemoveAllCheckouts.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.People;
using UnityEngine;
using Zenject;

//Manages all the checkout system

namespace Zaltanix.IdleMarket.Checkout
{
    public class CheckoutSystem : MonoBehaviour
    {
        [Inject] private MarketSystem _marketSystem;
        [Inject] private PeopleSystem _peopleSystem;
        [Inject] private MarketGameStaticModel _gameStaticModel;

        List<CheckoutController> _controllers = new List<CheckoutController>();

        //Pone los customers correspondientes a las cajas
        public void PlacePeopleOnCheckouts()
        {
            // Customers who cannot be placed are collected here and re-queued only after the loop.
            // Adding them back inside the loop would hand them out again and keep the while loop
            // from ending.
            List<int> outOfCheckout = new List<int>();
            var nextInQueue = _marketSystem.GetNextCheckoutInQueue();
            while (nextInQueue != -1)
            {
                PeopleController man = _peopleSystem.GetControllerFor(nextInQueue);
                // Each id is removed from the market queue before placement is tried, so each
                // customer is taken out exactly once per call.
                _marketSystem.RemoveFirstCheckoutQueue();
                bool posicionado = TryToPlace(man);
                if (!posicionado)
                {
                    // Only the first registered lane's boost state decides whether unplaced
                    // customers wait or leave angry.
                    if (!_controllers[0].BoosActive())
                    {
                        man.ExitMarketAngry();
                    }
                    else
                    {
                        outOfCheckout.Add(nextInQueue);
                    }
                }
                

                nextInQueue = _marketSystem.GetNextCheckoutInQueue();
            }

            for (int i = 0; i < outOfCheckout.Count; i++)
            {
                _marketSystem.AddToCheckoutQueue(outOfCheckout[i]); 
            }
        }

        /// <summary>
        /// Picks the open lane with the fewest customers. The strict comparison keeps the earliest
        /// lane on ties: with queues of 2, 1 and 1, the second lane wins. Returns false when no
        /// lane can take anyone.
        /// </summary>
        private bool TryToPlace(PeopleController people)
        {
            CheckoutController candidate = null;
            int queueSize = int.MaxValue;
            foreach (CheckoutController checkoutController in _controllers)
            {
                bool isNewGeneratorAvaible = checkoutController.CanPlaceNew();
                int checkoutQueueSize = checkoutController.GetQueueSize();
                if (isNewGeneratorAvaible && checkoutQueueSize < queueSize)
                {
                    queueSize = checkoutQueueSize;
                    candidate = checkoutController; //Consigue el checkout con queue de menor de tamaño.
                }
            }

            if (candidate != null)
            {
                candidate.Place(people);
                return true;
            }

            return false;
        }

        public void AddCheckout(GeneratorControllerBase gen)
        {
            // The cast throws if the generator is not a CheckoutController.
            _controllers.Add((CheckoutController)gen);
        }

        public void RemoveAllCheckouts()
        {
            _controllers.Clear();
        }

        #region Game Status

        // Devuelve los clientes/minut del total de las cajas, aunq segun el largo de la cola, puede ser mas cuello de botella
        public double GetCheckoutsClientPerMin()
        {
            double total = 0;
            foreach (CheckoutController control in _controllers)
            {
                // This adds up raw production only; how long each queue is does not enter the
                // total.
                total += control.GetCurrentProduction();
            }

            return total;
        }

        /// <summary>
        /// Weights each lane's production by its ticket cost. For example, lanes producing 3 and 2
        /// with costs 10 and 5 give 3×10 + 2×5 = 40.
        /// </summary>
        public double GetGoldPerMin()
        {
            double total = 0;
            foreach (CheckoutController control in _controllers)
            {
                double production = control.GetCurrentProduction();
                double gold = control.GetTicketCost();
                total += production * gold;
            }

            return total;
        }

        public int GetCurrentMaxCashiers()
        {
            var count = 0;
            // Counts from 1 up to maxCashiers and stops at the first missing static model.
            // An entry counts when it has no requirement or its requirement is built.
            for (var i = 1; i <= MarketConfigurationStaticModel.maxCashiers; i++)
            {
                GeneratorStaticModel staticModel = _gameStaticModel.GetGeneratorStaticModel("SECURITY" + i);
                if (staticModel == null)
                {
                    break;
                }

                string requirement = staticModel.requirement;
                if (requirement == "none")
                {
                    count++;
                }
                else
                {
                    GeneratorModel model = _marketSystem.GetGeneratorModel(requirement);
                    if (model != null && model.level > 0)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the first static entry whose requirement is neither "none" nor built, where
        /// unbuilt means no model or level 0. Missing static entries are skipped here, while
        /// GetCurrentMaxCashiers stops at the first one. Returns null when every requirement is
        /// met.
        /// </summary>
        public GeneratorStaticModel GetFirstRequerimentForNextCheckout()
        {
            // Empieza en 1 porque ignoro la primera como requerimiento
            for (var i = 1; i <= MarketConfigurationStaticModel.maxCashiers; i++)
            {
                GeneratorStaticModel staticModel = _gameStaticModel.GetGeneratorStaticModel("SECURITY" + i);
                if (staticModel != null)
                {
                    if (staticModel.requirement != "none")
                    {
                        GeneratorModel model = _marketSystem.GetGeneratorModel(staticModel.requirement);
                        if (model == null || model.level == 0)
                        {
                            return staticModel;
                        }
                    }
                }
            }

            return null;
        }

        public int GetCurrentCountCashiers()
        {
            // Returns how many consecutive entries from 1 are built. The result is 0 when the
            // first is missing and maxCashiers when all up to maxCashiers are built.
            for (var i = 1; i <= MarketConfigurationStaticModel.maxCashiers; i++)
            {
                GeneratorModel model = _marketSystem.GetGeneratorModel("SECURITY" + i);
                if (model == null || model.level <= 0)
                {
                    // For example, if entries 1 and 2 are built and entry 3 is at level 0, this
                    // returns 2.
                    return i - 1;
                }
            }

            return MarketConfigurationStaticModel.maxCashiers;
        }

        #endregion
    }
}
