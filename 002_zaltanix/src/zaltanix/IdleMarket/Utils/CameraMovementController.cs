using System;
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    /// <summary>
    /// Moves the world camera for tutorials and the evolution sequence. While the camera is locked,
    /// or disabled from a tutorial, the player's panning (the CameraInputHandler on the same camera)
    /// is turned off.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class CameraMovementController : MonoBehaviour
    {
        public Transform priorityBound1;
        public Transform priorityBound2;

        public bool IsLocked { get; private set; }

        private Camera _camera;
        private CameraInputHandler _inputHandler;
        private GameObject _lockedElement;
        private bool _isDisabledFromTutorial;

        private void Awake()
        {
            _camera = GetComponent<Camera>();
            _inputHandler = GetComponent<CameraInputHandler>();
        }

        /// <summary>
        /// Slides the camera over the ground so that worldPoint ends at the center of the view,
        /// keeping its height. A duration of 0 moves it at once.
        /// </summary>
        public void FocusOnWorldPointAnimated(Vector3 worldPoint, float duration, Action onFinished = null, bool isGeneralManager = false)
        {
            transform.DOKill();
            transform.DOMove(CalculateFocusPosition(worldPoint), duration)
                .OnComplete(() => onFinished?.Invoke());
        }

        public void Lock()
        {
            IsLocked = true;
            RefreshInput();
        }

        /// <summary>
        /// Also releases an element the camera was locked on.
        /// </summary>
        public void Unlock()
        {
            IsLocked = false;
            _lockedElement = null;
            RefreshInput();
        }

        /// <summary>
        /// Locks the camera and keeps the element at the center of the view while it moves.
        /// </summary>
        public void LockOnElement(GameObject element)
        {
            _lockedElement = element;
            Lock();
        }

        public void OnDisableFromTutorial()
        {
            _isDisabledFromTutorial = true;
            RefreshInput();
        }

        public void OnEnableFromTutorial()
        {
            _isDisabledFromTutorial = false;
            RefreshInput();
        }

        private void LateUpdate()
        {
            if (_lockedElement != null)
            {
                transform.position = CalculateFocusPosition(_lockedElement.transform.position);
            }
        }

        private void RefreshInput()
        {
            if (_inputHandler != null)
            {
                _inputHandler.IsMovementEnabled = !IsLocked && !_isDisabledFromTutorial;
            }
        }

        private Vector3 CalculateFocusPosition(Vector3 worldPoint)
        {
            Ray middleRay = _camera.ViewportPointToRay(new Vector2(0.5f, 0.5f));
            Plane ground = new Plane(Vector3.up, new Vector3(0, worldPoint.y, 0));
            float distance;

            if (!ground.Raycast(middleRay, out distance))
            {
                return transform.position;
            }

            Vector3 offset = worldPoint - middleRay.GetPoint(distance);
            return transform.position + new Vector3(offset.x, 0, offset.z);
        }
    }
}
