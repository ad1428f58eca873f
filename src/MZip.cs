using System.IO;
using System.IO.Compression;

namespace SimpleZip
{
	/// <summary>
	/// Unpacks the compressed packets of the game server (frame flag 1, TNet.ReadCB). A body that
	/// starts with a zlib header (CMF method 8 and a check value divisible by 31) is read as zlib,
	/// anything else as raw deflate.
	/// </summary>
	public class MZip
	{
		public static byte[] Inflate(byte[] abySrc, int nOffset, int nLength)
		{
			MemoryStream pSrc = new MemoryStream(abySrc, nOffset, nLength, false);
			MemoryStream pDst = new MemoryStream();

			Stream pInflate;
			if (IS_ZlibHeader(abySrc, nOffset, nLength))
			{
				pInflate = new ZLibStream(pSrc, CompressionMode.Decompress);
			}
			else
			{
				pInflate = new DeflateStream(pSrc, CompressionMode.Decompress);
			}

			using (pInflate)
			{
				pInflate.CopyTo(pDst);
			}

			return pDst.ToArray();
		}

		private static bool IS_ZlibHeader(byte[] abySrc, int nOffset, int nLength)
		{
			if (nLength < 2)
				return false;

			int nCMF = abySrc[nOffset];
			int nFLG = abySrc[nOffset + 1];

			// CM must be 8 (deflate) with a window of at most 32 KiB, and CMF*256+FLG a multiple
			// of 31.
			if ((nCMF & 0x0F) != 8 || (nCMF >> 4) > 7)
				return false;

			return ((nCMF << 8) | nFLG) % 31 == 0;
		}
	}
}
