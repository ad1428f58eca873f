/*
 * Reads and writes binary fields through a cursor, m_nOffset, over one byte array. Every read or
 * write advances the cursor by the bytes it used, so calls must follow the packet's field order
 * exactly. Multi-byte values are little-endian unless the method name ends in _Big. Strings are
 * UTF-8, with a length prefix of 1, 2 or 4 bytes depending on the method. Nothing checks bounds,
 * so indexing past the array end throws IndexOutOfRangeException.
 */
using System;
using System.Text;
using System.Net.Sockets;

public class DataParser : MgrClass
{
	private byte[]				m_byData;
	public int					m_nOffset;
	/// <summary>
	/// Number of valid bytes, set by DataInit(byte[]) and used by Get_RemainDataSize.
	/// </summary>
	public int					m_nDataSize;

    /// <summary>
    /// Wraps the given array as the buffer and starts at offset 0.
    /// </summary>
    public					    DataParser(byte[] byData) 
		{ m_byData = byData; m_nOffset = 0;	}

	public int					Get_RemainDataSize()
	{
		return m_nDataSize - m_nOffset;
	}

	//---------------------------------------------------------------------------------------
	public void					DataInit() 
		{ m_nOffset = 0; Array.Clear(m_byData, 0, m_byData.Length); }

	/// <summary>
	/// Zeroes the whole buffer, rewinds, then copies the value in at offset 0. Array.Copy throws if
	/// the value is longer than the buffer.
	/// </summary>
	public void					DataInit(byte[] abyValue) 
	{
		DataInit();
		m_nDataSize = abyValue.Length;
		Array.Copy(abyValue, 0, m_byData, m_nOffset, m_nDataSize);
	}
	//---------------------------------------------------------------------------------------
    // Read
    // 1byte, 2byte, 4byte, 8byte
    // l ittle endian
	// boolean
	public bool				ReadBoolean()		{ bool pData = (m_byData[m_nOffset] != 0);						m_nOffset += 1;	return pData; }
	
	// signed
	public sbyte			ReadInt8()			{ sbyte shData = (sbyte)(m_byData[m_nOffset+0]);		  		m_nOffset += 1;	return shData;}
	/// <summary>
	/// Low byte comes first: bytes 0x34,0x12 give 0x1234 = 4660. The short cast makes 0xFF,0xFF
	/// read as -1.
	/// </summary>
	public short			ReadInt16()			{ short shData = (short)(  (m_byData[m_nOffset+1] & 0xFF) << 8 |
                                                                m_byData[m_nOffset+0] & 0xFF);	m_nOffset += 2;	return shData; }
	/// <summary>
	/// Bytes 01 00 00 00 read as 1.
	/// </summary>
	public int				ReadInt32()			{ int nData = (m_byData[m_nOffset+3] & 0xFF) << 24 |
												 (m_byData[m_nOffset+2] & 0xFF) << 16 |
												 (m_byData[m_nOffset+1] & 0xFF) << 8 |
												 m_byData[m_nOffset+0] & 0xFF;									m_nOffset += 4;	return nData; }
    /// <summary>
    /// Big-endian variant: bytes 00 00 00 01 read as 1.
    /// </summary>
    public int				ReadInt32_Big()			{ int nData = (m_byData[m_nOffset + 0] & 0xFF) << 24 |
                                                 (m_byData[m_nOffset + 1] & 0xFF) << 16 |
                                                 (m_byData[m_nOffset + 2] & 0xFF) << 8 |
                                                 m_byData[m_nOffset + 3] & 0xFF;								m_nOffset += 4;	return nData; }
	/// <summary>
	/// Each byte is widened to long before shifting, because C# masks an int shift count to 5 bits,
	/// so shifting an int by 56 would shift by 24.
	/// </summary>
	public long				ReadInt64()			{ long lData = ((long)(m_byData[m_nOffset+7] & 0xFF)) << 56 |
												 ((long)(m_byData[m_nOffset+6] & 0xFF)) << 48 |
												 ((long)(m_byData[m_nOffset+5] & 0xFF)) << 40 |
												 ((long)(m_byData[m_nOffset+4] & 0xFF)) << 32 |
												 ((long)(m_byData[m_nOffset+3] & 0xFF)) << 24 |
												 ((long)(m_byData[m_nOffset+2] & 0xFF)) << 16 |
												 ((long)(m_byData[m_nOffset+1] & 0xFF)) << 8 |
												 (long)(m_byData[m_nOffset+0] & 0xFF);							m_nOffset += 8;	return lData; }
	
	// UnSigned
    public byte				ReadUInt8()			{ byte byData = m_byData[m_nOffset + 0];              m_nOffset += 1; return byData; }
	public ushort			ReadUInt16()		{ ushort shData = (ushort)(  (m_byData[m_nOffset+1] & 0xFF) << 8 |
                                                                 m_byData[m_nOffset+0] & 0xFF);	m_nOffset += 2;	return shData; }
	public uint				ReadUInt32()		{ uint nData = (uint)(  (m_byData[m_nOffset+3] & 0xFF) << 24 |
                                                           (m_byData[m_nOffset+2] & 0xFF) << 16 |
                                                           (m_byData[m_nOffset+1] & 0xFF) << 8 |
												           m_byData[m_nOffset+0] & 0xFF );						m_nOffset += 4;	return nData; }
	public ulong			ReadUInt64()		{ ulong lData = ((ulong)(m_byData[m_nOffset+7] & 0xFF)) << 56 |
															 ((ulong)(m_byData[m_nOffset+6] & 0xFF)) << 48 |
															 ((ulong)(m_byData[m_nOffset+5] & 0xFF)) << 40 |
															 ((ulong)(m_byData[m_nOffset+4] & 0xFF)) << 32 |
															 ((ulong)(m_byData[m_nOffset+3] & 0xFF)) << 24 |
															 ((ulong)(m_byData[m_nOffset+2] & 0xFF)) << 16 |
															 ((ulong)(m_byData[m_nOffset+1] & 0xFF)) << 8  |
															 ((ulong)(m_byData[m_nOffset+0] & 0xFF))	   ;	m_nOffset += 8;	return lData; }
	
	// string
	public string			ReadString(int nLen) 
	{
		// A negative length returns an empty string without moving the cursor. Otherwise the full
		// nLen bytes are consumed, and NUL characters are stripped so zero-padded fields come back
		// trimmed.
		if (nLen < 0)		return string.Empty;
		string pData		= Encoding.UTF8.GetString(m_byData, m_nOffset, nLen).Replace("\0", string.Empty);;
		m_nOffset += nLen;	return pData;
	}
	
	/// <summary>
	/// Skips an int32-length-prefixed string without decoding it.
	/// </summary>
	public void				ReadSkipInfoString()
	{
		int nLen = ReadInt32();
		m_nOffset += nLen;
	}

	public string			ReadNameString()
	{
		// The length prefix is read as a signed byte; ReadString returns empty for negative
		// values.
		return ReadString(ReadInt8());
	}
    public string			ReadInfoString() 
	{
		return ReadString(ReadInt32());
	}
    /// <summary>
    /// Turns literal backslash-n (and its spaced or capital forms) and '$' into newlines, and drops
    /// a space next to a newline. It also turns backslash-t into a tab, removes double quotes, and
    /// turns '&amp;' into ','. Example: a\nb&amp;c comes back as a, newline, b,c.
    /// </summary>
    public string           ReadInfoString_Check_Enter()
    {
        //빈줄 강제로 없애줌...
        string strTemp1     = ReadInfoString().Replace("\\n", "\n").Replace("\\ n", "\n").Replace("\\ N", "\n").Replace("\\N", "\n").Replace("$", "\n").Replace(" \n", "\n").Replace("\n ", "\n");
        string strTemp      = strTemp1.Replace("\\t", "\t");
        return strTemp.Replace("\"", string.Empty).Replace("&", ",");
    }
    public byte[]			ReadBytes(int nLen) 
	{
        // Returns a new array, so later writes to the buffer do not change it.
        byte[] abyBuf       = new byte[nLen];
		Array.Copy(m_byData, m_nOffset, abyBuf, 0, nLen);
		m_nOffset += nLen;	
        return abyBuf;
	}
	//---------------------------------------------------------------------------------------
	// Write
	// boolean
	public void		WriteBoolean(bool bValue) { m_byData[m_nOffset + 0] = (bValue) ? (byte)1 : (byte)0; m_nOffset += 1; }

	// signed
	public void WriteInt8(sbyte byValue) { m_byData[m_nOffset + 0] = (byte)(byValue); m_nOffset += 1; }
	/// <summary>
	/// Low byte at the lower offset, matching ReadInt16.
	/// </summary>
	public void WriteInt16(short shValue)
	{
		m_byData[m_nOffset + 1] = (byte)((shValue >> 8) & 0xFF);
		m_byData[m_nOffset + 0] = (byte)((shValue) & 0xFF);
		m_nOffset += 2;
	}
	public void WriteInt32(int nValue)
	{
		m_byData[m_nOffset + 3] = (byte)((nValue >> 24) & 0xFF);
		m_byData[m_nOffset + 2] = (byte)((nValue >> 16) & 0xFF);
		m_byData[m_nOffset + 1] = (byte)((nValue >> 8) & 0xFF);
		m_byData[m_nOffset + 0] = (byte)((nValue) & 0xFF);
		m_nOffset += 4;
	}
	public void WriteInt64(long lValue)
	{
		m_byData[m_nOffset + 7] = (byte)((lValue >> 56) & 0xFF);
		m_byData[m_nOffset + 6] = (byte)((lValue >> 48) & 0xFF);
		m_byData[m_nOffset + 5] = (byte)((lValue >> 40) & 0xFF);
		m_byData[m_nOffset + 4] = (byte)((lValue >> 32) & 0xFF);
		m_byData[m_nOffset + 3] = (byte)((lValue >> 24) & 0xFF);
		m_byData[m_nOffset + 2] = (byte)((lValue >> 16) & 0xFF);
		m_byData[m_nOffset + 1] = (byte)((lValue >> 8) & 0xFF);
		m_byData[m_nOffset + 0] = (byte)(lValue & 0xFF);
		m_nOffset += 8;
	}

	// UnSigned
	public void WriteUInt8(byte ubyValue) { m_byData[m_nOffset + 0] = ubyValue; m_nOffset += 1; }
	public void WriteUInt16(ushort ushValue)
	{
		// BitConverter.GetBytes follows machine endianness (BitConverter.IsLittleEndian), while
		// the signed writers above always use little-endian order.
		byte[] abyInt       = System.BitConverter.GetBytes(ushValue);
		WriteBytes(abyInt);
	}
	public void WriteUInt32(uint unValue)
	{
		byte[] abyInt       = System.BitConverter.GetBytes(unValue);
		WriteBytes(abyInt);
	}
	public void WriteUInt64(ulong ulValue)
	{
		byte[] abyInt       = System.BitConverter.GetBytes(ulValue);
		WriteBytes(abyInt);
	}
    public void WriteInt16_Big(short shValue)
    {
        m_byData[m_nOffset + 0]     = (byte)((shValue >> 8) & 0xFF);
        m_byData[m_nOffset + 1]     = (byte)((shValue) & 0xFF);
        m_nOffset                   += 2;
    }
    public void WriteInt32_Big(int nValue)
    {
        m_byData[m_nOffset + 0]     = (byte)((nValue >> 24) & 0xFF);
        m_byData[m_nOffset + 1]     = (byte)((nValue >> 16) & 0xFF);
        m_byData[m_nOffset + 2]     = (byte)((nValue >> 8) & 0xFF);
        m_byData[m_nOffset + 3]     = (byte)((nValue) & 0xFF);
        m_nOffset                   += 4;
    }
    public void WriteInt64_Big(long lValue)
    {
        m_byData[m_nOffset+0]       = (byte)((lValue >> 56) & 0xFF);
        m_byData[m_nOffset+1]       = (byte)((lValue >> 48) & 0xFF);
        m_byData[m_nOffset+2]       = (byte)((lValue >> 40) & 0xFF);
        m_byData[m_nOffset+3]       = (byte)((lValue >> 32) & 0xFF);
        m_byData[m_nOffset+4]       = (byte)((lValue >> 24) & 0xFF);
        m_byData[m_nOffset+5]       = (byte)((lValue >> 16) & 0xFF);
        m_byData[m_nOffset+6]       = (byte)((lValue >>  8) & 0xFF);
        m_byData[m_nOffset+7]       = (byte)(( lValue )     & 0xFF);
        m_nOffset                   += 8;
    }

	// string
	public void	    WriteNameString(string data)
	{
        // A one-byte length prefix, then the bytes; the prefix cast to byte wraps for lengths
        // above 255. Pairs with ReadNameString.
        byte[] bStr         = m_pUtil.GetBytes(data);
        m_byData[m_nOffset] = (byte)(bStr.Length);  // 글자 수
		m_nOffset++;
        WriteBytes(bStr);
	}

    /// <summary>
    /// A two-byte little-endian length prefix, then the bytes; null is written as an empty string.
    /// </summary>
    public void WriteStringLengShort(string data)
    {
        if (data == null)
            data = string.Empty;

        byte[] bStr         = m_pUtil.GetBytes(data);
        WriteInt16((short)(bStr.Length));
        WriteBytes(bStr);
    }
    /// <summary>
    /// A four-byte length prefix, then the bytes; pairs with ReadInfoString.
    /// </summary>
    public void WriteInfoString(string data)
    {
        if (data == null)
            data = string.Empty;

        byte[] bStr         = m_pUtil.GetBytes(data);
        WriteInt32(bStr.Length);
        WriteBytes(bStr);
    }
    /// <summary>
    /// Fixed-width field: copies the string's bytes, then advances by nLength whatever the byte
    /// count. Bytes it does not write keep their previous contents, which are zero after DataInit.
    /// </summary>
    public void WriteString(string data, int nLength)
    {
        if (data == null)
            data            = string.Empty;

        byte[] bStr         = m_pUtil.GetBytes(data);
        Array.Copy(bStr, 0, m_byData, m_nOffset, bStr.Length);
        m_nOffset += nLength;
    }
    public void WriteBytes(byte[] abyValue)
    {
        Array.Copy(abyValue, 0, m_byData, m_nOffset, abyValue.Length);
        m_nOffset += abyValue.Length;
    }
}
