using System;
using System.IO;
using System.IO.Compression;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Reads a stream that cannot seek and counts the bytes read, so Position is known; ResetPosition
	/// says where in the file the stream's first unread byte stands.
	/// </summary>
	internal sealed class PositionStream : Stream
	{
		readonly Stream _stream;
		long _position;

		public PositionStream(Stream stream)
		{
			_stream = stream;
		}

		public void ResetPosition(long position)
		{
			_position = position;
		}

		public override bool CanRead { get { return _stream.CanRead; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { return _stream.Length; } }

		public override long Position
		{
			get { return _position; }
			set { throw new NotSupportedException(); }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			int n = _stream.Read(buffer, offset, count);
			_position += n;
			return n;
		}

		public override void Flush() { }

		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }

		public override void SetLength(long value) { throw new NotSupportedException(); }

		public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_stream.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// An inflating stream that counts the bytes it gives out, so Position is known in the
	/// inflated data; ResetPosition says where the first inflated byte stands.
	/// </summary>
	internal sealed class PositionDeflateStream : DeflateStream
	{
		long _position;

		public PositionDeflateStream(Stream stream, CompressionMode mode) : base(stream, mode)
		{
		}

		public PositionDeflateStream(Stream stream, CompressionMode mode, bool leaveOpen) : base(stream, mode, leaveOpen)
		{
		}

		public void ResetPosition(long position)
		{
			_position = position;
		}

		public override long Position
		{
			get { return _position; }
			set { throw new NotSupportedException(); }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			int n = base.Read(buffer, offset, count);
			_position += n;
			return n;
		}

		public override int Read(Span<byte> buffer)
		{
			int n = base.Read(buffer);
			_position += n;
			return n;
		}

		public override int ReadByte()
		{
			int b = base.ReadByte();
			if (b >= 0)
				_position++;
			return b;
		}
	}
}
