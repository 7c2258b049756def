/*
 * Player warehouse that turns each player's owned character ids into Character objects through the
 * injected character warehouse.
 */
using UnityEngine;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.core.model.character;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// <para>Manages Player warehouse</para>
    /// </summary>
    public class PlayerWarehouse : DataWarehouse<Player>
    {
        [Inject]
        public IWarehouse<Character> CharactersWarehouse;

        protected override bool ResolveReferences(Player model)
        {
            var isValid = true;

            // Every id is tried even after a miss: each character that is found is added to
            // OwnedCharacters, and any id that is not found makes the whole player invalid.
            for (int i = 0; i < model.Data.ownedCharactersId.Length; i++)
            {
                var character = CharactersWarehouse.Find(model.Data.ownedCharactersId[i]);
                if (character == null)
                    isValid = false;
                else
                    model.OwnedCharacters.Add(character);
            }

            return isValid;
        }
    }
}
