/*
 * Renders HTML or a URL to a PDF through a pooled Chrome worker and reads that PDF into a
 * per-render Doc. It fixes the Doc's font flags and drops trailing blank pages, then draws its
 * first page onto the base Doc. Each DrawPage id is mapped to the ABCChromePage that produced it,
 * so later pages of the same render are drawn with AddImageToChain through that one page object.
 * While drawing, tagged-rect and image-alt link annotations are stripped and stored per id for the
 * query methods, and the remaining new annotations are recorded. LinkPages, called after drawing,
 * turns recorded links that point at a rendered URL or named destination into direct destinations
 * inside the base Doc.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Internal.Chrome;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using System.Threading;
using System.Linq;
using System.Security.Cryptography;

namespace WebAlvetor.ABCpdf11
    {
    internal sealed partial class ABCChromePages : IDisposable
    {
        /// <summary>
        /// Target of every draw; its HtmlOptions, Rect and current Page decide the render size and
        /// where pages land.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        Doc _base;
        /// <summary>
        /// One entry per AddImageUrl call whose first DrawPage returned a nonzero id, in call
        /// order; LinkPages and GetAltTags walk this list.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        List<ABCChromePage> _pages;
        /// <summary>
        /// Maps every nonzero id returned by DrawPage, first page and chained pages alike, to its
        /// source page, so several keys can share one page object.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        Dictionary<int, ABCChromePage> _idtopage;
        /// <summary>
        /// Maps the object id of each annotation recorded on the base Doc to the page it came from;
        /// LinkPages uses it to look up a named Dest in that page's own names.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        Dictionary<int, ABCChromePage> _innertopage;

        /// <summary>
        /// Private, so code outside the class can only build an instance through the Doc-taking
        /// constructor.
        /// </summary>
        ABCChromePages() { }

        public ABCChromePages(Doc baseDoc)
        {
            _base = baseDoc;
            _pages = new List<ABCChromePage>();
            _idtopage = new Dictionary<int, ABCChromePage>();
            _innertopage = new Dictionary<int, ABCChromePage>();
        }

        #region Dispose

        /// <summary>
        /// The finalizer and Dispose() both reach Dispose(bool), which takes the same path whatever
        /// the flag is.
        /// </summary>
        ~ABCChromePages()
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
            // Pages are reached only through the id map. Clearing it afterward means a second
            // Dispose finds an empty map and does nothing.
            if (_idtopage != null && _idtopage.Count > 0)
            {
                foreach (KeyValuePair<int, ABCChromePage> kp in _idtopage)
                {
                    if (kp.Value != null)
                    {
                        kp.Value.Dispose();
                    }
                }
                _idtopage.Clear();
            }

            // Keeps this instance reachable until the loop over its pages has finished.
            GC.KeepAlive(this);
        }

        #endregion

        #region Add

        /// <summary>
        /// Wraps the HTML as a base64 data URL so it goes through the same render path as a web
        /// address; the UTF-8 bytes carry non-ASCII text. Example: "&lt;p&gt;" becomes
        /// "data:text/html;base64,PHA+".
        /// </summary>
        public int AddHtml(string html)
        {
            string base64 = System.Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(html));

            return AddImageUrl("data:text/html;base64," + base64);
        }
        
        /// <summary>
        /// Renders the URL and draws the first page of the result onto the base Doc's current page,
        /// returning DrawPage's id, or 0 when nothing was drawn. It throws when the last retry
        /// fails, when reading or drawing fails, or when the worker's log file holds non-blank
        /// text.
        /// </summary>
        public int AddImageUrl(string url)
        {
            ABCChromePage page;
            XHtmlOptions xho;
            WebPageResponse wpr = null;

            try
            {
                xho = _base.HtmlOptions;
                if (!url.StartsWith("data:"))
                {
                    url = new UriBuilder(url).Uri.AbsoluteUri;
                }

                // The scale is BrowserWidth over the base rect width, or 1 when BrowserWidth is 0.
                // Example: BrowserWidth 1200 on a 600-wide rect gives 2.0. A zero rect width with
                // a nonzero BrowserWidth gives infinity, which the next check rejects.
                double scaleFactorWidth = (xho.BrowserWidth != 0) ?
                    (double)xho.BrowserWidth / (double)_base.Rect.Width :
                    1;

                if (double.IsInfinity(scaleFactorWidth) || double.IsNaN(scaleFactorWidth))
                {
                    throw new ArgumentOutOfRangeException("scaleFactor");
                }

                // Both pixel sizes use the width's scale factor, so the rect's aspect ratio
                // carries over to the canvas. Example: a 600 by 800 rect at scale 1 gives
                // round(600 * 264.5835) by round(800 * 264.5835).
                int widthPixels = (int)Math.Round(_base.Rect.Width * scaleFactorWidth * 264.5835);
                int heightPixels = (int)Math.Round(_base.Rect.Height * scaleFactorWidth * 264.5835);
                
                // A zero or negative rect or scale stops here, before any worker is taken from the
                // pool.
                if (widthPixels <= 0)
                {
                    throw new ArgumentOutOfRangeException("options.WidthInInches");
                }
                if (heightPixels <= 0)
                {
                    throw new ArgumentOutOfRangeException("options.HeightInInches");
                }

                // The total number of attempts is RetryCount + 1; for example, RetryCount 2 allows
                // three tries.
                int retryCount = xho.RetryCount;
                // The height-to-width ratio is passed to the worker; for example, a 612 by 792
                // rect gives about 1.294.
                double fCanvasSizeRatio = _base.Rect.Height / _base.Rect.Width;
                Page source;
                Page dest;
                int id;

                for (int i = 0; i < retryCount + 1; i++)
                {
                    string logFile = null;

                    try
                    {
                        // The using block hands the worker reference back after each attempt,
                        // whether it succeeded or threw.
                        using (ABCChromeWorkerReference pr = ABCChromePool.Instance.GetWorker(xho.mOptions, xho.mManagedOptions))
                        {
                            wpr = pr.Worker.AddImageURL(url, xho.mOptions, xho.FShield, widthPixels, heightPixels, fCanvasSizeRatio);
                        }
                        // Keeps the options object reachable until the worker call has returned.
                        GC.KeepAlive(xho);
                        break;
                    }
                    catch
                    {
                        // Only the final attempt rethrows. Earlier failures sleep 0 to 99 ms,
                        // because Random.Next is non-negative and % 100 bounds it.
                        if (i == retryCount)
                        {
                            throw;
                        }
                        // sleep for a little random amount of time and and try again
                        System.Threading.Thread.Sleep(new Random().Next() % 100);
                    }
                    finally
                    {
                        // The shield log is reset to empty after every attempt. It is replaced by
                        // the log file's text, and the file deleted, only when a log path is set
                        // and the file exists.
                        xho.FireShield.Log = "";
                        if (logFile != null && File.Exists(logFile))
                        {
                            xho.FireShield.Log = File.ReadAllText(logFile);
                            TempFile.DeleteFile(logFile);
                        }
                    }
                }

                // The uid is built from the number of pages registered so far, giving "0-", "1-"
                // and so on, which LinkPages uses as prefixes for named-destination keys.
                page = new ABCChromePage(_pages.Count);
                page.RequestedURL = url;
                page.Response = wpr;
                // The rendered file may not be readable at once, so Read retries every 20 ms until
                // more than 3000 ms have been spent sleeping.
                page.Read(wpr.PDFPath, 3000, 20);

                // The page Doc's FileKeeper takes over the temp PDF path. PDFPath is then nulled
                // so the catch block below no longer deletes a file the Doc still holds.
                if (page.Doc.mFileKeeper == null)
                {
                    page.Doc.mFileKeeper = new FileKeeper();
                }
                page.Doc.mFileKeeper.Paths.Add(wpr.PDFPath);
                wpr.PDFPath = null;
               
                // Fonts are fixed first, then trailing blank pages are cut, so that Chainable and
                // AddImageToChain stop at the last page that has content.
                ABCChromePreprocessFonts(page.Doc);
                ABCChromeReLinearize(page.Doc);

                // An empty base Doc gets a page so the draw has a destination.
                if (_base.PageCount == 0)
                {
                    _base.Page = _base.AddPage();
                }
                // This DrawPagesOperation is kept on the page and reused by AddImageToChain, which
                // advances the page Doc's PageNumber to move the source forward.
                page.DrawPages = new DrawPagesOperation(page.Doc, _base);
                page.DrawPages.CopyAnnotations = true;
                page.DrawPages.Source.PageNumber = 1;
                source = page.DrawPages.SourcePage;
                dest = page.DrawPages.DestinationPage;
                if (source == null)
                {
                    throw new Exception("DrawPages source page is null.");
                }
                if (dest == null)
                {
                    throw new Exception("DrawPages destination page is null.");
                }
                // The number of annotations on the destination before drawing marks where the new
                // ones start; ABCChromeAddLinks only touches entries from that index on.
                int ac = dest.GetAnnotations().Length;
                id = page.DrawPages.DrawPage();
                // Id 0 means nothing was drawn. In that case the page is not registered and 0 is
                // returned after the log check.
                if (id != 0)
                {
                    ABCChromeAddLinks(page, source, dest, id, ac);
                    _pages.Add(page);
                    _idtopage[id] = page;
                    page.Destinations.Add(dest);
                }
                // look for error file
                string errorReturn = ReadAndClearFile(wpr.CEFLogFilePath);
                // The worker's log file is read and emptied. Non-blank content becomes an
                // exception even though the page has already been drawn and registered.
                if (errorReturn != null)
                {
                    errorReturn = errorReturn.Trim();
                    if (errorReturn.Length > 0)
                    {
                        throw new Exception(errorReturn);
                    }
                }
                return id;
            }
            catch (Exception exception)
            {
                // A temp PDF still owned here is deleted on failure. Once ownership has passed to
                // the FileKeeper the path is null and nothing is deleted.
                if (wpr != null && !string.IsNullOrEmpty(wpr.PDFPath))
                {
                    TempFile.DeleteFile(wpr.PDFPath);
                }                
                throw;
            }
        }

        /// <summary>
        /// Returns the file's text and truncates the file, using a single open with ReadWrite
        /// sharing so another open handle does not block it. Returns null for a null or missing
        /// path or on any IO error.
        /// </summary>
        static string ReadAndClearFile(string path)
        {
            string content = null;
            try
            {
                if (path != null && File.Exists(path))
                {
                    using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        content = reader.ReadToEnd();
                        // Emptying the file after reading stops the next call from seeing the same
                        // text again.
                        stream.SetLength(0);
                    }
                }
            }
            catch
            {
            }
            return content;
        }

        #endregion

        #region API

        public bool Valid(int id)
        {
            return GetPage(id) != null;            
        }

        public ABCChromePage GetPage(int id)
        {
            ABCChromePage retval = null;
            _idtopage.TryGetValue(id, out retval);
            return retval;
        }

        /// <summary>
        /// True when the page Doc has pages after its current one. Example: PageCount 3 and
        /// PageNumber 1 gives true; after two AddImageToChain calls PageNumber is 3 and it gives
        /// false.
        /// </summary>
        public bool Chainable(int id)
        {
            ABCChromePage page = GetPage(id);
            return (page != null && page.Doc.PageNumber < _idtopage[id].Doc.PageCount);
        }

        /// <summary>
        /// Draws the next page of the render behind id onto the base Doc's current page. Any id
        /// from the same render works, because all of them map to one page object. Returns 0 for an
        /// unknown id, when no pages are left, or when nothing was drawn.
        /// </summary>
        public int AddImageToChain(int id)
        {
            int retval = 0;
            ABCChromePage page = GetPage(id);
            if (page != null)
            {
                Page source;
                Page dest;
                if (page.Doc.PageNumber >= page.Doc.PageCount)
                {
                    return 0;
                }
                // SourcePage is read after this increment, so the draw uses the page Doc's new
                // current page.
                page.Doc.PageNumber++;
                source = page.DrawPages.SourcePage;
                dest = page.DrawPages.DestinationPage;
                int ac = dest.GetAnnotations().Length;
                retval = page.DrawPages.DrawPage();
                if (retval != 0)
                {
                    ABCChromeAddLinks(page, source, dest, retval, ac);
                    // The new id maps to the same page, and appending dest keeps Destinations[n -
                    // 1] paired with source page n, which LinkPages relies on.
                    _idtopage[retval] = page;
                    page.Destinations.Add(dest);
                }
            }
            return retval;
        }

        /// <summary>
        /// Works in two passes: first it builds a table of link targets from every registered page,
        /// then it rewrites matching Link annotations into direct destinations. A target's position
        /// is copied only when preserveFootnotes is true.
        /// </summary>
        public void LinkPages(bool preserveFootnotes)
        {
            List<Annotation> annots = new List<Annotation>();            
            Dictionary<string, LinkTarget> uridest = new Dictionary<string, LinkTarget>();

            foreach (ABCChromePage page in _pages)
            {
                foreach (Annotation annot in page.Annotations)
                {
                    annots.Add(annot);
                }
                // The lowercased requested URL maps to the page's first drawn page, with no
                // destination array. A later page with the same URL overwrites the entry, and
                // matching ignores case across the whole URL.
                uridest[page.RequestedURL.ToLowerInvariant()] = new LinkTarget(page.Destinations[0], null);
                
                Catalog catalog = page.Doc.ObjectSoup.Catalog;
                // The catalog's Dests dictionary holds the rendered PDF's named destinations;
                // without it, this page only contributes its URL entry.
                DictAtom destsDict = catalog.Resolve(Atom.GetItem(catalog.Atom, "Dests")) as DictAtom;
                if (destsDict != null && destsDict.Count > 0)
                {
                    // Maps each page object id to its 1-based number by stepping PageNumber
                    // through all pages. Example: ids 5, 9 and 12 give {5:1, 9:2, 12:3}.
                    // PageNumber is left on the last page.
                    Dictionary<int, int> pageIDToNumber = new Dictionary<int, int>();
                    for (int i = 0; i < page.Doc.PageCount; i++)
                    {
                        page.Doc.PageNumber = 1 + i;
                        pageIDToNumber[page.Doc.Page] = 1 + i;
                    }
                    foreach (KeyValuePair<string,Atom> kpa in destsDict)
                    {
                        Atom destAtom = catalog.Resolve(kpa.Value);
                        // The first item of a destination array is a reference to its target page.
                        IndirectObject destIO = catalog.ResolveObj(Atom.GetItem(destAtom, 0));
                        if (destIO != null)
                        {
                            int pageNumber = 0;
                            // Only destinations whose page was actually drawn, meaning the index
                            // is within Destinations, get a key. The key is uid plus name, such as
                            // "0-" + name.
                            if (pageIDToNumber.TryGetValue(destIO.ID, out pageNumber) && pageNumber > 0 && pageNumber - 1 < page.Destinations.Count)
                            {
                                uridest[page.Uid + kpa.Key] = new LinkTarget(page.Destinations[pageNumber - 1], destAtom);
                            }
                        }
                    }
                }
            }

            // Second pass: only Link annotations are rewritten; every other subtype is skipped.
            foreach (Annotation annot in annots)
            {
                if (Atom.GetName(annot.Resolve(Atom.GetItem(annot.Atom, "Subtype"))) != "Link")
                {
                    continue;
                }

                Atom adictatom = annot.Resolve(Atom.GetItem(annot.Atom, "A"));
                LinkTarget efd = null;
                // Links with an A action are matched by their lowercased URI against requested
                // URLs. An action with no URI is skipped.
                if (adictatom != null)
                {
                    string uri = Atom.GetText(annot.Resolve(Atom.GetItem(adictatom, "URI")) as StringAtom);
                    if (string.IsNullOrEmpty(uri))
                    {
                        continue;
                    }
                    uridest.TryGetValue(uri.ToLowerInvariant(), out efd);
                }
                else
                {
                    // A Dest given as a name is looked up among the names of the page the
                    // annotation came from, found through _innertopage. Dest arrays are left
                    // unchanged.
                    NameAtom destAtom = annot.Resolve(Atom.GetItem(annot.Atom, "Dest")) as NameAtom;
                    if (destAtom != null)
                    {
                        ABCChromePage acp = null;
                        _innertopage.TryGetValue(annot.ID, out acp);
                        if (acp != null)
                        {
                            string k = acp.Uid + destAtom.Text;
                            uridest.TryGetValue(k, out efd);
                        }
                    }
                }

                // The rewrite builds [page /XYZ left top zoom]. Under PDF rules, null entries
                // leave the viewer's current position and zoom unchanged.
                if (efd != null)
                {
                    ArrayAtom link = new ArrayAtom();
                    link.Add(new RefAtom(efd.GetDestPage()));
                    link.Add(new NameAtom("XYZ"));
                    // Position and zoom are copied only when asked, and only when the target's
                    // array uses XYZ and has at least five items; otherwise all three are null.
                    if (preserveFootnotes && Atom.GetName(annot.Resolve(Atom.GetItem(efd.GetDestArray(), 1))) == "XYZ" && efd.GetDestArray().Count >= 5)
                    {
                        link.Add(efd.GetDestArray()[2].Clone());
                        link.Add(efd.GetDestArray()[3].Clone());
                        link.Add(efd.GetDestArray()[4].Clone());
                    }
                    else
                    {
                        link.Add(new NullAtom());
                        link.Add(new NullAtom());
                        link.Add(new NullAtom());
                    }
                    // Removing A makes the annotation follow the new Dest and no longer the URI
                    // action.
                    Atom.RemoveItem(annot.Atom, "A");
                    Atom.SetItem(annot.Atom, "Dest", link);
                }                
            }
        }

        sealed partial class LinkTarget
        {
            /// <summary>
            /// Holds the target page and an optional destination array; the array is null when the
            /// given Atom is not an ArrayAtom, as for URL entries built with null.
            /// </summary>
            Page _page;
            ArrayAtom _dest;

            public LinkTarget(Page page, Atom dest)
            {
                SetDestPage(page);
                SetDestArray(dest as ArrayAtom);
            }
        }

        /// <summary>
        /// After one draw, it collects tagged annotations as TaggedRect or ImageAltTag records,
        /// removes them from the destination page, and records the remaining new annotations for
        /// LinkPages. Any exception is swallowed, so a failure can leave partial results.
        /// </summary>
        void ABCChromeAddLinks(ABCChromePage abcChromePage, Page source, Page dest, int retVal, int annotCount)
        {
            try
            {
                List<XRect> unxformedrects = new List<XRect>();
                // Maps the source media box onto the destination rect. Each tagged source
                // annotation's corners go through it to give an untransformed rect, stored in
                // source order.
                XTransform originalTransform = new XTransform(new XRect(abcChromePage.DrawPages.Source.MediaBox.String), abcChromePage.DrawPages.Destination.Rect);
                foreach (Annotation sourceAnnot in source.GetAnnotations())
                {
                    if (TaggedRectAnnotText(sourceAnnot) != null)
                    {
                        unxformedrects.Add(XRect.FromPoints(originalTransform.TransformPoints(sourceAnnot.Rect.GetCorners())));
                    }
                }

                XTransform destTransform = abcChromePage.DrawPages.Destination.Transform.Clone();
                List<ImageAltTag> altTags = new List<ImageAltTag>();
                // The lists are registered under the id before being filled, so a drawn id always
                // has entries, even if they are empty.
                abcChromePage.ImgAltTags[retVal] = altTags;
                List<TaggedRect> taggedRects = new List<TaggedRect>();
                abcChromePage.TaggedRects[retVal] = taggedRects;

                _base.GetInfo(_base.Page, "Page");
                ArrayAtom annots = dest.Resolve(Atom.GetItem(dest.Atom, "Annots")) as ArrayAtom;
                if (annots != null)
                {
                    // Walks from the end down to annotCount so that RemoveAt(i) never shifts an
                    // index not yet visited, and only annotations added by this draw are touched.
                    for (int i = annots.Count - 1; i >= annotCount; i--)
                    {
                        Annotation annot = dest.ResolveObj(annots[i]) as Annotation;
                        string atext = TaggedRectAnnotText(annot);
                        if (atext != null)
                        {
                            int rectIndex = 0;
                            // Counts the tagged annotations below i, which are not yet removed
                            // when walking downward, to pair this one with the rect at the same
                            // position among the source's tagged annotations. Example: new tagged
                            // entries at annotCount+1 and annotCount+3 take indexes 0 and 1.
                            for (int j = annotCount; j < i; j++)
                            {
                                if (TaggedRectAnnotText(dest.ResolveObj(annots[j]) as Annotation) != null)
                                {
                                    rectIndex++;
                                }
                            }
                            // The text after "taggedimageurl=" is URL-decoded into the alt text,
                            // and the annotation is removed from the page.
                            if (atext.StartsWith("taggedimageurl="))
                            {
                                ImageAltTag imgAltTag = new ImageAltTag();
                                imgAltTag.AltTag = HttpUtils.UrlDecode(atext.Substring("taggedimageurl=".Length));
                                imgAltTag.Rect = annot.Rect;
                                imgAltTag.UntransformedRect = unxformedrects[rectIndex];
                                imgAltTag.Transform = destTransform;
                                imgAltTag.PageID = dest.ID;
                                altTags.Add(imgAltTag);
                                annots.RemoveAt(i);
                            }
                            else if (atext.StartsWith("taggedrect="))
                            {
                                // The text after "taggedrect=" is kept as the tag ID, and the
                                // annotation is removed from the page.
                                TaggedRect tagRect = new TaggedRect();
                                tagRect.ID = atext.Substring("taggedrect=".Length);
                                tagRect.Rect = annot.Rect;
                                tagRect.UntransformedRect = unxformedrects[rectIndex];
                                tagRect.Transform = destTransform;
                                tagRect.PageID = dest.ID;
                                taggedRects.Add(tagRect);
                                annots.RemoveAt(i);
                            }
                            else if (!_base.HtmlOptions.AddLinks)
                            {
                                // Other URI links are removed as well when AddLinks is off.
                                annots.RemoveAt(i);
                            }
                        }
                    }
                }
                // With AddLinks on, every annotation left from annotCount on, of any subtype, is
                // recorded for LinkPages and mapped back to this page.
                if (_base.HtmlOptions.AddLinks)
                {
                    Annotation[] asx = dest.GetAnnotations();
                    for (int i = annotCount; i < asx.Length; i++)
                    {
                        Annotation newAnnot = asx[i];
                        abcChromePage.Annotations.Add(newAnnot);
                        _innertopage[newAnnot.ID] = abcChromePage;
                    }
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Returns the URI of a Link annotation that has an A entry with a non-empty URI, and null
        /// otherwise. Any URI link qualifies, so callers check the prefixes themselves.
        /// </summary>
        static string TaggedRectAnnotText(Annotation annotation)
        {
            if (annotation == null)
            {
                return null;
            }
            if (Atom.GetName(annotation.Resolve(Atom.GetItem(annotation.Atom, "Subtype"))) != "Link")
            {
                return null;
            }
            Atom aaa = annotation.Resolve(Atom.GetItem(annotation.Atom, "A"));
            if (aaa == null)
            {
                return null;
            }
            string uriStr = Atom.GetText(annotation.Resolve(Atom.GetItem(aaa, "URI")));
            if (string.IsNullOrEmpty(uriStr))
            {
                return null;
            }
            return uriStr;
        }

        /// <summary>
        /// Collects objects from the font-descriptor resources of every page, gives zero-length
        /// FontFile streams fixed text, and sets Symbolic or Nonsymbolic flags on fonts by checking
        /// installed fonts of the same name. Any exception is swallowed.
        /// </summary>
        void ABCChromePreprocessFonts(Doc dd)
        {
            try
            {                
                List<IndirectObject> fontDescSources = new List<IndirectObject>();
                List<FontObject> compsf = new List<FontObject>();
                // This set of collected object ids is passed to every resource lookup and grows as
                // objects are found.
                HashSet<int> idHash = new HashSet<int>();
                foreach (Page page in dd.ObjectSoup.Catalog.Pages.GetPageArrayAll())
                {
                    foreach (Atom resatom in page.GetResourcesByType("FontDescriptor", true, true, true, true, idHash))
                    {
                        IndirectObject io = page.ResolveObj(resatom);
                        if (io != null)
                        {
                            idHash.Add(io.ID);
                            if (Atom.GetName(io.Resolve(Atom.GetItem(io.Atom, "Type"))) == "FontFile")
                            {
                                fontDescSources.Add(io);
                            }
                            if (io is FontObject)
                            {
                                compsf.Add(io as FontObject);
                            }
                        }
                    }
                }

                foreach (IndirectObject fontDescSource in fontDescSources)
                {
                    DictAtom fontIO = fontDescSource.Resolve(Atom.GetItem(fontDescSource.Atom, "FontFile")) as DictAtom;
                    if (fontIO != null)
                    {
                        foreach (KeyValuePair<string, Atom> skv in fontIO)
                        {
                            StreamObject stro = fontDescSource.ResolveObj(skv.Value) as StreamObject;
                            // Zero-length streams found among the FontFile entries receive a fixed
                            // non-empty text.
                            if (stro != null && stro.Length <= 0)
                            {
                                stro.SetText("Boszormenyi Foreign-");
                            }
                        }
                    }
                }

                // The cache is static and shared by all instances, hence the lock. It is seeded
                // once, on first use, with fixed entries.
                lock (_serifOrNoDict404s)
                {
                    if (_serifOrNoDict404s.Count == 0)
                    {
                        _serifOrNoDict404s.Add("Arial", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("ArialMT", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("Calibri", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("Candara", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("ComicSansMS", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("Courier", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("CourierNew", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("CourierNewPSMT", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("FreeSans", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("Helvetica", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("Times", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("TimesNewRomanPSMT", IsSerifOrNoQuery.No);
                        _serifOrNoDict404s.Add("WebdingsInCorelCdrFontConvFilter", IsSerifOrNoQuery.Yes);
                        _serifOrNoDict404s.Add("Wingdings3Cdr", IsSerifOrNoQuery.Yes);
                    }
                    foreach (FontObject fontObject in compsf)
                    {
                        FontObject descFont = fontObject;
                        // For a composite font, the flags are read and set on its descendant font;
                        // RegenerateNames runs only on the composite parent.
                        if (descFont.IsComposite)
                        {
                            descFont = dd.ObjectSoup[descFont.Descendent] as FontObject;
                        }
                        if (descFont != null && descFont.FontDescriptor != 0)
                        {
                            if (fontObject.IsComposite)
                            {
                                fontObject.RegenerateNames();
                            }
                            string baseFont = descFont.BaseFont;
                            if (baseFont != null)
                            {
                                IsSerifOrNoQuery r = IsSerifOrNoQuery.ERR;
                                // On a cache miss, installed fonts with that name are checked. All
                                // symbolic gives Yes, none symbolic gives No, and a mix or no
                                // match gives ERR. Example: two matches, both symbolic, gives Yes.
                                // The result is cached, ERR included, so each name is queried
                                // once.
                                if (!_serifOrNoDict404s.TryGetValue(baseFont, out r))
                                {
                                    XFont[] xFonts = XFont.FindByName(baseFont);
                                    int symbolicCount = 0;
                                    foreach (XFont xFont in xFonts)
                                    {
                                        if (xFont.Symbolic)
                                        {
                                            symbolicCount++;
                                        }
                                    }
                                    if (xFonts.Length != 0 && symbolicCount == xFonts.Length)
                                    {
                                        r = IsSerifOrNoQuery.Yes;
                                    }
                                    else if (xFonts.Length != 0 && symbolicCount == 0)
                                    {
                                        r = IsSerifOrNoQuery.No;
                                    }
                                    _serifOrNoDict404s.Add(baseFont, r);
                                }
                                // Yes sets Symbolic and clears Nonsymbolic, No does the reverse,
                                // and ERR leaves the flags as they were.
                                if (r == IsSerifOrNoQuery.No)
                                {
                                    descFont.Flags &= ~FontObject.FontFlags.Symbolic;
                                    descFont.Flags |= FontObject.FontFlags.Nonsymbolic;
                                }
                                else if (r == IsSerifOrNoQuery.Yes)
                                {
                                    descFont.Flags &= ~FontObject.FontFlags.Nonsymbolic;
                                    descFont.Flags |= FontObject.FontFlags.Symbolic;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
 
            }
        }

        /// <summary>
        /// The result of the font check: ERR means no decision, Yes sets Symbolic and No sets
        /// Nonsymbolic.
        /// </summary>
        enum IsSerifOrNoQuery
        {
            ERR = 0,
            Yes = 1,
            No = 2,
        }

        /// <summary>
        /// Keyed by BaseFont with the default case-sensitive comparer, and read or written only
        /// while holding a lock on itself.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        static readonly Dictionary<string, IsSerifOrNoQuery> _serifOrNoDict404s = new Dictionary<string, IsSerifOrNoQuery>();

        /// <summary>
        /// Removes the last page while it looks empty: content of 1000 bytes or less, none of the
        /// listed text, image or paint operators, and no extracted text. It stops at the first page
        /// that fails a test or when one page is left. Example: 4 pages whose last two are blank
        /// ends with 2.
        /// </summary>
        void ABCChromeReLinearize(Doc dd)
        {
            try
            {
                while (dd.PageCount > 1)
                {
                    dd.PageNumber = dd.PageCount;
                    byte[] extraPageContentData = ((Page)dd.ObjectSoup[dd.Page]).GetContentData();
                    if (extraPageContentData.Length > 1000)
                    {
                        break;
                    }
                    if (OpAtom.Find(ArrayAtom.FromContentStream(extraPageContentData), new string[] { "TJ", "Tj", "Do", "BI", "BDC", "G", "RG", "K", "CS", "sh" }).Count > 0)
                    {
                        break;
                    }
                    TextOperation opTxt = new TextOperation(dd);
                    opTxt.PageContents.AddPages(dd.PageNumber);
                    if (!string.IsNullOrWhiteSpace(opTxt.GetText()))
                    {
                        break;
                    }
                    // Keeps pages 1 to n-1; for example, PageCount 4 gives [1, 2, 3].
                    int[] keepPages = new int[dd.PageCount - 1];
                    for (int i = 0; i < keepPages.Length; i++)
                    {
                        keepPages[i] = i + 1;
                    }
                    dd.RemapPages(keepPages);
                }
            }
            catch
            {

            }
            finally
            {
                // PageNumber is reset to 1 even after an exception, which is swallowed, so drawing
                // always starts from the first page.
                if (dd.PageCount > 0)
                {
                    dd.PageNumber = 1;
                }
            }
            return;
        }

        #endregion

        /// <summary>
        /// Holds one render: its Doc, the worker response, the reused draw operation, the
        /// annotations and destination pages it produced, and the tags collected per drawn id.
        /// </summary>
        internal sealed class ABCChromePage : IDisposable
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            string _uid;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            Doc _doc;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            string _requestedURL;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            WebPageResponse _response;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            List<Annotation> _annots;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            List<Page> _dest;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            DrawPagesOperation _dp;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            Dictionary<int, List<ImageAltTag>> _imgAltTags;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            Dictionary<int, List<TaggedRect>> _taggedRects;

            ABCChromePage(){}
            public ABCChromePage(int uid)
            {
                // The trailing hyphen separates uid and name in LinkPages keys, so "1-" + "2x"
                // cannot clash with "12-" + "x".
                Uid = uid.ToString() + "-";
                Doc = new Doc();
                RequestedURL = null;
                // Starts as a blank response; AddImageUrl replaces it with the worker's.
                Response = new WebPageResponse();
                Annotations = new List<Annotation>();
                Destinations = new List<Page>();
                ImgAltTags = new Dictionary<int, List<ImageAltTag>>();
                TaggedRects = new Dictionary<int, List<TaggedRect>>();
                DrawPages = null;
            }

            public string Uid { get { return _uid; } set { _uid = value; } }
            public Doc Doc { get { return _doc; } set { _doc = value; } }
            public string RequestedURL { get { return _requestedURL; } set { _requestedURL = value; } }
            public WebPageResponse Response { get { return _response; } set { _response = value; } }
            public List<Annotation> Annotations { get { return _annots; } set { _annots = value; } }
            public List<Page> Destinations { get { return _dest; } set { _dest = value; } }
            public DrawPagesOperation DrawPages { get { return _dp; } set { _dp = value; } }
            public Dictionary<int, List<ImageAltTag>> ImgAltTags { get { return _imgAltTags; } set { _imgAltTags = value; } }
            public Dictionary<int, List<TaggedRect>> TaggedRects { get { return _taggedRects; } set { _taggedRects = value; } }

            #region Dispose

            ~ABCChromePage()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Disposes the Doc, then the draw operation, and nulls both so that a repeated call
            /// skips them.
            /// </summary>
            void Dispose(bool disposing)
            {
                if (this.Doc != null)
                {
                    Doc.Dispose();
                }
                Doc = null;
                if (DrawPages != null)
                {
                    DrawPages.Dispose();
                }
                DrawPages = null;
                GC.KeepAlive(this);
            }

            #endregion

            /// <summary>
            /// Sleeps retrySleepMs after each failure and rethrows once total sleep exceeds
            /// maxWaitMs. With 3000 and 20, that is the attempt after 151 sleeps, at 3020 ms.
            /// </summary>
            public void Read(string path, int maxWaitMs, int retrySleepMs = 20)
            {
                int sleptMs = 0;
                while (true)
                {
                    try
                    {
                        Doc.Read(path);
                        break;
                    }
                    catch
                    {
                        if (sleptMs > maxWaitMs)
                        {
                            throw;
                        }
                    }
                    System.Threading.Thread.Sleep(retrySleepMs);
                    sleptMs += retrySleepMs;
                }
            }
        }

        #region Add

        /// <summary>
        /// Alt text from a taggedimageurl link: Rect is on the base page, UntransformedRect comes
        /// from the source annotation, Transform is a copy of the destination transform, and PageID
        /// is the base page's object id.
        /// </summary>
        internal class ImageAltTag
        {
            public string AltTag;
            public XRect Rect;
            public XRect UntransformedRect;
            public XTransform Transform;
            public int PageID;
        }

        /// <summary>
        /// The same layout as ImageAltTag, with the text after "taggedrect=" as ID.
        /// </summary>
        internal class TaggedRect
        {
            public string ID;
            public XRect Rect;
            public XRect UntransformedRect;
            public XTransform Transform;
            public int PageID;
        }
        
        #endregion

        #region API

        /// <summary>
        /// Every id of one render shares its response, so chained ids return the same status; an
        /// unknown id gives 0.
        /// </summary>
        public int GetHttpStatusCode(int ids)
        {
            ABCChromePage page = GetPage(ids);
            return (page != null ? page.Response.HTTPStatusCode : 0);
        }

        public string GetScriptReturn(int ids)
        {
            ABCChromePage page = GetPage(ids);
            return (page != null ? page.Response.ScriptReturnValue : null);
        }

        /// <summary>
        /// Returns only the tags collected by the draw that produced this id, an empty array when
        /// there are none, and null for an unknown id.
        /// </summary>
        public string[] GetTagIDs(int ids)
        {
            ABCChromePage page = GetPage(ids);
            if (page != null)
            {
                List<string> ss = new List<string>();
                List<TaggedRect> trs = null;
                page.TaggedRects.TryGetValue(ids, out trs);
                if (trs != null)
                {
                    foreach (TaggedRect tr in trs)
                    {
                        ss.Add(tr.ID);
                    }
                }
                return ss.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Rect strings come in the same order as GetTagIDs for the same id, so the indexes line
        /// up.
        /// </summary>
        public string[] GetTagRects(int ids)
        {
            ABCChromePage page = GetPage(ids);
            if (page != null)
            {
                List<string> ss = new List<string>();
                List<TaggedRect> trs = null;
                page.TaggedRects.TryGetValue(ids, out trs);
                if (trs != null)
                {
                    foreach (TaggedRect tr in trs)
                    {
                        ss.Add(tr.Rect.String);
                    }
                }
                return ss.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Untransformed rect strings follow the same order as GetTagIDs and GetTagRects.
        /// </summary>
        public string[] GetTagUntransformedRects(int ids)
        {
            ABCChromePage page = GetPage(ids);
            if (page != null)
            {
                List<string> ss = new List<string>();
                List<TaggedRect> trs = null;
                page.TaggedRects.TryGetValue(ids, out trs);
                if (trs != null)
                {
                    foreach (TaggedRect tr in trs)
                    {
                        ss.Add(tr.UntransformedRect.String);
                    }
                }
                return ss.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Joins the alt tags of every registered page, page by page in _pages order.
        /// </summary>
        public List<ImageAltTag> GetAltTags()
        {
            List<ImageAltTag> iats = new List<ImageAltTag>();
            foreach (ABCChromePage page in _pages)
            {
                foreach (List<ImageAltTag> lia in page.ImgAltTags.Values)
                {
                    foreach (ImageAltTag iat in lia)
                    {
                        iats.Add(iat);
                    }
                }
            }
            return iats;
        }

        #endregion
    }
}
