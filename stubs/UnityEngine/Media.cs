// Plain stand-in for the Unity engine's audio, rendering and texture types: not the engine. There is
// no sound device and no renderer here: sources keep their play state only, a camera draws nothing,
// and a texture read from a render texture encodes to a real PNG of its pixels.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets the flag and nothing but Stop clears it, unlike Unity, where isPlaying
        /// turns false again once a non-looping clip has finished.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        /// <summary>
        /// An empty body: Unity plays the clip through a temporary audio source placed at the
        /// point, while here nothing happens.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        // Nothing is drawn here, so a material keeps no properties.
        public void SetColor(string name, Color value)
        {
        }
    }

    public class SkinnedMeshRenderer : Component
    {
        Material[] shared = new Material[0];

        /// <summary>
        /// Returns the shared first material itself, unlike Unity, which hands back a copy made for
        /// this renderer.
        /// </summary>
        public Material material => shared[0];

        public Material[] materials
        {
            get => (Material[])shared.Clone();
            set => shared = (Material[])value.Clone();
        }
    }

    public class Camera : Behaviour
    {
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera current { get; private set; }

        public static void SetupCurrent(Camera camera) => current = camera;

        public void Render()
        {
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class RenderTexture : Object
    {
        internal readonly int width, height;
        internal readonly Color[] pixels;

        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < source.height; y++)
                for (int x = 0; x < source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (from != null && sx < from.width && sy < from.height && dx < width && dy < height)
                        pixels[dy * width + dx] = from.pixels[sy * from.width + sx];
                }
        }

        public byte[] EncodeToPNG()
        {
            var rows = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                rows.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    rows.Write(new[] { Byte(c.r), Byte(c.g), Byte(c.b) });
                }
            }
            var data = new MemoryStream();
            using (var zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
                rows.WriteTo(zlib);
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float channel) => (byte)(Mathf.Clamp01(channel) * 255);

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] body = [.. Encoding.ASCII.GetBytes(type), .. data];
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }
}
