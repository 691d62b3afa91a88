// Stands in for UnityEngine's Texture, Texture2D (keeps its pixels; EncodeToPNG writes a real PNG) and Sprite.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		int pWidth, pHeight;
		byte[] pPixels;	// RGBA, row 0 at the bottom
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			pWidth = width;
			pHeight = height;
			format = textureFormat;
			pPixels = new byte[width * height * 4];
		}

		public override int width => pWidth;
		public override int height => pHeight;

		internal override Object mCloneAsset()
		{
			Texture2D c = (Texture2D)base.mCloneAsset();
			c.pPixels = (byte[])pPixels.Clone();
			return c;
		}

		int mIndex(int x, int y)
		{
			x = Math.Clamp(x, 0, pWidth - 1);
			y = Math.Clamp(y, 0, pHeight - 1);
			return (y * pWidth + x) * 4;
		}

		public Color GetPixel(int x, int y)
		{
			if (pWidth == 0 || pHeight == 0) return Color.clear;
			int i = mIndex(x, y);
			return new Color32(pPixels[i], pPixels[i + 1], pPixels[i + 2], format == TextureFormat.RGB24 ? (byte)255 : pPixels[i + 3]);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= pWidth || y >= pHeight) return;
			Color32 c = color;
			int i = (y * pWidth + x) * 4;
			pPixels[i] = c.r; pPixels[i + 1] = c.g; pPixels[i + 2] = c.b; pPixels[i + 3] = c.a;
		}

		// nothing is drawn, so the screen reads as opaque black
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24;
			int bpp = alpha ? 4 : 3;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + pWidth * bpp];	// filter byte 0 (none) + pixels
				for (int y = pHeight - 1; y >= 0; y--)	// PNG rows go top to bottom
				{
					for (int x = 0; x < pWidth; x++)
					{
						int s = (y * pWidth + x) * 4, d = 1 + x * bpp;
						row[d] = pPixels[s]; row[d + 1] = pPixels[s + 1]; row[d + 2] = pPixels[s + 2];
						if (alpha) row[d + 3] = pPixels[s + 3];
					}
					z.Write(row, 0, row.Length);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			byte[] ihdr = new byte[13];
			mPutBE(ihdr, 0, (uint)pWidth);
			mPutBE(ihdr, 4, (uint)pHeight);
			ihdr[8] = 8;	// bit depth
			ihdr[9] = (byte)(alpha ? 6 : 2);	// RGBA or RGB
			mChunk(png, "IHDR", ihdr);
			mChunk(png, "IDAT", raw.ToArray());
			mChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void mPutBE(byte[] b, int o, uint v)
		{
			b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v;
		}

		static void mChunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			mPutBE(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = mCrc(0xFFFFFFFFu, head, 4, 4);
			crc = mCrc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
			byte[] c = new byte[4];
			mPutBE(c, 0, crc);
			s.Write(c, 0, 4);
		}

		static uint[] sCrcTable;

		static uint mCrc(uint crc, byte[] b, int o, int n)
		{
			if (sCrcTable == null)
			{
				var t = new uint[256];
				for (uint i = 0; i < 256; i++)
				{
					uint c = i;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[i] = c;
				}
				sCrcTable = t;
			}
			for (int i = o; i < o + n; i++) crc = sCrcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
	}
}
