// Stand-in for UnityEngine's renderers, materials, sprites, textures, lights, particle systems and fonts: plain holders, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;
        public bool enabled { get; set; } = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material sharedMaterial { get { return _material; } set { _material = value; } }
        // Reading material gives this renderer its own copy, as in Unity.
        public Material material
        {
            get
            {
                if (_material != null && _material.owner != this)
                {
                    _material = new Material(_material) { name = _material.name + " (Instance)", owner = this };
                }
                return _material;
            }
            set { _material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        internal Renderer owner;
        readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        /// <summary>
        /// Unity has no parameterless Material constructor; its constructors take a shader or
        /// another material. This stub keeps only property values and no shader.
        /// </summary>
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            _props = new Dictionary<string, object>(source._props);
        }
        public void SetFloat(string property, float value) { _props[property] = value; }
        public void SetColor(string property, Color value) { _props[property] = value; }
        public void SetVector(string property, Vector4 value) { _props[property] = value; }
        public void SetTexture(string property, Texture value) { _props[property] = value; }
        public Color GetColor(string property)
        {
            object v;
            return _props.TryGetValue(property, out v) && v is Color ? (Color)v : Color.white;
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// This is a writable field in the stub; in Unity, Sprite.texture is a read-only property.
        /// </summary>
        public Texture2D texture;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 }

    public class Texture2D : Texture
    {
        byte[] _png;
        /// <summary>
        /// Only the size is kept. Format and mipmap are ignored and no pixels are allocated, unlike
        /// Unity, which creates a texture of that format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }

        // Takes the size from a PNG or JPEG header; the pixels are not decoded.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16, 4); height = BigEndian(data, 20, 4);
                _png = (byte[])data.Clone();
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length; i += 2 + BigEndian(data, i + 2, 2))
                {
                    if (data[i] != 0xFF) return false;
                    int marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = BigEndian(data, i + 5, 2); width = BigEndian(data, i + 7, 2);
                        _png = null;
                        return true;
                    }
                }
            }
            return false;
        }
        static int BigEndian(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | d[at + i]; return v; }

        // The PNG it was loaded from, otherwise a blank (transparent) PNG of its size.
        public byte[] EncodeToPNG()
        {
            if (_png != null) return (byte[])_png.Clone();
            System.IO.MemoryStream raw = new System.IO.MemoryStream();
            using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            System.IO.MemoryStream png = new System.IO.MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            Chunk(png, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width,
                (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 6, 0, 0, 0 });
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1)); }
            crc = ~crc;
            int n = data.Length;
            s.Write(new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }, 0, 4);
            s.Write(body, 0, body.Length);
            s.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
    }

    // A MonoBehaviour here only so that activation reaches OnEnable (playOnAwake). Alive while it plays:
    // looping, or for duration plus the particles' startLifetime after Play.
    public class ParticleSystem : MonoBehaviour
    {
        public bool playOnAwake = true, loop = true, enableEmission = true;
        public float duration = 5f, startLifetime = 5f;
        [NonSerialized] bool _playing;
        [NonSerialized] float _start;

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { _playing = false; }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this })
            {
                p._playing = true;
                p._start = Time.time;
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this })
                if (p._playing && (p.loop || Time.time - p._start < p.duration + p.startLifetime)) return true;
            return false;
        }
    }

    public class Font : Object { }
}
