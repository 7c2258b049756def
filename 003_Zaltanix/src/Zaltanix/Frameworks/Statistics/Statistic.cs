/*
 * Model that wraps a StatisticsDynamicModel and copies its id into Id at construction, so Id does
 * not follow later changes to data.id. Factory lets Zenject create instances from the data
 * argument.
 */
using Zaltanix.Core.Game.Base.Model.Statistics;
using Zaltanix.Frameworks.MVC;
using Zenject;

namespace Zaltanix.Frameworks.Statistics
{
    public class Statistic : IModel
    {
        public StatisticsDynamicModel Data { get; set; }
        public string Id { get; set; }

        public Statistic(StatisticsDynamicModel data)
        {
            Id = data.id;
            Data = data;
        }

        public class Factory : Factory<StatisticsDynamicModel, Statistic>
        {
        }
    }
}
