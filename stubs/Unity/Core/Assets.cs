// Stand-in for Unity's asset classes (UnityEngine ScriptableObject, Texture, Texture2D, Sprite, TextAsset, AudioClip, Material): data only, no pixels or samples.
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)CreateRaw(typeof(T));
            if (so != null) SendCreated(so);
            return so;
        }
        internal static ScriptableObject CreateRaw(Type type)
        {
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
        public virtual int width => m_Width;
        public virtual int height => m_Height;
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }

        // Reads width and height from a PNG header.
        internal static void ReadPngSize(byte[] b, out int w, out int h)
        {
            w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
            h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
        }
    }

    public sealed class Sprite : Object
    {
        internal Rect m_Rect;

        internal Sprite() { }
        public Rect rect => m_Rect;

        /// <summary>
        /// The pivot argument is ignored in this stub, while Unity stores it as the new sprite's
        /// pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { m_Rect = rect, name = texture.name };
    }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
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
    }

    public sealed class AudioClip : Object
    {
        internal float m_Length;
        internal AudioClip() { }
        public float length => m_Length;

        // Length = data bytes / byte rate, from the RIFF "fmt " and "data" chunks.
        internal static AudioClip FromWav(string name, byte[] b)
        {
            var clip = new AudioClip { name = name };
            int pos = 12, byteRate = 0; long dataBytes = -1;
            while (pos + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                int body = pos + 8;
                if (id == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(b, body + 8);
                }
                else if (id == "data")
                {
                    dataBytes = Math.Min(size, b.Length - body);
                    break;
                }
                pos = body + size + (size & 1);
            }
            if (dataBytes >= 0 && byteRate > 0)
                clip.m_Length = (float)((double)dataBytes / byteRate);
            return clip;
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        [SerializeField] private Color m_Color = Color.white;
        internal Material() { }
        /// <summary>
        /// The shader argument is dropped here, whereas Unity builds the material from that shader.
        /// </summary>
        public Material(Shader shader) { }
        public Color color { get => m_Color; set => m_Color = value; }
    }
}
