/*
 * Serves stream commands sent from native code against a ManagedStream. Invoke checks the common
 * parameters and either finds the stream by the handle pointer or takes it directly. InvokeMethod
 * reads the method id right after the handle and switches on it. The ids get and set length,
 * position and timeouts, query capabilities, close, flush, seek, and read or write bulk data or
 * single bytes. Bulk transfers go through ManagedStream.Read and Write. Arguments follow the
 * method id with no padding, and outputs are written to d.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace WebAlvetor.ABCpdf12.Internal.ManagedResource
{
    /// <summary>
    /// Stream Commands
    /// </summary>
    internal static class StreamResource
    {
        const int ErrInvalidArg = unchecked((int)0x80070057);
        const int ErrFail = unchecked((int)0x80004005);

        public static int Invoke(ManagedResourceManager a, nint b, MarshalType[] c, nint d, MarshalType[] e)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(b, c)) return ErrInvalidArg;
            ManagedStream f = a.GetResource(ResourceType.Stream, SafeUtils.Marshal_ReadIntPtr(b)) as ManagedStream;
            if (null == f) return ErrFail;
            return InvokeMethod(f, b, c, d, e);
        }
        public static int Invoke(ManagedStream a, nint b, MarshalType[] c, nint d, MarshalType[] e)
        {
            if (!PdfUniversalResource.CommonParametersAreValid(b, c)) return ErrInvalidArg;
            return InvokeMethod(a, b, c, d, e);
        }

        private static int InvokeMethod(ManagedStream a, nint b, MarshalType[] c, nint d, MarshalType[] e)
        {
            // The type list must start with the handle pointer and the Int32 method id; its length
            // then tells the argument shapes apart.
            if (b == System.IntPtr.Zero || null == c || c.Length < 2 || c[0] != MarshalType.IntPtr || c[1] != MarshalType.Int32) return ErrInvalidArg;
            try
            {
                {
                    int i, j;
                    int k = Marshal.SizeOf(typeof(nint));
                    i = SafeUtils.Marshal_ReadInt32(b, k);
                    switch (i)
                    {
                        case 0:
                        case 1:
                        case 13:
                        case 14:
                            // These four ids act as getters when the type list has 2 entries and
                            // as setters when it has 3, so one id number serves both directions.
                            if (c.Length == 2)
                            {
                                // Getters need exactly one output slot: Int64 for length and
                                // position, Int32 for the timeouts.
                                if (d == System.IntPtr.Zero || null == e || e.Length != 1) return ErrInvalidArg;
                                switch (i)
                                {
                                    case 0:
                                        if (e[0] != MarshalType.Int64) return ErrInvalidArg;
                                        SafeUtils.Marshal_WriteInt64(d, a.Stream.Length);
                                        break;
                                    case 1:
                                        if (e[0] != MarshalType.Int64) return ErrInvalidArg;
                                        SafeUtils.Marshal_WriteInt64(d, a.Stream.Position);
                                        break;
                                    case 13:
                                        if (e[0] != MarshalType.Int32) return ErrInvalidArg;
                                        SafeUtils.Marshal_WriteInt32(d, a.Stream.ReadTimeout);
                                        break;
                                    case 14:
                                        if (e[0] != MarshalType.Int32) return ErrInvalidArg;
                                        SafeUtils.Marshal_WriteInt32(d, a.Stream.WriteTimeout);
                                        break;
                                }
                            }
                            else
                            {
                                if ((null != e && e.Length != 0) || c.Length != 3) return ErrInvalidArg;
                                // The argument starts after the handle pointer and the Int32
                                // method id. That is offset 12 with 8-byte pointers and 8 with
                                // 4-byte ones.
                                j = k + Marshal.SizeOf(typeof(int));
                                switch (i)
                                {
                                    case 0:
                                        if (c[2] != MarshalType.Int64) return ErrInvalidArg;
                                        a.Stream.SetLength(SafeUtils.Marshal_ReadInt64(b, j));
                                        break;
                                    case 1:
                                        if (c[2] != MarshalType.Int64) return ErrInvalidArg;
                                        a.Stream.Position = SafeUtils.Marshal_ReadInt64(b, j);
                                        break;
                                    case 13:
                                        if (c[2] != MarshalType.Int32) return ErrInvalidArg;
                                        a.Stream.ReadTimeout = SafeUtils.Marshal_ReadInt32(b, j);
                                        break;
                                    case 14:
                                        if (c[2] != MarshalType.Int32) return ErrInvalidArg;
                                        a.Stream.WriteTimeout = SafeUtils.Marshal_ReadInt32(b, j);
                                        break;
                                }
                            }
                            break;
                        case 2:
                        case 3:
                        case 4:
                        case 12:
                            // Capability queries return their bool as a single byte, 1 or 0.
                            if (d == System.IntPtr.Zero || null == e || e.Length != 1 || e[0] != MarshalType.Boolean || c.Length != 2) return ErrInvalidArg;
                            bool k1;
                            switch (i)
                            {
                                case 2:
                                    k1 = a.Stream.CanSeek;
                                    break;
                                case 3:
                                    k1 = a.Stream.CanRead;
                                    break;
                                case 4:
                                    k1 = a.Stream.CanWrite;
                                    break;
                                case 12:
                                    k1 = a.Stream.CanTimeout;
                                    break;
                                default:
                                    return ErrInvalidArg;
                            }
                            SafeUtils.Marshal_WriteByte(d, k1 ? (byte)1 : (byte)0);
                            break;
                        case 5:
                        case 6:
                            // Close and flush take no arguments and give no output.
                            if ((null != e && e.Length != 0) || c.Length != 2) return ErrInvalidArg;
                            switch (i)
                            {
                                case 5:
                                    a.Stream.Close();
                                    break;
                                case 6:
                                    a.Stream.Flush();
                                    break;
                            }
                            break;
                        case 7:
                            if (d == System.IntPtr.Zero || null == e || e.Length != 1 || e[0] != MarshalType.Int64 || c.Length != 4 || c[2] != MarshalType.Int64 || c[3] != MarshalType.Int32) return ErrInvalidArg;
                            j = k + Marshal.SizeOf(typeof(int));
                            // The seek offset is the Int64 at j, and the origin is the Int32 after
                            // it, cast straight to SeekOrigin. The new position is returned. With
                            // 8-byte pointers these values sit at 12 and 20.
                            long k2 = a.Stream.Seek(SafeUtils.Marshal_ReadInt64(b, j), (SeekOrigin)SafeUtils.Marshal_ReadInt32(b, j + Marshal.SizeOf(typeof(long))));
                            SafeUtils.Marshal_WriteInt64(d, k2);
                            break;
                        case 8:
                            if (d == System.IntPtr.Zero || null == e || e.Length != 1 || e[0] != MarshalType.Int64 || c.Length != 4 || c[2] != MarshalType.BytePtr || c[3] != MarshalType.Int64) return ErrInvalidArg;
                            j = k + Marshal.SizeOf(typeof(int));
                            // Reads into the native buffer whose pointer is at j, for the Int64
                            // length stored right after it. It returns the number of bytes copied,
                            // which can be fewer than asked.
                            k2 = a.Read(SafeUtils.Marshal_ReadIntPtr(b, j), SafeUtils.Marshal_ReadInt64(b, j + Marshal.SizeOf(typeof(nint))));
                            SafeUtils.Marshal_WriteInt64(d, k2);
                            break;
                        case 9:
                            if (d == System.IntPtr.Zero || null == e || e.Length != 1 || e[0] != MarshalType.Int32 || c.Length != 2) return ErrInvalidArg;
                            // ReadByte's result goes out as an Int32, so -1 reaches the caller at
                            // end of stream.
                            SafeUtils.Marshal_WriteInt32(d, a.Stream.ReadByte());
                            break;
                        case 10:
                            if ((null != e && e.Length != 0) || (c.Length != 4 || c[2] != MarshalType.BytePtr || c[3] != MarshalType.Int64)) return ErrInvalidArg;
                            j = k + Marshal.SizeOf(typeof(int));
                            // Uses the same argument layout as the read command but has no output,
                            // and the whole length is written.
                            a.Write(SafeUtils.Marshal_ReadIntPtr(b, j), SafeUtils.Marshal_ReadInt64(b, j + Marshal.SizeOf(typeof(nint))));
                            break;
                        case 11:
                            if ((null != e && e.Length != 0) || (c.Length != 3 || c[2] != MarshalType.Byte)) return ErrInvalidArg;
                            // The single byte is read directly after the method id.
                            a.Stream.WriteByte(SafeUtils.Marshal_ReadByte(b, k + Marshal.SizeOf(typeof(int))));
                            break;
                        default:
                            return ErrInvalidArg;
                    }
                }
            }
            catch
            {
                // Any exception thrown inside the try, whether by the stream or by marshalling,
                // becomes ErrFail instead of reaching the native caller.
                return ErrFail;
            }
            return 0;
        }
    }
}
