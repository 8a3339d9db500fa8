// Stand-in for the Unity engine's Texture2D (Unity is not on this machine).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Pixels are kept in memory, row 0 at the bottom as in Unity.
	/// </summary>
	public class Texture2D : Object
	{
		private static uint[] s_crcTable;

		private Color32[] m_pixels;
		private readonly TextureFormat m_format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// mipChain is ignored and only one level of pixels is stored, whereas Unity allocates a
		/// mip chain when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			m_format = textureFormat;
			m_pixels = new Color32[width * height];
		}

		public int width { get; }

		public int height { get; }

		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		/// <summary>
		/// Nothing renders here, so the screen read is blank: opaque black.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			// recalculateMipMaps is ignored because this stub keeps no mip levels; Unity
			// regenerates them when it is true.
			Color32 black = new Color32(0, 0, 0, 255);
			int sourceWidth = (int)source.width;
			int sourceHeight = (int)source.height;
			for (int y = Math.Max(destY, 0); y < Math.Min(destY + sourceHeight, height); y++)
			{
				for (int x = Math.Max(destX, 0); x < Math.Min(destX + sourceWidth, width); x++)
				{
					m_pixels[y * width + x] = black;
				}
			}
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])m_pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			// An array shorter than width * height is copied as far as it goes, whereas Unity
			// rejects it with an error.
			Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length));
		}

		/// <summary>
		/// Uploads to the graphics card in Unity; here the pixels are already what reads see.
		/// </summary>
		public void Apply()
		{
		}

		/// <summary>
		/// 8-bit RGB for RGB24 textures, RGBA otherwise; the top row first.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			bool alpha = m_format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			byte[] raw = new byte[height * (1 + width * channels)];
			int offset = 0;
			for (int row = 0; row < height; row++)
			{
				raw[offset++] = 0;
				int y = height - 1 - row;
				for (int x = 0; x < width; x++)
				{
					Color32 pixel = m_pixels[y * width + x];
					raw[offset++] = pixel.r;
					raw[offset++] = pixel.g;
					raw[offset++] = pixel.b;
					if (alpha)
					{
						raw[offset++] = pixel.a;
					}
				}
			}

			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				zlib.Write(raw, 0, raw.Length);
			}

			byte[] header = new byte[13];
			WriteBigEndian(header, 0, (uint)width);
			WriteBigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteChunk(Stream stream, string type, byte[] data)
		{
			byte[] chunk = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 0);
			Array.Copy(data, 0, chunk, 4, data.Length);
			byte[] number = new byte[4];
			WriteBigEndian(number, 0, (uint)data.Length);
			stream.Write(number, 0, 4);
			stream.Write(chunk, 0, chunk.Length);
			WriteBigEndian(number, 0, Crc32(chunk));
			stream.Write(number, 0, 4);
		}

		private static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static uint Crc32(byte[] data)
		{
			if (s_crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				s_crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = 0; i < data.Length; i++)
			{
				crc = s_crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
