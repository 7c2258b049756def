/*
 * Zenject installer for the analytics stack. It registers each provider as a single instance and
 * binds AnalyticsController under all of its interfaces. It also decides which AnalyticsSettings
 * asset the container hands out. Both settings fields are assigned in the inspector.
 */
using Zaltanix.Analytics.Settings;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Analytics
{
    public class DIAnalyticsControllerInstaller : MonoInstaller
    {
        public AnalyticsSettings analyticsSettings;
        public AppsFlyerSettings appsFlyerSettings;

        public override void InstallBindings()
        {
            Container.Bind<GameAnalyticsProvider>().AsSingle();
            Container.Bind<FacebookAnalyticsProvider>().AsSingle();
            Container.Bind<AppsFlyerAnalyticsProvider>().AsSingle();
            Container.Bind<AppsFlyerSettings>().FromInstance(appsFlyerSettings).AsSingle();
            Container.Bind<EditorAnalyticsProvider>().AsSingle();
            // Consumers that request IAnalyticsProvider, or any other interface the controller
            // implements, receive the controller; the concrete AnalyticsController type itself is
            // not bound.
            Container.BindAllInterfaces<AnalyticsController>().To<AnalyticsController>().AsSingle();
            BindAnalyticsSettings();
        }

        /// <summary>
        /// In the editor or a debug build, a loaded SettingsHack object with non-null
        /// analyticsSettings overrides the inspector asset. The early return keeps
        /// AnalyticsSettings from being bound twice.
        /// </summary>
        private void BindAnalyticsSettings()
        {
            if (Application.isEditor || Debug.isDebugBuild)
            {
                SettingsHack settingsHack = GameObject.FindObjectOfType<SettingsHack>();
                if (settingsHack != null && settingsHack.analyticsSettings != null)
                {
                    Container.Bind<AnalyticsSettings>().FromInstance(settingsHack.analyticsSettings).AsSingle();
                    return;
                }
            }

            Container.Bind<AnalyticsSettings>().FromInstance(analyticsSettings).AsSingle();
        }
    }
}
