using System;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
#if CF || CF_COMPACT
#elif SILVERLIGHT
using System.Net.Browser;
#else
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Rendering;
#if MAC || NETCORE || NETSTANDARD || NET6
#else
using System.Drawing.Imaging;
using System.Security.Cryptography;
#endif
#endif

namespace WebAlvetor.ABCpdf5 {
	/// <summary>
	/// XHtmlOptions Class.
	/// </summary>
	[Category("Component"), Description("XHtmlOptions Class.")]
	public class XHtmlOptions	{
		internal Doc mDoc;
		internal NHtmlOptions mOptions;

		internal XHtmlOptions(Doc inDoc) {
			this.mDoc = inDoc;
			this.mOptions = new NHtmlOptions(mDoc.mDoc);
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// The width of the virtual browser in pixels.
		/// </summary>
		[Category("Settings"), Description("The width of the virtual browser in pixels.")]
		public virtual int BrowserWidth {
			get { return XUtils.KeepAlive<int>(mDoc,mOptions.BrowserWidth); }
			set { mOptions.BrowserWidth = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// A user name to be used for authentication.
		/// </summary>
		[Category("Settings"), Description("A user name to be used for authentication.")]
		public virtual string LogonName {
			get { return XUtils.KeepAlive<string>(mDoc,mOptions.LogonName); }
			set { mOptions.LogonName = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// A password to be used for authentication.
		/// </summary>
		[Category("Settings"), Description("A password to be used for authentication.")]
		public virtual string LogonPassword {
			get { return XUtils.KeepAlive<string>(mDoc,mOptions.LogonPassword); }
			set { mOptions.LogonPassword = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether hyperlinks should be live.
		/// </summary>
		[Category("Settings"), Description("Whether hyperlinks should be live.")]
		public virtual bool AddLinks {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.AddLinks); }
			set { mOptions.AddLinks = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[Category("Settings"), Description("Whether form fields should be live.")]
		public virtual bool AddForms {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.AddForms); }
			set { mOptions.AddForms = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether movies and other active content should be live.
		/// </summary>
		[Category("Settings"), Description("Whether movies and other active content should be live.")]
		public virtual bool AddMovies {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.AddMovies); }
			set { mOptions.AddMovies = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether the location of certain tags should be noted.
		/// </summary>
		[Category("Settings"), Description("Whether the location of certain tags should be noted.")]
		public virtual bool AddTags {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.AddTags); }
			set { mOptions.AddTags = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether font substitution should be used to reduce file size.
		/// </summary>
		[Category("Settings"), Description("Whether font substitution should be used to reduce file size.")]
		public virtual bool FontSubstitute {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.FontSubstitute); }
			set { mOptions.FontSubstitute = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether fonts should be embedded rather than referenced.
		/// </summary>
		[Category("Settings"), Description("Whether fonts should be embedded rather than referenced.")]
		public virtual bool FontEmbed {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.FontEmbed); }
			set { mOptions.FontEmbed = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether fonts with restricted licensing should be protected from embedding.
		/// </summary>
		[Category("Settings"), Description("Whether fonts with restricted licensing should be protected from embedding.")]
		public virtual bool FontProtection {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.FontProtection); }
			set { mOptions.FontProtection = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The quality of compression acceptable for continuous tone images such as JPEGs.
		/// </summary>
		[Category("Settings"), Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		public virtual int ImageQuality {
			get { return XUtils.KeepAlive<int>(mDoc,mOptions.ImageQuality); }
			set { mOptions.ImageQuality = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The maximum amount of time allowed for obtaining a page (ms).
		/// </summary>
		[Category("Settings"), Description("The maximum amount of time allowed for obtaining a page (ms).")]
		public virtual int Timeout {
			get { return XUtils.KeepAlive<int>(mDoc,mOptions.Timeout); }
			set { mOptions.Timeout = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The minimum number of content items required for a page to be valid.
		/// </summary>
		[Category("Settings"), Description("The minimum number of content items required for a page to be valid.")]
		public virtual int ContentCount {
			get { return XUtils.KeepAlive<int>(mDoc,mOptions.ContentCount); }
			set { mOptions.ContentCount = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The number of times a page should be retried if unavailable or invalid.
		/// </summary>
		[Category("Settings"), Description("The number of times a page should be retried if unavailable or invalid.")]
		public virtual int RetryCount {
			get { return XUtils.KeepAlive<int>(mDoc,mOptions.RetryCount); }
			set { mOptions.RetryCount = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether content should be rendered in multipaged format.
		/// </summary>
		[Category("Settings"), Description("Whether content should be rendered in multipaged format.")]
		public virtual bool Paged {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.Paged); }
			set { mOptions.Paged = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to hide the background color of a page.
		/// </summary>
		[Category("Settings"), Description("Whether to hide the background color of a page.")]
		public virtual bool HideBackground {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.HideBackground); }
			set { mOptions.HideBackground = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// A script to be run after the page is loaded.
		/// </summary>
		[Category("Settings"), Description("A script to be run after the page is loaded.")]
		public virtual string OnLoadScript {
			get { return XUtils.KeepAlive<string>(mDoc,mOptions.OnLoadScript); }
			set { mOptions.OnLoadScript = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to enable JavaScript and VBScript.
		/// </summary>
		[Category("Settings"), Description("Whether to enable JavaScript and VBScript.")]
		public virtual bool UseScript {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.UseScript); }
			set { mOptions.UseScript = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to enable ActiveX.
		/// </summary>
		[Category("Settings"), Description("Whether to enable ActiveX.")]
		public virtual bool UseActiveX {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.UseActiveX); }
			set { mOptions.UseActiveX = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to enable Java.
		/// </summary>
		[Category("Settings"), Description("Whether to enable Java.")]
		public virtual bool UseJava {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.UseJava); }
			set { mOptions.UseJava = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to enable Video.
		/// </summary>
		[Category("Settings"), Description("Whether to enable Video.")]
		public virtual bool UseVideo {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.UseVideo); }
			set { mOptions.UseVideo = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to resynchronize page.
		/// </summary>
		[Category("Settings"), Description("Whether to resynchronize page.")]
		public virtual bool UseResync {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.UseResync); }
			set { mOptions.UseResync = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether any proxy servers should re-request items of content.
		/// </summary>
		[Category("Settings"), Description("Whether any proxy servers should re-request items of content.")]
		public virtual bool UseNoCache {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.UseNoCache); }
			set { mOptions.UseNoCache = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether the page cache should be searched first.
		/// </summary>
		[Category("Settings"), Description("Whether the page cache should be searched first.")]
		public virtual bool PageCacheEnabled {
			get { return XUtils.KeepAlive<bool>(mDoc,mOptions.PageCacheEnabled); }
			set { mOptions.PageCacheEnabled = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The length of time that pages can be held in the cache (ms).
		/// </summary>
		[Category("Settings"), Description("The length of time that pages can be held in the cache (ms).")]
		public virtual int PageCacheExpiry {
			get { return XUtils.KeepAlive<int>(mDoc,mOptions.PageCacheExpiry); }
			set { mOptions.PageCacheExpiry = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The number of pages that can be held in the cache.
		/// </summary>
		[Category("Settings"), Description("The number of pages that can be held in the cache.")]
		public virtual int PageCacheSize {
			get { return XUtils.KeepAlive<int>(mDoc,mOptions.PageCacheSize); }
			set { mOptions.PageCacheSize = value; GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The delegate called during HTML rendering.
		/// </summary>
		[Category("Settings"), Description("The delegate called during HTML rendering.")]
		public virtual HtmlCallback HtmlCallback {
			get { return this.mDoc.mHtmlCallback; }
			set { this.mDoc.mHtmlCallback = value; }
		}

		/// <summary>
		/// Clear all items from the page cache.
		/// </summary>
		[Category("Operation"), Description("Clear all items from the page cache.")]
		public virtual void PageCacheClear() {
			mOptions.PageCacheClear();
			System.GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// Clear all expired items from the page cache.
		/// </summary>
		[Category("Operation"), Description("Clear all expired items from the page cache.")]
		public virtual void PageCachePurge() {
			mOptions.PageCachePurge();
			System.GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// Convert external links to internal links wherever possible.
		/// </summary>
		[Category("Operation"), Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages() {
			mOptions.LinkPages();
			System.GC.KeepAlive(mDoc);
		}
		
		/// <summary>
		/// Gets an array of the HTML IDs of tagged visible items.
		/// </summary>
		[Category("Operation"), Description("Gets an array of the HTML IDs of tagged visible items.")]
		public virtual string[] GetTagIDs(int id) {
			return XUtils.KeepAlive<string[]>(mDoc, mOptions.GetTagIDs(id));
		}

		/// <summary>
		/// Gets an array of the locations of tagged visible items.
		/// </summary>
		[Category("Operation"), Description("Gets an array of the locations of tagged visible items.")]
		public virtual XRect[] GetTagRects(int id) {
			string[] tags = mOptions.GetTagRects(id);
			GC.KeepAlive(mDoc);
			if(tags == null) {
				return new XRect[0];
			}
			int ct = tags.Length;
			XRect[] rects = new XRect[ct];
			for(int xi=0;xi<ct;xi++) {
				rects[xi] = new XRect(tags[xi]);
			}
			return rects;
		}

		/// <summary>
		/// Retrieves the client side onload script return value.
		/// </summary>
		[Category("Operation"), Description("Retrieves the client side onload script return value.")]
		public virtual string GetScriptReturn(int id) {
			return XUtils.KeepAlive<string>(mDoc,mOptions.GetScriptReturn(id));
		}
	}
}
