/*
 * Wraps a native callback given as an instance pointer and a function pointer, and calls it with
 * ManagedInvoke.Data, the instance and an integer id. After each call it reads a status string
 * through statusPtr. Unless that string's first 16-bit unit is 6, it throws
 * InvalidOperationException carrying the string's text.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class ManagedCallback
    {
        private readonly IntPtr callbackInstancePtr;
        private readonly IntPtr nativeFuncPtr;
        private NativeFuncDelegate nativeFuncInvoker;
        private readonly IntPtr memoryPoolPtr;
        private readonly IntPtr statusPtr;

        public ManagedCallback(IntPtr instancePtr, IntPtr nativeFuncPtr, IntPtr memoryPoolPtr, IntPtr statusPtr)
        {
            callbackInstancePtr = instancePtr;
            this.nativeFuncPtr = nativeFuncPtr;
            nativeFuncInvoker = null;
            this.memoryPoolPtr = memoryPoolPtr;
            this.statusPtr = statusPtr;
        }

        public void ExecuteNativeFunc(int id)
        {
            // The delegate is built on the first call and cached for later calls.
            if (nativeFuncInvoker == null)
                nativeFuncInvoker = (NativeFuncDelegate)SafeUtils.Marshal_GetDelegateForFunctionPointer(nativeFuncPtr, typeof(NativeFuncDelegate));
            NativeInvoke.NI();
            nativeFuncInvoker(ManagedInvoke.Data, callbackInstancePtr, id);
            IntPtr strPtr = SafeUtils.Marshal_ReadIntPtr(statusPtr);
            if ((ushort)SafeUtils.Marshal_ReadInt16(strPtr) != 6)
            {
                throw new InvalidOperationException(SafeUtils.Marshal_PtrToStringUni(strPtr));
            }
        }

        public IntPtr MemoryPoolPtr
        {
            get
            {
                // Dereferences twice on every read, so a pool pointer that native code replaces is
                // seen at once.
                return SafeUtils.Marshal_ReadIntPtr(SafeUtils.Marshal_ReadIntPtr(memoryPoolPtr));
            }
        }

        public object SyncRoot
        {
            get
            {
                // The wrapper itself serves as the lock object.
                return this;
            }
        }

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        private delegate void NativeFuncDelegate(IntPtr p0, IntPtr p1, int p2);
    }
}
