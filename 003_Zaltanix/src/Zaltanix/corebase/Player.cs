using System.Collections.Generic;
using zaltanix.core.model.character;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// A player and the characters it owns, linked by the player warehouse.
    /// </summary>
    public class Player
    {
        public PlayerDynamicModel Data { get; protected set; }

        public List<Character> OwnedCharacters = new List<Character>();

        [Inject]
        public Player()
        {
        }

        public void Init(PlayerDynamicModel data)
        {
            Data = data;
        }
    }
}
