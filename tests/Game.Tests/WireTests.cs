using System.IO;
using System.IO.Compression;
using System.Text;
using SimpleZip;
using Xunit;

// The wire primitives every server reply and table load rests on: DataParser's reads, the body
// cipher (UtilClass.Encode/Decode) and the packet inflater (MZip).
public class WireTests
{
	[Fact]
	public void DataParserReadsLittleEndianNumbersAndItsStringForms()
	{
		byte[] aby = {
			0x34, 0x12,                                     // int16 0x1234
			0xFE, 0xFF, 0xFF, 0xFF,                         // int32 -2
			0x01, 0, 0, 0, 0, 0, 0, 0x80,                   // int64 min + 1
			0, 0, 1, 0,                                     // int32 big-endian 256
			3, (byte)'a', (byte)'b', (byte)'c',             // NameString
			2, 0, 0, 0, (byte)'h', (byte)'i',               // InfoString
			(byte)'x', (byte)'y', 0, 0, 0,                  // fixed 5-byte string
			0xFF };                                         // int8 -1
		DataParser pData = new DataParser(aby);

		Assert.Equal(0x1234, pData.ReadInt16());
		Assert.Equal(-2, pData.ReadInt32());
		Assert.Equal(long.MinValue + 1, pData.ReadInt64());
		Assert.Equal(256, pData.ReadInt32_Big());
		Assert.Equal("abc", pData.ReadNameString());
		Assert.Equal("hi", pData.ReadInfoString());
		Assert.Equal("xy", pData.ReadString(5));
		Assert.Equal(-1, pData.ReadInt8());
		Assert.Equal(aby.Length, pData.m_nOffset);
	}

	[Fact]
	public void EncodeAndDecodeAreInverseAndRestartTheKeyEachPacket()
	{
		UtilClass pUtil = new UtilClass();
		byte[] abyPlain = Encoding.UTF8.GetBytes("\0\0REQ_LOGIN body");
		byte[] aby = (byte[])abyPlain.Clone();

		pUtil.Encode(aby, aby.Length, 1);
		Assert.Equal(0, aby[0]);                      // bytes before the start offset stay as they are
		Assert.Equal(78372 >> 8 & 0xFF, aby[1]);      // the first byte meets the starting key
		Assert.NotEqual(abyPlain, aby);

		pUtil.Decode(aby, aby.Length, 1);
		Assert.Equal(abyPlain, aby);
	}

	[Fact]
	public void ScoutReportTroopTotalsKeepTheirLongForm()
	{
		DataParser pData = new DataParser(new byte[] {
			1, 2,                                           // army, level
			0x00, 0x5E, 0xD0, 0xB2, 0, 0, 0, 0 });          // int64 3,000,000,000
		Post_Scout_Troop pTroop = new Post_Scout_Troop();

		pTroop.Data_Load_Long(pData);
		Assert.Equal(3000000000L, pTroop.m_lCnt);
	}

	[Fact]
	public void InflateReadsZlibAndRawDeflateAtAnOffset()
	{
		byte[] abyPlain = Encoding.UTF8.GetBytes(new string('z', 500) + "end");
		foreach (bool bZlib in new[] { true, false })
		{
			MemoryStream pOut = new MemoryStream();
			pOut.Write(new byte[] { 9, 9, 9 }, 0, 3);
			using (Stream pZip = bZlib ? new ZLibStream(pOut, CompressionLevel.Optimal, true) : new DeflateStream(pOut, CompressionLevel.Optimal, true))
			{
				pZip.Write(abyPlain, 0, abyPlain.Length);
			}
			byte[] aby = pOut.ToArray();

			Assert.Equal(abyPlain, MZip.Inflate(aby, 3, aby.Length - 3));
		}
	}
}
