// Stand-in for UnityEngine's Resources and TextAsset: files under Resources/ next to the running program,
// found by their path without extension; images load as Texture2D, other files as TextAsset.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text { get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); } }
    }

    public class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        // A Texture2D asked for by type whose file is missing is a blank placeholder.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Find(path);
            Object o = null;
            if (file != null)
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                byte[] data = File.ReadAllBytes(file);
                if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
                {
                    Texture2D t = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                    t.LoadImage(data);
                    o = t;
                }
                else o = new TextAsset(data);
            }
            else if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
                o = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            if (o == null || !systemTypeInstance.IsInstanceOfType(o)) return null;
            o.name = Path.GetFileName(path);
            return o;
        }

        static string Find(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) || Path.GetFileName(f) == name) return f;
            return null;
        }
    }
}
