// Stand-in for DoozyUI's UIElement, UIButton and UIAnimator data types (the package is not available here): elements show and hide by their active state.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        [Serializable]
        public class ElementName
        {
            public string elementName = "";
            public ElementName() { }
            public ElementName(string name) { elementName = name; }
        }

        public string elementName = "";
        public string elementCategory = "Uncategorized";
        public bool isVisible { get; private set; } = true;
        public bool disableWhenHidden = true;

        // Shows the element at once (its in-animations take no time here).
        public void Show(bool instantAction)
        {
            isVisible = true;
            if (!gameObject.activeSelf) gameObject.SetActive(true);
        }

        // Hides the element at once; the object is deactivated unless disableWhenHidden is off.
        public void Hide(bool instantAction)
        {
            isVisible = false;
            if (disableWhenHidden && gameObject.activeSelf) gameObject.SetActive(false);
        }
        public void Hide(bool instantAction, bool shouldDisable)
        {
            isVisible = false;
            if (shouldDisable && gameObject.activeSelf) gameObject.SetActive(false);
        }

        public float GetInAnimationsFinishTime() => 0f;
        public float GetOutAnimationsFinishTime() => 0f;
    }

    public class UIButton : MonoBehaviour
    {
        [Serializable]
        public class ButtonName
        {
            public string buttonName = "";
            public ButtonName() { }
            public ButtonName(string name) { buttonName = name; }
        }

        [Serializable]
        public class ButtonSound
        {
            public string onClickSound = "";
            public ButtonSound() { }
            public ButtonSound(string sound) { onClickSound = sound; }
        }

        public string buttonName = "";
        public string buttonCategory = "Uncategorized";
    }

    public class UIAnimator
    {
        [Serializable]
        public class SoundDetails
        {
            public string soundName = "";
            public SoundDetails() { }
            public SoundDetails(string name) { soundName = name; }
        }
    }
}
