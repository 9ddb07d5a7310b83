using System;
using WebAlvetor.FlashEngine;
using System.IO;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// Stream which reads directly from a given pointer.
	/// </summary>
	internal sealed class PtrStream : Stream
	{
		/// <summary>
		/// Unmanaged base address; every read and write goes to this address plus position, so the
		/// memory must stay valid for the stream's lifetime.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr ptr;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long length;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FileAccess access;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long position;

		/// <summary>
		/// Initialize the stream.
		/// </summary>
		/// <param name="ptr">The pointer to use.</param>
		/// <param name="length">The number of bytes to access.</param>
		/// <param name="access">The read/write access level.</param>
		[System.Security.SecurityCritical]
		public PtrStream( IntPtr ptr, long length, FileAccess access )
		{
			// A zero length is accepted and gives an empty stream on which every read returns end
			// of stream.
			if ( length < 0L ) throw new System.ArgumentOutOfRangeException(FESR.AcX, FESR.AcY);
			if ( ( ptr == System.IntPtr.Zero ) && ( length > 0L ) && ( ( this.access & FileAccess.ReadWrite ) != 0 ) )
				throw new System.ArgumentNullException(FESR.AcZ);
			this.ptr = ptr;
			this.length = length;
			this.access = access;
		}

		/// <summary>
		/// Gets the length of the stream.
		/// </summary>
		public override long Length { get { return this.length; } }
		/// <summary>
		/// Gets the current position.
		/// </summary>
		public override long Position { get { return this.position; } set { if ( value < 0L || value > length ) throw new System.ArgumentOutOfRangeException(FESR.Ada); this.position = value; } }
		/// <summary>
		/// Gets a value indicating whether the stream supports seeking.
		/// </summary>
		public override bool CanSeek { get { return true; } }
		/// <summary>
		/// Gets a value indicating whether the stream supports reading.
		/// </summary>
		public override bool CanRead { get { return ( this.access & FileAccess.Read ) != 0; } }
		/// <summary>
		/// Gets a value indicating whether the stream supports writing.
		/// </summary>
		public override bool CanWrite { get { return ( this.access & FileAccess.Write ) != 0; } }
		/// <summary>
		/// Changes the length of the stream.  Only valid if it still matches the existing length.
		/// </summary>
		/// <param name="value">The new length.</param>
		public override void SetLength( long value ) { if ( ( this.access & FileAccess.Write ) == 0 ) throw new NotSupportedException(FESR.Adb); if ( value != this.length ) throw new IOException(FESR.Adc); }
		/// <summary>
		/// Address of the byte at the current position, e.g. base 0x1000 with position 16 gives
		/// 0x1010. The 64-bit sum is converted back to IntPtr.
		/// </summary>
		private IntPtr GetCurrent()
		{
			return (IntPtr)( this.ptr.ToInt64() + this.position );
		}

		/// <summary>
		/// Flush the outstanding writes - always succeeds.
		/// </summary>
		public override void Flush() { }
		/// <summary>
		/// Changes the current position.
		/// </summary>
		/// <param name="offset">The number of bytes to move.</param>
		/// <param name="origin">The direction to move.</param>
		/// <returns>
		/// The new position.
		/// </returns>
		public override long Seek( long offset, SeekOrigin origin )
		{
			// Each origin is checked so the result lands in 0..length; out-of-range seeks throw
			// IOException and leave the position unchanged.
			switch ( origin )
			{
				case SeekOrigin.Begin:
					if ( offset < 0L || offset > length ) throw new IOException(FESR.Add);
					this.position = offset; break;
				case SeekOrigin.Current:
					// With length 100 and position 40, allowed offsets run from -40 to +60.
					if ( offset < -this.position || offset > ( this.length - this.position ) ) throw new IOException(FESR.Add);
					this.position += offset; break;
				case SeekOrigin.End:
					// Only zero or negative offsets are valid from the end; offset -length reaches
					// the start.
					if ( offset > 0L || offset < -length ) throw new IOException(FESR.Add);
					this.position = length + offset; break;
				default: throw new System.ArgumentException(FESR.Ade);
			}
			return position;
		}

		/// <summary>
		/// Reads a byte from the stream and increments the
		/// position by one byte. Returns -1 if at end of stream.
		/// </summary>
		public override int ReadByte()
		{
			if ( ( this.access & FileAccess.Read ) == 0 ) throw new NotSupportedException(FESR.Adf);
			// At or past the end this returns -1 rather than throwing, as Stream.ReadByte
			// requires.
			if ( this.position >= length ) return -1;
			byte ret = SafeUtils.Marshal_ReadByte( GetCurrent() );
			position++;
			return ret;
		}

		/// <summary>
		/// Read from the current position.
		/// </summary>
		/// <param name="buffer">The destination buffer.</param>
		/// <param name="offset">The offset within the buffer to start storing data.</param>
		/// <param name="count">The number of bytes to read.</param>
		/// <returns>
		/// The number of bytes read - zero for end of stream.
		/// </returns>
		public override int Read( byte[] buffer, int offset, int count )
		{
			if ( ( this.access & FileAccess.Read ) == 0 ) throw new NotSupportedException(FESR.Adf);
			// A zero count returns before any argument checks, so a null buffer with count 0 does
			// not throw.
			if ( count == 0 ) return 0;
			if ( count < 0 ) throw new System.ArgumentOutOfRangeException(FESR.Adg, FESR.Adh);
			if ( buffer == null ) throw new System.ArgumentNullException(FESR.Adi);
			if ( offset < 0 ) throw new System.ArgumentOutOfRangeException(FESR.Adj, FESR.Ada);
			if ( ( offset + count ) > buffer.Length ) throw ( offset > buffer.Length ) ? new System.ArgumentException(FESR.Adk, FESR.Adj) : new System.ArgumentException(FESR.Adl, FESR.Adg);
			// Short reads are clamped to what remains: with length 10, position 8 and count 5,
			// only 2 bytes are copied.
			if ( count > ( this.length - this.position ) )
			{
				count = (int)( this.length - this.position );
				if ( count <= 0 ) return 0;
			}
			SafeUtils.Marshal_Copy( GetCurrent(), buffer, offset, count );
			position += count;
			return count;
		}

		/// <summary>
		/// Write to the current position.
		/// </summary>
		/// <param name="value">The value.</param>
		public override void WriteByte( byte value )
		{
			if ( ( this.access & FileAccess.Write ) == 0 ) throw new NotSupportedException(FESR.Adb);
			// The stream never grows; writing at the end throws instead of extending the memory.
			if ( this.position >= length ) throw new IOException(FESR.Adm);
			SafeUtils.Marshal_WriteByte( GetCurrent(), value );
			position++;
		}

		/// <summary>
		/// Write to the current position.
		/// </summary>
		/// <param name="buffer">The source buffer.</param>
		/// <param name="offset">The offset within the buffer to start.</param>
		/// <param name="count">The number of bytes to write.</param>
		public override void Write( byte[] buffer, int offset, int count )
		{
			if ( ( this.access & FileAccess.Write ) == 0 ) throw new NotSupportedException(FESR.Adb);
			if ( count == 0 ) return;
			if ( count < 0 ) throw new System.ArgumentOutOfRangeException(FESR.Adn, FESR.Adh);
			if ( buffer == null ) throw new System.ArgumentNullException(FESR.Ado);
			if ( offset < 0 ) throw new System.ArgumentOutOfRangeException(FESR.Adp, FESR.Ada);
			if ( ( offset + count ) > buffer.Length ) throw ( offset > buffer.Length ) ? new System.ArgumentException(FESR.Adk, FESR.Adj) : new System.ArgumentException(FESR.Adl, FESR.Adg);
			// Unlike Read, an oversized write is rejected whole, so no partial write happens.
			if ( count > ( this.length - this.position ) ) throw new IOException(FESR.Adm);
			SafeUtils.Marshal_Copy( buffer, offset, GetCurrent(), count );
			position += count;
		}
	}
}
