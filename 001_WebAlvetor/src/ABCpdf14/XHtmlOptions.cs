using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.ABCpdf14.Internal.WebKit;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The web-extensible HTML processing options for converting web pages and HTML strings.
	/// </summary>
	[Guid("CFA31DC7-0F42-4687-ACA6-7A058932262B"), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(Internal.IXHtmlOptions)), ComVisible(true), ProgId("ABCpdf14.XHtmlOptions")]
	[Category("Component"), Description("XHtmlOptions Class.")]
	public partial class XHtmlOptions : Internal.IXHtmlOptions
	{
#region XHtmlOptions

		/// <summary>
		/// The rendering engine to use for HTML conversion.
		/// Use HtmlOptions#UseEngine to set the engine using a string.
		/// </summary>
		[Category("Settings"), Description("The rendering engine to use for HTML conversion.")]
		public virtual EngineType Engine
		{
			get
			{
				// The value is read into a local first so that mDoc can be kept alive until after
				// the native read has completed.
				var val = mOptions.Engine;
				// GC.KeepAlive keeps mDoc reachable until this point. Without it, the Doc could be
				// collected and finalized while mOptions is still talking to the native document
				// it was built from.
				GC.KeepAlive(mDoc);
				// EngineType and HtmlEngine are cast directly, so their underlying values must
				// stay the same in both enums.
				return (EngineType)val;
			}
			set
			{
				// The public EngineType is cast straight to the internal HtmlEngine. An
				// out-of-range value is passed through unchecked.
				mOptions.Engine = (HtmlEngine)value;
				GC.KeepAlive(mDoc);
			}
		}
		/// <summary>
		/// The CSS media to use.
		/// </summary>
		[Category("Settings"), Description("The CSS media to use.")]
		public virtual MediaType Media
		{
			// XUtils.KeepAlive takes the value that has already been read and keeps mDoc alive
			// until it returns. This is the single-expression form of the pattern used in Engine.
			get { return (MediaType)(XUtils.KeepAlive<Int32>(mDoc, mOptions.Media)); }
			// The enum is stored as a raw Int32, so undefined MediaType values reach the native
			// options unchanged.
			set { mOptions.Media = (Int32)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The conditions under which to coerce a vector output.
		/// </summary>
		[Category("Settings"), Description("The conditions under which to coerce a vector output.")]
		public virtual HtmlRenderConditions CoerceVector
		{
			// HtmlRenderConditions travels as an Int32, so combined flag values pass through as
			// one integer.
			get { return (HtmlRenderConditions)(XUtils.KeepAlive<Int32>(mDoc, mOptions.CoerceVector)); }
			set { mOptions.CoerceVector = (Int32)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The conditions under which to disable vector-output coercion.
		/// </summary>
		[Category("Settings"), Description("The conditions under which to disable vector-output coercion.")]
		public virtual HtmlRenderConditions DisableVectorCoercion
		{
			get { return (HtmlRenderConditions)(XUtils.KeepAlive<Int32>(mDoc, mOptions.DisableVectorCoercion)); }
			set { mOptions.DisableVectorCoercion = (Int32)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to host a WebBrowser control.
		/// </summary>
		[Category("Settings"), Description("Whether to host a WebBrowser control.")]
		public virtual bool HostWebBrowser
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.HostWebBrowser)); }
			set { mOptions.HostWebBrowser = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to deactivate the WebBrowser.
		/// </summary>
		[Category("Settings"), Description("Whether to deactivate the WebBrowser.")]
		public virtual bool DeactivateWebBrowser
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.DeactivateWebBrowser)); }
			set { mOptions.DeactivateWebBrowser = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The method for loading URI/HTML.
		/// </summary>
		[Category("Settings"), Description("The method for loading URI/HTML.")]
		public virtual PageLoadMethodType PageLoadMethod
		{
			get { return (PageLoadMethodType)(XUtils.KeepAlive<Int32>(mDoc, mOptions.PageLoadMethod)); }
			set { mOptions.PageLoadMethod = (Int32)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The module for obtaining URI/HTML data.
		/// </summary>
		[Category("Settings"), Description("The module for obtaining URI/HTML data.")]
		public virtual TransferModuleType TransferModule
		{
			get { return (TransferModuleType)(XUtils.KeepAlive<Int32>(mDoc, mOptions.TransferModule)); }
			set { mOptions.TransferModule = (Int32)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to enable JavaScript and VBScript.
		/// </summary>
		[Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
		public virtual bool UseScript
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.UseScript)); }
			set { mOptions.UseScript = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to enable ActiveX.
		/// </summary>
		[Category("Settings"), Description("Whether to enable ActiveX.")]
		public virtual bool UseActiveX
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.UseActiveX)); }
			set { mOptions.UseActiveX = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to enable Java.
		/// </summary>
		[Category("Settings"), Description("Whether to enable Java.")]
		public virtual bool UseJava
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.UseJava)); }
			set { mOptions.UseJava = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to enable Video.
		/// </summary>
		[Category("Settings"), Description("Whether to enable Video.")]
		public virtual bool UseVideo
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.UseVideo)); }
			set { mOptions.UseVideo = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to resynchronize page.
		/// </summary>
		[Category("Settings"), Description("Whether to resynchronize page.")]
		public virtual bool UseResync
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.UseResync)); }
			set { mOptions.UseResync = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether any proxy servers should re-request items of content.
		/// </summary>
		[Category("Settings"), Description("Whether any proxy servers should re-request items of content.")]
		public virtual bool UseNoCache
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.UseNoCache)); }
			set { mOptions.UseNoCache = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to use theme.
		/// </summary>
		[Category("Settings"), Description("Whether to use theme.")]
		public virtual bool UseTheme
		{
			// UseTheme has no setter. Use SetTheme, which writes UseTheme and NoTheme together.
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.UseTheme)); }
		}
		/// <summary>
		/// Whether not to use theme.
		/// </summary>
		[Category("Settings"), Description("Whether not to use theme.")]
		public virtual bool NoTheme
		{
			// NoTheme is read-only and set only through SetTheme. It is held separately from
			// UseTheme, so both can be true or both false.
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.NoTheme)); }
		}
		/// <summary>
		/// Sets whether to use theme or not.
		/// </summary>
		/// <param name="useTheme">Whether to use theme.</param>
		[Category("Settings"), Description("Sets whether to use theme or not.")]
		public virtual void SetTheme(bool useTheme)
		{
			// The one-argument form always sets NoTheme to the opposite of useTheme. Use the
			// two-argument overload to set both flags to the same value.
			SetTheme(useTheme, !useTheme);
		}
		/// <summary>
		/// Sets whether to use theme or not.
		/// </summary>
		/// <param name="useTheme">Whether to use theme.</param>
		/// <param name="noTheme">Whether not to use theme.</param>
		[Category("Settings"), Description("Sets whether to use theme or not.")]
		public virtual void SetTheme(bool useTheme, bool noTheme)
		{
			// Both flags are passed in one native call so the pair is updated together.
			mOptions.SetTheme(useTheme, noTheme);
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// Whether the page cache should be searched first.
		/// </summary>
		[Category("Settings"), Description("Whether the page cache should be searched first.")]
		public virtual bool PageCacheEnabled
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.PageCacheEnabled)); }
			set { mOptions.PageCacheEnabled = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Clear all items from the page cache.
		/// </summary>
		[Category("Operation"), Description("Clear all items from the page cache.")]
		public virtual void PageCacheClear()
		{
			// This clears the cache of the native options object, which HtmlEngineView views
			// also share.
			mOptions.PageCacheClear();
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// Clear all expired items from the page cache.
		/// </summary>
		[Category("Operation"), Description("Clear all expired items from the page cache.")]
		public virtual void PageCachePurge()
		{
			mOptions.PageCachePurge();
			GC.KeepAlive(mDoc);
		}
		/// <summary>
		/// The length of time that pages can be held in the cache (ms).
		/// </summary>
		[Category("Settings"), Description("The length of time that pages can be held in the cache (ms).")]
		public virtual Int32 PageCacheExpiry
		{
			// The value is in milliseconds, so for example 600000 is ten minutes.
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.PageCacheExpiry)); }
			set { mOptions.PageCacheExpiry = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The number of pages that can be held in the cache.
		/// </summary>
		[Category("Settings"), Description("The number of pages that can be held in the cache.")]
		public virtual Int32 PageCacheSize
		{
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.PageCacheSize)); }
			set { mOptions.PageCacheSize = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The maximum size at which an image may be regarded as atomic.
		/// </summary>
		[Category("Settings"), Description("The maximum size at which an image may be regarded as atomic.")]
		public virtual Int32 MaxAtomicImageSize
		{
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.MaxAtomicImageSize)); }
			set { mOptions.MaxAtomicImageSize = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether HTML pages are marked up before conversion to PDF.
		/// </summary>
		[Category("Settings"), Description("Whether HTML pages are marked up before conversion to PDF.")]
		public virtual bool DoMarkup
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.DoMarkup)); }
			set { mOptions.DoMarkup = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether HTML layout is checked and adjusted for optimal output to PDF.
		/// </summary>
		[Category("Settings"), Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
		public virtual bool AdjustLayout
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.AdjustLayout)); }
			set { mOptions.AdjustLayout = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to automatically clip redundant content at the end of the page.
		/// </summary>
		[Category("Settings"), Description("Whether to automatically clip redundant content at the end of the page.")]
		public virtual bool AutoTruncate
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.AutoTruncate)); }
			set { mOptions.AutoTruncate = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to improve the support for page-break-inside of avoid.
		/// </summary>
		[Category("Settings"), Description("Whether to improve the support for page-break-inside of avoid.")]
		public virtual bool ImprovePageBreakAvoid
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.ImprovePageBreakAvoid)); }
			set { mOptions.ImprovePageBreakAvoid = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to improve the support for page break in table to prevent missing rows.
		/// </summary>
		[Category("Settings"), Description("Whether to improve the support for page break in table to prevent missing rows.")]
		public virtual bool ImprovePageBreakInTable
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.ImprovePageBreakInTable)); }
			set { mOptions.ImprovePageBreakInTable = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to disable the default background color.
		/// </summary>
		[Category("Settings"), Description("Whether to disable the default background color.")]
		public virtual bool NoDefaultBackground
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.NoDefaultBackground)); }
			set { mOptions.NoDefaultBackground = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to disable the snap rounding of coordinates and lengths.
		/// </summary>
		[Category("Settings"), Description("Whether to disable the snap rounding of coordinates and lengths.")]
		public virtual bool NoSnapRounding
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.NoSnapRounding)); }
			set { mOptions.NoSnapRounding = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The minimum width to be used for auto-sized pages.
		/// </summary>
		[Category("Settings"), Description("The minimum width to be used for auto-sized pages.")]
		public virtual Int32 InitialWidth
		{
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.InitialWidth)); }
			set { mOptions.InitialWidth = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The percentage of the current drawing area in which HTML breaks can occur.
		/// </summary>
		[Category("Settings"), Description("The percentage of the current drawing area in which HTML breaks can occur.")]
		public virtual Int32 BreakZoneSize
		{
			// This is a percentage of the drawing area. For example, 20 on a 700-unit-tall area
			// lets breaks fall within the last 140 units.
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.BreakZoneSize)); }
			set { mOptions.BreakZoneSize = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The page break logic for HTML.
		/// </summary>
		[Category("Settings"), Description("The page break logic for HTML.")]
		public virtual HtmlBreakMethodType BreakMethod
		{
			get { return (HtmlBreakMethodType)(XUtils.KeepAlive<Int32>(mDoc, mOptions.BreakMethod)); }
			set { mOptions.BreakMethod = (Int32)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Greatest interval we should wait for paint calls before rendering the page. Measured in ms.
		/// </summary>
		[Category("Settings"), Description("Greatest interval we should wait for paint calls before rendering the page. Measured in ms.")]
		public virtual Int32 RepaintDelay
		{
			// Milliseconds. RepaintTimeout puts an overall limit on this wait.
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.RepaintDelay)); }
			set { mOptions.RepaintDelay = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The maximum amount of time to wait for repaints when using RepaintDelay (ms).
		/// </summary>
		[Category("Settings"), Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
		public virtual Int32 RepaintTimeout
		{
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.RepaintTimeout)); }
			set { mOptions.RepaintTimeout = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Disable ALL web security imposed by a web browser.
		/// </summary>
		internal virtual bool DisableWebSecurity
		{
			// Internal only, so it is not exposed through the COM or public surface.
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.DisableWebSecurity)); }
			set { mOptions.DisableWebSecurity = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Ignores certificate-related errors. Defaults to true.
		/// </summary>
		[Category("Settings"), Description("Ignores certificate-related errors. Defaults to true.")]
		public virtual bool IgnoreCertificateErrors
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.IgnoreCertErrors)); }
			set { mOptions.IgnoreCertErrors = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.
		/// </summary>
		[Category("Settings"), Description("Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.")]
		public virtual bool UseProxyServer
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.UseProxyServer)); }
			set { mOptions.UseProxyServer = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The width of the virtual browser in pixels.
		/// </summary>
		[Category("Settings"), Description("The width of the virtual browser in pixels.")]
		public virtual Int32 BrowserWidth
		{
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.BrowserWidth)); }
			set { mOptions.BrowserWidth = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// A user name to be used for authentication.
		/// </summary>
		[Category("Settings"), Description("A user name to be used for authentication.")]
		public virtual string LogonName
		{
			get { return (XUtils.KeepAlive<String>(mDoc, mOptions.LogonName)); }
			set { mOptions.LogonName = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// A password to be used for authentication.
		/// </summary>
		[Category("Settings"), Description("A password to be used for authentication.")]
		public virtual string LogonPassword
		{
			get { return (XUtils.KeepAlive<String>(mDoc, mOptions.LogonPassword)); }
			set { mOptions.LogonPassword = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The base URL to use for all relative URLs in the page.
		/// </summary>
		[Category("Settings"), Description("The base URL to use for all relative URLs in the page.")]
		public virtual string BaseURI
		{
			get { return (XUtils.KeepAlive<String>(mDoc, mOptions.BaseURI)); }
			set { mOptions.BaseURI = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The URL schemes which may be used for the page URL and the BaseURI, separated by semicolons.
		/// </summary>
		[Category("Settings"), Description("The URL schemes which may be used for the page URL and the BaseURI, separated by semicolons.")]
		public virtual string AllowedSchemes
		{
			// AllowedSchemes is held by the managed options, not by the native mOptions, so no
			// KeepAlive is needed. Reading it creates the managed options if they do not exist
			// yet.
			get { return (Managed.AllowedSchemes); }
			set { Managed.AllowedSchemes = value; }
		}
		/// <summary>
		/// Whether hyperlinks should be live.
		/// </summary>
		[Category("Settings"), Description("Whether hyperlinks should be live.")]
		public virtual bool AddLinks
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.AddLinks)); }
			set { mOptions.AddLinks = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[Category("Settings"), Description("Whether form fields should be live.")]
		public virtual bool AddForms
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.AddForms)); }
			set { mOptions.AddForms = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether movies and other active content should be live.
		/// </summary>
		[Category("Settings"), Description("Whether movies and other active content should be live.")]
		public virtual bool AddMovies
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.AddMovies)); }
			set { mOptions.AddMovies = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether the location of certain tags should be noted.
		/// </summary>
		[Category("Settings"), Description("Whether the location of certain tags should be noted.")]
		public virtual bool AddTags
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.AddTags)); }
			set { mOptions.AddTags = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether HTML ID attributes should be tracked to allow internal links to be resolved.
		/// </summary>
		[Category("Settings"), Description("Whether HTML ID attributes should be tracked to allow internal links to be resolved.")]
		public virtual Nullable<bool> AddIDs
		{
			// A nullable bool, passed straight through without a KeepAlive. Null is kept as a
			// separate third state and is not treated as false.
			get { return (mOptions.AddIDs); }
			set { mOptions.AddIDs = value; }
		}
		/// <summary>
		/// Whether HTML name attributes should be tracked to allow internal links to be resolved.
		/// </summary>
		[Category("Settings"), Description("Whether HTML name attributes should be tracked to allow internal links to be resolved.")]
		public virtual Nullable<bool> AddNames
		{
			get { return (mOptions.AddNames); }
			set { mOptions.AddNames = value; }
		}
		/// <summary>
		/// Whether hyperlinks with targets should be allowed to open in a new browser window.
		/// </summary>
		[Category("Settings"), Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		public virtual bool TargetLinks
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.TargetLinks)); }
			set { mOptions.TargetLinks = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether the values of form elements, except radio buttons, with the same name are distinct.
		/// </summary>
		[Category("Settings"), Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		public virtual bool MakeFieldNamesUnique
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.MakeFieldNamesUnique)); }
			set { mOptions.MakeFieldNamesUnique = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether font substitution should be used to reduce file size.
		/// </summary>
		[Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
		public virtual bool FontSubstitute
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.FontSubstitute)); }
			set { mOptions.FontSubstitute = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether fonts should be embedded rather than referenced.
		/// </summary>
		[Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
		public virtual bool FontEmbed
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.FontEmbed)); }
			set { mOptions.FontEmbed = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether embedded fonts should be subset.
		/// </summary>
		[Category("Settings"), Description("Whether embedded fonts should be subset.")]
		public virtual bool FontSubset
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.FontSubset)); }
			set { mOptions.FontSubset = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether fonts with restricted licensing should be protected from embedding.
		/// </summary>
		[Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
		public virtual bool FontProtection
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.FontProtection)); }
			set { mOptions.FontProtection = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The quality of compression acceptable for continuous tone images such as JPEGs.
		/// </summary>
		[Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		public virtual Int32 ImageQuality
		{
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.ImageQuality)); }
			set { mOptions.ImageQuality = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The maximum amount of time allowed for obtaining a page (ms).
		/// </summary>
		[Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
		public virtual Int32 Timeout
		{
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.Timeout)); }
			set { mOptions.Timeout = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The minimum number of content items required for a page to be valid.
		/// </summary>
		[Category("Settings"), Description("The minimum number of content items required for a page to be valid.")]
		public virtual Int32 ContentCount
		{
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.ContentCount)); }
			set { mOptions.ContentCount = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The number of times a page should be retried if unavailable or invalid.
		/// </summary>
		[Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
		public virtual Int32 RetryCount
		{
			get { return (XUtils.KeepAlive<Int32>(mDoc, mOptions.RetryCount)); }
			set { mOptions.RetryCount = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether content should be rendered in multipaged format.
		/// </summary>
		[Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
		public virtual bool Paged
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.Paged)); }
			set { mOptions.Paged = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to hide the background color of a page.
		/// </summary>
		[Category("Settings"), Description("Whether to hide the background color of a page.")]
		public virtual bool HideBackground
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.HideBackground)); }
			set { mOptions.HideBackground = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Additional HTTP headers to send in the request.
		/// </summary>
		[Category("Settings"), Description("Additional HTTP headers to send in the request.")]
		public virtual string HttpAdditionalHeaders
		{
			get { return (XUtils.KeepAlive<String>(mDoc, mOptions.HttpAdditionalHeaders)); }
			set { mOptions.HttpAdditionalHeaders = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The user-agent string.
		/// </summary>
		[Category("Settings"), Description("The user-agent string.")]
		public virtual string UserAgent
		{
			get { return (XUtils.KeepAlive<String>(mDoc, mOptions.UserAgent)); }
			set { mOptions.UserAgent = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// A script to be run after the page is loaded.
		/// </summary>
		[Category("Settings"), Description("A script to be run after the page is loaded.")]
		public virtual string OnLoadScript
		{
			get { return (XUtils.KeepAlive<String>(mDoc, mOptions.OnLoadScript)); }
			set { mOptions.OnLoadScript = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// The request method for URL.
		/// </summary>
		[Category("Settings"), Description("The request method for URL.")]
		public virtual UrlRequestMethodType RequestMethod
		{
			get { return (UrlRequestMethodType)(XUtils.KeepAlive<Int32>(mDoc, mOptions.RequestMethod)); }
			set { mOptions.RequestMethod = (Int32)value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to disable automatic cookies.
		/// </summary>
		[Category("Settings"), Description("Whether to disable automatic cookies.")]
		public virtual bool NoCookie
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.NoCookie)); }
			set { mOptions.NoCookie = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether to reload page.
		/// </summary>
		[Category("Settings"), Description("Whether to reload page.")]
		public virtual bool ReloadPage
		{
			get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.ReloadPage)); }
			set { mOptions.ReloadPage = value; GC.KeepAlive(mDoc); }
		}
		/// <summary>
		/// Whether all pages should be rendered.
		/// </summary>
		internal virtual bool AllPages { get { return allPages; } set { allPages = value; } }
		/// <summary>
		/// Held only on this managed object. It is not copied into HtmlEngineView views, which
		/// start with their own value of false.
		/// </summary>
		private bool allPages = false;
		#endregion
		/// <summary>
		/// Public construction path. It builds a new native options object from the Doc's inner
		/// document and then attaches the caller's managed options, which may be null. Managed
		/// creates them later if needed.
		/// </summary>
		internal XHtmlOptions(Doc inDoc, HtmlManagedOptions managedOptions)
			: this(inDoc, new NHtmlOptions(inDoc.mDoc))
		{
            // Keeps inDoc reachable until the native options object built from its inner document
            // has been created.
            GC.KeepAlive(mDoc);
            mManagedOptions = managedOptions;
        }
		#region Internal
		/// <summary>
		/// Shared constructor. HtmlEngineView uses it to wrap an existing native options object,
		/// so both objects read and write the same settings.
		/// </summary>
		XHtmlOptions(Doc inDoc, NHtmlOptions options)
		{
			mDoc = inDoc;
			mOptions = options;
		}
		IComFactory IXHtmlOptions.ComFactory { get { return ComFactory.Instance; } }
		/// <summary>
		/// COM callers get object arrays instead of typed .NET arrays.
		/// </summary>
		object Internal.IXHtmlOptions.GetTagIDs(Int32 id) { return Utilities.ToObjectArray(GetTagIDs(id)); }
		object Internal.IXHtmlOptions.GetTagRects(Int32 id) { return Utilities.ToObjectArray(GetTagRects(id)); }
		int Internal.IXHtmlOptions.RequestMethod { get { return (int)RequestMethod; } set { RequestMethod = (UrlRequestMethodType)value; } }
		int Internal.IXHtmlOptions.Engine { get { return (int)Engine; } set { Engine = (EngineType)value; } }
		int Internal.IXHtmlOptions.Media { get { return (int)Media; } set { Media = (MediaType)value; } }
		int Internal.IXHtmlOptions.PageLoadMethod { get { return (int)PageLoadMethod; } set { PageLoadMethod = (PageLoadMethodType)value; } }
		int Internal.IXHtmlOptions.TransferModule { get { return (int)TransferModule; } set { TransferModule = (TransferModuleType)value; } }
		/// <summary>
		/// The COM view exposes the theme as one integer through GetTheme and SetTheme(int), not as
		/// the two managed bools.
		/// </summary>
		int Internal.IXHtmlOptions.UseTheme { get { return XUtils.KeepAlive(mDoc, mOptions.GetTheme()); } set { mOptions.SetTheme(value); GC.KeepAlive(mDoc); } }
		/// <summary>
		/// COM sees the flag the other way round: true here means DisableFireShield is false.
		/// </summary>
		bool Internal.IXHtmlOptions.FireShieldEnabled { get { return !mOptions.DisableFireShield; } set { mOptions.DisableFireShield = !value; } }
		/// <summary>
		/// Goes through Managed, so the managed options are created on first use if they were
		/// never set.
		/// </summary>
		string Internal.IXHtmlOptions.CmdOptions { get { return Managed.CmdOptions; } set { Managed.CmdOptions = value; } }
		/// <summary>
		/// Creates the managed options on first use, seeded with the current FireShield rules.
		/// Reading FireShield here may itself create the XHtmlFireShield.
		/// </summary>
		internal HtmlManagedOptions Managed { get { if (mManagedOptions == null) mManagedOptions = new HtmlManagedOptions(FireShield.Rules); return mManagedOptions; } }
		/// <summary>
		/// The options for new worker processes.
		/// </summary>
		[Category("Settings"), Description("The options for new worker processes.")]
		public virtual XHtmlProcessOptions ProcessOptions { get { if (mProcessOptions == null) mProcessOptions = new XHtmlProcessOptions(this); return mProcessOptions; } }
		/// <summary>
		/// A set of command options specific to the HTML engine. For example the ABCChrome engine accepts an ISO 639-1 lang parameter such as en-GB or es.
		/// </summary>
		[Category("Settings"), Description("A set of command options specific to the HTML engine. For example the ABCChrome engine accepts an ISO 639-1 lang parameter such as en-GB or es.")]
		public Dictionary<string, string> CommandOptions { get { return Managed.Options; } set { Managed.Options = value; } }
		internal HtmlFireShieldOptions FShield { get { return Managed.FireShield; } }
		internal Int32 CEFLogSeverity { get { return Managed.CEFLogSeverity; } set { Managed.CEFLogSeverity = value; } }
		/// <summary>
		/// The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.
		/// </summary>
		[Category("Settings"), Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
		public virtual XHtmlFireShield FireShield { get { if (mFireShield == null) mFireShield = new XHtmlFireShield(this); return mFireShield; } }
		/// <summary>
		/// The delegate called during HTML rendering.
		/// </summary>
		[Category("Settings"), Description("The delegate called during HTML rendering.")]
		public virtual HtmlCallback HtmlCallback { get { return mDoc.mHtmlCallback; } set { mDoc.mHtmlCallback = value; } }
		/// <summary>
		/// The delegate called during HTML rendering.
		/// </summary>
		[Category("Settings"), Description("The delegate called during HTML rendering.")]
		public virtual HtmlEmbedCallback HtmlEmbedCallback { get { return mDoc.mHtmlEmbedCallback; } set { mDoc.mHtmlEmbedCallback = value; } }
        /// <summary>
        /// Whether FireShield is disabled.
        /// </summary>
        internal virtual bool DisableFireShield { get { return (XUtils.KeepAlive<Boolean>(mDoc, mOptions.DisableFireShield)); } set { mOptions.DisableFireShield = value; GC.KeepAlive(mDoc); } }
		/// <summary>
		/// Whether the output is tagged.
		/// </summary>
		internal Boolean Tagged { get { return Managed.Tagged; } set { Managed.Tagged = value; } }
		/// <summary>
		/// Whether HTML bookmarks should be converted to PDF bookmarks.
		/// </summary>
		internal Boolean Outline { get { return Managed.Outline; } set { Managed.Outline = value; } }
		/// <summary>
		/// The page margins.
		/// </summary>
		internal Margins Margins { get { return Managed.Margins; } set { Managed.Margins = value; } }
		/// <summary>
		/// Header markup
		/// </summary>
		internal String Header { get { return Managed.Header; } set { Managed.Header = value; } }
		/// <summary>
		/// Footer, Landscape and PreferCssPageSize all go through Managed, so reading them creates
		/// the managed options if they are missing.
		/// </summary>
		internal String Footer { get { return Managed.Footer; } set { Managed.Footer = value; } }
		internal Boolean Landscape { get { return Managed.Landscape; } set { Managed.Landscape = value; } }
		internal Boolean PreferCssPageSize { get { return Managed.PreferCssPageSize; } set { Managed.PreferCssPageSize = value; } }
		/// <summary>
		/// Drops the managed options so the next Managed access rebuilds them from the current
		/// FireShield rules. Existing process options are told to skip their engine dependency
		/// check.
		/// </summary>
		internal void ClearManaged()
		{
			mManagedOptions = null;
			if (mProcessOptions != null)
				mProcessOptions.SkipEngineDependencyCheck();
        }
		/// <summary>
		/// Returns the exception without throwing it, so the caller decides when to raise it. Null
		/// means the settings are usable.
		/// </summary>
		internal Exception CheckValidity()
		{
			switch (Engine)
			{
				case EngineType.Gecko:
					// For Gecko, the Screen media type is rejected whenever script is off.
					if (Media == MediaType.Screen && !UseScript)
						return PDFException.Create("Unable to view 'screen' while UseScript = True with XHtmlEngine.Gecko.");
					return null;
				// No extra checks apply to MSHtml, WebKit or any other engine.
				case EngineType.MSHtml:
				case EngineType.WebKit:
				default:
					return null;
			}
		}
		#endregion
		#region Doc
		/// <summary>
		/// The owning Doc. Every native call is followed by a KeepAlive on it, so its finalizer
		/// cannot run while mOptions is still in use.
		/// </summary>
		internal Doc mDoc;
		/// <summary>
		/// This native options object is shared by reference with any HtmlEngineView view made
		/// from this instance.
		/// </summary>
		internal NHtmlOptions mOptions;
		internal HtmlManagedOptions mManagedOptions;
		internal XHtmlProcessOptions mProcessOptions;
		XHtmlFireShield mFireShield;
		#endregion
		#region Operations
		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
		[Category("Operation"), Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages()
		{
			LinkPages(false);
		}
		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
		/// <param name="inPageNavigation">Whether to navigate only to an in page position.</param>
		[Category("Operation"), Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages(bool inPageNavigation) { if (mDoc.mABCChrome != null) mDoc.mABCChrome.LinkPages(inPageNavigation); mOptions.LinkPages(); GC.KeepAlive(mDoc); }
		/// <summary>
		/// Convert external links to internal links.
		/// </summary>
		/// <param name="ids">The IDs of the links to convert to internal links.</param>
		/// <returns>The number of links converted.</returns>
		[Category("Operation"), Description("Convert external links to internal links.")]
		public virtual Int32 LinkDestinations(IEnumerable<Int32> ids) { return LinkDestinations(ids, ids, false); }
		/// <summary>
		/// Convert external links to internal links.
		/// </summary>
		/// <param name="linkIDs">The IDs of the links to convert to internal links.</param>
		/// <param name="destIDs">The IDs of the targets link to.</param>
		/// <param name="linkPages">Whether to convert links to pages in the same document to internal links.</param>
		/// <returns>The number of links converted.</returns>
		[Category("Operation"), Description("Convert external links to internal links.")]
		public virtual Int32 LinkDestinations(IEnumerable<Int32> linkIDs, IEnumerable<Int32> destIDs, Boolean linkPages) { return (XUtils.KeepAlive(mDoc, XUtils.LinkDestinations(mDoc.mDoc, linkIDs, destIDs, linkPages))); }
		/// <summary>
		/// Gets an array of the HTML IDs of tagged visible items.
		/// </summary>
		/// <param name="id">The ID of the HTML to get tag IDs for.</param>
		/// <returns>The array of IDs.</returns>
		[Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
		public virtual string[] GetTagIDs(Int32 id) { if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) return mDoc.mABCChrome.GetTagIDs(id); return XUtils.KeepAlive(mDoc, mOptions.GetTagIDs(id)); }
		/// <summary>
		/// Gets an array of the locations of tagged visible items.
		/// </summary>
		/// <param name="id">The ID of the HTML to get tag rects for.</param>
		/// <returns>The array of rects.</returns>
		[Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
		public virtual XRect[] GetTagRects(Int32 id) { string[] tags; if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) tags = mDoc.mABCChrome.GetTagRects(id); else tags = mOptions.GetTagRects(id); GC.KeepAlive(mDoc); if (tags == null) return new XRect[0]; int nc = tags.Length; XRect[] rects = new XRect[nc]; for (int c = 0; c < nc; c++) rects[c] = new XRect(tags[c]); return rects; }
		/// <summary>
		/// Gets an array of the locations of tagged visible items before Doc.Transform is applied.
		/// </summary>
		/// <param name="id">The ID of the HTML to get tag rects for.</param>
		/// <returns>The array of rects.</returns>
		[Category("Operation"), Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		public virtual XRect[] GetTagUntransformedRects(Int32 id) { string[] tags; if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) tags = mDoc.mABCChrome.GetTagUntransformedRects(id); else tags = mOptions.GetTagUntransformedRects(id); GC.KeepAlive(mDoc); if (tags == null) return new XRect[0]; int nc = tags.Length; XRect[] rects = new XRect[nc]; for (int c = 0; c < nc; c++) rects[c] = new XRect(tags[c]); return rects; }
		/// <summary>
		/// Retrieves the HTTP status code.
		/// </summary>
		/// <param name="id">The ID of the HTML to get the HTTP status code for.</param>
		/// <returns>The HTTP status code, or zero if it is unknown.</returns>
		[Category("Operation"), Description("Retrieves the HTTP status code.")]
		public virtual Int32 GetHttpStatusCode(Int32 id) { if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) return mDoc.mABCChrome.GetHttpStatusCode(id); return XUtils.KeepAlive(mDoc, mOptions.GetHttpStatusCode(id)); }
		/// <summary>
		/// Retrieves the client side onload script return value.
		/// </summary>
		/// <param name="id">The ID of the HTML to get the script return value for.</param>
		/// <returns>The ECMAScript return value, or an empty string it is unavailable.</returns>
		[Category("Operation"), Description("Retrieves the client side onload script return value.")]
		public virtual String GetScriptReturn(Int32 id) { if (mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id)) return mDoc.mABCChrome.GetScriptReturn(id); return XUtils.KeepAlive(mDoc, mOptions.GetScriptReturn(id)); }
		/// <summary>
		/// Ends any HTML Engine worker threads or processes.
		/// </summary>
		/// <param name="condition">Which workers to end.</param>
		/// <returns>The number of workers terminated.</returns>
		[Category("Operation"), Description("Ends any HTML Engine worker threads or processes.")]
		public virtual Int32 EndTasks(TaskState condition)
		{
			// Zero means no workers were selected, so the method returns before any engine is
			// checked. MSHtml does not throw in this case.
			if (condition == 0)
				return 0;
			// The pool chosen depends on the current Engine setting, not on the engine that
			// actually created the workers.
			switch (Engine)
			{
				case EngineType.Gecko:
					return GeckoRpc.TerminateWorkers(condition);
				case EngineType.MSHtml:
					// MSHtml has no worker pool here, so asking it to end tasks is an error, not a
					// no-op.
					throw PDFException.Create("Unable to End IE Tasks with XHtmlEngine.MSHtml.");
				case EngineType.WebKit:
					// WebKit ignores condition and terminates all of its workers.
					return WebKitPool.TerminateWorkers();
				// Every other engine value, including ABCChrome, goes to the ABCChrome pool.
				default: //ABCChrome
					return ABCChromePool.TerminateWorkers(condition);
			}
		}
		#endregion
	}
}
