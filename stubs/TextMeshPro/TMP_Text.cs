// Stand-in for TextMeshPro's text components, input field and dropdown (the package is not available here): they keep their values.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
        BaselineLeft = 2049, Baseline = 2050, MidlineLeft = 4097, Midline = 4098, CaplineLeft = 8193, Capline = 8194
    }
    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }

    public class TMP_Asset : ScriptableObject { }
    public class TMP_FontAsset : TMP_Asset { }
    public class TMP_SpriteAsset : TMP_Asset { }

    public abstract class TMP_Text : MaskableGraphic
    {
        string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36f;
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool richText { get; set; } = true;
        public int maxVisibleCharacters { get; set; } = 99999;
        public float lineSpacing { get; set; }
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
        public float preferredWidth => m_text.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize * 1.2f;
        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);
        public Vector2 GetPreferredValues(string s) => new Vector2((s ?? "").Length * fontSize * 0.5f, preferredHeight);
    }

    public class TextMeshProUGUI : TMP_Text { }

    // The world-space text: in this stand-in it is a Graphic like the UI one.
    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
    }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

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
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public bool readOnly { get; set; }
        public bool isFocused { get; private set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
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
                int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (v == m_value) return;
                m_value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }
        public void SetValueWithoutNotify(int input) { m_value = options.Count == 0 ? 0 : Mathf.Clamp(input, 0, options.Count - 1); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_value = 0; RefreshShownValue(); }
        public void AddOptions(List<OptionData> list) { options.AddRange(list); RefreshShownValue(); }
        public void AddOptions(List<string> list) { foreach (var s in list) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void AddOptions(List<Sprite> list) { foreach (var s in list) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_value < options.Count ? options[m_value].text ?? "" : "";
        }
    }
}
