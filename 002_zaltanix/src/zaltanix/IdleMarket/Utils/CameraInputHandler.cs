/*
 * Pans and zooms an orthographic camera from EasyTouch swipe and pinch gestures. Swipe events go
 * through StartDrag, Drag and EndDrag, which turn screen deltas into movement along ground-aligned
 * axes, keep the camera inside the X/Z rectangle spanned by BottomLeftPoint and TopRightPoint, and
 * end with a 0.5 second DOTween glide. Pinch events go through StartZoom, Zoom and EndZoom, which
 * keep a progress value and map it onto orthographic size between NearOrtoZoom and FarOrtoZoom.
 * The shared _status field keeps the two gestures apart: a camera that is Zooming cannot move, and
 * one that is Moving cannot zoom. Initialize, run from Start, must come before any gesture,
 * because it fetches the Camera, builds the axes and subscribes the handlers.
 */
using HedgehogTeam.EasyTouch;
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    public class CameraInputHandler : MonoBehaviour
    {
        [Header("Movement")]
        public bool IsMovementEnabled = true;
        [Range(0, 4)]
        public float MovementSpeed = 2;
        [Header("Ortographic Zoom")]
        public bool IsZoomEnabled = true;
        [Range(0, 40)]
        public float NearOrtoZoom = 9;
        [Range(0, 40)]
        public float FarOrtoZoom = 36;
        [Range(0, 0.1f)]
        public float ZoomSpeed = 0.01f;
        /// <summary>
        /// Both transforms must be assigned. Only their world x and z are read, as the clamp bounds
        /// and the gizmo outline.
        /// </summary>
        public Transform BottomLeftPoint, TopRightPoint;

        public bool IsSubscribedToEvents { get; private set; }
        public bool IsMoving { get { return _status == Status.Moving; } }
        public bool IsZooming { get { return _status == Status.Zooming; } }

        private Plane _ground;
        private Camera _camera;
        private Vector2 _oldGesturePosition;
        private Vector3 _up, _right, _forward;
        /// <summary>
        /// Fraction between the zoom limits: 0 at NearOrtoZoom and 1 at FarOrtoZoom. Zoom clamps it
        /// to 0..1.
        /// </summary>
        private float _zoomProgress;
        private Status _status = Status.Idle;
        /// <summary>
        /// Counts Update frames spent Zooming, so that Update can end a zoom session on its own.
        /// </summary>
        private int _zoomingFramesCount;

        private float MinX { get { return BottomLeftPoint.position.x; } }
        private float MaxX { get { return TopRightPoint.position.x; } }
        private float MinZ { get { return BottomLeftPoint.position.z; } }
        private float MaxZ { get { return TopRightPoint.position.z; } }
        /// <summary>
        /// During ApplyingInertia both zooming and moving are allowed. Only the other active
        /// gesture blocks this one.
        /// </summary>
        private bool CanZoom
        {
            get
            {
                if (IsZoomEnabled == false)
                    return false;

                if (_status == Status.Moving)
                    return false;

                return true;
            }
        }
        private bool CanMove
        {
            get
            {
                if (IsMovementEnabled == false)
                    return false;

                if (_status == Status.Zooming)
                    return false;

                return true;
            }
        }

        public void Initialize()
        {
            _camera = GetComponent<Camera>();
            CalculateAxes();
            // With Near 9 and Far 36, a size of 22.5 gives (22.5-9)/27 = 0.5. The value is not
            // clamped here, so a starting size outside the limits gives progress outside 0..1
            // until the first Zoom.
            _zoomProgress = CalculateZoomProgress(_camera.orthographicSize);
            SubscribeToEvents();
        }

        public void CalculateAxes()
        {
            // The ground is the world y = 0 plane, with its normal pointing up.
            _ground = new Plane(Vector3.up, Vector3.zero);
            _right = transform.right;
            _up = Vector3.up;
            // With right (1,0,0) and up (0,1,0), the cross product gives (0,0,1). Forward
            // therefore stays horizontal however far the camera is pitched, so panning never
            // changes height.
            _forward = Vector3.Cross(_right, _up);
        }

        public void SubscribeToEvents()
        {
            // Unsubscribing first means each handler is attached only once, even if this method is
            // called repeatedly.
            if (IsSubscribedToEvents)
                UnSubscribeToEvents();

            EasyTouch.On_SwipeStart += OnSwipeStart;
            EasyTouch.On_Swipe += OnSwipe;
            EasyTouch.On_SwipeEnd += OnSwipeEnd;
            EasyTouch.On_Pinch += OnPinchStart;
            EasyTouch.On_PinchIn += OnPinchIn;
            EasyTouch.On_PinchOut += OnPinchOut;
            EasyTouch.On_PinchEnd += OnPinchEnd;

            IsSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (IsSubscribedToEvents)
            {
                EasyTouch.On_SwipeStart -= OnSwipeStart;
                EasyTouch.On_Swipe -= OnSwipe;
                EasyTouch.On_SwipeEnd -= OnSwipeEnd;
                EasyTouch.On_Pinch -= OnPinchStart;
                EasyTouch.On_PinchIn -= OnPinchIn;
                EasyTouch.On_PinchOut -= OnPinchOut;
                EasyTouch.On_PinchEnd -= OnPinchEnd;

                IsSubscribedToEvents = false;
            }
        }

        /// <summary>
        /// Casts a ray from the viewport centre onto the ground plane. Vector3.zero is returned
        /// when the ray misses, for example when it is parallel to the plane or points away from
        /// it.
        /// </summary>
        public Vector3 CalculateGroundPoint()
        {
            Ray middleRay = _camera.ViewportPointToRay(new Vector2(0.5f, 0.5f));
            float distanceFromRayToGround = 0;

            if (_ground.Raycast(middleRay, out distanceFromRayToGround))
                return middleRay.GetPoint(distanceFromRayToGround);

            return Vector3.zero;
        }

        private void OnSwipeStart(Gesture gesture)
        {
            var gesturePosition = gesture.position;
            var gestureDeltaPosition = gesturePosition - gesture.startPosition;

            // The screen x/y delta becomes world-style x/z before it is scaled.
            var deltaDirection = new Vector3(gestureDeltaPosition.x, 0, gestureDeltaPosition.y);
            // This only moves the camera if a drag is already Moving. A fresh swipe begins through
            // StartDrag with a zero delta.
            Drag(-deltaDirection * MovementSpeed * Time.deltaTime);

            _oldGesturePosition = gesturePosition;
            StartDrag(Vector3.zero);
        }
        private void OnSwipe(Gesture gesture)
        {
            var gesturePosition = gesture.position;
            var deltaPosition = gesturePosition - _oldGesturePosition;

            var deltaDirection = TransformToXZPlane(deltaPosition);
            // The delta is negated so the scene follows the finger. For example, a 100 pixel delta
            // with speed 2 and deltaTime 0.016 moves the camera 3.2 units.
            Drag(-deltaDirection * MovementSpeed * Time.deltaTime);

            _oldGesturePosition = gesturePosition;
        }
        private void OnSwipeEnd(Gesture gesture)
        {
            var gesturePosition = gesture.position;
            // Normalizing makes the glide length depend only on MovementSpeed. With speed 2, the
            // camera glides 2 units along the last swipe direction. A zero last delta gives a
            // glide target equal to the current position.
            var endDirection = (gesturePosition - _oldGesturePosition).normalized;

            var direction = TransformToXZPlane(endDirection);
            EndDrag(-direction * MovementSpeed);

            _oldGesturePosition = gesturePosition;
        }

        private void OnPinchStart(Gesture gesture)
        {
            StartZoom();
        }
        private void OnPinchIn(Gesture gesture)
        {
            // Pinch-in adds to the progress (toward FarOrtoZoom) and pinch-out subtracts from it.
            // For example, deltaPinch 10 × 0.01 × 0.02 gives a change of 0.002.
            float zoomDelta = gesture.deltaPinch * ZoomSpeed * Time.deltaTime;
            Zoom(zoomDelta);
        }
        private void OnPinchOut(Gesture gesture)
        {
            float zoomDelta = gesture.deltaPinch * ZoomSpeed * Time.deltaTime;
            Zoom(-zoomDelta);
        }
        private void OnPinchEnd(Gesture gesture)
        {
            Debug.Log("Detected pinch end.");
            EndZoom();
        }

        private void StartDrag(Vector3 delta)
        {
            if (CanMove && !IsMoving)
            {
                // Stops any inertia glide that is still running, so the glide does not keep
                // pulling the camera while the finger drags it.
                transform.DOKill();
                _status = Status.Moving;
                Drag(delta);
            }
        }
        private void Drag(Vector3 delta)
        {
            if (CanMove && IsMoving)
            {
                _status = Status.Moving;

                var worldDelta = TransformToLocalCoordinateSystem(delta);
                var newPosition = transform.position + worldDelta;
                newPosition = ClampInsideLimits(newPosition);
                transform.position = newPosition;
            }
        }
        private void EndDrag(Vector3 direction)
        {
            if (CanMove && IsMoving)
            {
                // The status stays ApplyingInertia until the tween completes and its callback sets
                // Idle. A new swipe can start a drag during the glide, because CanMove is still
                // true.
                _status = Status.ApplyingInertia;

                var finalPosition = transform.position + TransformToLocalCoordinateSystem(direction);
                finalPosition = ClampInsideLimits(finalPosition);
                transform.DOMove(finalPosition, 0.5f).OnComplete(() => _status = Status.Idle);
            }
        }

        private void StartZoom()
        {
            if (CanZoom && !IsZooming)
            {
                Debug.Log("<color=green>Starting zoom</color>");
                // Starting a zoom also kills any inertia glide. The progress is then recomputed
                // from the current size, since it may have drifted.
                transform.DOKill();
                _zoomProgress = CalculateZoomProgress(_camera.orthographicSize);
                _status = Status.Zooming;
            }
        }
        private void Zoom(float zoomDelta)
        {
            if (CanZoom && IsZooming)
            {
                _zoomProgress += zoomDelta;
                // Clamping keeps the size inside the Near/Far range, whatever the pinch speed.
                _zoomProgress = Mathf.Clamp01(_zoomProgress);
                Debug.Log($"Zooming {zoomDelta} = {_zoomProgress}");

                var newOrthoSize = CalculateOrthoSize(_zoomProgress);
                _camera.orthographicSize = newOrthoSize;
            }
        }
        private void EndZoom()
        {
            if (CanZoom && IsZooming)
            {
                Debug.Log("<color=red>Ending zoom</color>");
                _status = Status.Idle;
            }
        }

        private Vector3 TransformToLocalCoordinateSystem(Vector3 a)
        {
            // The x component maps to the camera's right, y to world up and z to the flattened
            // forward axis.
            return a.x * _right + a.y * _up + a.z * _forward;
        }
        private Vector3 TransformToXZPlane(Vector2 a)
        {
            return new Vector3(a.x, 0, a.y);
        }

        private Vector3 ClampInsideLimits(Vector3 position)
        {
            return new Vector3(
                Mathf.Clamp(position.x, MinX, MaxX),
                position.y,
                Mathf.Clamp(position.z, MinZ, MaxZ)
            );
        }

        private float CalculateZoomProgress(float orthoSize)
        {
            // The inverse of CalculateOrthoSize, converting a size back to a fraction.
            return (orthoSize - NearOrtoZoom) / (FarOrtoZoom - NearOrtoZoom);
        }
        private float CalculateOrthoSize(float zoomProgress)
        {
            // Lerp clamps its t argument, so the size stays inside the limits.
            return Mathf.Lerp(NearOrtoZoom, FarOrtoZoom, zoomProgress);
        }

        private void Start()
        {
            Initialize();
        }

        private void OnDestroy()
        {
            UnSubscribeToEvents();
        }

        private void Update()
        {
            // Ends a zoom session after five Update frames in the Zooming state, even if no
            // pinch-end event arrives, so movement becomes possible again. A later On_Pinch event
            // restarts the session through StartZoom.
            if (IsZooming)
            {
                _zoomingFramesCount++;
                if (_zoomingFramesCount > 4)
                {
                    EndZoom();
                    _zoomingFramesCount = 0;
                }
            }
        }

        private void OnDrawGizmos()
        {
            // The camera and axes are fetched here because gizmos are also drawn in the editor,
            // where Start may not have run.
            _camera = GetComponent<Camera>();
            CalculateAxes();

            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, transform.position + _right);
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, transform.position + _up);
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, transform.position + _forward);

            // Outlines the clamp rectangle at ground height.
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(new Vector3(MinX, 0, MinZ), new Vector3(MinX, 0, MaxZ));
            Gizmos.DrawLine(new Vector3(MinX, 0, MaxZ), new Vector3(MaxX, 0, MaxZ));
            Gizmos.DrawLine(new Vector3(MaxX, 0, MaxZ), new Vector3(MaxX, 0, MinZ));
            Gizmos.DrawLine(new Vector3(MaxX, 0, MinZ), new Vector3(MinX, 0, MinZ));

            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(CalculateGroundPoint(), Vector3.one * 0.5f);
        }

        /// <summary>
        /// Idle and ApplyingInertia allow either gesture to start. Moving and Zooming each block
        /// the other.
        /// </summary>
        private enum Status { Idle, Moving, Zooming, ApplyingInertia }
    }
}
