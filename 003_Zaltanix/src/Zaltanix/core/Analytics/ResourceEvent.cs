/*
 * Immutable analytics record of a resource change: direction, item type and id, amount and
 * resource type.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace Zaltanix.Core.Analytics {
    public class ResourceEvent : IEvent {
        public readonly EType OperationType;
        public readonly string ItemType;
        public readonly string ItemId;
        public readonly int ResourceAmount;
        public readonly string ResourceType;
        
        private static readonly Regex _regex = new Regex("[a-zA-Z]");

        public ResourceEvent(EType eType, string itemType, string itemId, int resourceAmount, string resourceType)
        {
            OperationType = eType;
            ItemType = itemType;
            ItemId = itemId;
            ResourceAmount = resourceAmount;
            ResourceType = resourceType;
        }


        /// <summary>
        /// IN and OUT alias Addition and Substraction with the same values, so they compare equal;
        /// ToString on such a value may return either name.
        /// </summary>
        public enum EType {
            Addition,
            Substraction,
            IN = Addition,
            OUT = Substraction
        }
    }
}
