/*
 * Template record for an inventory; Inventory indexes size and upgrade_cost by level and parses
 * slot_groups into slot categories.
 */
using System;
using zaltanix.json;

namespace zaltanix.corebase
{
    public class InventoryStaticModel
	{
		public String id;
		public Boolean affect_owner;
		public Int32[] size;
        public String upgrade_resource;
        public Int32[] upgrade_cost;
        public String[] slot_groups;
    }
}
