// Replacement for WebAlvetor.PythonNet.Runtime.Native.StrPtr of the library's embedded Python
// interop runtime (internal in the served pythonnet package): a UTF-8, zero-ended copy of a
// string in native memory, for C-API calls that take a char*. Dispose frees it.
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.PythonNet.Runtime.Native
{
    public struct StrPtr : IDisposable
    {
        public IntPtr RawPointer;

        public StrPtr(string value) { RawPointer = Marshal.StringToCoTaskMemUTF8(value); }

        public void Dispose()
        {
            if (RawPointer != IntPtr.Zero) Marshal.FreeCoTaskMem(RawPointer);
            RawPointer = IntPtr.Zero;
        }
    }
}
