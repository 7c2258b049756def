// Stand-in for UnityEngine.UI (Graphic, Image, Text, Selectable, Button, Toggle, Slider, ScrollRect, LayoutElement) (engine not available here): they keep values; clicks fire their events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

        float m_fillAmount = 1f;
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => m_fillAmount; set => m_fillAmount = Mathf.Clamp01(value); }
        public override void SetNativeSize()
        {
            // This stub copies the sprite's pixel size unchanged and leaves the anchors alone;
            // Unity divides the size by pixelsPerUnit and also sets anchorMax to anchorMin.
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
    }

    public class Text : MaskableGraphic
    {
        string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
    }

    public class Selectable : UIBehaviour
    {
        bool m_interactable = true;
        public bool interactable { get => m_interactable; set => m_interactable = value; }
        public virtual bool IsInteractable()
        {
            if (!m_interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
        public virtual void Select() { EventSystem.current?.SetSelectedGameObject(gameObject); }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData == null || eventData.button == PointerEventData.InputButton.Left) Press();
        }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        public ToggleGroup group { get; set; }

        /// <summary>
        /// Setting false from code here turns the toggle off even in a group whose allowSwitchOff
        /// is false; Unity keeps the last toggle of such a group on, which this stub enforces only
        /// for clicks and submits in Press.
        /// </summary>
        public bool isOn { get => m_IsOn; set => Set(value, true); }

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (value && group != null)
                foreach (var t in FindObjectsOfType<Toggle>()) if (t != this && t.group == group && t.m_IsOn) t.Set(false, true);
            // This stub switches the graphic's enabled flag; Unity leaves the graphic enabled and
            // sets or fades its canvas alpha instead.
            if (graphic != null) graphic.enabled = value;
            if (notify) onValueChanged.Invoke(value);
        }
        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            if (m_IsOn && group != null && !group.allowSwitchOff) return;
            isOn = !m_IsOn;
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData == null || eventData.button == PointerEventData.InputButton.Left) Press();
        }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float m_Value, m_MinValue, m_MaxValue = 1f;
        bool m_WholeNumbers;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }
        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (notify) m_OnValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2 m_normalized = new Vector2(0f, 1f);

        public RectTransform content { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public Vector2 normalizedPosition
        {
            get => m_normalized;
            // This stub only stores the value and raises onValueChanged at once; Unity moves the
            // content and raises the event later, in LateUpdate.
            set { if (m_normalized == value) return; m_normalized = value; onValueChanged.Invoke(value); }
        }
        public float horizontalNormalizedPosition { get => m_normalized.x; set => normalizedPosition = new Vector2(value, m_normalized.y); }
        public float verticalNormalizedPosition { get => m_normalized.y; set => normalizedPosition = new Vector2(m_normalized.x, value); }
        /// <summary>
        /// These handlers are empty in this stub, so dragging and scrolling never move the content,
        /// unlike Unity's ScrollRect.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data) { }
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }
}
