/*
 * Registers a single shared PremiumResearchesBackup instance with the Zenject container when this
 * installer's bindings are installed.
 */
using Zaltanix.IdleMarket.PremiumResearch.Applicators;
using UnityEngine;
using UTools;
using Zenject;


namespace Zaltanix.IdleMarket.PremiumResearch
{
    public class DiPremiumResearchesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<PremiumResearchesBackup>().AsSingle();
        }
    }
}
