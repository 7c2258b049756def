/*
 * Stores an inventory's slots in a dictionary keyed by slot position and exposes them to JSON as a
 * list through the slots property.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using zaltanix.json;

namespace zaltanix.corebase
{
	public class InventoryDynamicModel
	{
		public string id;
		public string templateId;
		public int level;

		/// <summary>
		/// Keyed by position, so each position holds at most one slot; Inventory reads this map
		/// directly.
		/// </summary>
		internal Dictionary<int, Slot> _slots = new Dictionary<int, Slot>();

		/// <summary>
		/// Replace makes Json.NET build a new list and pass it to the setter; if the list were
		/// reused, items would be added to the throwaway copy the getter returns and never reach
		/// _slots.
		/// </summary>
		[JsonProperty( ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public List<Slot> slots
		{
			get
			{
				return new List<Slot>( _slots.Values);
			}
			set
			{
				_slots.Clear();
				foreach( var s in value)
				{
					// Add throws ArgumentException if two slots in the incoming list share a
					// position.
					_slots.Add( s.position, s);
				}
            }
		}

		public Slot GetSlotByPosition( int position)
		{
			Slot s = null;
			if( _slots.TryGetValue(position, out s))
            {
                return s;
            }

            return Slot.NullSlot;
		}

		public Slot GetSlotByItemId( string itemId)
		{
			foreach( var s in _slots.Values)
            {
                if (s.itemId == itemId) return s;
            }

            return Slot.NullSlot;
		}

		/// <summary>
		/// Reuses the slot at position if one exists, otherwise creates and registers one; either
		/// way the item id is overwritten.
		/// </summary>
		public void SetSlot( int position, string itemId)
		{
			Slot s = GetSlotByPosition(position);
            if (s == Slot.NullSlot)
            {
                s = new Slot();
                s.position = position;
                _slots.Add(position, s);
            }

            s.itemId = itemId;
		}

        public void RemoveSlot( Slot slot)
        {
            RemoveSlot( slot.position);
        }

        public void RemoveSlot( int position)
        {
            if( _slots.ContainsKey( position))
                _slots.Remove( position);
        }

		/// <summary>
		/// A null or empty item id clears the position instead of setting it.
		/// </summary>
		public void SetOrRemoveSlot( int position, string itemId)
		{
            if (string.IsNullOrEmpty(itemId)) RemoveSlot(position);
            else SetSlot(position, itemId);
		}

		public int Count()
		{
			return _slots.Count;
		}
	}
}
