/*
 * One owned item: instance and template ids, level, quantity, and two stat arrays that start
 * empty, not null.
 */
using System;

namespace zaltanix.corebase
{
    public class ItemDynamicModel
    {
        public String id;
        public String templateId;
        public Int32 level;
        public Int32 quantity;
        public String[] stats_modified = new String[0];
        public String[] stats_modified_values = new String[0];
    }
}
