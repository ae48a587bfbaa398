// Stand-in for Unity's Application: the loaded scene's index (set by Engine), OpenURL that only logs,
// and CaptureScreenshot that writes a black PNG of the screen's size (there is no renderer).
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            int s = Math.Max(1, superSize), w = Screen.width * s, h = Screen.height * s;
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[w + 1]; // filter byte 0, then w black grey pixels
                for (int y = 0; y < h; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            byte[] ihdr = new byte[13]; // 8-bit greyscale, no interlace
            BinaryPrimitives.WriteInt32BigEndian(ihdr, w);
            BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), h);
            ihdr[8] = 8;
            using (var f = File.Create(filename))
            {
                f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                Chunk(f, "IHDR", ihdr);
                Chunk(f, "IDAT", idat.ToArray());
                Chunk(f, "IEND", new byte[0]);
            }
        }

        private static void Chunk(Stream f, string type, byte[] data)
        {
            byte[] b = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint c = 0xFFFFFFFF; // CRC-32 of type and data
            for (int i = 4; i < b.Length - 4; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? (c >> 1) ^ 0xEDB88320 : c >> 1;
                }
            }
            BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(b.Length - 4), ~c);
            f.Write(b, 0, b.Length);
        }
    }
}
