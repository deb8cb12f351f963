// Stand-in for UnityEngine's Application and AsyncOperation: scenes registered by the host with a build index,
// LoadLevel/LoadLevelAsync, the data folder, and OpenURL/Quit that print what they do.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Values as Unity numbers them: AvailableOnPlatform indexes an array by them.
    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage
    {
        Chinese, Czech, Danish, English, Finnish, French, German, Greek, Hungarian, Indonesian, Italian, Japanese,
        Korean, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Spanish,
        Swedish, Thai, Turkish, Vietnamese, ChineseSimplified, ChineseTraditional
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        internal Application.Scene scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        // While false the load stops at progress 0.9, as in Unity.
        public bool allowSceneActivation { get; set; }
        public int priority { get; set; }
        internal override bool keepWaiting { get { return !isDone; } }
    }

    public class Application
    {
        internal sealed class Scene { internal string name; internal int index; internal Action build; }
        static readonly List<Scene> _scenes = new List<Scene>();
        static Scene _loaded;

        // The host registers each scene: its name, build index and the code that builds its objects.
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            _scenes.RemoveAll(s => s.name == name || s.index == buildIndex);
            _scenes.Add(new Scene { name = name, index = buildIndex, build = build });
        }

        public static string loadedLevelName { get { return _loaded == null ? "" : _loaded.name; } }
        public static int loadedLevel { get { return _loaded == null ? -1 : _loaded.index; } }

        // Inside a frame the load happens at its end; otherwise at once.
        public static void LoadLevel(string name) { Load(_scenes.Find(s => s.name == name), name); }
        public static void LoadLevel(int index) { Load(_scenes.Find(s => s.index == index), "#" + index); }
        public static AsyncOperation LoadLevelAsync(int index) { return LoadAsync(_scenes.Find(s => s.index == index), "#" + index); }

        static void Load(Scene s, string what)
        {
            if (s == null) { Debug.LogError("Scene '" + what + "' couldn't be loaded: it is not registered."); return; }
            if (Engine.inFrame) Engine.pendingScene = s;
            else Engine.LoadScene(s);
        }
        static AsyncOperation LoadAsync(Scene s, string what)
        {
            if (s == null) { Debug.LogError("Scene '" + what + "' couldn't be loaded: it is not registered."); return null; }
            AsyncOperation op = new AsyncOperation { scene = s, allowSceneActivation = true };
            Engine.pendingAsync = op;
            return op;
        }
        internal static void SetLevel(Scene s) { _loaded = s; }
        internal static void ResetLevel() { _loaded = null; }

        // UNITY_PERSISTENT_DATA_PATH, read each time; by default ~/.local/share/shooter.
        public static string persistentDataPath { get { string p = DataPath(); Directory.CreateDirectory(p); return p; } }
        internal static string DataPath()
        {
            string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
            return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "shooter") : p;
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static bool isPlaying { get { return true; } }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.QuitRequested = true;
        }
    }
}
