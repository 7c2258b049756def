using Prime31;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using zaltanix.game.Achievements;
using zaltanix.inapp;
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
        }

        /// <summary>
        /// Real-money and in-game purchases: DIInAppInstaller with its settings, the in-app system
        /// and the platform's store. Not called yet: what they inject (IAnalyticsProvider) needs
        /// IGameStaticModel bound first.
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
