/*
 * Keeps a camera disabled and rendering into targetTexture. TakeSnapshot switches the camera on,
 * and Update switches it off once exposureTime seconds have accumulated, so the texture holds the
 * view from that window.
 */
using UnityEngine;

namespace Zaltanix.Core.Utils
{
    [RequireComponent(typeof(Camera))]
    public class SnapshotCamera : MonoBehaviour
    {
        /// <summary>
        /// The divisor sets the texture size relative to the screen. Example: 1920x1080 with 2
        /// gives 960x540. The range keeps the divisor at 1 or more.
        /// </summary>
        [Range(1, 5)]
        public int resolutionDownsampling;
        public float exposureTime;
        public RenderTexture targetTexture;

        private Camera _camera;
        float _elapsedTime;
        bool _isOpen;
        bool _isInitialized;

        /// <summary>
        /// Calling again while a snapshot is open restarts the timer, which extends the exposure.
        /// </summary>
        public void TakeSnapshot()
        {
            _camera.enabled = true;
            _elapsedTime = 0f;
            _isOpen = true;
        }

        private void Awake()
        {
            if (!_isInitialized)
            {
                targetTexture.width = Mathf.RoundToInt(Screen.width / (float)resolutionDownsampling);
                targetTexture.height = Mathf.RoundToInt(Screen.height / (float)resolutionDownsampling);
                _camera = GetComponent<Camera>();
                _camera.enabled = false;
                _camera.targetTexture = targetTexture;
                _isInitialized = true;
            }
        }

        private void Update()
        {
            if (_isOpen)
            {
                // Time is added only after the comparison. With exposureTime 0, the camera is
                // switched off in the first Update after TakeSnapshot.
                if (_elapsedTime >= exposureTime)
                {
                    _camera.enabled = false;
                    _isOpen = false;
                }
                else
                {
                    _elapsedTime += Time.deltaTime;
                }
            }
        }

    }
}
