/*
 * Exposes native render options as typed properties keyed by XMethod constants. Each property
 * routes through a private GetX or SetValue helper, which dispatches by Product.Uses32Bit to the
 * matching export of the 32-bit or 64-bit library. Booleans travel as ints, while doubles and
 * strings have their own calls. Metadata is the one setting held on the managed side: a nested
 * Managed object keeps the dictionary and a changed flag, and ApplyMetadata must run to serialize
 * it into the native Metadata string. Equality and ManagedInvoke reference tracking depend only on
 * the pointer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf14.Internal;

[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
internal partial struct NRenderOpts : INOwnedPtr, INPtr {
    /// <summary>
    /// Native options handle; every getter, setter and Delete passes it straight to the library.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly IntPtr ptr;
    /// <summary>
    /// A zero pointer gets no Managed object, so the Metadata getter returns null. ApplyMetadata
    /// and the Metadata setter use the field without a check, so they need a non-zero pointer.
    /// </summary>
    internal NRenderOpts(IntPtr p) {
        ptr = p;
        managed = (ptr == IntPtr.Zero) ? null : new Managed();
        ManagedInvoke.AddRef(ptr);
    }
    /// <summary>
    /// Same as the one-argument form except that ManagedInvoke.AddRef is not called;
    /// NRender.Options builds its results this way.
    /// </summary>
    internal NRenderOpts(bool ownPtr, IntPtr p) {
        ptr = p;
        managed = (ptr == IntPtr.Zero) ? null : new Managed();
    }
    sealed partial class Managed {
        /// <summary>
        /// Set whenever the dictionary is handed out or replaced, and cleared by Apply once the
        /// string has been pushed; Apply skips the native call while it is false.
        /// </summary>
        bool changed;
        /// <summary>
        /// Created lazily on the first read; it stays null if it was never read or was explicitly
        /// set to null.
        /// </summary>
        IDictionary<string, string> metadata;
        /// <summary>
        /// The dictionary is handed out to be changed, so it counts as changed from then on.
        /// </summary>
        public IDictionary<string, string> GetMetadata(NRenderOpts opts) {
            // Lazy creation means the first read returns an empty dictionary rather than null.
            if (metadata == null) metadata = new Dictionary<string, string>();
            changed = true;
            return metadata;
        }
        /// <summary>
        /// Stores the caller's instance itself, not a copy. Edits the caller makes after the next
        /// Apply are pushed only if Metadata is read or set again, because only those calls mark it
        /// changed.
        /// </summary>
        public void SetMetadata(IDictionary<string, string> value) {
            metadata = value;
            changed = true;
        }
        /// <summary>
        /// Pushes a changed dictionary to the native options as keys and values, each escaped and
        /// ended by a null character.
        /// </summary>
        public void Apply(NRenderOpts opts) {
            // Nothing has been read or set since the last push, so repeated ApplyMetadata calls do
            // not resend the same string.
            if (!changed) return;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Passed by ref to every AppendEscapeString call, so whatever it is set to carries
            // over from one key or value to the next.
            char[] escape = null;
            if (metadata != null) {
                foreach (KeyValuePair<string, string> pair in metadata) {
                    Utilities.AppendEscapeString(builder, pair.Key, '\0', ref escape);
                    builder.Append('\0');
                    // A null value is written as an empty string, so its pair still ends with its
                    // own null character after the key's separator.
                    Utilities.AppendEscapeString(builder, pair.Value ?? string.Empty, '\0', ref escape);
                    builder.Append('\0');
                }
            }
            // A null dictionary sends null rather than the builder text. An empty, non-null
            // dictionary sends an empty string, so the two cases reach the native call as
            // different values.
            opts.SetValue(XMethod.Metadata, metadata == null ? null : builder.ToString());
            // Cleared only after SetValue returns; if the native call throws, the dictionary stays
            // marked changed and the next Apply tries again.
            changed = false;
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly Managed managed;
    public bool IsNull { get { return ptr == IntPtr.Zero; } }
    internal IntPtr P { get { return ptr; } }
    public override bool Equals(object obj) { return obj is NRenderOpts && this == (NRenderOpts)obj; }
    public override int GetHashCode() { return ptr.GetHashCode(); }
    public static bool operator ==(NRenderOpts v0, NRenderOpts v1) { return v0.ptr == v1.ptr; }
    public static bool operator !=(NRenderOpts v0, NRenderOpts v1) { return !(v0 == v1); }
    public void Delete() {
        if (Product.Uses32Bit)
            Native.DeleteX86(ptr);
        else
            Native.DeleteX64(ptr);
        ManagedInvoke.DecRef(ptr);
    }
    /// <summary>
    /// Every SetValue overload calls NativeInvoke.NI() before reaching the library; the getters and
    /// SetCropBox do not.
    /// </summary>
    void SetValue(int key, double value) {
        NativeInvoke.NI();
        if (Product.Uses32Bit)
            Native.SetDoubleX86(ptr, key, value);
        else
            Native.SetDoubleX64(ptr, key, value);
    }
    /// <summary>
    /// A null string is passed to the native call unchanged; Metadata and OpsToIgnore send null
    /// through here.
    /// </summary>
    void SetValue(int key, string value) {
        NativeInvoke.NI();
        if (Product.Uses32Bit)
            Native.SetStringX86(ptr, key, value);
        else
            Native.SetStringX64(ptr, key, value);
    }
    void SetValue(int key, int value) {
        NativeInvoke.NI();
        if (Product.Uses32Bit)
            Native.SetIntX86(ptr, key, value);
        else
            Native.SetIntX64(ptr, key, value);
    }
    /// <summary>
    /// Booleans are stored as native ints: true writes 1 and false writes 0.
    /// </summary>
    void SetValue(int key, bool value) { SetValue(key, value ? 1 : 0); }
    /// <summary>
    /// Any non-zero native value reads as true, so a stored 2 comes back as true and is written
    /// back as 1.
    /// </summary>
    bool GetBool(int key) { return GetInt(key) != 0; }
    double GetDouble(int key) { return Product.Uses32Bit ? Native.GetDoubleX86(ptr, key) : Native.GetDoubleX64(ptr, key); }
    string GetString(int key) { return Product.Uses32Bit ? Native.GetStringX86(ptr, key) : Native.GetStringX64(ptr, key); }
    int GetInt(int key) { return Product.Uses32Bit ? Native.GetIntX86(ptr, key) : Native.GetIntX64(ptr, key); }
    /// <summary>
    /// Passes the NRect's native pointer rather than its coordinates, so the rectangle must wrap a
    /// live native object when this is called.
    /// </summary>
    public void SetCropBox(NRect rect) {
        if (Product.Uses32Bit)
            Native.SetCropBoxX86(ptr, rect.P);
        else
            Native.SetCropBoxX64(ptr, rect.P);
    }
    /// <summary>
    /// Each property from here on pairs one XMethod key with the native store: the getter reads the
    /// native value and the setter writes it at once, with nothing cached on the managed side.
    /// </summary>
    public double MinStrokedLineWidth { get { return GetDouble(XMethod.MinStrokedLineWidth); } set { SetValue(XMethod.MinStrokedLineWidth, value); } }
    public double DotsPerInch { get { return GetDouble(XMethod.DotsPerInch); } set { SetValue(XMethod.DotsPerInch, value); } }
    public double DotsPerInchX { get { return GetDouble(XMethod.DotsPerInchX); } set { SetValue(XMethod.DotsPerInchX, value); } }
    public double DotsPerInchY { get { return GetDouble(XMethod.DotsPerInchY); } set { SetValue(XMethod.DotsPerInchY, value); } }
    public string ColorSpaceString { get { return GetString(XMethod.ColorSpace); } set { SetValue(XMethod.ColorSpace, value); } }
    public int BitsPerChannel { get { return GetInt(XMethod.BitsPerChannel); } set { SetValue(XMethod.BitsPerChannel, value); } }
    public int ExtraThreads { get { return GetInt(XMethod.ExtraThreads); } set { SetValue(XMethod.ExtraThreads, value); } }
    public int PaletteSize { get { return GetInt(XMethod.PaletteSize); } set { SetValue(XMethod.PaletteSize, value); } }
    public bool AntiAliasText { get { return GetBool(XMethod.AntiAliasText); } set { SetValue(XMethod.AntiAliasText, value); } }
    public bool AntiAliasPolygons { get { return GetBool(XMethod.AntiAliasPolygons); } set { SetValue(XMethod.AntiAliasPolygons, value); } }
    public bool AntiAliasImages { get { return GetBool(XMethod.AntiAliasImages); } set { SetValue(XMethod.AntiAliasImages, value); } }
    public bool AntiAliasScene { get { return GetBool(XMethod.AntiAliasScene); } set { SetValue(XMethod.AntiAliasScene, value); } }
    public int PreserveKOpt { get { return GetInt(XMethod.PreserveKOpt); } set { SetValue(XMethod.PreserveKOpt, value); } }
    public bool PreserveK { get { return GetBool(XMethod.PreserveK); } set { SetValue(XMethod.PreserveK, value); } }
    public bool ResizeImages { get { return GetBool(XMethod.ResizeImages); } set { SetValue(XMethod.ResizeImages, value); } }
    /// <summary>
    /// Stored under the XMethod.AlphaChannel key.
    /// </summary>
    public bool SaveAlpha { get { return GetBool(XMethod.AlphaChannel); } set { SetValue(XMethod.AlphaChannel, value); } }
    public int SaveQuality { get { return GetInt(XMethod.SaveQuality); } set { SetValue(XMethod.SaveQuality, value); } }
    public string IccGray { get { return GetString(XMethod.IccGray); } set { SetValue(XMethod.IccGray, value); } }
    public string IccRgb { get { return GetString(XMethod.IccRgb); } set { SetValue(XMethod.IccRgb, value); } }
    public string IccCmyk { get { return GetString(XMethod.IccCmyk); } set { SetValue(XMethod.IccCmyk, value); } }
    public string IccOutput { get { return GetString(XMethod.IccOutput); } set { SetValue(XMethod.IccOutput, value); } }
    public bool Overprint { get { return GetBool(XMethod.Overprint); } set { SetValue(XMethod.Overprint, value); } }
    public bool DrawAnnotations { get { return GetBool(XMethod.DrawAnnotations); } set { SetValue(XMethod.DrawAnnotations, value); } }
    public string NamedSeparation { get { return GetString(XMethod.NamedSeparation); } set { SetValue(XMethod.NamedSeparation, value); } }
    public string DefaultHalftone { get { return GetString(XMethod.DefaultHalftone); } set { SetValue(XMethod.DefaultHalftone, value); } }
    public bool UseEmbeddedHalftone { get { return GetBool(XMethod.UseEmbeddedHalftone); } set { SetValue(XMethod.UseEmbeddedHalftone, value); } }
    public bool AutoRotate { get { return GetBool(XMethod.AutoRotate); } set { SetValue(XMethod.AutoRotate, value); } }
    public int NumTiffStrips { get { return GetInt(XMethod.NumTiffStrips); } set { SetValue(XMethod.NumTiffStrips, value); } }
    public bool BigImage { get { return GetBool(XMethod.BigImage); } set { SetValue(XMethod.BigImage, value); } }
    public bool TextLayout { get { return GetBool(XMethod.TextLayout); } set { SetValue(XMethod.TextLayout, value); } }
    /// <summary>
    /// No setter, so this value only comes back from the native side.
    /// </summary>
    public string Log { get { return GetString(XMethod.Log); } }
    /// <summary>
    /// The only property held in Managed; its changes reach the native options only when
    /// ApplyMetadata runs.
    /// </summary>
    public IDictionary<string, string> Metadata {
        get {
            // Reading hands out the live dictionary and marks it changed, so in-place edits are
            // picked up by the next ApplyMetadata.
            return managed == null ? null : managed.GetMetadata(this);
        }
        set {
            managed.SetMetadata(value);
        }
    }
    public IList<string> OpsToIgnore {
        get {
            // Splits the stored string at commas and keeps null as null. An empty string yields a
            // list holding one empty entry, since String.Split returns at least one element.
            var ops = GetString(XMethod.OpsToIgnore);
            return (ops != null) ? ops.Split(',') : null;
        }
        set {
            // Joins with XMethod.OpsSeparator; a null list sends null and an empty list sends an
            // empty string.
            SetValue(XMethod.OpsToIgnore, value == null ? null : String.Join(XMethod.OpsSeparator, value));
        }
    }
    public int Depth { get { return GetInt(XMethod.Depth); } set { SetValue(XMethod.Depth, value); } }
    public string Palette { get { return GetString(XMethod.Palette); } set { SetValue(XMethod.Palette, value); } }
    public string Author { get { return GetString(XMethod.Author); } set { SetValue(XMethod.Author, value); } }
    public string Title { get { return GetString(XMethod.Title); } set { SetValue(XMethod.Title, value); } }
    public string Comment { get { return GetString(XMethod.Comment); } set { SetValue(XMethod.Comment, value); } }
    public bool Interlace { get { return GetBool(XMethod.Interlace); } set { SetValue(XMethod.Interlace, value); } }
    public bool Dither { get { return GetBool(XMethod.Dither); } set { SetValue(XMethod.Dither, value); } }
    public string TransparentColor { get { return GetString(XMethod.TransparentColor); } set { SetValue(XMethod.TransparentColor, value); } }
    public string TiffCompression { get { return GetString(XMethod.TiffCompression); } set { SetValue(XMethod.TiffCompression, value); } }
    public bool Progressive { get { return GetBool(XMethod.Progressive); } set { SetValue(XMethod.Progressive, value); } }
    public double EmbedDotsPerInchX { get { return GetDouble(XMethod.EmbedDotsPerInchX); } set { SetValue(XMethod.EmbedDotsPerInchX, value); } }
    public double EmbedDotsPerInchY { get { return GetDouble(XMethod.EmbedDotsPerInchY); } set { SetValue(XMethod.EmbedDotsPerInchY, value); } }
    public string Backdrop { get { return GetString(XMethod.Backdrop); } set { SetValue(XMethod.Backdrop, value); } }
    /// <summary>
    /// Stored under the XMethod.FontSub key.
    /// </summary>
    public string FontSubstitutions { get { return GetString(XMethod.FontSub); } set { SetValue(XMethod.FontSub, value); } }
    public int RenderingIntent { get { return GetInt(XMethod.RenderingIntent); } set { SetValue(XMethod.RenderingIntent, value); } }
    public bool AllowIntentChanges { get { return GetBool(XMethod.AllowIntentChanges); } set { SetValue(XMethod.AllowIntentChanges, value); } }
    public int FlateCompression { get { return GetInt(XMethod.FlateCompression); } set { SetValue(XMethod.FlateCompression, value); } }
    public int PngFilters { get { return GetInt(XMethod.PngFilters); } set { SetValue(XMethod.PngFilters, value); } }
    public int Type4FunctionCacheSize { get { return GetInt(XMethod.Type4FunctionCacheSize); } set { SetValue(XMethod.Type4FunctionCacheSize, value); } }
    public int Compatibility { get { return GetInt(XMethod.Compatibility); } set { SetValue(XMethod.Compatibility, value); } }
    /// <summary>
    /// Serializes the metadata dictionary into the native Metadata value. Call it after any
    /// Metadata read or write for the change to take effect.
    /// </summary>
    public void ApplyMetadata() { managed.Apply(this); }
    /// <summary>
    /// Each native function has two imports with the same entry point, one per library, and callers
    /// choose between them by Product.Uses32Bit. SuppressUnmanagedCodeSecurity skips the code
    /// access security stack walk on each call.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    static class Native {
        #region NRenderOpts_Delete(IntPtr handle)
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NRenderOpts_Delete", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteX86(IntPtr handle);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NRenderOpts_Delete", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteX64(IntPtr handle);

        #endregion
        #region NRenderOpts_SetDouble(IntPtr handle, int key, double value)
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NRenderOpts_SetDouble", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetDoubleX86(IntPtr handle, int key, double value);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NRenderOpts_SetDouble", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetDoubleX64(IntPtr handle, int key, double value);

        #endregion
        #region NRenderOpts_SetString(IntPtr handle, int key, string value)
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NRenderOpts_SetString", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetStringX86(IntPtr handle, int key, String value);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NRenderOpts_SetString", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetStringX64(IntPtr handle, int key, String value);

        #endregion
        #region NRenderOpts_SetInt(IntPtr handle, int key, int value)
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NRenderOpts_SetInt", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetIntX86(IntPtr handle, int key, int value);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NRenderOpts_SetInt", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetIntX64(IntPtr handle, int key, int value);

        #endregion
        #region NRenderOpts_GetDouble(IntPtr handle, int key)
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NRenderOpts_GetDouble", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Double GetDoubleX86(IntPtr handle, int key);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NRenderOpts_GetDouble", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Double GetDoubleX64(IntPtr handle, int key);

        #endregion
        #region NRenderOpts_GetString(IntPtr handle, int key)
        /// <summary>
        /// MarshalAs BStr on the return makes the marshaller copy the native string into a managed
        /// one and then free the BSTR.
        /// </summary>
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NRenderOpts_GetString", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern String GetStringX86(IntPtr handle, int key);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NRenderOpts_GetString", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern String GetStringX64(IntPtr handle, int key);

        #endregion
        #region NRenderOpts_GetInt(IntPtr handle, int key)
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NRenderOpts_GetInt", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 GetIntX86(IntPtr handle, int key);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NRenderOpts_GetInt", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 GetIntX64(IntPtr handle, int key);

        #endregion
        #region NRenderOpts_SetCropBox(IntPtr handle, IntPtr rect)
        /// <summary>
        /// Takes the rectangle as a native handle rather than as marshalled coordinates.
        /// </summary>
        [DllImport("ABCpdf14-32.dll", EntryPoint = "NRenderOpts_SetCropBox", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCropBoxX86(IntPtr handle, IntPtr rect);
        [DllImport("ABCpdf14-64.dll", EntryPoint = "NRenderOpts_SetCropBox", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCropBoxX64(IntPtr handle, IntPtr rect);

        #endregion
    }
}
