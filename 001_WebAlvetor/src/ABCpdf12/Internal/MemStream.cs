/*
 * Exposes a growable block of native memory, held in NMem, as a readable, writable and seekable
 * Stream. The position is split into basePosition plus an int pointerOffset. The pointer field
 * caches the native address of basePosition, so sequential byte access only bumps the offset.
 * Moves that fit in an int keep the cached address and larger ones drop it, while bulk reads and
 * writes first fold the offset into the base. Writes past the end grow the stream through
 * SetLength, and after disposal, reads, writes and position changes throw ObjectDisposedException.
 */
using System;
using System.Diagnostics;
using System.IO;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal;

internal sealed partial class MemStream : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NMem memory;

    /// <summary>
    /// Zero means no address is cached. GetPointer and GetSyncedPointer recompute it on demand from
    /// memory.P and basePosition.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private nint pointer = IntPtr.Zero;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long streamLength;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long basePosition = 0L;

    /// <summary>
    /// Counts the bytes moved past basePosition since the cache was last synced. It is an int so
    /// that per-byte steps stay cheap.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int pointerOffset = 0;

    public override bool CanRead => true;

    public override bool CanWrite => true;

    public override bool CanSeek => true;

    public override long Length => streamLength;

    public override long Position
    {
        get
        {
            return basePosition + pointerOffset;
        }
        set
        {
            if (memory.IsNull)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException(ae.amy(-1438970030));
            }
            MovePosition(value);
        }
    }

    internal nint P
    {
        get
        {
            return memory.P;
        }
        set
        {
            memory.P = value;
        }
    }

    ~MemStream()
    {
        Dispose(disposing: false);
    }

    /// <summary>
    /// Resets memory to its default after deleting it. The IsNull checks elsewhere rely on this to
    /// detect disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        memory.Delete();
        memory = default(NMem);
        base.Dispose(disposing);
        GC.SuppressFinalize(this);
    }

    private void ResetPointer()
    {
        pointer = IntPtr.Zero;
        basePosition += pointerOffset;
        pointerOffset = 0;
    }

    /// <summary>
    /// With a cached address, the new position is stored as an offset from basePosition when the
    /// difference fits in an int; for example, moving from base 100 to 150 gives offset 50.
    /// Otherwise the cache is dropped and the base is set directly.
    /// </summary>
    private void MovePosition(long position)
    {
        if (pointer == IntPtr.Zero)
        {
            basePosition = position;
            return;
        }
        long num = position - basePosition;
        if (num >= int.MinValue && num <= int.MaxValue)
        {
            pointerOffset = (int)num;
            return;
        }
        pointer = IntPtr.Zero;
        basePosition = position;
        pointerOffset = 0;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        long num;
        switch (origin)
        {
            case SeekOrigin.Begin:
                num = 0L;
                break;
            case SeekOrigin.End:
                num = streamLength;
                break;
            case SeekOrigin.Current:
                num = Position;
                break;
            default:
                throw new ArgumentException(ae.amy(-1438751435), ae.amy(-1438751445));
        }
        // Rejects targets below zero or above long.MaxValue without overflowing. For example, from
        // Current at 20, an offset of -30 throws.
        if (offset < -num || offset > long.MaxValue - num)
        {
            throw new ArgumentOutOfRangeException(ae.amy(-1438751394));
        }
        Position = num + offset;
        return Position;
    }

    /// <summary>
    /// Nothing to do here, because writes go straight into native memory.
    /// </summary>
    public override void Flush()
    {
    }

    private nint GetPointer()
    {
        if (pointer == IntPtr.Zero)
        {
            pointer = ((basePosition != 0L) ? StaticMath.Offset(memory.P, basePosition) : memory.P);
        }
        return pointer;
    }

    /// <summary>
    /// Folds pointerOffset into basePosition and moves the cached address to match. The returned
    /// address is then exactly the current position, which the bulk copies need.
    /// </summary>
    private nint GetSyncedPointer()
    {
        if (pointerOffset != 0)
        {
            basePosition += pointerOffset;
            pointer = ((basePosition != 0L) ? StaticMath.Offset(pointer, pointerOffset) : memory.P);
            pointerOffset = 0;
        }
        else if (pointer == IntPtr.Zero)
        {
            pointer = ((basePosition != 0L) ? StaticMath.Offset(memory.P, basePosition) : memory.P);
        }
        return pointer;
    }

    /// <summary>
    /// Reads at the cached address plus the offset, then advances. Before the offset would overflow
    /// an int, the base absorbs it and the cache is dropped.
    /// </summary>
    private byte ReadNextByte()
    {
        byte result = SafeUtils.Marshal_ReadByte(GetPointer(), pointerOffset);
        if (pointerOffset >= int.MaxValue)
        {
            ResetPointer();
        }
        pointerOffset++;
        return result;
    }

    public MemStream(NMem initialMem, long initialLength)
    {
        memory = initialMem;
        streamLength = initialLength;
    }

    public MemStream()
        : this(0L)
    {
    }

    public MemStream(long initialLength)
    {
        string msg = null;
        memory = NMem.New(initialLength, out msg);
        if (msg != null)
        {
            throw PDFException.Create(msg);
        }
        streamLength = initialLength;
    }

    public override int ReadByte()
    {
        if (memory.IsNull)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
        if (Position >= streamLength)
        {
            return -1;
        }
        return ReadNextByte();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ae.amy(-1438751419));
        }
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException(ae.amy(-1438751416));
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(ae.amy(-1438751361));
        }
        if (offset > buffer.Length || count > buffer.Length - offset)
        {
            throw new ArgumentException(ae.amy(-1438751390), ae.amy(-1438751607));
        }
        if (memory.IsNull)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
        long position = Position;
        // Clamps the request to what remains. For example, with length 10, position 8 and count 5,
        // only 2 bytes are read.
        if ((long)count > streamLength - position)
        {
            count = (int)(streamLength - position);
        }
        if (count <= 0)
        {
            return 0;
        }
        if (count == 1)
        {
            buffer[offset] = ReadNextByte();
        }
        else
        {
            SafeUtils.Marshal_Copy(GetSyncedPointer(), buffer, offset, count);
            // After syncing, the offset is zero, so setting it to count advances Position by
            // exactly the bytes copied.
            pointerOffset = count;
        }
        return count;
    }

    public override void WriteByte(byte value)
    {
        if (memory.IsNull)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
        long num = Position;
        if (num >= streamLength)
        {
            if (num >= long.MaxValue)
            {
                throw new IOException(ae.amy(-1438751584));
            }
            // Writing at or past the end grows the stream just enough to hold this byte.
            SetLength(num + 1);
        }
        SafeUtils.Marshal_WriteByte(GetPointer(), pointerOffset, value);
        pointerOffset++;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ae.amy(-1438751537));
        }
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException(ae.amy(-1438751502));
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(ae.amy(-1438751495));
        }
        if (offset > buffer.Length || count > buffer.Length - offset)
        {
            throw new ArgumentException(ae.amy(-1438751390), ae.amy(-1438751607));
        }
        // A single byte reuses WriteByte, which does its own disposal check and growth.
        if (count == 1)
        {
            WriteByte(buffer[offset]);
            return;
        }
        if (memory.IsNull)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
        long position = Position;
        if ((long)count > streamLength - position)
        {
            if ((long)count > long.MaxValue - position)
            {
                throw new IOException(ae.amy(-1438751584));
            }
            // Grows the stream so the write fits. For example, with length 10, position 8 and
            // count 5, the length becomes 13.
            SetLength(position + count);
        }
        SafeUtils.Marshal_Copy(buffer, offset, GetSyncedPointer(), count);
        pointerOffset = count;
    }
}
