namespace zaltanix.corebase
{
    /// <summary>
    /// The game's static data, as the server and the shipped bundle give it.
    /// </summary>
    public interface IGameStaticModel
    {
    }
}
