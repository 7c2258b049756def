/*
 * Wraps an ArenaStaticModel; MinElo and MaxElo read Template on every access, so template changes
 * show at once.
 */
namespace Zaltanix.Core.Game.Arenas
{
    public class Arena
    {
        public ArenaStaticModel Template { get; protected set; }

        public int MinElo { get { return Template.min_elo; } }
        public int MaxElo { get { return Template.max_elo; } }

        public Arena(ArenaStaticModel template)
        {
            Template = template;
        }
    }
}
