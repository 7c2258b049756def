/*
 * Pairs a character id with that worker's production boost factor, both set only at construction.
 */
using Zaltanix.Core.Game.Base.Warehouses;

namespace zaltanix.characters
{
    public class Worker
    {
        public string character_id;
        public double production_boost_factor;

        public Worker(string id, double production_boost)
        {
            character_id = id;
            production_boost_factor = production_boost;
        }
    }
}
