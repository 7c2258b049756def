// Stand-in for DoozyUI's UIElement, UIButton and UIAnimator data types (the package is not available here): elements show and hide by their active state.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        [Serializable]
        public class ElementName
        {
            public ElementName() { }
        }

        public string elementName = "";
        public string elementCategory = "Uncategorized";
        public bool isVisible { get; private set; } = true;
        public bool disableWhenHidden = true;
        public bool startHidden;

        // The events the inspector wires to the element's animations: a show starts the in
        // animations and a hide the out animations, each only when the element changes state.
        public UnityEvent OnInAnimationsStart = new UnityEvent();
        public UnityEvent OnOutAnimationsStart = new UnityEvent();

        // An element that starts hidden is hidden before any animation runs: no event is sent.
        void Awake()
        {
            if (!startHidden) return;
            isVisible = false;
            if (disableWhenHidden) gameObject.SetActive(false);
        }

        // Shows the element at once (its in-animations take no time here).
        public void Show(bool instantAction)
        {
            bool wasVisible = isVisible;
            isVisible = true;
            if (!gameObject.activeSelf) gameObject.SetActive(true);
            if (!wasVisible) OnInAnimationsStart.Invoke();
        }

        // Hides the element at once; the object is deactivated unless disableWhenHidden is off.
        public void Hide(bool instantAction) => Hide(instantAction, disableWhenHidden);
        public void Hide(bool instantAction, bool shouldDisable)
        {
            bool wasVisible = isVisible;
            isVisible = false;
            if (wasVisible) OnOutAnimationsStart.Invoke();
            if (shouldDisable && gameObject.activeSelf) gameObject.SetActive(false);
        }

        public float GetOutAnimationsFinishTime() => 0f;
    }

    public class UIButton : MonoBehaviour
    {
        [Serializable]
        public class ButtonName
        {
            public ButtonName() { }
        }

        [Serializable]
        public class ButtonSound
        {
            public ButtonSound() { }
        }
    }

    public class UIAnimator
    {
        [Serializable]
        public class SoundDetails
        {
            public SoundDetails() { }
        }
    }
}
