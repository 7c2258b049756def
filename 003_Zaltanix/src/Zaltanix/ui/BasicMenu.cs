/*
 * Wraps a menu around its DoozyUI element and canvas. Both are found lazily on the same GameObject
 * and cached. Show and Hide pass false to the element and the Now variants pass true. Visibility
 * is read straight from the element, and the model is a plain stored object that subclasses may
 * override. The empty virtual hooks are for subclasses to fill in.
 */
using DoozyUI;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    /// <summary>
    /// A menu on a DoozyUI element: it shows and hides through the element, draws on its own
    /// canvas, and keeps a model that the menu controller saves when the menu is left.
    /// </summary>
    public class BasicMenu : MonoBehaviour
    {
        [Inject]
        protected MenuController _menuController;

        private UIElement _uiElement;
        private Canvas _canvas;
        private object _model;

        public UIElement uiElement
        {
            get
            {
                // Unity's null check also treats a destroyed component as null, so the lookup runs
                // again until an element is found. Without a UIElement, every visibility call
                // throws.
                if (_uiElement == null)
                {
                    _uiElement = GetComponent<UIElement>();
                }
                return _uiElement;
            }
        }

        public Canvas canvas
        {
            get
            {
                if (_canvas == null)
                {
                    _canvas = GetComponent<Canvas>();
                }
                return _canvas;
            }
        }

        public bool isVisible
        {
            get { return uiElement.isVisible; }
        }

        public virtual void Initialize()
        {
        }

        public void Show()
        {
            uiElement.Show(false);
        }

        public void ShowNow()
        {
            uiElement.Show(true);
        }

        public void Hide()
        {
            uiElement.Hide(false);
        }

        public void HideNow()
        {
            uiElement.Hide(true);
        }

        /// <summary>
        /// Returns whatever SetModel stored, or null before the first call.
        /// </summary>
        public virtual object GetModel()
        {
            return _model;
        }

        public virtual void SetModel(object model)
        {
            _model = model;
        }

        public virtual void GetFocus()
        {
        }

        public virtual void LoseFocus()
        {
        }

        public virtual void OnNativeBackButtonClick()
        {
        }
    }
}
