// Stand-in for Unity's asset classes (UnityEngine ScriptableObject, Texture, Texture2D, Sprite, TextAsset, AudioClip, Material): data only, no pixels or samples.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(string className)
        {
            var t = AssetJson.FindType(className);
            if (t == null) { Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name."); return null; }
            return CreateInstance(t);
        }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = CreateRaw(type);
            if (so != null) SendCreated(so);
            return so;
        }
        internal static ScriptableObject CreateRaw(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + (type == null ? "null" : type.Name) + " couldn't be created because it is not a ScriptableObject.");
                return null;
            }
            try { return (ScriptableObject)Activator.CreateInstance(type, true); }
            catch (Exception e) { Debug.LogException(Debug.Unwrap(e)); return null; }
        }
        internal static void SendCreated(ScriptableObject so)
        {
            Messages.Invoke(so, "Awake");
            if (!so.destroyed) Messages.Invoke(so, "OnEnable");
        }
    }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        internal Texture2D() { }
        public void Apply() { }
        public void SetPixel(int x, int y, Color color) { }
        public Color GetPixel(int x, int y) => Color.white;

        // Reads width and height from a PNG header; false if the bytes are not a PNG.
        internal static bool ReadPngSize(byte[] b, out int w, out int h)
        {
            w = h = 0;
            if (b == null || b.Length < 24 || b[0] != 0x89 || b[1] != (byte)'P' || b[2] != (byte)'N' || b[3] != (byte)'G') return false;
            w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
            h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
            return true;
        }
        public bool LoadImage(byte[] data)
        {
            if (!ReadPngSize(data, out var w, out var h)) return false;
            m_Width = w; m_Height = h; return true;
        }
    }

    public sealed class Sprite : Object
    {
        internal Texture2D m_Texture;
        internal Rect m_Rect;
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        internal float m_PixelsPerUnit = 100f;

        internal Sprite() { }
        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Rect textureRect => m_Rect;
        public Vector2 pivot => new Vector2(m_Pivot.x * m_Rect.width, m_Pivot.y * m_Rect.height);
        public float pixelsPerUnit => m_PixelsPerUnit;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) { Debug.LogError("Sprite.Create: texture is null"); return null; }
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }
        public byte[] bytes => (byte[])m_Bytes.Clone();
        public string text
        {
            get
            {
                var b = m_Bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public long dataSize => m_Bytes.Length;
        public override string ToString() => text;
    }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public sealed class AudioClip : Object
    {
        internal float m_Length;
        internal int m_Samples, m_Channels = 1, m_Frequency = 44100;
        internal AudioClip() { }
        public float length => m_Length;
        public int samples => m_Samples;
        public int channels => m_Channels;
        public int frequency => m_Frequency;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = Math.Max(1, channels), m_Frequency = Math.Max(1, frequency), m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }

        // Length = data bytes / byte rate, from the RIFF "fmt " and "data" chunks.
        internal static AudioClip FromWav(string name, byte[] b)
        {
            var clip = new AudioClip { name = name };
            try
            {
                if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE")
                {
                    Debug.LogWarning("Not a WAV file: " + name);
                    return clip;
                }
                int pos = 12, byteRate = 0, blockAlign = 0; long dataBytes = -1;
                while (pos + 8 <= b.Length)
                {
                    string id = Encoding.ASCII.GetString(b, pos, 4);
                    int size = BitConverter.ToInt32(b, pos + 4);
                    int body = pos + 8;
                    if (id == "fmt " && body + 16 <= b.Length)
                    {
                        clip.m_Channels = Math.Max(1, (int)BitConverter.ToInt16(b, body + 2));
                        clip.m_Frequency = BitConverter.ToInt32(b, body + 4);
                        byteRate = BitConverter.ToInt32(b, body + 8);
                        blockAlign = BitConverter.ToInt16(b, body + 12);
                    }
                    else if (id == "data")
                    {
                        dataBytes = Math.Min(size < 0 ? long.MaxValue : size, b.Length - body);
                        break;
                    }
                    if (size < 0) break;
                    pos = body + size + (size & 1);
                }
                if (dataBytes >= 0 && byteRate > 0)
                {
                    clip.m_Length = (float)((double)dataBytes / byteRate);
                    clip.m_Samples = blockAlign > 0 ? (int)(dataBytes / blockAlign) : 0;
                }
            }
            catch (Exception e) { Debug.LogWarning("Bad WAV header in " + name + ": " + e.Message); }
            return clip;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Texture m_MainTexture;
        internal Material() { }
        public Material(Shader shader) { }
        public Material(Material source) { if (source != null) { m_Color = source.m_Color; m_MainTexture = source.m_MainTexture; name = source.name; } }
        public Color color { get => m_Color; set => m_Color = value; }
        public Texture mainTexture { get => m_MainTexture; set => m_MainTexture = value; }
        public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") m_Color = value; }
        public Color GetColor(string propertyName) => m_Color;
    }
}
