/*
 * Building warehouse whose reference resolution accepts every model without linking anything.
 */
using zaltanix.corebase;
using UnityEngine;

namespace zaltanix.buildings
{
    public class BuildingWarehouse : DataWarehouse<Building>
    {
        protected override bool ResolveReferences(Building model)
        {
            return true;
        }
    }
}
