namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// True for null, and for an engine object that has been destroyed.
        /// </summary>
        public static bool IsNull(this object target)
        {
            if (target is UnityEngine.Object unityObject)
            {
                return unityObject == null;
            }
            return target == null;
        }
    }
}
