/*
 * Plain data holder for a sale tier: an id, an array of sale strings and a rotation_hours count.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.UI.Sales
{
    public class SaleTierStaticModel
    {
        public string id;
        public string[] sales;
        public int rotation_hours;
    }
}
