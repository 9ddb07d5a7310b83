using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel;

using Internal = WebAlvetor.ABCpdf14.Internal;

#region WebAlvetor.ABCpdf12
namespace WebAlvetor.ABCpdf12
{
	/// <summary>Represents a set of HTML rendering options. May be applied to a Doc object to customize the settings.</summary>
	/// <remarks>
	/// <para>Please note that some members of this class are not supported by all
	/// HTML engines. When using properties or methods that
	/// are specific to a certain engine, it is recommended that you operate this class
	/// through the appropriate typed interface provided by the
	/// <see cref="ForGecko"/>, <see cref="ForMSHtml"/>,  <see cref="ForChrome"/> and <see cref="ForWebKit"/> properties.</para>
	/// <para>You can access engine-specific options
	/// directly from XHtmlOptions itself, but the use of the typed interfaces provided by ForGecko, etc. provides greater
	/// insulation against misconfiguring your code to the wrong engine type.</para>
	/// <para>If necessary, both interfaces may be used in the same program, at different
	/// times. When the HTML engine is changed, the ForMSHtml and ForGecko interfaces hold
	/// on to the engine specific settings - these are not discarded if you swap the
	/// active interface.</para>
	/// </remarks>
	[Category( "Component" )]
	[Description( "XHtmlOptions Class." )]
	public class XHtmlOptions
	{
		#region internals

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal WebAlvetor.ABCpdf14.Internal.NHtmlOptions mOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal WebAlvetor.ABCpdf14.Internal.HtmlManagedOptions mManagedOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XHtmlProcessOptions mProcessOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XHtmlFireShield fof;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		_XHtmlOptions view;

		/// <summary>
		/// This is the internal constructor. It builds fresh native options from the Doc's native
		/// document, then explicitly sets certificate errors to not be ignored.
		/// </summary>
		internal XHtmlOptions(Doc inDoc)
			: this(inDoc, new Internal.NHtmlOptions(inDoc.mDoc))
		{
			mOptions.IgnoreCertErrors = false;
			// Keeps the Doc reachable until the native options have been configured.
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// This private constructor stores the given native options rather than creating new ones,
		/// so the view and its parent share a single store.
		/// </summary>
		XHtmlOptions(Doc doc, Internal.NHtmlOptions options)
		{
			mDoc = doc;
			mOptions = options;
		}

		/// <summary>
		/// Returns the problem instead of throwing it, so the caller decides whether to raise it. A
		/// null result means the options are usable for the selected engine.
		/// </summary>
		internal Exception CheckValidity()
		{ 
			switch(this.Engine)
			{
				case EngineType.Gecko:
					// Gecko is rejected only when Media is Screen and script is off. Any other
					// media value, or script on, passes. For example, Screen with UseScript true
					// returns null.
					if(this.Media != MediaType.Screen || this.UseScript)
					{
						return null;
					}
					return WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512981955));
				// Any engine value not listed below, such as an out-of-range cast, gets the
				// invalid-engine exception. The default label's position inside the switch has no
				// effect on matching.
				default:
					return Internal.XUtils.NewInvalidHtmlEngineException();				
				case EngineType.MSHtml:
				case EngineType.Chrome65:
				case EngineType.Chrome86:
				case EngineType.WebKit:
					return null;
			}
		}

        #endregion

        /// <summary>An object that provides access to only the HTML options supported by the MSHTML engine.</summary>
        /// <remarks>
        /// <para>It is recommended that you operate <see cref="XHtmlOptions"/> through the appropriate typed interface provided by the
        /// <see cref="ForGecko"/>, <see cref="ForMSHtml"/>,  <see cref="ForChrome"/> and <see cref="ForWebKit"/> properties to
        /// gain greater insulation against misconfiguring your code to the wrong engine type.</para>
        /// </remarks>

        [Category("Settings")]
		[Description( "An object that provides access to only the HTML options supported by the MSHTML engine." )]
		public virtual IHtmlMSHtmlOptions ForMSHtml
		{
			// The view is created once, on first access through any of the four For properties,
			// and is then cached in view.
			get
			{
				// All four For properties test and fill the same field, so whichever is read first
				// creates the one view the others return.
				if(view == null)
				{
					view = new _XHtmlOptions(this);
				}
				return view;
			}
		}

        /// <summary>An object that provides access to only the HTML options supported by the Gecko HTML engine.</summary>
        /// <remarks>
        /// <para>It is recommended that you operate <see cref="XHtmlOptions"/> through the appropriate typed interface provided by the
        /// <see cref="ForGecko"/>, <see cref="ForMSHtml"/>,  <see cref="ForChrome"/> and <see cref="ForWebKit"/> properties to
        /// gain greater insulation against misconfiguring your code to the wrong engine type.</para>
        /// </remarks>
        [Category("Settings")]
		[Description( "An object that provides access to only the HTML options supported by the Gecko HTML engine." )]
		public virtual IHtmlGeckoOptions ForGecko
		{
			get
			{
				if(view == null)
				{
					view = new _XHtmlOptions(this);
				}
				return view;
			}
		}

        /// <summary>An object that provides access to only the HTML options supported by the ABCChrome engine.</summary>
        /// <remarks>
        /// <para>It is recommended that you operate <see cref="XHtmlOptions"/> through the appropriate typed interface provided by the
        /// <see cref="ForGecko"/>, <see cref="ForMSHtml"/>,  <see cref="ForChrome"/> and <see cref="ForWebKit"/> properties to
        /// gain greater insulation against misconfiguring your code to the wrong engine type.</para>
        /// </remarks>
        [Category("Settings")]
		[Description( "An object that provides access to only the HTML options supported by the ABCChrome engine." )]
		public virtual IHtmlChromeOptions ForChrome
		{
			get
			{
				if(view == null)
				{
					view = new _XHtmlOptions(this);
				}
				return view;
			}
		}

        /// <summary>An object that provides access to only the HTML options supported by the WebKit engine.</summary>
        /// <remarks>
        /// <para>It is recommended that you operate <see cref="XHtmlOptions"/> through the appropriate typed interface provided by the
        /// <see cref="ForGecko"/>, <see cref="ForMSHtml"/>,  <see cref="ForChrome"/> and <see cref="ForWebKit"/> properties to
        /// gain greater insulation against misconfiguring your code to the wrong engine type.</para>
        /// </remarks>
        [Category("Settings")]
		[Description( "An object that provides access to only the HTML options supported by the WebKit engine." )]
		public virtual IHtmlWebKitOptions ForWebKit
		{
			get
			{
				if(view == null)
				{
					view = new _XHtmlOptions(this);
				}
				return view;
			}
		}

        /// <summary>A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.</summary>
        /// <remarks>
        /// <para>Use of this property is no longer recommended - see <see cref="ForMSHtml"/>.</para>
        /// </remarks>
        [Category("Settings")]
		[Description( "A helper filter to give only the HtmlOptions supported by MSHTML HTML engine." )]
		[Obsolete("Use ForMSHtml instead.")]
		public virtual MSHtmlSubsetType MSHtmlSubset
		{
			get
			{
				return new MSHtmlSubsetType(this);
			}
		}

        /// <summary>A helper filter to give only the HtmlOptions supported by Gecko HTML engine.</summary>
        /// <remarks>
        /// <para>Use of this property is no longer recommended - see <see cref="ForGecko"/>.</para>
        /// </remarks>
        [Category("Settings")]
		[Description( "A helper filter to give only the HtmlOptions supported by Gecko HTML engine." )]
		[Obsolete("Use ForGecko instead.")]
		public virtual GeckoSubsetType GeckoSubset
		{
			get
			{
				return new GeckoSubsetType(this);
			}
		}

		/// <summary>The width of the virtual browser in pixels. This property is valid for all HTML engines except Gecko.</summary>
		/// <remarks>
		/// <para>Defaults to 1000 (800 for old versions of Microsoft Internet Explorer).</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The width of the virtual browser in pixels." )]
        public virtual int BrowserWidth
        {
            get
            {
                // KeepAlive returns the value as object after keeping the Doc alive past the
                // native read, which is why the result is cast back to int. The same pattern
                // applies to every getter below.
                return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.BrowserWidth);
            }
            set
            {
                mOptions.BrowserWidth = value;
                // Keeps the Doc reachable until the native write has finished, so it cannot be
                // collected mid-call. Every setter below follows the same pattern.
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>A user name to be used for authentication.</summary>
		/// <remarks>
		/// <para>Defaults to null. This property is valid for all HTML engines.</para>
		/// <para>Note: a new worker is required in order to guarantee that changes will be reflected.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "A user name to be used for authentication." )]
        public virtual string LogonName
        {
            get
            {
                return (string)Internal.XUtils.KeepAlive(mDoc, mOptions.LogonName);
            }
            set
            {
                mOptions.LogonName = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>A password to be used for authentication.</summary>
		/// <remarks>
		/// <para>Defaults to null. This property is valid for all HTML engines.</para>
		/// <para>Note: a new worker is required in order to guarantee that changes will be reflected.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "A password to be used for authentication." )]
        public virtual string LogonPassword
        {
            get
            {
                return (string)Internal.XUtils.KeepAlive(mDoc, mOptions.LogonPassword);
            }
            set
            {
                mOptions.LogonPassword = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The base URL to use for all relative URLs in the page. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to null.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The base URL to use for all relative URLs in the page." )]
        public virtual string BaseURI
        {
            get
            {
                return (string)Internal.XUtils.KeepAlive(mDoc, mOptions.BaseURI);
            }
            set
            {
                mOptions.BaseURI = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether hyperlinks should be live. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether hyperlinks should be live." )]
        public virtual bool AddLinks
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.AddLinks);
            }
            set
            {
                mOptions.AddLinks = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether form fields should be live. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether form fields should be live." )]
        public virtual bool AddForms
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.AddForms);
            }
            set
            {
                mOptions.AddForms = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether movies and other active content should be live. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether movies and other active content should be live." )]
        public virtual bool AddMovies
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.AddMovies);
            }
            set
            {
                mOptions.AddMovies = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether the location of certain tags should be noted. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Tag locations may be, retrieved from the Doc object following HTML conversion.</para>
		/// <para>Defaults to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether the location of certain tags should be noted." )]
        public virtual bool AddTags
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.AddTags);
            }
            set
            {
                mOptions.AddTags = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether HTML ID attributes should be tracked to allow internal links to be resolved.
		///  This implicitly sets <see cref="AddTags" /></summary>
		/// <remarks>
		/// <para>Tag locations may be, retrieved from the Doc object following HTML conversion.</para>
		/// <para>Defaults to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether HTML ID attributes should be tracked to allow internal links to be resolved." )]
        public virtual Nullable<bool> AddIDs
        {
            get
            {
                // The nullable value goes straight to and from the native options. Null is passed
                // through unchanged rather than being mapped to false.
                return mOptions.AddIDs;
            }	
            set
            {	
                mOptions.AddIDs = value;
            }
        }

		
		/// <summary>Whether HTML name attributes should be tracked to allow internal links to be resolved. This
		///  implicitly sets <see cref="AddTags" /></summary>
		/// <remarks>
		/// <para>Tag locations may be, retrieved from the Doc object following HTML conversion.</para>
		/// <para>Defaults to false for engines except Gecko.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether HTML name attributes should be tracked to allow internal links to be resolved." )]
        public virtual Nullable<bool> AddNames
        {
            get
            {
                return mOptions.AddNames;
            }
            set
            {
                mOptions.AddNames = value;
            }
        }

		/// <summary>Whether hyperlinks with targets should be allowed to open in a new browser window. This
		/// property is valid for all HTML engines use WebPage or WebSite.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// </remarks>
		/// <seealso cref="SetTheme"/>
		[Category("Settings")]
		[Description( "Whether hyperlinks with targets should be allowed to open in a new browser window." )]	
        public virtual bool TargetLinks
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.TargetLinks);
            }
            set
            {
                mOptions.TargetLinks = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether the values of form elements, except radio buttons, with the same name are distinct. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether the values of form elements, except radio buttons, with the same name are distinct." )]
        public virtual bool MakeFieldNamesUnique
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.MakeFieldNamesUnique);
            }
            set
            {
                mOptions.MakeFieldNamesUnique = value;
                GC.KeepAlive(mDoc);
            }
        }

        /// <summary>Whether font substitution should be used to reduce file size. This property is valid for all HTML engines.</summary>
        /// <remarks>
        /// <para>Defaults to false.</para>
        /// <para>Check the KnownGaps documentation for possible limitations with certain plugins.</para>
        /// </remarks>
        [Category("Settings")]
		[Description( "Whether font substitution should be used to reduce file size." )]
        public virtual bool FontSubstitute
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.FontSubstitute);
            }
            set
            {
                mOptions.FontSubstitute = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether fonts should be embedded rather than referenced. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// <para>Check the KnownGaps documentation for possible limitations with certain plugins.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether fonts should be embedded rather than referenced." )]
        public virtual bool FontEmbed
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.FontEmbed);
            }
            set
            {
                mOptions.FontEmbed = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether embedded fonts should be subset. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// <para>FontSubset is ignored if FontEmbed is set to false.</para>
		/// <para>Check the KnownGaps documentation for possible limitations with certain plugins.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether embedded fonts should be subset." )]	
        public virtual bool FontSubset
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.FontSubset);
            }
            set
            {
                mOptions.FontSubset = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether fonts with restricted licensing should be protected from embedding. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// <para>FontProtection is ignored if <see cref="FontEmbed"/> is set to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether fonts with restricted licensing should be protected from embedding." )]	
        public virtual bool FontProtection
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.FontProtection);
            }
            set
            {
                mOptions.FontProtection = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The quality of compression acceptable for continuous tone images such as JPEGs. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Acceptable values are -1, 0 to 100.</para>
		/// <para>If the value of is -1, no change will be made to the continuous tone images.</para>
		/// <para>If the value is zero or higher, continuous tone images will be recompressed according to the specified quality.</para>
		/// <para>The quality value is only meaningful for JPEG output. It should be set to zero or less to reduce artifacts at screen resolution.</para>
		/// </remarks>
		[Category("Settings")]
		[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		public virtual int ImageQuality
		{
            get
            {
                return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.ImageQuality);
            }
            set
            {
                mOptions.ImageQuality = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The maximum amount of time allowed for obtaining a page (ms). This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to 30000.</para>
		/// <para>It is most common to adjust this value to allow more time for complex javascript.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The maximum amount of time allowed for obtaining a page (ms)." )]
        public virtual int Timeout
        {
            get
            {
                return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.Timeout);
            }
            set
            {
                mOptions.Timeout = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The minimum number of content items required for a page to be valid. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to 1.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The minimum number of content items required for a page to be valid." )]
        public virtual int ContentCount
        {
            get
            {
                return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.ContentCount);
            }
            set
            {
                mOptions.ContentCount = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The number of times a page should be retried if unavailable or invalid. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to 1.</para>
		/// <para>Increase the value to make the conversion more robust at the cost of a performance drop.</para>
		/// <para>A page may be invalid if an error occurs, for example, with the availability of content.</para>
		/// <para>If the page is valid and complete content count is also met (or <see cref="ContentCount"/> is zero), the page will only be reloaded in extrodinoary circumstances.</para>
		///  </remarks>
		/// <seealso cref="ContentCount"/>
		/// <seealso cref="XHtmlOptions.ReloadPage"/> 
		[Category("Settings")]
		[Description( "The number of times a page should be retried if unavailable or invalid." )]
        public virtual int RetryCount
        {
            get
            {
                return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.RetryCount);
            }
            set
            {
                mOptions.RetryCount = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether content should be rendered in multipaged format. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to true.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether content should be rendered in multipaged format." )]
        public virtual bool Paged
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.Paged);
            }
            set
            {
                mOptions.Paged = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether to hide the background color of a page. This property is valid for MSHTML, ABCChrome and WebKit engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to hide the background color of a page." )]
        public virtual bool HideBackground
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.HideBackground);
            }
            set
            {
                mOptions.HideBackground = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Additional HTTP headers to send in the request. This property is valid for MSHTML, ABCChrome and WebKit engines.</summary>
		/// <remarks>
		/// <para>Defaults to null.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Additional HTTP headers to send in the request." )]
        public virtual string HttpAdditionalHeaders
        {
            get
            {
                return (string)Internal.XUtils.KeepAlive(mDoc, mOptions.HttpAdditionalHeaders);
            }
            set
            {
                mOptions.HttpAdditionalHeaders = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The user-agent string. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to null.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The user-agent string." )]
        public virtual string UserAgent
        {
            get
            {
                return (string)Internal.XUtils.KeepAlive(mDoc, mOptions.UserAgent);
            }
            set
            {
                mOptions.UserAgent = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>A script to be run after the page is loaded. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>The script should use the following format:</para>
		/// <para> function myFunction() {
		/// <para>&#160;&#160;&#160;&#160; //body of function</para>
		/// <para>&#160;&#160;&#160;&#160;return documentReady; //whether page ready for conversion or not</para>
		/// <para>}</para>
		/// <para>The function should return true if no further processing or conversion is required, and false otherwise.</para>
		/// <para>The value of OnLoadScript, for example "myFunction", is the name of the function to be called after the page has loaded.</para>
		/// <para>The script function should return once conversion should proceed, and call calls such as the following can then be used to modify the output.</para>
		/// <para>doc.Rect.String = "0 0 144 144";doc.Page = doc.AddPage();doc.AddText("my text");</para>
		/// <para>You can find a more detailed example in the Version History documentation, under Version 2.26.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "A script to be run after the page is loaded." )]
        public virtual string OnLoadScript
        {
            get
            {
                return (string)Internal.XUtils.KeepAlive(mDoc, mOptions.OnLoadScript);
            }
            set
            {
                mOptions.OnLoadScript = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The request method for URL. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>
		/// The default value is <c>UrlRequestMethodType.Default</c>.
		/// </para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The request method for URL." )]
        public virtual UrlRequestMethodType RequestMethod
        {
            get
            {
                return (UrlRequestMethodType)Internal.XUtils.KeepAlive(mDoc, mOptions.RequestMethod);
            }
            set
            {
                // The enum is stored as its integer value and cast back in the getter. Values
                // outside the enum survive a round trip as raw numbers.
                mOptions.RequestMethod = (int)value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether to disable automatic cookies. This property is valid for MSHTML, ABCChrome and WebKit engines.</summary>
		/// <remarks>
		/// <para>Set to true to disable automatic cookie management in the selected HTML engine.</para>
		/// <para>Useful when manual cookie management is necessary.</para>
		/// <para>Defaults to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to disable automatic cookies." )]
        public virtual bool NoCookie
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.NoCookie);
            }
            set
            {
                mOptions.NoCookie = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether to reload page. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Reloads the page to improve cacheability if the page loads but it's incomplete.</para>
		/// <para>Defaults to true.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to reload page." )]
        public virtual bool ReloadPage
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.ReloadPage);
            }
            set
            {
                mOptions.ReloadPage = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The rendering engine to use for HTML conversion. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>For Gecko, Chrome and WebKit, this decides which plugin worker will be used.</para>
		/// <para>For Microsoft Internet Explorer, this decides which COM component to use for rendering. A value of MSHtml will cause the latest supported version of Internet Explorer to be used.</para>
		/// <para>Defaults to <c>EngineType.Chrome86</c>.</para>
		/// <para><c>EngineType.Chrome65</c> is superceded by the ABC manufactured "ABCChrome" support, wherein
		/// <c>XHtmlOptions.Engine</c> may be set to either the managed choice of <c>EngineType.ABCChrome</c>,
		/// or the newer, ABC-native Chromium rendering engine <c>EngineType.Chrome86</c>,
		/// an update on its predecessor. Both ABCChrome choices incorporate a worker process,
		/// are subject to FireShield rules, and be used as part of the ABCpdf WebCapture platform.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The rendering engine to use for HTML conversion." )]
        public virtual EngineType Engine
        {
            get
            {
                // The engine is read into a local first so the Doc stays alive until after the
                // native read, before the value is converted to EngineType.
                Internal.HtmlEngine engine = mOptions.Engine;
                GC.KeepAlive(mDoc);
                return (EngineType)engine;
            }
            set
            {
                // The enum values are converted directly to Internal.HtmlEngine. This relies on
                // both enums sharing their underlying numbers.
                mOptions.Engine = (Internal.HtmlEngine)value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The CSS media to use. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Set to MediaType.Default to disable this feature.</para>
		///	<para>For print, you may also need to adjust the paper size to make sure it matches the width and height of the media.
		/// For example, <c>doc.PaperSize = new XSize( 612, 792 );</c></para>
		/// <para>Defaults to MediaType.Default.</para>
		/// <para>Specifying a CSS media type, while the document is either not using CSS styles or, using a media attribute,
		/// not specifying to use the selected media type, will have no effect.</para>
		/// <para>Gecko supports MediaType.Screen when script is enabled, otherwise only MediaType.Default is uspported.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The CSS media to use." )]
        public virtual MediaType Media
        {
            get
            {
                return (MediaType)Internal.XUtils.KeepAlive(mDoc, mOptions.Media);
            }
            set
            {
                // Stored as an int, like the other enum-valued options.
                mOptions.Media = (int)value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The conditions under which to coerce a vector output. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Only meaningful for engines with native vector output. Defaults to HtmlRenderConditions.Default.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The conditions under which to coerce a vector output." )]
        public virtual HtmlRenderConditions CoerceVector
        {
            get
            {
                return (HtmlRenderConditions)Internal.XUtils.KeepAlive(mDoc, mOptions.CoerceVector);
            }
            set
            {
                mOptions.CoerceVector = (int)value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The conditions under which to disable vector-output coercion. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Only meaningful for engines with native vector output. Defaults to HtmlRenderConditions.None.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The conditions under which to disable vector-output coercion." )]
        public virtual HtmlRenderConditions DisableVectorCoercion
        {
            get
            {
                return (HtmlRenderConditions)Internal.XUtils.KeepAlive(mDoc, mOptions.DisableVectorCoercion);
            }
            set
            {
                mOptions.DisableVectorCoercion = (int)value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether to host a WebBrowser control. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Defaults to true.</para>
		/// <para>Setting HostWebBrowser to false adds a speed-up of up to 20% on HTML to PDF conversion.</para>
		/// <para>It is recommended that this property be set to false if the page has no interactive or OnLoad features. It is recommended that you
		/// test this property with your page since setting this property to false will disable OnLoad script functionality and
		/// also stop any drop down, choice or checkbox controls from working.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to host a WebBrowser control." )]
		public virtual bool HostWebBrowser
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.HostWebBrowser);
			}
			set
			{
				mOptions.HostWebBrowser = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Whether to deactivate the WebBrowser. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Has no effect when <c>HostWebBrowser</c> is false.</para>
		///	<para>Defaults to true.</para>
		/// <para>Setting DeactivateWebBrowser to false adds a speed-up of up to 9% on HTML to PDF conversion,
		/// but might produce slightly different output.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to deactivate the WebBrowser." )]
		public virtual bool DeactivateWebBrowser
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.DeactivateWebBrowser);
			}
			set
			{
				mOptions.DeactivateWebBrowser = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>The method for loading URI/HTML. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Defaults to PageLoadMethodType.MimicIE. When MimicIE is used, IE behaviour will be exactly reproduced on complex sites allowing certain HTML content to be displayed.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The method for loading URI/HTML." )]
		public virtual PageLoadMethodType PageLoadMethod
		{
            get
            {
                return (PageLoadMethodType)Internal.XUtils.KeepAlive(mDoc, mOptions.PageLoadMethod);
            }
            set
            {
                mOptions.PageLoadMethod = (int)value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>The module for obtaining URI/HTML data. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Defaults to TransferModuleType.WinINet.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The module for obtaining URI/HTML data." )]
		public virtual TransferModuleType TransferModule
		{
            get
            {
                return (TransferModuleType)Internal.XUtils.KeepAlive(mDoc, mOptions.TransferModule);
            }
            set
            {
                mOptions.TransferModule = (int)value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether to enable JavaScript and VBScript. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// <para>The speed of HTML conversion may be slightly increased if UseScript is false, but some conversions may not be as expected.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to enable JavaScript and VBScript." )]
        public virtual bool UseScript
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.UseScript);
            }
            set
            {
                mOptions.UseScript = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether to enable ActiveX. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>The speed of HTML conversion may be slightly increased if UseActiveX is false, but some conversions may not be as expected.</para>
		/// <para>UseScript must also be true in order for UseActiveX to have an affect.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to enable ActiveX." )]
        public virtual bool UseActiveX
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.UseActiveX);
            }
            set
            {
                mOptions.UseActiveX = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether to enable Java. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>The speed of HTML conversion may be slightly increased if UseJava is false, but some conversions may not be as expected.</para>
		/// <para>UseScript must also be true in order for UseJava to have an affect.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to enable Java." )]
        public virtual bool UseJava
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.UseJava);
            }
            set
            {
                mOptions.UseJava = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether to enable Video. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>The speed of HTML conversion may be slightly increased if UseVideo is false, but some conversions may not be as expected.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to enable Video." )]
        public virtual bool UseVideo
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.UseVideo);
            }
            set
            {
                mOptions.UseVideo = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Whether to resynchronize page. This property is valid for Mshtml only.</summary>
		/// <remarks>
		/// <para>
		/// Deprecated.  XHtmlOptions.UseResync is deprecated as of ABCpdf 10-35.
		/// </para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to resynchronize page." )]
        public virtual bool UseResync
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.UseResync);
            }
            set
            {
                mOptions.UseResync = value;
                GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Whether any proxy servers should re-request items of content. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether any proxy servers should re-request items of content." )]
        public virtual bool UseNoCache
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.UseNoCache);
            }
            set
            {
                mOptions.UseNoCache = value;
                GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Whether to use theme. This property is valid for Gecko only.</summary>
		/// <remarks>
		/// <para>Read only. This property is true if SetTheme(true) was called and false otherwise.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to use theme." )]
		public virtual bool UseTheme
		{
			// There is no setter here. This value changes only through SetTheme.
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.UseTheme);
			}
		}

		/// <summary>Whether not to use theme. This property is valid for Gecko only.</summary>
		/// <remarks>
		/// <para>Read only. This property is true if SetTheme(false) was called and false otherwise.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether not to use theme." )]
		public virtual bool NoTheme
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.NoTheme);
			}
		}

		/// <summary>Whether the page cache should be searched first. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether the page cache should be searched first." )]
		public virtual bool PageCacheEnabled
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.PageCacheEnabled);
			}
			set
			{
				mOptions.PageCacheEnabled = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>The length of time that pages can be held in the cache (ms). This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Property is disabled if PageCacheEnabled is false.</para>
		/// <para>Defaults to 604800000, which is one week.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The length of time that pages can be held in the cache (ms)." )]
		public virtual int PageCacheExpiry
		{
			get
			{
				return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.PageCacheExpiry);
			}
			set
			{
				mOptions.PageCacheExpiry = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>The number of pages that can be held in the cache. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to zero.</para>
		/// <para>Property is ignored if <c>PageCacheEnabled</c> is false.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The number of pages that can be held in the cache." )]
		public virtual int PageCacheSize
		{
			get
			{
				return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.PageCacheSize);
			}
			set
			{
				mOptions.PageCacheSize = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>The maximum size at which an image may be regarded as atomic. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to zero, meaning no images are atomic.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The maximum size at which an image may be regarded as atomic." )]
		public virtual int MaxAtomicImageSize
		{
			get
			{
				return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.MaxAtomicImageSize);
			}
			set
			{
				mOptions.MaxAtomicImageSize = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Whether HTML pages are marked up before conversion to PDF. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Defaults to true. This property is provided for testing and expert use only.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether HTML pages are marked up before conversion to PDF." )]
		public virtual bool DoMarkup
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.DoMarkup);
			}
			set
			{
				mOptions.DoMarkup = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Whether HTML layout is checked and adjusted for optimal output to PDF. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Defaults to true. This property is provided for expert use only.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether HTML layout is checked and adjusted for optimal output to PDF." )]
		public virtual bool AdjustLayout
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.AdjustLayout);
			}
			set
			{
				mOptions.AdjustLayout = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Whether to automatically clip redundant content at the end of the page. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>When AutoSize is used, final page may only contain some overspill content, for example on a complex web page, several pixels at the bottom of a page may remain unconverted.</para>
		/// <para>Defaults to true.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to automatically clip redundant content at the end of the page." )]
		public virtual bool AutoTruncate
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.AutoTruncate);
			}
			set
			{
				mOptions.AutoTruncate = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Whether to improve the support for page-break-inside of avoid. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Defaults to false. If set, <c>XHtmlOptions.AdjustLayout</c> must also be true in order for this feature to be enabled.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to improve the support for page-break-inside of avoid." )]
		public virtual bool ImprovePageBreakAvoid
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.ImprovePageBreakAvoid);
			}
			set
			{
				mOptions.ImprovePageBreakAvoid = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Whether to improve the support for page break in table to prevent missing rows. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Defaults to false. If set, <c>XHtmlOptions.AdjustLayout</c> must also be true in order for this feature to be enabled.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to improve the support for page break in table to prevent missing rows." )]
		public virtual bool ImprovePageBreakInTable
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.ImprovePageBreakInTable);
			}
			set
			{
				mOptions.ImprovePageBreakInTable = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Whether to disable the default background color. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to false.</para>
		/// <para>Setting this property to true disables the addition of any background colors on the actual elements of the generated PDF. Setting this flag to true
		/// also disables the default background color of the PDF (which is usually the case for using a white background), so if any content later becomes transparent 
		/// due to page breaking, the background of the parent content may become visible.</para>
		/// <para>For web pages which are designed to be seamless single-page content with a matching html background color, setting this flag to false is likely be preferable, 
		/// otherwise any matching white backgrounds or otherwise become transparent if used for subsequent pages for that content and the resulting PDF can look
		/// buggy. Also, if the HTML body element or an unpassed element has its width set to <c>100%</c>, setting this flag to true will shrink it to fit its content
		/// rather than the sized pages it is on. But if the page has a
		/// background color fill applied, and the rendering is a full bleed or seamless design, where the end of the content matches the background color so as to be 
		/// not noticeable, then setting this flag to true will create a more natural-looking PDF with a white background rather than having the background color
		/// tail off on subsequent pages.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to disable the default background color." )]
		public virtual bool NoDefaultBackground
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.NoDefaultBackground);
			}
			set
			{
				mOptions.NoDefaultBackground = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Whether to disable the snap rounding of coordinates and lengths. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Defaults to false, which means snap rounding is on, because it is better for most homogeneous, full-bleed (no margin) designs.</para>
		/// <para>Setting this property to true disables the snap rounding so that the output is not aligned to pixels (when creating PDF output at
		/// resolutions which represent physical size, eg. Doc.Rendering.DotsPerInchX, Doc.Rendering.DotsPerInchY), or common graphics card fractional
		/// pixel alignment multiples (when creating PDF output at intended screen rendering resolutions, eg. 96, 120, or 144). This must only be done in very specific cases where coordinates and lengths
		/// have been seen to be cumulatively rounded in the output, as it manifests as varying margins and fill areas, at odds with the supplied source content. This may
		/// become most commonly apparent when using custom browser width values (Doc.HtmlOptions.BrowserWidth) when these act to reduce the rendered width of content. For
		/// expected CSS part / collated box rendering results (like for mixed CSS box parts with centered titles), setting this property to true can be desirable to ensure
		/// that cumulative rounding errors don't cause title and lower boxes to become misaligned.</para>
		/// <para>In the past it has also been seen that when using custom browser from 1000 to over 10,000 pixels width (
		/// Doc.HtmlOptions.BrowserWidth ) and snap rounding is enabled (defaut), that content can be re-sampled and distorted in an undesirable way. This behaviour has been improved and
		/// produced PDFs should now much closer match expected pixelwise design outputs (per event / row / column / fill / border). For specialized page content where the
		/// page design appears misaligned after conversion, where this misalignment can more obviously be visualized at screen resolution when printed, the snap rounding can
		/// be disabled to prevent any such potential issues. This is not recommended as a default, just to be used to circumvent unusual page design or differing setups.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "Whether to disable the snap rounding of coordinates and lengths." )]
		public virtual bool NoSnapRounding
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.NoSnapRounding);
			}
			set
			{
				mOptions.NoSnapRounding = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>The minimum width to be used for auto-sized pages. This property is valid for MSHTML only.</summary>
		/// <remarks>
		/// <para>Defaults to zero, meaning no initial widths.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The minimum width to be used for auto-sized pages." )]
		public virtual int InitialWidth
		{
			get
			{
				return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.InitialWidth);
			}
			set
			{
				mOptions.InitialWidth = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>The percentage of the current drawing area in which HTML breaks can occur. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>A value of 25 means that breaks can only occur in the top 25% of the page.</para>
		/// <para>Acceptable values are 0 to 100.</para>
		/// <para>Defaults to 50.</para>
		/// <para>Increase the value to reduce the amount of whitespace left at the bottom of a page.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The percentage of the current drawing area in which HTML breaks can occur." )]
		public virtual int BreakZoneSize
		{
			get
			{
				return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.BreakZoneSize);
			}
			set
			{
				mOptions.BreakZoneSize = value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>The page break logic for HTML. This property is valid for all HTML engines.</summary>
		/// <remarks>
		/// <para>Defaults to BreakMethodType.Initial.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The page break logic for HTML." )]
		public virtual HtmlBreakMethodType BreakMethod
		{
			get
			{
				return (HtmlBreakMethodType)Internal.XUtils.KeepAlive(mDoc, mOptions.BreakMethod);
			}
			set
			{
				mOptions.BreakMethod = (int)value;
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>Greatest interval we should wait for paint calls before rendering the page. Measured in ms. This property is valid for MSHTML, ABCChrome and WebKit engines.</summary>
		/// <remarks>
		/// <para>Gecko spits out paintings using 0ms delay. ABCChrome also uses 0ms delay (as this is not portable from browser API).</para>
		/// <para>This setting governs the update condition reached when no repaints occurring within the delay interval specified.</para>
		/// <see cref="XHtmlOptions.RepaintTimeout" />
		/// </remarks>
		[Category("Settings")]
		[Description( "Greatest interval we should wait for paint calls before rendering the page. Measured in ms." )]
		public virtual int RepaintDelay
		{
			get
			{
				return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.RepaintDelay);
			}
			set
			{
				mOptions.RepaintDelay = value;
				GC.KeepAlive(mDoc);
			}
        }

        /// <summary>The maximum amount of time to wait for repaints when using RepaintDelay (ms). This property is valid for MSHTML, ABCChrome and WebKit engines.</summary>
        /// <see cref="XHtmlOptions.RepaintDelay">The repaint delay setting.</see>

        [Category("Settings")]
        [Description( "The maximum amount of time to wait for repaints when using RepaintDelay (ms)." )]
        public virtual int RepaintTimeout
        {
            get
            {
                return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.RepaintTimeout);
            }
            set
            {
                mOptions.RepaintTimeout = value;
                GC.KeepAlive(mDoc);
            }
        }

        /// <summary>
        /// This setting is internal and is reachable only from inside the assembly.
        /// </summary>
        internal virtual bool DisableWebSecurity
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.DisableWebSecurity);
            }
            set
            {
                mOptions.DisableWebSecurity = value;
                GC.KeepAlive(mDoc);
            }
        }

        /// <summary>Ignores certificate-related errors. Defaults to false. This property is valid for MSHTML, ABCChrome and WebKit engines.</summary>

        [Category("Settings")]
		[Description( "Ignores certificate-related errors. Defaults to false." )]
        public virtual bool IgnoreCertificateErrors
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.IgnoreCertErrors);
            }
            set
            {
                mOptions.IgnoreCertErrors = value;
                GC.KeepAlive(mDoc);
            }
        }

        /// <summary>Whether a proxy server should be used. This property is valid for MSHTML only.</summary>
        /// <remarks>
        /// <para>This property is false by default as the search for proxy server settings can reduce performance.</para>
        /// </remarks>

        [Category("Settings")]
		[Description( "Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance." )]
        public virtual bool UseProxyServer
        {
            get
            {
                return (bool)Internal.XUtils.KeepAlive(mDoc, mOptions.UseProxyServer);
            }
            set
            {
                mOptions.UseProxyServer = value;
                GC.KeepAlive(mDoc);
            }
        }

		/// <summary>Used to disable FireShield for HTML conversion.</summary>
		/// <remarks>
		/// <para>This option should be used with great caution as it will allow HTML content to access files
		/// on the local machine or local network. It may allow Javascript to access local files or redirect
		/// the user to arbitrary remote URLs.</para>
		/// </remarks>

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal virtual bool DisableFireShield
		{
			get
			{
				return (bool)Internal.XUtils.KeepAlive( mDoc, mOptions.DisableFireShield );
			}
			set
			{
				mOptions.DisableFireShield = value;
				GC.KeepAlive( mDoc );
			}
		}

		internal Internal.HtmlManagedOptions Managed
		{
			get
			{
				// The managed options are created lazily and rebuilt from the current FireShield
				// rules after ClearManaged sets this field back to null.
				if(mManagedOptions == null)
				{
					// This reads FireShield, which creates the XHtmlFireShield first if it does
					// not exist yet. The rules passed in are therefore never from an uncreated
					// shield.
					mManagedOptions = new Internal.HtmlManagedOptions(FireShield.Rules);
				}
				return mManagedOptions;
			}
		} 

		/// <summary>The options for new worker processes.</summary>
		/// <remarks>
		/// <para>This property is valid for all HTML engines, but not all options will apply.</para>
		/// <para>This property is used to customize the environment for subsequently started worker processes. This process is very inexpensive since a single worker is shared between all instances of an HTML engine.</para>
		/// <para>It is recommended that you specify relevant options using ProcessOptions as early as possible. This will guarantee that your settings work because they are checked when the worker is started. However, you can reset the Doc.HtmlOptions at any time if you want to discard all the options.</para>
		/// </remarks>
		[Category("Settings")]
		[Description( "The options for new worker processes." )]
		public virtual XHtmlProcessOptions ProcessOptions
		{
			get
			{
				// Created lazily on first access. The view shares this instance through its
				// constructor.
				if(mProcessOptions == null)
				{
					mProcessOptions = new XHtmlProcessOptions(this);
				}
				return mProcessOptions;
			}
		}

		/// <summary>The atom that implements FireShield rules.</summary>

		internal Internal.HtmlFireShieldOptions FShield
		{
			get 
			{
				// Reading Managed may create the managed options, which in turn creates
				// FireShield.
				return Managed.FireShield;
			}
		}

		/// <summary>The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.</summary>
		/// <remarks>
		/// <para>This property is valid for all HTML engines.</para>
		/// </remarks>
		[Category( "Settings" )]
		[Description( "The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion." )]
		public virtual XHtmlFireShield FireShield
		{
			get
			{
				// The shield is created once and then cached. The view receives this same
				// instance.
				if( fof == null )
				{
					fof = new XHtmlFireShield( this );
				}
				return fof;
			}
		}

		/// <summary>The delegate called during HTML rendering.</summary>
		/// <remarks>
		/// <para>This property is valid for all HTML engines.</para>
		/// </remarks>
		[Category( "Settings" )]
		[Description( "The delegate called during HTML rendering." )]
		public virtual HtmlCallback HtmlCallback
		{
			get
			{
				// The callback is stored on the Doc, not in the options, so it follows the Doc and
				// the view shares it.
				return mDoc.mHtmlCallback;
			}
			set
			{
				mDoc.mHtmlCallback = value;
			}
		}

		/// <summary>The delegate called during HTML rendering.</summary>
		/// <remarks>
		/// <para>This property is valid for MSHTML, ABCE Gecko, Chrome and WebKit engines.</para>
		/// </remarks>
		[Category( "Settings" )]
		[Description( "The delegate called during HTML rendering." )]
		public virtual HtmlEmbedCallback HtmlEmbedCallback
		{
			get
			{
				// Stored on the Doc, like HtmlCallback.
				return mDoc.mHtmlEmbedCallback;
			}
			set
			{
				mDoc.mHtmlEmbedCallback = value;
			}
		}

        #region public methods
        /// <summary>
        /// Drops the managed options so the next read of Managed rebuilds them. Process options
        /// stay in place, but their engine dependency check is told to skip.
        /// </summary>
        internal void ClearManaged()
		{
			mManagedOptions = null;
			// Process options are created only on demand, so there may be nothing to notify.
			if(mProcessOptions != null)
			{
				mProcessOptions.SkipEngineDependencyCheck();
			}
		}

		/// <summary>Sets whether to use theme or not.</summary>
		/// <remarks>
		/// <para>Sets UseTheme to the given value and NoTheme to the logical negation of the given value.</para>
		/// </remarks>
		/// <see cref="XHtmlOptions.TargetLinks" />
		[Category( "Settings" )]
		[Description ("Sets whether to use theme or not.")]
		public virtual void SetTheme( bool useTheme )
		{
			// The one-argument form always sets NoTheme to the opposite of UseTheme. For example,
			// true gives UseTheme true and NoTheme false.
			this.SetTheme( useTheme, !useTheme );
		}
		
                /// <summary>Sets whether to use theme or not.</summary>
		/// <remarks>
		/// <para>Sets UseTheme and NoTheme to the given values. The conventional call is, SetTheme( true, false ) for
		/// Gecko HTML engine, SetTheme( false, true ) for other HTML engines.</para>
		/// </remarks>
		/// <see cref="XHtmlOptions.TargetLinks" />
		[Category( "Settings" )]
		[Description ("Sets whether to use theme or not.")]
		public virtual void SetTheme( bool useTheme, bool noTheme )
		{
			// Both flags are passed as given, so this form can set both flags true or both false.
			mOptions.SetTheme( useTheme, noTheme );
			GC.KeepAlive(mDoc);
		}

		/// <summary>Clear all items from the page cache.</summary>
		/// <remarks>
		/// <para>This function empties the current page cache immediately.</para>
		/// </remarks>
		[Category( "Operation" )]
		[Description ("Clear all items from the page cache.")]
		public virtual void PageCacheClear()
		{
			mOptions.PageCacheClear();
			GC.KeepAlive(mDoc);
		}

		/// <summary>Clear all expired items from the page cache.</summary>
		/// <remarks>
		/// <para>This function clears the current expired page cache items immediately
		/// (where expired means past a certain age), refer to <see cref="PageCacheExpiry"/></para>
		/// </remarks>
		[Category( "Operation" )]
		[Description ("Clear all expired items from the page cache.")]
		public virtual void PageCachePurge()
		{
			mOptions.PageCachePurge();
			GC.KeepAlive(mDoc);
		}

		/// <summary>Convert external links to internal links wherever possible.</summary>
		/// <remarks>
		/// <para>An external link is a link to a different XHtml page. Such links can only be converted if all the relevant pages are part of the same Doc object.</para>
		/// </remarks>
		/// <see cref="XHtmlOptions.LinkDestinations"/>
		[Category("Operation")]
		[Description("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages()
		{
			LinkPages(false);
		}

		/// <summary>Convert external links to internal links wherever possible.</summary>
		/// <remarks>
		/// <para>The name action only applies if in-page navigation is true, and can be set to new, replace or append to create new trailers, replace the current trailer or append the ID to the current trailer, to simulate HTML navigation.</para>
		/// <para>An external link is a link to a different XHtml page. Such links can only be converted if all the relevant pages are part of the same Doc object.</para>
		/// </remarks>
		/// <see cref="XHtmlOptions.TargetLinks"/>
		/// <see cref="XHtmlOptions.LinkDestinations"/>
		[Category( "Operation" )]
		[Description ("Convert external links to internal links wherever possible.")]
		public virtual void LinkPages(bool inPageNavigation)
		{
			// When an ABCChrome instance exists, it links its own pages first. The native
			// LinkPages then always runs as well, so both sets of pages get linked.
			if(mDoc.mABCChrome != null)
			{
				mDoc.mABCChrome.LinkPages(inPageNavigation);
			}
			// The native link step takes no in-page navigation flag. That flag only reaches the
			// ABCChrome path.
			mOptions.LinkPages();
			GC.KeepAlive(mDoc);
		}

		/// <summary>Convert external links to internal links.</summary>
		/// <remarks>
		/// <para>Uses direct ID to ID mappings to link all pages being converted.
		/// This method is synonymous to calling LinkDestinations(ids,ids,false).</para>
		/// <para>Internal links will usually be instantiated as 'go-to' actions.</para>
		/// <para>Use <see cref="XHtmlOptions.TargetLinks"/> to enable 'go-to-view' actions, typically to
		/// open a new browser window.
		/// If TargetLinks is false, links will be instantiated as as normal GoTo actions.
		/// The destinations generated may conflict with explicit destinations created by the caller. It is therefore
		/// recommended that LinkDestinations is called before additional destinations are created.</para>
		/// <para>For example, if links should faithfully follow the original HTML content, the usage might read;
		/// dim id as integer = doc.ID<br />
		///  Do While id &lt;&gt; 0<br />
		///		doc.Rendering.DestinationHtmlId = "mySpecialId"<br />
		///		doc.AddDestination()<br />
		///		id = doc.ID<br />
		/// Loop<br />
		/// doc.Options.LinkDestinations</para>
		/// </remarks>
		[Category( "Operation" )]
		[Description ("Convert external links to internal links.")]
		public virtual int LinkDestinations(IEnumerable<Int32> ids)
		{
			// The same sequence is passed as both link IDs and destination IDs, so each ID maps to
			// itself, and pages are not linked.
			return this.LinkDestinations(ids, ids, false);
		}

		/// <summary>Convert external links to internal links.</summary>
		/// <remarks>Uses the mapping of link IDs to destination IDs to link all
		/// pages being converted.  The two collections may be different, as A[1] can
		/// be linked to A[2], and B[5] can be linked to B[11].  Internal links will
		/// usually be instantiated as 'go-to' actions.</remarks>
		/// 
		/// <remarks>Use <see cref="XHtmlOptions.TargetLinks"/> to enable 'go-to-view' actions, typically to
		/// open a new browser window.
		/// If TargetLinks is false, links will be instantiated as as normal GoTo actions.
		/// The destinations generated may conflict with explicit destinations created by the caller. It is therefore
		/// recommended that LinkDestinations is called before additional destinations are created.</remarks>
		[Category( "Operation" )]
		[Description ("Convert external links to internal links.")]
		public virtual int LinkDestinations(IEnumerable<Int32> linkIDs, 
			IEnumerable<Int32> destIDs, Boolean linkPages)
		{
			// Returns the count reported by XUtils.LinkDestinations, unboxed after the keep-alive
			// helper.
			return (int)Internal.XUtils.KeepAlive(mDoc, 
				Internal.XUtils.LinkDestinations(mDoc.mDoc,linkIDs,destIDs,linkPages));
		}

		/// <summary>Gets an array of the HTML IDs of tagged visible items.</summary>
		/// <remarks>
		/// <para>Caution: calling GetTagIDs will cause a delay since the IDs must be read over a remote connection.</para>
		/// </remarks>
		[Category( "Operation" )]
		[Description ("Gets an array of the HTML IDs of tagged visible items.")]
        public virtual string[] GetTagIDs(int id)
        {
            // The ABCChrome path is used only when an instance exists and recognises the given ID.
            // Otherwise the native options answer.
            if(mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id))
            {
                return mDoc.mABCChrome.GetTagIDs(id);
            }
            return (string[])Internal.XUtils.KeepAlive(mDoc, mOptions.GetTagIDs(id));
        }

		/// <summary>Gets an array of the locations of tagged visible items.</summary>
		/// <remarks>
		/// <para>The array indices correspond to those given for GetTagIDs.</para>
		/// <para>Caution: calling GetTagRects will cause a delay since the rectangles must be read over a remote connection.</para>
		/// </remarks>
		[Category( "Operation" )]
		[Description ("Gets an array of the locations of tagged visible items.")]
		public virtual XRect[] GetTagRects(int id)
		{
			string[] strs;
			// Same routing as GetTagIDs: ABCChrome for IDs it recognises, native options for the
			// rest.
			if(mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id))
			{
				strs = mDoc.mABCChrome.GetTagRects(id);
			}
			else
			{
				strs = mOptions.GetTagRects(id);
			}
			// The Doc only has to stay alive through the remote read. Parsing the strings below
			// does not touch it.
			GC.KeepAlive(mDoc);
			// A null result from either source becomes an empty array, so callers never receive
			// null.
			if(strs == null)
			{
				return new XRect[0];
			}
			else
			{
				// Each string is parsed by the XRect constructor, so the output has the same
				// length and order as the strings. Index i still matches index i from GetTagIDs.
				int length = strs.Length;
				XRect[] xRect = new XRect[length];
				for(int i = 0; i < length; i++)
				{
					xRect[i] = new XRect(strs[i]);
				}
				return xRect;
			}
		}

		/// <summary>Gets an array of the locations of tagged visible items before Doc.Transform is applied.</summary>
		/// <remarks>
		/// <para>The array indices correspond to those given for GetTagIDs.</para>
		/// <para>Caution: calling GetTagUntransformedRects will cause a delay since the rectangles must be read over a remote connection.</para>
		/// </remarks>
		[Category( "Operation" )]
		[Description ("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
        public virtual XRect[] GetTagUntransformedRects(int id)
        {
            string[] strs;
            // Routing and null handling mirror GetTagRects, but read rectangles from before the
            // Doc transform is applied.
            if(mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id))
            {
                strs = mDoc.mABCChrome.GetTagUntransformedRects(id);
            }
            else
            {
                strs = mOptions.GetTagUntransformedRects(id);
            }
            GC.KeepAlive(mDoc);
            if(strs == null)
            {
                return new XRect[0];
            }
            else
            {
                int length = strs.Length;
                XRect[] xRect = new XRect[length];
                for(int i = 0; i < length; i++)
                {
                    xRect[i] = new XRect(strs[i]);
                }
                return xRect;
            }
        }

		/// <summary>Retrieves the  HTTP status.</summary>
		/// <remarks>
		/// <para>This property is valid only for Mshtml and Gecko before a doc has finished loading.</para>
		/// </remarks>
		[Category("Operation")]
		[Description("Retrieves the HTTP status code.")]
		public virtual int GetHttpStatusCode(int id)
		{
			// The ABCChrome status is used only for IDs it recognises. Other IDs fall through to
			// the native options.
			if(mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id))
			{
				return mDoc.mABCChrome.GetHttpStatusCode(id);
			}
			return (int)Internal.XUtils.KeepAlive(mDoc, mOptions.GetHttpStatusCode(id));
		}

		[Category("Operation")]
		[Description("Retrieves the client side onload script return value.")]
		public virtual string GetScriptReturn(int id)
		{
			// The ABCChrome return value is used only for IDs it recognises. Other IDs fall
			// through to the native options.
			if(mDoc.mABCChrome != null && mDoc.mABCChrome.Valid(id))
			{
				return mDoc.mABCChrome.GetScriptReturn(id);
			}
			return (string)Internal.XUtils.KeepAlive(mDoc, mOptions.GetScriptReturn(id));
		}

		/// <summary>Ends any HTML Engine worker threads or processes.</summary>
		/// <remarks>
		/// <para>Worker threads or processes are the background threads that ABCpdf uses to deal with complex web pages.</para>
		/// <para>If no HTML conversions have been done, then no worker threads or processes will exist, and no action will take place.</para>
		/// <para>This is rarely necessary because worker threads or processes automatically end themselves after 120 seconds unless they are being used for HTML conversions. You can use this method instead if you need to free up resources immediately.</para>
		/// <para>See Doc.HtmlOptions to determine the amount of memory a worker thread or process is using.</para>
		/// </remarks>
		[Category( "Operation" )]
		[Description ("Ends any HTML Engine worker threads or processes.")]
		public virtual int EndTasks(TaskState condition)
		{
			// TaskState.None returns 0 before the engine is inspected, so it never throws, even
			// for MSHtml or an unknown engine.
			if(condition == TaskState.None)
			{
				return 0;
			}
			switch(this.Engine)
			{
				case EngineType.Gecko:
					// The condition is cast to the ABCpdf14 TaskState. This relies on both enums
					// sharing the same underlying values.
					return Internal.Gecko.GeckoRpc.TerminateWorkers((WebAlvetor.ABCpdf14.TaskState)condition);
				case EngineType.MSHtml:
					// MSHtml has no worker pool to end here, so any condition other than None
					// throws.
					throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512981867));
				case EngineType.Chrome65:
				case EngineType.Chrome86:
					return Internal.Chrome.ABCChromePool.TerminateWorkers((WebAlvetor.ABCpdf14.TaskState)condition);
				case EngineType.WebKit:
					// WebKit ignores the condition and ends its workers regardless of the state
					// requested.
					return Internal.WebKit.WebKitPool.TerminateWorkers();
				default:
					// An unrecognised engine throws, unlike CheckValidity, which returns the
					// exception.
					throw Internal.XUtils.NewInvalidHtmlEngineException();
			}
		}
		#endregion
		#region public sub-classes

		[Category("Component")]
		[Description ("helper filter to give only the HtmlOptions supported by Gecko HTML engine.")]
		[Obsolete("Use IHtmlGeckoOptions instead.")]
		public class GeckoSubsetType
		{
			#region private variables

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			XHtmlOptions options;

			#endregion

			/// <summary>
			/// The subset keeps a reference to the parent options, not a copy. Each access to
			/// MSHtmlSubset or GeckoSubset creates a new wrapper over the same settings.
			/// </summary>
			internal GeckoSubsetType(XHtmlOptions options)
			{
				this.options = options;
			}
			#region public properties

			/// <summary>Whether hyperlinks should be live. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether hyperlinks should be live." )]
			public virtual bool AddLinks
			{
				get
				{
					return options.AddLinks;
				}
				set
				{
					options.AddLinks = value;
				}
			}

			/// <summary>Whether movies and other active content should be live. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether movies and other active content should be live." )]
			public virtual bool AddMovies
			{
				get
				{
					return options.AddMovies;
				}
				set
				{
					options.AddMovies = value;
				}
			}

			/// <summary>Whether form fields should be live. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether form fields should be live." )]
			public virtual bool AddForms
			{
				get
				{
					return options.AddForms;
				}
				set
				{
					options.AddForms = value;
				}
			}

			/// <summary>Whether the location of certain tags should be noted. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Tag locations may be, retrieved from the Doc object following HTML conversion.</para>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether the location of certain tags should be noted." )]
			public virtual bool AddTags
			{
				get
				{
					return options.AddTags;
				}
				set
				{
					options.AddTags = value;
				}
			}

			/// <summary>Whether the values of form elements, except radio buttons, with the same name are distinct. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether the values of form elements, except radio buttons, with the same name are distinct." )]
			public virtual bool MakeFieldNamesUnique
			{
				get
				{
					return options.MakeFieldNamesUnique;
				}
				set
				{
					options.MakeFieldNamesUnique = value;
				}
			}


			/// <summary>Whether font substitution should be used to reduce file size. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// <para>Check the KnownGaps documentation for possible limitations with certain plugins.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether font substitution should be used to reduce file size." )]
			public virtual bool FontSubstitute
			{
				get
				{
					return options.FontSubstitute;
				}
				set
				{
					options.FontSubstitute = value;
				}
			}

			/// <summary>Whether fonts should be embedded rather than referenced. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// <para>Check the KnownGaps documentation for possible limitations with certain plugins.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether fonts should be embedded rather than referenced." )]
			public virtual bool FontEmbed
			{
				get
				{
					return options.FontEmbed;
				}
				set
				{
					options.FontEmbed = value;
				}
			}

			/// <summary>Whether embedded fonts should be subset. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// <para>FontSubset is ignored if FontEmbed is set to false.</para>
			/// <para>Check the KnownGaps documentation for possible limitations with certain plugins.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether embedded fonts should be subset." )]
			public virtual bool FontSubset
			{
				get
				{
					return options.FontSubset;
				}
				set
				{
					options.FontSubset = value;
				}
			}

			/// <summary>Whether fonts with restricted licensing should be protected from embedding. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// <para>FontProtection is ignored if <see cref="FontEmbed"/> is set to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether fonts with restricted licensing should be protected from embedding." )]
			public virtual bool FontProtection
			{
				get
				{
					return options.FontProtection;
				}
				set
				{
					options.FontProtection = value;
				}
			}

			/// <summary>The quality of compression acceptable for continuous tone images such as JPEGs. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Acceptable values are -1, 0 to 100.</para>
			/// <para>If the value of is -1, no change will be made to the continuous tone images.</para>
			/// <para>If the value is zero or higher, continuous tone images will be recompressed according to the specified quality.</para>
			/// <para>The quality value is only meaningful for JPEG output. It should be set to zero or less to reduce artifacts at screen resolution.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The quality of compression acceptable for continuous tone images such as JPEGs." )]
			public virtual int ImageQuality
			{
				get
				{
					return options.ImageQuality;
				}
				set
				{
					options.ImageQuality = value;
				}
			}

			/// <summary>The maximum amount of time allowed for obtaining a page (ms). This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to 30000.</para>
			/// <para>It is most common to adjust this value to allow more time for complex javascript.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The maximum amount of time allowed for obtaining a page (ms)." )]
			public virtual int Timeout
			{
				get
				{
					return options.Timeout;
				}
				set
				{
					options.Timeout = value;
				}
			}

			/// <summary>A user name to be used for authentication.</summary>
			/// <remarks>
			/// <para>Defaults to null. This property is valid for all HTML engines.</para>
			/// <para>Note: a new worker is required in order to guarantee that changes will be reflected.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "A user name to be used for authentication." )]
			public virtual string LogonName
			{
				get
				{
					return options.LogonName;
				}
				set
				{
					options.LogonName = value;
				}
			}

			/// <summary>A password to be used for authentication.</summary>
			/// <remarks>
			/// <para>Defaults to null. This property is valid for all HTML engines.</para>
			/// <para>Note: a new worker is required in order to guarantee that changes will be reflected.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "A password to be used for authentication." )]
			public virtual string LogonPassword
			{
				get
				{
					return options.LogonPassword;
				}
				set
				{
					options.LogonPassword = value;
				}
			}

			/// <summary>The minimum width to be used for auto-sized pages. This property is valid for MSHTML only.</summary>
			/// <remarks>
			/// <para>Defaults to zero, meaning no initial widths.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The minimum width to be used for auto-sized pages." )]
			public virtual int InitialWidth
			{
				get
				{
					return options.InitialWidth;
				}
				set
				{
					options.InitialWidth = value;
				}
			}

			/// <summary>The number of times a page should be retried if unavailable or invalid. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to 1.</para>
			/// <para>Increase the value to make the conversion more robust at the cost of a performance drop.</para>
			/// <para>A page may be invalid if an error occurs, for example, with the availability of content.</para>
			/// <para>If the page is valid and complete content count is also met (or <see cref="XHtmlOptions.ContentCount"/> is zero), the page will only be reloaded in extrodinoary circumstances.</para>
			///  </remarks>
			/// <seealso cref="XHtmlOptions.ContentCount"/>
			/// <seealso cref="XHtmlOptions.ReloadPage"/> 
			[Category("Settings")]
			[Description( "The number of times a page should be retried if unavailable or invalid." )]
			public virtual int RetryCount
			{
				get
				{
					return options.RetryCount;
				}
				set
				{
					options.RetryCount = value;
				}
			}

			/// <summary>A script to be run after the page is loaded. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>The script should use the following format:</para>
			/// <para> function myFunction() {
			/// <para>&#160;&#160;&#160;&#160; //body of function</para>
			/// <para>&#160;&#160;&#160;&#160;return documentReady; //whether page ready for conversion or not</para>
			/// <para>}</para>
			/// <para>The function should return true if no further processing or conversion is required, and false otherwise.</para>
			/// <para>The value of OnLoadScript, for example "myFunction", is the name of the function to be called after the page has loaded.</para>
			/// <para>The script function should return once conversion should proceed, and call calls such as the following can then be used to modify the output.</para>
			/// <para>doc.Rect.String = "0 0 144 144";doc.Page = doc.AddPage();doc.AddText("my text");</para>
			/// <para>You can find a more detailed example in the Version History documentation, under Version 2.26.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "A script to be run after the page is loaded." )]
			public virtual string OnLoadScript
			{
				get
				{
					return options.OnLoadScript;
				}
				set
				{
					options.OnLoadScript = value;
				}
			}

			/// <summary>The request method for URL. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>
			/// The default value is <c>UrlRequestMethodType.Default</c>.
			/// </para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The request method for URL." )]
			public virtual UrlRequestMethodType RequestMethod
			{
				get
				{
					return options.RequestMethod;
				}
				set
				{
					options.RequestMethod = value;
				}
			}

			/// <summary>Whether to enable JavaScript and VBScript. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// <para>The speed of HTML conversion may be slightly increased if UseScript is false, but some conversions may not be as expected.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether to enable JavaScript and VBScript." )]
			public virtual bool UseScript
			{
				get
				{
					return options.UseScript;
				}
				set
				{
					options.UseScript = value;
				}
			}

			/// <summary>The CSS media to use. This property is valid for all HTML engines.</summary>
			/// <remarks>
			/// <para>Set to MediaType.Default to disable this feature.</para>
			///	<para>For print, you may also need to adjust the paper size to make sure it matches the width and height of the media.
			/// For example, <c>doc.PaperSize = new XSize( 612, 792 );</c></para>
			/// <para>Defaults to MediaType.Default.</para>
			/// <para>Specifying a CSS media type, while the document is either not using CSS styles or, using a media attribute,
			/// not specifying to use the selected media type, will have no effect.</para>
			/// <para>Gecko supports MediaType.Screen when script is enabled, otherwise only MediaType.Default is uspported.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The CSS media to use." )]
			public virtual MediaType Media
			{
				get
				{
					return options.Media;
				}
				set
				{
					options.Media = value;
				}
			}

			/// <summary>Gets an array of the HTML IDs of tagged visible items.</summary>
			/// <remarks>
			/// <para>Caution: calling GetTagIDs will cause a delay since the IDs must be read over a remote connection.</para>
			/// </remarks>
			[Category( "Operation" )]
			[Description ("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(Int32 id)
			{
				return options.GetTagIDs(id);
			}

			/// <summary>Gets an array of the locations of tagged visible items.</summary>
			/// <remarks>
			/// <para>The array indices correspond to those given for GetTagIDs.</para>
			/// <para>Caution: calling GetTagRects will cause a delay since the rectangles must be read over a remote connection.</para>
			/// </remarks>
			[Category("Operation")]
			[Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id)
			{
				return options.GetTagRects(id);
			}
			#endregion
		}

		[Category("Component")]
		[Description ("A helper filter to give only the HtmlOptions supported by Internet Explorer HTML engine.")]
		[Obsolete("Use IHtmlMSHtmlOptions instead.")]
		public class MSHtmlSubsetType
		{
			#region private variables

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			XHtmlOptions options;

			#endregion

			/// <summary>
			/// The subset keeps a reference to the parent options, not a copy, so changes show up
			/// immediately on the parent.
			/// </summary>
			internal MSHtmlSubsetType(XHtmlOptions options)
			{
				this.options = options;
			}

			#region public properties

			/// <summary>The width of the virtual browser in pixels.</summary>
			/// <remarks>
			/// <para>Defaults to 1000 (800 for old versions of Microsoft Internet Explorer).</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The width of the virtual browser in pixels." )]
			public virtual int BrowserWidth
			{
				get
				{
					return options.BrowserWidth;
				}
				set
				{
					options.BrowserWidth = value;
				}
			}
			
			/// <summary>A user name to be used for authentication.</summary>
			/// <remarks>
			/// <para>Defaults to null.</para>
			/// <para>Note: a new worker is required in order to guarantee that changes will be reflected.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "A user name to be used for authentication." )]
			public virtual string LogonName
			{
				get
				{
					return options.LogonName;
				}
				set
				{
					options.LogonName = value;
				}
			}
			
			/// <summary>A password to be used for authentication.</summary>
			/// <remarks>
			/// <para>Defaults to null.</para>
			/// <para>Note: a new worker is required in order to guarantee that changes will be reflected.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "A password to be used for authentication." )]
			public virtual string LogonPassword
			{
				get
				{
					return options.LogonPassword;
				}
				set
				{
					options.LogonPassword = value;
				}
			}
			
			/// <summary>Whether hyperlinks should be live.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether hyperlinks should be live." )]
			public virtual bool AddLinks
			{
				get
				{
					return options.AddLinks;
				}
				set
				{
					options.AddLinks = value;
				}
			}

			/// <summary>Whether form fields should be live.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether form fields should be live." )]
			public virtual bool AddForms
			{
				get
				{
					return options.AddForms;
				}
				set
				{
					options.AddForms = value;
				}
			}

			/// <summary>Whether movies and other active content should be live.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether movies and other active content should be live." )]
			public virtual bool AddMovies
			{
				get
				{
					return options.AddMovies;
				}
				set
				{
					options.AddMovies = value;
				}
			}

			/// <summary>Whether the location of certain tags should be noted.</summary>
			/// <remarks>
			/// <para>Tag locations may be, retrieved from the Doc object following HTML conversion.</para>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether the location of certain tags should be noted." )]
			public virtual bool AddTags
			{
				get
				{
					return options.AddTags;
				}
				set
				{
					options.AddTags = value;
				}
			}

			/// <summary>Whether hyperlinks with targets should be allowed to open in a new browser window.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			/// <seealso cref="XHtmlOptions.SetTheme"/>
			[Category("Settings")]
			[Description( "Whether hyperlinks with targets should be allowed to open in a new browser window." )]
			public virtual bool TargetLinks
			{
				get
				{
					return options.TargetLinks;
				}
				set
				{
					options.TargetLinks = value;
				}
			}

			/// <summary>Whether the values of form elements, except radio buttons, with the same name are distinct.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether the values of form elements, except radio buttons, with the same name are distinct." )]
			public virtual bool MakeFieldNamesUnique
			{
				get
				{
					return options.MakeFieldNamesUnique;
				}
				set
				{
					options.MakeFieldNamesUnique = value;
				}
			}


			/// <summary>Whether font substitution should be used to reduce file size.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// <para>Check KnownGaps for possible limitations with certain plugins.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether font substitution should be used to reduce file size." )]
			public virtual bool FontSubstitute
			{
				get
				{
					return options.FontSubstitute;
				}
				set
				{
					options.FontSubstitute = value;
				}
			}

			/// <summary>Whether fonts should be embedded rather than referenced.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// <para>Check the KnownGaps documentation for possible limitations with certain plugins.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether fonts should be embedded rather than referenced." )]
			public virtual bool FontEmbed
			{
				get
				{
					return options.FontEmbed;
				}
				set
				{
					options.FontEmbed = value;
				}
			}

			/// <summary>Whether embedded fonts should be subset.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// <para>FontSubset is ignored if FontEmbed is set to false.</para>
			/// <para>Check the KnownGaps documentation for possible limitations with certain plugins.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether embedded fonts should be subset." )]
			public virtual bool FontSubset
			{
				get
				{
					return options.FontSubset;
				}
				set
				{
					options.FontSubset = value;
				}
			}

			/// <summary>Whether fonts with restricted licensing should be protected from embedding.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// <para>FontProtection is ignored if <see cref="FontEmbed"/> is set to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether fonts with restricted licensing should be protected from embedding." )]
			public virtual bool FontProtection
			{
				get
				{
					return options.FontProtection;
				}
				set
				{
					options.FontProtection = value;
				}
			}

			/// <summary>The quality of compression acceptable for continuous tone images such as JPEGs.</summary>
			/// <remarks>
			/// <para>Acceptable values are -1, 0 to 100.</para>
			/// <para>If the value of is -1, no change will be made to the continuous tone images.</para>
			/// <para>If the value is zero or higher, continuous tone images will be recompressed according to the specified quality.</para>
			/// <para>The quality value is only meaningful for JPEG output. It should be set to zero or less to reduce artifacts at screen resolution.</para>
			/// </remarks>
			[Category("Settings")]
			[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
			public virtual int ImageQuality
			{
				get
				{
					return options.ImageQuality;
				}
				set
				{
					options.ImageQuality = value;
				}
			}

			/// <summary>The maximum amount of time allowed for obtaining a page (ms).</summary>
			/// <remarks>
			/// <para>Defaults to 30000.</para>
			/// <para>It is most common to adjust this value to allow more time for complex javascript.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The maximum amount of time allowed for obtaining a page (ms)." )]
			public virtual int Timeout
			{
				get
				{
					return options.Timeout;
				}
				set
				{
					options.Timeout = value;
				}
			}

			/// <summary>The minimum number of content items required for a page to be valid.</summary>
			/// <remarks>
			/// <para>Defaults to 1.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The minimum number of content items required for a page to be valid." )]
			public virtual int ContentCount
			{
				get
				{
					return options.ContentCount;
				}
				set
				{
					options.ContentCount = value;
				}
			}

			/// <summary>The number of times a page should be retried if unavailable or invalid.</summary>
			/// <remarks>
			/// <para>Defaults to 1.</para>
			/// <para>Increase the value to make the conversion more robust at the cost of a performance drop.</para>
			/// <para>A page may be invalid if an error occurs, for example, with the availability of content.</para>
			/// <para>If the page is valid and complete content count is also met (or <see cref="ContentCount"/> is zero), the page will only be reloaded in extrodinoary circumstances.</para>
			///  </remarks>
			/// <seealso cref="ContentCount"/>
			/// <seealso cref="XHtmlOptions.ReloadPage"/> 
			[Category("Settings")]
			[Description( "The number of times a page should be retried if unavailable or invalid." )]
			public virtual int RetryCount
			{
				get
				{
					return options.RetryCount;
				}
				set
				{
					options.RetryCount = value;
				}
			}

			/// <summary>Whether content should be rendered in multipaged format.</summary>
			/// <remarks>
			/// <para>Defaults to true.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether content should be rendered in multipaged format." )]
			public virtual bool Paged
			{
				get
				{
					return options.Paged;
				}
				set
				{
					options.Paged = value;
				}
			}

			/// <summary>Whether to hide the background color of a page.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether content should be rendered in multipaged format." )]
			public virtual bool HideBackground
			{
				get
				{
					return options.HideBackground;
				}
				set
				{
					options.HideBackground = value;
				}
			}

			/// <summary>Additional HTTP headers to send in the request.</summary>
			/// <remarks>
			/// <para>Defaults to null.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Additional HTTP headers to send in the request." )]
			public virtual string HttpAdditionalHeaders
			{
				get
				{
					return options.HttpAdditionalHeaders;
				}
				set
				{
					options.HttpAdditionalHeaders = value;
				}
			}

			/// <summary>A script to be run after the page is loaded.</summary>
			/// <remarks>
			/// <para>The script should use the following format:</para>
			/// <para> function myFunction() {
			/// <para>&#160;&#160;&#160;&#160; //body of function</para>
			/// <para>&#160;&#160;&#160;&#160;return documentReady; //whether page ready for conversion or not</para>
			/// <para>}</para>
			/// <para>The function should return true if no further processing or conversion is required, and false otherwise.</para>
			/// <para>The value of OnLoadScript, for example "myFunction", is the name of the function to be called after the page has loaded.</para>
			/// <para>The script function should return once conversion should proceed, and call calls such as the following can then be used to modify the output.</para>
			/// <para>doc.Rect.String = "0 0 144 144";doc.Page = doc.AddPage();doc.AddText("my text");</para>
			/// <para>You can find a more detailed example in the Version History documentation, under Version 2.26.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "A script to be run after the page is loaded." )]
			public virtual string OnLoadScript
			{
				get
				{
					return options.OnLoadScript;
				}
				set
				{
					options.OnLoadScript = value;
				}
			}

			/// <summary>The request method for URL.</summary>
			/// <remarks>
			/// <para>
			/// The default value is <c>UrlRequestMethodType.Default</c>.
			/// </para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The request method for URL." )]
			public virtual UrlRequestMethodType RequestMethod
			{
				get
				{
					return options.RequestMethod;
				}
				set
				{
					options.RequestMethod = value;
				}
			}

			/// <summary>Whether to disable automatic cookies.</summary>
			/// <remarks>
			/// <para>Set to true to disable automatic cookie management in the selected HTML engine.</para>
			/// <para>Useful when manual cookie management is necessary.</para>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether to disable automatic cookies." )]
			public virtual bool NoCookie
			{
				get
				{
					return options.NoCookie;
				}
				set
				{
					options.NoCookie = value;
				}
			}

			/// <summary>The conditions under which to coerce a vector output.</summary>
			/// <remarks>
			/// <para>Only meaningful for engines with native vector output. Defaults to HtmlRenderConditions.Default.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The conditions under which to coerce a vector output." )]
			public virtual HtmlRenderConditions CoerceVector
			{
				get
				{
					return options.CoerceVector;
				}
				set
				{
					options.CoerceVector = value;
				}
			}

			/// <summary>The conditions under which to disable vector-output coercion.</summary>
			/// <remarks>
			/// <para>Only meaningful for engines with native vector output. Defaults to HtmlRenderConditions.None.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The conditions under which to disable vector-output coercion." )]
			public virtual HtmlRenderConditions DisableVectorCoercion
			{
				get
				{
					return options.DisableVectorCoercion;
				}
				set
				{
					options.DisableVectorCoercion = value;
				}
			}

			/// <summary>Whether to host a WebBrowser control. </summary>
			/// <remarks>
			/// <para>Defaults to true.</para>
			/// <para>Setting HostWebBrowser to false adds a speed-up of up to 20% on HTML to PDF conversion.</para>
			/// <para>It is recommended that this property be set to false if the page has no interactive or OnLoad features. It is recommended that you
			/// test this property with your page since setting this property to false will disable OnLoad script functionality and
			/// also stop any drop down, choice or checkbox controls from working.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether to host a WebBrowser control." )]
			public virtual bool HostWebBrowser
			{
				get
				{
					return options.HostWebBrowser;
				}
				set
				{
					options.HostWebBrowser = value;
				}
			}

			/// <summary>Whether to deactivate the WebBrowser.</summary>
			/// <remarks>
			/// <para>Has no effect when <c>HostWebBrowser</c> is false.</para>
			///	<para>Defaults to true.</para>
			/// <para>Setting DeactivateWebBrowser to false adds a speed-up of up to 9% on HTML to PDF conversion,
			/// but might produce slightly different output.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether to deactivate the WebBrowser." )]
			public virtual bool DeactivateWebBrowser
			{
				get
				{
					return options.DeactivateWebBrowser;
				}
				set
				{
					options.DeactivateWebBrowser = value;
				}
			}

			/// <summary>Whether to enable JavaScript and VBScript.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// <para>The speed of HTML conversion may be slightly increased if UseScript is false, but some conversions may not be as expected.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether to enable JavaScript and VBScript." )]
			public virtual bool UseScript
			{
				get
				{
					return options.UseScript;
				}
				set
				{
					options.UseScript = value;
				}
			}

			/// <summary>Whether to enable ActiveX.</summary>
			/// <remarks>
			/// <para>The speed of HTML conversion may be slightly increased if UseActiveX is false, but some conversions may not be as expected.</para>
			/// <para>UseScript must also be true in order for UseActiveX to have an affect.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether to enable ActiveX." )]
			public virtual bool UseActiveX
			{
				get
				{
					return options.UseActiveX;
				}
				set
				{
					options.UseActiveX = value;
				}
			}

			/// <summary>Whether to enable Java.</summary>
			/// <remarks>
			/// <para>The speed of HTML conversion may be slightly increased if UseJava is false, but some conversions may not be as expected.</para>
			/// <para>UseScript must also be true in order for UseJava to have an affect.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether to enable Java." )]
			public virtual bool UseJava
			{
				get
				{
					return options.UseJava;
				}
				set
				{
					options.UseJava = value;
				}
			}

			/// <summary>Whether to enable Video.</summary>
			/// <remarks>
			/// <para>The speed of HTML conversion may be slightly increased if UseVideo is false, but some conversions may not be as expected.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether to enable Video." )]
			public virtual bool UseVideo
			{
				get
				{
					return options.UseVideo;
				}
				set
				{
					options.UseVideo = value;
				}
			}

			/// <summary>Whether to resynchronize page.</summary>
			[Category("Settings")]
			[Description( "Whether to resynchronize page." )]
			public virtual bool UseResync
			{
				get
				{
					return options.UseResync;
				}
				set
				{
					options.UseResync = value;
				}
			}

			/// <summary>Whether any proxy servers should re-request items of content.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether any proxy servers should re-request items of content." )]
			public virtual bool UseNoCache
			{
				get
				{
					return options.UseNoCache;
				}
				set
				{
					options.UseNoCache = value;
				}
			}

			/// <summary>Whether the page cache should be searched first.</summary>
			/// <remarks>
			/// <para>Defaults to false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether the page cache should be searched first." )]
			public virtual bool PageCacheEnabled
			{
				get
				{
					return options.PageCacheEnabled;
				}
				set
				{
					options.PageCacheEnabled = value;
				}
			}

			/// <summary>The length of time that pages can be held in the cache (ms).</summary>
			/// <remarks>
			/// <para>Property is disabled if PageCacheEnabled is false.</para>
			/// <para>Defaults to 604800000, which is one week.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The length of time that pages can be held in the cache (ms)." )]
			public virtual int PageCacheExpiry
			{
				get
				{
					return options.PageCacheExpiry;
				}
				set
				{
					options.PageCacheExpiry = value;
				}
			}

			/// <summary>The number of pages that can be held in the cache.</summary>
			/// <remarks>
			/// <para>Defaults to zero.</para>
			/// <para>Property is ignored if <c>PageCacheEnabled</c> is false.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The number of pages that can be held in the cache." )]
			public virtual int PageCacheSize
			{
				get
				{
					return options.PageCacheSize;
				}
				set
				{
					options.PageCacheSize = value;
				}
			}

			/// <summary>The maximum size at which an image may be regarded as atomic.</summary>
			/// <remarks>
			/// <para>Defaults to zero, meaning no images are atomic.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The maximum size at which an image may be regarded as atomic." )]
			public virtual int MaxAtomicImageSize
			{
				get
				{
					return options.MaxAtomicImageSize;
				}
				set
				{
					options.MaxAtomicImageSize = value;
				}
			}

			/// <summary>Whether HTML pages are marked up before conversion to PDF.</summary>
			/// <remarks>
			/// <para>Defaults to true. This property is provided for testing and expert use only.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether HTML pages are marked up before conversion to PDF." )]
			public virtual bool DoMarkup
			{
				get
				{
					return options.DoMarkup;
				}
				set
				{
					options.DoMarkup = value;
				}
			}

			/// <summary>Whether to automatically clip redundant content at the end of the page.</summary>
			/// <remarks>
			/// <para>When AutoSize is used, final page may only contain some overspill content, for example on a complex web page, several pixels at the bottom of a page may remain unconverted.</para>
			/// <para>Defaults to true.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "Whether to automatically clip redundant content at the end of the page." )]
			public virtual bool AutoTruncate
			{
				get
				{
					return options.AutoTruncate;
				}
				set
				{
					options.AutoTruncate = value;
				}
			}

			/// <summary>The minimum width to be used for auto-sized pages.</summary>
			/// <remarks>
			/// <para>Defaults to zero, meaning no initial widths.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The minimum width to be used for auto-sized pages." )]
			public virtual int InitialWidth
			{
				get
				{
					return options.InitialWidth;
				}
				set
				{
					options.InitialWidth = value;
				}
			}

			/// <summary>The percentage of the current drawing area in which HTML breaks can occur.</summary>
			/// <remarks>
			/// <para>A value of 25 means that breaks can only occur in the top 25% of the page.</para>
			/// <para>Acceptable values are 0 to 100.</para>
			/// <para>Defaults to 50.</para>
			/// <para>Increase the value to reduce the amount of whitespace left at the bottom of a page.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The percentage of the current drawing area in which HTML breaks can occur." )]
			public virtual int BreakZoneSize
			{
				get
				{
					return options.BreakZoneSize;
				}
				set
				{
					options.BreakZoneSize = value;
				}
			}

			/// <summary>The page break logic for HTML.</summary>
			/// <remarks>
			/// <para>Defaults to BreakMethodType.Initial.</para>
			/// </remarks>
			[Category("Settings")]
			[Description( "The page break logic for HTML." )]
			public virtual HtmlBreakMethodType BreakMethod
			{
				get
				{
					return options.BreakMethod;
				}
				set
				{
					options.BreakMethod = value;
				}
			}

			/// <summary>The delegate called during HTML rendering.</summary>
			[Category("Settings")]
			[Description( "The delegate called during HTML rendering." )]
			public virtual HtmlCallback HtmlCallback
			{
				get
				{
					return options.HtmlCallback;
				}
				set
				{
					options.HtmlCallback = value;
				}
			}

			/// <summary>The delegate called during HTML rendering.</summary>
			[Category("Settings")]
			[Description( "The delegate called during HTML rendering." )]
			public virtual HtmlEmbedCallback HtmlEmbedCallback
			{
				get
				{
					return options.HtmlEmbedCallback;
				}
				set
				{
					options.HtmlEmbedCallback = value;
				}
			}
			#endregion
			#region public methods

			/// <summary>Clear all items from the page cache.</summary>
			/// <remarks>
			/// <para>This function empties the current page cache immediately.</para>
			/// </remarks>
			[Category( "Operation" )]
			[Description ("Clear all items from the page cache.")]
			public virtual void PageCacheClear()
			{
				options.PageCacheClear();
			}

			/// <summary>Clear all expired items from the page cache.</summary>
			/// <remarks>
			/// <para>This function clears the current expired page cache items immediately
			/// (where expired means past a certain age), refer to <see cref="PageCacheExpiry"/></para>
			/// </remarks>
			[Category( "Operation" )]
			[Description ("Clear all expired items from the page cache.")]
			public virtual void PageCachePurge()
			{
				options.PageCachePurge();
			}

			/// <summary>Convert external links to internal links wherever possible.</summary>
			/// <remarks>
			/// <para>An external link is a link to a different XHtml page. Such links can only be converted if all the relevant pages are part of the same Doc object.</para>
			/// </remarks>
			/// <see cref="XHtmlOptions.LinkDestinations"/>
			[Category("Operation")]
			[Description("Convert external links to internal links wherever possible.")]
			public virtual void LinkPages()
			{
				// This calls the parameterless LinkPages, so in-page navigation is always false
				// here.
				options.LinkPages();
			}

			/// <summary>Convert external links to internal links.</summary>
			/// <remarks>
			/// <para>Uses direct ID to ID mappings to link all pages being converted.
			/// This method is synonymous to calling LinkDestinations(ids,ids,false).</para>
			/// <para>Internal links will usually be instantiated as 'go-to' actions.</para>
			/// <para>Use <see cref="XHtmlOptions.TargetLinks"/> to enable 'go-to-view' actions, typically to
			/// open a new browser window.
			/// If TargetLinks is false, links will be instantiated as as normal GoTo actions.
			/// The destinations generated may conflict with explicit destinations created by the caller. It is therefore
			/// recommended that LinkDestinations is called before additional destinations are created.</para>
			/// <para>For example, if links should faithfully follow the original HTML content, the usage might read;
			/// dim id as integer = doc.ID<br />
			///  Do While id &lt;&gt; 0<br />
			///		doc.Rendering.DestinationHtmlId = "mySpecialId"<br />
			///		doc.AddDestination()<br />
			///		id = doc.ID<br />
			/// Loop<br />
			/// doc.Options.LinkDestinations</para>
			/// </remarks>
			[Category( "Operation" )]
			[Description ("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<Int32> ids)
			{
				return options.LinkDestinations(ids);
			}

			/// <summary>Convert external links to internal links.</summary>
			/// <remarks>Uses the mapping of link IDs to destination IDs to link all
			/// pages being converted.  The two collections may be different, as A[1] can
			/// be linked to A[2], and B[5] can be linked to B[11].  Internal links will
			/// usually be instantiated as 'go-to' actions.</remarks>
			/// 
			/// <remarks>Use <see cref="XHtmlOptions.TargetLinks"/> to enable 'go-to-view' actions, typically to
			/// open a new browser window.
			/// If TargetLinks is false, links will be instantiated as as normal GoTo actions.
			/// The destinations generated may conflict with explicit destinations created by the caller. It is therefore
			/// recommended that LinkDestinations is called before additional destinations are created.</remarks>
			[Category( "Operation" )]
			[Description ("Convert external links to internal links.")]
			public virtual int LinkDestinations(IEnumerable<Int32> linkIDs, 
				IEnumerable<Int32> destIDs, Boolean linkPages)
			{
				return options.LinkDestinations(linkIDs,destIDs,linkPages);
			}

			/// <summary>Gets an array of the HTML IDs of tagged visible items.</summary>
			/// <remarks>
			/// <para>Caution: calling GetTagIDs will cause a delay since the IDs must be read over a remote connection.</para>
			/// </remarks>
			[Category( "Operation" )]
			[Description ("Gets an array of the HTML IDs of tagged visible items.")]
			public virtual string[] GetTagIDs(Int32 id)
			{
				return options.GetTagIDs(id);
			}

			/// <summary>Gets an array of the locations of tagged visible items.</summary>
			/// <remarks>
			/// <para>The array indices correspond to those given for GetTagIDs.</para>
			/// <para>Caution: calling GetTagRects will cause a delay since the rectangles must be read over a remote connection.</para>
			/// </remarks>
			[Category("Operation")]
			[Description("Gets an array of the locations of tagged visible items.")]
			public virtual XRect[] GetTagRects(int id)
			{
				return options.GetTagRects(id);
			}

			/// <summary>Gets an array of the locations of tagged visible items before Doc.Transform is applied.</summary>
			/// <remarks>
			/// <para>The array indices correspond to those given for GetTagIDs.</para>
			/// <para>Caution: calling GetTagUntransformedRects will cause a delay since the rectangles must be read over a remote connection.</para>
			/// </remarks>
			[Category( "Operation" )]
			[Description ("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
			public virtual XRect[] GetTagUntransformedRects(int id)
			{
				return options.GetTagUntransformedRects(id);
			}

			/// <summary>Retrieves the  HTTP status.</summary>
			/// <remarks>
			/// <para>This property is valid only for Mshtml and Gecko before a doc has finished loading.</para>
			/// </remarks>
			[Category("Operation")]
			[Description("Retrieves the HTTP status code.")]
			public virtual int GetHttpStatusCode(int id)
			{
				return options.GetHttpStatusCode(id);
			}

			[Category("Operation")]
			[Description("Retrieves the client side onload script return value.")]
			public virtual string GetScriptReturn(int id)
			{
				return options.GetScriptReturn(id);
			}
			#endregion
		}
		
		/// <summary>
		/// A single class implements all four engine interfaces, so ForMSHtml, ForGecko, ForChrome
		/// and ForWebKit return the same object. The interfaces only narrow which members a caller
		/// sees. Every setting is stored in the shared mOptions, so switching interfaces never
		/// discards a value.
		/// </summary>
		private sealed class _XHtmlOptions
			: XHtmlOptions, IHtmlMSHtmlOptions, IHtmlGeckoOptions, IHtmlChromeOptions, IHtmlWebKitOptions
		{
			/// <summary>
			/// The view passes the parent's Doc and native options to the private constructor, so
			/// reads and writes through the view go to the same store as the parent. It does not go
			/// through the internal constructor, so IgnoreCertErrors is not reset to false here.
			/// </summary>
			public _XHtmlOptions(XHtmlOptions options)
				:
				base(options.mDoc, options.mOptions)
			{
				// Reading Managed, ProcessOptions and FireShield on the parent creates them there
				// first if needed. Parent and view then hold the same instances, and changes made
				// through either one reach the other.
				mManagedOptions = options.Managed;
				mProcessOptions = options.ProcessOptions;
				fof = options.FireShield;
			}

			public Version GetGeckoVersion()
			{
				// This builds a Gecko RPC object from the shared native and managed options just
				// to query the version. The managed options are the ones copied from the parent at
				// construction.
				Version v = new Internal.Gecko.GeckoRpc(mOptions, mManagedOptions).GetXULVersion();
				// Keeps the Doc reachable until the version call has returned.
				GC.KeepAlive(mDoc);
				return v;
			}
		}

		#endregion
	}
}
#endregion
