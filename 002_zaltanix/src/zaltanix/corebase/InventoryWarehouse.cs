/*
 * Inventory warehouse that gets the item warehouse injected by Zenject; its reference resolution
 * accepts every inventory without reading itemsWarehouse or linking any items.
 */
using UnityEngine;
using zaltanix.corebase;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// <para>Manages Inventory warehouse</para>
    /// </summary>
    public class InventoryWarehouse : DataWarehouse<Inventory>
    {
        [Inject] protected IWarehouse<Item> itemsWarehouse;
        
        protected override bool ResolveReferences(Inventory model)
        {
            return true;
        }
    }
}
