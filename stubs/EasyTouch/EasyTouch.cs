// Stand-in for HedgehogTeam.EasyTouch's static gesture events (the package is not available here): the host raises swipes and pinches through Raise.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public enum EvtType { None, On_SwipeStart, On_Swipe, On_SwipeEnd, On_Pinch, On_PinchIn, On_PinchOut, On_PinchEnd }

    public class Gesture
    {
        public Vector2 startPosition;
        public Vector2 position;
        public float deltaPinch;
    }

    /// <summary>
    /// This stub detects no gestures from input, so its events fire only when the host calls Raise.
    /// EasyTouch raises these events itself from touches.
    /// </summary>
    public class EasyTouch : MonoBehaviour
    {
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);
        public delegate void PinchHandler(Gesture gesture);
        public delegate void PinchInHandler(Gesture gesture);
        public delegate void PinchOutHandler(Gesture gesture);
        public delegate void PinchEndHandler(Gesture gesture);

        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;
        public static event PinchHandler On_Pinch;
        public static event PinchInHandler On_PinchIn;
        public static event PinchOutHandler On_PinchOut;
        public static event PinchEndHandler On_PinchEnd;

        // Host-facing: delivers one gesture event to the subscribers.
        public static void Raise(EvtType type, Gesture gesture)
        {
            switch (type)
            {
                case EvtType.On_SwipeStart: On_SwipeStart?.Invoke(gesture); break;
                case EvtType.On_Swipe: On_Swipe?.Invoke(gesture); break;
                case EvtType.On_SwipeEnd: On_SwipeEnd?.Invoke(gesture); break;
                case EvtType.On_Pinch: On_Pinch?.Invoke(gesture); break;
                case EvtType.On_PinchIn: On_PinchIn?.Invoke(gesture); break;
                case EvtType.On_PinchOut: On_PinchOut?.Invoke(gesture); break;
                case EvtType.On_PinchEnd: On_PinchEnd?.Invoke(gesture); break;
            }
        }
    }
}
