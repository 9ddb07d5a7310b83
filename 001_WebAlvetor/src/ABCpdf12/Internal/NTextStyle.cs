/*
 * Wraps a native text-style object held through an IntPtr handle, so managed code can read and
 * write its formatting settings. Each property forwards to one of four typed getter/setter pairs,
 * which choose the 32-bit or 64-bit native entry point on every call from Product.Uses32Bit and
 * pass an XMethod selector with param 0. New creates the native object and registers its handle
 * with ManagedInvoke.AddRef, and Delete frees it natively before calling ManagedInvoke.DecRef, so
 * each handle from New should be deleted once. Copies of the struct share one handle.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal
{
    [StructLayout(LayoutKind.Auto)]
    [SecuritySafeCritical]
    internal partial struct NTextStyle : INOwnedPtr, INPtr
    {
        /// <summary>
        /// The only state is the native handle. Because this is a value type, every copy holds the
        /// same handle, so a Delete through one copy affects all of them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IntPtr ptr;
        /// <summary>
        /// Used by New: stores a freshly created handle and registers it with ManagedInvoke.AddRef,
        /// the counterpart of the DecRef call in Delete.
        /// </summary>
        private NTextStyle(IntPtr p)
        {
            ptr = p;
            ManagedInvoke.AddRef(ptr);
        }
        /// <summary>
        /// Wraps an existing handle without calling AddRef. The bool only selects this overload and
        /// its value is ignored, so a struct built here does not register the handle the way New
        /// does.
        /// </summary>
        internal NTextStyle(bool dummy, IntPtr p) { ptr = p; }
        /// <summary>
        /// True for default(NTextStyle), whose handle is zero. The property helpers below do not
        /// check this and pass the zero handle straight to native code.
        /// </summary>
        public bool IsNull { get { return ptr == IntPtr.Zero; } }
        internal IntPtr P { get { return ptr; } }
        /// <summary>
        /// Text form of the handle for diagnostics; the formatting is done by
        /// Utilities.GetAddressString.
        /// </summary>
        public string AddressString { get { return Utilities.GetAddressString(ptr); } }
        /// <summary>
        /// Equality here means the same native object: two wrappers are equal only when they hold
        /// the same handle, not when their settings match. A boxed value of any other type gives
        /// false.
        /// </summary>
        public override bool Equals(object o) { return (o is NTextStyle) && (this == (NTextStyle)o); }
        /// <summary>
        /// Hashes the handle, so the result stays consistent with Equals and ==.
        /// </summary>
        public override int GetHashCode() { return ptr.GetHashCode(); }
        public static bool operator==(NTextStyle me, NTextStyle you) { return me.ptr == you.ptr; }
        /// <summary>
        /// Passes ManagedInvoke.Data to the native constructor and wraps the result through the
        /// AddRef constructor.
        /// </summary>
        public static NTextStyle New()
        {
            return new NTextStyle(Product.Uses32Bit ? NativeMethods.NewX86(ManagedInvoke.Data) : NativeMethods.NewX64(ManagedInvoke.Data));
        }
        /// <summary>
        /// Frees the native object first and then calls DecRef with the same handle value. The
        /// field is not cleared, so IsNull stays false afterward and the struct must not be used
        /// again.
        /// </summary>
        public void Delete()
        {
            if (Product.Uses32Bit) NativeMethods.DeleteX86(ptr); else NativeMethods.DeleteX64(ptr);
            ManagedInvoke.DecRef(ptr);
        }
        /// <summary>
        /// Every property below is a thin pass-through that sends its own XMethod selector with
        /// param 0 to a typed helper. Nothing is cached on the managed side, so each read or write
        /// is a native call.
        /// </summary>
        public string String
        {
            get { return PropString(XMethod.String, 0); }
            set { PropSetString(XMethod.String, 0, value); }
        }
        public double Size
        {
            get { return PropDouble(XMethod.Size, 0); }
            set { PropSetDouble(XMethod.Size, 0, value); }
        }
        /// <summary>
        /// Rounds Size by adding 0.5 and then truncating: 11.5 gives 12 and 11.49 gives 11. The
        /// cast truncates toward zero, so a negative size such as -2.7 becomes -2.2 and then -2.
        /// </summary>
        public int SizeInt { get { return (int)(this.Size + 0.5); } }
        public double Indent
        {
            get { return PropDouble(XMethod.Indent, 0); }
            set { PropSetDouble(XMethod.Indent, 0, value); }
        }
        public double CharSpacing
        {
            get { return PropDouble(XMethod.CharSpacing, 0); }
            set { PropSetDouble(XMethod.CharSpacing, 0, value); }
        }
        public double WordSpacing
        {
            get { return PropDouble(XMethod.WordSpacing, 0); }
            set { PropSetDouble(XMethod.WordSpacing, 0, value); }
        }
        public double LineSpacing
        {
            get { return PropDouble(XMethod.LineSpacing, 0); }
            set { PropSetDouble(XMethod.LineSpacing, 0, value); }
        }
        public double ParaSpacing
        {
            get { return PropDouble(XMethod.ParaSpacing, 0); }
            set { PropSetDouble(XMethod.ParaSpacing, 0, value); }
        }
        /// <summary>
        /// Ascender, Kerning, CharUsage, Direction and Font travel as 32-bit integers, and the
        /// native side defines what their values mean.
        /// </summary>
        public int Ascender
        {
            get { return PropInt32(XMethod.Ascender, 0); }
            set { PropSetInt32(XMethod.Ascender, 0, value); }
        }
        public double Justification
        {
            get { return PropDouble(XMethod.Justification, 0); }
            set { PropSetDouble(XMethod.Justification, 0, value); }
        }
        /// <summary>
        /// Boolean settings go through PropBool and PropSetBool and are stored natively as the
        /// integers 1 and 0.
        /// </summary>
        public bool Underline
        {
            get { return PropBool(XMethod.Underline, 0); }
            set { PropSetBool(XMethod.Underline, 0, value); }
        }
        public bool Strike
        {
            get { return PropBool(XMethod.Strike, 0); }
            set { PropSetBool(XMethod.Strike, 0, value); }
        }
        public bool Strike2
        {
            get { return PropBool(XMethod.Strike2, 0); }
            set { PropSetBool(XMethod.Strike2, 0, value); }
        }
        public double Outline
        {
            get { return PropDouble(XMethod.Outline, 0); }
            set { PropSetDouble(XMethod.Outline, 0, value); }
        }
        public bool Italic
        {
            get { return PropBool(XMethod.Italic, 0); }
            set { PropSetBool(XMethod.Italic, 0, value); }
        }
        public bool Bold
        {
            get { return PropBool(XMethod.Bold, 0); }
            set { PropSetBool(XMethod.Bold, 0, value); }
        }
        public bool PreserveSpace
        {
            get { return PropBool(XMethod.PreserveSpace, 0); }
            set { PropSetBool(XMethod.PreserveSpace, 0, value); }
        }
        public int Kerning
        {
            get { return PropInt32(XMethod.Kerning, 0); }
            set { PropSetInt32(XMethod.Kerning, 0, value); }
        }
        public int CharUsage
        {
            get { return PropInt32(XMethod.CharUsage, 0); }
            set { PropSetInt32(XMethod.CharUsage, 0, value); }
        }
        public double LeftMargin
        {
            get { return PropDouble(XMethod.LeftMargin, 0); }
            set { PropSetDouble(XMethod.LeftMargin, 0, value); }
        }
        public int Direction
        {
            get { return PropInt32(XMethod.Direction, 0); }
            set { PropSetInt32(XMethod.Direction, 0, value); }
        }
        public int Font
        {
            get { return PropInt32(XMethod.Font, 0); }
            set { PropSetInt32(XMethod.Font, 0, value); }
        }
        /// <summary>
        /// HPos and VPos use the same double helpers as the spacing and margin settings.
        /// </summary>
        public double HPos
        {
            get { return PropDouble(XMethod.HPos, 0); }
            set { PropSetDouble(XMethod.HPos, 0, value); }
        }
        public double VPos
        {
            get { return PropDouble(XMethod.VPos, 0); }
            set { PropSetDouble(XMethod.VPos, 0, value); }
        }
        public bool Pilcrows
        {
            get { return PropBool(XMethod.Pilcrows, 0); }
            set { PropSetBool(XMethod.Pilcrows, 0, value); }
        }
        /// <summary>
        /// The marshaler converts the returned BSTR to a managed string and frees the native copy.
        /// </summary>
        private string PropString(int method, int param) { return Product.Uses32Bit ? NativeMethods.GetPropStringX86(ptr, method, param) : NativeMethods.GetPropStringX64(ptr, method, param); }
        /// <summary>
        /// Because the import uses CharSet.Unicode, the value is passed to native code as a UTF-16
        /// string.
        /// </summary>
        private void PropSetString(int method, int param, string val) { if (Product.Uses32Bit) NativeMethods.SetPropStringX86(ptr, method, param, val); else NativeMethods.SetPropStringX64(ptr, method, param, val); }
        /// <summary>
        /// This is the core integer accessor, and the boolean helpers are built on it.
        /// </summary>
        private int PropInt32(int method, int param) { return Product.Uses32Bit ? NativeMethods.GetPropIntX86(ptr, method, param) : NativeMethods.GetPropIntX64(ptr, method, param); }
        private void PropSetInt32(int method, int param, int val) { if (Product.Uses32Bit) NativeMethods.SetPropIntX86(ptr, method, param, val); else NativeMethods.SetPropIntX64(ptr, method, param, val); }
        /// <summary>
        /// Any nonzero value reads as true, so a native 2 or -1 also gives true.
        /// </summary>
        private bool PropBool(int method, int param) { return PropInt32(method, param) != 0; }
        /// <summary>
        /// Writes exactly 1 for true and 0 for false.
        /// </summary>
        private void PropSetBool(int method, int param, bool val) { PropSetInt32(method, param, val ? 1 : 0); }
        /// <summary>
        /// The size, spacing, margin, justification, outline and position properties all use these
        /// double accessors.
        /// </summary>
        private double PropDouble(int method, int param) { return Product.Uses32Bit ? NativeMethods.GetPropDoubleX86(ptr, method, param) : NativeMethods.GetPropDoubleX64(ptr, method, param); }
        private void PropSetDouble(int method, int param, double val) { if (Product.Uses32Bit) NativeMethods.SetPropDoubleX86(ptr, method, param, val); else NativeMethods.SetPropDoubleX64(ptr, method, param, val); }
        /// <summary>
        /// Each native entry point is imported twice, from the 32-bit library under an X86 name and
        /// from the 64-bit library under an X64 name. Only the pair matching Product.Uses32Bit is
        /// called, and since P/Invoke loads a library on its first call, the other library is not
        /// loaded by these calls. SuppressUnmanagedCodeSecurity skips the per-call stack walk for
        /// unmanaged code permission.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            /// <summary>
            /// With ExactSpelling the entry point name is used exactly as written, with no A or W
            /// suffix search. SetLastError makes the marshaler save the native error code for
            /// Marshal.GetLastWin32Error.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_New")]
            public static extern IntPtr NewX86(IntPtr data);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_New")]
            public static extern IntPtr NewX64(IntPtr data);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_Delete")]
            public static extern void DeleteX86(IntPtr handle);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_Delete")]
            public static extern void DeleteX64(IntPtr handle);
            /// <summary>
            /// BStr return marshaling depends on the native side allocating the string as a BSTR.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_get_PropString")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetPropStringX86(IntPtr handle, int method, int param);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_get_PropString")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetPropStringX64(IntPtr handle, int method, int param);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_set_PropString")]
            public static extern void SetPropStringX86(IntPtr handle, int method, int param, string value);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_set_PropString")]
            public static extern void SetPropStringX64(IntPtr handle, int method, int param, string value);
            /// <summary>
            /// This one get/set pair serves every integer and boolean property, and the method
            /// argument picks the setting.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_get_PropInt32")]
            public static extern int GetPropIntX86(IntPtr handle, int method, int param);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_get_PropInt32")]
            public static extern int GetPropIntX64(IntPtr handle, int method, int param);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_set_PropInt32")]
            public static extern void SetPropIntX86(IntPtr handle, int method, int param, int value);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_set_PropInt32")]
            public static extern void SetPropIntX64(IntPtr handle, int method, int param, int value);
            /// <summary>
            /// These are the double variants, which pick the setting by method and param in the
            /// same way as the integer ones.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_get_PropDouble")]
            public static extern double GetPropDoubleX86(IntPtr handle, int method, int param);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_get_PropDouble")]
            public static extern double GetPropDoubleX64(IntPtr handle, int method, int param);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_set_PropDouble")]
            public static extern void SetPropDoubleX86(IntPtr handle, int method, int param, double value);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTextStyle_set_PropDouble")]
            public static extern void SetPropDoubleX64(IntPtr handle, int method, int param, double value);
        }
    }
}
