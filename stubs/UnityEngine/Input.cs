// Stand-in for the Unity engine (UnityEngine): Input, Touch and TouchPhase.
// The host injects touches (UnityHost.Touch/Tap → Input.Inject); each one is in Input.touches for the
// next frame only. The mouse follows the first touch, as Unity simulates it on a touch device.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> queued = new List<Touch>();
        static Touch[] current = new Touch[0];
        static Vector3 mouse;

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButtonDown(int button) { return Mouse(button, TouchPhase.Began); }
        public static bool GetMouseButtonUp(int button) { return Mouse(button, TouchPhase.Ended) || Mouse(button, TouchPhase.Canceled); }
        public static bool GetMouseButton(int button) { return button == 0 && current.Length > 0 && !GetMouseButtonUp(0); }

        static bool Mouse(int button, TouchPhase phase) { return button == 0 && current.Length > 0 && current[0].phase == phase; }

        /// <summary>Host: queue a touch for the next frame.</summary>
        public static void Inject(Touch touch) { queued.Add(touch); }

        /// <summary>Host: at the start of a frame the queued touches become the current ones.</summary>
        internal static void NextFrame()
        {
            current = queued.ToArray();
            queued.Clear();
            if (current.Length > 0) mouse = new Vector3(current[0].position.x, current[0].position.y, 0f);
        }

        internal static void Reset()
        {
            queued.Clear();
            current = new Touch[0];
            mouse = Vector3.zero;
        }
    }
}
