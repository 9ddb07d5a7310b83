/*
 * Wraps a native color object, held only as a raw pointer, and forwards every read, write,
 * comparison and copy to the 32-bit or 64-bit native library. Each member checks Product.Uses32Bit
 * on every call and picks the matching import from the nested NativeMethods class; both libraries
 * export the same entry-point names. Lifetime is handled by reference counting through
 * ManagedInvoke: the private constructor adds a reference, and Delete frees the native object and
 * then drops a reference. Equality operators compare addresses, while ValueEquals, Compare and
 * GetValueHash ask the native side about color values.
 */
#pragma warning disable CS0067,CS0109,CS1591,CS1572,CS1573

using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf13.Internal
{
    /// <summary>
    /// Because this is a struct, copying an NColor copies only the pointer, so every copy refers to
    /// the same native object and a Delete through one copy affects all of them; default(NColor)
    /// holds a zero pointer.
    /// </summary>
    [SecuritySafeCritical]
    [StructLayout(LayoutKind.Auto)]
    internal struct NColor : INOwnedPtr, INPtr
    {
        /// <summary>
        /// The only state of the wrapper: the native object's address, hidden from debugger
        /// variable views so the debugger never shows it as a member.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IntPtr ptr;
        /// <summary>
        /// Adds a reference through ManagedInvoke.AddRef as soon as the pointer is stored, so a
        /// wrapper built here holds its own count that the DecRef in Delete later releases.
        /// </summary>
        private NColor(IntPtr p)
        {
            this.ptr = p;
            ManagedInvoke.AddRef(this.ptr);
        }
        /// <summary>
        /// Stores p as given with no AddRef call, unlike the private constructor, so the reference
        /// count is left exactly as the caller had it.
        /// </summary>
        internal NColor(bool ownPtr, IntPtr p)
        {
            this.ptr = p;
        }
        /// <summary>
        /// True for default(NColor) or any wrapper built on a zero pointer; Delete does not reset
        /// ptr, so this stays false after a Delete.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return (this.ptr == IntPtr.Zero);
            }
        }
        /// <summary>
        /// Formatting of the address is left entirely to Utilities.GetAddressString; no native call
        /// is made.
        /// </summary>
        public String AddressString
        {
            get
            {
                return Utilities.GetAddressString(this.ptr);
            }
        }
        /// <summary>
        /// Hands out the raw pointer for other internal code that must pass it to native calls;
        /// reading it changes no reference count.
        /// </summary>
        internal IntPtr P
        {
            get
            {
                return this.ptr;
            }
        }
        /// <summary>
        /// Identity equality: a null or non-NColor argument gives false, otherwise the result is
        /// the pointer comparison in operator ==. Two distinct native objects with the same color
        /// give false here; ValueEquals is the value test.
        /// </summary>
        public override bool Equals(object obj)
        {
            return !(obj is NColor) ? false : ((NColor)this) == ((NColor)obj);
        }
        /// <summary>
        /// Hashes the address, which keeps it consistent with Equals and ==, so wrappers of the
        /// same native object land in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ptr.GetHashCode();
        }
        /// <summary>
        /// Compares addresses only, with no native call, so it works on null wrappers too: two
        /// default(NColor) values are equal.
        /// </summary>
        public static bool operator ==(NColor v0, NColor v1)
        {
            return v0.ptr == v1.ptr;
        }
        /// <summary>
        /// Exact negation of operator ==, again by address only.
        /// </summary>
        public static bool operator !=(NColor v0, NColor v1)
        {
            return v0.ptr != v1.ptr;
        }
        /// <summary>
        /// Frees the native object in the library chosen by Product.Uses32Bit, then releases the
        /// managed reference count for the same address.
        /// </summary>
        public void Delete()
        {
            if (Product.Uses32Bit)
                NativeMethods.Delete32(ptr);
            else
                NativeMethods.Delete64(ptr);
            // Runs after the native delete and uses the stale address only as a key for
            // ManagedInvoke; ptr itself is left unchanged.
            ManagedInvoke.DecRef(this.ptr);
        }
        /// <summary>
        /// Asks the native compare in mode 1 and turns its int result into a bool: a result of 0
        /// gives false, any other value such as 1 or -1 gives true.
        /// </summary>
        public bool ValueEquals(NColor other)
        {
            return (Product.Uses32Bit ? NativeMethods.Compare32(ptr, other.ptr, 1) : NativeMethods.Compare64(ptr, other.ptr, 1)) != 0;
        }
        /// <summary>
        /// Same native entry point as ValueEquals but in mode 0, and the int result is returned
        /// unchanged, so its meaning (sign or exact value) is fixed by the native side.
        /// </summary>
        public int Compare(NColor other)
        {
            if (Product.Uses32Bit)
                return NativeMethods.Compare32(ptr, other.ptr, 0);
            else
                return NativeMethods.Compare64(ptr, other.ptr, 0);
        }
        /// <summary>
        /// Hash of the color value computed natively, as opposed to GetHashCode, which hashes the
        /// address.
        /// </summary>
        public int GetValueHash()
        {
            if (Product.Uses32Bit)
                return NativeMethods.GetValueHash32(ptr);
            else
                return NativeMethods.GetValueHash64(ptr);
        }
        /// <summary>
        /// Write-only here: the value goes to the native object as a UTF-16 string through the
        /// Unicode marshalling set on the import.
        /// </summary>
        public string String
        {
            set
            {
                // NativeInvoke.NI() runs before every write in this setter and in the channel,
                // Name, ComponentCount and ColorSpace setters; the Alpha, AlphaD, SetComponent and
                // CopyColor paths do not call it.
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutString32(ptr, value);
                else
                    NativeMethods.PutString64(ptr, value);
            }
        }
        /// <summary>
        /// Red, Green and Blue are write-only int setters; each passes the value straight through
        /// with no range check here, so any limits are enforced, if at all, by the native side.
        /// </summary>
        public int Red
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutRed32(ptr, value);
                else
                    NativeMethods.PutRed64(ptr, value);
            }
        }
        public int Green
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutGreen32(ptr, value);
                else
                    NativeMethods.PutGreen64(ptr, value);
            }
        }
        public int Blue
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutBlue32(ptr, value);
                else
                    NativeMethods.PutBlue64(ptr, value);
            }
        }
        /// <summary>
        /// Single gray level, write-only, passed through as an int with no managed range check.
        /// </summary>
        public int Gray
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutGray32(ptr, value);
                else
                    NativeMethods.PutGray64(ptr, value);
            }
        }
        /// <summary>
        /// Cyan, Magenta, Yellow and Black follow the same pattern as the RGB setters: NI first,
        /// then one int passed to the native put for that channel.
        /// </summary>
        public int Cyan
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutCyan32(ptr, value);
                else
                    NativeMethods.PutCyan64(ptr, value);
            }
        }
        public int Magenta
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutMagenta32(ptr, value);
                else
                    NativeMethods.PutMagenta64(ptr, value);
            }
        }
        public int Yellow
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutYellow32(ptr, value);
                else
                    NativeMethods.PutYellow64(ptr, value);
            }
        }
        public int Black
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutBlack32(ptr, value);
                else
                    NativeMethods.PutBlack64(ptr, value);
            }
        }
        /// <summary>
        /// Alpha as an int, readable and writable; unlike the channel setters its setter does not
        /// call NativeInvoke.NI() before the native write.
        /// </summary>
        public int Alpha
        {
            get
            {
                if (Product.Uses32Bit)
                    return NativeMethods.GetAlpha32(ptr);
                else
                    return NativeMethods.GetAlpha64(ptr);
            }
            set
            {
                if (Product.Uses32Bit)
                    NativeMethods.PutAlpha32(ptr, value);
                else
                    NativeMethods.PutAlpha64(ptr, value);
            }
        }
        /// <summary>
        /// Alpha as a double, read and written through its own native pair, separate from the int
        /// Alpha property; the conversion between the two is done natively.
        /// </summary>
        public double AlphaD
        {
            get
            {
                if (Product.Uses32Bit)
                    return NativeMethods.GetAlphaD32(ptr);
                else
                    return NativeMethods.GetAlphaD64(ptr);
            }
            set
            {
                if (Product.Uses32Bit)
                    NativeMethods.PutAlphaD32(ptr, value);
                else
                    NativeMethods.PutAlphaD64(ptr, value);
            }
        }
        /// <summary>
        /// Write-only name string, marshalled as UTF-16 like the String setter, with NI called
        /// before the write.
        /// </summary>
        public string Name
        {
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutName32(ptr, value);
                else
                    NativeMethods.PutName64(ptr, value);
            }
        }
        /// <summary>
        /// The getter reads the count directly; the setter calls NativeInvoke.NI() first and then
        /// writes the new count.
        /// </summary>
        public int ComponentCount
        {
            get
            {
                if (Product.Uses32Bit)
                    return NativeMethods.GetComponentCount32(ptr);
                else
                    return NativeMethods.GetComponentCount64(ptr);
            }
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutComponentCount32(ptr, value);
                else
                    NativeMethods.PutComponentCount64(ptr, value);
            }
        }
        /// <summary>
        /// Reads one component as a double; index is passed through unchecked, so valid indexes are
        /// set by the native side, presumably tied to ComponentCount.
        /// </summary>
        public double GetComponent(int index)
        {
            if (Product.Uses32Bit)
                return NativeMethods.GetComponent32(ptr, index);
            else
                return NativeMethods.GetComponent64(ptr, index);
        }
        /// <summary>
        /// Writes one component by index without a range check or an NI call; the index and value
        /// go to the native put unchanged.
        /// </summary>
        public void SetComponent(int index, double value)
        {
            if (Product.Uses32Bit)
                NativeMethods.PutComponent32(ptr, index, value);
            else
                NativeMethods.PutComponent64(ptr, index, value);
        }
        /// <summary>
        /// Color space as a plain int code whose meanings are defined by the native library; the
        /// setter calls NI before writing, the getter does not.
        /// </summary>
        public int ColorSpace
        {
            get
            {
                if (Product.Uses32Bit)
                    return NativeMethods.GetColorSpace32(ptr);
                else
                    return NativeMethods.GetColorSpace64(ptr);
            }
            set
            {
                NativeInvoke.NI();
                if (Product.Uses32Bit)
                    NativeMethods.PutColorSpace32(ptr, value);
                else
                    NativeMethods.PutColorSpace64(ptr, value);
            }
        }
        /// <summary>
        /// Static so it can take two wrappers; color.ptr goes as the native p argument and
        /// other.ptr as the native other argument, in that order, and no reference counts change.
        /// </summary>
        public static void CopyColor(NColor color, NColor other)
        {
            if (Product.Uses32Bit)
                NativeMethods.CopyColor32(color.ptr, other.ptr);
            else
                NativeMethods.CopyColor64(color.ptr, other.ptr);
        }
        /// <summary>
        /// Suppresses the runtime's unmanaged-code permission stack walk for every import in this
        /// class, which makes each P/Invoke call cheaper.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            /// <summary>
            /// Every import uses Cdecl, Unicode strings, ExactSpelling (so no A or W suffix is
            /// searched for) and SetLastError; the 32 and 64 entries differ only in the library
            /// file they load.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_New", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern IntPtr New32(IntPtr p, IntPtr other);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_New", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern IntPtr New64(IntPtr p, IntPtr other);
            /// <summary>
            /// Native free used by Delete; the managed reference release happens separately in
            /// Delete.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_Delete", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void Delete32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_Delete", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void Delete64(IntPtr p);
            /// <summary>
            /// The mode argument selects the kind of comparison: Compare passes 0 and ValueEquals
            /// passes 1.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_Compare", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int Compare32(IntPtr p, IntPtr other, int mode);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_Compare", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int Compare64(IntPtr p, IntPtr other, int mode);
            /// <summary>
            /// Native value hash backing GetValueHash.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_GetValueHash", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetValueHash32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_GetValueHash", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetValueHash64(IntPtr p);
            /// <summary>
            /// BStr return marshalling turns the native BSTR into a managed string and frees the
            /// BSTR, so callers get an ordinary string with nothing to release.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_String", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern String GetString32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_String", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern String GetString64(IntPtr p);
            /// <summary>
            /// The managed string is marshalled as a UTF-16 pointer because of CharSet.Unicode; the
            /// same applies to PutName.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_String", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutString32(IntPtr p, string value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_String", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutString64(IntPtr p, string value);
            /// <summary>
            /// Red, Green, Blue, Gray and the four CMYK channels each have a get and put pair
            /// taking or returning an int, with the same attributes as every other import.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Red", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetRed32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Red", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetRed64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Red", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutRed32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Red", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutRed64(IntPtr p, int value);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Green", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetGreen32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Green", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetGreen64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Green", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutGreen32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Green", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutGreen64(IntPtr p, int value);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Blue", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetBlue32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Blue", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetBlue64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Blue", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutBlue32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Blue", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutBlue64(IntPtr p, int value);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Gray", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetGray32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Gray", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetGray64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Gray", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutGray32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Gray", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutGray64(IntPtr p, int value);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Cyan", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetCyan32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Cyan", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetCyan64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Cyan", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutCyan32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Cyan", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutCyan64(IntPtr p, int value);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Magenta", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetMagenta32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Magenta", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetMagenta64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Magenta", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutMagenta32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Magenta", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutMagenta64(IntPtr p, int value);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Yellow", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetYellow32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Yellow", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetYellow64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Yellow", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutYellow32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Yellow", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutYellow64(IntPtr p, int value);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Black", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetBlack32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Black", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetBlack64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Black", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutBlack32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Black", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutBlack64(IntPtr p, int value);
            /// <summary>
            /// Int alpha pair used by the Alpha property.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Alpha", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetAlpha32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Alpha", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetAlpha64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Alpha", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutAlpha32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Alpha", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutAlpha64(IntPtr p, int value);
            /// <summary>
            /// Double alpha getter; its put counterpart is declared further down, after the Name
            /// pair.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_AlphaD", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern double GetAlphaD32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_AlphaD", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern double GetAlphaD64(IntPtr p);
            /// <summary>
            /// Name getter, returned as a BSTR and converted the same way as GetString.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Name", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern String GetName32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Name", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern String GetName64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Name", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutName32(IntPtr p, string value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Name", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutName64(IntPtr p, string value);
            /// <summary>
            /// Double alpha setter used by the AlphaD property.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_AlphaD", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutAlphaD32(IntPtr p, double value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_AlphaD", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutAlphaD64(IntPtr p, double value);
            /// <summary>
            /// Component count pair used by ComponentCount.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_ComponentCount", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetComponentCount32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_ComponentCount", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetComponentCount64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_ComponentCount", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutComponentCount32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_ComponentCount", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutComponentCount64(IntPtr p, int value);
            /// <summary>
            /// Indexed component access: the getter returns a double, the setter takes the index
            /// and the double value.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_Component", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern double GetComponent32(IntPtr p, int index);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_Component", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern double GetComponent64(IntPtr p, int index);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_Component", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutComponent32(IntPtr p, int index, double value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_Component", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutComponent64(IntPtr p, int index, double value);
            /// <summary>
            /// Color space code pair used by the ColorSpace property.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_get_ColorSpace", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetColorSpace32(IntPtr p);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_get_ColorSpace", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int GetColorSpace64(IntPtr p);
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_put_ColorSpace", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutColorSpace32(IntPtr p, int value);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_put_ColorSpace", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void PutColorSpace64(IntPtr p, int value);
            /// <summary>
            /// Takes the two native pointers in the order CopyColor passes them, p first and other
            /// second.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NColor_CopyColor", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void CopyColor32(IntPtr p, IntPtr other);
            [DllImport("ABCpdf13-64.dll", EntryPoint = "NColor_CopyColor", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern void CopyColor64(IntPtr p, IntPtr other);
        }
    }
}
