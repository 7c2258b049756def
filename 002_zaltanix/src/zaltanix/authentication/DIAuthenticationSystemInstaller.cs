using Zaltanix.Core.Game.Authentication;
using Zaltanix.Core.Game.Base.Notifications;
using Zaltanix.Core.Kernel.Authentication;
using Zaltanix.Core.Kernel.Base.Scene;
using Zaltanix.Core.Kernel.UIComponents;
using Zaltanix.Frameworks.Misc;
using Zaltanix.Frameworks.Remote.Config;
using UnityEngine;
using UTools;
using Zenject;

namespace zaltanix.authentication
{
    public class DIAuthenticationSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // The Android implementation is bound on every platform.
            Container.Bind<IAuthenticationSystem>().To<AndroidAuthenticationSystem>().AsSingle();
        }
    }
}
