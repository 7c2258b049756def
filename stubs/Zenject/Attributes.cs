// Stand-in for Zenject's [Inject] and [InjectOptional] attributes (the real package is not available here).
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
        public bool Optional { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
    public class InjectOptionalAttribute : Attribute
    {
    }
}
