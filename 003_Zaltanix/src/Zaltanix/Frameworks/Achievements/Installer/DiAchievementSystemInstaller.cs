/*
 * Zenject installer that binds the platform's achievement system as a singleton and then lets
 * subclasses add their own bindings; the Conditional attributes keep only the calls for the
 * platform being compiled, so other targets bind nothing here.
 */
using System.Diagnostics;
using Zaltanix.Frameworks.Achievements.Systems;
using Zenject;

namespace Zaltanix.Frameworks.Achievements.Installer
{
    public abstract class DiAchievementSystemInstaller : MonoInstaller
    {
        [Conditional("UNITY_ANDROID")] protected abstract void InstallAndroidContainer();
        [Conditional("UNITY_IOS")]     protected abstract void InstalliOSContainer();

        public override void InstallBindings()
        {
            InstallAndroidSystem();
            InstalliOSystem();

            InstallAndroidContainer();
            InstalliOSContainer();
        }

        [Conditional("UNITY_ANDROID")]
        private void InstallAndroidSystem()
        {
            Container.BindAllInterfacesAndSelf<AndroidAchievementSystem>().To<AndroidAchievementSystem>().AsSingle();
        }

        [Conditional("UNITY_IOS")]
        private void InstalliOSystem()
        {
            // One shared instance answers IAchievementSystem, IInitializable and its own type, so
            // Zenject also calls its Initialize on startup.
            Container.BindAllInterfacesAndSelf<iOSAchievementSystem>().To<iOSAchievementSystem>().AsSingle();
        }
    }
}
