namespace Zaltanix.Core.Game.AssetsProviders
{
    /// <summary>
    /// When a loaded asset may be let go: never, when its scene is left, or as soon as it's unused.
    /// </summary>
    public enum CleanType
    {
        NONE,
        ON_EXIT_SCENE,
        Temporal
    }
}
