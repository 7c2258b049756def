using UnityEngine;

/// <summary>
/// Loads an asset by its path without its bundle (UAssetBundleManager asks its GameObject for one).
/// </summary>
public interface IAssetBundleEditorLoad
{
    T LoadAsset<T>(string path) where T : Object;
}
