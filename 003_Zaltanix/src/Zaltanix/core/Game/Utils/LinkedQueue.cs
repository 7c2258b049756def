/*
 * First-in first-out queue over a LinkedList, which also allows removing an item from the middle.
 */
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Utils {
    public class LinkedQueue<T> {
        private LinkedList<T> list = new LinkedList<T>();

        public int Count => list.Count;

        public void Enqueue(T t) {
            list.AddLast(t);
        }

        /// <summary>
        /// Check Count first: on an empty queue First is null, so this throws
        /// NullReferenceException, and so does Peek.
        /// </summary>
        public T Dequeue() {
            var temp = list.First.Value;
            list.RemoveFirst();
            return temp;
        }

        public T Peek() {
            return list.First.Value;
        }

        /// <summary>
        /// Removes only the first equal item and reports whether one was found.
        /// </summary>
        public bool Remove(T t) {
            return list.Remove(t);
        }
        
        public void Clear() {
            list.Clear();
        }
    }
}
