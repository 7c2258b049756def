// Stand-in for TextMeshPro's text components, input field and dropdown (the package is not available here): they keep their values.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public int maxVisibleCharacters { get; set; } = 99999;
    }

    public class TextMeshProUGUI : TMP_Text { }

    // The world-space text: in this stand-in it is a Graphic like the UI one.
    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        string m_text = "";
        public string text
        {
            get => m_text;
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_text) return;
                m_text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        public TMP_Text textComponent { get; set; }
        public int characterLimit { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int m_value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public TMP_Text captionText { get; set; }
        public int value
        {
            get => m_value;
            set
            {
                // With no options, any assignment sets the value to 0 and raises onValueChanged if
                // it was not 0 already; TMP's dropdown ignores the assignment while playing when
                // there are no options.
                int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (v == m_value) return;
                m_value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }
        public void ClearOptions() { options.Clear(); m_value = 0; RefreshShownValue(); }
        public void AddOptions(List<string> list) { foreach (var s in list) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_value < options.Count ? options[m_value].text ?? "" : "";
        }
    }
}
