/*
 * Wraps native font-store handles and the HTML rendering settings kept on a document. NFontStore
 * holds a raw native pointer and sends each call to the 32-bit or 64-bit library entry point,
 * chosen by Product.Uses32Bit. Creation through New or Clone is paired with ManagedInvoke.AddRef,
 * and Delete with ManagedInvoke.DecRef. Fonts enter a store one at a time through AddFont, from
 * another store through AddFonts, or from a FontUtils stored font, and leave through a callback
 * that fills a list. NHtmlOptions holds no settings itself: every property reads or writes an info
 * value on its NDoc, and FromData and ToData move them all in one fixed binary order.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf14.Internal {
	#region Source/Internal/NFontStore.cs
	[StructLayout(LayoutKind.Auto)]
	[SecuritySafeCritical]
	internal partial struct NFontStore : INOwnedPtr, INPtr {
		/// <summary>
		/// Property selectors passed as the Int32 type argument of the native set_PropInt32 entry
		/// point; the enum value is cast to Int32 at each call.
		/// </summary>
		public enum Prop : int {
			IsReadOnly = 1
		}

		/// <summary>
		/// Every native entry point has two bindings that differ only in the library they load;
		/// each caller picks one at run time with Product.Uses32Bit. Both bindings always take
		/// ManagedInvoke.Data as the first argument and the store pointer as the second.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class Proc {
			/// <summary>
			/// New doubles as the copy entry point: the second argument is a source store pointer,
			/// which New passes as IntPtr.Zero and Clone passes as this store's pointer.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_New")]
			public static extern IntPtr Private_NFontStore_New32(IntPtr data, IntPtr w32);
			[DllImport("ABCpdf14-64.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_New")]
			public static extern IntPtr Private_NFontStore_New64(IntPtr data, IntPtr w32);

			[DllImport("ABCpdf14-32.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_Delete")]
			public static extern void Private_NFontStore_Delete32(IntPtr data, IntPtr w32);
			[DllImport("ABCpdf14-64.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_Delete")]
			public static extern void Private_NFontStore_Delete64(IntPtr data, IntPtr w32);

			/// <summary>
			/// This overload passes the value as a pointer so that get_PropInt32 can send
			/// IntPtr.Zero and read the property instead of writing it.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_set_PropInt32")]
			public static extern Int32 Private_NFontStore_set_PropInt32_32(IntPtr data, IntPtr w32, Int32 A_P0_type, Int32 A_P1_index, IntPtr A_P2_val);
			[DllImport("ABCpdf14-64.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_set_PropInt32")]
			public static extern Int32 Private_NFontStore_set_PropInt32_64(IntPtr data, IntPtr w32, Int32 A_P0_type, Int32 A_P1_index, IntPtr A_P2_val);
			/// <summary>
			/// This overload passes the value by reference and is the one set_PropInt32 uses to
			/// write.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_set_PropInt32")]
			public static extern Int32 Private_NFontStore_set_PropInt32_32(IntPtr data, IntPtr w32, Int32 A_P0_type, Int32 A_P1_index, ref Int32 A_P2_val);
			[DllImport("ABCpdf14-64.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_set_PropInt32")]
			public static extern Int32 Private_NFontStore_set_PropInt32_64(IntPtr data, IntPtr w32, Int32 A_P0_type, Int32 A_P1_index, ref Int32 A_P2_val);

			/// <summary>
			/// The delegate is called back from native code once for each font reported, with the
			/// refCon value handed back to it.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_GetSolelyOwnedFonts")]
			public static extern Int32 Private_NFontStore_GetSolelyOwnedFonts32(IntPtr data, IntPtr w32, NFont.ReturnFontDelegate A_P0_enumProcPtr, IntPtr A_P1_refCon);
			[DllImport("ABCpdf14-64.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_GetSolelyOwnedFonts")]
			public static extern Int32 Private_NFontStore_GetSolelyOwnedFonts64(IntPtr data, IntPtr w32, NFont.ReturnFontDelegate A_P0_enumProcPtr, IntPtr A_P1_refCon);

			/// <summary>
			/// The first two arguments let native code call back with a font; AddFont passes a null
			/// delegate, a zero refCon and a null font type, and supplies only the existing font
			/// pointer.
			/// </summary>
			[DllImport("ABCpdf14-32.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_AddFont")]
			public static extern IntPtr Private_NFontStore_AddFont32(IntPtr data, IntPtr w32, NFont.ReturnFontDelegate A_P0_fontProc, IntPtr A_P1_refCon, IntPtr A_P2_fontObject, string A_P3_fontType);
			[DllImport("ABCpdf14-64.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_AddFont")]
			public static extern IntPtr Private_NFontStore_AddFont64(IntPtr data, IntPtr w32, NFont.ReturnFontDelegate A_P0_fontProc, IntPtr A_P1_refCon, IntPtr A_P2_fontObject, string A_P3_fontType);

			[DllImport("ABCpdf14-32.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_AddFonts")]
			public static extern Int32 Private_NFontStore_AddFonts32(IntPtr data, IntPtr w32, IntPtr A_P0_arrayPtr);
			[DllImport("ABCpdf14-64.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NFontStore_AddFonts")]
			public static extern Int32 Private_NFontStore_AddFonts64(IntPtr data, IntPtr w32, IntPtr A_P0_arrayPtr);
		}

		/// <summary>
		/// Sequential layout with a one-byte Boolean gives this struct a fixed field order and
		/// size, so it can be handed to native code as a block.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct Access {
			/// <summary>
			/// Raw copy of the store pointer; building an Access makes no ManagedInvoke.AddRef
			/// call, so it does not keep the store alive.
			/// </summary>
			public IntPtr Store;
			[MarshalAs(UnmanagedType.U1)]
			public Boolean PrivateOnly;

			/// <summary>
			/// Copies the store's pointer as it is at this moment; a later Delete on the store is
			/// not reflected here.
			/// </summary>
			public Access(NFontStore store, Boolean privateOnly) {
				this.Store = store.ptr;
				this.PrivateOnly = privateOnly;
			}
		}

		/// <summary>
		/// The native store handle; IntPtr.Zero means the struct wraps no store.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private IntPtr ptr;

		/// <summary>
		/// Takes a reference with ManagedInvoke.AddRef, which Delete later releases with
		/// ManagedInvoke.DecRef; New and Clone both construct through here.
		/// </summary>
		private NFontStore(IntPtr a) { ptr = a; ManagedInvoke.AddRef(ptr); }

		/// <summary>
		/// Wraps an existing pointer without taking a reference, unlike the private constructor.
		/// </summary>
		internal NFontStore(bool ownPtr, IntPtr p) {
			ptr = p;
		}

		/// <summary>
		/// True only when no native store is wrapped, as with the default value of the struct.
		/// </summary>
		public Boolean IsNull { get { return ptr == IntPtr.Zero; } }
		internal IntPtr P { get { return ptr; } }

		/// <summary>
		/// Two stores are equal exactly when they wrap the same native pointer, matching operator
		/// ==.
		/// </summary>
		public override bool Equals(object obj) {
			return (obj is NFontStore && this == (NFontStore)obj);
		}

		/// <summary>
		/// Hashes the pointer, so equal stores hash alike.
		/// </summary>
		public override int GetHashCode() {
			return ptr.GetHashCode();
		}

		public static Boolean operator ==(NFontStore v0, NFontStore v1) {
			return v0.ptr == v1.ptr;
		}

		public static Boolean operator !=(NFontStore v0, NFontStore v1) {
			return v0.ptr != v1.ptr;
		}

		/// <summary>
		/// Deletes the native store, then releases the reference taken at construction. The struct
		/// keeps its ptr value afterwards, and every copy holds the same value, so IsNull stays
		/// false on all of them.
		/// </summary>
		public void Delete() {
			if (Product.Uses32Bit) Proc.Private_NFontStore_Delete32((ManagedInvoke.Data), ptr);
			else Proc.Private_NFontStore_Delete64((ManagedInvoke.Data), ptr);
			ManagedInvoke.DecRef(ptr);
		}

		/// <summary>
		/// Passing IntPtr.Zero as the source creates an empty store rather than a copy.
		/// </summary>
		public static NFontStore New() {
			NativeInvoke.NI();
			return new NFontStore(Product.Uses32Bit ? Proc.Private_NFontStore_New32((ManagedInvoke.Data), IntPtr.Zero) : Proc.Private_NFontStore_New64((ManagedInvoke.Data), IntPtr.Zero));
		}

		/// <summary>
		/// A new store holding the fonts of this one.
		/// </summary>
		public NFontStore Clone() {
			NativeInvoke.NI();
			return new NFontStore(Product.Uses32Bit ? Proc.Private_NFontStore_New32((ManagedInvoke.Data), ptr) : Proc.Private_NFontStore_New64((ManagedInvoke.Data), ptr));
		}

		/// <summary>
		/// A null value pointer reads the property instead of writing it.
		/// </summary>
		public int get_PropInt32(Prop type, Int32 index) {
			return Product.Uses32Bit ? Proc.Private_NFontStore_set_PropInt32_32((ManagedInvoke.Data), ptr, (Int32)type, index, IntPtr.Zero) : Proc.Private_NFontStore_set_PropInt32_64((ManagedInvoke.Data), ptr, (Int32)type, index, IntPtr.Zero);
		}

		/// <summary>
		/// Adds every font of the other store to this one.
		/// </summary>
		public int AddFonts(NFontStore other) {
			// Passes the other store's raw pointer to native code; the int returned is the native
			// result.
			NativeInvoke.NI();
			return Product.Uses32Bit ? Proc.Private_NFontStore_AddFonts32((ManagedInvoke.Data), ptr, other.ptr) : Proc.Private_NFontStore_AddFonts64((ManagedInvoke.Data), ptr, other.ptr);
		}

		public IntPtr AddFont(NFont font) {
			NativeInvoke.NI();
			// Adds a single font by its native pointer and returns the pointer the native call
			// yields.
			return Product.Uses32Bit ? Proc.Private_NFontStore_AddFont32((ManagedInvoke.Data), ptr, null, IntPtr.Zero, font.P, null) : Proc.Private_NFontStore_AddFont64((ManagedInvoke.Data), ptr, null, IntPtr.Zero, font.P, null);
		}

		/// <summary>
		/// The fonts that no other store holds, which go when this store goes.
		/// </summary>
		public System.Collections.Generic.List<NFont.XConstruct> GetSolelyOwnedFonts() {
			// The maker's Add method is the callback; each call from native code appends one entry
			// to maker.Fonts.
			NFont.FontMaker maker = new NFont.FontMaker { Fonts = new System.Collections.Generic.List<NFont.XConstruct>() };
			// The native return value is not used; the result is only what the callback collected,
			// and it is an empty list if no callback arrives.
			if (Product.Uses32Bit) Proc.Private_NFontStore_GetSolelyOwnedFonts32((ManagedInvoke.Data), ptr, maker.Add, IntPtr.Zero); else Proc.Private_NFontStore_GetSolelyOwnedFonts64((ManagedInvoke.Data), ptr, maker.Add, IntPtr.Zero);
			return maker.Fonts;
		}

		/// <summary>
		/// Packs the store pointer and the privateOnly flag into an Access for native calls.
		/// </summary>
		public Access GetAccess(bool privateOnly) {
			return new Access(this, privateOnly);
		}

		/// <summary>
		/// Writes the value through the by-reference overload; the native return value is
		/// discarded.
		/// </summary>
		public void set_PropInt32(Prop type, Int32 index, Int32 val) {
			NativeInvoke.NI();
			if (Product.Uses32Bit) Proc.Private_NFontStore_set_PropInt32_32((ManagedInvoke.Data), ptr, (Int32)type, index, ref val);
			else Proc.Private_NFontStore_set_PropInt32_64((ManagedInvoke.Data), ptr, (Int32)type, index, ref val);
		}

		/// <summary>
		/// Adds the primary font and every non-null font of the stored array to this store, and
		/// returns how many AddFont calls were made.
		/// </summary>
		public int AddFonts<XFontT>(FontUtils.FontShare<XFontT>.StoredFont stored) where XFontT : class, INPtrCapsule<NFont>, FontUtils.IStorableFont {
			int res = 0;

			XFontT font = stored.Font;
			XFontT[] fonts = stored.Fonts;

			// With no array, only the primary font is added, if it is non-null.
			if (fonts != null) {
				for (int i = 0; i < fonts.Length; i++) {
					XFontT item = fonts[i];
					if (item != null) {
						// Example: Fonts = [a, null, b] and Font = a adds a and b and returns 2;
						// with Font = c it adds a, b, then c and returns 3. Matching is by
						// reference, so two array slots holding the same object are each added.
						if (object.ReferenceEquals(font, item)) font = null; // avoid duplicating primary
						this.AddFont(item.NPtr);
						res++;
					}
				}
			}

			// Runs after the loop, so a primary font not found in the array is added last.
			if (font != null) {
				this.AddFont(font.NPtr);
				res++;
			}

			return res;
		}
	}
	#endregion
	#region Source/Internal/NHtmlOptions.cs
	/// <summary>
	/// Typed view over the HTML settings stored as info values on an NDoc; a copy of this struct
	/// reads and writes the same document.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct NHtmlOptions : INPtr {

		/// <summary>
		/// The document that owns every setting; this struct keeps no other state.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private NDoc doc;

		internal NHtmlOptions(NDoc doc) {
			this.doc = doc;
		}

		/// <summary>
		/// Null exactly when the underlying document is null.
		/// </summary>
		public Boolean IsNull { get { return doc.IsNull; } }

		/// <summary>
		/// Equality and hashing forward to the document, so two views over one document compare
		/// equal.
		/// </summary>
		public override bool Equals(object obj) {
			return (obj is NHtmlOptions && this == (NHtmlOptions)obj);
		}

		public override int GetHashCode() {
			return doc.GetHashCode();
		}

		public static Boolean operator ==(NHtmlOptions v0, NHtmlOptions v1) {
			return v0.doc == v1.doc;
		}

		public static Boolean operator !=(NHtmlOptions v0, NHtmlOptions v1) {
			return v0.doc != v1.doc;
		}

		/// <summary>
		/// Each property forwards to the matching typed GetInfo or SetInfo call on doc, with object
		/// id 0 and its own AM.A argument. Reading a property always goes to the document, so a
		/// change made through another view of the same document shows up at once.
		/// </summary>
		public int BrowserWidth { get { return doc.GetInfoInt(0, AM.A(1512792565), null); } set { doc.SetInfoInt(0, AM.A(1512792565), value); } }
		public String LogonName { get { return doc.GetInfo(0, AM.A(1512792538), null); } set { doc.SetInfo(0, AM.A(1512792538), value); } }
		public String LogonPassword { get { return doc.GetInfo(0, AM.A(1513017985), null); } set { doc.SetInfo(0, AM.A(1513017985), value); } }
		public String BaseURI { get { return doc.GetInfo(0, AM.A(1512792533), null); } set { doc.SetInfo(0, AM.A(1512792533), value); } }
		public Boolean AddLinks { get { return doc.GetInfoBool(0, AM.A(1512792487)); } set { doc.SetInfoBool(0, AM.A(1512792487), value); } }
		/// <summary>
		/// AddIDs and AddNames are tri-state: null is kept as a distinct value through
		/// GetInfoOptBool and SetInfoOptBool, not folded into false.
		/// </summary>
		public Boolean? AddIDs { get { return doc.GetInfoOptBool(0, AM.A(1512792502)); } set { doc.SetInfoOptBool(0, AM.A(1512792502), value); } }
		public Boolean? AddNames { get { return doc.GetInfoOptBool(0, AM.A(1512792451)); } set { doc.SetInfoOptBool(0, AM.A(1512792451), value); } }
		public Boolean AddForms { get { return doc.GetInfoBool(0, AM.A(1512792466)); } set { doc.SetInfoBool(0, AM.A(1512792466), value); } }
		public Boolean AddMovies { get { return doc.GetInfoBool(0, AM.A(1512792429)); } set { doc.SetInfoBool(0, AM.A(1512792429), value); } }
		public Boolean AddTags { get { return doc.GetInfoBool(0, AM.A(1512792445)); } set { doc.SetInfoBool(0, AM.A(1512792445), value); } }
		/// <summary>
		/// UseTheme and NoTheme are read-only views of bits 0x1 and 0x2 of the single theme
		/// integer; they are written together through SetTheme.
		/// </summary>
		public Boolean UseTheme { get { return ((GetTheme() & 0x1) != 0); } }
		public Boolean NoTheme { get { return ((GetTheme() & 0x2) != 0); } }
		public Boolean TargetLinks { get { return doc.GetInfoBool(0, AM.A(1512792399)); } set { doc.SetInfoBool(0, AM.A(1512792399), value); } }
		public Boolean MakeFieldNamesUnique { get { return doc.GetInfoBool(0, AM.A(1512792413)); } set { doc.SetInfoBool(0, AM.A(1512792413), value); } }
		public Boolean FontSubstitute { get { return doc.GetInfoBool(0, AM.A(1512792376)); } set { doc.SetInfoBool(0, AM.A(1512792376), value); } }
		public Boolean FontEmbed { get { return doc.GetInfoBool(0, AM.A(1512792322)); } set { doc.SetInfoBool(0, AM.A(1512792322), value); } }
		public Boolean FontSubset { get { return doc.GetInfoBool(0, AM.A(1512792343)); } set { doc.SetInfoBool(0, AM.A(1512792343), value); } }
		public Boolean FontProtection { get { return doc.GetInfoBool(0, AM.A(1512793829)); } set { doc.SetInfoBool(0, AM.A(1512793829), value); } }
		public int ImageQuality { get { return doc.GetInfoInt(0, AM.A(1512793806), null); } set { doc.SetInfoInt(0, AM.A(1512793806), value); } }
		public int Timeout { get { return doc.GetInfoInt(0, AM.A(1512793821), null); } set { doc.SetInfoInt(0, AM.A(1512793821), value); } }
		public int ContentCount { get { return doc.GetInfoInt(0, AM.A(1512793762), null); } set { doc.SetInfoInt(0, AM.A(1512793762), value); } }
		public int RetryCount { get { return doc.GetInfoInt(0, AM.A(1512793777), null); } set { doc.SetInfoInt(0, AM.A(1512793777), value); } }
		public Boolean Paged { get { return doc.GetInfoBool(0, AM.A(1512793754)); } set { doc.SetInfoBool(0, AM.A(1512793754), value); } }
		public Boolean HideBackground { get { return doc.GetInfoBool(0, AM.A(1512793707)); } set { doc.SetInfoBool(0, AM.A(1512793707), value); } }
		public String HttpAdditionalHeaders { get { return doc.GetInfo(0, AM.A(1512793712), null); } set { doc.SetInfo(0, AM.A(1512793712), value); } }
		public String UserAgent { get { return doc.GetInfo(0, AM.A(1512793692), null); } set { doc.SetInfo(0, AM.A(1512793692), value); } }
		public String OnLoadScript { get { return doc.GetInfo(0, AM.A(1512793638), null); } set { doc.SetInfo(0, AM.A(1512793638), value); } }
		public int RequestMethod { get { return doc.GetInfoInt(0, AM.A(1512793653), null); } set { doc.SetInfoInt(0, AM.A(1512793653), value); } }
		public Boolean NoCookie { get { return doc.GetInfoBool(0, AM.A(1512793628)); } set { doc.SetInfoBool(0, AM.A(1512793628), value); } }
		public Boolean ReloadPage { get { return doc.GetInfoBool(0, AM.A(1512794095)); } set { doc.SetInfoBool(0, AM.A(1512794095), value); } }
		/// <summary>
		/// Stored as an int on the document and cast to and from HtmlEngine, so any stored integer
		/// reads back as an HtmlEngine value whether or not it is named.
		/// </summary>
		public HtmlEngine Engine { get { return (HtmlEngine)doc.GetInfoInt(0, AM.A(1512794108), null); } set { doc.SetInfoInt(0, AM.A(1512794108), (int)value); } }
		public int Media { get { return doc.GetInfoInt(0, AM.A(1512794061), null); } set { doc.SetInfoInt(0, AM.A(1512794061), value); } }
		public int CoerceVector { get { return doc.GetInfoInt(0, AM.A(1512794073), null); } set { doc.SetInfoInt(0, AM.A(1512794073), value); } }
		public int DisableVectorCoercion { get { return doc.GetInfoInt(0, AM.A(1512794028), null); } set { doc.SetInfoInt(0, AM.A(1512794028), value); } }
		public Boolean HostWebBrowser { get { return doc.GetInfoBool(0, AM.A(1512793992)); } set { doc.SetInfoBool(0, AM.A(1512793992), value); } }
		public Boolean DeactivateWebBrowser { get { return doc.GetInfoBool(0, AM.A(1512794013)); } set { doc.SetInfoBool(0, AM.A(1512794013), value); } }
		public int PageLoadMethod { get { return doc.GetInfoInt(0, AM.A(1512793976), null); } set { doc.SetInfoInt(0, AM.A(1512793976), value); } }
		public int TransferModule { get { return doc.GetInfoInt(0, AM.A(1512793933), null); } set { doc.SetInfoInt(0, AM.A(1512793933), value); } }
		public Boolean UseScript { get { return doc.GetInfoBool(0, AM.A(1512793942)); } set { doc.SetInfoBool(0, AM.A(1512793942), value); } }
		public Boolean UseActiveX { get { return doc.GetInfoBool(0, AM.A(1512793894)); } set { doc.SetInfoBool(0, AM.A(1512793894), value); } }
		public Boolean UseJava { get { return doc.GetInfoBool(0, AM.A(1512793911)); } set { doc.SetInfoBool(0, AM.A(1512793911), value); } }
		public Boolean UseVideo { get { return doc.GetInfoBool(0, AM.A(1512793857)); } set { doc.SetInfoBool(0, AM.A(1512793857), value); } }
		public Boolean UseResync { get { return doc.GetInfoBool(0, AM.A(1512793872)); } set { doc.SetInfoBool(0, AM.A(1512793872), value); } }
		public Boolean UseNoCache { get { return doc.GetInfoBool(0, AM.A(1512793312)); } set { doc.SetInfoBool(0, AM.A(1512793312), value); } }
		public Boolean PageCacheEnabled { get { return doc.GetInfoBool(0, AM.A(1512793329)); } set { doc.SetInfoBool(0, AM.A(1512793329), value); } }
		public int PageCacheExpiry { get { return doc.GetInfoInt(0, AM.A(1512793285), null); } set { doc.SetInfoInt(0, AM.A(1512793285), value); } }
		public int PageCacheSize { get { return doc.GetInfoInt(0, AM.A(1512793257), null); } set { doc.SetInfoInt(0, AM.A(1512793257), value); } }
		public int MaxAtomicImageSize { get { return doc.GetInfoInt(0, AM.A(1512793273), null); } set { doc.SetInfoInt(0, AM.A(1512793273), value); } }
		public Boolean DoMarkup { get { return doc.GetInfoBool(0, AM.A(1512793222)); } set { doc.SetInfoBool(0, AM.A(1512793222), value); } }
		public Boolean AdjustLayout { get { return doc.GetInfoBool(0, AM.A(1512793239)); } set { doc.SetInfoBool(0, AM.A(1512793239), value); } }
		public Boolean AutoTruncate { get { return doc.GetInfoBool(0, AM.A(1512793210)); } set { doc.SetInfoBool(0, AM.A(1512793210), value); } }
		public Boolean ImprovePageBreakAvoid { get { return doc.GetInfoBool(0, AM.A(1512793165)); } set { doc.SetInfoBool(0, AM.A(1512793165), value); } }
		public Boolean ImprovePageBreakInTable { get { return doc.GetInfoBool(0, AM.A(1512793129)); } set { doc.SetInfoBool(0, AM.A(1512793129), value); } }
		public Boolean NoDefaultBackground { get { return doc.GetInfoBool(0, AM.A(1512793099)); } set { doc.SetInfoBool(0, AM.A(1512793099), value); } }
		public Boolean NoSnapRounding { get { return doc.GetInfoBool(0, AM.A(1512793109)); } set { doc.SetInfoBool(0, AM.A(1512793109), value); } }
		public int InitialWidth { get { return doc.GetInfoInt(0, AM.A(1512793598), null); } set { doc.SetInfoInt(0, AM.A(1512793598), value); } }
		public int BreakZoneSize { get { return doc.GetInfoInt(0, AM.A(1512793537), null); } set { doc.SetInfoInt(0, AM.A(1512793537), value); } }
		public int BreakMethod { get { return doc.GetInfoInt(0, AM.A(1512793557), null); } set { doc.SetInfoInt(0, AM.A(1512793557), value); } }
		public int RepaintDelay { get { return doc.GetInfoInt(0, AM.A(1512793531), null); } set { doc.SetInfoInt(0, AM.A(1512793531), value); } }
		public int RepaintTimeout { get { return doc.GetInfoInt(0, AM.A(1512793474), null); } set { doc.SetInfoInt(0, AM.A(1512793474), value); } }
		public Boolean DisableWebSecurity { get { return doc.GetInfoBool(0, AM.A(1512793451)); } set { doc.SetInfoBool(0, AM.A(1512793451), value); } }
		public Boolean IgnoreCertErrors { get { return doc.GetInfoBool(0, AM.A(1512793456)); } set { doc.SetInfoBool(0, AM.A(1512793456), value); } }
		public Boolean UseProxyServer { get { return doc.GetInfoBool(0, AM.A(1512793438)); } set { doc.SetInfoBool(0, AM.A(1512793438), value); } }
		public String JsonPreferences { get { return doc.GetInfo(0, AM.A(1512793379), null); } set { doc.SetInfo(0, AM.A(1512793379), value); } }
		public int AddImagePolicy { get { return doc.GetInfoInt(0, AM.A(1512793353), null); } set { doc.SetInfoInt(0, AM.A(1512793353), value); } }
		public int MSHtmlBootstrap { get { return doc.GetInfoInt(0, AM.A(1512793362), null); } set { doc.SetInfoInt(0, AM.A(1512793362), value); } }
		public Boolean DisableFireShield { get { return doc.GetInfoBool(0, AM.A(1512807140)); } set { doc.SetInfoBool(0, AM.A(1512807140), value); } }
		/// <summary>
		/// The combined theme integer; ToData writes this value and FromData restores it with
		/// SetTheme(int).
		/// </summary>
		public int GetTheme() { return doc.GetInfoInt(0, AM.A(1512807116), null); }
		public void SetTheme(int v) { doc.SetInfoInt(0, AM.A(1512807116), v); }
		/// <summary>
		/// Example: useTheme true and noTheme false gives 1, both false gives 0, and both true
		/// gives 3, so UseTheme and NoTheme then both read true.
		/// </summary>
		public void SetTheme(bool useTheme, bool noTheme) { int v = 0; if (useTheme) v += 1; if (noTheme) v += 2; SetTheme(v); }
		/// <summary>
		/// These three methods perform an action by reading an info value and discarding the
		/// returned string.
		/// </summary>
		public void PageCacheClear() { doc.GetInfo(0, AM.A(1512807135), null); }
		public void PageCachePurge() { doc.GetInfo(0, AM.A(1512807084), null); }
		public void LinkPages() { doc.GetInfo(0, AM.A(1512807101), null); }
		/// <summary>
		/// The tag list comes back as one escaped string, which
		/// Utilities.UnescapeStringToStringArray splits using the AM.A separator argument.
		/// </summary>
		public String[] GetTagIDs(int id) { return Utilities.UnescapeStringToStringArray(doc.GetInfo(id, AM.A(1512807053), null), AM.A(1512994191)); }
		/// <summary>
		/// An empty result gives null rather than an empty array; otherwise each element is one
		/// rectangle string between semicolons, left unparsed. Example: "a;b" gives two entries.
		/// </summary>
		public String[] GetTagRects(int id) { String v = doc.GetInfo(id, AM.A(1512807056), null); return v != String.Empty ? v.Split(';') : null; }
		public String[] GetTagUntransformedRects(int id) { String v = doc.GetInfo(id, AM.A(1512807015), null); return v != String.Empty ? v.Split(';') : null; }
		/// <summary>
		/// Unlike the settings, these per-item reads pass the caller's id instead of 0.
		/// </summary>
		public int GetHttpStatusCode(int id) { return doc.GetInfoInt(id, AM.A(1512806989), null); }
		public String GetScriptReturn(int id) { return doc.GetInfo(id, AM.A(1512806998), null); }

		#region Data
		/// <summary>
		/// Reads one tri-state byte: values 0 to 127 give a Boolean (0 is false, 1 to 127 are true)
		/// and 128 to 255 give null. Example: 1 gives true, 0 gives false, 255 gives null.
		/// </summary>
		static Boolean? Evaluate(System.IO.BinaryReader reader) {
			byte v = reader.ReadByte();
			return v < 128 ? new Boolean?(v > 0) : null;
		}

		/// <summary>
		/// Writes null as 255, true as 1 and false as 0, each of which the reader above maps back
		/// to the same value.
		/// </summary>
		static void Evaluate(System.IO.BinaryWriter writer, Boolean? v) {
			byte bv = !v.HasValue ? (byte)255 : ((byte)(v.Value ? 1 : 0));
			writer.Write(bv);
		}

		/// <summary>
		/// Applies settings in exactly the order ToData writes them; a field added, removed or
		/// moved in one method must change in the other, or every later field is read from the
		/// wrong bytes. Each value is set on the document as soon as it is read, so if the data
		/// runs out early BinaryReader throws an EndOfStreamException and the settings read before
		/// that stay applied.
		/// </summary>
		public void FromData(byte[] data) {
			using (System.IO.MemoryStream mem = new System.IO.MemoryStream(data)) {
				using (System.IO.BinaryReader reader = new System.IO.BinaryReader(mem)) {
					// The fixed-size fields come first: four-byte integers and one-byte Booleans,
					// with the two tri-state values in their own one-byte format.
					Engine = (HtmlEngine)reader.ReadInt32();
					AddForms = reader.ReadBoolean();
					// Uses the tri-state byte format, not ReadBoolean, so a stored null survives
					// the round trip.
					AddIDs = Evaluate(reader);
					AddLinks = reader.ReadBoolean();
					AddMovies = reader.ReadBoolean();
					AddNames = Evaluate(reader);
					AddTags = reader.ReadBoolean();
					AdjustLayout = reader.ReadBoolean();
					AutoTruncate = reader.ReadBoolean();
					BreakMethod = reader.ReadInt32();
					BreakZoneSize = reader.ReadInt32();
					BrowserWidth = reader.ReadInt32();
					CoerceVector = reader.ReadInt32();
					ContentCount = reader.ReadInt32();
					DeactivateWebBrowser = reader.ReadBoolean();
					DisableVectorCoercion = reader.ReadInt32();
					DisableWebSecurity = reader.ReadBoolean();
					DoMarkup = reader.ReadBoolean();
					FontEmbed = reader.ReadBoolean();
					FontProtection = reader.ReadBoolean();
					FontSubset = reader.ReadBoolean();
					FontSubstitute = reader.ReadBoolean();
					HideBackground = reader.ReadBoolean();
					HostWebBrowser = reader.ReadBoolean();
					IgnoreCertErrors = reader.ReadBoolean();
					ImageQuality = reader.ReadInt32();
					ImprovePageBreakAvoid = reader.ReadBoolean();
					ImprovePageBreakInTable = reader.ReadBoolean();
					InitialWidth = reader.ReadInt32();
					MakeFieldNamesUnique = reader.ReadBoolean();
					MaxAtomicImageSize = reader.ReadInt32();
					Media = reader.ReadInt32();
					NoCookie = reader.ReadBoolean();
					NoDefaultBackground = reader.ReadBoolean();
					NoSnapRounding = reader.ReadBoolean();
					PageCacheEnabled = reader.ReadBoolean();
					PageCacheExpiry = reader.ReadInt32();
					PageCacheSize = reader.ReadInt32();
					Paged = reader.ReadBoolean();
					PageLoadMethod = reader.ReadInt32();
					ReloadPage = reader.ReadBoolean();
					RepaintDelay = reader.ReadInt32();
					RepaintTimeout = reader.ReadInt32();
					RequestMethod = reader.ReadInt32();
					RetryCount = reader.ReadInt32();
					TargetLinks = reader.ReadBoolean();
					// The theme travels as its combined integer, restoring both theme flags at
					// once.
					SetTheme(reader.ReadInt32());
					Timeout = reader.ReadInt32();
					TransferModule = reader.ReadInt32();
					UseActiveX = reader.ReadBoolean();
					UseJava = reader.ReadBoolean();
					UseNoCache = reader.ReadBoolean();
					UseProxyServer = reader.ReadBoolean();
					UseResync = reader.ReadBoolean();
					UseScript = reader.ReadBoolean();
					UseVideo = reader.ReadBoolean();
					AddImagePolicy = reader.ReadInt32();
					MSHtmlBootstrap = reader.ReadInt32();
					// Strings come last, each read with BinaryReader's length prefix, in the same
					// order ToData writes them.
					HttpAdditionalHeaders = reader.ReadString();
					UserAgent = reader.ReadString();
					LogonName = reader.ReadString();
					LogonPassword = reader.ReadString();
					OnLoadScript = reader.ReadString();
					JsonPreferences = reader.ReadString();
				}
			}
		}

		/// <summary>
		/// Serializes every setting in the fixed order FromData expects. When limitUnused is false
		/// the result is the stream's whole internal buffer, which can be longer than the bytes
		/// written; FromData stops after the last string and ignores any bytes left over.
		/// </summary>
		public byte[] ToData(bool limitUnused) {
			using (System.IO.MemoryStream mem = new System.IO.MemoryStream()) {
				using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(mem)) {
					// The engine is written as its int value first, matching the first ReadInt32
					// in FromData.
					writer.Write((int)Engine);
					writer.Write(AddForms);
					// Null becomes byte 255, so this field is always exactly one byte.
					Evaluate(writer, AddIDs);
					writer.Write(AddLinks);
					writer.Write(AddMovies);
					Evaluate(writer, AddNames);
					writer.Write(AddTags);
					writer.Write(AdjustLayout);
					writer.Write(AutoTruncate);
					writer.Write(BreakMethod);
					writer.Write(BreakZoneSize);
					writer.Write(BrowserWidth);
					writer.Write(CoerceVector);
					writer.Write(ContentCount);
					writer.Write(DeactivateWebBrowser);
					writer.Write(DisableVectorCoercion);
					writer.Write(DisableWebSecurity);
					writer.Write(DoMarkup);
					writer.Write(FontEmbed);
					writer.Write(FontProtection);
					writer.Write(FontSubset);
					writer.Write(FontSubstitute);
					writer.Write(HideBackground);
					writer.Write(HostWebBrowser);
					writer.Write(IgnoreCertErrors);
					writer.Write(ImageQuality);
					writer.Write(ImprovePageBreakAvoid);
					writer.Write(ImprovePageBreakInTable);
					writer.Write(InitialWidth);
					writer.Write(MakeFieldNamesUnique);
					writer.Write(MaxAtomicImageSize);
					writer.Write(Media);
					writer.Write(NoCookie);
					writer.Write(NoDefaultBackground);
					writer.Write(NoSnapRounding);
					writer.Write(PageCacheEnabled);
					writer.Write(PageCacheExpiry);
					writer.Write(PageCacheSize);
					writer.Write(Paged);
					writer.Write(PageLoadMethod);
					writer.Write(ReloadPage);
					writer.Write(RepaintDelay);
					writer.Write(RepaintTimeout);
					writer.Write(RequestMethod);
					writer.Write(RetryCount);
					writer.Write(TargetLinks);
					// Writes the combined theme integer rather than the separate UseTheme and
					// NoTheme flags.
					writer.Write(GetTheme());
					writer.Write(Timeout);
					writer.Write(TransferModule);
					writer.Write(UseActiveX);
					writer.Write(UseJava);
					writer.Write(UseNoCache);
					writer.Write(UseProxyServer);
					writer.Write(UseResync);
					writer.Write(UseScript);
					writer.Write(UseVideo);
					writer.Write(AddImagePolicy);
					writer.Write(MSHtmlBootstrap);
					// Strings are written with BinaryWriter's length-prefixed encoding, which
					// ReadString in FromData reverses.
					writer.Write(HttpAdditionalHeaders);
					writer.Write(UserAgent);
					writer.Write(LogonName);
					writer.Write(LogonPassword);
					writer.Write(OnLoadScript);
					writer.Write(JsonPreferences);
					// Flushes the writer so every written byte is in mem before its buffer and
					// length are read.
					writer.Flush();
					// GetBuffer returns the stream's backing array without copying, so its length
					// is the capacity rather than the written size.
					byte[] data = mem.GetBuffer();
					if (limitUnused) {
						int size = (int)mem.Length;
						// Trims only when the unused tail is both over 4096 bytes and over an
						// eighth of the written size. Example: 2000 bytes written in an 8192-byte
						// buffer leaves 6192 spare, over both 4096 and 250, so a 2000-byte copy is
						// returned; in a 4096-byte buffer the 2096 spare bytes stay and the whole
						// buffer is returned.
						if (data.Length - size > 4096 && data.Length - size > size / 8) {
							data = new byte[size];
							Array.Copy(mem.GetBuffer(), data, size);
						}
					}
					return data;
				}
			}
		}
		#endregion
	}
	#endregion
}
