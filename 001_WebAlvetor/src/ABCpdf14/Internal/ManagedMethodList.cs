/*
 * Holds the managed callbacks passed to the native engine by ref. Each callback is marshaled as a
 * function pointer in declaration order, so the field order is the layout native code sees.
 */
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal struct ManagedMethodList
    {
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public ManagedResourceManager.MemoryPressureDelegate ManageMemoryPressure;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public ManagedResourceManager.MemoryPressureDelegate CallWithSwfBitmap;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public NDoc.GetContentStreamDelegate GetContentStream;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public ManagedResourceManager.InvokeDelegate InvokeResourceManager;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public NativeInvoke.ThrowManagedExceptionDelegate ThrowManagedException;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public GetStrDelegate GetErrorMessage;

        /// <summary>
        /// The bool is not read; the constructor exists to fill every delegate slot.
        /// </summary>
        public ManagedMethodList(bool dummy)
        {
            // Both resource-manager delegates bind to the shared ManagedResourceManager.Instance.
            ManageMemoryPressure = new ManagedResourceManager.MemoryPressureDelegate(ManagedResourceManager.Instance.ManageMemoryPressure);
            // Slots left null are marshaled as null function pointers.
            CallWithSwfBitmap = null;
            GetContentStream = new NDoc.GetContentStreamDelegate(NDoc.GetContentStream);
            InvokeResourceManager = new ManagedResourceManager.InvokeDelegate(ManagedResourceManager.Instance.Invoke);
            ThrowManagedException = new NativeInvoke.ThrowManagedExceptionDelegate(NativeInvoke.ThrowManagedException);
            GetErrorMessage = null;
        }
    }
}
