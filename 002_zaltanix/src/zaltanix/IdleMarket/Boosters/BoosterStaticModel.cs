/*
 * Per-booster tuning record: a delay range, a value range, and how long an offer stays shown.
 */
using System;

namespace Zaltanix.IdleMarket.Boosters
{
    public class BoosterStaticModel
    {
        public String id;
        public int min_delay;
        public int max_delay;
        public int min_value;
        public int max_value;
        public int show_time;
    }
}
