/*
 * Installer asset that binds its two inspector-set settings objects as container instances, so
 * other classes can inject the web call engine settings and the assertion settings.
 */
using Zaltanix.Core.Game.Server.Engine;
using Zaltanix.Frameworks.Assertion.Systems;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game
{
    [CreateAssetMenu(fileName = "DebugSettings", menuName = "Installers/Debug Settings")]
    public class DebugSettings : ScriptableObjectInstaller
    {
        public WebCallJsonEngineSettings WebCallEngineSettings;
        public AssertionSystemSettings AssertionSystem;
        
        public override void InstallBindings()
        {
            Container.BindInstance(WebCallEngineSettings);
            Container.BindInstance(AssertionSystem);
        }
    }
}
