/*
 * Zenject installer that binds IAuthenticationSystem to AndroidAuthenticationSystem as one shared
 * instance for the container it installs into.
 */
using Zaltanix.Core.Game.Authentication;
using UnityEngine;
using UTools;
using Zenject;

namespace zaltanix.authentication
{
    public class DIAuthenticationSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IAuthenticationSystem>().To<AndroidAuthenticationSystem>().AsSingle();
        }
    }
}
