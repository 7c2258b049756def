using Prime31;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using zaltanix.game.Achievements;
using zaltanix.inapp;
using zaltanix.video;
using Zaltanix.Assets.Game.Scripts.Installers;
using Zaltanix.Frameworks.Clans.Installers;
using Zaltanix.Frameworks.CombatLog.Installers;
using Zaltanix.Frameworks.Statistics;
using Zaltanix.Game;
using Zaltanix.Game.Installers;
using Zenject;

namespace Host
{
    /// <summary>
    /// 003's frameworks as "Market - Start" holds them: their installers in the project context
    /// and the objects that those installers hand over from the inspector.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The products of the game's Google Play listing.
        /// </summary>
        public static readonly string[] StoreSkus = { "com.market.gems.pack1" };

        public static InAppSettings inAppSettings;

        private static void AddFrameworks(GameObject project, ProjectContext context)
        {
            // A new run of the app: the device's SDKs start with nothing.
            Social.Active = new Local();
            IronSource.Reset();
            GooglePlayStore.Reset();
            GooglePlayStore.AddProduct(StoreSkus[0], "Pack of gems", 990000, "USD");

            context.Installers.Add(project.AddComponent<DiAchievementSystemInstallerExampe>());
            AddPurchases(project, context);
            AddVideoAds(project, context);
            context.Installers.Add(project.AddComponent<DIStatisticsSystemInstaller>());
            context.Installers.Add(project.AddComponent<DIQuestsSystemInstaller>());
            context.Installers.Add(project.AddComponent<DIRankingInstaller>());
            context.Installers.Add(project.AddComponent<DISeasonsInstaller>());
            context.Installers.Add(project.AddComponent<DISalesInstaller>());
            context.Installers.Add(project.AddComponent<DIInboxSystemInstaller>());
            context.Installers.Add(project.AddComponent<DiClanSystemInstaller>());
            context.Installers.Add(project.AddComponent<DiCombatLogInstaller>());
        }

        /// <summary>
        /// Rewarded videos: DIVideoAdInstaller with the IronSource settings and the video system,
        /// whose provider is IronSource.
        /// </summary>
        private static void AddVideoAds(GameObject project, ProjectContext context)
        {
            DIVideoAdInstaller installer = project.AddComponent<DIVideoAdInstaller>();
            installer.IronSourceSettings = ScriptableObject.CreateInstance<IronSourceSettings>();
            installer.videoAdSystem = Child(project, "VideoAdSystem").AddComponent<VideoAdSystem>();
            installer.videoAdSystem.adProviders = new VideoAdProvider[] { installer.videoAdSystem.gameObject.AddComponent<IronSourceVideoProvider>() };
            context.Installers.Add(installer);
        }

        /// <summary>
        /// Real-money and in-game purchases: DIInAppInstaller with its settings, the in-app system
        /// and the platform's store.
        /// </summary>
        private static void AddPurchases(GameObject project, ProjectContext context)
        {
            inAppSettings = ScriptableObject.CreateInstance<InAppSettings>();
            inAppSettings.initialRetryDelay = 1f;
            inAppSettings.maxPurchaseTries = 2;
            inAppSettings.skus = StoreSkus;
            DIInAppInstaller installer = project.AddComponent<DIInAppInstaller>();
            installer.settings = inAppSettings;
            installer.inAppSystem = Child(project, "InAppSystem").AddComponent<InAppSystem>();
            installer.unityInAppSystem = Child(project, "NativeInAppSystem").AddComponent<NativeInAppSystemUnity>();
            context.Installers.Add(installer);
        }
    }
}
