namespace Zaltanix.Core.Game.Arenas
{
    /// <summary>
    /// An arena and the elo range, [min_elo, max_elo), of the players it holds.
    /// </summary>
    public class ArenaStaticModel
    {
        public string id;
        public int min_elo;
        public int max_elo;
    }
}
