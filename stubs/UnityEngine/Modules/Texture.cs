// Stand-in for UnityEngine.Texture, Texture2D and TextureFormat (Unity engine).
// A Texture2D keeps its pixels in memory (Color per pixel, bottom row first, as Unity's
// GetPixels), so the game's pixel work (crop, rotate, PNG encode) computes real values.
// LoadImage decodes PNG files (see ImageCodec); for JPEG it takes the size from the header and
// fills the pixels with grey. Nothing is uploaded or drawn: Apply does nothing, and ReadPixels
// reads a black screen.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGBA4444 = 13
	}

	public class Texture : Object
	{
		internal int m_nWidth;
		internal int m_nHeight;

		public virtual int width { get { return m_nWidth; } }
		public virtual int height { get { return m_nHeight; } }
	}

	public class Texture2D : Texture
	{
		internal TextureFormat m_eFormat;
		internal Color[] m_aPixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			m_eFormat = format;
			Resize(width, height);
		}

		internal void Resize(int width, int height)
		{
			m_nWidth = Math.Max(width, 0);
			m_nHeight = Math.Max(height, 0);
			m_aPixels = new Color[m_nWidth * m_nHeight];
		}

		public void Apply()
		{
		}

		// Only mip level 0 is kept.
		public Color[] GetPixels(int miplevel)
		{
			return (Color[])m_aPixels.Clone();
		}

		// A block starting at (x, y) from the bottom left; pixels outside the texture read as clear.
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (blockWidth <= 0 || blockHeight <= 0)
			{
				return new Color[0];
			}
			if (x < 0 || y < 0 || x + blockWidth > m_nWidth || y + blockHeight > m_nHeight)
			{
				Debug.LogError("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + m_nWidth + " or " + y + " + " + blockHeight + " > " + m_nHeight + ")");
			}
			Color[] aBlock = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				int sy = y + j;
				if (sy < 0 || sy >= m_nHeight)
				{
					continue;
				}
				for (int i = 0; i < blockWidth; i++)
				{
					int sx = x + i;
					if (sx >= 0 && sx < m_nWidth)
					{
						aBlock[j * blockWidth + i] = m_aPixels[sy * m_nWidth + sx];
					}
				}
			}
			return aBlock;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null)
			{
				return;
			}
			if (colors.Length != m_aPixels.Length)
			{
				Debug.LogError("SetPixels: " + colors.Length + " colors for a " + m_nWidth + "x" + m_nHeight + " texture");
			}
			Array.Copy(colors, m_aPixels, Math.Min(colors.Length, m_aPixels.Length));
		}

		// Copies from the screen; nothing is rendered here, so the block becomes opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			for (int j = 0; j < h; j++)
			{
				for (int i = 0; i < w; i++)
				{
					int dx = destX + i;
					int dy = destY + j;
					if (dx >= 0 && dx < m_nWidth && dy >= 0 && dy < m_nHeight)
					{
						m_aPixels[dy * m_nWidth + dx] = new Color(0f, 0f, 0f, 1f);
					}
				}
			}
		}

		// PNG data replaces size and pixels; JPEG data replaces the size (grey pixels).
		// Returns false, leaving the texture as it was, when the data is neither.
		public bool LoadImage(byte[] data)
		{
			int w;
			int h;
			Color[] aPixels;
			bool bAlpha;
			if (!ImageCodec.Decode(data, out w, out h, out aPixels, out bAlpha))
			{
				return false;
			}
			m_nWidth = w;
			m_nHeight = h;
			m_aPixels = aPixels;
			m_eFormat = bAlpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			return true;
		}

		public byte[] EncodeToPNG()
		{
			return ImageCodec.EncodePng(m_nWidth, m_nHeight, m_aPixels, m_eFormat != TextureFormat.RGB24);
		}
	}
}
