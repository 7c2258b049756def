/*
 * Supplies the platform-specific achievement id container to the base achievement installer: the
 * Android hook binds the Google Play mapping and the iOS hook binds the App Store mapping, each as
 * a single instance.
 */
using Zaltanix.Frameworks.Achievements.Installer;
using Zaltanix.Frameworks.Achievements.Model;
using UnityEngine;
using Zenject;

namespace zaltanix.game.Achievements
{
    public class DiAchievementSystemInstallerExample : DiAchievementSystemInstaller
    {
        protected override void InstallAndroidContainer()
        {
            Container.Bind<IAchievementsContainer>().To<AndroidAchievementsContainer>().AsSingle();
        }

        protected override void InstalliOSContainer()
        {
            Container.Bind<IAchievementsContainer>().To<iOSAchievementsContainer>().AsSingle();
        }
    }
}
