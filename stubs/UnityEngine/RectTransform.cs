// Stand-in for UnityEngine's RectTransform (engine not available here).
namespace UnityEngine
{
    // The local position is the stored value; anchoredPosition is derived from it and the parent's rect.
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f), m_pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_sizeDelta = new Vector2(100f, 100f);

        Rect ParentRect => m_parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);
        Vector2 AnchorRef(Vector2 aMin, Vector2 aMax)
        {
            Rect pr = ParentRect;
            return pr.min + Vector2.Scale(pr.size, aMin + Vector2.Scale(aMax - aMin, m_pivot));
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)m_localPosition - AnchorRef(m_anchorMin, m_anchorMax);
            set { Vector2 p = AnchorRef(m_anchorMin, m_anchorMax) + value; m_localPosition = new Vector3(p.x, p.y, m_localPosition.z); }
        }
        public Vector2 anchorMin { get => m_anchorMin; set => SetAnchors(value, m_anchorMax, m_pivot); }
        public Vector2 anchorMax { get => m_anchorMax; set => SetAnchors(m_anchorMin, value, m_pivot); }
        public Vector2 pivot { get => m_pivot; set => SetAnchors(m_anchorMin, m_anchorMax, value); }
        void SetAnchors(Vector2 aMin, Vector2 aMax, Vector2 pv)
        {
            Vector2 a = anchoredPosition;
            m_anchorMin = aMin; m_anchorMax = aMax; m_pivot = pv;
            anchoredPosition = a;
        }
        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }

        public Rect rect
        {
            get
            {
                Vector2 size = Vector2.Scale(ParentRect.size, m_anchorMax - m_anchorMin) + m_sizeDelta;
                return new Rect(-Vector2.Scale(m_pivot, size), size);
            }
        }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot);
            set { Vector2 d = value - offsetMin; m_sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - m_pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot);
            set { Vector2 d = value - offsetMax; m_sizeDelta += d; anchoredPosition += Vector2.Scale(d, m_pivot); }
        }

    }
}
