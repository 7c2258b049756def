/*
 * Declares a warehouse for Arena models that adds nothing to the generic DataWarehouse base.
 */
using Zaltanix.Core.Game.Arenas;
using zaltanix.corebase;

namespace Zaltanix.Assets.Game.Scripts.Warehouses
{
    public class ArenasWarehouse : DataWarehouse<Arena> { }
}
