// Stand-in for the Unity engine: Input (touches, mouse, keys, axes fed by EngineHost).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, BackQuote = 96,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly List<Touch> s_touches = new List<Touch>();
        static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static bool s_mouse, s_mouseDown, s_mouseUp;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Always zero in this stub, where Unity reports the device accelerometer.
        /// </summary>
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch[] touches { get { return s_touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        /// <summary>
        /// Only button 0 is tracked; Unity also reports buttons 1 and 2, which are always false
        /// here.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
        /// <summary>
        /// True only in the frame a key is pressed, like GetKeyDown, unlike Unity, where GetKey
        /// stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_keysDown.Contains(key); }
        public static bool anyKeyDown { get { return s_keysDown.Count > 0 || s_mouseDown; } }
        /// <summary>
        /// An axis never set gives 0 in this stub, unlike Unity, which throws an ArgumentException
        /// for an axis not set up.
        /// </summary>
        public static float GetAxis(string axisName) { float value; s_axes.TryGetValue(axisName, out value); return value; }

        internal static void Reset()
        {
            s_touches.Clear();
            s_keysDown.Clear();
            s_keysUp.Clear();
            s_axes.Clear();
            s_mouse = s_mouseDown = s_mouseUp = false;
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }

        internal static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = s_touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = i >= 0 ? s_touches[i] : new Touch { fingerId = fingerId, position = position, tapCount = 1 };
            touch.deltaPosition = position - touch.position;
            touch.deltaTime = Time.deltaTime;
            touch.position = position;
            touch.phase = phase;
            if (i >= 0) s_touches[i] = touch;
            else s_touches.Add(touch);
        }

        internal static void SetMouse(Vector2 position, bool down)
        {
            mousePosition = position;
            s_mouseDown |= down && !s_mouse;
            s_mouseUp |= !down && s_mouse;
            s_mouse = down;
        }

        internal static void PressKey(KeyCode key) { s_keysDown.Add(key); }
        internal static void ReleaseKey(KeyCode key) { s_keysUp.Add(key); }
        // An axis keeps its value (a held stick or key) until set again.
        internal static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }

        internal static void EndFrame()
        {
            s_touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_touches.Count; i++)
            {
                Touch t = s_touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                s_touches[i] = t;
            }
            s_keysDown.Clear();
            s_keysUp.Clear();
            s_mouseDown = s_mouseUp = false;
        }
    }
}
