/*
 * Exposes a fixed-size block of unmanaged memory, given as a base pointer and a byte length, as a
 * seekable Stream. Every read and write goes through CurrentPointer, which combines the base
 * pointer with the shared _position, and then advances _position by the number of bytes moved. The
 * length is set once in the constructor and never changes, so reads stop short at the end and
 * writes past it throw instead of growing the block. Read and write permission comes from the
 * FileAccess flags, which each operation checks before doing anything else.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class PtrStream : Stream
	{
		/// <summary>
		/// Base address of the block; none of the members here ever frees it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr _pointer;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _length;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FileAccess _access;

		/// <summary>
		/// Offset of the next byte to read or write. The Position setter and Seek keep it within
		/// 0.._length, and a value equal to _length means the end of the stream.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _position;

		public override long Length
		{
			get
			{
				return _length;
			}
		}

		public override long Position
		{
			get
			{
				return _position;
			}
			set
			{
				// Position may equal _length, which places the stream at its end, so the next
				// ReadByte returns -1.
				if (value < 0 || value > _length)
				{
					throw new ArgumentOutOfRangeException(am.bkj(1512571086));
				}
				_position = value;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return true;
			}
		}

		public override bool CanRead
		{
			get
			{
				return (_access & FileAccess.Read) != 0;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return (_access & FileAccess.Write) != 0;
			}
		}

		[SecurityCritical]
		public PtrStream(IntPtr p, long len, FileAccess access)
		{
			if (len < 0)
			{
				throw new ArgumentOutOfRangeException(am.bkj(1512571676), am.bkj(1512571115));
			}
			// A zero pointer is accepted only when nothing can be reached through it: either the
			// length is zero or the flags include neither Read nor Write.
			if (p == IntPtr.Zero && len > 0 && (access & FileAccess.ReadWrite) != 0)
			{
				throw new ArgumentNullException(am.bkj(1512571123));
			}
			_pointer = p;
			_length = len;
			_access = access;
		}

		public override void SetLength(long value)
		{
			if ((_access & FileAccess.Write) == 0)
			{
				throw new NotSupportedException(am.bkj(1512571077));
			}
			// The block cannot be resized, so the only length accepted is the current one, and a
			// call with that same value does nothing.
			if (value != _length)
			{
				throw new IOException(am.bkj(1512571047));
			}
		}

		/// <summary>
		/// Address of the next byte, computed by StaticMath.Offset from the base pointer and
		/// _position.
		/// </summary>
		private IntPtr CurrentPointer()
		{
			return StaticMath.Offset(_pointer, _position);
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
			case SeekOrigin.Begin:
				if (offset < 0 || offset > _length)
				{
					throw new IOException(am.bkj(1512571010));
				}
				_position = offset;
				break;
			case SeekOrigin.Current:
				// These bounds keep the result inside 0.._length. With length 10 and position 4,
				// offsets from -4 to 6 pass, and an offset of 7 throws.
				if (offset < -_position || offset > _length - _position)
				{
					throw new IOException(am.bkj(1512571010));
				}
				_position += offset;
				break;
			case SeekOrigin.End:
				// Seeking from the end accepts only zero or negative offsets, down to -_length,
				// which lands on position 0.
				if (offset > 0 || offset < -_length)
				{
					throw new IOException(am.bkj(1512571010));
				}
				_position = _length + offset;
				break;
			default:
				throw new ArgumentException(am.bkj(1512794574));
			}
			return _position;
		}

		public override int ReadByte()
		{
			if ((_access & FileAccess.Read) == 0)
			{
				throw new NotSupportedException(am.bkj(1512571028));
			}
			if (_position >= _length)
			{
				return -1;
			}
			byte result = SafeUtils.Marshal_ReadByte(CurrentPointer());
			_position++;
			return result;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if ((_access & FileAccess.Read) == 0)
			{
				throw new NotSupportedException(am.bkj(1512571028));
			}
			if (count == 0)
			{
				return 0;
			}
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException(am.bkj(1512570998), am.bkj(1512570957));
			}
			if (buffer == null)
			{
				throw new ArgumentNullException(am.bkj(1512570923));
			}
			if (offset < 0)
			{
				throw new ArgumentOutOfRangeException(am.bkj(1512570918), am.bkj(1512570941));
			}
			if (offset + count > buffer.Length)
			{
				throw (offset > buffer.Length) ? new ArgumentException(am.bkj(1512571337), am.bkj(1512571354)) : new ArgumentException(am.bkj(1513032241), am.bkj(1512570904));
			}
			// A request longer than the bytes that remain is shortened. With length 10, position 8
			// and count 5, only 2 bytes are copied and 2 is returned. At the end of the stream the
			// method returns 0.
			if (count > _length - _position)
			{
				count = (int)(_length - _position);
				if (count <= 0)
				{
					return 0;
				}
			}
			SafeUtils.Marshal_Copy(CurrentPointer(), buffer, offset, count);
			_position += count;
			return count;
		}

		public override int Read(Span<byte> buffer)
		{
			if ((_access & FileAccess.Read) == 0)
			{
				throw new NotSupportedException(am.bkj(1512571028));
			}
			int num = buffer.Length;
			// The span length is clamped the same way as in the array overload, so at the end of
			// the stream the method returns 0.
			if (num > _length - _position)
			{
				num = (int)(_length - _position);
				if (num <= 0)
				{
					return 0;
				}
			}
			NMem.MemCpy(buffer, CurrentPointer(), num);
			_position += num;
			return num;
		}

		public override void WriteByte(byte value)
		{
			if ((_access & FileAccess.Write) == 0)
			{
				throw new NotSupportedException(am.bkj(1512571077));
			}
			if (_position >= _length)
			{
				throw new IOException(am.bkj(1512571302));
			}
			SafeUtils.Marshal_WriteByte(CurrentPointer(), value);
			_position++;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if ((_access & FileAccess.Write) == 0)
			{
				throw new NotSupportedException(am.bkj(1512571077));
			}
			if (count == 0)
			{
				return;
			}
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException(am.bkj(1512571243), am.bkj(1512570957));
			}
			if (buffer == null)
			{
				throw new ArgumentNullException(am.bkj(1512571238));
			}
			if (offset < 0)
			{
				throw new ArgumentOutOfRangeException(am.bkj(1512571261), am.bkj(1512570941));
			}
			if (offset + count > buffer.Length)
			{
				throw (offset > buffer.Length) ? new ArgumentException(am.bkj(1512571337), am.bkj(1512571354)) : new ArgumentException(am.bkj(1513032241), am.bkj(1512570904));
			}
			// Unlike Read, a write that does not fit is not shortened. It throws before copying,
			// so no memory is written and _position stays the same.
			if (count > _length - _position)
			{
				throw new IOException(am.bkj(1512571302));
			}
			SafeUtils.Marshal_Copy(buffer, offset, CurrentPointer(), count);
			_position += count;
		}

		public override void Write(ReadOnlySpan<byte> buffer)
		{
			if ((_access & FileAccess.Write) == 0)
			{
				throw new NotSupportedException(am.bkj(1512571077));
			}
			// The whole span is rejected before copying if it would overrun the block, so a failed
			// write leaves both the memory and _position untouched.
			if (buffer.Length > _length - _position)
			{
				throw new IOException(am.bkj(1512571302));
			}
			NMem.MemCpy(CurrentPointer(), buffer.Length, buffer);
			_position += buffer.Length;
		}
	}
}
