namespace zaltanix.corebase
{
    /// <summary>
    /// The player's own game state.
    /// </summary>
    public interface IGameDynamicModel
    {
    }
}
