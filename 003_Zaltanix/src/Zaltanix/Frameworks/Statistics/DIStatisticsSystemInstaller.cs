/*
 * Zenject installer that binds one shared StatisticsSystem under all its interfaces and itself,
 * plus a factory building Statistic from StatisticsDynamicModel.
 */
using Zaltanix.Core.Game.Base.Model.Statistics;
using Zenject;

namespace Zaltanix.Frameworks.Statistics
{
    public class DIStatisticsSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<StatisticsSystem>().To<StatisticsSystem>().AsSingle();

            Container.BindFactory<StatisticsDynamicModel, Statistic, Statistic.Factory>();
        }
    }
}
