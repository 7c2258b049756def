using System;
using zaltanix.json;

namespace zaltanix.corebase
{
    public class InAppStaticModel
	{
        public String id;
        public Int32 pseudoprice;
        public String code;
        public String sku;
        public String resource1;
        public Int32 amount1;
        public String resource2;
        public Int32 amount2;
        public String resource3;
        public Int32 amount3;
        public String gacha;
        public String event_name;
        public Boolean show_in_shop;
        public String featured;
        public String icon;
        public Int32 category_id;
        public String[] fill_warehouses;

        /// <summary>
        /// The number of resources in this In-app.
        /// </summary>
        /// <returns>
        /// The resources count.
        /// </returns>
        public Int32 GetResourcesCount()
        {
            if (resource3 != "-") return 3;
            if (resource2 != "-") return 2;
            if (resource1 != "-") return 1;

            return 0;
        }

        /// <summary>
        /// Retrieves the ID of the resource in the provided index.
        /// </summary>
        /// <param name="index">The Index to be retrieved.</param>
        /// <returns>The ID of the Resource found</returns>
        public String GetResourceType(Int32 index)
        {
            switch (index)
            {
                case 0: return resource1;
                case 1: return resource2;
                case 2: return resource3;
            }

            return null;
        }
        
        /// <summary>
        /// Retrieves the amount of the resource in the provided index.
        /// </summary>
        /// <returns>The amount of the resource found.</returns>
        /// <param name="index">The index to be retrieved.</param>
        public Int32 GetResourceAmount(Int32 index)
        {
            switch (index)
            {
                case 0: return amount1;
                case 1: return amount2;
                case 2: return amount3;
            }

            return 0;
        }

        /// <summary>
        /// Checks if the provided resource is one of the resources that
        /// the In-app fills with the amount found in <see cref="InAppStaticModel"/>
        /// </summary>
        /// <returns><c>true</c>, if warehouse is filled, <c>false</c> otherwise.</returns>
        /// <param name="resourceName">The name of the resource that we want to verify.</param>
        public Boolean IsWarehouseFilled(String resourceName)
        {
            foreach (String name in fill_warehouses)
            {
                if (name == resourceName) return true;
            }

            return false;
        }
    }
}
