/*
 * Binds the ranking interface to the one RankingController instance, which NonLazy creates at
 * install time.
 */
using Zenject;

namespace Zaltanix.Game
{
    public class DIRankingInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<zaltanix.ranking.IRankingController>().To<RankingController>().FromResolve();
            Container.Bind<RankingController>().AsSingle().NonLazy();
        }
    }
}
