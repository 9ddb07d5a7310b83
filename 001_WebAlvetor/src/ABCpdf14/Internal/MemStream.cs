/*
 * Exposes a resizable native memory block, held in an NMem, as a seekable read/write Stream.
 * Position is kept as a long base plus an int offset, with a cached native pointer to the base.
 * Single-byte reads and writes index from that pointer by the offset. Bulk copies first fold the
 * offset into the base, then set the offset to the byte count moved. Writes past the end grow the
 * block through SetLength, which drops the cached pointer so it is recomputed from the block's
 * current address; after Close, reads, writes, seeks and SetLength throw ObjectDisposedException.
 */
using System;
using System.IO;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class MemStream : Stream
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private NMem _mem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private nint _pointer;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _length;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _basePosition;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _offset;

		/// <summary>
		/// Adopts an existing block and takes len as its length without checking it against the
		/// block's size; Close deletes the block.
		/// </summary>
		public MemStream(NMem data, long len)
		{
			this._mem = data;
			this._length = len;
		}
		public MemStream()
			: this(0)
		{
		}
		/// <summary>
		/// Allocates a len-byte block; NMem.New reports failure through its error string, which is
		/// raised as a PDFException.
		/// </summary>
		public MemStream(long len)
		{
			string error = null;
			this._mem = NMem.New(len, out error);
			if (error != null)
				throw PDFException.Create(error);
			this._length = len;
		}
		internal nint P
		{
			set { _mem.P = value; }
			get { return _mem.P; }
		}

		public override bool CanRead
		{
			get { return true; }
		}
		public override bool CanWrite
		{
			get { return true; }
		}
		public override bool CanSeek
		{
			get { return true; }
		}
		public override long Length
		{
			get { return this._length; }
		}
		public override long Position
		{
			get { return _basePosition + _offset; }
			// Positions past Length are accepted, and a later write grows the block to reach them.
			set
			{
				if (_mem.IsNull)
					throw new ObjectDisposedException(GetType().FullName);
				if (value < 0)
					throw new ArgumentOutOfRangeException(am.bkj(1512992137));
				SetPosition(value);
			}
		}

		~MemStream()
		{
			Dispose(false);
		}
		public override void Close()
		{
			if (!_mem.IsNull)
			{
				_mem.Delete();
				_mem = default;
			}
		}
		/// <summary>
		/// Folds the offset into the base and drops the cached pointer, leaving Position unchanged;
		/// for example, base 100 and offset 20 become base 120 and offset 0.
		/// </summary>
		private void Rebase()
		{
			_pointer = IntPtr.Zero;
			_basePosition += _offset;
			_offset = 0;
		}
		/// <summary>
		/// With a cached pointer, a target within int range of the base only changes the offset and
		/// keeps the pointer: base 100 and a = 150 give offset 50. A farther target drops the
		/// pointer and restarts at offset 0. Without a cached pointer, only the base is set.
		/// </summary>
		private void SetPosition(long a)
		{
			if (_pointer == IntPtr.Zero)
			{
				_basePosition = a;
				return;
			}
			long slen = a - _basePosition;
			if (slen < int.MinValue || slen > int.MaxValue)
			{
				_pointer = IntPtr.Zero;
				_basePosition = a;
				_offset = 0;
				return;
			}
			_offset = (int)slen;
		}
		public override long Seek(long offset, SeekOrigin origin)
		{
			long basePos;
			switch (origin)
			{
				case SeekOrigin.Begin: basePos = 0; break;
				case SeekOrigin.End: basePos = _length; break;
				case SeekOrigin.Current: basePos = Position; break;
				default: throw new ArgumentException(am.bkj(1512794574), am.bkj(1512794580));
			}
			// Keeps the result within 0..long.MaxValue without overflowing: with length 10, End
			// and -4 give 6, while End and -11 throws.
			if (offset < -basePos || offset > long.MaxValue - basePos)
				throw new ArgumentOutOfRangeException(am.bkj(1512794531));
			return Position = basePos + offset;
		}
		public override void Flush()
		{
		}
		/// <summary>
		/// Resizes the native block. It may move, so the cached pointer is dropped; Position stays.
		/// </summary>
		public override void SetLength(long value)
		{
			if (_mem.IsNull)
				throw new ObjectDisposedException(GetType().FullName);
			if (value < 0)
				throw new ArgumentOutOfRangeException(nameof(value));
			string error;
			_mem.Resize(value, out error);
			if (error != null)
				throw PDFException.Create(error);
			Rebase();
			_length = value;
		}
		/// <summary>
		/// Returns the address of _basePosition, computing and caching it from the block start when
		/// needed; callers add _offset themselves.
		/// </summary>
		private nint GetBasePointer()
		{
			if (_pointer == IntPtr.Zero)
				_pointer = _basePosition == 0 ? _mem.P : StaticMath.Offset(_mem.P, _basePosition);
			return _pointer;
		}
		/// <summary>
		/// Returns the address of Position itself for bulk copies. It advances the cached pointer
		/// by the pending offset and zeroes that offset, so callers can then set _offset to the
		/// number of bytes copied.
		/// </summary>
		private nint GetCurrentPointer()
		{
			if (_offset != 0)
			{
				_basePosition += _offset;
				_pointer = _basePosition == 0 ? _mem.P : IntPtr.Add(_pointer, _offset);
				_offset = 0;
			}
			else if (_pointer == IntPtr.Zero)
			{
				_pointer = _basePosition == 0 ? _mem.P : StaticMath.Offset(_mem.P, _basePosition);
			}
			return _pointer;
		}
		private byte ReadNextByte()
		{
			byte b = SafeUtils.Marshal_ReadByte(GetBasePointer(), _offset);
			// Rebasing before the increment keeps _offset from passing int.MaxValue.
			if (_offset >= int.MaxValue) Rebase();
			_offset++;
			return b;
		}
		public override int ReadByte()
		{
			if (_mem.IsNull)
				throw new ObjectDisposedException(GetType().FullName);
			if (Position >= _length)
				return -1;
			return ReadNextByte();
		}
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (buffer == null)
				throw new ArgumentNullException(am.bkj(1512794558));
			if (offset < 0)
				throw new ArgumentOutOfRangeException(am.bkj(1512794549));
			if (count < 0)
				throw new ArgumentOutOfRangeException(am.bkj(1512794496));
			// Unsigned comparisons reject ranges that run past the buffer end without overflowing
			// on offset + count.
			if ((uint)offset > buffer.Length || (uint)count > buffer.Length - (uint)offset)
				throw new ArgumentException(am.bkj(1512794527), am.bkj(1512794442));
			if (_mem.IsNull)
				throw new ObjectDisposedException(GetType().FullName);
			long position = Position;
			// Clamps to the bytes left: with length 10, position 7 and count 5, 3 bytes are read.
			if (count > _length - position)
				count = (int)(_length - position);
			if (count <= 0)
				return 0;
			// A single byte goes through ReadNextByte and skips the pointer fold that bulk copies
			// need.
			if (count == 1)
			{
				buffer[offset] = ReadNextByte();
			}
			else
			{
				SafeUtils.Marshal_Copy(GetCurrentPointer(), buffer, offset, count);
				// GetCurrentPointer zeroed the offset at the copy start, so the new offset is just
				// the bytes read.
				_offset = count;
			}
			return count;
		}
		public override int Read(Span<byte> buffer)
		{
			if (_mem.IsNull)
				throw new ObjectDisposedException(GetType().FullName);
			long position = Position;
			int count = (buffer.Length > _length - position) ? (int)(_length - position) : buffer.Length;
			if (count <= 0)
				return 0;
			if (count == 1)
			{
				buffer[0] = ReadNextByte();
			}
			else
			{
				NMem.MemCpy(buffer, GetCurrentPointer(), count);
				_offset = count;
			}
			return count;
		}
		public override void WriteByte(byte value)
		{
			if (_mem.IsNull)
				throw new ObjectDisposedException(GetType().FullName);
			long position = Position;
			// Writing at or past the end grows the block to position + 1. SetLength drops the
			// cached pointer, so GetBasePointer below recomputes it from the resized block.
			if (position >= _length)
			{
				if (position >= long.MaxValue)
					throw new IOException(am.bkj(1512794461));
				SetLength(position + 1);
			}
			SafeUtils.Marshal_WriteByte(GetBasePointer(), _offset, value);
			_offset++;
		}
		public override void Write(byte[] buffer, int offset, int count)
		{
			if (buffer == null)
				throw new ArgumentNullException(am.bkj(1512794416));
			if (offset < 0)
				throw new ArgumentOutOfRangeException(am.bkj(1512794383));
			if (count < 0)
				throw new ArgumentOutOfRangeException(am.bkj(1512794394));
			if ((uint)offset > buffer.Length || (uint)count > buffer.Length - (uint)offset)
				throw new ArgumentException(am.bkj(1512794527), am.bkj(1512794442));

			// A one-byte write is passed to WriteByte, which does its own disposal check.
			if (count == 1)
			{
				WriteByte(buffer[offset]);
				return;
			}
			if (_mem.IsNull)
				throw new ObjectDisposedException(GetType().FullName);
			long position = Position;
			// Grows the block only as far as the write reaches: with length 10, position 8 and
			// count 5, it resizes to 13.
			if (count > _length - position)
			{
				if (count > long.MaxValue - position)
					throw new IOException(am.bkj(1512794461));
				SetLength(position + count);
			}
			SafeUtils.Marshal_Copy(buffer, offset, GetCurrentPointer(), count);
			_offset = count;
		}
		public override void Write(ReadOnlySpan<byte> buffer)
		{
			if (buffer.Length == 1)
			{
				WriteByte(buffer[0]);
				return;
			}
			if (_mem.IsNull)
				throw new ObjectDisposedException(GetType().FullName);
			long position = Position;
			// Grows the block only as far as the span reaches, the same way the array overload
			// does.
			if (buffer.Length > _length - position)
			{
				if (buffer.Length > long.MaxValue - position)
					throw new IOException(am.bkj(1512794461));
				SetLength(position + buffer.Length);
			}
			NMem.MemCpy(GetCurrentPointer(), buffer.Length, buffer);
			_offset = buffer.Length;
		}
	}
}
