/*
 * Stores a string either as plain text or, once it holds at least 32768 characters, as UTF-8 bytes
 * passed through the native converter from NewCompressor; the converter from NewDecompressor
 * rebuilds the text on demand. Compress and the nested Writer push encoded bytes through
 * ConvertBytes, while GetText, Decompress and the nested DecompressStream read them back. After
 * Compress, the string is held only through a WeakReference, so it can be reused until the garbage
 * collector reclaims it. Writer assembles text from UTF-16 chunks and moves to byte storage at its
 * length threshold. A _failed flag makes later conversions give up.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	[DebuggerDisplay("{DebugDisplay}")]
	sealed class CompressibleString
	{
		string _text;
		/// <summary>
		/// Character count, kept while the text is stored as bytes, so Length still works and a
		/// weakly held string can be checked for completeness.
		/// </summary>
		long _length;
		WeakReference _weakText;
		/// <summary>
		/// Only the first _bytesLength entries are valid, since the array can be a MemoryStream
		/// buffer with spare room at its end.
		/// </summary>
		byte[] _bytes;
		int _bytesLength;
		/// <summary>
		/// Once any conversion error sets this, Compress, Decompress and DecompressText return at
		/// once without trying again.
		/// </summary>
		bool _failed;

		public CompressibleString(string s)
		{
			_text = s;
			if (s != null) { _length = s.Length; }
		}

		/// <summary>
		/// Used by Writer to wrap bytes it has already converted; _text stays null, so reads go
		/// through the byte form.
		/// </summary>
		private CompressibleString(long length, byte[] bytes, int bytesLength)
		{
			_length = length;
			_bytes = bytes;
			_bytesLength = bytesLength;
		}

		public bool IsCompressed
		{
			get { return _bytes != null; }
		}
		public long Length
		{
			get { return _length; }
		}
		/// <summary>
		/// GetText stops once at least 32768 characters are decoded, and that truncated text is
		/// cached in _weakText; the length check against _length keeps it from being taken as the
		/// full text later.
		/// </summary>
		public string DebugDisplay
		{
			get { return this.GetText(32768); }
		}
		public override string ToString()
		{
			return this.GetText(int.MaxValue);
		}
		public bool Compress()
		{
			// Returns false without change when the string is already compressed, has no text, is
			// under 32768 characters, or failed earlier.
			if (_bytes != null || _text == null || _text.Length < 32768 || _failed) { return false; }
			NStreamConvert stream = default(NStreamConvert);
			MemoryStream memory = null;
			try
			{
				stream = NewCompressor();
				if (stream.IsNull) { _failed = true; return false; }
				Encoder encoder = Encoding.UTF8.GetEncoder();
				// This is only an initial capacity guess of a fifth of the character count, at
				// least 8192; for 100000 characters that is 20000 bytes.
				memory = new MemoryStream(Math.Max(_text.Length / 5, 8192));
				char[] text = new char[8192];
				byte[] bytes = null;
				int i = 0;
				while (i < _text.Length)
				{
					// The text is fed in 8192-character chunks, and only the last one flushes the
					// encoder and converter; 20000 characters go as 8192, 8192 and 3616, the last
					// with flush set.
					bool flush = text.Length >= _text.Length - i;
					int len = flush ? _text.Length - i : text.Length;
					_text.CopyTo(i, text, 0, len);
					int bytesLen = encoder.GetByteCount(text, 0, len, flush);
					// The array keeps 8192 spare bytes past the encoded input because ConvertBytes
					// writes the converter's output into the same array, right after the input.
					if (bytes == null) { bytes = new byte[Math.Max(8192, bytesLen) + 8192]; }
					else if (bytes.Length < bytesLen + 8192) { bytes = new byte[bytesLen + 8192]; }
					bytesLen = encoder.GetBytes(text, 0, len, bytes, 0, flush);
					// A chunk that encodes to no bytes is skipped unless it is the last, which
					// must still reach the converter so it can finish.
					if ((bytesLen > 0 || flush) && !CompressibleString.ConvertBytes(stream, memory, encoder, bytes, 0, bytesLen, flush))
					{
						_failed = true;
						return false;
					}
					i += len;
				}
				// GetBuffer returns the stream's whole array, which may be larger than its data,
				// so the valid length is kept separately and TrimBytes may shrink the array.
				_bytes = memory.GetBuffer();
				_bytesLength = (int)memory.Length;
				this.TrimBytes();
			}
			catch
			{
				_failed = true;
				throw;
			}
			finally
			{
				if (memory != null) { memory.Dispose(); }
				if (!stream.IsNull) { stream.Delete(); }
			}
			// The text stays reachable through a weak reference, so GetText and Decompress can
			// reuse it instead of converting back while it is still alive.
			if (_weakText == null) { _weakText = new WeakReference(_text); }
			else { _weakText.Target = _text; }
			_text = null;
			return true;
		}
		/// <summary>
		/// Copies the bytes into an exact-size array when the buffer is at least 64 bytes and more
		/// than an eighth larger than the data. With 1000 valid bytes, a 1200-byte buffer is
		/// trimmed (1200 &gt; 1125), but a 1100-byte one is kept.
		/// </summary>
		private void TrimBytes()
		{
			// TIP: truncate byte array if it's less than maybe 85% full to prevent wastage after memory stream
			if (_bytes.Length >= 64 && _bytes.Length > _bytesLength + _bytesLength / 8)
			{
				byte[] bytes = new byte[_bytesLength];
				Array.Copy(_bytes, bytes, _bytesLength);
				_bytes = bytes;
			}
		}
		/// <summary>
		/// Every caller checks IsNull, since creation can fail, and releases the converter with
		/// Delete once done.
		/// </summary>
		private static NStreamConvert NewCompressor()
		{
			return NStreamConvert.New(2053925218, -983039, 2, null);
		}
		private static NStreamConvert NewDecompressor()
		{
			return NStreamConvert.New(2053925218, -983040, 3, null);
		}
		/// <summary>
		/// Input is bytes[index, index + len), and output goes into the same array after it, up to
		/// its end, before being written to memory. index + len stays fixed across iterations, so
		/// the output window never moves.
		/// </summary>
		private static bool ConvertBytes(NStreamConvert stream, Stream memory, Encoder encoder, byte[] bytes, int index, int len, bool flush)
		{
			int result;
			// For len 5000, a result of 3000 leaves 2000 to go, and ~2000 then consumes the rest.
			// When flushing, the loop keeps calling with nothing left until a negative result such
			// as ~0 says the converter is done.
			do
			{
				int used;
				int textLen = index + len;
				result = stream.Convert(flush ? 1 : 0, bytes, index, len, bytes, textLen, bytes.Length - textLen, out used);
				// A non-negative result is the count consumed with more to come, and a negative
				// one must be the complement of all remaining input; anything else is a failure.
				if (result > len || result < 0 && result != ~len) { return false; }
				if (used > 0) { memory.Write(bytes, textLen, used); }
				int added = (result >= 0 ? result : ~result);
				index += added;
				len -= added;
			}
			while (len > 0 || flush && result >= 0);
			return true;
		}

		/// <summary>
		/// Returns true only when it actually ran the converter. If a full-length weak string is
		/// still alive, it is restored instead, and the bytes are dropped but false is returned.
		/// </summary>
		public bool Decompress()
		{
			if (_bytes == null || _failed) { return false; }
			if (_text == null && _weakText != null)
			{
				_text = _weakText.Target as string;
				if (_text != null && _text.Length < _length) { _text = null; }
				_weakText = null;
			}
			if (_text != null) { _bytes = null; _bytesLength = 0; return false; }
			_text = this.DecompressText(int.MaxValue);
			// On a failed conversion the bytes are kept and the text stays null.
			if (_text == null) { return false; }
			_bytes = null; _bytesLength = 0;
			return true;
		}
		/// <summary>
		/// Returns null when built from a null string; the byte form is read through a
		/// DecompressStream without changing this object's state.
		/// </summary>
		public TextReader NewTextReader()
		{
			// NOTE: decompression is possible below, if _bytes is not null, but it's not necessary at the moment
			if (_text != null) { return new StringReader(_text); }
			else if (_bytes != null) { return new StreamReader(new DecompressStream(_bytes, _bytesLength)); }
			return null;
		}
		private string GetText(int maxLength)
		{
			// Tries the live text first, then a full-length weak copy, and only then converts the
			// bytes; null means no form of the text is available.
			if (_text != null) { return _text; }
			string text = _weakText != null ? _weakText.Target as string : null;
			if (text != null && text.Length >= _length) { return text; }
			if (_bytes != null)
			{
				text = this.DecompressText(maxLength);
				if (text != null)
				{
					if (_weakText == null) { _weakText = new WeakReference(text); }
					else { _weakText.Target = text; }
				}
			}
			return text;
		}
		/// <summary>
		/// Feeds the bytes through the converter into an 8192-byte buffer and decodes each piece
		/// with a UTF-8 decoder, whose state carries characters split across pieces.
		/// </summary>
		private string DecompressText(int maxLength)
		{
			if (_failed) { return null; }
			NStreamConvert stream = default(NStreamConvert);
			try
			{
				stream = NewDecompressor();
				if (stream.IsNull) { _failed = true; return null; }
				Decoder decoder = Encoding.UTF8.GetDecoder();
				StringBuilder builder = new StringBuilder();
				byte[] bytes = new byte[8192];
				char[] text = null;
				int index = 0;
				int left = _bytesLength;
				int result;
				// The loop ends once the input is used up and the converter reports it is done
				// with a negative result.
				do
				{
					int used;
					result = stream.Convert(0, _bytes, index, left, bytes, 0, bytes.Length, out used);
					if (result > left || result < 0 && result != ~left) { _failed = true; return null; }
					int eaten = result >= 0 ? result : ~result;
					index += eaten;
					left -= eaten;
					if (used > 0)
					{
						int textLen = decoder.GetCharCount(bytes, 0, used);
						if (text == null) { text = new char[Math.Max(8192, used)]; }
						else if (text.Length < textLen) { text = new char[textLen]; }
						// The decoder is flushed only on the final piece, when all input is used
						// and the converter has returned a negative result.
						textLen = decoder.GetChars(bytes, 0, used, text, 0, left <= 0 && result < 0);
						builder.Append(text, 0, textLen);
						// The check runs after a whole piece is appended, so a limited read may
						// return somewhat more than maxLength characters.
						if (maxLength != int.MaxValue && builder.Length >= maxLength) { break; }
					}
				}
				while (left > 0 || result >= 0);
				return builder.ToString();
			}
			catch
			{
				_failed = true;
				throw;
			}
			finally
			{
				if (!stream.IsNull) { stream.Delete(); }
			}
		}
		/// <summary>
		/// A forward-only read stream that runs the converter lazily on each Read. Output beyond
		/// what a caller asked for is kept in _buffer, from _bufferIndex for _bufferCount bytes,
		/// for the next Read.
		/// </summary>
		private sealed class DecompressStream : Stream
		{
#pragma warning disable IDE0044 // Add readonly modifier
#pragma warning disable IDE1006 // Naming Styles
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			byte[] _source;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _sourceIndex;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _sourceLength;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			NStreamConvert _converter;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			byte[] _buffer;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _bufferIndex;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _bufferCount;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool _finished;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool _failed;
#pragma warning restore IDE0044
#pragma warning restore IDE1006
			public DecompressStream(byte[] bytes, int len)
			{
				_source = bytes;
				_sourceLength = len;
			}
			public override long Length
			{
				get { throw new NotSupportedException(); }
			}
			public override long Position
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}
			public override bool CanRead
			{
				get { return true; }
			}
			public override bool CanWrite
			{
				get { return false; }
			}
			public override bool CanSeek
			{
				get { return false; }
			}
			public override void Close()
			{
				// Releases the native converter; Stream.Dispose calls Close, so disposing the
				// StreamReader that wraps this stream frees it.
				if (!_converter.IsNull) { _converter.Delete(); _converter = default(NStreamConvert); }
			}
			public override void SetLength(long value)
			{
				throw new NotSupportedException();
			}
			public override long Seek(long offset, SeekOrigin origin)
			{
				throw new NotSupportedException();
			}
			public override void Write(byte[] buffer, int index, int count)
			{
				throw new NotSupportedException();
			}
			public override void Flush()
			{
			}
			public override int Read(byte[] buffer, int index, int count)
			{
				if (buffer == null) { throw new ArgumentNullException(StringTable.Get(1512869914)); }
				if (index < 0) { throw new ArgumentOutOfRangeException(StringTable.Get(1512869905)); }
				if (count < 0) { throw new ArgumentOutOfRangeException(StringTable.Get(1512870380)); }
				if (index + count > buffer.Length) { throw new ArgumentOutOfRangeException(StringTable.Get(1512870395)); }
				return Read(new Span<byte>(buffer, index, count));
			}
			public override int ReadByte()
			{
				byte value = 0;
				if (Read(MemoryMarshal.CreateSpan<byte>(ref value, 1)) != 0) { return value; }
				return -1;
			}
			public override int Read(Span<byte> buffer)
			{
				int len = buffer.Length;
				// A zero-length request returns before any converter is created.
				if (len <= 0) { return 0; }
				if (_failed) { throw new IOException(StringTable.Get(1512870350)); }
				if (_converter.IsNull)
				{
					this._converter = NewDecompressor();
					if (_converter.IsNull) { _failed = true; throw new IOException(StringTable.Get(1512870319)); }
				}
				int converted = 0;
				int copied;
				// Leftover output from an earlier call is served first, and the call ends there if
				// that fills the request.
				if (_bufferCount > 0)
				{
					copied = Math.Min(len, _bufferCount);
					_buffer.AsSpan(_bufferIndex, copied).CopyTo(buffer);
					_bufferCount -= copied;
					if (copied >= len) { _bufferIndex += copied; return copied; }
					converted += copied;
					len -= copied;
				}
				if (_finished) { return converted; }
				int leftIn = _sourceLength - _sourceIndex;
				int result, used;
				do
				{
					// Requests under 8192 bytes go through _buffer, so the converter always has
					// 8192 bytes of room and the surplus can be kept. Larger requests are written
					// straight into the caller's span, after what is already filled.
					if (len < 8192)
					{
						if (_buffer == null) { _buffer = new byte[8192]; }
						result = this._converter.Convert(0, _source, _sourceIndex, leftIn, _buffer, 0, _buffer.Length, out used);
					}
					else { result = this._converter.Convert(0, _source.AsSpan(_sourceIndex, leftIn), buffer.Slice(converted), out used); }
					if (result > leftIn || result < 0 && result != ~leftIn) { _failed = true; throw new IOException(StringTable.Get(1512870350)); }
					int delta = result >= 0 ? result : ~result;
					_sourceIndex += delta;
					leftIn -= delta;
					// A negative result with no input left means the converter is done, so later
					// calls return only buffered bytes.
					if (leftIn <= 0 && result < 0) { _finished = true; }
					if (used > 0)
					{
						if (len < 8192)
						{
							copied = Math.Min(len, used);
							_buffer.AsSpan(0, copied).CopyTo(buffer.Slice(converted));
							// For example, a 100-byte request that yields 8192 bytes returns 100
							// and keeps 8092, starting at index 100.
							if (copied >= len) { _bufferIndex = copied; _bufferCount = used - copied; return converted + copied; }
						}
						else if (used >= len) { return converted + used; }
						converted += used;
						len -= used;
					}
				}
				while (!_finished);
				return converted;
			}
		}
		/// <summary>
		/// Builds a CompressibleString from UTF-16 text handed in as raw byte chunks. Text collects
		/// in a StringBuilder until it would reach the length threshold, then goes through a UTF-8
		/// encoder and the converter into _memory. _pendingBytes counts input bytes not yet passed
		/// on, and a byte split between two chunks waits in _bytes.
		/// </summary>
		public sealed class Writer : IDisposable
		{
#pragma warning disable IDE0044 // Add readonly modifier
#pragma warning disable IDE1006 // Naming Styles
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			StringBuilder _builder;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			NStreamConvert _converter;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			MemoryStream _memory;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			long _textLength;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			Encoder _encoder;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			char[] _chars;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			byte[] _bytes;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _charCount;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _byteCount;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _pendingBytes;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _compressLength;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool _failed;
#pragma warning restore IDE0044
#pragma warning restore IDE1006

			public Writer(int compressLen)
			{
				// The threshold is at least 32768 characters; int.MaxValue keeps all text in the
				// StringBuilder.
				this._compressLength = Math.Max(32768, compressLen);
			}

			/// <summary>
			/// The finalizer frees only the native converter and leaves the managed MemoryStream to
			/// the garbage collector.
			/// </summary>
			~Writer()
			{
				this.Release(false);
			}
			public void Dispose()
			{
				this.Release(true);
				GC.SuppressFinalize(this);
			}
			private void Release(bool disposing)
			{
				// dispose of the memory stream
				if (disposing && _memory != null) { _memory.Dispose(); }
				// dispose of the compression stream
				if (!_converter.IsNull) { _converter.Delete(); _converter = default(NStreamConvert); }
			}
			/// <summary>
			/// Pending characters reach the builder or converter only in FlushChars, so Flush must
			/// come first for the result to hold everything written.
			/// </summary>
			public CompressibleString NewCompressibleString()
			{
				if (_builder != null) { return new CompressibleString(_builder.ToString()); }
				else if (_memory != null)
				{
					CompressibleString compressible = new CompressibleString(_textLength, _memory.GetBuffer(), (int)_memory.Length);
					compressible.TrimBytes();
					return compressible;
				}
				return new CompressibleString(string.Empty);
			}
			public void Flush()
			{
				this.Append(IntPtr.Zero, 0, true);
			}
			/// <summary>
			/// Only calls with v equal to zero add data, and the return value is always zero.
			/// </summary>
			public int Write(IntPtr data, long len, int v, IntPtr context)
			{
				if (v == 0) { this.Append(data, len, false); }
				return 0;
			}
			private void Append(IntPtr ptr, long left, bool flush)
			{
				// Nothing happens after a failure, or when there is no input and either this is
				// not a flush or no text was ever received.
				if (left <= 0 && (!flush || _textLength + _charCount == 0) || _failed) { return; }
				try
				{
					int copied;
					if (_memory == null)
					{
						// First time through the text will be in the string builder. We need to check if compression is going
						// to keep the bytes in memory consistently. If so, transition to a direct to bytes buffer.
						if (_builder == null)
						{
							// the first time through, check for the byte order mark
							if (left >= 2)
							{
								this._chars = new char[8192];
								SafeUtils.Marshal_Copy(ptr, _chars, 0, 1);
							}
							// The first chunk must hold at least one whole character, and that
							// character must be the 0xFEFF byte order mark, which is then skipped.
							if (_chars == null || _chars[0] != 0xFEFF) { throw PDFException.Create(StringTable.Get(1512870277)); }
							ptr = IntPtr.Add(ptr, 2 * 1);
							left -= 2;
						}
						// Switches once the received text would reach the threshold. With a
						// threshold of 32768, 30000 characters already passed on, 2000 pending
						// bytes and 4000 new bytes give 30000 + 3000 = 33000, so it switches.
						if (_compressLength != int.MaxValue && _textLength + ((_pendingBytes + left) / 2) >= _compressLength)
						{
							_converter = CompressibleString.NewCompressor();
							if (_converter.IsNull) { throw PDFException.Create(StringTable.Get(1512870246)); }
							_encoder = Encoding.UTF8.GetEncoder();
							_memory = new MemoryStream();
							// if we're compacting an existing buffer, pull the existing text into the new compressed path
							if (_builder != null && _builder.Length > 0)
							{
								// we will be reusing the existing buffer, so hold onto the current text buffer so we can restore it in next loop
								char[] oldBuffer = null;
								int oldBufferLen = 0;
								// if there are converted characters waiting, keep our current buffer until they are added
								if (_charCount > 0)
								{
									oldBuffer = _chars;
									oldBufferLen = _charCount;
									_chars = new char[8192];
									_charCount = 0;
								}
								bool lastLoop = flush && _byteCount + left < 2 && !(oldBufferLen > 0); // left may still contain a split byte the unicode text (check before this loop)
								// On a final flush with no whole character still to come and
								// nothing set aside, only full chunks are sent here; the last
								// partial one waits in _chars for the flush further down.
								bool flushIt = !lastLoop || oldBufferLen > 0;
								// Builder text is re-fed through FlushChars ahead of the pending
								// characters set aside above, keeping the text in order.
								// FlushChars adds each chunk back to _textLength and subtracts it
								// from _pendingBytes, so both are adjusted in advance here.
								_textLength -= _builder.Length;
								for (int j = 0; j < _builder.Length; j += copied)
								{
									copied = Math.Min(_builder.Length - j, _chars.Length - _charCount);
									_builder.CopyTo(j, _chars, _charCount, copied);
									_charCount += copied;
									_pendingBytes += copied * 2;
									if (flushIt || _charCount >= _chars.Length) { FlushChars(lastLoop && !(j + copied < _builder.Length)); }
								}
								if (oldBufferLen > 0) { _chars = oldBuffer; _charCount = oldBufferLen; }
							}
							_builder = null;
						}
						else if (_builder == null) { _builder = new StringBuilder(); }
					}
					// For example, a 5-byte chunk leaves 2 characters and 1 byte, and the first
					// byte of the next chunk completes the third character.
					if (_byteCount > 0 && left > 0)
					{
						// a byte was split from unicode text, copy it and recombine. if it's now a full unicode character, process it.
						copied = 2 - _byteCount;
						if (copied > left) { copied = (int)left; }
						SafeUtils.Marshal_Copy(ptr, _bytes, _byteCount, copied);
						ptr = IntPtr.Add(ptr, 1 * copied);
						left -= copied;
						_pendingBytes += copied;
						_byteCount += copied;
						if (_byteCount >= 2)
						{
							_chars[_charCount] = BitConverter.ToChar(_bytes, 0);
							_byteCount -= 2;
							++_charCount;
						}
					}
					// Under 16384 pending bytes, the new characters fit in the 8192-character
					// buffer without flushing; an odd last byte stays in left for the split-byte
					// store below.
					if (!flush && _pendingBytes + left < 16384)
					{
						// left in the buffer is within margin. just convert directly to the buffer and do no further processing.
						copied = (int)left / 2;
						SafeUtils.Marshal_Copy(ptr, _chars, _charCount, copied);
						_charCount += copied;
						int eaten = copied * 2;
						_pendingBytes += eaten;
						ptr = IntPtr.Add(ptr, eaten);
						left -= eaten;
					}
					else
					{
						// Frees the buffer before copying more; the encoder is told to flush only
						// on a final flush with no whole character left to add.
						if (_charCount > 0 || flush && left < 2) { FlushChars(flush && left < 2); }
						if (left >= 2)
						{
							long toBeCopied = left / 2;
							do
							{
								copied = _chars.Length - _charCount;
								if (copied > toBeCopied) { copied = (int)toBeCopied; }
								SafeUtils.Marshal_Copy(ptr, _chars, _charCount, copied);
								_charCount += copied;
								int eaten = copied * 2;
								_pendingBytes += eaten;
								ptr = IntPtr.Add(ptr, eaten);
								left -= eaten;
								// Without flush, the loop stops with a partly filled buffer once
								// input runs out, keeping those characters for a later call.
								if (!flush && _charCount < _chars.Length) { break; }
								toBeCopied -= copied;
								FlushChars(flush && !(toBeCopied > 0));
							}
							while (toBeCopied > 0);
						}
					}
					if (left > 0) // don't discord the left over byte! (a byte has been split from unicode text)
					{
						copied = (int)left;
						if (_bytes == null) { _bytes = new byte[2]; }
						SafeUtils.Marshal_Copy(ptr, _bytes, _byteCount, copied);
						_pendingBytes += copied;
						_byteCount += copied;
					}
				}
				catch
				{
					_failed = true;
					throw;
				}
			}

			/// <summary>
			/// In builder mode it appends the characters. Otherwise it encodes them to UTF-8 in
			/// _bytes, after any held split byte, and passes them to ConvertBytes. Either way it
			/// then moves their count from _pendingBytes into _textLength.
			/// </summary>
			private void FlushChars(bool flush)
			{
				if (_memory == null) { _builder.Append(_chars, 0, _charCount); }
				else
				{
					int bytesLen = _encoder.GetByteCount(_chars, 0, _charCount, flush);
					if (bytesLen > 0)
					{
						// The leading extra byte leaves room for a held split byte at the start,
						// and the 8192 spare bytes are the output space ConvertBytes writes into.
						if (_bytes == null) { _bytes = new byte[1 + Math.Max(8192, bytesLen) + 8192]; }
						else if (_bytes.Length < 1 + bytesLen + 8192)
						{
							byte[] dst = new byte[1 + bytesLen + 8192];
							// Carries the held split byte over into the larger array.
							if (_byteCount > 0) { Array.Copy(_bytes, dst, _byteCount); }
							_bytes = dst;
						}
						bytesLen = _encoder.GetBytes(_chars, 0, _charCount, _bytes, _byteCount, flush);
					}
					if ((bytesLen > 0 || flush) && !CompressibleString.ConvertBytes(_converter, _memory, _encoder, _bytes, _byteCount, bytesLen, flush)) { throw PDFException.Create(StringTable.Get(1512870238)); }
				}
				this._textLength += this._charCount;
				this._pendingBytes -= this._charCount * 2;
				this._charCount = 0;
			}
		}
	}
}
