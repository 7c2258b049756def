/*
 * Shows a row of page dots built from the child PaginationIndicatorNode components, with at most
 * one dot marked active. Initialize collects the nodes and shrinks them all. Resize matches the
 * row to a page count by hiding extra nodes or cloning the first one. ChangeActiveNode moves the
 * highlight, and CurrentActiveIndex tracks which node has it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.IdleMarket.UI.Pagination
{
    public class PaginationIndicator : MonoBehaviour
    {
        protected List<PaginationIndicatorNode> _nodes;
        public int CurrentActiveIndex { get; private set; }

        public void Initialize()
        {
            _nodes = new List<PaginationIndicatorNode>(GetComponentsInChildren<PaginationIndicatorNode>(true));
            foreach (PaginationIndicatorNode node in _nodes)
            {
                node.AsInactive(0f);
            }
            // -1 means no node is active.
            CurrentActiveIndex = -1;
        }

        public void Resize(int length)
        {
            // Re-collects children including inactive ones, so nodes hidden by an earlier Resize
            // are reused. Growing the row needs at least one existing node to clone.
            _nodes = new List<PaginationIndicatorNode>(GetComponentsInChildren<PaginationIndicatorNode>(true));
            for (int i = 0; i < _nodes.Count; i++)
            {
                _nodes[i].gameObject.SetActive(i < length);
            }

            for (int i = _nodes.Count; i < length; i++)
            {
                // Clones node 0 and immediately shrinks the copy, so a clone of the active node
                // does not appear active.
                PaginationIndicatorNode node = Instantiate<PaginationIndicatorNode>(_nodes[0], transform);
                _nodes.Add(node);
                node.AsInactive(0f);
            }
        }

        public void ChangeActiveNode(int nodeIndex, float duration = 0.4f)
        {
            DeactivateCurrentNode(duration);
            // An out-of-range index leaves the old node shrunk but CurrentActiveIndex unchanged.
            // For example, with four nodes, current index 2 and nodeIndex 5, node 2 shrinks and
            // the index stays 2.
            ActivateNode(nodeIndex, duration);
        }

        public void DeactivateCurrentNode(float duration = 0.4f)
        {
            if (CurrentActiveIndex >= 0 && CurrentActiveIndex < _nodes.Count)
            {
                _nodes[CurrentActiveIndex].AsInactive(duration);
            }
        }

        public void ActivateNode(int nodeIndex, float duration = 0.4f)
        {
            if (nodeIndex >= 0 && nodeIndex < _nodes.Count)
            {
                _nodes[nodeIndex].AsActive(duration);
                CurrentActiveIndex = nodeIndex;
            }
        }
    }
}
