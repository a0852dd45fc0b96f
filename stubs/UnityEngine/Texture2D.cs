// Stand-in for Unity's Texture and Texture2D: pixels in memory, JPEG through StbImageWriteSharp.
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        // Row 0 is the bottom row.
        private Color[,] Pixels;

        public Texture2D(int width, int height)
        {
            Pixels = new Color[height, width];
        }

        public int width => Pixels.GetLength(1);
        public int height => Pixels.GetLength(0);

        /// <summary>
        /// Unlike Unity, where out-of-range coordinates are clamped or wrapped by the wrap mode, an
        /// index outside the array throws IndexOutOfRangeException here.
        /// </summary>
        public Color GetPixel(int x, int y) => Pixels[y, x];

        public void SetPixel(int x, int y, Color color) => Pixels[y, x] = color;

        // Nothing is rendered here, so the screen reads as opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Mathf.Min(height, destY + (int)source.height); y++)
            {
                for (int x = destX; x < Mathf.Min(width, destX + (int)source.width); x++)
                {
                    Pixels[y, x] = Color.black;
                }
            }
        }

        /// <summary>
        /// In Unity this uploads pixel changes to the GPU; here the body is empty, because GetPixel
        /// and EncodeToJPG read the array directly.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            byte[] data = new byte[width * height * 3];
            for (int i = 0; i < data.Length; i++)
            {
                Color c = Pixels[height - 1 - i / 3 / width, i / 3 % width];
                data[i] = (byte)Mathf.RoundToInt(Mathf.Clamp01(i % 3 == 0 ? c.r : i % 3 == 1 ? c.g : c.b) * 255);
            }
            MemoryStream stream = new MemoryStream();
            new ImageWriter().WriteJpg(data, width, height, ColorComponents.RedGreenBlue, stream, quality);
            return stream.ToArray();
        }
    }
}
