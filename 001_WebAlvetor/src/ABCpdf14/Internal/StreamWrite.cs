/*
 * Collects bytes pushed by the native save callback into a pinned 8192-byte array and writes them
 * to the wrapped stream. Flush must be called once saving ends to write the remainder. Dispose
 * only unpins the array and does not flush.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal {

internal sealed class StreamWrite : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Stream mStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] mBuffer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int mBufferPos;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GCHandle mHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntPtr mBufferPtr;

	public StreamWrite(Stream stream)
	{
		mStream = stream;
	}

	public void Dispose()
	{
		if (mHandle.IsAllocated)
		{
			mHandle.Free();
		}
	}

	public void Flush()
	{
		if (mBufferPos > 0)
		{
			mStream.Write(mBuffer, 0, mBufferPos);
			mBufferPos = 0;
		}
	}

	/// <summary>
	/// Calls with len at or below zero, or v not zero, change nothing. The result is always 0.
	/// </summary>
	public int Write(IntPtr data, long len, int v, ref NGdiplusBitmap.WriteStreamBufferContext context)
	{
		if (len > 0L && v == 0)
		{
			// Native code filled this object's own buffer, so the first len bytes go straight out
			// and any rest is moved to the front.
			if (data == mBufferPtr)
			{
				int count = (int)len;
				mStream.Write(mBuffer, 0, count);
				if (count >= mBufferPos)
				{
					mBufferPos = 0;
				}
				else
				{
					mBufferPos -= count;
					Array.Copy(mBuffer, count, mBuffer, 0, mBufferPos);
				}
			}
			else
			{
				// The buffer is created and pinned on the first external write, so its address
				// stays fixed for native code until Dispose.
				if (mBufferPtr == IntPtr.Zero)
				{
					mBuffer = new byte[8192];
					mHandle = GCHandle.Alloc(mBuffer, GCHandleType.Pinned);
					mBufferPtr = mHandle.AddrOfPinnedObject();
				}
				while (true)
				{
					// For example, with 8000 bytes buffered and len 500, the first chunk is 192
					// bytes and fills the buffer, which is written out. The remaining 308 bytes
					// then land at the start, leaving BufferPos at 308.
					int chunk = ((len <= mBuffer.Length - mBufferPos) ? ((int)len) : (mBuffer.Length - mBufferPos));
					Marshal.Copy(data, mBuffer, mBufferPos, chunk);
					mBufferPos += chunk;
					if (mBufferPos >= mBuffer.Length)
					{
						mStream.Write(mBuffer, 0, mBufferPos);
						mBufferPos = 0;
					}
					if (len <= chunk)
					{
						break;
					}
					len -= chunk;
					data = IntPtr.Add(data, chunk);
				}
			}
			// Reports the buffer's address, size and fill back to native code through the shared
			// context.
			context.Buffer = mBufferPtr;
			context.BufferSize = mBuffer.Length;
			context.BufferPos = mBufferPos;
		}
		return 0;
	}
}

}
