/*
 * Stores a possibly large string either as plain text or as UTF-8 bytes passed through an
 * NStreamConvert converter, which the class calls compressed. Compress encodes Raw in 8K-character
 * chunks and feeds each chunk to the static Write loop; GetString, Decompress and the StreamImpl
 * reader run the reverse converter. Raw, Buffer with Used, Extra and Failed are shared by every
 * path: Raw and Buffer are not both kept after a call succeeds, Extra weakly keeps the last plain
 * text, and once Failed is set no further conversion is tried. The nested Writer builds an
 * instance from UTF-16 text pushed in pieces, switching from a StringBuilder to converted bytes
 * once the text reaches its capacity.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.MineVio12.Internal
{
	[System.Diagnostics.DebuggerDisplay ("{DebugDisplay}")]
	internal sealed class CompressibleString {
		/// <summary>
		/// Strings shorter than this many characters (32768) are left uncompressed; it is also how
		/// many characters DebugDisplay decodes and the smallest capacity a Writer accepts.
		/// </summary>
		const int MinChars = 1024*32;
		string Raw;
		/// <summary>
		/// Character count of the full text, kept after Raw is dropped so Length needs no decoding
		/// and a weakly held string can be checked for completeness; zero for a null string.
		/// </summary>
		long Capacity;
		/// <summary>
		/// Weakly holds the last full or partial plain text so reads can skip decoding until the
		/// garbage collector reclaims it.
		/// </summary>
		System.WeakReference Extra;
		/// <summary>
		/// Converted bytes; only the first Used are valid, since the array comes from
		/// MemoryStream.GetBuffer and can be longer than the data.
		/// </summary>
		byte [] Buffer;
		int Used;
		/// <summary>
		/// Set on a conversion failure or exception and never cleared, so later Compress,
		/// Decompress and decoding calls give up at once.
		/// </summary>
		bool Failed;
		public CompressibleString (string s)
		{
			Raw = s;
			if (s != null)
				Capacity = s.Length;
		}
		/// <summary>
		/// Used by Writer to wrap bytes it has already converted; Raw stays null and capacity is
		/// the character count the Writer counted.
		/// </summary>
		CompressibleString (long capacity, byte [] buffer, int used) {
			Capacity = capacity;
			Buffer = buffer;
			Used = used;
		}
		public bool IsCompressed { get { return Buffer != null; } }
		public long Length { get { return Capacity; } }
		/// <summary>
		/// Decodes only until at least MinChars characters exist, so the debugger need not expand
		/// the whole text.
		/// </summary>
		public string DebugDisplay { get { return GetString (MinChars); } }
		public override string ToString () { return GetString (int.MaxValue); }
		/// <summary>
		/// Returns false without change when already compressed, given null, shorter than MinChars,
		/// or after an earlier failure; on success the plain text is kept only through Extra.
		/// </summary>
		public bool Compress ()
		{
			if (Buffer != null || Raw == null || Raw.Length < MinChars || Failed)
				return false;
			// Starting from the default value lets finally test IsNull even when NewMSEnc throws.
			NStreamConvert sc = new NStreamConvert ();
			MemoryStream ms = null;
			try {
				sc = NewMSEnc ();
				if (sc.IsNull) {
					Failed = true;;
					return false;
				}
				Encoder te = Encoding.UTF8.GetEncoder ();
				// The starting capacity is a fifth of the character count, at least 8K bytes;
				// 100,000 characters give 20,000 bytes.
				ms = new MemoryStream (Math.Max (Raw.Length / 5, 1024*8));
				char [] chars = new char [1024*8];
				byte [] bytes = null;
				for (int c = 0; c < Raw.Length;) {
					// A chunk is final when the rest fits in the char buffer; 20,000 characters
					// give chunks of 8192, 8192 and 3616, only the third final, which makes the
					// encoder flush any held surrogate.
					bool final = (chars.Length >= Raw.Length - c);
					int ccoml = final ? Raw.Length - c : chars.Length;
					Raw.CopyTo (c, chars, 0, ccoml);
					int nlen = te.GetByteCount (chars, 0, ccoml, final);
					// The byte array keeps 8K spare bytes past the encoded data, because Write
					// puts the converter's output right after its input in the same array.
					if (bytes == null)
						bytes = new byte [Math.Max (1024*8, nlen) + 1024*8];
					else if (bytes.Length < nlen + 1024*8)
						bytes = new byte [nlen + 1024*8];
					nlen = te.GetBytes (chars, 0, ccoml, bytes, 0, final);
					// An empty chunk is still passed when final so the converter gets its closing
					// call.
					if ((nlen > 0 || final) && !Write (sc, ms, te, bytes, 0, nlen, final)) {
						Failed = true;
						return false;
					}
					c += ccoml;
				}
				// Used records the real length so Optimize can trim the array.
				Buffer = ms.GetBuffer ();
				Used = (int)ms.Length;
				Optimize ();
			} catch {
				Failed = true;
				throw;
			} finally {
				if (ms != null)
					ms.Dispose ();
				if (!sc.IsNull)
					sc.Delete ();
			}
			// Reuses the existing weak reference if there is one.
			if (Extra == null)
				Extra = new System.WeakReference (Raw);
			else
				Extra.Target = Raw;
			Raw = null;
			return true;
		}
		/// <summary>
		/// Trims only when the array is at least 64 bytes and its slack exceeds an eighth of Used:
		/// with Used 8000, a 9500-byte array is copied down to 8000 bytes, while an 8900-byte one
		/// is kept.
		/// </summary>
		void Optimize ()
		{
			if (Buffer.Length >= 64 && Buffer.Length > Used + Used / 8) {
				var newbuf = new byte [Used];
				Array.Copy (Buffer, newbuf, Used);
				Buffer = newbuf;
			}
		}
		static NStreamConvert NewMSEnc () { return NStreamConvert.New (2053925218, -983039, 2, null); }
		static NStreamConvert NewMSDec () { return NStreamConvert.New (2053925218, -983040, 3, null); }
		/// <summary>
		/// Converts bytes[offset, offset+count) and writes the output at index offset+count of the
		/// same array, a position that stays fixed because offset grows as count shrinks. As the
		/// code reads the result, ret is the number of input bytes taken, or ~n when the converter
		/// took all n remaining bytes and finished; out_srcConvered is how many output bytes to
		/// copy to the stream.
		/// </summary>
		static bool Write (NStreamConvert sc, Stream s, Encoder e, byte [] bytes, int offset, int count, bool final)
		{
			for (;;) {
				int out_srcConvered;
				int all = offset + count;
				int ret = sc.Convert (final ? 1 : 0, bytes, offset, count, bytes, all, bytes.Length - all, out out_srcConvered);
				// Anything else, more than offered or a negative value other than ~count, is a
				// failure; for count 100 only 0 to 100 or -101 are accepted.
				if (ret > count || ret < 0 && ret != ~count)
					return false;
				if (out_srcConvered > 0)
					s.Write (bytes, all, out_srcConvered);
				// A ret of -101 gives 100 bytes taken.
				int cnvt = ret >= 0 ? ret : ~ret;
				offset += cnvt;
				count -= cnvt;
				// Loops while input remains, and on a final call keeps calling with no input until
				// the converter returns a negative value, so its last output gets written.
				if (!(count > 0 || final && ret >= 0))
					break;
			}
			return true;
		}
		/// <summary>
		/// A weakly held string is reused only if it is at least Capacity long, since a shorter one
		/// is partial text from DebugDisplay; reuse returns false, so true means the bytes were
		/// actually decoded, and a failed decode also returns false while keeping Buffer.
		/// </summary>
		public bool Decompress ()
		{
			if (Buffer == null || Failed)
				return false;
			if (Raw == null && Extra != null) {
				Raw = Extra.Target as string;
				if (Raw != null && Raw.Length < Capacity)
					Raw = null;
				Extra = null;
			}
			if (Raw != null) {
				Buffer = null;
				Used = 0;
				return false;
			}
			Raw = GetUncompressedString (int.MaxValue);
			if (Raw == null)
				return false;
			Buffer = null;
			Used = 0;
			return true;
		}
		/// <summary>
		/// Returns null when neither text nor bytes exist, as for a null string; bytes are read
		/// lazily through StreamImpl and decoded by StreamReader, as UTF-8 by default.
		/// </summary>
		public TextReader NewTextReader ()
		{
			if (Raw != null)
				return new StringReader (Raw);
			if (Buffer != null)
				return new StreamReader (new StreamImpl (Buffer, Used));
			return null;
		}
		/// <summary>
		/// Tries Raw, then a complete weakly held string, then decodes; a partial result is cached
		/// in Extra too, but the Capacity check keeps it from being returned for a full read: after
		/// DebugDisplay decodes about 32768 of 100,000 characters, ToString finds 32768 &lt; 100000
		/// and decodes again.
		/// </summary>
		string GetString (int minChars)
		{
			if (Raw != null)
				return Raw;
			var ret = Extra != null ? Extra.Target as string : null;
			if (ret != null && ret.Length >= Capacity)
				return ret;
			if (Buffer != null) {
				ret = GetUncompressedString (minChars);
				if (ret != null) {
					if (Extra == null)
						Extra = new System.WeakReference (ret);
					else
						Extra.Target = ret;
				}
			}
			return ret;
		}
		/// <summary>
		/// Runs the reverse converter over Buffer into an 8K byte buffer and decodes each output
		/// piece as UTF-8 into a StringBuilder, stopping once minChars characters exist unless
		/// minChars is int.MaxValue; returns null on failure.
		/// </summary>
		string GetUncompressedString (int minChars)
		{
			if (Failed)
				return null;
			NStreamConvert sc = new NStreamConvert ();
			try {
				sc = NewMSDec ();
				if (sc.IsNull) {
					Failed = true;
					return null;
				}
				Decoder td = Encoding.UTF8.GetDecoder ();
				StringBuilder sb = new StringBuilder ();
				byte [] bytes = new byte [1024*8];
				char [] chars = null;
				int srcOffset = 0;
				int srcCount = Used;
				for (;;) {
					int out_srcConvered;
					int ret = sc.Convert (0, Buffer, srcOffset, srcCount, bytes, 0, bytes.Length, out out_srcConvered);
					// Same result rule as in Write.
					if (ret > srcCount || ret < 0 && ret != ~srcCount) {
						Failed = true;
						return null;
					}
					int cnvt = ret >= 0 ? ret : ~ret;
					srcOffset += cnvt;
					srcCount -= cnvt;
					if (out_srcConvered > 0) {
						int ccoml = td.GetCharCount (bytes, 0, out_srcConvered);
						if (chars == null)
							chars = new char [Math.Max (1024*8, out_srcConvered)];
						else if (chars.Length < ccoml)
							chars = new char [ccoml];
						// The decoder is flushed only on the converter's last output, when all
						// input is taken and ret is negative.
						ccoml = td.GetChars (bytes, 0, out_srcConvered, chars, 0, srcCount <= 0 && ret < 0);
						sb.Append (chars, 0, ccoml);
						if (minChars != int.MaxValue && sb.Length >= minChars)
							break;
					}
					// Keeps calling after the input is used up while ret is non-negative, to drain
					// the remaining output.
					if (!(srcCount > 0 || ret >= 0))
						break;
				}
				return sb.ToString ();
			} catch {
				Failed = true;
				throw;
			} finally {
				if (!sc.IsNull)
					sc.Delete ();
			}
		}
		/// <summary>
		/// Decodes Buffer on demand as a forward-only, read-only stream: the converter is made on
		/// the first Read and deleted on Dispose, and output that did not fit the caller's buffer
		/// waits in OutputBuffer at OutputOffset for the next Read. It holds a reference to the
		/// given array rather than a copy.
		/// </summary>
		sealed class StreamImpl : Stream {
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] byte [] InputBuffer;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] int InputOffset;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] int InputCount;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] NStreamConvert Convert;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] byte [] OutputBuffer;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] int OutputOffset;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] int OutputCount;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] bool InputDone;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] bool Failed;
			public StreamImpl (byte [] buffer, int count) {
				InputBuffer = buffer;
				InputCount = count;
			}
			public override long Length { get { throw new NotSupportedException (); } }
			public override long Position { get { throw new NotSupportedException (); } set { throw new NotSupportedException (); } }
			public override bool CanRead { get { return true; } }
			public override bool CanWrite { get { return false; } } // never; this is just a read only stream
			public override bool CanSeek { get { return false; } } // never; this is just a read only stream
			protected override void Dispose (bool disposing)
			{
				if (!Convert.IsNull) {
					Convert.Delete ();
					Convert = new NStreamConvert ();
				}
			}
			public override void SetLength (long value) { throw new NotSupportedException (); }
			public override long Seek (long offset, SeekOrigin origin) { throw new NotSupportedException (); }
			public override void Write (byte [] buffer, int offset, int count) { throw new NotSupportedException (); }
			public override void Flush () { }
			public override int Read (byte [] buffer, int offset, int count)
			{
				if (buffer == null) throw new ArgumentNullException (ae.amy(-1439091575));
				if (offset < 0) throw new ArgumentOutOfRangeException (ae.amy(-1439091524));
				if (count < 0) throw new ArgumentOutOfRangeException (ae.amy(-1439091549));
				if (offset + count > buffer.Length) throw new ArgumentOutOfRangeException (ae.amy(-1439091498));
				if (count <= 0) return 0;
				if (Failed) throw new IOException (ae.amy(-1439091515));
				if (Convert.IsNull) {
					Convert = NewMSDec ();
					if (Convert.IsNull) {
						Failed = true;
						throw new IOException (ae.amy(-1439091486));
					}
				}
				int pos = offset;
				// Leftover output from the previous call is served first.
				if (OutputCount > 0) {
					int cnvt = Math.Min (count, OutputCount);
					Array.Copy (OutputBuffer, OutputOffset, buffer, pos, cnvt);
					OutputCount -= cnvt;
					// pos still equals offset here, so cnvt is the full count read.
					if (cnvt >= count) {
						OutputOffset += cnvt;
						return cnvt;
					}
					pos += cnvt;
					count -= cnvt;
				}
				// Returning 0 once input is done and leftovers are gone signals end of stream.
				if (InputDone)
					return pos - offset;
				int more = InputCount - InputOffset;
				for (;;) {
					int out_srcConvered, ret;
					// Requests under 8K bytes decode into OutputBuffer so any surplus can be kept;
					// larger ones decode straight into the caller's buffer.
					if (count < 1024*8) {
						if (OutputBuffer == null)
							OutputBuffer = new byte [1024*8];
						ret = Convert.Convert (0, InputBuffer, InputOffset, more, OutputBuffer, 0, OutputBuffer.Length, out out_srcConvered);
					} else
						ret = Convert.Convert (0, InputBuffer, InputOffset, more, buffer, pos, count, out out_srcConvered);
					if (ret > more || ret < 0 && ret != ~more) {
						Failed = true;
						throw new System.IO.IOException (ae.amy(-1439091515));
					}
					int cnvt = ret >= 0 ? ret : ~ret;
					InputOffset += cnvt;
					more -= cnvt;
					// InputDone is set only when all input is taken and the converter signals its
					// end with a negative result.
					if (more <= 0 && ret < 0)
						InputDone = true;
					if (out_srcConvered > 0) {
						if (count < 1024*8) {
							cnvt = Math.Min (count, out_srcConvered);
							Array.Copy (OutputBuffer, 0, buffer, pos, cnvt);
							// Keeps the surplus for the next Read: a 100-byte request against 3000
							// output bytes leaves 2900 waiting at OutputOffset 100.
							if (cnvt >= count) {
								OutputOffset = cnvt;
								OutputCount = out_srcConvered - cnvt;
								return pos + cnvt - offset;
							}
						} else if (out_srcConvered >= count)
							return pos + out_srcConvered - offset;
						// Not enough yet, so advance and convert more.
						pos += out_srcConvered;
						count -= out_srcConvered;
					}
					if (InputDone)
						break;
				}
				return pos - offset;
			}
		}
		/// <summary>
		/// Collects UTF-16 text written in pieces from native memory, beginning with a 0xFEFF mark.
		/// Text goes into B until the total would reach OutputCapacity; then the text so far and
		/// everything after are UTF-8 encoded and converted into MS. Call Flush before
		/// NewCompressibleString, since characters still in CharBuf reach B or MS only when
		/// flushed.
		/// </summary>
		public sealed class Writer : IDisposable { // sealed
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] StringBuilder B;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] NStreamConvert CV;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] MemoryStream MS;
			/// <summary>
			/// Characters already moved into B or the converter.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] long TotalChars;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] Encoder TE;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] char [] CharBuf;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] byte [] ByteBuf;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] int CharsBuffered;
			/// <summary>
			/// Zero or one leftover byte of a UTF-16 unit split across calls, kept at the start of
			/// ByteBuf; FlushCharBuf places encoded bytes after it so it is not overwritten.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] int ByteCountInByteBufLessOne;
			/// <summary>
			/// Input bytes received but not yet moved on: twice CharsBuffered plus any leftover
			/// byte.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] int ByteCountInByteBuf;
			/// <summary>
			/// Text size in characters at which the Writer switches to conversion; int.MaxValue
			/// keeps all text in B.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] int OutputCapacity;
			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)] bool WriterFailed;
			/// <summary>
			/// Capacities below MinChars are raised to it.
			/// </summary>
			public Writer (int capacity) { OutputCapacity = Math.Max (MinChars, capacity); }
			#region Dispose
			/// <summary>
			/// Releases the converter even without Dispose; the MemoryStream is disposed only on an
			/// explicit Dispose.
			/// </summary>
			~Writer ()
			{
				Dispose(false);
			}
			public void Dispose ()
			{
				Dispose (true);
				GC.SuppressFinalize (this);
			}
			void Dispose (bool disposing)
			{
				if (disposing && MS != null)
					MS.Dispose ();
				if (!CV.IsNull) {
					CV.Delete ();
					CV = new NStreamConvert ();
				}
			}
			#endregion
			/// <summary>
			/// Text kept in B becomes a plain instance, converted text an instance over MS's bytes
			/// trimmed by Optimize, and a Writer that received nothing gives an empty string.
			/// </summary>
			public CompressibleString NewCompressibleString ()
			{
				if (B != null)
					return new CompressibleString (B.ToString ());
				if (MS != null) {
					var ret = new CompressibleString (TotalChars, MS.GetBuffer (), (int)MS.Length);
					ret.Optimize ();
					return ret;
				}
				return new CompressibleString (string.Empty);
			}
			public void Flush () { Write (IntPtr.Zero, 0, true); }
			/// <summary>
			/// Bytes are appended only when include_null is 0, and the result is always 0; count is
			/// in bytes.
			/// </summary>
			public int Write (IntPtr buffer, long count, int include_null, IntPtr length_io)
			{
				if (include_null == 0)
					Write (buffer, count, false);
				return 0;
			}
			/// <summary>
			/// Does nothing after a failure, for an empty non-final write, or for a final write
			/// when no character was ever received.
			/// </summary>
			void Write (IntPtr pIn, long cbIn, bool final)
			{
				if (cbIn <= 0 && (!final || TotalChars + CharsBuffered == 0) || WriterFailed)
					return;
				try {
					if (MS == null) {
						// first write
						if (B == null) {
							// inspect the data on the very first write to determine the encoding
							if (cbIn >= 2) {
								// Fewer than two bytes leaves CharBuf null, which throws below;
								// the mark itself is skipped and not stored.
								CharBuf = new char [1024*8];
								SafeUtils.Marshal_Copy (pIn, CharBuf, 0, 1);
							}
							if (CharBuf == null || CharBuf [0] != 0xfeff)
								throw PDFException.Create (ae.amy(-1439091704));
							pIn = StaticMath.Offset (pIn, 2); // skip the feff
							cbIn -= 2;
						}
						// Switch test: capacity 32768, TotalChars 30000, 4000 pending bytes and
						// 2000 incoming give 30000 + 6000/2 = 33000 >= 32768, so conversion
						// starts; a large enough first write converts without ever creating B.
						if (OutputCapacity != int.MaxValue && TotalChars + ((ByteCountInByteBuf + cbIn) / 2) >= OutputCapacity) {
							CV = CompressibleString.NewMSEnc ();
							if (CV.IsNull)
								throw PDFException.Create (ae.amy(-1439091667));
							TE = Encoding.UTF8.GetEncoder ();
							MS = new MemoryStream ();
							// Text already in B is fed through CharBuf into the converter so it
							// comes first; characters still buffered are newer, so they are set
							// aside in temp and restored afterwards. TotalChars is lowered by
							// B.Length because FlushCharBuf adds it back.
							if (B != null && B.Length > 0) {
								char [] temp = null;
								var keep = 0;
								if (CharsBuffered > 0) {
									temp = CharBuf;
									keep = CharsBuffered;
									CharBuf = new char [1024*8];
									CharsBuffered = 0;
								}
								// lastOne means this final call brings no further character, so
								// the last chunk of B must carry the converter's end flag; that
								// tail is left in CharBuf for the final flush below.
								var lastOne = final && ByteCountInByteBufLessOne + cbIn < 2 && !(keep > 0);
								var pass = !lastOne || keep > 0;
								TotalChars -= B.Length;
								for (int o = 0; o < B.Length;) {
									int d = Math.Min (B.Length - o, CharBuf.Length - CharsBuffered);
									B.CopyTo (o, CharBuf, CharsBuffered, d);
									CharsBuffered += d;
									// Keeps the byte counter balanced, since FlushCharBuf
									// subtracts two per character.
									ByteCountInByteBuf += d * 2;
									if (!pass && CharsBuffered < CharBuf.Length)
										break;
									FlushCharBuf (lastOne && o + d >= B.Length);
									o += d;
								}
								if (keep > 0) {
									CharBuf = temp;
									CharsBuffered = keep;
								}
							}
							B = null;
						} else if (B == null)
							B = new StringBuilder ();
					}
					// assume we're beginning a byte stack, so finish the last byte to get back on track
					if (ByteCountInByteBufLessOne > 0 && cbIn > 0) {
						// One held byte and the first new byte together form a character here.
						int ccoml = 2 - ByteCountInByteBufLessOne;
						if (ccoml > cbIn)
							ccoml = (int)cbIn;
						SafeUtils.Marshal_Copy (pIn, ByteBuf, ByteCountInByteBufLessOne, ccoml);
						pIn = StaticMath.Offset (pIn, ccoml);
						cbIn -= ccoml;
						ByteCountInByteBuf += ccoml;
						ByteCountInByteBufLessOne += ccoml;
						if (ByteCountInByteBufLessOne >= 2) {
							// BitConverter uses the platform's byte order, matching the raw copies
							// of whole characters.
							CharBuf [CharsBuffered] = BitConverter.ToChar (ByteBuf, 0);
							ByteCountInByteBufLessOne -= 2;
							CharsBuffered++;
						}
					}
					// 16K bytes is the 8K characters CharBuf holds, so while the pending total
					// stays below that, small non-final writes only append.
					if (!final && ByteCountInByteBuf + cbIn < 1024*16) {
						// short buffer, stick byte pairs on the tail
						int charsToCopy = (int)cbIn / 2;
						SafeUtils.Marshal_Copy (pIn, CharBuf, CharsBuffered, charsToCopy);
						CharsBuffered += charsToCopy;
						int bytesCopies = charsToCopy * 2;
						ByteCountInByteBuf += bytesCopies;
						pIn = StaticMath.Offset (pIn, bytesCopies);
						cbIn -= bytesCopies;
					} else {
						// Buffered characters are flushed first to keep order; the flush is final
						// when no further full character follows.
						if (CharsBuffered > 0 || (final && cbIn < 2))
							FlushCharBuf (final && cbIn < 2);
						if (cbIn >= 2) {
							// blit as many full CH's as we can
							long foCh = cbIn / 2;
							// Fills CharBuf and flushes each full load; a non-final call stops
							// with a partial load, so 40000 bytes written non-final from empty
							// flush 8192 characters twice and leave 3616 buffered.
							do {
								int ccoml = CharBuf.Length - CharsBuffered;
								if (ccoml > foCh)
									ccoml = (int)foCh;
								SafeUtils.Marshal_Copy (pIn, CharBuf, CharsBuffered, ccoml);
								CharsBuffered += ccoml;
								var byteCopied = ccoml * 2;
								ByteCountInByteBuf += byteCopied;
								pIn = StaticMath.Offset (pIn, byteCopied);
								cbIn -= byteCopied;
								if (!final && CharsBuffered < CharBuf.Length)
									break;
								foCh -= ccoml;
								FlushCharBuf (final && foCh <= 0);
							} while (foCh > 0);
						}
					}
					if (cbIn > 0) {
						// there's at least one byte, let's stack it for the next go
						int ccoml = (int)cbIn;
						// An odd trailing byte waits here; ByteBuf always has room for the two
						// bytes of one unit.
						if (ByteBuf == null)
							ByteBuf = new byte [2];
						SafeUtils.Marshal_Copy (pIn, ByteBuf, ByteCountInByteBufLessOne, ccoml);
						ByteCountInByteBuf += ccoml;
						ByteCountInByteBufLessOne += ccoml;
					}
				} catch {
					WriterFailed = true;
					throw;
				}
			}
			/// <summary>
			/// In B mode the characters are appended; otherwise they are encoded as UTF-8 into
			/// ByteBuf after any held byte, with 8K spare for the output that
			/// CompressibleString.Write places after its input, and converted into MS. Either way
			/// the counters drop by the characters moved.
			/// </summary>
			void FlushCharBuf (bool final)
			{
				if (MS == null)
					B.Append (CharBuf, 0, CharsBuffered);
				else {
					int ccoml = TE.GetByteCount (CharBuf, 0, CharsBuffered, final);
					if (ccoml > 0) {
						// The leading 1 reserves room for a held byte.
						if (ByteBuf == null)
							ByteBuf = new byte [1 + Math.Max (1024*8, ccoml) + 1024*8];
						else if (ByteBuf.Length < 1 + ccoml + 1024*8) {
							var newbuf = new byte [1 + ccoml + 1024*8];
							if (ByteCountInByteBufLessOne > 0)
								Array.Copy (ByteBuf, newbuf, ByteCountInByteBufLessOne);
							ByteBuf = newbuf;
						}
						ccoml = TE.GetBytes (CharBuf, 0, CharsBuffered, ByteBuf, ByteCountInByteBufLessOne, final);
					}
					// A final flush calls Write even with no bytes so the converter closes its
					// output.
					if ((ccoml > 0 || final) && !CompressibleString.Write (CV, MS, TE, ByteBuf, ByteCountInByteBufLessOne, ccoml, final))
						throw PDFException.Create (ae.amy(-1439091595));
				}
				TotalChars += CharsBuffered;
				ByteCountInByteBuf -= CharsBuffered * 2;
				CharsBuffered = 0;
			}
		}
	}
}
