// Stand-in for EasyTouch (the touch screen): the gestures the game listens to, raised by the host.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public float deltaPinch;
        public Vector2 swipeVector;
        public bool isOverGui;

        public bool IsOverUIElement()
        {
            return isOverGui;
        }
    }

    public static class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void PinchInHandler(Gesture gesture);
        public delegate void PinchOutHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event SwipeHandler On_Swipe;
        public static event PinchInHandler On_PinchIn;
        public static event PinchOutHandler On_PinchOut;

        static EasyTouch()
        {
            Player.RegisterReset(() =>
            {
                On_TouchStart = null;
                On_Swipe = null;
                On_PinchIn = null;
                On_PinchOut = null;
            });
        }

        /// <summary>
        /// Unlike EasyTouch, which raises these events from real touches, this stub fires them only
        /// when the host calls a Raise method, and passes on the gesture exactly as the host built
        /// it.
        /// </summary>
        public static void RaiseTouchStart(Gesture gesture)
        {
            if (On_TouchStart != null)
            {
                On_TouchStart(gesture);
            }
        }

        public static void RaiseSwipe(Gesture gesture)
        {
            if (On_Swipe != null)
            {
                On_Swipe(gesture);
            }
        }

        public static void RaisePinchIn(Gesture gesture)
        {
            if (On_PinchIn != null)
            {
                On_PinchIn(gesture);
            }
        }

        public static void RaisePinchOut(Gesture gesture)
        {
            if (On_PinchOut != null)
            {
                On_PinchOut(gesture);
            }
        }
    }
}
