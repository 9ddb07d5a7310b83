/*
 * Wraps a native transform object from the ABCpdf14 DLL in a pointer-sized value type, sending
 * each native operation to the 32-bit or 64-bit export chosen by Product.Uses32Bit. New and Clone
 * call the same native constructor, passing either a null source or this object's pointer to copy
 * from. The result is registered with ManagedInvoke.AddRef, and Delete frees it before calling
 * ManagedInvoke.DecRef. The matrix can be set or read as six numbers, as a string, or element by
 * element, and Reset, Invert, Translate, Rotate, Magnify and Skew change it in place. The equality
 * operators compare pointers, while ValueEquals, Compare and GetValueHash ask the native side to
 * compare contents.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal {
  [StructLayout(LayoutKind.Auto)]
  [SecuritySafeCritical]
  internal partial struct NTransform : INOwnedPtr, INPtr {
    /// <summary>
    /// Address of the native transform; a default struct holds IntPtr.Zero.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr ptr;

    /// <summary>
    /// New and Clone call this with a freshly created pointer, which is registered via
    /// ManagedInvoke.AddRef to balance the DecRef in Delete.
    /// </summary>
    private NTransform(IntPtr p) { ptr = p; ManagedInvoke.AddRef(ptr); }

    /// <summary>
    /// Adopts a pointer without AddRef; ownPtr is never read and only selects this overload.
    /// </summary>
    internal NTransform(bool ownPtr , IntPtr p) { ptr = p; }
    /// <summary>
    /// Passing IntPtr.Zero as copy_from asks the native constructor for a fresh transform rather
    /// than a copy.
    /// </summary>
    public static NTransform New() { NativeInvoke.NI(); return new NTransform(Product.Uses32Bit ? NativeMethods.Create32(ManagedInvoke.Data, IntPtr.Zero) : NativeMethods.Create64(ManagedInvoke.Data, IntPtr.Zero)); }
    /// <summary>
    /// Uses the same native constructor as New, but with this pointer as copy_from, so the result
    /// is a separate native object. Afterwards clone == this is false, while ValueEquals compares
    /// their contents; the clone needs its own Delete.
    /// </summary>
    public NTransform Clone() { NativeInvoke.NI(); return new NTransform(Product.Uses32Bit ? NativeMethods.Create32(ManagedInvoke.Data, ptr) : NativeMethods.Create64(ManagedInvoke.Data, ptr)); }

    public bool IsNull { get { return ptr==IntPtr.Zero; } }

    public String AddressString { get { return Utilities.GetAddressString(ptr); } }

    internal IntPtr P { get { return ptr; } }

    /// <summary>
    /// Tests pointer identity, not matrix equality; use ValueEquals to compare values.
    /// </summary>
    public override Boolean Equals(Object obj) { return (obj is NTransform) && (this == (NTransform) obj); }

    /// <summary>
    /// Pointer hash, matching ==. GetValueHash is the content-based counterpart, so a dictionary
    /// keyed by NTransform groups entries by native object, not by matrix.
    /// </summary>
    public override int GetHashCode() { return ptr.GetHashCode(); }

    public static Boolean operator ==(NTransform v0, NTransform v1) { return v0.ptr == v1.ptr; }
    public static bool operator !=(NTransform v0, NTransform v1) { return !(v0 == v1); }

    /// <summary>
    /// Frees the native transform before ManagedInvoke.DecRef. The ptr field is left unchanged, so
    /// IsNull stays false after deletion.
    /// </summary>
    public void Delete() {
      if (Product.Uses32Bit) NativeMethods.Delete32(this.ptr);
      else NativeMethods.Delete64(this.ptr);
      ManagedInvoke.DecRef(ptr);
    }

    /// <summary>
    /// Calls the native comparison with flags 1 and treats any non-zero result as equal.
    /// </summary>
    public Boolean ValueEquals(NTransform other) { return (Product.Uses32Bit?NativeMethods.Compare32(this.ptr, other.ptr, 1):NativeMethods.Compare64(this.ptr, other.ptr, 1)) != 0; }

    /// <summary>
    /// Uses the same native comparison with flags 0 and returns the raw integer unchanged, so its
    /// meaning is whatever the native export defines.
    /// </summary>
    public int Compare(NTransform other) { if (Product.Uses32Bit) return NativeMethods.Compare32(this.ptr, other.ptr, 0); else return NativeMethods.Compare64(this.ptr, other.ptr, 0); }

    /// <summary>
    /// Content hash computed on the native side; unlike GetHashCode, it does not depend on the
    /// pointer.
    /// </summary>
    public int GetValueHash() { if (Product.Uses32Bit) return NativeMethods.GetValueHash32(this.ptr); else return NativeMethods.GetValueHash64(this.ptr); }

    /// <summary>
    /// The setter runs NativeInvoke.NI before the string is passed as a UTF-16 pointer valid only
    /// during the call.
    /// </summary>
    public String String {
      // The getter does not call NativeInvoke.NI; the BSTR result is copied into a managed string
      // and freed by the marshaller.
      get { return Product.Uses32Bit ? NativeMethods.get_String32(this.ptr) : NativeMethods.get_String64(this.ptr); }
      set {
        NativeInvoke.NI();
        if (Product.Uses32Bit) NativeMethods.put_String32(this.ptr, value);
        else NativeMethods.put_String64(this.ptr, value);
      }
    }

    /// <summary>
    /// The native call fills the six ref parameters in place, in the order 11, 12, 21, 22, X, Y.
    /// Because they are ref rather than out, their incoming values are also passed to native code.
    /// </summary>
    public void GetTransform(ref double out11 , ref double out12 , ref double out21 , ref double out22 , ref double outX , ref double outY) {
      if (Product.Uses32Bit) NativeMethods.GetTransform32(this.ptr, ref out11, ref out12, ref out21, ref out22, ref outX, ref outY);
      else NativeMethods.GetTransform64(this.ptr, ref out11, ref out12, ref out21, ref out22, ref outX, ref outY);
    }

    /// <summary>
    /// Replaces the whole matrix with the six given values, in the same order as GetTransform, so
    /// values read there can be written back unchanged.
    /// </summary>
    public void SetTransform(double m11 , double m12 , double m21 , double m22 , double x , double y) {
      if (Product.Uses32Bit) NativeMethods.SetTransform32(this.ptr, m11, m12, m21, m22, x, y);
      else NativeMethods.SetTransform64(this.ptr, m11, m12, m21, m22, x, y);
    }

    /// <summary>
    /// Single-element form: binds the same native export through the v0 import, passing 0 for the
    /// second index pair and a null pointer instead of outV2, so only the returned value is
    /// produced.
    /// </summary>
    public double GetElement(int sourceIndex , int destIndex) {
      if (Product.Uses32Bit) return NativeMethods.GetElement32v0(this.ptr, sourceIndex, destIndex, 0, 0, IntPtr.Zero);
      else return NativeMethods.GetElement64v0(this.ptr, sourceIndex, destIndex, 0, 0, IntPtr.Zero);
    }

    /// <summary>
    /// Two-element form: the call returns the first element, and the native code writes the second
    /// into outV2.
    /// </summary>
    public double GetElement(int sourceIndex , int destIndex , int sourceIndex2 , int destIndex2 , ref double outV2) {
      if (Product.Uses32Bit) return NativeMethods.GetElement32(this.ptr, sourceIndex, destIndex, sourceIndex2, destIndex2, ref outV2);
      else return NativeMethods.GetElement64(this.ptr, sourceIndex, destIndex, sourceIndex2, destIndex2, ref outV2);
    }

    /// <summary>
    /// Reset and the other in-place edits change the native object shared by every copy of this
    /// struct, because all copies hold the same pointer.
    /// </summary>
    public void Reset() {
      if (Product.Uses32Bit) NativeMethods.Reset32(this.ptr);
      else NativeMethods.Reset64(this.ptr);
    }

    /// <summary>
    /// Invert is the only in-place operation that calls NativeInvoke.NI first.
    /// </summary>
    public void Invert() {
      NativeInvoke.NI();
      if (Product.Uses32Bit) NativeMethods.Invert32(this.ptr);
      else NativeMethods.Invert64(this.ptr);
    }

    /// <summary>
    /// Translate, Rotate, Magnify and Skew modify the existing native matrix instead of returning a
    /// new transform; Clone first to keep the original.
    /// </summary>
    public void Translate(double x , double y) {
      if (Product.Uses32Bit) NativeMethods.Translate32(this.ptr, x, y);
      else NativeMethods.Translate64(this.ptr, x, y);
    }

    /// <summary>
    /// Takes the angle in degrees about the point (anchorX, anchorY); RotateRadians takes the angle
    /// in radians instead.
    /// </summary>
    public void Rotate(double degrees , double anchorX , double anchorY) {
      if (Product.Uses32Bit) NativeMethods.Rotate32(this.ptr, degrees, anchorX, anchorY);
      else NativeMethods.Rotate64(this.ptr, degrees, anchorX, anchorY);
    }

    public void RotateRadians(double radians , double anchorX , double anchorY) {
      if (Product.Uses32Bit) NativeMethods.RotateRadians32(this.ptr, radians, anchorX, anchorY);
      else NativeMethods.RotateRadians64(this.ptr, radians, anchorX, anchorY);
    }

    /// <summary>
    /// Scales by scaleX and scaleY about the point (anchorX, anchorY).
    /// </summary>
    public void Magnify(double scaleX , double scaleY , double anchorX , double anchorY) {
      if (Product.Uses32Bit) NativeMethods.Magnify32(this.ptr, scaleX, scaleY, anchorX, anchorY);
      else NativeMethods.Magnify64(this.ptr, scaleX, scaleY, anchorX, anchorY);
    }

    /// <summary>
    /// Skews by skewX and skewY about the point (anchorX, anchorY).
    /// </summary>
    public void Skew(double skewX , double skewY , double anchorX , double anchorY) {
      if (Product.Uses32Bit) NativeMethods.Skew32(this.ptr, skewX, skewY, anchorX, anchorY);
      else NativeMethods.Skew64(this.ptr, skewX, skewY, anchorX, anchorY);
    }

    /// <summary>
    /// The 32-bit and 64-bit imports share entry-point names; the members above choose one per call
    /// with Product.Uses32Bit.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods {
      /// <summary>
      /// copy_from is IntPtr.Zero for New and the source pointer for Clone.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_New", ExactSpelling = true)] public static extern IntPtr Create32(IntPtr doc , IntPtr copy_from);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_New", ExactSpelling = true)] public static extern IntPtr Create64(IntPtr doc , IntPtr copy_from);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Delete", ExactSpelling = true)] public static extern void Delete32(IntPtr transform);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Delete", ExactSpelling = true)] public static extern void Delete64(IntPtr transform);
      /// <summary>
      /// One export serves both ValueEquals (flags 1) and Compare (flags 0).
      /// </summary>
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Compare", ExactSpelling = true)] public static extern int Compare32(IntPtr transform , IntPtr other_transform , int flags);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Compare", ExactSpelling = true)] public static extern int Compare64(IntPtr transform , IntPtr other_transform , int flags);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_GetValueHash", ExactSpelling = true)] public static extern int GetValueHash32(IntPtr transform);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_GetValueHash", ExactSpelling = true)] public static extern int GetValueHash64(IntPtr transform);
      /// <summary>
      /// With BStr return marshalling, the marshaller copies the native string and then frees it.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_get_String", ExactSpelling = true)] [return: MarshalAs(UnmanagedType.BStr)] public static extern String get_String32(IntPtr transform);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_get_String", ExactSpelling = true)] [return: MarshalAs(UnmanagedType.BStr)] public static extern String get_String64(IntPtr transform);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_put_String", ExactSpelling = true)] public static extern void put_String32(IntPtr transform , [MarshalAs(UnmanagedType.LPWStr)] String value);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_put_String", ExactSpelling = true)] public static extern void put_String64(IntPtr transform , [MarshalAs(UnmanagedType.LPWStr)] String value);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_GetTransform", ExactSpelling = true)] public static extern void GetTransform32(IntPtr transform , ref double out11 , ref double out12 , ref double out21 , ref double out22 , ref double outX , ref double outY);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_GetTransform", ExactSpelling = true)] public static extern void GetTransform64(IntPtr transform , ref double out11 , ref double out12 , ref double out21 , ref double out22 , ref double outX , ref double outY);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_SetTransform", ExactSpelling = true)] public static extern void SetTransform32(IntPtr transform , double m11 , double m12 , double m21 , double m22 , double x , double y);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_SetTransform", ExactSpelling = true)] public static extern void SetTransform64(IntPtr transform , double m11 , double m12 , double m21 , double m22 , double x , double y);
      /// <summary>
      /// GetElement has two imports per DLL for one entry point: this one passes outV2 by
      /// reference, and the v0 pair below passes a raw pointer so that IntPtr.Zero can be sent.
      /// </summary>
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_GetElement", ExactSpelling = true)] public static extern double GetElement32(IntPtr transform , int sourceIndex , int destIndex , int sourceIndex2 , int destIndex2 , ref double outV2);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_GetElement", ExactSpelling = true)] public static extern double GetElement64(IntPtr transform , int sourceIndex , int destIndex , int sourceIndex2 , int destIndex2 , ref double outV2);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_GetElement", ExactSpelling = true)] public static extern double GetElement32v0(IntPtr transform , int sourceIndex , int destIndex , int sourceIndex2 , int destIndex2 , IntPtr outV2);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_GetElement", ExactSpelling = true)] public static extern double GetElement64v0(IntPtr transform , int sourceIndex , int destIndex , int sourceIndex2 , int destIndex2 , IntPtr outV2);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Reset", ExactSpelling = true)] public static extern void Reset32(IntPtr transform);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Reset", ExactSpelling = true)] public static extern void Reset64(IntPtr transform);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Invert", ExactSpelling = true)] public static extern void Invert32(IntPtr transform);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Invert", ExactSpelling = true)] public static extern void Invert64(IntPtr transform);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Translate", ExactSpelling = true)] public static extern void Translate32(IntPtr transform , double x , double y);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Translate", ExactSpelling = true)] public static extern void Translate64(IntPtr transform , double x , double y);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Rotate", ExactSpelling = true)] public static extern void Rotate32(IntPtr transform , double degrees , double anchorX , double anchorY);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Rotate", ExactSpelling = true)] public static extern void Rotate64(IntPtr transform , double degrees , double anchorX , double anchorY);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_RotateRadians", ExactSpelling = true)] public static extern void RotateRadians32(IntPtr transform , double radians , double anchorX , double anchorY);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_RotateRadians", ExactSpelling = true)] public static extern void RotateRadians64(IntPtr transform , double radians , double anchorX , double anchorY);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Magnify", ExactSpelling = true)] public static extern void Magnify32(IntPtr transform , double scaleX , double scaleY , double anchorX , double anchorY);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Magnify", ExactSpelling = true)] public static extern void Magnify64(IntPtr transform , double scaleX , double scaleY , double anchorX , double anchorY);
      [DllImport("ABCpdf14-32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Skew", ExactSpelling = true)] public static extern void Skew32(IntPtr transform , double skewX , double skewY , double anchorX , double anchorY);
      [DllImport("ABCpdf14-64.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NTransform_Skew", ExactSpelling = true)] public static extern void Skew64(IntPtr transform , double skewX , double skewY , double anchorX , double anchorY);
    }
  }
}
