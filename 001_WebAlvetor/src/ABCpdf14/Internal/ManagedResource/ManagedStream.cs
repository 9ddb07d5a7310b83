/*
 * Wraps a .NET Stream so that calls arriving as raw parameter pointers can drive it. Invoke
 * converts the incoming type descriptors into MarshalType arrays and passes them to
 * StreamResource, which switches on the method id and calls back into Read and Write for bulk
 * transfers. Read and Write both move data through one 8192-byte managed buffer, which is created
 * on first use and kept for later calls.
 */
using System;
using System.IO;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.ManagedResource
{
    internal sealed class ManagedStream
    {
        private Stream _stream;
        private byte[] _buffer;

        public ManagedStream(Stream stream)
        {
            this._stream = stream;
        }

        public Stream Stream
        {
            get { return this._stream; }
        }

        public int Invoke(ResourceType type, ResourceCommand command,
            IntPtr paramList, IntPtr typeList, int typeCount,
            IntPtr outParamList, IntPtr outTypeList, int outTypeCount)
        {
            MarshalType[] typeArray1 = ManagedResourceManager.ToMarshalType(typeList, typeCount);
            MarshalType[] typeArray2 = ManagedResourceManager.ToMarshalType(outTypeList, outTypeCount);
            return StreamResource.Invoke(this, paramList, typeArray1, outParamList, typeArray2);
        }

        /// <summary>
        /// Copies up to count bytes from the stream to unmanaged memory in buffer-sized chunks and
        /// returns how many bytes were copied. For example, count 20000 is read as 8192, 8192 and
        /// then 3616 bytes. Any read shorter than the buffer ends the loop, and this includes 0 at
        /// end of stream. A count of 0 or less returns 0 without touching the stream.
        /// </summary>
        public Int64 Read(IntPtr buffer, Int64 count)
        {
            if (count <= 0) return 0;

            if (this._buffer == null) this._buffer = new Byte [8192];
            Int64 total = 0;
            Int32 read;
            do
            {
                read = (count - total < this._buffer.Length) ? (Int32)(count - total) : this._buffer.Length;
                read = this._stream.Read(this._buffer, 0, read);
                if (read > 0) SafeUtils.Marshal_Copy(this._buffer, 0, (total <= 0) ? buffer : StaticMath.Offset(buffer, total), read);
                total += (UInt32)read;
            } while (read >= this._buffer.Length && total < count);

            return total;
        }

        /// <summary>
        /// Unlike Read, this loops until every byte has been sent, so count 10000 goes out as 8192
        /// and then 1808 bytes. The first chunk is copied from buffer itself, and later chunks come
        /// from the address that StaticMath.Offset computes from buffer and total.
        /// </summary>
        public void Write(IntPtr buffer, Int64 count)
        {
            if (count <= 0) return;

            if (this._buffer == null) this._buffer = new Byte [8192];
            Int64 total = 0;
            Int32 write;
            do
            {
                write = (count - total < this._buffer.Length) ? (Int32)(count - total) : this._buffer.Length;
                SafeUtils.Marshal_Copy((total <= 0) ? buffer : StaticMath.Offset(buffer, total), this._buffer, 0, write);
                this._stream.Write(this._buffer, 0, write);
                total += write;
            } while (total < count);
        }
    }
}
