// Marker for stand-in SDK classes that Instantiate copies field by field, like Unity's serialized classes (subclasses included).
namespace UnityEngine
{
    internal interface IDeepCopied { }
}
