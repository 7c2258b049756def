/*
 * Stub loader whose LoadAsset returns null for every path and type.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ABEditorLoad : MonoBehaviour, IAssetBundleEditorLoad
{
    public T LoadAsset<T>(string path) where T : Object
    {
        return null;
    }
}
