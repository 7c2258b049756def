/*
 * Reads and advances statistics of the local player. Each method first looks up the id in the
 * warehouse and otherwise falls back to the player's game dynamic model, wrapping the data it
 * finds in a new Statistic from the factory. That fallback Statistic is not added to the warehouse
 * here. AddProgress throws for unknown ids, while the getters return a default value.
 */
using System;
using Zaltanix.Core.Game.Base.Model.Statistics;
using Zaltanix.Core.Game.Base.Warehouses;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.Statistics
{
    public class StatisticsSystem : IStatisticsProvider
    {
        [Inject] private Statistic.Factory _statisticFactory;

        [Inject] private IWarehouse<Statistic> _statisticsWarehouse;

        /// <summary>
        /// Zenject resolves this with the binding id "localplayer".
        /// </summary>
        [Inject ( Id = "localplayer" )]
        private zaltanix.corebase.IGameDynamicModel _gameDynamicModel;

        public void AddProgress(string statisticId, int amount)
        {
            var statistic = _statisticsWarehouse.Find(statisticId);
            if (statistic == null)
            {
                var data = _gameDynamicModel.GetStatistic(statisticId);
                if (data == null)
                {
                    throw new ArgumentException("No statistic found with id " + statisticId +
                                                ". Make sure it's being created by the server and loaded in the game dynamic model during login/register.");
                }

                statistic = _statisticFactory.Create(data);
            }
            
            // Negative amounts are clamped to zero, so progress only grows; AddProgress(id, -5)
            // leaves the value unchanged.
            if (amount < 0)
            {
                amount = 0;
            }
            
            // Updates int_value on the Data record of the statistic that was found.
            statistic.Data.int_value += amount;
        }

        public int GetProgressValue(string statisticId, int defaultvalue = 0)
        {
            var statistic = _statisticsWarehouse.Find(statisticId);
            if (statistic == null)
            {
                var data = _gameDynamicModel.GetStatistic(statisticId);
                if (data == null)
                {
                    // Unknown ids return the caller's default instead of throwing.
                    return defaultvalue;
                }

                statistic = _statisticFactory.Create(data);
            }
            
            return statistic.Data.int_value;
        }
        
        public string GetProgressValueAsString(string statisticId, string defaultvalue = "none")
        {
            // Same result as GetProgressMessage.
            return GetProgressMessage(statisticId, defaultvalue);
        }
        
        public string GetProgressMessage(string statisticId, string defaultvalue = "none")
        {
            var statistic = _statisticsWarehouse.Find(statisticId);
            if (statistic == null)
            {
                var data = _gameDynamicModel.GetStatistic(statisticId);
                if (data == null)
                {
                    return defaultvalue;
                }

                statistic = _statisticFactory.Create(data);
            }
            
            // Returns the record's string_value, not its integer value.
            return statistic.Data.string_value;
        }
    }
}
