/*
 * An unbalanced binary search tree ordered by CompareTo: smaller values go left, larger go right,
 * and equal values are rejected. Each public operation hands the root to a protected or private
 * helper. The mutating helpers return the new subtree root, which the caller writes back into root
 * or into the parent's link. NodeCount is kept by hand: Insert raises it when it creates a node,
 * Remove and the public RemoveMin lower it, and Clear zeroes it. Lookups that find nothing return
 * default(T) rather than throwing.
 */
using System;

namespace Zaltanix.Collections.Trees.BinaryTree
{
    public class BinaryTree<T> where T : IComparable, IEquatable<T>
    {
        /// <summary>
        /// A null root means the tree is empty.
        /// </summary>
        private BinaryNode<T> root;

        public bool IsEmpty
        {
            get { return root == null; }
        }

        public int NodeCount { get; private set; }

        public BinaryTree()
        {
            root = null;
        }

        /// <summary>
        /// Turns a node into its value, using default(T) for null. So FindMin, FindMax and Find on
        /// a miss give null for reference types and 0 for int.
        /// </summary>
        private T ElementAt(BinaryNode<T> node)
        {
            if (node != null)
            {
                return node.data;
            }
            return default(T);
        }

        public void Insert(T data)
        {
            root = Insert(data, root);
        }

        /// <summary>
        /// Only a null slot is replaced by a new node, so existing nodes keep their identity. For
        /// example, after inserting 5 then 3 then 8, 3 becomes root.left and 8 becomes root.right.
        /// </summary>
        protected BinaryNode<T> Insert(T data, BinaryNode<T> node)
        {
            if (node == null)
            {
                NodeCount++;
                node = new BinaryNode<T>(data);
            }
            else if (data.CompareTo(node.data) < 0)
            {
                node.left = Insert(data, node.left);
            }
            else if (data.CompareTo(node.data) > 0)
            {
                node.right = Insert(data, node.right);
            }
            else
            {
                // Equal keys throw before anything changes, so NodeCount only counts distinct
                // values.
                throw new DuplicateItemException("Duplicated item " + data.ToString());
            }
            return node;
        }

        public void Remove(T data)
        {
            root = Remove(data, root);
        }

        /// <summary>
        /// Returns the new subtree root and throws once the descent reaches a null link without a
        /// match.
        /// </summary>
        protected BinaryNode<T> Remove(T data, BinaryNode<T> node)
        {
            if (node == null)
            {
                throw new ItemNotFoundException("Not found" + data.ToString());
            }

            if (data.CompareTo(node.data) < 0)
            {
                node.left = Remove(data, node.left);
            }
            else if (data.CompareTo(node.data) > 0)
            {
                node.right = Remove(data, node.right);
            }
            else if (node.left != null && node.right != null)
            {
                // Two children: the node stays in place, takes the smallest value of its right
                // subtree, and that successor node is then unlinked. Removing 5 from {3,5,8,7}
                // copies 7 into the node and drops 7's old node. The count falls once here because
                // the RemoveMin helper never touches NodeCount.
                NodeCount--;
                node.data = FindMin(node.right).data;
                node.right = RemoveMin(node.right);
            }
            else
            {
                NodeCount--;
                // With zero or one child, the child (or null for a leaf) takes the node's place.
                node = node.left != null ? node.left : node.right;
            }
            return node;
        }

        public T FindMin()
        {
            return ElementAt(FindMin(root));
        }

        /// <summary>
        /// Follows left links to the leftmost node; a null input returns null.
        /// </summary>
        protected BinaryNode<T> FindMin(BinaryNode<T> node)
        {
            if (node != null)
            {
                while (node.left != null)
                {
                    node = node.left;
                }
            }
            return node;
        }

        public void RemoveMin()
        {
            // The helper throws on an empty tree before the decrement runs, so the count only
            // drops after a successful removal.
            root = RemoveMin(root);
            NodeCount--;
        }

        /// <summary>
        /// Unlinks the leftmost node by returning its right child to the parent, which keeps that
        /// node's right subtree attached.
        /// </summary>
        protected BinaryNode<T> RemoveMin(BinaryNode<T> node)
        {
            if (node == null)
            {
                throw new ItemNotFoundException("Item Not found");
            }

            if (node.left != null)
            {
                node.left = RemoveMin(node.left);
                return node;
            }
            return node.right;
        }

        public T FindMax()
        {
            return ElementAt(FindMax(root));
        }

        protected BinaryNode<T> FindMax(BinaryNode<T> node)
        {
            if (node != null)
            {
                while (node.right != null)
                {
                    node = node.right;
                }
            }
            return node;
        }

        public T Find(T data)
        {
            return ElementAt(Find(data, root));
        }

        /// <summary>
        /// Iterative descent that costs one comparison step per level of height.
        /// </summary>
        private BinaryNode<T> Find(T data, BinaryNode<T> node)
        {
            while (node != null)
            {
                if (data.CompareTo(node.data) < 0)
                {
                    node = node.left;
                }
                else if (data.CompareTo(node.data) > 0)
                {
                    node = node.right;
                }
                else
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops the root; the nodes are left to the garbage collector.
        /// </summary>
        public void Clear()
        {
            NodeCount = 0;
            root = null;
        }

        public int Count()
        {
            return NodeCount;
        }

        /// <summary>
        /// Has its own type parameter T1; its fields are internal so the tree can relink nodes
        /// directly.
        /// </summary>
        public class BinaryNode<T1>
        {
            internal BinaryNode<T1> left;
            internal BinaryNode<T1> right;
            internal T1 data;

            internal BinaryNode(T1 data)
            {
                this.data = data;
            }
        }
    }

    internal class DuplicateItemException : Exception
    {
        public DuplicateItemException(string message) : base(message)
        {
        }
    }

    internal class ItemNotFoundException : Exception
    {
        public ItemNotFoundException(string message) : base(message)
        {
        }
    }
}
