/*
 * Pairs a colour with an integer range set by a 0–99 min/max slider; both bounds are floored, so
 * 12.7 reads as 12.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zaltanix.IdleMarket.UI.Utils
{
    [Serializable]
    public struct StatDynamicVisuals
    {
        [SerializeField, MinMaxSlider(0, 99, true)]
        private Vector2 MinMaxValues;

        [PreviewField]
        public Color color;
        
        [HideInInspector] public int MinValue => Mathf.FloorToInt(MinMaxValues.x);
        [HideInInspector] public int MaxValue => Mathf.FloorToInt(MinMaxValues.y);
    }
}
