// Stand-in for UnityEngine's SystemInfo, Handheld, GUILayout and Gizmos: there is no device, GUI or editor here.
using System;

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

    // Immediate-mode GUI: nothing is drawn and no button is ever pressed.
    public class GUILayout
    {
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
    }

    public class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
