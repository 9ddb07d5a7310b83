using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	///   XHtmlOptions Class.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("XHtmlOptions Class.")]
	public class XHtmlOptions
	{
		/// <summary>
		/// The wrapper Doc that owns these options. Every native call below is followed by a
		/// keep-alive on this reference, so that any finalization of the Doc cannot run while the
		/// native options are in use.
		/// </summary>
		internal Doc mDoc;
		/// <summary>
		/// Native option store. All HTML settings except the two callbacks live here, not on this
		/// wrapper, so two wrappers over the same native object would see each other's changes.
		/// </summary>
		internal WebAlvetor.ABCpdf14.Internal.NHtmlOptions mOptions;

		/// <summary>
		/// Lazily created filter views, built on first access by MSHtmlSubset and GeckoSubset. They
		/// are hidden from the debugger because the public properties already expose them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		MSHtmlSubsetType mMSHtmlSubset;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		GeckoSubsetType mGeckoSubset;

		/// <summary>
		/// The native options object is built from the Doc's inner document, so it only stays
		/// meaningful while that Doc is reachable. GC.KeepAlive after the construction holds the
		/// Doc until the native call has returned.
		/// </summary>
		internal XHtmlOptions(Doc inDoc)
		{
			mDoc = inDoc;
			mOptions = new WebAlvetor.ABCpdf14.Internal.NHtmlOptions(mDoc.mDoc);
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// Returns the problem as an exception object rather than throwing it, so the caller
		/// decides when to raise it. A null return means the current combination of settings is
		/// accepted. The check reads Engine, Media and UseScript at call time, so it must run after
		/// all settings are in place.
		/// </summary>
		internal Exception CheckValidity()
		{
			switch (Engine)
			{
				// MSHtml accepts every combination of the settings checked here, so nothing is
				// rejected for it.
				case EngineType.MSHtml:
					return null;
				case EngineType.Gecko:
					// With Gecko, screen media is only accepted when scripting is on. Screen media
					// with UseScript false gives an error, while any other media value passes
					// whatever UseScript is.
					if (Media == MediaType.Screen && !UseScript) return WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512981955));
					return null;
				// Any engine value other than the two named ones is rejected, including values
				// produced by casting an arbitrary integer to EngineType.
				default:
					return WebAlvetor.ABCpdf14.Internal.XUtils.NewInvalidHtmlEngineException();
			}
		}

		/// <summary>
		///   A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.")]
		public virtual MSHtmlSubsetType MSHtmlSubset
		{
			// Created on first read and then reused, so repeated reads return the same instance.
			// Creation is not guarded by a lock, so two threads racing on the first read may each
			// build one. Both would forward to this object, so no settings are lost.
			get
			{
				// The view keeps a reference back to this object and stores nothing itself, so it
				// never holds stale values.
				if (mMSHtmlSubset == null) mMSHtmlSubset = new MSHtmlSubsetType(this);
				return mMSHtmlSubset;
			}
		}

		/// <summary>
		///   A helper filter to give only the HtmlOptions supported by Gecko HTML engine.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]

		public virtual GeckoSubsetType GeckoSubset
		{
			get
			{
				// Same lazy pattern as MSHtmlSubset. The view forwards to this object's
				// properties, so a change made through it is visible here at once.
				if (mGeckoSubset == null) mGeckoSubset = new GeckoSubsetType(this);
				return mGeckoSubset;
			}
		}

		/// <summary>
		///   The width of the virtual browser in pixels.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The width of the virtual browser in pixels.")]
		public virtual Int32 BrowserWidth
		{
			get
			{
				// C# evaluates arguments left to right, so mDoc is passed along as an argument
				// after the native value is read. That keeps the Doc reachable until the read has
				// finished. Every getter of this form relies on that order.
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.BrowserWidth);
			}
			// The setter writes to the native store first and only then calls GC.KeepAlive. Moving
			// the keep-alive before the write would let the Doc become collectable during the
			// write itself.
			set
			{
				// The value is passed through unchanged, with no range check here. Any limits are
				// applied by the native side.
				mOptions.BrowserWidth = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   A user name to be used for authentication.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A user name to be used for authentication.")]
		public virtual string LogonName
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.LogonName);
			}
			set
			{
				mOptions.LogonName = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   A password to be used for authentication.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A password to be used for authentication.")]
		public virtual string LogonPassword
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.LogonPassword);
			}
			set
			{
				mOptions.LogonPassword = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether hyperlinks should be live.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether hyperlinks should be live.")]
		public virtual Boolean AddLinks
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.AddLinks);
			}
			set
			{
				mOptions.AddLinks = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether form fields should be live.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether form fields should be live.")]
		public virtual Boolean AddForms
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.AddForms);
			}
			set
			{
				mOptions.AddForms = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether movies and other active content should be live.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether movies and other active content should be live.")]
		public virtual Boolean AddMovies
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.AddMovies);
			}
			set
			{
				mOptions.AddMovies = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether the location of certain tags should be noted.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the location of certain tags should be noted.")]
		public virtual Boolean AddTags
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.AddTags);
			}
			set
			{
				mOptions.AddTags = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether hyperlinks with targets should be allowed to open in a new browser window.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		public virtual Boolean TargetLinks
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.TargetLinks);
			}
			set
			{
				mOptions.TargetLinks = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether the values of form elements, except radio buttons, with the same name are distinct.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		public virtual Boolean MakeFieldNamesUnique
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.MakeFieldNamesUnique);
			}
			set
			{
				mOptions.MakeFieldNamesUnique = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///  Whether font substitution should be used to reduce file size.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether font substitution should be used to reduce file size.")]
		public virtual Boolean FontSubstitute
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.FontSubstitute);
			}
			set
			{
				mOptions.FontSubstitute = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether fonts should be embedded rather than referenced.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether fonts should be embedded rather than referenced.")]
		public virtual Boolean FontEmbed
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.FontEmbed);
			}
			set
			{
				mOptions.FontEmbed = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether embedded fonts should be subset.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether embedded fonts should be subset.")]
		public virtual Boolean FontSubset
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.FontSubset);
			}
			set
			{
				mOptions.FontSubset = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether fonts with restricted licensing should be protected from embedding.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether fonts with restricted licensing should be protected from embedding.")]
		public virtual Boolean FontProtection
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.FontProtection);
			}
			set
			{
				mOptions.FontProtection = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The quality of compression acceptable for continuous tone images such as JPEGs.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		public virtual Int32 ImageQuality
		{
			// Passed to the native store as is. Any range limit is enforced there, not in this
			// wrapper.
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.ImageQuality);
			}
			set
			{
				mOptions.ImageQuality = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The maximum amount of time allowed for obtaining a page (ms).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The maximum amount of time allowed for obtaining a page (ms).")]
		public virtual Int32 Timeout
		{
			// The value is in milliseconds. For example, 15000 allows fifteen seconds to obtain a
			// page.
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.Timeout);
			}
			set
			{
				mOptions.Timeout = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The minimum number of content items required for a page to be valid.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The minimum number of content items required for a page to be valid.")]
		public virtual Int32 ContentCount
		{
			// This is a count of items, not a size. A page reporting fewer items than this is
			// treated as invalid, which can then trigger the retries set by RetryCount.
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.ContentCount);
			}
			set
			{
				mOptions.ContentCount = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The number of times a page should be retried if unavailable or invalid.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of times a page should be retried if unavailable or invalid.")]
		public virtual Int32 RetryCount
		{
			// Retries apply both to pages that could not be fetched and to pages judged invalid,
			// for example by ContentCount.
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.RetryCount);
			}
			set
			{
				mOptions.RetryCount = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether content should be rendered in multipaged format.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether content should be rendered in multipaged format.")]
		public virtual Boolean Paged
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.Paged);
			}
			set
			{
				mOptions.Paged = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether to hide the background color of a page.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to hide the background color of a page.")]
		public virtual Boolean HideBackground
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.HideBackground);
			}
			set
			{
				mOptions.HideBackground = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Additional HTTP headers to send in the request.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Additional HTTP headers to send in the request.")]
		public virtual String HttpAdditionalHeaders
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.HttpAdditionalHeaders);
			}
			set
			{
				mOptions.HttpAdditionalHeaders = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   A script to be run after the page is loaded.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A script to be run after the page is loaded.")]
		public virtual string OnLoadScript
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.OnLoadScript);
			}
			set
			{
				mOptions.OnLoadScript = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The request method for URL.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The request method for URL.")]
		public virtual UrlRequestMethodType RequestMethod
		{
			get
			{
				// The native value is an integer and is cast straight to the enum. C# does not
				// check the cast, so a native value with no named member comes back as an unnamed
				// enum value.
				return (UrlRequestMethodType)WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.RequestMethod);
			}
			set
			{
				// The enum is stored by its numeric value. Its numbers must therefore stay aligned
				// with what the native side expects. Renumbering the enum would silently change
				// the behaviour selected.
				mOptions.RequestMethod = (Int32)value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether to disable automatic cookies.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to disable automatic cookies.")]
		public virtual Boolean NoCookie
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.NoCookie);
			}
			set
			{
				mOptions.NoCookie = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The rendering engine to use for HTML conversion.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The rendering engine to use for HTML conversion.")]
		public virtual EngineType Engine
		{
			get
			{
				// The native value is read into a local before GC.KeepAlive, so the Doc stays
				// reachable until the read has completed. The cast happens afterwards because it
				// needs no native access.
				var r = mOptions.Engine;
				GC.KeepAlive(mDoc);
				return (EngineType)r;
			}
			set
			{
				// Cast directly between the public and internal engine enums, so both must keep
				// the same numeric values for each engine. CheckValidity rejects any value that is
				// neither MSHtml nor Gecko.
				mOptions.Engine = (WebAlvetor.ABCpdf14.Internal.HtmlEngine)value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The CSS media to use.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The CSS media to use.")]
		public virtual MediaType Media
		{
			get
			{
				return (MediaType)WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.Media);
			}
			set
			{
				// Stored as an integer, like RequestMethod. Under Gecko, the Screen value combined
				// with UseScript false makes CheckValidity report an error.
				mOptions.Media = (Int32)value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The conditions under which to coerce a vector output.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The conditions under which to coerce a vector output.")]
		public virtual HtmlRenderConditions CoerceVector
		{
			get
			{
				// HtmlRenderConditions is carried as an integer. If it is used as a set of flags,
				// combined values pass through the cast unchanged.
				return (HtmlRenderConditions)WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.CoerceVector);
			}
			set
			{
				mOptions.CoerceVector = (Int32)value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The conditions under which to disable vector-output coercion.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The conditions under which to disable vector-output coercion.")]
		public virtual HtmlRenderConditions DisableVectorCoercion
		{
			get
			{
				return (HtmlRenderConditions)WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.DisableVectorCoercion);
			}
			set
			{
				// Stored separately from CoerceVector, and both are passed to the native side as
				// given. Nothing here decides which one wins when they overlap.
				mOptions.DisableVectorCoercion = (Int32)value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether to host a WebBrowser control.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to host a WebBrowser control.")]
		public virtual Boolean HostWebBrowser
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.HostWebBrowser);
			}
			set
			{
				mOptions.HostWebBrowser = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether to deactivate the WebBrowser.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to deactivate the WebBrowser.")]
		public virtual Boolean DeactivateWebBrowser
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.DeactivateWebBrowser);
			}
			set
			{
				mOptions.DeactivateWebBrowser = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether to enable JavaScript and VBScript.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable JavaScript and VBScript.")]
		public virtual Boolean UseScript
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.UseScript);
			}
			set
			{
				// Turning scripting off also affects CheckValidity when the engine is Gecko and
				// media is Screen.
				mOptions.UseScript = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether to enable ActiveX.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable ActiveX.")]
		public virtual Boolean UseActiveX
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.UseActiveX);
			}
			set
			{
				mOptions.UseActiveX = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether to enable Java.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable Java.")]
		public virtual Boolean UseJava
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.UseJava);
			}
			set
			{
				mOptions.UseJava = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether to enable Video.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable Video.")]
		public virtual Boolean UseVideo
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.UseVideo);
			}
			set
			{
				mOptions.UseVideo = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether to resynchronize page.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to resynchronize page.")]
		public virtual Boolean UseResync
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.UseResync);
			}
			set
			{
				mOptions.UseResync = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether any proxy servers should re-request items of content.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether any proxy servers should re-request items of content.")]
		public virtual Boolean UseNoCache
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.UseNoCache);
			}
			set
			{
				mOptions.UseNoCache = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether the page cache should be searched first.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the page cache should be searched first.")]
		public virtual Boolean PageCacheEnabled
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.PageCacheEnabled);
			}
			set
			{
				mOptions.PageCacheEnabled = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The length of time that pages can be held in the cache (ms).
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The length of time that pages can be held in the cache (ms).")]
		public virtual Int32 PageCacheExpiry
		{
			get
			{
				// The value is in milliseconds. For example, 600000 keeps a cached page for ten
				// minutes.
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.PageCacheExpiry);
			}
			set
			{
				mOptions.PageCacheExpiry = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The number of pages that can be held in the cache.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of pages that can be held in the cache.")]
		public virtual Int32 PageCacheSize
		{
			get
			{
				// This counts pages, not bytes.
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.PageCacheSize);
			}
			set
			{
				mOptions.PageCacheSize = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The maximum size at which an image may be regarded as atomic.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The maximum size at which an image may be regarded as atomic.")]
		public virtual Int32 MaxAtomicImageSize
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.MaxAtomicImageSize);
			}
			set
			{
				mOptions.MaxAtomicImageSize = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether HTML pages are marked up before conversion to PDF.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether HTML pages are marked up before conversion to PDF.")]
		public virtual Boolean DoMarkup
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.DoMarkup);
			}
			set
			{
				mOptions.DoMarkup = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   Whether to automatically clip redundant content at the end of the page.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to automatically clip redundant content at the end of the page.")]
		public virtual Boolean AutoTruncate
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.AutoTruncate);
			}
			set
			{
				mOptions.AutoTruncate = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The minimum width to be used for auto-sized pages.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The minimum width to be used for auto-sized pages.")]
		public virtual Int32 InitialWidth
		{
			get
			{
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.InitialWidth);
			}
			set
			{
				mOptions.InitialWidth = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The percentage of the current drawing area in which HTML breaks can occur.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The percentage of the current drawing area in which HTML breaks can occur.")]
		public virtual Int32 BreakZoneSize
		{
			get
			{
				// Given as a percentage of the current drawing area. For example, 20 on an area
				// 700 units tall gives a zone 140 units tall.
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.BreakZoneSize);
			}
			set
			{
				mOptions.BreakZoneSize = value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The page break logic for HTML.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The page break logic for HTML.")]
		public virtual HtmlBreakMethodType BreakMethod
		{
			get
			{
				return (HtmlBreakMethodType)WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.BreakMethod);
			}
			set
			{
				mOptions.BreakMethod = (Int32)value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		///   The delegate called during HTML rendering.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The delegate called during HTML rendering.")]
		public virtual HtmlCallback HtmlCallback
		{
			get
			{
				// The callbacks are kept on the Doc rather than in the native options, so no
				// keep-alive is needed here. Every options wrapper over the same Doc shares the
				// same delegate.
				return mDoc.mHtmlCallback;
			}
			set
			{
				// Assigning null removes the callback. Only one delegate is held, and a new
				// assignment replaces the old one.
				mDoc.mHtmlCallback = value;
			}
		}
		/// <summary>
		///   The delegate called during HTML rendering.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The delegate called during HTML rendering.")]
		public virtual HtmlEmbedCallback HtmlEmbedCallback
		{
			get
			{
				// Stored on the Doc like HtmlCallback, and independent of it. Setting one does not
				// change the other.
				return mDoc.mHtmlEmbedCallback;
			}
			set
			{
				mDoc.mHtmlEmbedCallback = value;
			}
		}

		/// <summary>
		///   Clear all items from the page cache.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Clear all items from the page cache.")]
		public virtual void PageCacheClear()
		{
			// This only acts on the page cache. The cache settings keep their values after it
			// runs.
			mOptions.PageCacheClear();
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		///   Clear all expired items from the page cache.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Clear all expired items from the page cache.")]
		public virtual void PageCachePurge()
		{
			// Unlike PageCacheClear, this keeps entries that have not yet expired under
			// PageCacheExpiry.
			mOptions.PageCachePurge();
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		///   Convert external links to internal links wherever possible.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages()
		{
			mOptions.LinkPages();
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		///   Convert external links to internal links.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Convert external links to internal links.")]
		public virtual int LinkDestinations(System.Collections.Generic.IEnumerable<int> ids)
		{
			// Uses the same ids both as link sources and as destinations, with page-level linking
			// off. This is equivalent to calling the three-argument form with ids twice and false.
			return LinkDestinations(ids, ids, false);
		}
		/// <summary>
		///   Convert external links to internal links.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Convert external links to internal links.")]
		public virtual int LinkDestinations(System.Collections.Generic.IEnumerable<int> linkIDs, System.Collections.Generic.IEnumerable<int> destIDs, bool linkPages)
		{
			// Works on the Doc's inner document rather than on the native options. The count from
			// the native call is returned after the Doc has been kept alive for its duration.
			return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, WebAlvetor.ABCpdf14.Internal.XUtils.LinkDestinations(mDoc.mDoc, linkIDs, destIDs, linkPages));
		}
		/// <summary>
		///   Gets an array of the HTML IDs of tagged visible items.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Gets an array of the HTML IDs of tagged visible items.")]
		public virtual string[] GetTagIDs(int id)
		{
			// The result is read before the keep-alive and returned as given, without any null
			// check. Compare this with GetTagRects, which turns null into an empty array.
			var r = mOptions.GetTagIDs(id);
			GC.KeepAlive(mDoc);
			return r;
		}
		/// <summary>
		///   Gets an array of the locations of tagged visible items.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Gets an array of the locations of tagged visible items.")]
		public virtual XRect[] GetTagRects(int id)
		{
			// The native call runs before the keep-alive, so the Doc stays alive for the whole
			// call.
			var r = mOptions.GetTagRects(id);
			GC.KeepAlive(mDoc);
			// A null result becomes an empty array, so callers can loop over it without checking
			// for null.
			if (r == null) return new XRect[0];
			var n = r.Length;
			// Each native rectangle is wrapped in a new XRect. The caller therefore gets a fresh
			// array on every call and can change it without affecting later results.
			var x = new XRect[n];
			for (int i = 0; i < n; i++)
				x[i] = new XRect(r[i]);
			return x;
		}
		/// <summary>
		///   Gets an array of the locations of tagged visible items before Doc.Transform is applied.
		/// </summary>

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		public virtual XRect[] GetTagUntransformedRects(int id)
		{
			// Same steps as GetTagRects, but returns the positions before Doc.Transform is
			// applied. For the same id, the two arrays are expected to match one to one in order.
			var r = mOptions.GetTagUntransformedRects(id);
			GC.KeepAlive(mDoc);
			// A null result becomes an empty array, as in GetTagRects.
			if (r == null) return new XRect[0];
			var n = r.Length;
			var x = new XRect[n];
			for (int i = 0; i < n; i++)
				x[i] = new XRect(r[i]);
			return x;
		}

		/// <summary>
		///   Retrieves the HTTP status code.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Retrieves the HTTP status code.")]
		public virtual Int32 GetHttpStatusCode(Int32 id)
		{
			// The id is passed through unchanged, and the native side decides what an unknown id
			// gives.
			return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.GetHttpStatusCode(id));
		}

		/// <summary>
		///   Retrieves the client side onload script return value.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Retrieves the client side onload script return value.")]
		public virtual string GetScriptReturn(Int32 id)
		{
			// The string is returned as the native side supplies it. This wrapper adds no null
			// check.
			return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(mDoc, mOptions.GetScriptReturn(id));
		}

		/// <summary>
		///  helper filter to give only the HtmlOptions supported by Gecko HTML engine.
		/// </summary>
		[System.ComponentModel.Category("Component")]
		[System.ComponentModel.Description("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		public class GeckoSubsetType
		{
			/// <summary>
			/// A narrowed view over the full options. It holds only this reference and keeps no
			/// state of its own.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			XHtmlOptions mOptions;
			/// <summary>
			/// Only the outer class creates this view, through GeckoSubset, so there is at most one
			/// per options object apart from first-read races.
			/// </summary>
			internal GeckoSubsetType(XHtmlOptions options)
			{
				mOptions = options;
			}
			/// <summary>
			///   Whether hyperlinks should be live.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether hyperlinks should be live.")]
			public virtual Boolean AddLinks
			{
				get
				{
					// Forwards to the outer public property, which already handles the keep-alive.
					// A view that is still in use keeps the outer options, and through them the
					// Doc, reachable.
					return mOptions.AddLinks;
				}
				set
				{
					mOptions.AddLinks = value;
				}
			}
			/// <summary>
			///   Whether movies and other active content should be live.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether movies and other active content should be live.")]
			public virtual Boolean AddMovies
			{
				get
				{
					return mOptions.AddMovies;
				}
				set
				{
					mOptions.AddMovies = value;
				}
			}
			/// <summary>
			///   Whether form fields should be live.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether form fields should be live.")]
			public virtual Boolean AddForms
			{
				get
				{
					return mOptions.AddForms;
				}
				set
				{
					mOptions.AddForms = value;
				}
			}
			/// <summary>
			///   Whether the location of certain tags should be noted.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether the location of certain tags should be noted.")]
			public virtual Boolean AddTags
			{
				get
				{
					return mOptions.AddTags;
				}
				set
				{
					mOptions.AddTags = value;
				}
			}
			/// <summary>
			///   Whether the values of form elements, except radio buttons, with the same name are distinct.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual Boolean MakeFieldNamesUnique
			{
				get
				{
					return mOptions.MakeFieldNamesUnique;
				}
				set
				{
					mOptions.MakeFieldNamesUnique = value;
				}
			}
			/// <summary>
			///   Whether font substitution should be used to reduce file size.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether font substitution should be used to reduce file size.")]
			public virtual Boolean FontSubstitute
			{
				get
				{
					return mOptions.FontSubstitute;
				}
				set
				{
					mOptions.FontSubstitute = value;
				}
			}
			/// <summary>
			///   Whether fonts should be embedded rather than referenced.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether fonts should be embedded rather than referenced.")]
			public virtual Boolean FontEmbed
			{
				get
				{
					return mOptions.FontEmbed;
				}
				set
				{
					mOptions.FontEmbed = value;
				}
			}
			/// <summary>
			///   Whether embedded fonts should be subset.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether embedded fonts should be subset.")]
			public virtual Boolean FontSubset
			{
				get
				{
					return mOptions.FontSubset;
				}
				set
				{
					mOptions.FontSubset = value;
				}
			}
			/// <summary>
			///   Whether fonts with restricted licensing should be protected from embedding.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual Boolean FontProtection
			{
				get
				{
					return mOptions.FontProtection;
				}
				set
				{
					mOptions.FontProtection = value;
				}
			}
			/// <summary>
			///   The quality of compression acceptable for continuous tone images such as JPEGs.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual Int32 ImageQuality
			{
				get
				{
					return mOptions.ImageQuality;
				}
				set
				{
					mOptions.ImageQuality = value;
				}
			}
			/// <summary>
			///   The maximum amount of time allowed for obtaining a page (ms).
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual Int32 Timeout
			{
				get
				{
					return mOptions.Timeout;
				}
				set
				{
					mOptions.Timeout = value;
				}
			}
			/// <summary>
			///   A user name to be used for authentication.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("A user name to be used for authentication.")]
			public virtual string LogonName
			{
				get
				{
					return mOptions.LogonName;
				}
				set
				{
					mOptions.LogonName = value;
				}
			}
			/// <summary>
			///   A password to be used for authentication.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("A password to be used for authentication.")]
			public virtual string LogonPassword
			{
				get
				{
					return mOptions.LogonPassword;
				}
				set
				{
					mOptions.LogonPassword = value;
				}
			}
			/// <summary>
			///   The minimum width to be used for auto-sized pages.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The minimum width to be used for auto-sized pages.")]
			public virtual Int32 InitialWidth
			{
				get
				{
					return mOptions.InitialWidth;
				}
				set
				{
					mOptions.InitialWidth = value;
				}
			}
			/// <summary>
			///   The number of times a page should be retried if unavailable or invalid.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The number of times a page should be retried if unavailable or invalid.")]
			public virtual Int32 RetryCount
			{
				get
				{
					return mOptions.RetryCount;
				}
				set
				{
					mOptions.RetryCount = value;
				}
			}
			/// <summary>
			///   A script to be run after the page is loaded.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript
			{
				get
				{
					return mOptions.OnLoadScript;
				}
				set
				{
					mOptions.OnLoadScript = value;
				}
			}
			/// <summary>
			///   The request method for URL.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod
			{
				get
				{
					// Goes through the outer property, so the same unchecked integer cast applies.
					return mOptions.RequestMethod;
				}
				set
				{
					mOptions.RequestMethod = value;
				}
			}
			/// <summary>
			///   Whether to enable JavaScript and VBScript.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether to enable JavaScript and VBScript.")]
			public virtual Boolean UseScript
			{
				get
				{
					return mOptions.UseScript;
				}
				set
				{
					mOptions.UseScript = value;
				}
			}
			/// <summary>
			///   The CSS media to use.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The CSS media to use.")]
			public virtual MediaType Media
			{
				get
				{
					// Changing media here takes part in the same Gecko check in CheckValidity as
					// changing it on the outer object.
					return mOptions.Media;
				}
				set
				{
					mOptions.Media = value;
				}
			}
			/// <summary>
			///   Gets an array of the HTML IDs of tagged visible items.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id)
			{
				return mOptions.GetTagIDs(id);
			}
			/// <summary>
			///   Gets an array of the locations of tagged visible items.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id)
			{
				// Returns the outer result, which is already a copied array and never null.
				return mOptions.GetTagRects(id);
			}


		}

		/// <summary>
		///   A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.
		/// </summary>
		[System.ComponentModel.Category("Component")]
		[System.ComponentModel.Description("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
		public class MSHtmlSubsetType
		{
			/// <summary>
			/// Like the Gecko view, this holds no settings and only forwards to the outer object.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			XHtmlOptions mOptions;
			/// <summary>
			/// Only the outer class creates this view, through MSHtmlSubset.
			/// </summary>
			internal MSHtmlSubsetType(XHtmlOptions options)
			{
				mOptions = options;
			}
			/// <summary>
			///   The width of the virtual browser in pixels.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The width of the virtual browser in pixels.")]
			public virtual Int32 BrowserWidth
			{
				get
				{
					// Goes through the outer property, so the keep-alive on the Doc applies
					// through this path as well.
					return mOptions.BrowserWidth;
				}
				set
				{
					mOptions.BrowserWidth = value;
				}
			}
			/// <summary>
			///   A user name to be used for authentication.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("A user name to be used for authentication.")]
			public virtual string LogonName
			{
				get
				{
					return mOptions.LogonName;
				}
				set
				{
					mOptions.LogonName = value;
				}
			}
			/// <summary>
			///   A password to be used for authentication.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("A password to be used for authentication.")]
			public virtual string LogonPassword
			{
				get
				{
					return mOptions.LogonPassword;
				}
				set
				{
					mOptions.LogonPassword = value;
				}
			}
			/// <summary>
			///   Whether hyperlinks should be live.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether hyperlinks should be live.")]
			public virtual Boolean AddLinks
			{
				get
				{
					return mOptions.AddLinks;
				}
				set
				{
					mOptions.AddLinks = value;
				}
			}
			/// <summary>
			///   Whether form fields should be live.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether form fields should be live.")]
			public virtual Boolean AddForms
			{
				get
				{
					return mOptions.AddForms;
				}
				set
				{
					mOptions.AddForms = value;
				}
			}
			/// <summary>
			///   Whether movies and other active content should be live.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether movies and other active content should be live.")]
			public virtual Boolean AddMovies
			{
				get
				{
					return mOptions.AddMovies;
				}
				set
				{
					mOptions.AddMovies = value;
				}
			}
			/// <summary>
			///   Whether the location of certain tags should be noted.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether the location of certain tags should be noted.")]
			public virtual Boolean AddTags
			{
				get
				{
					return mOptions.AddTags;
				}
				set
				{
					mOptions.AddTags = value;
				}
			}
			/// <summary>
			///   Whether hyperlinks with targets should be allowed to open in a new browser window.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
			public virtual Boolean TargetLinks
			{
				get
				{
					return mOptions.TargetLinks;
				}
				set
				{
					mOptions.TargetLinks = value;
				}
			}
			/// <summary>
			///   Whether the values of form elements, except radio buttons, with the same name are distinct.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
			public virtual Boolean MakeFieldNamesUnique
			{
				get
				{
					return mOptions.MakeFieldNamesUnique;
				}
				set
				{
					mOptions.MakeFieldNamesUnique = value;
				}
			}
			/// <summary>
			///   Whether font substitution should be used to reduce file size.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether font substitution should be used to reduce file size.")]
			public virtual Boolean FontSubstitute
			{
				get
				{
					return mOptions.FontSubstitute;
				}
				set
				{
					mOptions.FontSubstitute = value;
				}
			}
			/// <summary>
			///   Whether fonts should be embedded rather than referenced.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether fonts should be embedded rather than referenced.")]
			public virtual Boolean FontEmbed
			{
				get
				{
					return mOptions.FontEmbed;
				}
				set
				{
					mOptions.FontEmbed = value;
				}
			}
			/// <summary>
			///   Whether embedded fonts should be subset.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether embedded fonts should be subset.")]
			public virtual Boolean FontSubset
			{
				get
				{
					return mOptions.FontSubset;
				}
				set
				{
					mOptions.FontSubset = value;
				}
			}
			/// <summary>
			///   Whether fonts with restricted licensing should be protected from embedding.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether fonts with restricted licensing should be protected from embedding.")]
			public virtual Boolean FontProtection
			{
				get
				{
					return mOptions.FontProtection;
				}
				set
				{
					mOptions.FontProtection = value;
				}
			}
			/// <summary>
			///   The quality of compression acceptable for continuous tone images such as JPEGs.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual Int32 ImageQuality
			{
				get
				{
					return mOptions.ImageQuality;
				}
				set
				{
					mOptions.ImageQuality = value;
				}
			}
			/// <summary>
			///   The maximum amount of time allowed for obtaining a page (ms).
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The maximum amount of time allowed for obtaining a page (ms).")]
			public virtual Int32 Timeout
			{
				get
				{
					return mOptions.Timeout;
				}
				set
				{
					mOptions.Timeout = value;
				}
			}
			/// <summary>
			///   The minimum number of content items required for a page to be valid.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The minimum number of content items required for a page to be valid.")]
			public virtual Int32 ContentCount
			{
				get
				{
					return mOptions.ContentCount;
				}
				set
				{
					mOptions.ContentCount = value;
				}
			}
			/// <summary>
			///   The number of times a page should be retried if unavailable or invalid.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The number of times a page should be retried if unavailable or invalid.")]
			public virtual Int32 RetryCount
			{
				get
				{
					return mOptions.RetryCount;
				}
				set
				{
					mOptions.RetryCount = value;
				}
			}
			/// <summary>
			///   Whether content should be rendered in multipaged format.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether content should be rendered in multipaged format.")]
			public virtual Boolean Paged
			{
				get
				{
					return mOptions.Paged;
				}
				set
				{
					mOptions.Paged = value;
				}
			}
			/// <summary>
			///   Whether to hide the background color of a page.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether content should be rendered in multipaged format.")]
			public virtual Boolean HideBackground
			{
				get
				{
					return mOptions.HideBackground;
				}
				set
				{
					mOptions.HideBackground = value;
				}
			}
			/// <summary>
			///   Additional HTTP headers to send in the request.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Additional HTTP headers to send in the request.")]
			public virtual String HttpAdditionalHeaders
			{
				get
				{
					return mOptions.HttpAdditionalHeaders;
				}
				set
				{
					mOptions.HttpAdditionalHeaders = value;
				}
			}
			/// <summary>
			///   A script to be run after the page is loaded.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("A script to be run after the page is loaded.")]
			public virtual string OnLoadScript
			{
				get
				{
					return mOptions.OnLoadScript;
				}
				set
				{
					mOptions.OnLoadScript = value;
				}
			}
			/// <summary>
			///   The request method for URL.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The request method for URL.")]
			public virtual UrlRequestMethodType RequestMethod
			{
				get
				{
					return mOptions.RequestMethod;
				}
				set
				{
					mOptions.RequestMethod = value;
				}
			}
			/// <summary>
			///   Whether to disable automatic cookies.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether to disable automatic cookies.")]
			public virtual Boolean NoCookie
			{
				get
				{
					return mOptions.NoCookie;
				}
				set
				{
					mOptions.NoCookie = value;
				}
			}
			/// <summary>
			///   The conditions under which to coerce a vector output.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The conditions under which to coerce a vector output.")]
			public virtual HtmlRenderConditions CoerceVector
			{
				get
				{
					return mOptions.CoerceVector;
				}
				set
				{
					mOptions.CoerceVector = value;
				}
			}
			/// <summary>
			///   The conditions under which to disable vector-output coercion.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The conditions under which to disable vector-output coercion.")]
			public virtual HtmlRenderConditions DisableVectorCoercion
			{
				get
				{
					return mOptions.DisableVectorCoercion;
				}
				set
				{
					mOptions.DisableVectorCoercion = value;
				}
			}
			/// <summary>
			///   Whether to host a WebBrowser control.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether to host a WebBrowser control.")]
			public virtual Boolean HostWebBrowser
			{
				get
				{
					return mOptions.HostWebBrowser;
				}
				set
				{
					mOptions.HostWebBrowser = value;
				}
			}
			/// <summary>
			///   Whether to deactivate the WebBrowser.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether to deactivate the WebBrowser.")]
			public virtual Boolean DeactivateWebBrowser
			{
				get
				{
					return mOptions.DeactivateWebBrowser;
				}
				set
				{
					mOptions.DeactivateWebBrowser = value;
				}
			}
			/// <summary>
			///   Whether to enable JavaScript and VBScript.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether to enable JavaScript and VBScript.")]
			public virtual Boolean UseScript
			{
				get
				{
					return mOptions.UseScript;
				}
				set
				{
					mOptions.UseScript = value;
				}
			}
			/// <summary>
			///   Whether to enable ActiveX.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether to enable ActiveX.")]
			public virtual Boolean UseActiveX
			{
				get
				{
					return mOptions.UseActiveX;
				}
				set
				{
					mOptions.UseActiveX = value;
				}
			}
			/// <summary>
			///   Whether to enable Java.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether to enable Java.")]
			public virtual Boolean UseJava
			{
				get
				{
					return mOptions.UseJava;
				}
				set
				{
					mOptions.UseJava = value;
				}
			}
			/// <summary>
			///   Whether to enable Video.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether to enable Video.")]
			public virtual Boolean UseVideo
			{
				get
				{
					return mOptions.UseVideo;
				}
				set
				{
					mOptions.UseVideo = value;
				}
			}
			/// <summary>
			///   Whether to resynchronize page.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether to resynchronize page.")]
			public virtual Boolean UseResync
			{
				get
				{
					return mOptions.UseResync;
				}
				set
				{
					mOptions.UseResync = value;
				}
			}
			/// <summary>
			///   Whether any proxy servers should re-request items of content.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether any proxy servers should re-request items of content.")]
			public virtual Boolean UseNoCache
			{
				get
				{
					return mOptions.UseNoCache;
				}
				set
				{
					mOptions.UseNoCache = value;
				}
			}
			/// <summary>
			///   Whether the page cache should be searched first.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether the page cache should be searched first.")]
			public virtual Boolean PageCacheEnabled
			{
				get
				{
					return mOptions.PageCacheEnabled;
				}
				set
				{
					mOptions.PageCacheEnabled = value;
				}
			}
			/// <summary>
			///   The length of time that pages can be held in the cache (ms).
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The length of time that pages can be held in the cache (ms).")]
			public virtual Int32 PageCacheExpiry
			{
				get
				{
					return mOptions.PageCacheExpiry;
				}
				set
				{
					mOptions.PageCacheExpiry = value;
				}
			}
			/// <summary>
			///   The number of pages that can be held in the cache.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The number of pages that can be held in the cache.")]
			public virtual Int32 PageCacheSize
			{
				get
				{
					return mOptions.PageCacheSize;
				}
				set
				{
					mOptions.PageCacheSize = value;
				}
			}
			/// <summary>
			///   The maximum size at which an image may be regarded as atomic.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The maximum size at which an image may be regarded as atomic.")]
			public virtual Int32 MaxAtomicImageSize
			{
				get
				{
					return mOptions.MaxAtomicImageSize;
				}
				set
				{
					mOptions.MaxAtomicImageSize = value;
				}
			}
			/// <summary>
			///   Whether HTML pages are marked up before conversion to PDF.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether HTML pages are marked up before conversion to PDF.")]
			public virtual Boolean DoMarkup
			{
				get
				{
					return mOptions.DoMarkup;
				}
				set
				{
					mOptions.DoMarkup = value;
				}
			}
			/// <summary>
			///   Whether to automatically clip redundant content at the end of the page.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Whether to automatically clip redundant content at the end of the page.")]
			public virtual Boolean AutoTruncate
			{
				get
				{
					return mOptions.AutoTruncate;
				}
				set
				{
					mOptions.AutoTruncate = value;
				}
			}
			/// <summary>
			///   The minimum width to be used for auto-sized pages.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The minimum width to be used for auto-sized pages.")]
			public virtual Int32 InitialWidth
			{
				get
				{
					return mOptions.InitialWidth;
				}
				set
				{
					mOptions.InitialWidth = value;
				}

			}
			/// <summary>
			///   The percentage of the current drawing area in which HTML breaks can occur.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The percentage of the current drawing area in which HTML breaks can occur.")]
			public virtual Int32 BreakZoneSize
			{
				get
				{
					return mOptions.BreakZoneSize;
				}
				set
				{
					mOptions.BreakZoneSize = value;
				}
			}
			/// <summary>
			///   The page break logic for HTML.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The page break logic for HTML.")]
			public virtual HtmlBreakMethodType BreakMethod
			{
				get
				{
					return mOptions.BreakMethod;
				}
				set
				{
					mOptions.BreakMethod = value;
				}

			}
			/// <summary>
			///   The delegate called during HTML rendering.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The delegate called during HTML rendering.")]
			public virtual HtmlCallback HtmlCallback
			{
				get
				{
					// The delegate is stored on the Doc, so setting it here replaces the one seen
					// by every wrapper of that Doc.
					return mOptions.HtmlCallback;
				}
				set
				{
					mOptions.HtmlCallback = value;
				}
			}
			/// <summary>
			///   The delegate called during HTML rendering.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("The delegate called during HTML rendering.")]
			public virtual HtmlEmbedCallback HtmlEmbedCallback
			{
				get
				{
					return mOptions.HtmlEmbedCallback;
				}
				set
				{
					mOptions.HtmlEmbedCallback = value;
				}
			}
			/// <summary>
			///   Clear all items from the page cache.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Clear all items from the page cache.")]
			public virtual void PageCacheClear()
			{
				mOptions.PageCacheClear();
			}
			/// <summary>
			///   Clear all expired items from the page cache.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Clear all expired items from the page cache.")]
			public virtual void PageCachePurge()
			{
				mOptions.PageCachePurge();
			}
			/// <summary>
			///   Convert external links to internal links wherever possible.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Convert external links to internal links wherever possible.")]
			public virtual void LinkPages()
			{
				mOptions.LinkPages();
			}
			/// <summary>
			///   Convert external links to internal links.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Convert external links to internal links.")]
			public virtual int LinkDestinations(System.Collections.Generic.IEnumerable<int> ids)
			{
				// Calls this view's own three-argument overload, which in turn calls the outer
				// method. A subclass that overrides that overload will therefore also change this
				// one.
				return LinkDestinations(ids, ids, false);
			}
			/// <summary>
			///   Convert external links to internal links.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Convert external links to internal links.")]
			public virtual int LinkDestinations(System.Collections.Generic.IEnumerable<int> linkIDs, System.Collections.Generic.IEnumerable<int> destIDs, bool linkPages)
			{
				return mOptions.LinkDestinations(linkIDs, destIDs, linkPages);
			}
			/// <summary>
			///   Gets an array of the HTML IDs of tagged visible items.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(int id)
			{
				return mOptions.GetTagIDs(id);
			}
			/// <summary>
			///   Gets an array of the locations of tagged visible items.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id)
			{
				// Returns the outer result, so null is already mapped to an empty array.
				return mOptions.GetTagRects(id);
			}
			/// <summary>
			///   Gets an array of the locations of tagged visible items before Doc.Transform is applied.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
			public virtual XRect[] GetTagUntransformedRects(int id)
			{
				return mOptions.GetTagUntransformedRects(id);
			}
			/// <summary>
			///   Retrieves the HTTP status code.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Retrieves the HTTP status code.")]
			public virtual Int32 GetHttpStatusCode(Int32 id)
			{
				return mOptions.GetHttpStatusCode(id);
			}

			/// <summary>
			///   Retrieves the client side onload script return value.
			/// </summary>
			[System.ComponentModel.Category("Operation")]
			[System.ComponentModel.Description("Retrieves the client side onload script return value.")]
			public virtual string GetScriptReturn(Int32 id)
			{
				return mOptions.GetScriptReturn(id);
			}
		}
	}
}
