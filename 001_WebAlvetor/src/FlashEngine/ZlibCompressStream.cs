/*
 * A write-only stream that compresses bytes through a zlib stream converter and writes the result
 * to an underlying stream. Writes collect input in _buffer (tracked by _start and _available), and
 * FlushBuffer compresses it. Flush forces a synchronising flush. Close finishes the compressed
 * stream, closes the base stream unless asked to leave it open, and deletes the converter. Length,
 * Position, seeking and reading all throw NotSupportedException.
 */
using System;
using System.IO;
using ABCpdfMath = System.Math;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.FlashEngine;
#region ZlibCompressStream class
/*
Purpose: Zlib compressed stream.
*/
internal sealed partial class ZlibCompressStream:Stream {
	#region Public:

	#region Constructors:
public ZlibCompressStream (Stream stream):this (stream, 15){}
public ZlibCompressStream (Stream stream, bool leaveOpen):this (stream) {_leaveOpen = leaveOpen;}
public ZlibCompressStream (Stream stream, int windowBits) {
	//Validate:
	if (stream == null)       throw new ArgumentNullException (am.bkj(1512701942));
	if (!stream.CanWrite)     throw new ArgumentException (am.bkj(1512701901));

	//Create new:
	if ((_converter = NStreamConvert.New (_ZlibFormat, 9 | (windowBits << 16), 2, null)).IsNull) throw PDFException.Create (am.bkj(1512870246));
	_stream = stream;
}
public ZlibCompressStream (Stream stream, int windowBits, bool leaveOpen):this (stream, windowBits) {_leaveOpen = leaveOpen;}
	#endregion

	#region Static methods:
/// <summary>
/// Passes −15 + 2, that is −13, as the window bits, in place of the default 15.
/// </summary>
public static ZlibCompressStream NewSwfDeflateStream (Stream stream) {return new ZlibCompressStream (stream, -15+2);}
public static ZlibCompressStream NewSwfDeflateStream (Stream stream, bool leaveOpen) {return new ZlibCompressStream (stream, -15+2, leaveOpen);}
	#endregion

	#region Properties:
public Stream BaseStream {get {return _stream;}}
	#endregion

	#endregion

	#region Protected:

	#region Properties:

	#region Value properties:
public override long Length {get {throw new NotSupportedException ();}}
public override long Position {get {throw new NotSupportedException ();} set {throw new NotSupportedException ();}}
	#endregion

	#region Boolean properties:
public override bool CanRead {get {return false;}}
public override bool CanWrite {get {return true;}}
public override bool CanSeek {get {return false;}}
	#endregion

	#endregion

	#region Methods:
public override void Close () {
	if (_stream != null) {
		// Finalising compresses any buffered bytes and ends the compressed data before the base
		// stream is closed. Setting _stream to null afterwards makes a second Close skip this
		// step.
		FlushBuffer (0, FlushAction.Finalize);
		if (!_leaveOpen) _stream.Close ();
		_stream = null;
	}
	if (!_converter.IsNull) {
		_converter.Delete ();
		_converter = default (NStreamConvert);
	}
}
public override void SetLength (long value){throw new NotSupportedException ();}
public override long Seek (long offset, SeekOrigin origin){throw new NotSupportedException ();}
public override int Read (byte[] buffer, int offset, int count){throw new NotSupportedException ();}
public override void Flush () {
	FlushBuffer (0, FlushAction.Synchronize);
}
	#endregion

	#endregion

	#region Private:

	#region Constants:
const int _ZlibFormat = 0x7A6C6962; //'zlib'
/// <summary>
/// One buffer holds pending input at its front and receives compressed output right behind it.
/// Write collects input in chunks of _BlockSize.
/// </summary>
const int _BufferSize = 10240;
const int _BlockSize  = 4096;
	#endregion

	#region Fields:
Stream         _stream;
NStreamConvert _converter;
bool           _leaveOpen;
byte[]         _buffer;
int            _start;
int            _available;
	#endregion

	#endregion
}
#endregion
