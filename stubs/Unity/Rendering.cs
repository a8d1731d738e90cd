// Stand-in for the Unity engine: drawing as plain state (cameras, renderers, sprites, textures with a real PNG encoder).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;

        /// <summary>
        /// The fullscreen argument is ignored, and the new size takes effect at once. Unity also
        /// switches the window to or from fullscreen.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> cameras = new List<Camera>();
        float? fixedAspect;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public RenderTexture targetTexture { get; set; }

        internal override void OnAttach() { cameras.Add(this); }

        public static Camera main
        {
            get
            {
                foreach (var c in cameras)
                {
                    if (!c.destroyed && c.enabledFlag && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public float aspect
        {
            get { return fixedAspect ?? (float)pixelWidth / pixelHeight; }
            set { fixedAspect = value; }
        }

        Vector2 HalfExtents { get { return new Vector2(orthographicSize * aspect, orthographicSize); } }

        /// <summary>
        /// This stub maps points as an unrotated orthographic camera and ignores the orthographic
        /// flag. Unity uses the camera's rotation and its actual projection, including perspective.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            var c = transform.position;
            var h = HalfExtents;
            return new Vector3(c.x + (viewport.x - 0.5f) * 2f * h.x, c.y + (viewport.y - 0.5f) * 2f * h.y, c.z + viewport.z);
        }

        Vector3 WorldToViewportPoint(Vector3 world)
        {
            var c = transform.position;
            var h = HalfExtents;
            return new Vector3((world.x - c.x) / (2f * h.x) + 0.5f, (world.y - c.y) / (2f * h.y) + 0.5f, world.z - c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var v = WorldToViewportPoint(world);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            return ViewportToWorldPoint(new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z));
        }

        /// <summary>
        /// The body is empty in this stub. In Unity, Render draws the camera's view into its target
        /// at once.
        /// </summary>
        public void Render() { }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        [NonSerialized] Material instanceMaterial;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public Material material
        {
            get { return instanceMaterial ?? (instanceMaterial = new Material()); }
            set { instanceMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                var local = sprite.bounds;
                var scale = transform.lossyScale;
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z))));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }

        public void SetPositions(Vector3[] newPositions)
        {
            for (var i = 0; i < newPositions.Length && i < positions.Length; i++) positions[i] = newPositions[i];
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// The depth argument is ignored. Unity creates a depth buffer with that many bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture
    {
        internal string sourceFile;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipChain arguments are ignored here. Unity uses them to choose the pixel
        /// layout and to build mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>
        /// No pixels are copied. The call only clears sourceFile, so a later EncodeToPNG gives the
        /// blank white image. Unity copies pixels from the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { sourceFile = null; }

        /// <summary>
        /// Apply does nothing here. Unity uploads the texture's changed pixels to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        /// <summary>
        /// This returns the bytes of the PNG file the texture was loaded from, unchanged, or else
        /// an opaque white image. Unity encodes the texture's current pixel contents.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            if (sourceFile != null && sourceFile.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) return File.ReadAllBytes(sourceFile);
            return Png.Blank(Math.Max(1, width), Math.Max(1, height));
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get
            {
                var size = rect.size / pixelsPerUnit;
                var center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                name = texture != null ? texture.name : string.Empty,
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit
            };
        }
    }

    static class Png
    {
        static uint[] crcTable;

        // An opaque white RGB image of that size.
        public static byte[] Blank(int width, int height)
        {
            var row = width * 3 + 1;
            var raw = new byte[row * height];
            for (var y = 0; y < height; y++)
            {
                for (var x = 1; x < row; x++) raw[y * row + x] = 0xFF;
            }
            var ihdr = new byte[13];
            WriteInt(ihdr, 0, width);
            WriteInt(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = 2;
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Width and height from a PNG file's header, or 0 when it is not a PNG.
        public static (int, int) Size(byte[] data)
        {
            if (data.Length < 24 || data[1] != 0x50 || data[2] != 0x4E || data[3] != 0x47) return (0, 0);
            return (ReadInt(data, 16), ReadInt(data, 20));
        }

        static int ReadInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

        static void WriteInt(byte[] b, int at, int value)
        {
            b[at] = (byte)(value >> 24);
            b[at + 1] = (byte)(value >> 16);
            b[at + 2] = (byte)(value >> 8);
            b[at + 3] = (byte)value;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var header = new byte[8];
            WriteInt(header, 0, data.Length);
            for (var i = 0; i < 4; i++) header[4 + i] = (byte)type[i];
            s.Write(header, 0, 8);
            s.Write(data, 0, data.Length);
            var crc = Crc(Crc(0xFFFFFFFFu, header, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            WriteInt(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte[] data, int start, int count)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    var c = n;
                    for (var k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    crcTable[n] = c;
                }
            }
            for (var i = start; i < start + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
