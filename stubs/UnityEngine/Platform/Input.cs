// Stand-in for the Unity engine's Input, KeyCode, Touch, TouchPhase and DeviceOrientation (engine not shipped): input is read from a queue that the host and tests fill (QueueKey, QueueTap), advanced once per frame by EngineLoop through Input.NextFrame().
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftShift = 304,
        LeftControl = 306,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum DeviceOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        FaceUp,
        FaceDown
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        // A virtual axis or button of Unity's default input settings: keys that push it to -1 and to +1.
        class VirtualAxis
        {
            public KeyCode[] m_Negative;
            public KeyCode[] m_Positive;

            public VirtualAxis(KeyCode[] lNegative, params KeyCode[] lPositive)
            {
                m_Negative = lNegative;
                m_Positive = lPositive;
            }
        }

        static readonly Dictionary<string, VirtualAxis> s_Axes = new Dictionary<string, VirtualAxis>
        {
            { "Horizontal", new VirtualAxis(new[] { KeyCode.LeftArrow, KeyCode.A }, KeyCode.RightArrow, KeyCode.D) },
            { "Vertical", new VirtualAxis(new[] { KeyCode.DownArrow, KeyCode.S }, KeyCode.UpArrow, KeyCode.W) },
            { "Fire1", new VirtualAxis(new KeyCode[0], KeyCode.LeftControl, KeyCode.Mouse0) },
            { "Fire2", new VirtualAxis(new KeyCode[0], KeyCode.LeftAlt, KeyCode.Mouse1) },
            { "Fire3", new VirtualAxis(new KeyCode[0], KeyCode.LeftShift, KeyCode.Mouse2) },
            { "Jump", new VirtualAxis(new KeyCode[0], KeyCode.Space) },
            { "Submit", new VirtualAxis(new KeyCode[0], KeyCode.Return) },
            { "Cancel", new VirtualAxis(new KeyCode[0], KeyCode.Escape) },
        };

        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly List<Touch> s_Touches = new List<Touch>();
        // s_Scheduled[0] runs on the next NextFrame, s_Scheduled[1] on the one after, and so on.
        static readonly List<List<Action>> s_Scheduled = new List<List<Action>>();
        static Vector3 s_MousePosition;
        static Vector3 s_Acceleration;

        #region Stand-in only
        /// <summary>Called by EngineLoop at the start of each frame: ends last frame's presses and releases,
        /// retires ended touches, then applies the input queued for this frame.</summary>
        public static void NextFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch lTouch = s_Touches[i];
                if (lTouch.phase == TouchPhase.Ended || lTouch.phase == TouchPhase.Canceled)
                {
                    s_Touches.RemoveAt(i);
                }
                else
                {
                    lTouch.phase = TouchPhase.Stationary;
                    lTouch.deltaPosition = new Vector2(0f, 0f);
                    s_Touches[i] = lTouch;
                }
            }
            if (s_Scheduled.Count > 0)
            {
                List<Action> lActions = s_Scheduled[0];
                s_Scheduled.RemoveAt(0);
                foreach (Action lAction in lActions)
                {
                    lAction();
                }
            }
        }

        // For EngineLoop.Reset: nothing held, queued or tilted, the mouse at the origin.
        internal static void ResetAll()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Touches.Clear();
            s_Scheduled.Clear();
            s_MousePosition = new Vector3(0f, 0f, 0f);
            s_Acceleration = new Vector3(0f, 0f, 0f);
        }

        /// <summary>The key goes down on the next frame and up on the one after.</summary>
        public static void QueueKey(KeyCode key)
        {
            At(0, () => Press(key));
            At(1, () => Release(key));
        }

        /// <summary>Mouse button 0 and a touch go down at the screen position on the next frame (the mouse
        /// moves there) and come up on the one after.</summary>
        public static void QueueTap(Vector2 screenPosition)
        {
            int lFingerId = -1;
            At(0, () =>
            {
                s_MousePosition = new Vector3(screenPosition.x, screenPosition.y, 0f);
                Press(KeyCode.Mouse0);
                lFingerId = FreeFingerId();
                s_Touches.Add(new Touch { fingerId = lFingerId, position = screenPosition, phase = TouchPhase.Began, tapCount = 1 });
            });
            At(1, () =>
            {
                Release(KeyCode.Mouse0);
                int lIndex = s_Touches.FindIndex(t => t.fingerId == lFingerId);
                if (lIndex >= 0)
                {
                    Touch lTouch = s_Touches[lIndex];
                    lTouch.phase = TouchPhase.Ended;
                    s_Touches[lIndex] = lTouch;
                }
            });
        }

        /// <summary>From the next frame the device reads this acceleration (its tilt) for the given number of
        /// frames, then lies still again.</summary>
        public static void QueueTilt(Vector3 acceleration, int frames)
        {
            At(0, () => s_Acceleration = acceleration);
            At(frames, () => s_Acceleration = new Vector3(0f, 0f, 0f));
        }
        #endregion

        static void At(int lFrame, Action lAction)
        {
            while (s_Scheduled.Count <= lFrame)
            {
                s_Scheduled.Add(new List<Action>());
            }
            s_Scheduled[lFrame].Add(lAction);
        }

        static void Press(KeyCode lKey)
        {
            if (s_Held.Add(lKey))
            {
                s_Down.Add(lKey);
            }
        }

        static void Release(KeyCode lKey)
        {
            if (s_Held.Remove(lKey))
            {
                s_Up.Add(lKey);
            }
        }

        // Like a device, the lowest id not held by a current touch.
        static int FreeFingerId()
        {
            int lId = 0;
            while (s_Touches.Exists(t => t.fingerId == lId))
            {
                lId++;
            }
            return lId;
        }

        static VirtualAxis Axis(string axisName)
        {
            VirtualAxis lAxis;
            if (axisName == null || !s_Axes.TryGetValue(axisName, out lAxis))
            {
                throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
            return lAxis;
        }

        static bool Any(KeyCode[] lKeys, HashSet<KeyCode> lSet)
        {
            foreach (KeyCode lKey in lKeys)
            {
                if (lSet.Contains(lKey))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return s_Held.Contains(KeyCode.Mouse0 + button);
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        /// <summary>-1, 0 or 1 from the axis' keys (no smoothing); throws for a name Unity's default
        /// input settings do not have.</summary>
        public static float GetAxis(string axisName)
        {
            VirtualAxis lAxis = Axis(axisName);
            return (Any(lAxis.m_Positive, s_Held) ? 1f : 0f) - (Any(lAxis.m_Negative, s_Held) ? 1f : 0f);
        }

        public static bool GetButtonDown(string buttonName)
        {
            VirtualAxis lAxis = Axis(buttonName);
            return Any(lAxis.m_Positive, s_Down) || Any(lAxis.m_Negative, s_Down);
        }

        /// <summary>The device lies still (no tilt) unless a tilt was queued.</summary>
        public static Vector3 acceleration
        {
            get { return s_Acceleration; }
        }

        /// <summary>Held sideways, matching the 1280 x 720 landscape Screen.</summary>
        public static DeviceOrientation deviceOrientation
        {
            get { return DeviceOrientation.LandscapeLeft; }
        }

        /// <summary>No joysticks are connected.</summary>
        public static string[] GetJoystickNames()
        {
            return new string[0];
        }
    }
}
