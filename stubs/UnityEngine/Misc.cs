// Stand-in for UnityEngine's SystemInfo, Handheld, GUILayout and Gizmos: there is no device or editor here; the GUI is kept as text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in device"; } }
    }

    public class Handheld
    {
        public static void Vibrate() { Console.WriteLine("Vibrate"); }
    }

    public sealed class GUILayoutOption { }

    // Immediate-mode GUI, laid out as nothing: Box, Label and Button keep what the frame's OnGUI calls drew
    // (UIScreen lists it); Press makes a drawn button answer true at the next OnGUI, as a tap on it.
    public class GUILayout
    {
        internal static readonly List<string> drawn = new List<string>();
        static string _press;

        internal static void BeginFrame() { drawn.Clear(); }
        // A press no button answered this frame is dropped.
        internal static void EndFrame() { _press = null; }

        // The button drawn last frame whose text begins with text; false when there is none.
        public static bool Press(string text)
        {
            if (!drawn.Exists(d => d.StartsWith("button \"" + text, StringComparison.Ordinal))) return false;
            _press = text;
            return true;
        }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Box(string text, params GUILayoutOption[] options) { Draw("box", text); }
        public static void Label(string text, params GUILayoutOption[] options) { Draw("label", text); }
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Draw("button", text);
            if (_press == null || !text.StartsWith(_press, StringComparison.Ordinal)) return false;
            _press = null;
            return true;
        }

        static void Draw(string kind, string text) { drawn.Add(kind + " \"" + text.Replace("\n", "\\n") + "\""); }
    }

    public class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
