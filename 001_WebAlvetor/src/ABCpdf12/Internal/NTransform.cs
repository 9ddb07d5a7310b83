/*
 * Wraps a native transformation object held through an IntPtr handle. It offers creation, copying,
 * comparison, a text form, and in-place edits such as translate, rotate, magnify and skew. Every
 * operation chooses the 32-bit or 64-bit entry point from Product.Uses32Bit on each call and
 * passes the handle, and the edit methods change the native object and return nothing. New and
 * Clone both use the same native constructor and register the result with ManagedInvoke.AddRef,
 * which Delete undoes. ==, Equals and GetHashCode work on the handle, while ValueEquals, Compare
 * and GetValueHash ask the native side about the contents.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal
{
    [StructLayout(LayoutKind.Auto)]
    [SecuritySafeCritical]
    internal partial struct NTransform : INOwnedPtr, INPtr
    {
        /// <summary>
        /// The native handle is shared by every copy of the struct, so an edit made through one
        /// copy shows through all of them. Clone is the way to get a separately created object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IntPtr ptr;
        /// <summary>
        /// Used by New and Clone: stores the handle and registers it with ManagedInvoke.AddRef, the
        /// counterpart of the DecRef call in Delete.
        /// </summary>
        private NTransform(IntPtr p)
        {
            ptr = p;
            ManagedInvoke.AddRef(ptr);
        }
        /// <summary>
        /// Wraps an existing handle without AddRef. The bool only selects the overload and its
        /// value is ignored.
        /// </summary>
        internal NTransform(bool dummy, IntPtr p) { ptr = p; }
        /// <summary>
        /// True for default(NTransform). No other member checks this before passing the handle to
        /// native code.
        /// </summary>
        public bool IsNull { get { return ptr == IntPtr.Zero; } }
        /// <summary>
        /// Compares handles, so two transforms with equal values that were created separately are
        /// not equal here. Use ValueEquals to compare contents.
        /// </summary>
        public override bool Equals(object o) { return (o is NTransform) && (this == (NTransform)o); }
        /// <summary>
        /// Hashes the handle to stay consistent with Equals. It does not agree with ValueEquals,
        /// whose counterpart is GetValueHash.
        /// </summary>
        public override int GetHashCode() { return ptr.GetHashCode(); }
        public static bool operator==(NTransform me, NTransform you) { return me.ptr == you.ptr; }
        /// <summary>
        /// Calls the same native constructor as Clone, but passes IntPtr.Zero as the source
        /// argument where Clone passes its own handle.
        /// </summary>
        public static NTransform New()
        {
            return new NTransform(Product.Uses32Bit ? NativeMethods.NewX86(ManagedInvoke.Data, IntPtr.Zero) : NativeMethods.NewX64(ManagedInvoke.Data, IntPtr.Zero));
        }
        /// <summary>
        /// Passes this handle as the source argument and registers the returned handle through the
        /// AddRef constructor, so the clone is deleted separately from the original.
        /// </summary>
        public NTransform Clone()
        {
            return new NTransform(Product.Uses32Bit ? NativeMethods.NewX86(ManagedInvoke.Data, this.ptr) : NativeMethods.NewX64(ManagedInvoke.Data, this.ptr));
        }
        /// <summary>
        /// Frees natively and then calls DecRef with the same handle value. The field keeps its
        /// value, so the struct must not be used afterward.
        /// </summary>
        public void Delete()
        {
            if (Product.Uses32Bit) NativeMethods.DeleteX86(ptr); else NativeMethods.DeleteX64(ptr);
            ManagedInvoke.DecRef(ptr);
        }
        /// <summary>
        /// Calls the native compare with mode 1 and treats any nonzero result as equal. Compare
        /// uses mode 0 instead, so the two results are read differently.
        /// </summary>
        public bool ValueEquals(NTransform that)
        {
            return (Product.Uses32Bit ? NativeMethods.CompareX86(ptr, that.ptr, 1) : NativeMethods.CompareX64(ptr, that.ptr, 1)) != 0;
        }
        /// <summary>
        /// Returns the mode 0 result exactly as native code gives it, without mapping it to -1, 0
        /// or 1.
        /// </summary>
        public int Compare(NTransform that)
        {
            return Product.Uses32Bit ? NativeMethods.CompareX86(ptr, that.ptr, 0) : NativeMethods.CompareX64(ptr, that.ptr, 0);
        }
        /// <summary>
        /// A native hash of the contents, meant to pair with ValueEquals because GetHashCode hashes
        /// only the handle.
        /// </summary>
        public int GetValueHash() { return Product.Uses32Bit ? NativeMethods.GetValueHashX86(ptr) : NativeMethods.GetValueHashX64(ptr); }
        /// <summary>
        /// Text form of the transform, read through the get entry point and written through the put
        /// entry point. The marshaler converts the getter's BSTR and frees it.
        /// </summary>
        public string String
        {
            get { return Product.Uses32Bit ? NativeMethods.GetStringX86(ptr) : NativeMethods.GetStringX64(ptr); }
            set { if (Product.Uses32Bit) NativeMethods.PutStringX86(ptr, value); else NativeMethods.PutStringX64(ptr, value); }
        }
        /// <summary>
        /// Fills six caller-supplied doubles in the order a to f. Because they are ref rather than
        /// out, the variables must be assigned before the call, and their starting values are also
        /// passed to native code.
        /// </summary>
        public void GetTransform(ref double outA, ref double outB, ref double outC, ref double outD, ref double outE, ref double outF)
        {
            if (Product.Uses32Bit) NativeMethods.GetTransformX86(ptr, ref outA, ref outB, ref outC, ref outD, ref outE, ref outF); else NativeMethods.GetTransformX64(ptr, ref outA, ref outB, ref outC, ref outD, ref outE, ref outF);
        }
        /// <summary>
        /// Passes six coefficients in the same a-to-f order in which GetTransform returns them.
        /// </summary>
        public void SetTransform(double a, double b, double c, double d, double e, double f)
        {
            if (Product.Uses32Bit) NativeMethods.SetTransformX86(ptr, a, b, c, d, e, f); else NativeMethods.SetTransformX64(ptr, a, b, c, d, e, f);
        }
        /// <summary>
        /// The short overload passes 0 for useRefPt and useSrcPt and a zero pointer for pt through
        /// the IntPtr form of the import, so no point is sent.
        /// </summary>
        public double GetElement(int iRow, int iCol)
        {
            return Product.Uses32Bit ? NativeMethods.GetElementX86(ptr, iRow, iCol, 0, 0, IntPtr.Zero) : NativeMethods.GetElementX64(ptr, iRow, iCol, 0, 0, IntPtr.Zero);
        }
        /// <summary>
        /// The full overload sends both flags and a reference to one double, which native code can
        /// read and write. Both overloads reach the same entry point.
        /// </summary>
        public double GetElement(int iRow, int iCol, int useRefPt, int useSrcPt, ref double pt)
        {
            return Product.Uses32Bit ? NativeMethods.GetElementX86(ptr, iRow, iCol, useRefPt, useSrcPt, ref pt) : NativeMethods.GetElementX64(ptr, iRow, iCol, useRefPt, useSrcPt, ref pt);
        }
        /// <summary>
        /// Changes the native object in place and creates no new handle.
        /// </summary>
        public void Reset()
        {
            if (Product.Uses32Bit) NativeMethods.ResetX86(ptr); else NativeMethods.ResetX64(ptr);
        }
        /// <summary>
        /// Inverts in place, so take a copy with Clone first if the original values are still
        /// needed.
        /// </summary>
        public void Invert()
        {
            if (Product.Uses32Bit) NativeMethods.InvertX86(ptr); else NativeMethods.InvertX64(ptr);
        }
        /// <summary>
        /// Translate, Rotate, RotateRadians, Magnify and Skew pass their arguments on unchanged and
        /// edit this object in place. The new stored values are computed natively.
        /// </summary>
        public void Translate(double tx, double ty)
        {
            if (Product.Uses32Bit) NativeMethods.TranslateX86(ptr, tx, ty); else NativeMethods.TranslateX64(ptr, tx, ty);
        }
        /// <summary>
        /// Rotate and RotateRadians take the same arguments and differ only in the entry point they
        /// call. shiftx and shifty are passed along with the angle.
        /// </summary>
        public void Rotate(double a, double shiftx, double shifty)
        {
            if (Product.Uses32Bit) NativeMethods.RotateX86(ptr, a, shiftx, shifty); else NativeMethods.RotateX64(ptr, a, shiftx, shifty);
        }
        public void RotateRadians(double a, double shiftx, double shifty)
        {
            if (Product.Uses32Bit) NativeMethods.RotateRadiansX86(ptr, a, shiftx, shifty); else NativeMethods.RotateRadiansX64(ptr, a, shiftx, shifty);
        }
        /// <summary>
        /// Magnify and Skew each pass two factors plus an origin point, origx and origy.
        /// </summary>
        public void Magnify(double a, double b, double origx, double origy)
        {
            if (Product.Uses32Bit) NativeMethods.MagnifyX86(ptr, a, b, origx, origy); else NativeMethods.MagnifyX64(ptr, a, b, origx, origy);
        }
        public void Skew(double a, double b, double origx, double origy)
        {
            if (Product.Uses32Bit) NativeMethods.SkewX86(ptr, a, b, origx, origy); else NativeMethods.SkewX64(ptr, a, b, origx, origy);
        }
        /// <summary>
        /// Every entry point is imported from the 32-bit and the 64-bit library under X86 and X64
        /// names, and only the pair matching Product.Uses32Bit is called.
        /// SuppressUnmanagedCodeSecurity skips the per-call stack walk for unmanaged code
        /// permission.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            /// <summary>
            /// NTransform_New takes the shared data pointer and a source handle. New sends zero as
            /// the source and Clone sends its own handle.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_New")]
            public static extern IntPtr NewX86(IntPtr data, IntPtr source);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_New")]
            public static extern IntPtr NewX64(IntPtr data, IntPtr source);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Delete")]
            public static extern void DeleteX86(IntPtr handle);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Delete")]
            public static extern void DeleteX64(IntPtr handle);
            /// <summary>
            /// One compare entry point with a mode argument serves ValueEquals with mode 1 and
            /// Compare with mode 0.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Compare")]
            public static extern int CompareX86(IntPtr handle, IntPtr other, int mode);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Compare")]
            public static extern int CompareX64(IntPtr handle, IntPtr other, int mode);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_GetValueHash")]
            public static extern int GetValueHashX86(IntPtr handle);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_GetValueHash")]
            public static extern int GetValueHashX64(IntPtr handle);
            /// <summary>
            /// BStr return marshaling depends on the native side allocating the string as a BSTR.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_get_String")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetStringX86(IntPtr handle);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_get_String")]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetStringX64(IntPtr handle);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_put_String")]
            public static extern void PutStringX86(IntPtr handle, string value);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_put_String")]
            public static extern void PutStringX64(IntPtr handle, string value);
            /// <summary>
            /// Each of the six ref doubles is marshaled as a pointer that native code writes
            /// through.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_GetTransform")]
            public static extern void GetTransformX86(IntPtr handle, ref double a, ref double b, ref double c, ref double d, ref double e, ref double f);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_GetTransform")]
            public static extern void GetTransformX64(IntPtr handle, ref double a, ref double b, ref double c, ref double d, ref double e, ref double f);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_SetTransform")]
            public static extern void SetTransformX86(IntPtr handle, double a, double b, double c, double d, double e, double f);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_SetTransform")]
            public static extern void SetTransformX64(IntPtr handle, double a, double b, double c, double d, double e, double f);
            /// <summary>
            /// Each library gets two imports of NTransform_GetElement. This one passes pt as a ref
            /// double, and the next passes a raw IntPtr so that a zero pointer can be sent.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_GetElement")]
            public static extern double GetElementX86(IntPtr handle, int row, int col, int useRefPt, int useSrcPt, ref double pt);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_GetElement")]
            public static extern double GetElementX64(IntPtr handle, int row, int col, int useRefPt, int useSrcPt, ref double pt);
            /// <summary>
            /// This is the IntPtr form, used by the short GetElement overload to pass IntPtr.Zero.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_GetElement")]
            public static extern double GetElementX86(IntPtr handle, int row, int col, int useRefPt, int useSrcPt, IntPtr pt);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_GetElement")]
            public static extern double GetElementX64(IntPtr handle, int row, int col, int useRefPt, int useSrcPt, IntPtr pt);
            /// <summary>
            /// Reset and Invert take only the handle and return nothing.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Reset")]
            public static extern void ResetX86(IntPtr handle);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Reset")]
            public static extern void ResetX64(IntPtr handle);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Invert")]
            public static extern void InvertX86(IntPtr handle);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Invert")]
            public static extern void InvertX64(IntPtr handle);
            /// <summary>
            /// The transform edits below take the handle followed by doubles passed by value.
            /// </summary>
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Translate")]
            public static extern void TranslateX86(IntPtr handle, double tx, double ty);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Translate")]
            public static extern void TranslateX64(IntPtr handle, double tx, double ty);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Rotate")]
            public static extern void RotateX86(IntPtr handle, double angle, double shiftx, double shifty);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Rotate")]
            public static extern void RotateX64(IntPtr handle, double angle, double shiftx, double shifty);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_RotateRadians")]
            public static extern void RotateRadiansX86(IntPtr handle, double angle, double shiftx, double shifty);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_RotateRadians")]
            public static extern void RotateRadiansX64(IntPtr handle, double angle, double shiftx, double shifty);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Magnify")]
            public static extern void MagnifyX86(IntPtr handle, double a, double b, double origx, double origy);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Magnify")]
            public static extern void MagnifyX64(IntPtr handle, double a, double b, double origx, double origy);
            [DllImport("ABCpdf12-32.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Skew")]
            public static extern void SkewX86(IntPtr handle, double a, double b, double origx, double origy);
            [DllImport("ABCpdf12-64.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="NTransform_Skew")]
            public static extern void SkewX64(IntPtr handle, double a, double b, double origx, double origy);
        }
    }
}
