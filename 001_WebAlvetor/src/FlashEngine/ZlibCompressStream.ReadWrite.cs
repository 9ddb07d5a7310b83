using System;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.FlashEngine;
#region ZlibCompressStream class
/*
Purpose: Zlib compressed stream.
*/
internal sealed partial class ZlibCompressStream:Stream {
	#region Public:
	#region Methods:
public override void Write (byte[] buffer, int offset, int count) {
	//Validate:
	if (buffer == null) throw new ArgumentNullException (am.bkj(1512701871));
	if (offset < 0)     throw new ArgumentOutOfRangeException (am.bkj(1512701882));
	if (count  < 0)     throw new ArgumentOutOfRangeException (am.bkj(1512701873));
	if (offset + count > buffer.Length) throw new ArgumentOutOfRangeException (am.bkj(1512870395));
	// A zero count is accepted and writes nothing.
	if (count <= 0) return;

	int bytes;
	//Append extra buffer bytes if any:
	if (_available > 0) {
		//Ensure room at start of buffer:
		if (_start > 0) {
			//Shift:
			Array.Copy (_buffer, _start, _buffer, 0, _available);
			_start = 0;
		}

		// Pending bytes are topped up to one full block before any compression.
		int space = _BlockSize - _available;
		if (count < space) {
			//Just append to output:
			Array.Copy (buffer, offset, _buffer, _available, count);
			_available += count;
			return;
		}

		//Append some, and empty output buffer:
		Array.Copy (buffer, offset, _buffer, _available, space);
		_available += space;

		//Nothing more follows, so compress until less than a block is left:
		if (count <= space) {
			FlushBuffer (_BlockSize - 1, FlushAction.None);
			return;
		}
		//Compress the appended bytes and continue from the first unconsumed one:
		FlushBuffer (space, FlushAction.None);
		// FlushBuffer may leave some appended bytes unconsumed; stepping back by what remains
		// avoids compressing those bytes twice.
		offset += space - _available;
		count  -= space - _available;
		_available = 0;
		_start = 0;
	}

	if (_buffer == null) _buffer = new byte[_BufferSize];

	// Large inputs are compressed straight from the caller's array, using the whole internal
	// buffer as output space.
	while (count >= _BlockSize) {
		//Convert whole buffer directly into output:
		bytes = 0;
		int bytesIn = _converter.Convert ((int) FlushAction.None,
			buffer, offset, count, _buffer, 0,
			_BufferSize, out bytes);
		//Propagate failure:
		if (bytesIn < 0 || bytesIn > count) throw PDFException.Create (am.bkj(1512870238));
		//Write out buffer:
		if (bytes > 0) _stream.Write (_buffer, 0, bytes);
		//Update insertion pointer:
		offset += bytesIn;
		count  -= bytesIn;
	}

	//Preserve extra buffer bytes:
	GC.KeepAlive (this);
	// Leftovers are always under one block and are kept from buffer start, since _available was
	// zero or fully flushed by this point.
	if (count > 0) {
		//We don't know how many bytes will be in this buffer,
		//so we'll just have to wait until we've filled it out with a Flush or Write
		Array.Copy (buffer, offset, _buffer, 0, count);
		_available = count;
		_start = 0;
	}
}

public override void Write (ReadOnlySpan<byte> buffer) {
	//Validate:
	if (buffer.IsEmpty) return;

	int              bytes;

	//Append extra buffer bytes if any:
	if (_available > 0) {
		//Ensure room at start of buffer:
		if (_start > 0) {
			//Shift:
			Array.Copy (_buffer, _start, _buffer, 0, _available);
			_start = 0;
		}

		// The destination runs to the end of the internal buffer, but at most the space up to one
		// block is ever copied into it.
		Span<byte> dst = new Span<byte>(_buffer, _available, _buffer.Length - _available);
		int space = _BlockSize - _available;
		if (buffer.Length < space) {
			//Just append to output:
			buffer.CopyTo(dst);
			_available += buffer.Length;
			return;
		}

		//Append some, and empty output buffer:
		buffer.Slice(0, space).CopyTo(dst);
		_available += space;

		//Nothing more follows, so compress until less than a block is left:
		if (buffer.Length <= space) {
			FlushBuffer (_BlockSize - 1, FlushAction.None);
			return;
		}
		//Compress the appended bytes and continue from the first unconsumed one:
		FlushBuffer (space, FlushAction.None);
		// Same rewind as the array overload: bytes still buffered after FlushBuffer are not taken
		// from the span again.
		buffer = buffer.Slice(space - _available);
		_available = 0;
		_start = 0;
	}

	if (_buffer == null) _buffer = new byte[_BufferSize];

	while (buffer.Length >= _BlockSize) {
		//Convert whole buffer directly into output:
		int bytesIn = _converter.Convert ((int) FlushAction.None,
			buffer, _buffer, out bytes);
		//Propagate failure:
		if (bytesIn < 0 || bytesIn > buffer.Length) throw PDFException.Create (am.bkj(1512870238));
		//Write out buffer:
		if (bytes > 0) _stream.Write (_buffer, 0, bytes);
		//Update insertion pointer:
		buffer = buffer.Slice(bytesIn);
	}

	//Preserve extra buffer bytes:
	GC.KeepAlive (this);
	if (!buffer.IsEmpty) {
		//We don't know how many bytes will be in this buffer,
		//so we'll just have to wait until we've filled it out with a Flush or Write
		buffer.CopyTo(_buffer);
		_available = buffer.Length;
		_start = 0;
	}
}
/// <summary>
/// Single bytes are only buffered until a block's worth builds up.
/// </summary>
public override void WriteByte (byte value) => Write (MemoryMarshal.CreateReadOnlySpan (ref value, 1));
	#endregion
	#endregion
}
#endregion
