using System;
using System.IO;
using System.IO.Compression;
using ABCpdfMath = System.Math;
using WebAlvetor.ABCpdf14;
namespace WebAlvetor.FlashEngine;
#region ZlibData class
/*
Purpose: Byte array holding compressed zlib data.
*/
internal sealed class ZlibData {
	#region Public:
	#region Constructors:

/*
Purpose: Create new zlib data object.
*/
public ZlibData (byte[] compressedData) {_compressedData = compressedData;}
	#endregion

	#region Properties:

	#region Byte[] properties:
public byte[] CompressedData {get {return _compressedData;} set {_compressedData = value;}}
public byte[] DecompressedData {get {return _decompressedData;} set {_decompressedData = value;}}
	#endregion

	#endregion

	#region Methods:

/*
Purpose: Decompress the zlib data into a buffer of the given length;
the length is updated to the number of bytes read.
*/
public byte[] Decompress (ref int length) {
	//Validate the magic:
	ushort header = BitStream.ToBigEndianUInt16 (_compressedData, 0);
	// The zlib header's two bytes, read big-endian, must be a multiple of 31.
	if (header % 31 != 0) throw new InvalidDataException (am.bkj(1512701836));
	// The method must be deflate (8), and a preset dictionary flag (0x20) is refused.
	if ((header & 0xF20) != 0x8 * 0x100) {
		if ((header & 0xF * 0x100) != 0x8 * 0x100) throw new InvalidDataException (am.bkj(1512701823));
		else if ((header & 0x20) != 0) throw new InvalidDataException (am.bkj(1512701734));
	}

	//Decompress:
	byte[] result = new byte[length];
	DeflateStream stream =
		new PositionDeflateStream (
			new MemoryStream (_compressedData, 2, _compressedData.Length - 2),
			CompressionMode.Decompress);
	try {
		// Read until the buffer is full or the stream ends; length is set to the count actually
		// read.
		int total = 0, read;
		while (total < length && (read = stream.Read (result, total, length - total)) > 0) total += read;
		length = total;
	} finally {
		stream.Dispose ();
	}
	return result;
}
	#endregion
	#endregion

	#region Private:
	#region Fields:

	#region Byte[] fields:
byte[] _compressedData;
byte[] _decompressedData;
	#endregion
	#endregion
	#endregion
}
#endregion
