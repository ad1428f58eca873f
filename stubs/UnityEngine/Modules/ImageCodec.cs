// Part of the Unity engine stand-in (for Texture2D.LoadImage/EncodeToPNG): reads PNG files
// (8- and 16-bit grey, grey+alpha, RGB, RGBA and 8-bit palette; not interlaced) and the size of
// JPEG files, and writes RGB/RGBA PNG files. Pixel arrays are bottom row first, as in Unity.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	internal static class ImageCodec
	{
		private static readonly byte[] s_abyPngSig = { 137, 80, 78, 71, 13, 10, 26, 10 };
		private static uint[] s_aCrcTable;

		internal static bool Decode(byte[] data, out int w, out int h, out Color[] aPixels, out bool bAlpha)
		{
			w = 0;
			h = 0;
			aPixels = null;
			bAlpha = false;
			if (data == null)
			{
				return false;
			}
			if (IsPng(data))
			{
				return DecodePng(data, out w, out h, out aPixels, out bAlpha);
			}
			if (data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && JpegSize(data, out w, out h))
			{
				// JPEG pixels are never decoded: only the size is read from the first
				// start-of-frame marker, and every pixel is mid grey, whereas Unity's LoadImage
				// decodes the real image.
				aPixels = Fill(w, h, new Color(0.5f, 0.5f, 0.5f, 1f));
				return true;
			}
			return false;
		}

		private static bool IsPng(byte[] data)
		{
			if (data.Length < 8)
			{
				return false;
			}
			for (int i = 0; i < 8; i++)
			{
				if (data[i] != s_abyPngSig[i])
				{
					return false;
				}
			}
			return true;
		}

		private static Color[] Fill(int w, int h, Color c)
		{
			Color[] a = new Color[w * h];
			for (int i = 0; i < a.Length; i++)
			{
				a[i] = c;
			}
			return a;
		}

		private static int ReadBE32(byte[] d, int o)
		{
			return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];
		}

		private static bool JpegSize(byte[] d, out int w, out int h)
		{
			w = 0;
			h = 0;
			int o = 2;
			while (o + 9 < d.Length)
			{
				if (d[o] != 0xFF)
				{
					return false;
				}
				byte marker = d[o + 1];
				if (marker == 0xFF)
				{
					o++;
					continue;
				}
				int len = (d[o + 2] << 8) | d[o + 3];
				bool bSof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (bSof)
				{
					h = (d[o + 5] << 8) | d[o + 6];
					w = (d[o + 7] << 8) | d[o + 8];
					return w > 0 && h > 0;
				}
				o += 2 + len;
			}
			return false;
		}

		private static bool DecodePng(byte[] d, out int w, out int h, out Color[] aPixels, out bool bAlpha)
		{
			w = 0;
			h = 0;
			aPixels = null;
			bAlpha = false;
			int bitDepth = 0;
			int colorType = 0;
			int interlace = 0;
			byte[] palette = null;
			byte[] trns = null;
			MemoryStream idat = new MemoryStream();
			int o = 8;
			while (o + 8 <= d.Length)
			{
				int len = ReadBE32(d, o);
				string type = System.Text.Encoding.ASCII.GetString(d, o + 4, 4);
				int p = o + 8;
				if (len < 0 || p + len > d.Length)
				{
					return false;
				}
				if (type == "IHDR")
				{
					w = ReadBE32(d, p);
					h = ReadBE32(d, p + 4);
					bitDepth = d[p + 8];
					colorType = d[p + 9];
					interlace = d[p + 12];
				}
				else if (type == "PLTE")
				{
					palette = new byte[len];
					Array.Copy(d, p, palette, 0, len);
				}
				else if (type == "tRNS")
				{
					trns = new byte[len];
					Array.Copy(d, p, trns, 0, len);
				}
				else if (type == "IDAT")
				{
					idat.Write(d, p, len);
				}
				else if (type == "IEND")
				{
					break;
				}
				o = p + len + 4;
			}
			if (w <= 0 || h <= 0)
			{
				return false;
			}
			int channels;
			switch (colorType)
			{
				case 0: channels = 1; break;
				case 2: channels = 3; break;
				case 3: channels = 1; break;
				case 4: channels = 2; break;
				case 6: channels = 4; break;
				default: return false;
			}
			bAlpha = colorType == 4 || colorType == 6 || trns != null;
			bool bSupported = interlace == 0 && (bitDepth == 8 || (bitDepth == 16 && colorType != 3));
			if (!bSupported)
			{
				// Interlaced images, bit depths below 8 and 16-bit palette images still report
				// success here, but with mid-grey pixels of the right size instead of the picture
				// Unity would decode.
				aPixels = Fill(w, h, new Color(0.5f, 0.5f, 0.5f, 1f));
				return true;
			}
			int sampleBytes = bitDepth / 8;
			int bpp = channels * sampleBytes;
			int stride = w * bpp;
			byte[] raw = new byte[(stride + 1) * h];
			idat.Position = 0;
			using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
			{
				int read = 0;
				while (read < raw.Length)
				{
					int n = z.Read(raw, read, raw.Length - read);
					if (n <= 0)
					{
						return false;
					}
					read += n;
				}
			}
			byte[] prev = new byte[stride];
			byte[] cur = new byte[stride];
			aPixels = new Color[w * h];
			for (int row = 0; row < h; row++)
			{
				int src = row * (stride + 1);
				int filter = raw[src];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0;
					int b = prev[i];
					int c = i >= bpp ? prev[i - bpp] : 0;
					int x = raw[src + 1 + i];
					switch (filter)
					{
						case 1: x += a; break;
						case 2: x += b; break;
						case 3: x += (a + b) / 2; break;
						case 4: x += Paeth(a, b, c); break;
					}
					cur[i] = (byte)x;
				}
				int dst = (h - 1 - row) * w;
				for (int px = 0; px < w; px++)
				{
					int s = px * bpp;
					float r, g, bl, al = 1f;
					if (colorType == 3)
					{
						int idx = cur[s];
						r = Pal(palette, idx * 3);
						g = Pal(palette, idx * 3 + 1);
						bl = Pal(palette, idx * 3 + 2);
						if (trns != null && idx < trns.Length)
						{
							al = trns[idx] / 255f;
						}
					}
					else
					{
						// For 16-bit samples only the high byte is read, because sampleBytes is
						// the offset step and cur[s] is the first byte, so precision falls to 8
						// bits.
						r = cur[s] / 255f;
						if (channels >= 3)
						{
							g = cur[s + sampleBytes] / 255f;
							bl = cur[s + 2 * sampleBytes] / 255f;
						}
						else
						{
							g = r;
							bl = r;
						}
						if (channels == 2 || channels == 4)
						{
							al = cur[s + (channels - 1) * sampleBytes] / 255f;
						}
					}
					aPixels[dst + px] = new Color(r, g, bl, al);
				}
				byte[] t = prev;
				prev = cur;
				cur = t;
			}
			return true;
		}

		private static float Pal(byte[] palette, int i)
		{
			return palette != null && i < palette.Length ? palette[i] / 255f : 0f;
		}

		private static int Paeth(int a, int b, int c)
		{
			int p = a + b - c;
			int pa = Math.Abs(p - a);
			int pb = Math.Abs(p - b);
			int pc = Math.Abs(p - c);
			if (pa <= pb && pa <= pc)
			{
				return a;
			}
			return pb <= pc ? b : c;
		}

		internal static byte[] EncodePng(int w, int h, Color[] aPixels, bool bAlpha)
		{
			int channels = bAlpha ? 4 : 3;
			int stride = w * channels;
			byte[] raw = new byte[(stride + 1) * h];
			for (int row = 0; row < h; row++)
			{
				int dst = row * (stride + 1);
				int src = (h - 1 - row) * w;
				for (int px = 0; px < w; px++)
				{
					Color c = aPixels[src + px];
					int o = dst + 1 + px * channels;
					raw[o] = ToByte(c.r);
					raw[o + 1] = ToByte(c.g);
					raw[o + 2] = ToByte(c.b);
					if (bAlpha)
					{
						raw[o + 3] = ToByte(c.a);
					}
				}
			}
			MemoryStream zdata = new MemoryStream();
			using (ZLibStream z = new ZLibStream(zdata, CompressionLevel.Optimal, true))
			{
				z.Write(raw, 0, raw.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(s_abyPngSig, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBE32(ihdr, 0, w);
			WriteBE32(ihdr, 4, h);
			ihdr[8] = 8;
			ihdr[9] = (byte)(bAlpha ? 6 : 2);
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", zdata.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte ToByte(float v)
		{
			return (byte)Math.Round(Mathf.Clamp01(v) * 255f);
		}

		private static void WriteBE32(byte[] d, int o, int v)
		{
			d[o] = (byte)(v >> 24);
			d[o + 1] = (byte)(v >> 16);
			d[o + 2] = (byte)(v >> 8);
			d[o + 3] = (byte)v;
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteBE32(head, 0, data.Length);
			byte[] abyType = System.Text.Encoding.ASCII.GetBytes(type);
			Array.Copy(abyType, 0, head, 4, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc(Crc(0xFFFFFFFFu, abyType), data) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			WriteBE32(tail, 0, (int)crc);
			s.Write(tail, 0, 4);
		}

		private static uint Crc(uint crc, byte[] data)
		{
			if (s_aCrcTable == null)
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
				s_aCrcTable = table;
			}
			foreach (byte b in data)
			{
				crc = s_aCrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return crc;
		}
	}
}
