/*
 * Reads one name/value parameter record from an unmanaged array into a marshallable struct.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal {
    [StructLayout(LayoutKind.Sequential)]
    internal struct HtmlParameterStruct {
        public int State;
        public int Index;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Name;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Value;
        public int Conversion;
        /// <summary>Read and store parameter from buffer.</summary>
        public static HtmlParameterStruct FromSourcePtr(int aSize, IntPtr aSource, int aIndex) {
            HtmlParameterStruct Me;
            int pos;
            int sz;
            Me = default;
            pos = 0;
            // State is always 0 on return; only Index and the fields that were read vary.
            Me.State = 0;
            Me.Index = aIndex;
            sz = Marshal.SizeOf(typeof(IntPtr));
            if (aSize < pos + sz) return Me;
            int ofs = aIndex * aSize;
            Me.Name = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aSource, ofs + pos));
            pos += sz;
            if (aSize < pos + sz) return Me;
            Me.Value = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(aSource, ofs + pos));
            pos += sz;
            sz = Marshal.SizeOf(typeof(int));
            if (aSize < pos + sz) return Me;
            Me.Conversion = SafeUtils.Marshal_ReadInt32(aSource, ofs + pos);
            return Me;
        }
    }
}
