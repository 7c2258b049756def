// Stand-in for UnityEngine's RectTransform (engine not available here).
namespace UnityEngine
{
    // The local position is the stored value; anchoredPosition is derived from it and the parent's rect.
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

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
        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, m_localPosition.z); }
            set { anchoredPosition = value; m_localPosition.z = value.z; }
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

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 sd = m_sizeDelta;
            sd[i] = size - ParentRect.size[i] * (m_anchorMax[i] - m_anchorMin[i]);
            m_sizeDelta = sd;
        }
        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
        public void ForceUpdateRectTransforms() { }
    }
}
