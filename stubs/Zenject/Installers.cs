// Stand-in for Zenject's MonoInstaller and ScriptableObjectInstaller (the real package is not available here).
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        [Inject] protected DiContainer Container { get; set; }

        /// <summary>
        /// Not overridden, this binds nothing here; Zenject's base throws NotImplementedException.
        /// </summary>
        public virtual void InstallBindings() { }
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
    }

    public class ScriptableObjectInstaller : ScriptableObject
    {
        [Inject] protected DiContainer Container { get; set; }

        public virtual void InstallBindings() { }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
