/*
 * Stand-in for the Unity engine's rendering and audio components (UnityEngine.Camera,
 * LineRenderer, SpriteRenderer, Sprite, Texture2D, TextMesh, Animator, AudioSource, AudioClip,
 * ParticleSystem): they only hold state, the screen is blank and a played sound is printed as a
 * line. Texture2D.EncodeToJPG hands on to the JpegLibrary package.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using JpegLibrary;
using StandIn;

namespace UnityEngine
{
    /// <summary>An orthographic camera; Camera.main is the active one tagged MainCamera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Engine.Find(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public class Renderer : Behaviour
    {
        public int sortingOrder;
    }

    public class LineRenderer : Renderer
    {
        public List<Vector3> positions = new List<Vector3>();

        public void SetVertexCount(int count)
        {
            while (positions.Count < count) positions.Add(Vector3.zero);
            if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        /// <summary>
        /// Empty, as is SetWidth: colours and widths are dropped here, whereas Unity's LineRenderer
        /// sets the start and end colour and width of the line.
        /// </summary>
        public void SetColors(Color start, Color end) { }

        public void SetWidth(float start, float end) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// Rect and pivot are ignored and every sprite is named "sprite"; Unity's Sprite.Create
        /// cuts the sprite from that rectangle of the texture and places its pivot there.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = "sprite" };
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture2D : Object
    {
        readonly Color[] pixels;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = Enumerable.Repeat(Color.black, width * height).ToArray();
        }

        /// <summary>The screen is blank: what is read is black.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            // The source rectangle and destination are ignored and the whole texture is
            // overwritten, where Unity copies only the source rectangle to destX, destY.
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.black;
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }

        /// <summary>
        /// Empty: Unity's Apply uploads the set pixels to the GPU, while here SetPixel already
        /// writes the array that EncodeToJPG reads.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToJPG()
        {
            var encoder = new JpegEncoder();
            encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetLuminanceTable(JpegElementPrecision.Precision8Bit, 0), 75));
            encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetChrominanceTable(JpegElementPrecision.Precision8Bit, 1), 75));
            encoder.SetHuffmanTable(true, 0, JpegStandardHuffmanEncodingTable.GetLuminanceDCTable());
            encoder.SetHuffmanTable(false, 0, JpegStandardHuffmanEncodingTable.GetLuminanceACTable());
            encoder.SetHuffmanTable(true, 1, JpegStandardHuffmanEncodingTable.GetChrominanceDCTable());
            encoder.SetHuffmanTable(false, 1, JpegStandardHuffmanEncodingTable.GetChrominanceACTable());
            encoder.AddComponent(1, 0, 0, 0, 1, 1);
            encoder.AddComponent(2, 1, 1, 1, 1, 1);
            encoder.AddComponent(3, 1, 1, 1, 1, 1);
            encoder.SetInputReader(new PixelReader(this));
            var output = new ArrayBufferWriter<byte>();
            encoder.SetOutput(output);
            encoder.Encode();
            return output.WrittenSpan.ToArray();
        }

        /// <summary>Hands the pixels, top row first, to the encoder as Y, Cb and Cr blocks.</summary>
        class PixelReader : JpegBlockInputReader
        {
            readonly Texture2D tex;

            public PixelReader(Texture2D tex) { this.tex = tex; }

            public override int Width { get { return tex.width; } }
            public override int Height { get { return tex.height; } }

            public override void ReadBlock(ref short blockRef, int componentIndex, int x, int y)
            {
                for (int j = 0; j < 8; j++)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        int px = Math.Min(x + i, tex.width - 1), py = Math.Min(y + j, tex.height - 1);
                        Color c = tex.pixels[(tex.height - 1 - py) * tex.width + px];
                        float r = c.r * 255, g = c.g * 255, b = c.b * 255;
                        float v = componentIndex == 0 ? 0.299f * r + 0.587f * g + 0.114f * b
                            : componentIndex == 1 ? 128 - 0.168736f * r - 0.331264f * g + 0.5f * b
                            : 128 + 0.5f * r - 0.418688f * g - 0.081312f * b;
                        System.Runtime.CompilerServices.Unsafe.Add(ref blockRef, j * 8 + i) = (short)Math.Round(v);
                    }
                }
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name)
        {
            bool v;
            return bools.TryGetValue(name, out v) && v;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[sound] play " + (clip != null ? clip.name : name));
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine("[sound] stop " + (clip != null ? clip.name : name));
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip) { Console.WriteLine("[sound] " + (clip != null ? clip.name : "clip")); }
    }

    public class ParticleSystem : Component
    {
    }
}
