/*
 * Exposes the managed BrotliEncoder and BrotliDecoder to the native library as six cdecl
 * callbacks, registered once through Initialize. Native code creates a codec and gets back a
 * GCHandle pointer as an opaque handle. It passes that handle to Compress, Decompress or Finish,
 * and must end with Destroy, which disposes the codec and frees the handle. Each call copies
 * native input into buffers owned by the codec, runs the codec under that codec's lock and copies
 * the produced bytes back to native memory. Results are 0 when done, 1 when the destination is too
 * small, 2 when more data is needed, and negative on error.
 */
using System;
using System.Buffers;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal
{
    [SecuritySafeCritical]
    internal static partial class NBrotli
    {
        #region Interop

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr CreateEncoderCallback(int a, int b);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr CreateDecoderCallback();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int ProcessCallback(IntPtr a, IntPtr b, int d, IntPtr e, int f, out int g, out int h);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int DestroyCallback(IntPtr a);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int FinishCallback(IntPtr a, IntPtr b, int d, out int e);

        private static class Native
        {
            [DllImport("ABCpdf14-32.dll", EntryPoint = "NBrotli_Initialize", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern void Initialize32(CreateEncoderCallback createEncoder, CreateDecoderCallback createDecoder, ProcessCallback compress, ProcessCallback decompress, FinishCallback finish, DestroyCallback destroy);

            [DllImport("ABCpdf14-64.dll", EntryPoint = "NBrotli_Initialize", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern void Initialize64(CreateEncoderCallback createEncoder, CreateDecoderCallback createDecoder, ProcessCallback compress, ProcessCallback decompress, FinishCallback finish, DestroyCallback destroy);
        }

        #endregion Interop

        private partial class CodecState
        {
            /// <summary>
            /// Serializes calls on one codec, because its buffers and its Brotli state are reused
            /// from call to call.
            /// </summary>
            internal readonly object SyncRoot = new object();
            /// <summary>
            /// Reused scratch copies of native memory; they start empty and only grow, so repeated
            /// calls with similar sizes allocate nothing.
            /// </summary>
            internal byte[] InputBuffer = Array.Empty<byte>();
            internal byte[] OutputBuffer = Array.Empty<byte>();
            /// <summary>
            /// Grows the input buffer to hold at least size bytes; it never shrinks.
            /// </summary>
            internal void EnsureInputCapacity(int size)
            {
                // Sizing is exact. For example, a 4096-byte request followed by a 100-byte request
                // keeps the 4096-byte array, and callers slice it to the length they need.
                if (InputBuffer.Length < size) InputBuffer = new byte[size];
            }
            /// <summary>
            /// Grows the output buffer to hold at least size bytes; it never shrinks.
            /// </summary>
            internal void EnsureOutputCapacity(int size)
            {
                if (OutputBuffer.Length < size) OutputBuffer = new byte[size];
            }
        }

        private sealed class EncoderState : CodecState
        {
            internal BrotliEncoder Compressor;

            /// <summary>
            /// The first argument is the quality and the second is the window size, both already
            /// clamped by CreateEncoder.
            /// </summary>
            internal EncoderState(int a, int b) => Compressor = new BrotliEncoder(a, b);
        }

        private sealed class DecoderState : CodecState
        {
            internal BrotliDecoder Decompressor;
        }

        #region Routines

        /// <summary>
        /// The delegates live in static readonly fields so they stay reachable while native code
        /// holds function pointers to them; a collected delegate would leave those pointers
        /// invalid.
        /// </summary>
        private static readonly CreateEncoderCallback CreateEncoderRoutine = CreateEncoder;

        private static readonly CreateDecoderCallback CreateDecoderRoutine = CreateDecoder;

        private static readonly ProcessCallback CompressRoutine = Compress;

        private static readonly ProcessCallback DecompressRoutine = Decompress;

        private static readonly FinishCallback FinishRoutine = Finish;

        private static readonly DestroyCallback DestroyRoutine = Destroy;

        /// <summary>
        /// Must run before native code invokes any callback.
        /// </summary>
        public static void Initialize() => Register(CreateEncoderRoutine, CreateDecoderRoutine, CompressRoutine, DecompressRoutine, FinishRoutine, DestroyRoutine);

        private static IntPtr CreateEncoder(int a, int b)
        {
            // The quality is clamped to 0..11 and the window to 10..22, so the pair (15, 5)
            // becomes (11, 10). Any construction failure becomes a zero handle rather than an
            // exception crossing into native code.
            try
            {
                /* get algorithm parameters */
                a = Math.Max(0, Math.Min(11, a));
                b = Math.Max(10, Math.Min(22, b));

                /* create and return an encoder handle */
                return GCHandle.ToIntPtr(GCHandle.Alloc(new EncoderState(a, b)));
            }
            catch
            {
                // A zero handle tells the native caller that creation failed.
                return IntPtr.Zero;
            }
        }

        private static IntPtr CreateDecoder()
        {
            try
            {
                /* create and return a decoder handle */
                return GCHandle.ToIntPtr(GCHandle.Alloc(new DecoderState()));
            }
            catch
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// The handle is a, input pointer and length are b and d, output pointer and capacity are e
        /// and f, and bytes consumed and written come back in g and h.
        /// </summary>
        private static int Compress(IntPtr a, IntPtr b, int d, IntPtr e, int f, out int g, out int h)
        {
            // The outputs are set before the try so they are defined on every early return.
            h = 0;
            g = 0;
            try
            {
                /* check handle */
                if (a == IntPtr.Zero || d < 0 || f < 0)
                {
                    // -1 covers a null handle and negative lengths.
                    return -1;
                }

                /* acquire encoder */
                if (!(GCHandle.FromIntPtr(a).Target is EncoderState i))
                {
                    // A handle that holds a DecoderState, or any other object, is rejected instead
                    // of being cast.
                    return -1;
                }

                /* perform compression */
                lock (i.SyncRoot)
                {
                    i.EnsureInputCapacity(d);
                    i.EnsureOutputCapacity(f);
                    Marshal.Copy(b, i.InputBuffer, 0, d);
                    // The block is never marked final here; the stream is closed only by Finish.
                    var o = i.Compressor.Compress(i.InputBuffer.AsSpan(0, d), i.OutputBuffer.AsSpan(0, f), out var j, out var l, false);
                    if (l > 0)
                    {
                        // Only the l bytes actually produced are written to native memory. The
                        // caller learns the count from h and must not read past it.
                        Marshal.Copy(i.OutputBuffer, 0, e, l);
                    }

                    // The consumed count lets the caller resubmit any input the encoder did not
                    // take, for example after result 1.
                    g = j;
                    h = l;
                    return ToResult(o);
                }
            }
            catch
            {
                g = 0;
                h = 0;
                // Any exception, including a bad copy from native memory, maps to -100 with zero
                // counts.
                return -100;
            }
        }

        private static int Decompress(IntPtr a, IntPtr b, int d, IntPtr e, int f, out int g, out int h)
        {
            h = 0;
            g = 0;
            try
            {
                /* check handle */
                if (a == IntPtr.Zero || d < 0 || f < 0)
                {
                    return -1;
                }

                /* acquire decoder */
                if (!(GCHandle.FromIntPtr(a).Target is DecoderState i))
                {
                    return -1;
                }

                /* perform decompression */
                lock (i.SyncRoot)
                {
                    i.EnsureInputCapacity(d);
                    i.EnsureOutputCapacity(f);
                    Marshal.Copy(b, i.InputBuffer, 0, d);
                    // Decoding has no final-block flag; the decoder status alone reports a
                    // finished stream (0) or one that needs more input (2).
                    var o = i.Decompressor.Decompress(i.InputBuffer.AsSpan(0, d), i.OutputBuffer.AsSpan(0, f), out var j, out var l);
                    if (l > 0)
                    {
                        Marshal.Copy(i.OutputBuffer, 0, e, l);
                    }

                    g = j;
                    h = l;
                    return ToResult(o);
                }
            }
            catch
            {
                g = 0;
                h = 0;
                return -100;
            }
        }

        private static int Finish(IntPtr a, IntPtr b, int d, out int e)
        {
            e = 0;
            try
            {
                /* check handle */
                if (a == IntPtr.Zero || d < 0)
                {
                    return -1;
                }

                /* acquire encoder */
                if (!(GCHandle.FromIntPtr(a).Target is EncoderState f))
                {
                    return -1;
                }

                /* perform finalization */
                lock (f.SyncRoot)
                {
                    f.EnsureOutputCapacity(d);
                    // Finishing passes empty input with the final-block flag set to flush the
                    // remaining output. If it returns 1, the caller calls again with more room
                    // until it gets 0.
                    var m = f.Compressor.Compress(ReadOnlySpan<byte>.Empty, f.OutputBuffer.AsSpan(0, d), out _, out var i, true);
                    if (i > 0)
                    {
                        Marshal.Copy(f.OutputBuffer, 0, b, i);
                    }

                    e = i;
                    return ToResult(m);
                }
            }
            catch
            {
                e = 0;
                return -100;
            }
        }

        private static int Destroy(IntPtr a)
        {
            // Destroying a zero handle is a no-op that reports success.
            if (a == IntPtr.Zero)
            {
                return 0;
            }

            var h = default(GCHandle);
            try
            {
                /* free handle */
                h = GCHandle.FromIntPtr(a);

                // Disposal takes the codec's lock so it cannot overlap a Compress, Decompress or
                // Finish already running on the same handle.
                if (h.Target is EncoderState d)
                {
                    /* destroy encoder */
                    lock (d.SyncRoot)
                    {
                        d.Compressor.Dispose();
                    }
                }
                else if (h.Target is DecoderState f)
                {
                    /* destroy decoder */
                    lock (f.SyncRoot)
                    {
                        f.Decompressor.Dispose();
                    }
                }

                return 0;
            }
            catch
            {
                return -1;
            }
            finally
            {
                // The handle is freed even when disposal throws, so the state can be collected.
                // The pointer must not be passed to any callback after Destroy.
                if (h.IsAllocated)
                {
                    h.Free();
                }
            }
        }

        /// <summary>
        /// Maps OperationStatus to the native result codes; any other value yields -3.
        /// </summary>
        private static int ToResult(OperationStatus a) => a switch
        {
            OperationStatus.Done => 0,
            OperationStatus.NeedMoreData => 2,
            OperationStatus.InvalidData => -2,
            OperationStatus.DestinationTooSmall => 1,
            _ => -3,
        };

        private static void Register(CreateEncoderCallback a, CreateDecoderCallback b, ProcessCallback d, ProcessCallback e, FinishCallback f, DestroyCallback g)
        {
            NativeInvoke.NI();
            // Registers with the 32-bit library when Product.Uses32Bit is set, and with the 64-bit
            // library otherwise. Both libraries receive the same six callbacks.
            if (Product.Uses32Bit)
            {
                Native.Initialize32(a, b, d, e, f, g);
                return;
            }
            Native.Initialize64(a, b, d, e, f, g);
        }

        #endregion Routines
    }
}
