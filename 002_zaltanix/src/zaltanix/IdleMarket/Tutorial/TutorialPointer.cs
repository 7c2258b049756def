/*
 * Places and orients an animated UI arrow that points at a canvas position or at a scene object.
 * Positions are measured from the canvas center. ShowPointerOver converts an object's world
 * position through the UI camera into that space, then ShowPointerAt picks an offset and rotation
 * by quadrant so the arrow sits toward the screen center. Visibility is driven by the animator's
 * IsVisible bool, and Initialize must run before any Show call because it caches the canvas and
 * pointer rects.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using RectTransformUtility = UnityEngine.RectTransformUtility;


namespace Zaltanix.IdleMarket.Tutorial
{
    public class TutorialPointer : MonoBehaviour
    {
        [SerializeField]
        private Animator _pointer;

        [SerializeField]
        private Camera _uiCamera;

        [SerializeField]
        private Canvas _canvas;

        [SerializeField]
        private Image _icon;

        private RectTransform _canvasRect;
        private RectTransform _rect;
        private CanvasScaler _canvasScaler;

        public void Initialize()
        {
            _canvasRect = _canvas.GetComponent<RectTransform>();
            _canvasScaler = _canvas.GetComponent<CanvasScaler>();
            _rect = _pointer.GetComponent<RectTransform>();
        }

        public void ShowPointerAt(Vector2 position)
        {
            // If the pointer is already shown, it is hidden first and the call repeats after 0.5
            // seconds, when IsVisible is false, so the arrow animates out before moving.
            if (_pointer.GetBool("IsVisible"))
            {
                Sequence sequence = DOTween.Sequence();
                sequence.SetId("UI");

                sequence.AppendCallback(Hide);
                sequence.AppendInterval(0.5f);
                sequence.AppendCallback(() => ShowPointerAt(position));
            }
            else
            {
                Vector2 offset = Vector2.zero;
                float angle = 0;

                RectTransform iconRect = _icon.GetComponent<RectTransform>();
                float iconWidth = iconRect.rect.width;
                float iconHeight = iconRect.rect.height;

                // Zero on either axis counts as bottom or left. Example: position (-100, -50) with
                // a 60x60 icon is bottom-left, so the arrow is shifted by (30, 30) and rotated 45
                // degrees.
                if (IsOnBottom(position))
                {
                    if (IsOnLeft(position))
                    {
                        offset = new Vector2(iconWidth * 0.5f, iconHeight * 0.5f);
                        angle = 45;
                    }
                    else
                    {
                        offset = new Vector2(-iconWidth * 0.5f, iconHeight * 0.5f);
                        angle = 135;
                    }
                }
                else
                {
                    if (IsOnLeft(position))
                    {
                        offset = new Vector2(iconWidth * 0.5f, -iconHeight * 0.5f);
                        angle = -45;
                    }
                    else
                    {
                        offset = new Vector2(-iconWidth * 0.5f, -iconHeight * 0.5f);
                        angle = -135;
                    }
                }

                _rect.anchoredPosition = position + offset;
                _pointer.transform.rotation = Quaternion.Euler(0, 0, angle);
                _pointer.SetBool("IsVisible", true);
            }
        }

        public void ShowPointerOver(GameObject element)
        {
            ShowPointerOver(element, Vector2.zero);
        }

        public void ShowPointerOver(GameObject element, Vector2 offset)
        {
            Vector2 elementPosition = ConvertWorldToCanvasPoint(element.transform.position);

            RectTransform rect = element.GetComponent<RectTransform>();
            // Shifts from the pivot to the rect's center: a 200-wide rect with pivot x 0 gets
            // +100, and with pivot x 0.5 gets 0. The element must have a RectTransform.
            Vector2 elementOffset = new Vector2(
                rect.rect.width * 0.5f - rect.pivot.x * rect.rect.width,
                rect.rect.height * 0.5f - rect.pivot.y * rect.rect.height
            );

            ShowPointerAt(elementPosition + elementOffset + offset);
        }

        public void Hide()
        {
            _pointer.SetBool("IsVisible", false);
        }

        private bool IsOnTop(Vector2 position)
        {
            if (position.y > 0)
            {
                return true;
            }

            return false;
        }

        private bool IsOnBottom(Vector2 position)
        {
            return !IsOnTop(position);
        }

        private bool IsOnRight(Vector2 position)
        {
            if (position.x > 0)
            {
                return true;
            }

            return false;
        }

        private bool IsOnLeft(Vector2 position)
        {
            return !IsOnRight(position);
        }

        private Vector2 ConvertWorldToCanvasPoint(Vector3 worldPoint)
        {
            // Falls back to the main camera when no UI camera is assigned.
            var uiCamera = _uiCamera != null ? _uiCamera : Camera.main;
            Vector2 canvasSize = new Vector2(_canvasRect.sizeDelta.x * 0.5f, _canvasRect.sizeDelta.y * 0.5f);

            // Viewport coordinates run from 0 to 1; scaling by the canvas size and subtracting
            // half of it puts the origin at the canvas center. On a 1080x1920 canvas, viewport
            // (0.25, 0.5) gives (-270, 0).
            Vector2 viewportPosition = uiCamera.WorldToViewportPoint(worldPoint);
            float x = viewportPosition.x * _canvasRect.sizeDelta.x;
            float y = viewportPosition.y * _canvasRect.sizeDelta.y;
            return new Vector2(x, y) - canvasSize;
        }
    }
}
