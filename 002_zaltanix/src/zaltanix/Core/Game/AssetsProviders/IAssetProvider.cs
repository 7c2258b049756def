/*
 * Loads a typed asset by name, optionally forcing a reload, and unloads assets by name.
 */
namespace Zaltanix.Core.Game.AssetsProviders
{
    public interface IAssetProvider
    {
        T ProvideResourceByName<T>(string name, bool reload = false, CleanType cleanType = CleanType.NONE) where T : UnityEngine.Object;
        void UnloadResource(string name);
    }
}
