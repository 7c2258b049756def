/*
 * A Zenject installer asset that holds build atlases and bundle atlas names. It binds itself so
 * that other objects can inject these settings.
 */
using UnityEngine;
using Zenject;

[CreateAssetMenu(fileName = "CustomAtlasSettings", menuName = "Zaltanix/Custom Atlas Settings")]
public class CustomAtlasSettings : ScriptableObjectInstaller
{
    [System.Serializable]
    public class Settings
    {
        public UnityEngine.U2D.SpriteAtlas[] BuildAtlases;
        public string[] BundleAtlasesNames;
    }

    public Settings Atlases;

    public override void InstallBindings()
    {
        Container.BindInstance(this);
    }
}
