using System;
using System.Collections.Generic;

namespace Zaltanix.Kernel.Collections
{
    /// <summary>
    /// Items kept in the order of the comparison: the head is the item that sorts first. Items
    /// that compare equal keep the order they were enqueued in.
    /// </summary>
    public class PriorityQueue<T>
    {
        private readonly Comparison<T> _comparison;
        private readonly List<T> _items;

        public int length
        {
            get { return _items.Count; }
        }

        public PriorityQueue(Comparison<T> comparison, int capacity)
        {
            _comparison = comparison;
            _items = new List<T>(capacity);
        }

        public void Enqueue(T item)
        {
            int index = _items.Count;
            while (index > 0 && _comparison(item, _items[index - 1]) < 0)
            {
                index--;
            }
            _items.Insert(index, item);
        }

        public T Dequeue()
        {
            T head = _items[0];
            _items.RemoveAt(0);
            return head;
        }

        public T Peek()
        {
            return _items[0];
        }
    }
}
