/*
 * Spawns an asset under parent every maxTime seconds, using the enum value's name as the resource
 * name. The asset is released when the scene exits. Key 1 broadcasts an exit-scene event on the
 * message bus. Key 2 unloads, by name, the most recently spawned object and drops it from the
 * list.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

public class AtlasBundleTester : MonoBehaviour
{
    public enum AssetName
    {
        redGoldIcon,
        goldIcon,
        Slime_Blue
    }

    [Inject] private IAssetProvider assetProvider;
    [Inject] private IMessageBus bus;
    public GameObject parent;
    public AssetName asset;
    public float maxTime = 5f;
    private float time;
    private List<GameObject> gos = new List<GameObject>();

    private void Start()
    {
    }

    private void Update()
    {
        time += Time.deltaTime;
        if (time > maxTime)
        {
            var go = assetProvider.ProvideResourceByName<GameObject>(asset.ToString(), false, CleanType.ON_EXIT_SCENE);
            // Passing true keeps the object's world position when it is parented.
            go = Instantiate(go, parent.transform, true);
            gos.Add(go);
            // Resetting to zero discards any time beyond maxTime.
            time = 0;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            bus.Notify(new Zaltanix.Core.Game.Kernel.Event.ExitSceneEvent());
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            if (gos.Count>0)
            {
                assetProvider.UnloadResource(gos[gos.Count-1].name);
                gos.RemoveAt(gos.Count-1);
            }
        }
    }
}
