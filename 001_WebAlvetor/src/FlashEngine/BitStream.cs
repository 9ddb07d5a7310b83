using System;
using System.IO;

#nullable enable
namespace WebAlvetor.FlashEngine;

/// <summary>
/// Read only, very basic (ie not bit-by-bit) bitstream for use in the SWF engine.
/// </summary>
internal struct BitStream
{
#pragma warning disable IDE1006 // Naming Styles
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Stream? m_baseStream;
#pragma warning restore IDE1006 // Naming Styles
	#region Constructors


	/// <summary>
	/// Creates a BitStream from an existing stream. The data will be read straight from the stream
	/// </summary>
	/// <param name="stream">Stream to wrap in a BitStream</param>
	public BitStream(Stream? stream)
	{
		m_baseStream = stream;
	}

	#endregion

	#region Static methods to convert from bytes


	public static ushort ToBigEndianUInt16(byte[] buffer, int offset) => (ushort)((buffer[offset] << 8) | buffer[offset + 1]);

	public static Int16 ToInt16(byte[] buffer, int offset) => (Int16)((buffer[offset]) | (buffer[offset + 1] << 8));

	public static UInt16 ToUInt16(byte[] buffer, int offset) => (UInt16)((uint)(buffer[offset]) | (uint)(buffer[offset + 1] << 8));

	public static Int32 ToInt32(byte[] buffer, int offset) => (int)((buffer[offset]) | (buffer[offset + 1] << 8) | (buffer[offset + 2] << 16) | (buffer[offset + 3] << 24));

	public static UInt32 ToUInt32(byte[] buffer, int offset) => (UInt32)(buffer[offset] | ((uint)buffer[offset + 1] << 8) | ((uint)buffer[offset + 2] << 16) | ((uint)buffer[offset + 3] << 24));

	public static Single ToSingle(byte[] buffer, int offset)
	{
		// The data is little-endian, so the bytes are used directly on little-endian hosts and
		// reversed on others.
		if (BitConverter.IsLittleEndian)
			return BitConverter.ToSingle(buffer, offset);
		// Only and exactly 4 bytes if it's a float
		var temp = new byte[4];
		for (var i = 0; i < 4; ++i)
			temp[i] = buffer[offset + 3 - i];
		return BitConverter.ToSingle(temp, 0);
	}

	/// <summary>
	/// Word order is swapped as well as byte order: the two 4-byte halves exchange places, so the
	/// source stores the high 32 bits second.
	/// </summary>
	public static Double ToDouble(byte[] buffer, int offset)
	{
		var temp = new byte[8];
		if (BitConverter.IsLittleEndian)
		{
			for (var i = 0; i < 4; ++i)
			{
				temp[i] = buffer[offset + i + 4]; // Start a bit further in to get little endian
				temp[i + 4] = buffer[offset + i];
			}
		}
		else
		{
			for (var i = 0; i < 4; ++i)
			{
				temp[i] = buffer[offset + 3 - i];
				temp[i + 4] = buffer[offset + 7 - i];
			}
		}
		return BitConverter.ToDouble(temp, 0);
	}

	#endregion

	#region Static methods to convert from bits



	public static bool BitToBool(byte b)
	{
		return (b & 128) != 0;
	}

	public static bool BitToBool(byte b, int bitOffset)
	{
		// The shift binds tighter than &, so this masks bit bitOffset counted from the MSB (0 =
		// 128).
		return (b & 128 >> bitOffset) != 0;
	}

	public static bool BitToBool(byte[] buffer, int bitOffset)
	{
		return ((buffer[bitOffset / 8] >> 7 - (bitOffset % 8)) & 1) != 0;
	}

	public static byte BitsToByte(byte b, int bitCount)
	{
		return (byte)(b >> 8 - bitCount);
	}

	public static byte BitsToByte(byte b, int bitOffset, int bitCount)
	{
		// Shifting left drops the leading bitOffset bits, and the mask keeps the int result to one
		// byte before the top bitCount bits are taken.
		return (byte)((b << bitOffset & (byte)0xFF) >> 8 - bitCount);
	}

	public static Int32 BitsToInt32(byte[] buffer, int bitOffset, int bitCount)
	{
		if (bitCount <= 0)
			return 0;
		var result = innerToUint32(buffer, bitOffset, bitCount);
		// Sign-extends a two's-complement field: if the top bit of the field is set, OR-ing in its
		// negation fills all higher bits. Example: 3 bits 0b110 gives 6 | -4 = -2.
		return (int)result | -((int)result & (1 << (bitCount - 1)));
	}

	public static UInt32 BitsToUInt32(byte[] buffer, int bitOffset, int bitCount)
	{
		if (bitCount <= 0)
			return 0;
		return innerToUint32(buffer, bitOffset, bitCount);
	}

	/// <summary>
	/// Reads bitCount bits MSB-first starting at bitOffset and returns them right-aligned. Example:
	/// bitOffset 5, bitCount 6 takes the low 3 bits of byte 0 and the top 3 bits of byte 1.
	/// </summary>
	private static UInt32 innerToUint32(byte[] buffer, int bitOffset, int bitCount)
	{
		var byteIndex = bitOffset / 8;
		var bitShift = bitOffset % 8;
		// The first byte is masked so that bits before bitOffset are dropped.
		var result = (uint)(buffer[byteIndex] & (0xFF >> bitShift));
		var totalBits = bitCount + bitShift;
		if (totalBits <= 8)
			return result >> 8 - totalBits;
		var wholeBytes = totalBits / 8;
		// k starts at 1 because the first byte is already in result.
		for (var k = 1; k < wholeBytes; k++)
			result = (result << 8) | buffer[byteIndex + k];
		var remainingBits = totalBits % 8;
		if (remainingBits <= 0)
			return result;
		// The trailing partial byte contributes only its top remainingBits bits.
		return (result << remainingBits) | ((uint)buffer[byteIndex + wholeBytes] >> 8 - remainingBits);
	}



	#endregion

	/// <summary>
	/// Gets or sets the stream this BitStream is based on
	/// </summary>
	public Stream? BaseStream
	{
		get { return m_baseStream; }
		set { m_baseStream = value; }
	}

	/// <summary>
	/// temp is passed by ref because it may be replaced with a larger buffer that the caller keeps
	/// for reuse. A seekable stream always returns true.
	/// </summary>
	public bool Skip(ref byte[] temp, UInt32 byteCount)
	{
		if (m_baseStream!.CanSeek)
		{
			m_baseStream.Seek(byteCount, SeekOrigin.Current);
			return true;
		}
		if (temp.Length >= byteCount)
			return m_baseStream.Read(temp, 0, (int)byteCount) == byteCount;
		// The buffer is going to be used again so use one of 3 capacities, 2K, 4K or 8K.
		// 8K is the fixed capacity above 8K.
		if (byteCount <= 8_192)
		{
			temp = new byte[byteCount <= 2048 ? 2048 : byteCount <= 4096 ? 4096 : 8192];
			return m_baseStream.Read(temp, 0, (int)byteCount) == byteCount;
		}
		else
		{
			if (temp.Length < 8192)
				temp = new byte[8192];
			do
			{
				// Large skips are read in 8192-byte chunks. A short read ends the skip with false.
				if (m_baseStream.Read(temp, 0, 8192) != 8192)
				{
					return false;
				}
				byteCount -= 8192;
			}
			while (byteCount > 8192);

			return m_baseStream.Read(temp, 0, (int)byteCount) == byteCount;
		}
	}

	public int Read(byte[] buffer, int offset, int count) => m_baseStream!.Read(buffer, offset, count);

	#region Reading big endian data

	public bool ReadBigEndianUInt16(byte[] temp, ref UInt16 outV)
	{
		if (m_baseStream!.Read(temp, 0, 2) != 2)
			return false;
		outV = ToBigEndianUInt16(temp, 0);
		return true;
	}

	#endregion

	#region Read methods

	public bool ReadByte(byte[] temp, ref Byte outV)
	{
		if (1 != m_baseStream!.Read(temp, 0, 1))
			return false;
		outV = temp[0];
		return true;
	}

	public bool ReadInt16(byte[] temp, ref Int16 outV)
	{
		if (m_baseStream!.Read(temp, 0, 2) != 2)
			return false;
		outV = ToInt16(temp, 0);
		return true;
	}

	public bool ReadUInt16(byte[] temp, ref UInt16 outV)
	{
		if (m_baseStream!.Read(temp, 0, 2) != 2)
			return false;
		outV = ToUInt16(temp, 0);
		return true;
	}

	public bool ReadInt32(byte[] temp, ref Int32 outV)
	{
		if (m_baseStream!.Read(temp, 0, 4) != 4)
			return false;
		outV = ToInt32(temp, 0);
		return true;
	}

	public bool ReadUInt32(byte[] temp, ref UInt32 outV)
	{
		if (m_baseStream!.Read(temp, 0, 4) != 4)
			return false;
		outV = ToUInt32(temp, 0);
		return true;
	}

	public bool ReadSingle(byte[] temp, ref float outV)
	{
		if (m_baseStream!.Read(temp, 0, 4) != 4)
			return false;
		outV = ToSingle(temp, 0);
		return true;
	}

	public bool ReadDouble(byte[] temp, ref Double outV)
	{
		if (m_baseStream!.Read(temp, 0, 8) != 8)
			return false;
		outV = ToDouble(temp, 0);
		return true;
	}

	/// <summary>
	/// readCount holds the bytes of buffer already filled. Only the extra bytes needed to cover
	/// bitReadCount bits are read, appended after them.
	/// </summary>
	public bool ReadBits(byte[] buffer, ref int readCount, int bitReadCount)
	{
		var totalBytes = (bitReadCount + 7) / 8;
		var bytes = totalBytes - readCount;
		// Returns true without reading when the buffer already holds enough bytes.
		if (bytes <= 0)
			return true;
		if (m_baseStream!.Read(buffer, readCount, bytes) != bytes)
			return false;
		readCount += bytes;
		return true;
	}

	#endregion
}
