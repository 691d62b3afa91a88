// Stands in for UnityEngine's Texture, Texture2D (keeps its pixels; EncodeToPNG hands it to StbImageWriteSharp) and Sprite.
using System;
using System.IO;
using StbImageWriteSharp;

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

		/// <summary>
		/// Apply does nothing in this stub, whereas Unity uploads the changed pixels to the GPU; in
		/// both, GetPixel already sees the new values.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			int bpp = format == TextureFormat.RGB24 ? 3 : 4;
			byte[] rows = new byte[pWidth * pHeight * bpp];
			for (int y = 0; y < pHeight; y++)	// PNG rows go top to bottom
				for (int x = 0; x < pWidth; x++)
					Array.Copy(pPixels, (y * pWidth + x) * 4, rows, ((pHeight - 1 - y) * pWidth + x) * bpp, bpp);
			var png = new MemoryStream();
			new ImageWriter().WritePng(rows, pWidth, pHeight, bpp == 3 ? ColorComponents.RedGreenBlue : ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		/// <summary>
		/// pixelsPerUnit is ignored in this stub, whereas Unity stores it on the sprite and uses it
		/// to size the sprite in world units.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
	}
}
