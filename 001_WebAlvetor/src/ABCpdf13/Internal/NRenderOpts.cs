/*
 * Exposes a native rendering-options object as typed .NET properties. Each property casts an
 * XMethod member to an int selector and passes it to a typed accessor for double, int, bool or
 * string, which calls the matching export in the DLL chosen by Product.Uses32Bit. Booleans cross
 * as 1 and 0, and string lists cross as one comma-joined string. Metadata is held on the managed
 * side in an Ownables instance, created with any non-null pointer and shared by every copy of the
 * struct because it is a reference type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf13.Internal
{
    [StructLayout(LayoutKind.Auto)]
    [SecuritySafeCritical]
    internal partial struct NRenderOpts : INOwnedPtr, INPtr
    {
        /// <summary>
        /// Native options pointer; IntPtr.Zero means no object. The typed accessors pass it to
        /// native code without checking IsNull.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IntPtr _p;
        /// <summary>
        /// Companion object for metadata. Both constructors set it to null exactly when _p is zero
        /// and otherwise create a new instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Ownables _o;

        /// <summary>
        /// Use this overload when the wrapper should hold a ManagedInvoke reference: it calls
        /// AddRef, which Delete later balances with DecRef.
        /// </summary>
        internal NRenderOpts(IntPtr p)
        {
            _p = p;
            _o = _p == IntPtr.Zero ? null : new Ownables();

            ManagedInvoke.AddRef(_p);
        }

        /// <summary>
        /// Unlike the single-argument constructor, this one does not call ManagedInvoke.AddRef;
        /// NRender.Options builds its result this way. It still creates Ownables for a non-null
        /// pointer, so Metadata behaves the same for both kinds of wrapper.
        /// </summary>
        internal NRenderOpts(bool ownPtr, IntPtr p)
        {
            _p = p;
            _o = _p == IntPtr.Zero ? null : new Ownables();
        }

        public bool IsNull
        {
            get { return _p == IntPtr.Zero; }
        }

        internal IntPtr P
        {
            get { return _p; }
        }


        public override bool Equals(object obj)
        {
            return obj is NRenderOpts && this == (NRenderOpts)obj;
        }

        public override int GetHashCode()
        {
            return _p.GetHashCode();
        }


        public static bool operator ==(NRenderOpts v0, NRenderOpts v1)
        {
            return v0._p == v1._p;
        }


        /// <summary>
        /// Frees the native object first, then drops the ManagedInvoke reference. _p is left
        /// unchanged, so neither this struct nor any copy of it may be used afterwards.
        /// </summary>
        public void Delete()
        {
            if (Product.Uses32Bit)
                NativeMethods.NRenderOpts_Delete(_p);
            else
                NativeMethods.NRenderOpts_Delete_64(_p);

            ManagedInvoke.DecRef(_p);
        }

        /// <summary>
        /// Every numeric setter funnels through one of these typed helpers. i is an XMethod value
        /// cast to int that names the option on the native side. The value is passed through
        /// without any range check here, so validation, if any, happens natively.
        /// </summary>
        private void SetDouble(int i, double d)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
                NativeMethods.NRenderOpts_SetDouble(_p, i, d);
            else
                NativeMethods.NRenderOpts_SetDouble_64(_p, i, d);
        }

        /// <summary>
        /// With CharSet.Unicode the string is marshaled as a UTF-16 pointer, and a null string
        /// reaches native code as a null pointer; this is how OpsToIgnore passes a null list.
        /// </summary>
        private void SetString(int i, string s)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
                NativeMethods.NRenderOpts_SetString(_p, i, s);
            else
                NativeMethods.NRenderOpts_SetString_64(_p, i, s);
        }


        /// <summary>
        /// Besides the int properties, SetBool also lands here, so int and bool options share one
        /// native setter.
        /// </summary>
        private void SetInt(int i, int n)
        {
            NativeInvoke.NI();
            if (Product.Uses32Bit)
                NativeMethods.NRenderOpts_SetInt(_p, i, n);
            else
                NativeMethods.NRenderOpts_SetInt_64(_p, i, n);
        }

        /// <summary>
        /// true is stored as 1 and false as 0, through the same native slot that SetInt uses.
        /// </summary>
        private void SetBool(int i, bool b)
        {
            SetInt(i, b ? 1 : 0);
        }

        /// <summary>
        /// Any non-zero stored int reads as true. For example, 2 written through SetInt with the
        /// same selector reads back here as true, and only 0 reads as false.
        /// </summary>
        private bool GetBool(int i)
        {
            return GetInt(i) != 0;
        }

        /// <summary>
        /// Hands native code rect.P, the rectangle's pointer, rather than its coordinates. Unlike
        /// the typed setters, it does not call NativeInvoke.NI before the native call.
        /// </summary>
        public void SetCropBox(NRect rect)
        {
            if (Product.Uses32Bit)
                NativeMethods.NRenderOpts_SetCropBox(_p, rect.P);
            else
                NativeMethods.NRenderOpts_SetCropBox_64(_p, rect.P);
        }


        /// <summary>
        /// Each property below reads and writes one XMethod selector. A value read back is whatever
        /// the native object now holds for that selector, not a managed copy of what was last set.
        /// </summary>
        public double MinStrokedLineWidth
        {
            get { return GetDouble((int)XMethod.MinStrokedLineWidth); }
            set { SetDouble((int)XMethod.MinStrokedLineWidth, value); }
        }

        public double DotsPerInch
        {
            get { return GetDouble((int)XMethod.DotsPerInch); }
            set { SetDouble((int)XMethod.DotsPerInch, value); }
        }

        public double DotsPerInchX
        {
            get { return GetDouble((int)XMethod.DotsPerInchX); }
            set { SetDouble((int)XMethod.DotsPerInchX, value); }
        }

        public double DotsPerInchY
        {
            get { return GetDouble((int)XMethod.DotsPerInchY); }
            set { SetDouble((int)XMethod.DotsPerInchY, value); }
        }

        /// <summary>
        /// The property name and selector differ here: ColorSpaceString uses XMethod.ColorSpace.
        /// </summary>
        public string ColorSpaceString
        {
            get { return GetString((int)XMethod.ColorSpace); }
            set { SetString((int)XMethod.ColorSpace, value); }
        }

        public int BitsPerChannel
        {
            get { return GetInt((int)XMethod.BitsPerChannel); }
            set { SetInt((int)XMethod.BitsPerChannel, value); }
        }

        public int ExtraThreads
        {
            get { return GetInt((int)XMethod.ExtraThreads); }
            set { SetInt((int)XMethod.ExtraThreads, value); }
        }

        public int PaletteSize
        {
            get { return GetInt((int)XMethod.PaletteSize); }
            set { SetInt((int)XMethod.PaletteSize, value); }
        }

        public bool AntiAliasText
        {
            get { return GetBool((int)XMethod.AntiAliasText); }
            set { SetBool((int)XMethod.AntiAliasText, value); }
        }

        public bool AntiAliasPolygons
        {
            get { return GetBool((int)XMethod.AntiAliasPolygons); }
            set { SetBool((int)XMethod.AntiAliasPolygons, value); }
        }

        public bool AntiAliasImages
        {
            get { return GetBool((int)XMethod.AntiAliasImages); }
            set { SetBool((int)XMethod.AntiAliasImages, value); }
        }

        public bool AntiAliasScene
        {
            get { return GetBool((int)XMethod.AntiAliasScene); }
            set { SetBool((int)XMethod.AntiAliasScene, value); }
        }

        /// <summary>
        /// PreserveKOpt and PreserveK are separate selectors, the first carried as an int and the
        /// second as a bool; this code reads and writes them independently.
        /// </summary>
        public int PreserveKOpt
        {
            get { return GetInt((int)XMethod.PreserveKOpt); }
            set { SetInt((int)XMethod.PreserveKOpt, value); }
        }

        public bool PreserveK
        {
            get { return GetBool((int)XMethod.PreserveK); }
            set { SetBool((int)XMethod.PreserveK, value); }
        }

        public bool ResizeImages
        {
            get { return GetBool((int)XMethod.ResizeImages); }
            set { SetBool((int)XMethod.ResizeImages, value); }
        }

        /// <summary>
        /// SaveAlpha reads and writes the XMethod.AlphaChannel selector, not one named after the
        /// property.
        /// </summary>
        public bool SaveAlpha
        {
            get { return GetBool((int)XMethod.AlphaChannel); }
            set { SetBool((int)XMethod.AlphaChannel, value); }
        }

        public int SaveQuality
        {
            get { return GetInt((int)XMethod.SaveQuality); }
            set { SetInt((int)XMethod.SaveQuality, value); }
        }

        public string IccGray
        {
            get { return GetString((int)XMethod.IccGray); }
            set { SetString((int)XMethod.IccGray, value); }
        }

        public string IccRgb
        {
            get { return GetString((int)XMethod.IccRgb); }
            set { SetString((int)XMethod.IccRgb, value); }
        }

        public string IccCmyk
        {
            get { return GetString((int)XMethod.IccCmyk); }
            set { SetString((int)XMethod.IccCmyk, value); }
        }

        public string IccOutput
        {
            get { return GetString((int)XMethod.IccOutput); }
            set { SetString((int)XMethod.IccOutput, value); }
        }

        public bool Overprint
        {
            get { return GetBool((int)XMethod.Overprint); }
            set { SetBool((int)XMethod.Overprint, value); }
        }

        public bool DrawAnnotations
        {
            get { return GetBool((int)XMethod.DrawAnnotations); }
            set { SetBool((int)XMethod.DrawAnnotations, value); }
        }

        public string NamedSeparation
        {
            get { return GetString((int)XMethod.NamedSeparation); }
            set { SetString((int)XMethod.NamedSeparation, value); }
        }

        public string DefaultHalftone
        {
            get { return GetString((int)XMethod.DefaultHalftone); }
            set { SetString((int)XMethod.DefaultHalftone, value); }
        }

        public bool UseEmbeddedHalftone
        {
            get { return GetBool((int)XMethod.UseEmbeddedHalftone); }
            set { SetBool((int)XMethod.UseEmbeddedHalftone, value); }
        }


        public bool AutoRotate
        {
            get { return GetBool((int)XMethod.AutoRotate); }
            set { SetBool((int)XMethod.AutoRotate, value); }
        }

        public int NumTiffStrips
        {
            get { return GetInt((int)XMethod.NumTiffStrips); }
            set { SetInt((int)XMethod.NumTiffStrips, value); }
        }

        public bool BigImage
        {
            get { return GetBool((int)XMethod.BigImage); }
            set { SetBool((int)XMethod.BigImage, value); }
        }

        public bool TextLayout
        {
            get { return GetBool((int)XMethod.TextLayout); }
            set { SetBool((int)XMethod.TextLayout, value); }
        }

        /// <summary>
        /// Read-only: there is no setter, so its text can change only from the native side.
        /// </summary>
        public string Log
        {
            get { return GetString((int)XMethod.Log); }
        }

        #region Metadata handling

        /// <summary>
        /// The getter returns null when the pointer is null, because _o is then null. The setter
        /// and ApplyMetadata use _o without that check and so require a non-null pointer.
        /// </summary>
        public IDictionary<string, string> Metadata
        {
            set { _o.SetMetadata(value); }
            get
            {
                if (_o == null)
                    return null;
                return _o.GetMetadata(this);
            }
        }

        /// <summary>
        /// Passes this struct to the shared Ownables. Because all copies share _o, calling it on
        /// any copy works on the same stored metadata.
        /// </summary>
        public void ApplyMetadata()
        {
            _o.ApplyMetadata(this);
        }

        #endregion

        #region StringArrayOpt interface

        /// <summary>
        /// The list is stored natively as a single comma-joined string under XMethod.OpsToIgnore.
        /// </summary>
        public IList<string> OpsToIgnore
        {
            get
            {
                string s = GetString((int)XMethod.OpsToIgnore);
                // Splitting is on commas only. Stored "a,b" reads back as ["a", "b"], an empty
                // string reads back as a one-element list holding "", and a null string reads back
                // as null.
                return s == null ? null : s.Split(',');
            }
            // A null list is sent as a null string, and ["a", "b"] becomes "a,b". An entry that
            // itself contains a comma comes back as two entries on the next read.
            set { SetString((int)XMethod.OpsToIgnore, value == null ? null : string.Join(",", (IEnumerable<string>)value)); }
        }

        #endregion

        public int Depth
        {
            get { return GetInt((int)XMethod.Depth); }
            set { SetInt((int)XMethod.Depth, value); }
        }

        public string Palette
        {
            get { return GetString((int)XMethod.Palette); }
            set { SetString((int)XMethod.Palette, value); }
        }

        public string Author
        {
            get { return GetString((int)XMethod.Author); }
            set { SetString((int)XMethod.Author, value); }
        }

        public string Title
        {
            get { return GetString((int)XMethod.Title); }
            set { SetString((int)XMethod.Title, value); }
        }

        public string Comment
        {
            get { return GetString((int)XMethod.Comment); }
            set { SetString((int)XMethod.Comment, value); }
        }

        public bool Interlace
        {
            get { return GetBool((int)XMethod.Interlace); }
            set { SetBool((int)XMethod.Interlace, value); }
        }

        public bool Dither
        {
            get { return GetBool((int)XMethod.Dither); }
            set { SetBool((int)XMethod.Dither, value); }
        }

        public string TransparentColor
        {
            get { return GetString((int)XMethod.TransparentColor); }
            set { SetString((int)XMethod.TransparentColor, value); }
        }

        public string TiffCompression
        {
            get { return GetString((int)XMethod.TiffCompression); }
            set { SetString((int)XMethod.TiffCompression, value); }
        }

        public bool Progressive
        {
            get { return GetBool((int)XMethod.Progressive); }
            set { SetBool((int)XMethod.Progressive, value); }
        }

        public double EmbedDotsPerInchX
        {
            get { return GetDouble((int)XMethod.EmbedDotsPerInchX); }
            set { SetDouble((int)XMethod.EmbedDotsPerInchX, value); }
        }

        public double EmbedDotsPerInchY
        {
            get { return GetDouble((int)XMethod.EmbedDotsPerInchY); }
            set { SetDouble((int)XMethod.EmbedDotsPerInchY, value); }
        }

        public string Backdrop
        {
            get { return GetString((int)XMethod.Backdrop); }
            set { SetString((int)XMethod.Backdrop, value); }
        }

        public int RenderingIntent
        {
            get { return GetInt((int)XMethod.RenderingIntent); }
            set { SetInt((int)XMethod.RenderingIntent, value); }
        }

        public bool AllowIntentChanges
        {
            get { return GetBool((int)XMethod.AllowIntentChanges); }
            set { SetBool((int)XMethod.AllowIntentChanges, value); }
        }

        public int FlateCompression
        {
            get { return GetInt((int)XMethod.FlateCompression); }
            set { SetInt((int)XMethod.FlateCompression, value); }
        }

        public int PngFilters
        {
            get { return GetInt((int)XMethod.PngFilters); }
            set { SetInt((int)XMethod.PngFilters, value); }
        }

        public int Type4FunctionCacheSize
        {
            get { return GetInt((int)XMethod.Type4FunctionCacheSize); }
            set { SetInt((int)XMethod.Type4FunctionCacheSize, value); }
        }

        public int Compatibility
        {
            get { return GetInt((int)XMethod.Compatibility); }
            set { SetInt((int)XMethod.Compatibility, value); }
        }

        #region Ownables class

        private sealed partial class Ownables
        {
            /// <summary>
            /// Fields of the metadata holder that Metadata and ApplyMetadata reach through _o.
            /// Because this is a class, every copy of one NRenderOpts sees the same values.
            /// </summary>
            private bool _modified;
            private IDictionary<string, string> _metadata;
        }

        #endregion

        /// <summary>
        /// Each entry point is declared twice with the same EntryPoint name, once per DLL, and the
        /// wrappers pick between them with Product.Uses32Bit. SuppressUnmanagedCodeSecurity skips
        /// the security stack walk on each call.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NRenderOpts_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRenderOpts_Delete(IntPtr p);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NRenderOpts_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRenderOpts_Delete_64(IntPtr p);

            [DllImport("ABCpdf13-32.dll", EntryPoint = "NRenderOpts_SetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRenderOpts_SetDouble(IntPtr p, int i, double d);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NRenderOpts_SetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRenderOpts_SetDouble_64(IntPtr p, int i, double d);

            [DllImport("ABCpdf13-32.dll", EntryPoint = "NRenderOpts_SetString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRenderOpts_SetString(IntPtr p, int i, string s);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NRenderOpts_SetString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRenderOpts_SetString_64(IntPtr p, int i, string s);

            [DllImport("ABCpdf13-32.dll", EntryPoint = "NRenderOpts_SetInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRenderOpts_SetInt(IntPtr p, int i, int n);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NRenderOpts_SetInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRenderOpts_SetInt_64(IntPtr p, int i, int n);

            [DllImport("ABCpdf13-32.dll", EntryPoint = "NRenderOpts_GetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern double NRenderOpts_GetDouble(IntPtr p, int i);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NRenderOpts_GetDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern double NRenderOpts_GetDouble_64(IntPtr p, int i);

            /// <summary>
            /// BStr return marshaling converts the native BSTR to a .NET string and frees the
            /// native copy. A null BSTR arrives as null, which OpsToIgnore turns into a null list.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NRenderOpts_GetString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NRenderOpts_GetString(IntPtr p, int i);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NRenderOpts_GetString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string NRenderOpts_GetString_64(IntPtr p, int i);

            [DllImport("ABCpdf13-32.dll", EntryPoint = "NRenderOpts_GetInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NRenderOpts_GetInt(IntPtr p, int i);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NRenderOpts_GetInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int NRenderOpts_GetInt_64(IntPtr p, int i);

            /// <summary>
            /// The rectangle crosses as a raw pointer, taken from NRect.P by SetCropBox.
            /// </summary>
            [DllImport("ABCpdf13-32.dll", EntryPoint = "NRenderOpts_SetCropBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRenderOpts_SetCropBox(IntPtr p, IntPtr rect);

            [DllImport("ABCpdf13-64.dll", EntryPoint = "NRenderOpts_SetCropBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void NRenderOpts_SetCropBox_64(IntPtr p, IntPtr rect);
        }
    }
}
