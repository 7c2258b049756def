// Stand-in for Zenject's ZenjectBinding (the real package is not available here): a scene component that binds other components of the scene to its context's container.
using UnityEngine;

namespace Zenject
{
    public class ZenjectBinding : MonoBehaviour
    {
        public enum BindTypes { Self, AllInterfaces, AllInterfacesAndSelf }

        [SerializeField] Component[] _components = new Component[0];
        [SerializeField] string _identifier = string.Empty;
        [SerializeField] BindTypes _bindType = BindTypes.Self;

        // Each component under its own type (or its interfaces), with the identifier if one is set.
        internal void Install(DiContainer container)
        {
            foreach (Component component in _components)
            {
                System.Type type = component.GetType();
                var contracts = new System.Collections.Generic.List<System.Type>();
                if (_bindType != BindTypes.AllInterfaces) contracts.Add(type);
                if (_bindType != BindTypes.Self) contracts.AddRange(type.GetInterfaces());
                foreach (System.Type contract in contracts)
                {
                    BindInfo info = container.AddBinding(type, contract);
                    info.Identifier = string.IsNullOrEmpty(_identifier) ? null : _identifier;
                    new ConcreteBinder(info).FromInstance(component);
                }
            }
        }
    }
}
