// Stand-in for EnhancedUI's EnhancedScroller in the game's modified form (cells from a prefab or from a cell controller's pool) (the package is not available here): lays out the cells that fit its view.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerCellView
    {
        string cellIdentifier { get; set; }
        int cellIndex { get; set; }
        int dataIndex { get; set; }
        bool active { get; set; }
    }

    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum { Vertical, Horizontal }

        readonly List<IEnhancedScrollerCellView> m_active = new List<IEnhancedScrollerCellView>();
        readonly List<Component> m_recycled = new List<Component>();
        object m_controller;

        public ScrollDirectionEnum scrollDirection = ScrollDirectionEnum.Vertical;
        public float spacing;
        public IEnhancedScrollerDelegate Delegate { get; set; }
        /// <summary>
        /// In this stub, setting ScrollPosition only stores the value, and cells are placed from it
        /// on the next ReloadData. In EnhancedScroller, setting it scrolls the view and refreshes
        /// the visible cells.
        /// </summary>
        public float ScrollPosition { get; set; }
        public IEnumerable<IEnhancedScrollerCellView> ActiveCellViews => m_active.ToArray();

        RectTransform Container
        {
            get
            {
                var sr = GetComponent<ScrollRect>();
                return sr != null && sr.content != null ? sr.content : transform as RectTransform;
            }
        }
        float ViewSize
        {
            get
            {
                var rt = transform as RectTransform;
                if (rt == null) return 0f;
                return scrollDirection == ScrollDirectionEnum.Vertical ? rt.rect.height : rt.rect.width;
            }
        }

        // The pool the game's cell controller keeps: GetCellView(data) asks it to show a view for the data.
        public void SetCellController(object controller) => m_controller = controller;

        // A cell made from this prefab, or a recycled one made from it.
        public IEnhancedScrollerCellView GetCellView(Component cellPrefab)
        {
            if (cellPrefab == null) return null;
            string id = cellPrefab.name;
            foreach (var c in m_recycled)
                if (c != null && (c as IEnhancedScrollerCellView)?.cellIdentifier == id)
                {
                    m_recycled.Remove(c);
                    c.gameObject.SetActive(true);
                    return (IEnhancedScrollerCellView)c;
                }
            var made = Instantiate(cellPrefab, Container, false);
            var view = made as IEnhancedScrollerCellView;
            if (view != null) view.cellIdentifier = id;
            return view;
        }

        // A view for this data from the cell controller's pool (its Show method).
        public IEnhancedScrollerCellView GetCellView(object data)
        {
            if (data is Component prefab) return GetCellView(prefab);
            if (m_controller == null) { Debug.LogError("EnhancedScroller: no cell controller set."); return null; }
            var show = m_controller.GetType().GetMethod("Show", BindingFlags.Instance | BindingFlags.Public);
            var view = show?.Invoke(m_controller, new[] { data }) as IEnhancedScrollerCellView;
            if (view is Component c && c.transform.parent != Container) c.transform.SetParent(Container, false);
            return view;
        }

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            foreach (var v in m_active) Recycle(v);
            m_active.Clear();
            if (m_controller != null) m_controller.GetType().GetMethod("FreeAll", Type.EmptyTypes)?.Invoke(m_controller, null);
            if (Delegate == null) return;
            int count = Delegate.GetNumberOfCells(this);
            float total = 0f;
            for (int i = 0; i < count; i++) total += Delegate.GetCellViewSize(this, i) + (i > 0 ? spacing : 0f);
            ScrollPosition = Mathf.Max(0f, total - ViewSize) * Mathf.Clamp01(scrollPositionFactor);
            Layout(count);
        }

        // Cells from the scroll position until the view is full (at least one).
        void Layout(int count)
        {
            // This stub never resizes the container and adds no padding; it only sets each
            // laid-out cell's anchoredPosition relative to the scroll position. EnhancedScroller
            // sizes its container to hold all cells and uses spacers to place the visible ones.
            float view = ViewSize, pos = 0f;
            int cellIndex = 0;
            for (int i = 0; i < count; i++)
            {
                float size = Delegate.GetCellViewSize(this, i);
                if (pos + size < ScrollPosition) { pos += size + spacing; continue; }
                if (cellIndex > 0 && pos > ScrollPosition + view) break;
                var cell = Delegate.GetCellView(this, i, cellIndex);
                if (cell != null)
                {
                    cell.dataIndex = i;
                    cell.cellIndex = cellIndex;
                    cell.active = true;
                    if (cell is Component c && c.transform is RectTransform rt)
                        rt.anchoredPosition = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector2(0f, -(pos - ScrollPosition)) : new Vector2(pos - ScrollPosition, 0f);
                    m_active.Add(cell);
                }
                cellIndex++;
                pos += size + spacing;
            }
        }

        void Recycle(IEnhancedScrollerCellView v)
        {
            v.active = false;
            if (v is Component c && c != null && v.cellIdentifier != null) { c.gameObject.SetActive(false); m_recycled.Add(c); }
        }
    }
}
