/*
 * Builds a Character from its template and saved data, resolving each saved inventory id through
 * the injected warehouse and passing in the game's leveling table. Ids the warehouse cannot find
 * are skipped. Found inventories are keyed by their TemplateId, so two with the same template id
 * make Dictionary.Add throw.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.core.model.character
{
	public class CharacterFactory : ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>
	{
		[Inject] private IGameStaticModel gameModel;

		[Inject] private IWarehouse<Inventory> inventoryWarehouse;

		public Character Create(CharacterStaticModel template, CharacterDynamicModel data)
		{
			var inventories = new Dictionary<string, Inventory>();

			foreach (var inventoryID in data.inventories)
			{
				var inventory = (Inventory) inventoryWarehouse.Find(inventoryID);

				if (inventory != null)
				{
					inventories.Add(inventory.TemplateId, inventory);
				}
			}

			return new Character(template, data, gameModel.GetLeveling(), inventories);
		}
	}
}
