// Stand-in for UnityEngine's camera, renderers, materials, shaders, textures, sprites, Gizmos and GUI:
// they hold the values set on them and draw nothing.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1 }
    public enum TextureFormat { RGB24 = 3 }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public float farClipPlane = 1000f;
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public DepthTextureMode depthTextureMode;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // The screen is 1280x720.
        public int pixelWidth => 1280;
        public int pixelHeight => 720;

        // Pinhole (or orthographic) projection through the camera's transform; z is the depth along forward.
        float Scale(float z) => orthographic ? pixelHeight * 0.5f / orthographicSize
            : pixelHeight * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / (Math.Abs(z) < 1e-5f ? 1e-5f : z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = Scale(l.z);
            return new Vector3(pixelWidth * 0.5f + l.x * k, pixelHeight * 0.5f + l.y * k, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = Scale(position.z);
            var l = new Vector3((position.x - pixelWidth * 0.5f) / k, (position.y - pixelHeight * 0.5f) / k, position.z);
            return transform.position + transform.rotation * l;
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        internal Renderer owner;

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material _mat;

        public Material sharedMaterial { get => _mat; set => _mat = value; }
        // Unity's rule: reading material gives this renderer its own copy of the shared one (a blank
        // material when there is none) and keeps it; a material set here is used as it is.
        public Material material
        {
            get
            {
                if (!_mat || _mat.owner != this) { _mat = _mat ? new Material(_mat) : new Material(); _mat.owner = this; }
                return _mat;
            }
            set { _mat = value; if (value) value.owner = this; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        // Takes the size from a PNG header; other data is refused.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = BigEndian(data, 16); height = BigEndian(data, 20);
            return true;
        }

        // A valid PNG of the texture's size: 8-bit RGB, every pixel black.
        public byte[] EncodeToPNG()
        {
            var raw = new byte[(width * 3 + 1) * height];
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            var ihdr = new byte[13];
            PutBigEndian(ihdr, 0, width); PutBigEndian(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
        static void PutBigEndian(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            PutBigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8); s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (var b in data) crc = Crc(crc, b);
            var tail = new byte[4];
            PutBigEndian(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }
        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite();
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class GUI
    {
        // Stand-in: true in the frame the left mouse button is released over the button. GUI space has its origin
        // at the top-left of the 1280x720 screen; Input.mousePosition at the bottom-left.
        public static bool Button(Rect position, string text)
        {
            float x = Input.mousePosition.x, y = 720 - Input.mousePosition.y;
            return Input.GetMouseButtonUp(0) && x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
        }
    }
}
