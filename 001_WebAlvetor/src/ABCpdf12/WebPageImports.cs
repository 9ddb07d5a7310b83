#region Using
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Internal.Chrome;
using WebAlvetor.ABCpdf12.Internal.WebKit;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
#endregion

namespace WebAlvetor.ABCpdf12
{
	sealed class WebPageImports : IDisposable
	{
		#region Private Helper Class
		internal sealed class WebPageImport : IDisposable
		{
			private WebPageImport() { }

			public WebPageImport(int n)
			{
				// The trailing '_' keeps this index prefix apart from the named-destination key
				// that follows it in the link tables. For example, page 2 and anchor "top" give
				// "2_top".
				Uid = n.ToString() + "_";	// page index with non url special character following
				Doc = new Doc();		// doc containing this imported webpage
				RequestedURL = null;	// the url that was requested for the webpage
				Response = new WebPageResponse();	// response and post render information for the webpage
				Annotations = new List<Annotation>();	// annotations in the imported webpage doc
				Destinations = new List<WebAlvetor.ABCpdf12.Objects.Page>();	// the destination pages of the imported webpage
				ImgAltTags = new Dictionary<int, List<ImageAltTag>>();	// image alt tags, indexed by destination page id
				TaggedRects = new Dictionary<int, List<TaggedRect>>();	// tagged regions, indexed by destination page id
				DrawPages = null;
			}

			~WebPageImport()
			{
				Dispose(false);
			}

			public void Dispose()
			{
				Dispose(true);

				// This object will be cleaned up by the Dispose method. 
				// Therefore, you should call GC.SuppressFinalize to 
				// take this object off the finalization queue 
				// and prevent finalization code for this object 
				// from executing a second time. 
				GC.SuppressFinalize(this);
			}

#pragma warning disable IDE1006 // Naming Styles
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] string uid;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] Doc doc;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] string requestedurl;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] WebPageResponse response;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] List<Annotation> annotations;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] List<WebAlvetor.ABCpdf12.Objects.Page> destinations;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] DrawPagesOperation drawpages;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<int, List<ImageAltTag>> imgalttags;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<int, List<TaggedRect>> taggedrects;
#pragma warning restore IDE1006 // Naming Styles
			public string Uid { get { return uid; } set { uid = value; } }
			public Doc Doc { get { return doc; } set { doc = value; } }
			public string RequestedURL { get { return requestedurl; } set { requestedurl = value; } }
			public WebPageResponse Response { get { return response; } set { response = value; } }
			public List<Annotation> Annotations { get { return annotations; } set { annotations = value; } }
			public List<WebAlvetor.ABCpdf12.Objects.Page> Destinations { get { return destinations; } set { destinations = value; } }
			public DrawPagesOperation DrawPages { get { return drawpages; } set { drawpages = value; } }

			public Dictionary<int, List<ImageAltTag>> ImgAltTags { get { return imgalttags; } set { imgalttags = value; } }
			public Dictionary<int, List<TaggedRect>> TaggedRects { get { return taggedrects; } set { taggedrects = value; } }

			void Dispose(bool disposing)
			{
				if (Doc != null)
					Doc.Dispose();
				doc = null;
				if (DrawPages != null)
					DrawPages.Dispose();
				drawpages = null;

				// Keeps the object reachable until the disposal above has finished.
				GC.KeepAlive(this);
			}

			/// <summary>
			/// Doc.Read is retried every laptimems until it succeeds. The last error is rethrown
			/// once more than timeoutms has passed, so the total wait is slightly over the timeout.
			/// </summary>
			public void Read(string path, int timeoutms, int laptimems = 20)
			{
				int consumedms = 0;
				while (true)
				{
					try
					{
						Doc.Read(path);
						break;
					}
					catch
					{
						if (consumedms > timeoutms)
							throw;
					}
					System.Threading.Thread.Sleep(laptimems);
					consumedms += laptimems;
				}
			}
		}
		#endregion

		#region Private Helper Class
		sealed class LinkTarget
		{
			private WebAlvetor.ABCpdf12.Objects.Page destination;
			private ArrayAtom anchor;
			public LinkTarget(WebAlvetor.ABCpdf12.Objects.Page page, Atom anchorAtom) { Destination = page; Anchor = anchorAtom as ArrayAtom; }
			public WebAlvetor.ABCpdf12.Objects.Page Destination { get { return destination; } private set { destination = value; } }
			public ArrayAtom Anchor { get { return anchor; } private set { anchor = value; } }
		}
		#endregion

		#region Private

#pragma warning disable IDE1006 // Naming Styles
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Doc doc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] List<WebPageImport> webPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<int, WebPageImport> webPagesByID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<int, WebPageImport> webPagesByAnn;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<string, LinkTarget> links;
#pragma warning restore IDE1006 // Naming Styles

		private Doc Doc { get { return doc; } set { doc = value; } }
		private List<WebPageImport> WebPages { get { return webPages; } set { webPages = value; } }
		private Dictionary<int, WebPageImport> WebPagesByID { get { return webPagesByID; } set { webPagesByID = value; } }
		private Dictionary<int, WebPageImport> WebPagesByAnn { get { return webPagesByAnn; } set { webPagesByAnn = value; } }
		private Dictionary<string, LinkTarget> Links { get { return links; } set { links = value; } }
		#endregion

		// not implementing null constructor, as we need content afterwards
		private WebPageImports() { }

		/// <summary>
		/// Initialize the webpage collection based on the class where it will be rendered
		/// </summary>
		/// <param name="doc">the doc where it the webpage will be rendered</param>
		public WebPageImports(Doc doc)
		{
			Doc = doc;
			WebPages = new List<WebPageImport>();
			WebPagesByID = new Dictionary<int, WebPageImport>();
			WebPagesByAnn = new Dictionary<int, WebPageImport>();
			Links = new Dictionary<string, LinkTarget>();
		}

		~WebPageImports()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void Dispose(bool disposing)
		{
			// Disposal goes through WebPagesByID, which maps each drawn page ID to its import. The
			// same import can appear under several IDs, so Dispose may run more than once on it;
			// the nulled fields make repeat calls harmless.
			if (WebPagesByID != null && WebPagesByID.Count > 0)
			{
				foreach (KeyValuePair<int, WebPageImport> pair in WebPagesByID)
				{
					if (pair.Value != null)
						pair.Value.Dispose();
				}
				WebPagesByID.Clear();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Add html to the WebPageImportPool
		/// </summary>
		/// <param name="html">The document that describes the webpage</param>
		/// <returns>Returns the id of the page that was imported</returns>
		public int AddHtml(string html)
		{
			int res;
			if (Doc.HtmlOptions.Engine == EngineType.Chrome65 || Doc.HtmlOptions.Engine == EngineType.Chrome86)
			{
				// The Chrome engines take the HTML inline as a base64 data URL. WebKit takes it
				// from a temp file that is deleted once the import returns or fails.
				string html64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(html));
				res = AddImageUrl("data:text/html;base64," + html64);
			}
			else if (Doc.HtmlOptions.Engine == EngineType.WebKit)
			{
				string tp = WebKitWorker.SaveHtmlToTempFile(html);
				try
				{
					res = AddImageUrl("file://" + tp);
				}
				finally
				{
					TempFile.DeleteFile(tp);
				}
			}
			else
				throw new Exception("Unrecognized engine. Report please.");
			return res;
		}

		/// <summary>
		/// Add a webpage to the WebPagePool
		/// </summary>
		/// <param name="url">The address of the webpage to import</param>
		/// <returns>Returns the id of the page that was imported</returns>
		public int AddImageUrl(string url)
		{
			XHtmlOptions options = Doc.HtmlOptions;

			WebPageImport webpage = null;
			WebPageResponse response = null;

			try
			{
				// Data URLs are passed through untouched. Other inputs are normalized to an
				// absolute URI, so link keys later match on a consistent form.
				if (!url.StartsWith("data"))
					url = new UriBuilder(url).Uri.AbsoluteUri;

				// calculate the correct render size, by using the browser width based on the Rect object width
				int destWidth, destHeight;
				// With BrowserWidth set, scale is browser pixels per point of Rect width. A zero
				// Rect width makes it infinite or NaN, which the next check rejects.
				double scale = options.BrowserWidth != 0 ? (double)options.BrowserWidth / Doc.Rect.Width : 1;

				if (double.IsInfinity(scale) || double.IsNaN(scale))
					throw new ArgumentOutOfRangeException("Browser.Width");

				// The page rect in points is turned into the render size with the browser-width
				// scale and a fixed factor. For example, a 612-point width with scale 1 gives
				// Round(612 * 264.5835) = 161925.
				destWidth = (int)Math.Round(Doc.Rect.Width * scale * 264.5835);
				destHeight = (int)Math.Round(Doc.Rect.Height * scale * 264.5835);

				if (destWidth <= 0)
					throw new ArgumentOutOfRangeException("Doc.Width");
				if (destHeight <= 0)
					throw new ArgumentOutOfRangeException("Doc.Height");

				// hang on to the ratio
				double aspectRatio = Doc.Rect.Height / Doc.Rect.Width;

				// a loop in which we get a worker
				// and check if it produces a valid response
				// if not we retry it
				for (int retryIndex = options.RetryCount, i = 0; i < retryIndex + 1; ++i)
				{
					// keep track of any log file created
					// outside of the try so it survives an exception
					string errlogname = null;
					try
					{
						if (options.Engine == EngineType.Chrome65 || options.Engine == EngineType.Chrome86)
						{
							using ABCChromeWorkerReference workerRef = ABCChromePool.Instance.GetWorker(options.mOptions, options.Managed);
							// the error log name is used just in case the worker crashes
							errlogname = workerRef.Worker.AccessLogPath;
							response = workerRef.Worker.AddImageURL(url, options.mOptions,options.FShield, destWidth, destHeight, aspectRatio);
						}
						else if (options.Engine == EngineType.WebKit)
						{
							using WebKitWorker workerRef = WebKitPool.Instance.GetWorker(options.mOptions, options.mManagedOptions, options.FShield);
							response = workerRef.AddImageURL(url, destWidth, destHeight);
						}
						else
							throw new Exception("Unrecognized engine. Report please.");

						GC.KeepAlive(options);
						break;	// success: break out of the retry loop
					}
					catch
					{
						if (i == retryIndex)
							throw;
						// A new Random per attempt gives a jittered delay. Next() is non-negative,
						// so the modulo stays in 0 to 99.
						System.Threading.Thread.Sleep(new Random().Next() % 100);
					}
					finally
					{
						// FireShield.Log is reset on every attempt, so it only holds the log of
						// the last attempt. It comes from the response if there is one, otherwise
						// from the crashed worker's access log, which is then deleted.
						options.FireShield.Log = string.Empty;
						if (response != null && response.Results != null)
							options.FireShield.Log = response.Results.Log;
						else if (errlogname != null && File.Exists(errlogname))
						{
							options.FireShield.Log = File.ReadAllText(errlogname);
							// delete the error log, if it exists
							TempFile.DeleteFile(errlogname);
						}
					}


				}
				// Under a Deny policy, any non-blank security log from WebKit fails the import
				// before the PDF is read.
				if (options.Engine == EngineType.WebKit
					&& options.FireShield.Policy == XHtmlFireShield.Enforcement.Deny
					&& !string.IsNullOrWhiteSpace(options.FireShield.Log))
				{
					throw new Exception("Security warning:" + options.FireShield.Log);
				}
				webpage = new WebPageImport(WebPages.Count);
				webpage.RequestedURL = url;
				if (response.PDFPath == null)
					throw new Exception("A problem occurred loading this page (CG02).");
				webpage.Response = response;
				webpage.Read(response.PDFPath, 3000);
				if (webpage.Doc.mFileKeeper == null)
					webpage.Doc.mFileKeeper = new FileKeeper();
				// The temp PDF is handed to the imported doc's file keeper. PDFPath is then nulled
				// so the catch block below does not delete a file the doc now owns.
				webpage.Doc.mFileKeeper.Paths.Add(response.PDFPath);
				response.PDFPath = null;	// release ownership
				// fix up missing fonts
				FixupMissingFonts(webpage.Doc);
				// get rid of any bogus blank or nearly blank pages
				RemoveBlankPages(webpage.Doc);
				// DrawPagesOperation needs a current page in the target doc to draw into.
				if (Doc.PageCount == 0)
					Doc.Page = Doc.AddPage();
				// start displaying into the Doc's currently selected page
				webpage.DrawPages = new DrawPagesOperation(webpage.Doc, Doc); // copy the document's current page
				webpage.DrawPages.CopyAnnotations = true;
				webpage.DrawPages.Source.PageNumber = 1;
				WebAlvetor.ABCpdf12.Objects.Page pageToCopy = webpage.DrawPages.SourcePage;
				WebAlvetor.ABCpdf12.Objects.Page destinationPage = webpage.DrawPages.DestinationPage;
				if (pageToCopy == null)
					throw new Exception("A problem occurred loading this page (CG03).");
				if (destinationPage == null)
					throw new Exception("A problem occurred loading this page (CG04).");
				// Annotations already on the destination page are counted before drawing.
				// SaveLinkData then treats only those at or after this count as coming from the
				// webpage. For example, 3 existing plus 5 copied gives indices 3 to 7.
				int annCnt = destinationPage.GetAnnotations().Length;
				int pageID = webpage.DrawPages.DrawPage();
				// A zero page ID means nothing was drawn. The import is then not registered, so
				// GetPage will not find it and the temp doc is not disposed by Dispose.
				if (pageID != 0)
				{
					// store information about links, tags and anchors
					SaveLinkData(webpage, pageToCopy, destinationPage, pageID, annCnt);

					WebPages.Add(webpage);
					WebPagesByID[pageID] = webpage;
					webpage.Destinations.Add(destinationPage);
				}
				// A non-empty CEF log turns an otherwise successful import into an exception, even
				// though the page is already drawn and registered.
				string cefLogContents = CEFLogBlackList(webpage.Response.CEFLogFilePath);
				if (cefLogContents != null)
				{
					cefLogContents = cefLogContents.Trim();
					if (cefLogContents.Length > 0)
					{
						throw new Exception(cefLogContents);
					}
				}
				return pageID;
			}
			catch (Exception)
			{
				// Only files still owned by the response are deleted, meaning failures before the
				// hand-off.
				if (response != null && !string.IsNullOrEmpty(response.PDFPath))
					TempFile.DeleteFile(response.PDFPath);
				throw;
			}
		}

		/// <summary>
		/// Read the contents of a CEF log file and empty the file.
		/// </summary>
		/// <param name="cefLogContents">Log file path</param>
		/// <returns>Contents of the log, or null if it could not be read</returns>
		// ReSharper disable once InconsistentNaming
		private static string CEFLogBlackList(string cefLogContents)
		{
			string result = null;
			try
			{
				if (cefLogContents != null && File.Exists(cefLogContents))
				{
                    using (var fileStream = File.Open(cefLogContents, FileMode.Open,FileAccess.ReadWrite, FileShare.ReadWrite))
					using (StreamReader sr = new StreamReader(fileStream))
					{
						result = sr.ReadToEnd();
						// The file is truncated after reading, so the next import does not rethrow
						// the same log. Any read failure is swallowed and returns null.
						fileStream.SetLength(0); // we read it clean, so as not to trigger an error on the next call
					}
				}
			}
			catch (Exception)
			{
			}
			return result;
		}
		
		/// <summary>
		/// Determine whether an imported webpage exists for the given ID
		/// </summary>
		/// <param name="ID">The ID of the webpage</param>
		/// <returns>True if the webpage exists</returns>
		public bool Valid(int ID)
		{
			return GetPage(ID) != null;
		}

		/// <summary>
		/// Get and inspect and imported webpage
		/// </summary>
		/// <param name="ID">The id of the webpage to retrieve</param>
		/// <returns>The webpage, or null if there is none</returns>
		public WebPageImport GetPage(int ID)
		{
			WebPageImport page = null;
			WebPagesByID.TryGetValue(ID, out page);
			return page;
		}

		/// <summary>
		/// Determine if the webpage has more content
		/// </summary>
		/// <param name="ID">The ID of the webpage</param>
		/// <returns>Does the page have enough content that more can be read?</returns>
		public bool Chainable(int ID)
		{
			WebPageImport page = GetPage(ID);
			// True while the imported doc's current page is not the last, meaning AddImageToChain
			// can still draw another page.
			return (page != null && page.Doc.PageNumber < WebPagesByID[ID].Doc.PageCount);
		}

		/// <summary>
		/// Add the next page of a webpage to the document
		/// </summary>
		/// <param name="ID">The ID of a page drawn from the webpage</param>
		/// <returns>The ID of the newly drawn page, or zero</returns>
		public int AddImageToChain(int ID)
		{
			int newID = 0;
			WebPageImport page = GetPage(ID);
			if (page != null)
			{
				if (page.Doc.PageNumber >= page.Doc.PageCount)
					return 0;
				// Moving the source doc's page number advances DrawPages to the next source page.
				// SourcePage and DestinationPage are read after this.
				page.Doc.PageNumber += 1;
				WebAlvetor.ABCpdf12.Objects.Page pageToCopy = page.DrawPages.SourcePage;
				WebAlvetor.ABCpdf12.Objects.Page destinationPage = page.DrawPages.DestinationPage;
				int annCnt = destinationPage.GetAnnotations().Length;
				newID = page.DrawPages.DrawPage();
				if (newID != 0)
				{
					// store information about links, tags and anchors
					SaveLinkData(page, pageToCopy, destinationPage, newID, annCnt);

					WebPagesByID[newID] = page;
					page.Destinations.Add(destinationPage);
				}
			}

			return newID;
		}

		/// <summary>
		/// Dig through links / anchors and point destination pages to correct values
		/// </summary>
		/// <param name="tolerant">Whether to carry over the position and zoom of the anchor</param>
		public void LinkPages(bool tolerant)
		{
			// collect annotations
			List<Annotation> allanns = new List<Annotation>();
			// targets of the imported webpages and their anchors
			Dictionary<string, LinkTarget> pageLinks = new Dictionary<string, LinkTarget>();

			foreach (WebPageImport import in WebPages)
			{
				foreach (Annotation ann in import.Annotations)
					allanns.Add(ann);	// collect all the anchors / links / tags etc.
										// store ID:Page pair
				pageLinks[import.RequestedURL.ToLowerInvariant()] = new LinkTarget(import.Destinations[0], null);

				// store Anchor/Tag pair
				Catalog catalog = import.Doc.ObjectSoup.Catalog;
				DictAtom anchorDict = catalog.Resolve(Atom.GetItem(catalog.Atom, "Dests")) as DictAtom;
				if (anchorDict != null && anchorDict.Count > 0)
				{
					Dictionary<int, int> pageObjectIDsByNumber = new Dictionary<int, int>();
					// store the mapping between page objects and page numbers in the current webpage ( we need page numbers )
					for (int i = 0; i < import.Doc.PageCount; ++i)
					{
						import.Doc.PageNumber = i + 1; // 1 index
						pageObjectIDsByNumber[import.Doc.Page] = i + 1; // 1 index
					}


					// map between tag/anchors and page numbers
					foreach (KeyValuePair<string, Atom> pair in anchorDict)
					{
						Atom atom = catalog.Resolve(pair.Value);
						IndirectObject indOb = catalog.ResolveObj(Atom.GetItem(atom, 0));
						if (indOb != null)
						{
							int pageID = 0;
							if (pageObjectIDsByNumber.TryGetValue(indOb.ID, out pageID) && pageID > 0)
							{
								// Anchors on source pages that were never drawn into the target
								// doc are skipped.
								if (pageID - 1 < import.Destinations.Count)
								{
									// 1indexing
									pageLinks[import.Uid + pair.Key] = new LinkTarget(import.Destinations[pageID - 1], atom);
								}
							}
						}
					}
				}
			}

			// correct internal links by pointing them at the correct page object inside the current document
			foreach (Annotation ann in allanns)
			{
				if (Atom.GetName(ann.Resolve(Atom.GetItem(ann.Atom, "Subtype"))) != "Link")
					continue;	// only considering annotations of type "LINK"
				Atom action = ann.Resolve(Atom.GetItem(ann.Atom, "A"));

				LinkTarget akSrc = null;

				if (action != null)
				{
					// test for uri
					string uri = Atom.GetText(ann.Resolve(Atom.GetItem(action, "URI")) as StringAtom);
					if (string.IsNullOrEmpty(uri))
						continue;	// only considering annotations with a uri

					// The per-call anchor table is tried first, then the tag table that
					// SaveLinkData fills. Both are keyed in lower case.
					pageLinks.TryGetValue(uri.ToLowerInvariant(), out akSrc);
					if (akSrc == null)
						Links.TryGetValue(uri.ToLowerInvariant(), out akSrc);
				}
				else
				{
					// named destination within the webpage
					NameAtom dest = ann.Resolve(Atom.GetItem(ann.Atom, "Dest")) as NameAtom;
					if (dest != null)
					{
						WebPageImport import = null;
						WebPagesByAnn.TryGetValue(ann.ID, out import);
						if (import != null)
						{
							// This key is not lower-cased, unlike the fallback lookup, so it has
							// to match the case used when pageLinks was built.
							string key = import.Uid + dest.Text;
							pageLinks.TryGetValue(key, out akSrc);
							if (akSrc == null)
								Links.TryGetValue(key.ToLowerInvariant(), out akSrc);
						}
					}
				}

				if (akSrc != null)
				{
					ArrayAtom aaNew = new ArrayAtom();

					aaNew.Add(new RefAtom(akSrc.Destination));
					aaNew.Add(new NameAtom("XYZ"));
                    // In tolerant mode an XYZ anchor's left, top and zoom are copied over. In
                    // every other case nulls keep the current position and zoom. A null Anchor
                    // makes GetItem give nothing, so the name check fails first.
                    if (tolerant && Atom.GetName(ann.Resolve(Atom.GetItem(akSrc.Anchor, 1))) == "XYZ" && akSrc.Anchor.Count >= 5)
					{
						aaNew.Add(akSrc.Anchor[2].Clone());
						aaNew.Add(akSrc.Anchor[3].Clone());
						aaNew.Add(akSrc.Anchor[4].Clone());
					}
					else
					{
						aaNew.Add(new NullAtom());
						aaNew.Add(new NullAtom());
						aaNew.Add(new NullAtom());
					}
					// replace the action with a destination holding page/zoom info
					Atom.RemoveItem(ann.Atom, "A");
					Atom.SetItem(ann.Atom, "Dest", aaNew);
				}
			}
		}

		/// <summary>
		/// Parses out extra data into the document and array provided
		/// </summary>
		/// <param name="desDoc">the document where the annotations will be re-added</param>
		/// <param name="pageToCopy">used to represent this section of the document</param>
		/// <param name="destinationPage">where the data will be added into</param>
		/// <param name="destinationID">the reference id to the data</param>
		/// <param name="annotationIndex">determine where the annotations started at</param>
		private void SaveLinkData(WebPageImport desDoc, WebAlvetor.ABCpdf12.Objects.Page pageToCopy, WebAlvetor.ABCpdf12.Objects.Page destinationPage, int destinationID, int annotationIndex)
		{
			try
			{
				// This maps the source MediaBox into the destination rect. It is used only to
				// record where each source annotation would land before the draw, in source order.
				XTransform trxfm = new XTransform(new XRect(desDoc.DrawPages.Source.MediaBox.String), desDoc.DrawPages.Destination.Rect);

				List<XRect> rects = new List<XRect>();
				foreach (Annotation ann in pageToCopy.GetAnnotations())
					rects.Add(XRect.FromPoints(trxfm.TransformPoints(ann.Rect.GetCorners())));

				// From here on, the recorded Transform is the destination's own transform, not the
				// box mapping above.
				XTransform trxTemp = desDoc.DrawPages.Destination.Transform.Clone();
				trxfm = trxTemp;

				// tags and images
				List<ImageAltTag> imageAltTags = new List<ImageAltTag>();
				desDoc.ImgAltTags[destinationID] = imageAltTags;

				List<TaggedRect> tags = new List<TaggedRect>();
				desDoc.TaggedRects[destinationID] = tags;

				Doc.GetInfo(Doc.Page, "PageBox");
				ArrayAtom annots = destinationPage.Resolve(Atom.GetItem(destinationPage.Atom, "Annots")) as ArrayAtom;

				if (annots != null)
				{
					// parse all the annotations starting at the bottom to retain ordering
					// when deleting annotations
					for (int i = annots.Count - 1; i >= annotationIndex; --i)
					{
						Annotation ann = destinationPage.ResolveObj(annots[i]) as Annotation;
						string subtype = GetImgOrTag(ann);
						if (subtype != null)
						{
							if (subtype.StartsWith("ACP_CFG1_TEXT_ENCODE_"))
							{
								var imgAltTag = new ImageAltTag();
								// The whole "ACP_CFG1_TEXT_ENCODE_" prefix is stripped here
								// before URL decoding.
								imgAltTag.AltTag = HttpUtils.UrlDecode(subtype.Substring("ACP_CFG1_TEXT_ENCODE_".Length));
								imgAltTag.Rect = ann.Rect;
								imgAltTag.UntransformedRect = rects[i - annotationIndex];
								imgAltTag.Transform = trxfm;
								imgAltTag.PageID = destinationPage.ID;
								imageAltTags.Add(imgAltTag);
								annots.RemoveAt(i);
							}
							else if (subtype.StartsWith("ACP_CFG1_TAG/"))
							{
								TaggedRect tag = new TaggedRect();
								// Substring(9) removes "ACP_CFG1_" and keeps "TAG/..." as the tag
								// ID, so IDs from this branch carry that prefix.
								tag.ID = subtype.Substring(9);
								tag.Rect = ann.Rect;
								tag.UntransformedRect = rects[i - annotationIndex];
								tag.Transform = trxfm;
								tag.PageID = destinationPage.ID;
								tags.Add(tag);
								annots.RemoveAt(i);
							}
							else if (subtype.StartsWith("ACP_") || subtype.StartsWith("ACB_"))
							{
								TaggedRect tag = new TaggedRect();
								// The ID starts two characters after the first '/', so one
								// character after the slash is skipped. If there is no '/',
								// IndexOf returns -1 and the ID starts at index 1.
								tag.ID = subtype.Substring(subtype.IndexOf('/') + 2);
								tag.Rect = ann.Rect;
								tag.UntransformedRect = rects[i - annotationIndex];
								tag.Transform = trxfm;
								tag.PageID = destinationPage.ID;
								string linkkey = (desDoc.RequestedURL + "#" + tag.ID).ToLowerInvariant();
								if (!Links.ContainsKey(linkkey))
								{
									// register it so that links into named parts of the page can be resolved
									var realpage = (WebAlvetor.ABCpdf12.Objects.Page)Doc.ObjectSoup[tag.PageID];
									Links[linkkey] = new LinkTarget(realpage, null);
								}

								annots.RemoveAt(i);
							}
							else if (!Doc.HtmlOptions.AddLinks)
							{
								// Remove links if they aren't wanted
								annots.RemoveAt(i);
							}
						}
					}

					// keep track of the annotations added into the main document so that
					// links can be corrected later
					if (Doc.HtmlOptions.AddLinks)
					{
						Annotation[] al = destinationPage.GetAnnotations();
						for (int i = annotationIndex; i < al.Length; ++i)
						{
							Annotation ann = al[i];
							desDoc.Annotations.Add(ann);
							WebPagesByAnn[ann.ID] = desDoc;
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Check if the annotation is an IMG or TAG object back from webkit
		/// </summary>
		/// <param name="ann">The annotation to inspect</param>
		/// <returns>The URI of the link, or null</returns>
		private static string GetImgOrTag(Annotation ann)
		{
			if (ann == null)
				return null;
			if (Atom.GetName(ann.Resolve(Atom.GetItem(ann.Atom, "Subtype"))) != "Link")
				return null;
			Atom action = ann.Resolve(Atom.GetItem(ann.Atom, "A"));
			if (action == null)
				return null;
			string iaTxt = Atom.GetText(ann.Resolve(Atom.GetItem(action, "URI")));
			if (string.IsNullOrEmpty(iaTxt))
				return null;
			return iaTxt;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static Dictionary<string, FontResult> results = new Dictionary<string, FontResult>();
		/// <summary>
		/// Repair empty Type3 glyph procedures and correct the symbolic flags of fonts
		/// </summary>
		/// <param name="doc">The imported webpage document</param>
		private void FixupMissingFonts(Doc doc)
		{
			try
			{
				List<IndirectObject> fonts = new List<IndirectObject>();
				List<FontObject> fos = new List<FontObject>();
				HashSet<int> found = new HashSet<int>();
				foreach (WebAlvetor.ABCpdf12.Objects.Page p in doc.ObjectSoup.Catalog.Pages.GetPageArrayAll())
				{
					foreach (Atom atom in p.GetResourcesByType("Font", true, true, true, true, found))
					{
						IndirectObject resource = p.ResolveObj(atom);
						if (resource == null) continue;
						found.Add(resource.ID);
						if (Atom.GetName(resource.Resolve(Atom.GetItem(resource.Atom, "Subtype"))) == "Type3")
							fonts.Add(resource);
						if (resource is FontObject)
							fos.Add((FontObject)resource);
					}
				}

				foreach (IndirectObject font in fonts)
				{
					DictAtom subd = font.Resolve(Atom.GetItem(font.Atom, "CharProcs")) as DictAtom;
					if (subd != null)
					{
						foreach (KeyValuePair<string, Atom> kvp in subd)
						{
							StreamObject thing = font.ResolveObj(kvp.Value) as StreamObject;
							if (thing != null)
							{
								// An empty glyph procedure is given an empty filled rectangle, so
								// every glyph has content.
								if (thing.Length <= 0) // occasionally a character has no content
								{
										thing.SetText("0 0 0 0 re f");
								}
							}
						}
					}
				}

				// The static results cache is shared across instances, so it is filled and queried
				// under a lock. It is seeded with known names on first use.
				lock(results )
				{
					if (results.Count == 0)
					{
						results.Add("Arial", FontResult.IsAscii);
						results.Add("Arial,Italic", FontResult.IsAscii);
						results.Add("Arial,Bold", FontResult.IsAscii);
						results.Add("Arial,BoldItalic", FontResult.IsAscii);
						results.Add("Arial-Bold", FontResult.IsAscii);
						results.Add("Arial-BoldItalic", FontResult.IsAscii);
						results.Add("Arial-Italic", FontResult.IsAscii);
						results.Add("Arial-ItalicMT", FontResult.IsAscii);
						results.Add("ArialMT", FontResult.IsAscii);
						results.Add("Arial-Regular", FontResult.IsAscii);
						results.Add("Arial-BoldMT", FontResult.IsAscii);
						results.Add("Arial-BoldItalicMT", FontResult.IsAscii);
						results.Add("WingDingsMT", FontResult.IsSymbolic);
						results.Add("WingDings", FontResult.IsSymbolic);
					}
                  
                foreach (FontObject bf in fos)
					{
						FontObject fn = bf;
						if (fn.IsComposite)
							fn = doc.ObjectSoup[fn.Descendent] as FontObject;
						
						if (fn != null && fn.FontDescriptor != 0)
						{
							// regenerate names of composite fonts
							if (bf.IsComposite)
								bf.RegenerateNames();

							string name = fn.BaseFont;
							if (name != null)
							{
								FontResult fontResult = default(FontResult);
								if (results .TryGetValue(name, out fontResult) == false)
								{
									XFont[] forms = XFont.FindByName(name);
									int symCount = 0;
									foreach (XFont df in forms)
									{
										if (df.Symbolic)
											symCount += 1;
									}
									// No match, or a mix of symbolic and non-symbolic matches,
									// leaves the result at default (Unknown). It is still cached,
									// so the lookup is not repeated and the flags stay unchanged.
									if (forms.Length == 0)
									{
									}
									else if (symCount == forms.Length)
									{
										fontResult = FontResult.IsSymbolic;
									}
									else if (symCount == 0)
									{
										fontResult = FontResult.IsAscii;
									}
									results.Add(name, fontResult);
								}

								if (fontResult == FontResult.IsAscii)
								{
									fn.Flags &= ~FontObject.FontFlags.Symbolic;
									fn.Flags |= FontObject.FontFlags.Nonsymbolic;
								}
								else if (fontResult == FontResult.IsSymbolic)
								{
									fn.Flags &= ~FontObject.FontFlags.Nonsymbolic;
									fn.Flags |= FontObject.FontFlags.Symbolic;
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Get rid of white (completely blank) pages and script-blank pages
		/// </summary>
		/// <param name="doc">The imported webpage document</param>
		private void RemoveBlankPages(Doc doc)
		{
			try
			{
				// Trailing pages are trimmed one at a time while more than one remains. The first
				// non-blank one from the end stops the loop, so blank pages in the middle are
				// kept.
				while (doc.PageCount > 1)
				{
					doc.PageNumber = doc.PageCount;
					byte[] content = ((WebAlvetor.ABCpdf12.Objects.Page)doc.ObjectSoup[doc.Page]).GetContentData();
					if (content.Length > 1000)
						break;	// assume that pages with more than 1000 bytes of page content are not blank
					if (OpAtom.Find(ArrayAtom.FromContentStream(content), new string[] { "l", "m", "c", "n", "c", "re", "y", "v", "'", "Do" }).Count > 0)
						break;	// has drawing operators, so is not blank
					TextOperation textop = new TextOperation(doc);
					textop.PageContents.AddPages(doc.PageNumber);
					if (string.IsNullOrWhiteSpace(textop.GetText()) == false)
						break;	// has text, so is not blank				
					// Remapping to pages 1..n-1 drops the last page. For example, with 4 pages the
					// array is {1,2,3}.
					int[] newpages = new int[doc.PageCount - 1];
					for (int i = 0; i < newpages.Length; ++i)
						newpages[i] = i + 1;
					doc.RemapPages(newpages);	// remove final page
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// The import reads from page 1 afterwards, even if trimming failed partway.
				if (doc.PageCount > 0)
					doc.PageNumber = 1;
			}
		}

		/// <summary>
		/// Get the HTTP status code that was returned for the given webpage
		/// </summary>
		/// <param name="ID">The ID of the webpage</param>
		/// <returns>The HTTP code as per the HTTP spec</returns>
		public int GetHttpStatusCode(int ID)
		{
			WebPageImport page = GetPage(ID);
			if (page == null) return 0;
			return page.Response.HTTPStatusCode;
		}

		/// <summary>
		/// Get the script return value for a webpage
		/// </summary>
		/// <param name="ID">The ID of the webpage</param>
		/// <returns>Any string that the running scripts returned</returns>
		public string GetScriptReturn(int ID)
		{
			WebPageImport page = GetPage(ID);
			if (page == null) return null;
			return page.Response.ScriptReturnValue;
		}

		/// <summary>
		/// Find the id of the tagged region
		/// </summary>
		/// <param name="ID">The webpage ID</param>
		/// <returns>The IDs of the tagged regions</returns>
		public string[] GetTagIDs(int ID)
		{
			WebPageImport page = GetPage(ID);
			if (page != null)
			{
				List<string> tagIDs = new List<string>();
				List<TaggedRect> rects = null;
				// Tags are stored under the drawn page ID, so the same ID selects both the import
				// and this page's tags.
				page.TaggedRects.TryGetValue(ID, out rects);
				if (rects != null)
				{
					foreach (TaggedRect rect in rects)
						tagIDs.Add(rect.ID);
				}
				return tagIDs.ToArray();
			}
			return null;
		}
		/// <summary>
		/// Get the location of a tag element in a given page
		/// </summary>
		/// <param name="ID">The page</param>
		/// <returns>The element rect string</returns>
		public string[] GetTagRects(int ID)
		{
			WebPageImport page = GetPage(ID);
			if (page != null)
			{
				List<string> tagLocations = new List<string>();
				List<TaggedRect> rects = null;
				page.TaggedRects.TryGetValue(ID, out rects);
				if (rects != null)
				{
					foreach (TaggedRect rect in rects)
						tagLocations.Add(rect.Rect.String);
				}
				return tagLocations.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Get the untransformed location of a tag element in a given page
		/// </summary>
		/// <param name="ID">The page</param>
		/// <returns>The element rect string</returns>
		public string[] GetTagUntransformedRects(int ID)
		{
			WebPageImport page = GetPage(ID);
			if (page != null)
			{
				List<string> untransformedRects = new List<string>();
				List<TaggedRect> rects = null;
				page.TaggedRects.TryGetValue(ID, out rects);
				if (rects != null)
				{
					foreach (TaggedRect rect in rects)
						untransformedRects.Add(rect.UntransformedRect.String);
				}
				return untransformedRects.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Returns an array of all of the ImageAltTag objects associated with the
		/// webpages of this particular doc
		/// </summary>
		/// <returns>The alt tags</returns>
		public List<ImageAltTag> GetAltTags()
		{
			List<ImageAltTag> altTags = new List<ImageAltTag>();
			foreach (WebPageImport pages in WebPages)
			{
				foreach (List<ImageAltTag> altTagsOnPage in pages.ImgAltTags.Values)
				{
					foreach (ImageAltTag tag in altTagsOnPage)
						altTags.Add(tag);
				}
			}
			return altTags;
		}	// public List<ImageAltTag> GetAltTags()
		#region helper

		/// <summary>
		/// Collect Alt tags
		/// </summary>
		internal class ImageAltTag
		{
#pragma warning disable IDE1006 // Naming Styles
			public string AltTag;
			public XRect Rect;					// transformed rect
			public XRect UntransformedRect;		// raw rect - untransformed
			public XTransform Transform;				// the transform in use
			public int PageID;
#pragma warning restore IDE1006 // Naming Styles
		}

		internal class TaggedRect
		{
#pragma warning disable IDE1006 // Naming Styles
			public string ID;
			public XRect Rect;					// transformed rect
			public XRect UntransformedRect;		// raw rect - untransformed
			public XTransform Transform;				// the transform in use
			public int PageID;
#pragma warning restore IDE1006 // Naming Styles
		}
        enum FontResult { Unknown=0, IsSymbolic=1, IsAscii=2 }
        #endregion
    }	// class WebPageImports
}	// namespace WebAlvetor.ABCpdf12
