// Stand-in for UnityEngine's Input and Screen: one finger / mouse button 0 and keys, set by the host or a test
// between frames; the edges (Down/Up) are seen during the next frame. The screen is 480x800.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public class Input
    {
        static bool _down, _pressed, _released, _downEdge, _upEdge;
        static Vector3 _position;
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _keysThisFrame = new HashSet<KeyCode>();

        // Host/test side: the finger (and mouse button 0) at a screen position in pixels.
        public static void SetTouch(bool down, Vector3 screenPosition)
        {
            _position = screenPosition;
            if (down && !_down) _pressed = true;
            if (!down && _down) _released = true;
            _down = down;
        }
        // Host/test side: the key is down during the next frame only.
        public static void PressKey(KeyCode key) { _keys.Add(key); }

        internal static void BeginFrame()
        {
            _downEdge = _pressed; _upEdge = _released;
            _pressed = _released = false;
            _keysThisFrame.Clear();
            _keysThisFrame.UnionWith(_keys);
            _keys.Clear();
        }
        internal static void Reset()
        {
            _down = _pressed = _released = _downEdge = _upEdge = false;
            _position = Vector3.zero;
            _keys.Clear();
            _keysThisFrame.Clear();
        }

        public static Vector3 mousePosition { get { return _position; } }
        public static bool GetMouseButton(int button) { return button == 0 && (_down || _downEdge); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _downEdge; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _upEdge; }
        public static int touchCount { get { return _down ? 1 : 0; } }
        public static bool GetKeyDown(KeyCode key) { return _keysThisFrame.Contains(key); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class Screen
    {
        public static int width { get { return 480; } }
        public static int height { get { return 800; } }
        public static float dpi { get { return 240f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
