using System;
using System.IO.Compression;
using ABCpdfMath = System.Math;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.FlashEngine;
#region ZlibCompressStream class
/*
Purpose: Zlib compressed stream.
*/
internal sealed partial class ZlibCompressStream {
	#region Private:

	#region Types:
enum FlushAction {
	/// <summary>
	/// The values match the flush codes passed to the converter.
	/// </summary>
	None        = 0,
	Finalize    = 1,
	Synchronize = 2,
}
	#endregion

	#region Methods:

/*
Purpose: Compress buffered bytes until no more than the specified number
of bytes remain, flushing or finalizing the output as requested.
*/
void FlushBuffer (int MinAvailable, FlushAction Action) {
	//Nothing to do when few enough bytes are buffered and no flush is requested:
	if (_available <= MinAvailable && Action == FlushAction.None) return;

	//Make sure that buffer exists:
	if (_buffer == null) _buffer = new byte[_BufferSize];

	//Norm flush flags:
	int flushInt = 0;
	switch (Action) {
	case FlushAction.Finalize:    flushInt = 1; break;
	case FlushAction.Synchronize: flushInt = 2; break;
	}

	for (;;) {
		//Restart at beginning of buffer when it is empty:
		if (_available <= 0) _start = 0;

		//Compress data:
		int status, bytes;
		int position = _start + _available;
		// Output is written into the buffer just past the pending input, so input and output share
		// one array.
		bytes = _converter.Convert (flushInt,
			_buffer, _start, _available,
			_buffer, position, _BufferSize - position,
			out status);
		//Propagate failure:
		if (bytes > _available || (bytes < 0 && bytes != ~_available)) throw PDFException.Create (am.bkj(1512870238));

		//Write out compressed data:
		if (status > 0) _stream.Write (_buffer, position, status);

		//Update consumption and available buffers:
		int shift = (bytes >= 0 ? bytes : ~bytes);
		_start += shift;
		_available -= shift;

		//Reeval the loop:
		if (_available <= MinAvailable) {
			//Continue flushing when output buffer is almost full,
			//because there may be more available...
			if (Action == FlushAction.Synchronize && status >= _BufferSize - (_start + _available)) continue;
			//Continue finalizing until end of stream is encountered:
			if (Action != FlushAction.Finalize || bytes < 0) break;
		}
	}

	//Keep us alive:
	GC.KeepAlive (this);
}
	#endregion
	#endregion
}
#endregion
