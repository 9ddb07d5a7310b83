/*
 * Wraps one native PDF document handle (mDoc) and forwards nearly every setting and operation to
 * it, following each native call with a keep-alive so the finalizer cannot delete the handle while
 * the call is still running. Managed helpers hang off that handle: the object soup built in
 * Initialize, option objects created on first use, and the cached Form and Tag state. Reading,
 * Clear, Append and RemapPages replace or rewrite the native contents, so each of them ends in
 * ResetObjects, which rebuilds the soup and drops Form and Tag. Saving picks SWF, an exporter or
 * PDF by the path's extension, and a PDF save is routed through the X509 signer whenever the
 * signer reports that signing is needed. Disposal releases the managed helpers first and the
 * native handle last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Internal.SVG;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Represents a PDF document. Each member works on the native document through NDoc, as the X
	/// classes do through their own N structs.
	/// </summary>
	[Category("Component"), Description("An object encapsulating a PDF document.")]
	public partial class Doc : IDoc, IDisposable
	{
		/// <summary>
		/// The native document handle. The Doc owns it and deletes it on Dispose, unless a derived
		/// class clears it first (ReincarnatedDoc borrows a handle).
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NDoc mDoc;
		/// <summary>
		/// Wrappers over the native object soup. ResetObjects replaces it, Dispose sets it to null,
		/// and it stays null until Initialize runs.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ObjectSoup mObjects;
		/// <summary>
		/// Handed to AbstractDoc.Create on every PDF save, GetData and GetStream call, so
		/// certificates stay cached across saves of this document.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CertificateCache mCertCache = new CertificateCache(false);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal List<string> mSignaturesToSign;
		/// <summary>
		/// Created on first use by GetWebPageImports and disposed first in Dispose(true).
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal WebPageImports mABCChrome;
		/// <summary>
		/// Built in Initialize, so a Doc made with the handle-only constructor has none until
		/// Initialize is called.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Abortable mAbortable;
		/// <summary>
		/// Read by OnHtml. While it is null, HTML stages reported by the engine are dropped.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal HtmlCallback mHtmlCallback;
		/// <summary>
		/// Read by OnHtmlEmbed. While it is null, embedded objects pass through with their
		/// parameters unchanged.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal HtmlEmbedCallback mHtmlEmbedCallback;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IFormatProvider mFormDateTimeFormat;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NDoc.HtmlCallback mNativeHtmlCallback;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NDoc.HtmlEmbedCallback mNativeHtmlEmbedCallback;

		/// <summary>
		/// Cached by the Color getter, so every read returns the same wrapper.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XColor mColor;
		/// <summary>
		/// Set only by Initialize, so the HtmlOptions getter returns null before Initialize has
		/// run.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XHtmlOptions mHtmlOptions;
		/// <summary>
		/// Created on first access. Unlike mForm and mTag, this survives ResetObjects.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRendering mRendering;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XSaveOptions mSaveOptions;
		/// <summary>
		/// Built on the current soup. ResetObjects clears it, and the next Form access builds a new
		/// one on the new soup.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XForm mForm;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XTagging mTag;
		/// <summary>
		/// Managed copy of the store last handed to the native document. The getter returns this
		/// copy and does not query the engine.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XFont.Store mFontStore;
		/// <summary>
		/// Mirrors the native units. The getter trusts this field, so it changes only through the
		/// Units setter.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private UnitType mUnits = UnitType.Points;
		/// <summary>
		/// Holds the paths registered by SetTempFile. It is disposed in Dispose(true), which the
		/// SetTempFile summary ties to deleting those files.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FileKeeper mFileKeeper;
		/// <summary>
		/// Filled by AddDisposable. DisposeExtras empties it on Clear and on Dispose.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<IDisposable> mDisposables;

		/// <summary>
		/// Creates an empty document on a new native handle.
		/// </summary>
		[Category("Settings"), Description("Document constructor.")]
		public Doc() : this(NDoc.New())
		{
			// NDoc.New can hand back a null handle. Checking here stops Initialize from building
			// the soup on it.
			if (mDoc.IsNull)
				throw PDFException.Create("Unable to create document.");
			// Null means no managed HTML options. The handle-only constructor leaves this call to
			// a derived class.
			Initialize(null);
			// The engine reports HTML stages and embedded objects through these; the delegates are
			// kept in fields for as long as the native document may call them.
			mNativeHtmlCallback = OnHtml;
			mDoc.SetHost(mNativeHtmlCallback);
			mNativeHtmlEmbedCallback = OnHtmlEmbed;
			mDoc.SetHtmlEmbedCallback(mNativeHtmlEmbedCallback);
		}

		/// <summary>
		/// Hands a stage of an HTML import to the callback set through HtmlOptions.
		/// </summary>
		private void OnHtml(string name, object page)
		{
			// With no user callback, the stage is ignored and the engine carries on.
			if (mHtmlCallback != null)
				mHtmlCallback(name, page);
		}

		/// <summary>
		/// Hands an object embedded in HTML to the callback set through HtmlOptions, then passes
		/// the parameters it removed, added or changed back to the engine.
		/// </summary>
		private void OnHtmlEmbed(string url, string baseUrl, int embedType, bool caseSensitive, IntPtr paramSource, int paramSize, IntPtr paramList, int paramCount, IntPtr extraParam)
		{
			// Returning early skips UpdateHtmlParams, so the engine keeps the parameters it passed
			// in.
			if (mHtmlEmbedCallback == null)
				return;
			// Wraps the native parameter list, so the user callback can read and edit the
			// parameters through a dictionary.
			HtmlParameterDictionary parameters = new HtmlParameterDictionary(paramSize, paramList, paramCount, caseSensitive);
			HtmlEmbedInfo info = new HtmlEmbedInfo(caseSensitive, parameters);
			info.SetUrls(url, baseUrl);
			info.SetEmbedType((HtmlEmbedType)embedType);
			// The callback may change BaseUrl or edit parameters. Both are read back after it
			// returns.
			mHtmlEmbedCallback(this, info);
			int[] removeList;
			HtmlParameterStruct[] modifyList;
			// Either list may come back null. The counts passed on the next line are zero in that
			// case.
			parameters.GetModifications(out removeList, out modifyList);
			// Sends info.BaseUrl rather than the original baseUrl, so a base URL changed by the
			// callback reaches the engine along with the removed and modified parameters.
			mDoc.UpdateHtmlParams(info.BaseUrl, paramSource, removeList, removeList != null ? removeList.Length : 0, paramSize, modifyList, modifyList != null ? modifyList.Length : 0, extraParam);
		}

		/// <summary>
		/// Takes the handle as it is. A derived class with a default handle sets it later and then
		/// calls Initialize.
		/// </summary>
		internal Doc(NDoc doc)
		{
			// Nothing else is set here. mObjects, mAbortable and mHtmlOptions stay null, and no
			// callbacks are registered.
			mDoc = doc;
		}

		/// <summary>
		/// Builds the managed parts that hang off the native document.
		/// </summary>
		internal void Initialize(HtmlManagedOptions managedOptions)
		{
			mAbortable = new Abortable(this);
			// The soup is a view onto the native document's objects. It must be built after mDoc
			// holds a valid handle.
			mObjects = new ObjectSoup(mDoc.get_Soup(), this);
			mHtmlOptions = new XHtmlOptions(this, managedOptions);
			// Keeps this Doc reachable until get_Soup has returned, so the finalizer cannot delete
			// mDoc during the native call.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The finalizer passes false, so only the native handle is released. Managed members may
		/// already have been finalized themselves.
		/// </summary>
		~Doc()
		{
			Dispose(false);
		}

		[Category("Operation"), Description("Dispose of the document, freeing up resources.")]
		public void Dispose()
		{
			Dispose(true);
			// After an explicit Dispose the finalizer is not needed, because the handle has
			// already been released.
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Released before the soup and the native document, which it was created with.
				if (mABCChrome != null)
					mABCChrome.Dispose();
				mABCChrome = null;
				// Extra disposables go before the soup and before the native handle is deleted.
				DisposeExtras();
				if (mObjects != null)
					mObjects.Dispose();
				if (mFileKeeper != null)
					mFileKeeper.Dispose();
				mFileKeeper = null;
			}
			// Cleared on both paths, so a finalized Doc also drops its soup reference without
			// calling Dispose on it.
			mObjects = null;
			// The handle is deleted and then reset to default(NDoc). A second Dispose, or the
			// finalizer after an explicit Dispose, then finds IsNull and does not delete it twice,
			// provided default(NDoc) reports IsNull.
			if (!mDoc.IsNull)
			{
				mDoc.Delete();
				mDoc = default(NDoc);
			}
			// Keeps the object alive until the native Delete has finished.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Setting the list to null after disposing it makes a second call do nothing.
		/// AddDisposable then starts a fresh list.
		/// </summary>
		private void DisposeExtras()
		{
			if (mDisposables != null)
			{
				foreach (IDisposable item in mDisposables)
					item.Dispose();
				mDisposables = null;
			}
		}

		/// <summary>
		/// The object wrappers, and the form and tagging state built on them, cache the native
		/// objects; after the native document has been replaced (read, clear, append, remap) they
		/// are dropped and made anew.
		/// </summary>
		private void ResetObjects()
		{
			// The old soup is disposed before its replacement is built, so wrappers of native
			// objects that no longer exist are not kept.
			if (mObjects != null)
				mObjects.Dispose();
			mObjects = new ObjectSoup(mDoc.get_Soup(), this);
			// Form and Tag are rebuilt lazily on their next access, on top of the new soup.
			mForm = null;
			mTag = null;
			GC.KeepAlive(this);
		}

		#region Settings

		[Category("Settings"), Description("The objects in the document.")]
		public ObjectSoup ObjectSoup { get { return mObjects; } }

		/// <summary>
		/// The object ID of the current page, as returned by AddPage. This is not its position;
		/// PageNumber gives that. The example sets Page to the ID that AddPage returns before
		/// adding text.
		/// </summary>
		[Category("Settings"), Description("The ID of the current page.")]
		public virtual int Page
		{
			get { return XUtils.KeepAlive(this, mDoc.Page); }
			set { mDoc.Page = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// One-based. For example, after the example's first AddPage, PageNumber is 1 and PageCount
		/// is 1.
		/// </summary>
		[Category("Settings"), Description("The page number (one is the first page).")]
		public virtual int PageNumber
		{
			get { return XUtils.KeepAlive(this, mDoc.PageNumber); }
			set { mDoc.PageNumber = value; GC.KeepAlive(this); }
		}

		[Category("Settings"), Description("The number of pages in the document.")]
		public virtual int PageCount { get { return XUtils.KeepAlive(this, mDoc.PageCount); } }

		[Category("Settings"), Description("The ID of the root catalog.")]
		public virtual int Root { get { return XUtils.KeepAlive(this, mDoc.Root); } }

		[Category("Settings"), Description("The ID of the current font.")]
		public virtual int Font
		{
			get { return XUtils.KeepAlive(this, mDoc.Font); }
			set { mDoc.Font = value; GC.KeepAlive(this); }
		}

		[Category("Settings"), Description("The current text size (points).")]
		public virtual int FontSize
		{
			get { return XUtils.KeepAlive(this, mDoc.FontSize); }
			set { mDoc.FontSize = value; GC.KeepAlive(this); }
		}

		[Category("Settings"), Description("The current line width.")]
		public virtual double Width
		{
			get { return XUtils.KeepAlive(this, mDoc.Width); }
			set { mDoc.Width = value; GC.KeepAlive(this); }
		}

		[Category("Settings"), Description("The content insertion position (one is top).")]
		public virtual int Layer
		{
			get { return XUtils.KeepAlive(this, mDoc.Layer); }
			set { mDoc.Layer = value; GC.KeepAlive(this); }
		}

		[Category("Settings"), Description("The number of layers in the current page.")]
		public virtual int LayerCount { get { return XUtils.KeepAlive(this, mDoc.LayerCount); } }

		/// <summary>
		/// The native color belongs to the document, so the one wrapper kept here is never
		/// finalized on its own.
		/// </summary>
		[Category("Settings"), Description("The current drawing color.")]
		public virtual XColor Color
		{
			get
			{
				// Built once. Later reads return the same wrapper over mDoc.Color.
				if (mColor == null)
				{
					mColor = new XColor(XUtils.KeepAlive(this, mDoc.Color));
					// Stops the wrapper's finalizer from freeing a native color that the document
					// owns.
					GC.SuppressFinalize(mColor);
				}
				return mColor;
			}
		}

		/// <summary>
		/// Each read builds a new XRect over mDoc.Rect, unlike Color, so nothing is cached here.
		/// The example sets the drawing area through doc.Rect.String.
		/// </summary>
		[Category("Settings"), Description("The current drawing rectangle.")]
		public virtual XRect Rect { get { return new XRect(XUtils.KeepAlive(this, mDoc.Rect), null, this); } }

		[Category("Settings"), Description("The page size.")]
		public virtual XRect MediaBox { get { return new XRect(XUtils.KeepAlive(this, mDoc.MediaBox), null, this); } }

		/// <summary>
		/// The crop box of the current page, or null when there is no current page.
		/// </summary>
		[Category("Settings"), Description("The crop box of the current page.")]
		public virtual XRect CropBox
		{
			get
			{
				// The 'as' cast gives null when the current ID does not refer to a Page object,
				// and the getter then returns null instead of throwing.
				Objects.Page page = mObjects[Page] as Objects.Page;
				return page != null ? page.CropBox : null;
			}
		}

		[Category("Settings"), Description("The current drawing position.")]
		public virtual XPoint Pos { get { return new XPoint(XUtils.KeepAlive(this, mDoc.Pos), null, this); } }

		[Category("Settings"), Description("The current text style.")]
		public virtual XTextStyle TextStyle { get { return new XTextStyle(XUtils.KeepAlive(this, mDoc.TextStyle), this); } }

		[Category("Settings"), Description("The current default transformation.")]
		public virtual XTransform Transform { get { return new XTransform(XUtils.KeepAlive(this, mDoc.Transform), this); } }

		[Category("Settings"), Description("The measurement units used for coordinates.")]
		public virtual UnitType Units
		{
			get { return mUnits; }
			// The engine takes the enum's name as a string. The native value is set first, so
			// mUnits is not updated if that call throws.
			set { mDoc.Units = value.ToString(); mUnits = value; GC.KeepAlive(this); }
		}

		[Category("Settings"), Description("Whether coordinates are measured from the top of the page.")]
		public virtual bool TopDown
		{
			get { return XUtils.KeepAlive(this, mDoc.TopDown); }
			set { mDoc.TopDown = value; GC.KeepAlive(this); }
		}

		[Category("Settings"), Description("The options for HTML import.")]
		public virtual XHtmlOptions HtmlOptions { get { return mHtmlOptions; } }

		/// <summary>
		/// Created on first access and kept across ResetObjects.
		/// </summary>
		[Category("Settings"), Description("The options for rendering.")]
		public virtual XRendering Rendering { get { return mRendering ?? (mRendering = new XRendering(this)); } }

		[Category("Settings"), Description("The options for saving.")]
		public virtual XSaveOptions SaveOptions { get { return mSaveOptions ?? (mSaveOptions = new XSaveOptions(this)); } }

		/// <summary>
		/// Rebuilt on first access after any read, Clear, Append or RemapPages, because
		/// ResetObjects nulls mForm.
		/// </summary>
		[Category("Settings"), Description("The interactive form.")]
		public virtual XForm Form { get { return mForm ?? (mForm = new XForm(this)); } }

		[Category("Settings"), Description("The tagging of added content.")]
		public virtual XTagging Tag { get { return mTag ?? (mTag = new XTagging(this)); } }

		/// <summary>
		/// Goes through the current soup's catalog on every call, so after a read it reflects the
		/// newly loaded document.
		/// </summary>
		[Category("Settings"), Description("The root bookmark (outline) of the document.")]
		public virtual Bookmark Bookmark { get { return mObjects.Catalog.Outline; } }

		/// <summary>
		/// A null store gives the native document no store of its own.
		/// </summary>
		[Category("Settings"), Description("The font store used for added fonts.")]
		public virtual XFont.Store FontStore
		{
			get { return mFontStore; }
			// A null store is passed to the engine as default(NFontStore). The managed field is
			// updated only after the native call succeeds.
			set { mDoc.SetFontStore(value != null ? value.NPtr : default(NFontStore), null); mFontStore = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Only stored here. Nothing else in this class reads it.
		/// </summary>
		internal void SetFormDateTimeFormat(IFormatProvider format)
		{
			mFormDateTimeFormat = format;
		}

		#endregion

		#region Information

		[Category("Operation"), Description("Get a particular type of information about an object.")]
		public virtual string GetInfo(int id, string type) { return XUtils.KeepAlive(this, mDoc.GetInfo(id, type)); }

		[Category("Operation"), Description("Get numeric information about an object.")]
		public virtual int GetInfoInt(int id, string type) { return XUtils.KeepAlive(this, mDoc.GetInfoInt(id, type)); }

		[Category("Operation"), Description("Get numeric information about an object.")]
		public virtual long GetInfoInt64(int id, string type) { return XUtils.KeepAlive(this, mDoc.GetInfoInt64(id, type)); }

		[Category("Operation"), Description("Get numeric information about an object.")]
		public virtual double GetInfoDouble(int id, string type) { return XUtils.KeepAlive(this, mDoc.GetInfoDouble(id, type)); }

		[Category("Operation"), Description("Get boolean information about an object.")]
		public virtual bool GetInfoBool(int id, string type) { return XUtils.KeepAlive(this, mDoc.GetInfoBool(id, type)); }

		[Category("Operation"), Description("Alters an aspect of an existing object.")]
		public virtual void SetInfo(int id, string type, string info) { mDoc.SetInfo(id, type, info); GC.KeepAlive(this); }

		[Category("Operation"), Description("Alters an aspect of an existing object.")]
		public virtual void SetInfo(int id, string type, int info) { mDoc.SetInfoInt(id, type, info); GC.KeepAlive(this); }

		[Category("Operation"), Description("Alters an aspect of an existing object.")]
		public virtual void SetInfo(int id, string type, long info) { mDoc.SetInfoInt64(id, type, info); GC.KeepAlive(this); }

		[Category("Operation"), Description("Alters an aspect of an existing object.")]
		public virtual void SetInfo(int id, string type, double info) { mDoc.SetInfoDouble(id, type, info); GC.KeepAlive(this); }

		[Category("Operation"), Description("Alters an aspect of an existing object.")]
		public virtual void SetInfo(int id, string type, bool info) { mDoc.SetInfoBool(id, type, info); GC.KeepAlive(this); }

		[Category("Operation"), Description("Alters an aspect of an existing object.")]
		public virtual void SetInfo(int id, string type, DateTime info) { mDoc.SetInfoDate(id, type, info); GC.KeepAlive(this); }

		#endregion

		#region Pages and objects

		[Category("Operation"), Description("Add a page - return the page ID.")]
		public virtual int AddPage()
		{
			// Minus one appends the page at the end of the document.
			return XUtils.KeepAlive(this, mDoc.AddPage(-1));
		}

		/// <summary>
		/// The page argument goes straight to the engine. The parameterless overload passes minus
		/// one instead.
		/// </summary>
		[Category("Operation"), Description("Add a page at a specified location - return the page ID.")]
		public virtual int AddPage(int page) { return XUtils.KeepAlive(this, mDoc.AddPage(page)); }

		internal int GetPageByNumber(int pageNumber) { return XUtils.KeepAlive(this, mDoc.GetPageByNumber(pageNumber)); }

		[Category("Operation"), Description("Adds a native PDF object to the document.")]
		public virtual int AddObject(string obj) { return XUtils.KeepAlive(this, mDoc.AddObject(obj)); }

		/// <summary>
		/// Allocates an empty object whose entries the caller fills in later.
		/// </summary>
		internal int Add() { return AddObject("<<>>"); }

		[Category("Operation"), Description("Delete a specified object.")]
		public virtual void Delete(int id) { mDoc.DeleteItem(id); GC.KeepAlive(this); }

		[Category("Operation"), Description("Clears the document freeing up resources.")]
		public virtual void Clear()
		{
			// Order matters: the native document is cleared first, then the extras are released,
			// and finally the soup is rebuilt on the cleared handle.
			mDoc.Clear();
			DisposeExtras();
			ResetObjects();
		}

		[Category("Operation"), Description("Appends a PDF document to the end of the current document.")]
		public virtual void Append(Doc doc)
		{
			// Only the other document's handle is passed. That document keeps its own handle and
			// its wrappers.
			mDoc.Append(doc.mDoc);
			// Keeps the source Doc alive, so its finalizer cannot delete doc.mDoc while the engine
			// is still copying from it.
			GC.KeepAlive(doc);
			ResetObjects();
		}

		internal void RemapPages(int[] pages)
		{
			// Passes the whole array from offset zero. A null array throws at pages.Length before
			// the engine is called.
			mDoc.RemapPagesIntArray(pages, 0, pages.Length, false);
			ResetObjects();
		}

		/// <summary>
		/// Minus one is the flag value used for a plain flatten.
		/// </summary>
		[Category("Operation"), Description("Flattens and compresses the current page.")]
		public virtual int Flatten() { return Flatten(-1); }

		internal int Flatten(int flags) { return XUtils.KeepAlive(this, mDoc.Flatten(flags)); }

		internal string GetText(Objects.Page.TextType type, bool includeAnnotations)
		{
			// A hard cast, unlike CropBox. A current ID that is not a Page throws
			// InvalidCastException, and a null lookup throws NullReferenceException.
			return ((Objects.Page)mObjects[Page]).GetText(type, includeAnnotations);
		}

		#endregion

		#region Drawing

		[Category("Operation"), Description("Add a font resource - return the font ID.")]
		public virtual int AddFont(string font) { return XUtils.KeepAlive(this, mDoc.AddFont(font, "", false)); }

		[Category("Operation"), Description("Add a font resource - return the font ID.")]
		public virtual int AddFont(string font, LanguageType language) { return AddFont(font, language, false); }

		[Category("Operation"), Description("Add a font resource - return the font ID.")]
		public virtual int AddFont(string font, LanguageType language, bool vertical) { return XUtils.KeepAlive(this, mDoc.AddFont(font, language.ToString(), vertical)); }

		[Category("Operation"), Description("Embed a font resource - return the font ID.")]
		public virtual int EmbedFont(string font, LanguageType language) { return EmbedFont(font, language, false, false); }

		[Category("Operation"), Description("Embed a font resource - return the font ID.")]
		public virtual int EmbedFont(string font, LanguageType language, bool vertical, bool subset)
		{
			return XUtils.KeepAlive(this, mDoc.EmbedFont(font, language.ToString(), vertical, subset, false));
		}

		[Category("Operation"), Description("Add a block of text - return the text ID.")]
		public virtual int AddText(string text) { return XUtils.KeepAlive(this, mDoc.AddText(text, 0)); }

		internal int AddTextStyled(string html)
		{
			return XUtils.KeepAlive(this, mDoc.AddTextStyled(html, -1, 0));
		}

		/// <summary>
		/// Measures text in the current font; the default font handle lets the engine take the
		/// document's current font and style.
		/// </summary>
		internal double MeasureText(string text, double size)
		{
			// Spacing is taken from the current text style, but the size comes from the argument,
			// so text can be measured at sizes other than FontSize.
			XTextStyle style = TextStyle;
			NDoc.MeasureTextParams par = new NDoc.MeasureTextParams();
			par.FontSize = size;
			par.CharSpacing = style.CharSpacing;
			par.WordSpacing = style.WordSpacing;
			int widthChars = 0;
			// default(NFont) lets the engine use the document's current font. widthChars receives
			// an output the caller never sees, and only the measured width is returned.
			return XUtils.KeepAlive(this, mDoc.MeasureText(default(NFont), text, text.Length, ref par, ref widthChars, null));
		}

		[Category("Operation"), Description("Add a line - return the line ID.")]
		public virtual int AddLine(double x1, double y1, double x2, double y2) { return XUtils.KeepAlive(this, mDoc.AddLine(x1, y1, x2, y2)); }

		[Category("Operation"), Description("Add a framed rectangle - return the line ID.")]
		public virtual int FrameRect() { return FrameRect(0.0, 0.0, false); }

		[Category("Operation"), Description("Add a framed rounded rectangle - return the line ID.")]
		public virtual int FrameRect(double radiusX, double radiusY, bool text) { return XUtils.KeepAlive(this, mDoc.FrameRect(radiusX, radiusY, text)); }

		[Category("Operation"), Description("Add a filled rectangle - return the ID.")]
		public virtual int FillRect() { return FillRect(0.0, 0.0); }

		[Category("Operation"), Description("Add a filled rounded rectangle - return the ID.")]
		public virtual int FillRect(double radiusX, double radiusY) { return XUtils.KeepAlive(this, mDoc.FillRect(radiusX, radiusY)); }

		[Category("Operation"), Description("Add an oval - return the ID.")]
		public virtual int AddOval(bool filled) { return XUtils.KeepAlive(this, mDoc.AddOval(filled)); }

		#endregion

		#region Images

		/// <summary>
		/// Adds the first frame of an image held in data.
		/// </summary>
		[Category("Operation"), Description("Add an image from data - return the image ID.")]
		public virtual int AddImage(byte[] data)
		{
			string problem;
			// Asks for the first frame. The example passes MakeBitmap(4, 4), whose stride is
			// (4*3+3)&~3 = 12, giving 54 + 12*4 = 102 bytes. A null array throws at data.Length
			// before the engine is called.
			int id = mDoc.AddImageData(data, data.Length, 1, false, out problem);
			GC.KeepAlive(this);
			// An engine message takes priority. If there is no message but the ID is still zero,
			// the next line throws a generic error.
			if (problem != null) throw PDFException.Create(problem);
			if (id == 0) throw PDFException.Create("Unable to add image.");
			return id;
		}

		[Category("Operation"), Description("Add an image - return the image ID.")]
		public virtual int AddImage(XImage image) { return AddImageObject(image, false, false, false); }

		[Category("Operation"), Description("Add an image object by ID - return the image ID.")]
		public virtual int AddImage(int id) { return XUtils.KeepAlive(this, mDoc.AddImageID(id)); }

		internal int AddXObject(PixMap pixMap) { return AddImage(pixMap.ID); }

		/// <summary>
		/// An image read through XReadOptions is added by the module it was read with; any other
		/// image is added directly.
		/// </summary>
		internal int AddImageObject(XImage image, bool transparent, bool noCompress = false, bool formXObjectOnly = false)
		{
			// The module that read the image adds it, so the module's own handling applies.
			if (image.mReadOptions != null)
				return image.mReadOptions.AddImageObject(this, image, transparent, noCompress, formXObjectOnly);
			return AddImageObj(image, transparent, noCompress, formXObjectOnly);
		}

		internal int AddImageObj(XImage image, bool transparent, bool noCompress, bool pixmapOnly)
		{
			string problem;
			// Any problem reported by ObjectUtils is thrown only after both keep-alives, so
			// neither object can be finalized during the native call.
			int id = ObjectUtils.AddImage(mDoc, image.mImage, transparent, noCompress, pixmapOnly, out problem);
			GC.KeepAlive(this);
			GC.KeepAlive(image);
			if (problem != null) throw PDFException.Create(problem);
			return id;
		}

		internal int AddPattern(XImage image)
		{
			string problem;
			// Passes the raw native image pointer.
			int id = mDoc.AddPattern(image.mImage.P, out problem);
			GC.KeepAlive(this);
			GC.KeepAlive(image);
			// Unlike the image adders, this reports failure by returning zero instead of throwing,
			// and the engine's message is discarded.
			return problem != null ? 0 : id;
		}

		[Category("Operation"), Description("Add a page from another document as an image - return the image ID.")]
		public virtual int AddImageDoc(Doc doc, int page, XRect rect)
		{
			return AddImageDocUtilities.AddImageDoc(this, doc, page, rect, false, null);
		}

		[Category("Operation"), Description("Add an image of a web page - return the image ID.")]
		public virtual int AddImageUrl(string url)
		{
			// Any engine other than MSHtml or Gecko goes through the shared WebPageImports at the
			// current browser width.
			if (UsesWebPageImports())
				return GetWebPageImports().AddImageUrl(url, HtmlOptions.BrowserWidth);
			return AddImageUrlHtml(url, false);
		}

		[Category("Operation"), Description("Add an image of HTML - return the image ID.")]
		public virtual int AddImageHtml(string html)
		{
			if (UsesWebPageImports())
				return GetWebPageImports().AddHtml(html, HtmlOptions.BrowserWidth);
			return AddImageUrlHtml(html, true);
		}

		/// <summary>
		/// The Chrome and WebKit engines import through WebPageImports; MSHtml and Gecko through
		/// their own adders.
		/// </summary>
		private bool UsesWebPageImports()
		{
			EngineType engine = HtmlOptions.Engine;
			return engine != EngineType.MSHtml && engine != EngineType.Gecko;
		}

		/// <summary>
		/// Created once per document and reused by later URL and HTML imports.
		/// </summary>
		private WebPageImports GetWebPageImports() { return mABCChrome ?? (mABCChrome = new WebPageImports(this, false)); }

		private int AddImageUrlHtml(string urlOrHtml, bool isHtml)
		{
			Exception problem;
			int id;
			if (HtmlOptions.Engine == EngineType.Gecko)
			{
				// Gecko imports go through a separate adder that records its failure in Exception
				// instead of an out parameter.
				DocAddGecko adder = new DocAddGecko(mDoc, HtmlOptions.Managed, HtmlOptions.BrowserWidth);
				id = isHtml ? adder.AddHtml(urlOrHtml) : adder.AddUrl(urlOrHtml);
				problem = adder.Exception;
			}
			else
				id = mDoc.AddImageUrlHtml(urlOrHtml, isHtml, true, 0, false, out problem);
			GC.KeepAlive(this);
			// Both paths end in one Exception, which Transcode turns into the exception that is
			// thrown.
			if (problem != null) throw PDFException.Transcode(problem, true);
			return id;
		}

		#endregion

		#region Read

		[Category("Operation"), Description("Read an existing document from file.")]
		public virtual void Read(string path) { Read(path, (XReadOptions)null); }

		[Category("Operation"), Description("Read an existing document from file.")]
		public virtual void Read(string path, XReadOptions options)
		{
			// Options supplied by the caller are used and left undisposed. Only the temporary
			// options made on the next line are disposed.
			if (options != null) { options.Read(this, path); return; }
			using (options = new XReadOptions())
				options.Read(this, path);
		}

		[Category("Operation"), Description("Read an existing document from data.")]
		public virtual void Read(byte[] data, XReadOptions options)
		{
			if (options != null) { options.Read(this, data); return; }
			using (options = new XReadOptions())
				options.Read(this, data);
		}

		/// <summary>
		/// Repair is the only flag mapped here: 1 when set, otherwise 0, including when options is
		/// null.
		/// </summary>
		private static int ReadFlags(XReadOptions options) { return options != null && options.Repair ? 1 : 0; }

		/// <summary>
		/// Null options start reading at revision 0.
		/// </summary>
		private static int StartAtRevision(XReadOptions options) { return options != null ? options.SkipRevisions : 0; }

		/// <summary>
		/// Reads a PDF file through the engine; returns the engine's error, or null.
		/// </summary>
		internal string ReadPDFDoc(string path, string password, bool isTempFile, XReadOptions options)
		{
			string problem;
			// Failures come back through problem and are not thrown here. The caller decides
			// whether to throw.
			mDoc.ReadPath(path, password, ReadFlags(options), StartAtRevision(options), null, out problem);
			// Runs whether or not the read failed, so the wrappers always match whatever the
			// handle holds now.
			ResetObjects();
			// The file is registered for deletion only after a successful read. After a failed
			// read it is left to the caller.
			if (isTempFile && problem == null)
				SetTempFile(path);
			return problem;
		}

		internal string ReadPDFDoc(byte[] data, string password, XReadOptions options)
		{
			string problem;
			mDoc.ReadData(data, data.Length, password, ReadFlags(options), StartAtRevision(options), null, out problem);
			ResetObjects();
			return problem;
		}

		/// <summary>
		/// Reads a PDF held in a MemStream. A stream the Doc owns is disposed after the read.
		/// </summary>
		internal string ReadPDFDoc(MemStream stream, bool ownsStream, string password, XReadOptions options)
		{
			string problem;
			try
			{
				// The stream's own memory pointer and length go to the engine, so nothing is
				// copied on the managed side.
				mDoc.ReadData(stream.P, stream.Length, password, ReadFlags(options), StartAtRevision(options), null, out problem);
				GC.KeepAlive(stream);
			}
			finally
			{
				// An owned stream is disposed even if ReadData throws. ResetObjects then runs only
				// if no exception occurred.
				if (ownsStream) stream.Dispose();
			}
			ResetObjects();
			return problem;
		}

		/// <summary>
		/// Reads an EPS document from one of path, data or stream through the engine.
		/// </summary>
		internal void ReadEPSDoc(string path, byte[] data, Stream stream, XReadOptions options, XReadResult result)
		{
			string problem;
			// The inputs are tried in order: path, then data, then stream. EPS reads pass no
			// password and start at revision 0.
			if (path != null)
			{
				mDoc.ReadPath(path, null, ReadFlags(options), 0, null, out problem);
			}
			else
			{
				if (data == null)
				{
					using (MemoryStream copy = new MemoryStream())
					{
						// A stream is copied into a byte array first, because the engine here
						// reads from a path or from an array.
						stream.CopyTo(copy);
						data = copy.ToArray();
					}
				}
				mDoc.ReadData(data, data.Length, null, ReadFlags(options), 0, null, out problem);
			}
			ResetObjects();
			// Unlike ReadPDFDoc, this throws the engine's problem instead of returning it.
			if (problem != null) throw PDFException.Create(problem);
		}

		internal void ReadXPSDoc(string path, bool isTempFile)
		{
			// The import goes through XpsImportOperation and not through the engine's read calls
			// seen above.
			new XpsImportOperation().Import(this, path);
			if (isTempFile) SetTempFile(path);
		}

		/// <summary>
		/// Converts an OpenOffice document to PDF and reads the result.
		/// </summary>
		internal void ReadOfficeDoc(string path, bool isTempFile, XReadOptions options)
		{
			// The converted PDF lives in a TempFile that the using block disposes once it has been
			// read.
			using (TempFile pdf = new TempFile(".pdf"))
			{
				OfficeConversionParameters parameters = new OfficeConversionParameters();
				// A zero or negative timeout leaves the conversion at its default processing
				// timeout.
				if (options != null && options.Timeout > 0)
					parameters.ProcessingTimeout = TimeSpan.FromMilliseconds(options.Timeout);
				OpenOfficeUtils.ConvertDocument(path, pdf, parameters);
				// isTempFile is false, because the TempFile already owns the converted PDF. The
				// source path is registered afterwards if it was temporary.
				string problem = ReadPDFDoc(pdf.Path, options != null ? options.Password : null, false, options);
				if (problem != null) throw PDFException.Create(problem);
			}
			if (isTempFile) SetTempFile(path);
		}

		internal void ReadSVGDoc(string path, bool isTempFile, XRect defaultRect, bool shrinkToFit, string defaultFont, double dotsPerInch)
		{
			SVGDoc svg = new SVGDoc(path);
			// Only values the caller supplied override the SVG defaults. A null rect or font and a
			// non-positive resolution are skipped.
			if (defaultRect != null)
				svg.SVGOptions.DefaultDocumentRect.String = defaultRect.String;
			svg.SVGOptions.ShrinkToFit = shrinkToFit;
			if (defaultFont != null)
				svg.SVGOptions.DefaultFont = defaultFont;
			if (dotsPerInch > 0)
				svg.SVGOptions.DefaultDpi = dotsPerInch;
			// The SVG is drawn into this document.
			svg.ToPDF(this);
			if (isTempFile) SetTempFile(path);
		}

		/// <summary>
		/// The file is deleted when the document is disposed.
		/// </summary>
		internal void SetTempFile(string path) { GetFileKeeper().AddPath(path); }

		internal FileKeeper GetFileKeeper() { return mFileKeeper ?? (mFileKeeper = new FileKeeper()); }

		internal void AddDisposable(IDisposable disposable)
		{
			// Created on first use, and again after DisposeExtras has set it to null.
			if (mDisposables == null) mDisposables = new List<IDisposable>();
			mDisposables.Add(disposable);
		}

		#endregion

		#region Save

		/// <summary>
		/// The path's extension picks the format: SWF writes the current page as a movie, the
		/// types that have an exporter (XPS, DOCX, HTML) go through it, anything else is PDF.
		/// </summary>
		[Category("Operation"), Description("Save the document as a file.")]
		public virtual void Save(string path)
		{
			string problem;
			// The extension test ignores case, so ".SWF" also writes a movie. The example's
			// example.pdf is not ".swf", so it goes on to the exporter check.
			if (string.Equals(Path.GetExtension(path), ".swf", StringComparison.OrdinalIgnoreCase))
			{
				// FileMode.Create truncates an existing file. The template data is passed only
				// when SaveOptions has some.
				using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
					SwfUtils.SaveAsSwf(this, stream, SaveOptions.Template, SaveOptions.TemplateData != null ? SaveOptions.TemplateData._data : null, out problem);
			}
			else if (ExporterFactory.HasExporter(path))
				XUtils.SaveWithExporter(this, mDoc, SaveOptions.mOptions, path, out problem);
			else
				problem = SaveAsPdf(path, null, null);
			GC.KeepAlive(this);
			// Every branch reports through problem, which is thrown once here after the
			// keep-alive.
			if (problem != null) throw PDFException.Create(problem);
		}

		/// <summary>
		/// Writes the PDF to the path, or else to the stream, through the conformer when one is
		/// given. A problem while saving to a path is returned; a stream save throws.
		/// </summary>
		internal string SaveAsPdf(string path, Stream stream, ManagedResourceManager.InvokeDelegate conformer)
		{
			string problem = null;
			// Whether to sign is decided again on every save, from the document's current state
			// and the cached certificates.
			IAbstractDoc signing = AbstractDoc.Create(this, mCertCache, conformer);
			if (X509.Signer.NeedsSigning(signing)) {
				// The signer writes the file itself. problem stays null on this branch, so any
				// failure surfaces as an exception from the signer.
				if (path != null) X509.Signer.Save(signing, path); else X509.Signer.Save(signing, stream);
			}
			else if (path != null)
				mDoc.Save(path, conformer, out problem);
			else
				XUtils.SaveToStream(mDoc, conformer, stream);
			GC.KeepAlive(this);
			return problem;
		}

		internal byte[] GetData(ManagedResourceManager.InvokeDelegate conformer)
		{
			IAbstractDoc signing = AbstractDoc.Create(this, mCertCache, conformer);
			// Same choice as SaveAsPdf. Without signing, the bytes come straight from the native
			// document through the conformer.
			return X509.Signer.NeedsSigning(signing) ? X509.Signer.GetData(signing) : XUtils.KeepAlive(this, XUtils.GetData(mDoc, conformer));
		}

		internal Stream GetStream(ManagedResourceManager.InvokeDelegate conformer)
		{
			IAbstractDoc signing = AbstractDoc.Create(this, mCertCache, conformer);
			if (X509.Signer.NeedsSigning(signing)) return X509.Signer.GetStream(signing);
			long length;
			// The native buffer and its length are wrapped in a MemStream without being copied to
			// a managed array.
			NMem data = XUtils.GetData(mDoc, conformer, null, out length);
			GC.KeepAlive(this);
			return new MemStream(data, length);
		}

		/// <summary>
		/// Writes the pending changes (such as signatures) into the document by saving it and
		/// reading the result back.
		/// </summary>
		internal void Commit()
		{
			// A null conformer saves the plain PDF. Reading it back through ReadPDFDoc also
			// rebuilds the soup, so the wrappers match the committed document.
			byte[] data = GetData(null);
			string problem = ReadPDFDoc(data, null, null);
			if (problem != null) throw PDFException.Create(problem);
		}

		#endregion
	}
}
