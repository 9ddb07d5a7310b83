/*
 * Builds a document's logical structure tree (structure elements plus parent-tree entries) from
 * two sources: its queued tagging requests and its existing marked content. AutoTag is the entry
 * point. It first drains the document's queued tag data and focus list through TagFocii. Then,
 * when the document-level info flag calls for it or Detag is RemoveTags, it scans page content
 * through ScanAndDetag and BuildTagDoc into per-page TagItem trees, wraps unmarked ranges with
 * TagUnmarkedRanges and turns each tree into structure with AddPageTags. Structure must be set
 * before CreateDocumentElement runs, and TagFocii may raise Detag from AutoRemoveTags to
 * RemoveTags, which changes how the later scan strips resources.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Docling;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Operations.Accessibility;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal partial class AutoTagOperation
    {
        private Doc doc;
        private DetagOption detag;
        private bool makePdfUAConformant;
        private WebAlvetor.ABCpdf14.Operations.Accessibility.Structure structure;
        /// <summary>
        /// Scratch buffers shared by the TextSelector built in TagFocii and by TagUnmarkedRanges,
        /// which reuses AtomArr4 for every range it wraps.
        /// </summary>
        private readonly TempObjects tempObjects = new TempObjects();
        /// <summary>
        /// Default title; the constructor replaces it with the metadata title when that is
        /// non-empty, and CreateDocumentElement and MakeConformant both read it.
        /// </summary>
        private string title = am.bkj(1513052734);
        /// <summary>
        /// Default language; replaced by the catalog's language entry when that is non-empty, and
        /// written back to the catalog by CreateDocumentElement whenever it is not null.
        /// </summary>
        private string language = am.bkj(1513052672);

        /// <summary>
        /// Seeds Title and Language from the document, so a later AutoTag writes back the values
        /// already present rather than the defaults unless the caller sets new ones in between.
        /// </summary>
        public AutoTagOperation(Doc doc)
        {
            this.SetDoc(doc);
            Objects.Metadata obj = this.Doc.ObjectSoup.Catalog.Metadata;
            if (obj != null && !string.IsNullOrEmpty(obj.InfoTitle))
            {
                this.Title = obj.InfoTitle;
            }
            CatalogElement cat = new CatalogElement((Objects.IndirectObject)(this.Doc.ObjectSoup.Catalog));
            if (!string.IsNullOrEmpty(cat.EntryLang))
            {
                this.Language = cat.EntryLang;
            }
        }

        public Doc Doc
        {
            get
            {
                return this.doc;
            }
        }

        private void SetDoc(Doc value)
        {
            this.doc = value;
        }

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }

        public string Language
        {
            get
            {
                return this.language;
            }
            set
            {
                this.language = value;
            }
        }

        public DetagOption Detag
        {
            get
            {
                return this.detag;
            }
            set
            {
                this.detag = value;
            }
        }

        public bool MakePdfUAConformant
        {
            get
            {
                return this.makePdfUAConformant;
            }
            set
            {
                this.makePdfUAConformant = value;
            }
        }

        /// <summary>
        /// Null until AutoTag creates it; CreateDocumentElement calls into it and the end-of-page
        /// RealizeElement calls in TagFocii receive it, so it has to be set before either runs.
        /// </summary>
        public Operations.Accessibility.Structure Structure
        {
            get
            {
                return this.structure;
            }
        }

        private void SetStructure(Operations.Accessibility.Structure value)
        {
            this.structure = value;
        }

        private List<string> warnings = new List<string>();

        /// <summary>
        /// TagFocii hands this same list to its TextSelector, so selection warnings and the mcid
        /// warnings raised while remapping collect here; assigning a new list affects only later
        /// runs.
        /// </summary>
        public List<string> Warnings
        {
            get
            {
                return this.warnings;
            }
            set
            {
                this.warnings = value;
            }
        }

        /// <summary>
        /// Runs the focus pass when anything is queued, then the raw content pass when the info
        /// flag is nonzero or Detag is RemoveTags. When neither pass produced anything it returns
        /// early, possibly removing one catalog entry; otherwise it optionally makes the document
        /// conformant, builds page structure and resets the flag. A null Doc throws
        /// ArgumentNullException.
        /// </summary>
        public void AutoTag()
        {
            if (this.Doc == null)
            {
                throw new ArgumentNullException();
            }

            StructureElementElement docEle = null;
            bool hasChanged = false;
            HashSet<int> detaggedOwners = null;
            // The right side of the || is reached only when TagData is null or empty, so _focii
            // can still be null when TagData has items, which is why the next line guards against
            // it.
            if ((this.Doc.Tag.TagData != null && this.Doc.Tag.TagData.HasItems) || this.Doc.Tag._focii.Count > 0)
            {
                this.SetStructure(new WebAlvetor.ABCpdf14.Operations.Accessibility.Structure(this.Doc));
                docEle = this.CreateDocumentElement();
                PdfTagData tagData = this.Doc.Tag.TagData;
                // Copies each Focus's V value and then swaps in an empty list and clears TagData,
                // so queued requests are consumed once; a second AutoTag call finds nothing
                // queued.
                List<WebAlvetor.ABCpdf14.XTagging.FocusV> focii = this.Doc.Tag._focii == null || this.Doc.Tag._focii.Count <= 0 ? null : new List<WebAlvetor.ABCpdf14.XTagging.FocusV>(this.Doc.Tag._focii.Count);
                if (focii != null)
                {
                    foreach (WebAlvetor.ABCpdf14.XTagging.Focus focus in this.Doc.Tag._focii)
                    {
                        focii.Add(focus.V);
                    }
                    this.Doc.Tag._focii = new List<WebAlvetor.ABCpdf14.XTagging.Focus>();
                }
                this.Doc.Tag.TagData = null;
                // A null set leaves existing tags alone; a set is created only when tags may be
                // removed, and it collects the owners detagged along the way.
                if (this.Detag != DetagOption.KeepTags)
                {
                    detaggedOwners = new HashSet<int>();
                }
                hasChanged = this.TagFocii(docEle, detaggedOwners, tagData, focii);
            }

            TagDoc rawTagDoc = null;
            // True when the document-level info integer under this key is zero. The end of this
            // method writes zero back, so after a completed run later calls skip the raw content
            // scan unless Detag is RemoveTags.
            bool weAreNotUntagged = this.Doc.GetInfoInt(0, am.bkj(1513040528)) == 0;
            if (!weAreNotUntagged || this.Detag == DetagOption.RemoveTags)
            {
                if (detaggedOwners == null && this.Detag != DetagOption.KeepTags)
                {
                    detaggedOwners = new HashSet<int>();
                }
                rawTagDoc = this.BuildTagDoc(detaggedOwners);
            }

            // A scan that found no page with marked content leaves nothing to wrap, so it counts
            // the same as the flag being set.
            weAreNotUntagged |= rawTagDoc == null || rawTagDoc.Pages.Count == 0;
            if (weAreNotUntagged)
            {
                // With nothing produced by the focus pass and tag removal allowed, one catalog
                // entry is removed, the one RemoveStructTreeRootChildren also resolves; the early
                // return below then skips the info reset at the end.
                if (!hasChanged && this.Detag != DetagOption.KeepTags)
                {
                    Atom.RemoveItem(this.Doc.ObjectSoup.Catalog.Atom, am.bkj(1512990780));
                }
                if (!hasChanged)
                {
                    return;
                }
            }

            // Runs before the page pass, so the conformance step sees the structure made by
            // TagFocii but none of the elements built from raw content below.
            if (this.MakePdfUAConformant)
            {
                AutoTagOperation.MakeConformant(this.Doc, this.Title);
            }

            if (!weAreNotUntagged)
            {
                // Wraps unmarked ranges on every page first, which rewrites each page's content
                // array and raises its LastMCID, before any structure is built from the trees.
                foreach (Page pg in rawTagDoc.AllPages)
                {
                    TagPage tagPage;
                    rawTagDoc.Pages.TryGetValue(pg, out tagPage);
                    if (tagPage != null)
                    {
                        this.TagUnmarkedRanges(rawTagDoc, tagPage);
                    }
                }

                // The focus pass may not have run, so the structure and the document element are
                // created here on demand.
                if (docEle == null)
                {
                    this.SetStructure(new WebAlvetor.ABCpdf14.Operations.Accessibility.Structure(this.Doc));
                    docEle = this.CreateDocumentElement();
                }
                foreach (Page pg in rawTagDoc.AllPages)
                {
                    // Sets the same entry on every page, including pages whose content had no
                    // marked items and so have no TagPage.
                    Atom.SetItem(pg.Atom, am.bkj(1512988226), new NameAtom(am.bkj(1512988249)));
                    TagPage tagPage;
                    rawTagDoc.Pages.TryGetValue(pg, out tagPage);
                    if (tagPage != null)
                    {
                        StructureElementElement eleTo;
                        int kidIndexTo;
                        // The insertion point is looked up afresh for each page, after the
                        // previous page's elements were added.
                        AddImageDocUtilities.FindInsertionPoint(this.Doc, this.Structure, out eleTo, out kidIndexTo);
                        this.AddPageTags(rawTagDoc, pg, tagPage, eleTo, kidIndexTo);
                    }
                }
            }
            this.Doc.SetInfo(0, am.bkj(1513040528), 0);
        }

        /// <summary>
        /// Snapshot of a focus whose realization is deferred until a later focus on the same page:
        /// the element type (null when the focus adds no element), the objects it tagged, and per
        /// object the mcids and remapped mcids. These are captured at deferral time because the
        /// realization loop reads them from the selector only for the current focus.
        /// </summary>
        internal struct TaggedFocus
        {
            public string EleType;
            public int EmptyMcid;
            public List<IndirectObject> Objects;
            public List<int>[] Mcids;
            public Dictionary<int, List<int>>[] RemappedMcids;
            public TaggedFocus(string eleType, List<IndirectObject> ios)
            {
                this.EleType = eleType; this.EmptyMcid = -1; this.Objects = ios; this.Mcids = null; this.RemappedMcids = null;
            }
        }

        /// <summary>
        /// Realizes focus requests into structure. It first purges unused images and fonts, then
        /// rejects form XObjects that are shared between pages and carry a particular entry, then
        /// walks the tag-data focii followed by the focus list, tagging content with a
        /// TextSelector. Focii on one page are deferred in tags until the page's last focus or a
        /// retag, then realized together, with their mcids inserted as kids and the parent tree
        /// filled. Returns true when any parent-tree array was fetched for new or remapped mcids.
        /// Callers must pass tagData, focii or both.
        /// </summary>
        public bool TagFocii(StructureElementElement docEle, ISet<int> detaggedOwners, PdfTagData tagData, List<WebAlvetor.ABCpdf14.XTagging.FocusV> focii)
        {
            TaggedFocus prevTag = default(TaggedFocus);
            ResourcePurger purger = new ResourcePurger();
            purger.PurgeImages = true;
            purger.PurgeFonts = true;
            PageTagData[] pageDatasByNum = new PageTagData[this.Doc.PageCount + 1];
            for (int n = 1; n < pageDatasByNum.Length; n++)
            {
                // Setting PageNumber is how the page object is selected, so the Doc's current page
                // is left at the last page after this loop.
                this.Doc.PageNumber = n;
                Page pg = (Page)this.Doc.ObjectSoup[this.Doc.Page];
                pageDatasByNum[n] = new PageTagData { Page = pg };
                purger.Scan(pg);
            }
            purger.Purge();

            // Counts, for each form XObject id, how many pages list it among their resources;
            // pageToFormXObjects holds page n's ids at index n-1.
            Dictionary<int, int> formXObjectFrequencies = new Dictionary<int, int>();
            List<HashSet<int>> pageToFormXObjects = new List<HashSet<int>>();
            for (int i = 1; i < pageDatasByNum.Length; i++)
            {
                Page pg = pageDatasByNum[i].Page;
                var xObjectNames = pg.GetResourcesByType(am.bkj(1512967730), false, true, false, true, null);
                HashSet<int> formXObjectIds = new HashSet<int>();
                pageToFormXObjects.Add(formXObjectIds);

                foreach (Atom xObjectName in xObjectNames)
                {
                    FormXObject fm = pg.ResolveObj(xObjectName) as FormXObject;
                    if (fm != null)
                    {
                        int id = fm.ID;
                        formXObjectIds.Add(id);
                        // TryGetValue leaves newVal at 0 for an id not yet seen, so the first
                        // sighting stores 1.
                        formXObjectFrequencies.TryGetValue(id, out var newVal);
                        formXObjectFrequencies[id] = newVal + 1;
                    }
                }
            }

            // With two page numbers and three focii, n1 runs -2 and -1, reading PageNums[0] and
            // PageNums[1], then 0, 1 and 2, reading each focus's PageNumber.
            for (int n1 = tagData != null && tagData.PageNums != null ? -tagData.PageNums.Count : 0, max = focii != null ? focii.Count : 0; n1 < max; ++n1)
            {
                // a negative index selects a page number from tagData.PageNums
                int pageNum = n1 < 0 ? tagData.PageNums[tagData.PageNums.Count + n1] : focii[n1].PageNumber;
                // Valid page numbers run from 1 to PageCount; slot 0 of pageDatasByNum is never
                // filled.
                if (pageNum <= 0 || pageNum >= pageDatasByNum.Length)
                {
                    throw new IndexOutOfRangeException(String.Concat(am.bkj(1513052700), pageNum, am.bkj(1513053155)));
                }

                PageTagData pageData = pageDatasByNum[pageNum];
                if ((pageData.Flags & PageTagData.FlagsT.TestedForSelfContained) == 0)
                {
                    // Each page is tested once; PageTagData is a struct, so the updated flags must
                    // be stored back into the array or the test would repeat.
                    pageData.Flags |= PageTagData.FlagsT.TestedForSelfContained;
                    pageDatasByNum[pageNum] = pageData;
                    var wholePage = pageData.Page;
                    bool aSelfContained = false;
                    var frms = pageToFormXObjects[pageNum - 1];
                    foreach (int frmId in frms)
                    {
                        // Forms used by a single page are skipped; a form shared between pages
                        // that carries the entry looked up next stops tagging with an exception.
                        if (formXObjectFrequencies[frmId] == 1)
                            continue;
                        var obj = this.Doc.ObjectSoup[frmId] as FormXObject;
                        if (obj != null && Atom.GetItem(obj.Atom, am.bkj(1513008032)) != null)
                            throw new Exception(am.bkj(1513053131));
                    }

                    if (aSelfContained)
                        wholePage.StampFormXObjects(true);
                }
            }

            // The focus list is inspected only when there is no tag data; one focus with non-empty
            // opaque types is enough to give the TextSelector a tag stack.
            bool hadOpaqueTypes = false;
            if (tagData == null)
            {
                foreach (var focus in focii)
                {
                    hadOpaqueTypes = focus.OpaqueTypes != null && focus.OpaqueTypes.Count > 0;
                    if (hadOpaqueTypes)
                        break;
                }
            }

            int recheck = 0;
            // Item2 starts at zero and is passed by ref into every Tag call; a positive value at
            // the end turns AutoRemoveTags into RemoveTags.
            WTuple<ISet<int>, int> historicTagCounters = new WTuple<ISet<int>, int>(detaggedOwners, recheck);
            bool hasChanged = false;
            List<TaggedFocus> tags = new List<TaggedFocus>();
            // realized focii that precede the pending ones in the focii list
            List<WebAlvetor.ABCpdf14.XTagging.FocusV> focii2 = null;
            HashSet<int> emptiedOwners = null;
            int tagCounter = 0;
            int indentRealized = 0;
            TextSelector.Operator operatorPos = null;
            TextSelector textSelector = new TextSelector(this.tempObjects);
            if (hadOpaqueTypes)
                textSelector.TagStack = new List<string>();
            textSelector.Warnings = Warnings;
            WebAlvetor.ABCpdf14.XTagging.FocusV focus2 = default(WebAlvetor.ABCpdf14.XTagging.FocusV);
            TextSelector.Manager textSelectorMgr = tagData != null ? new TextSelector.Manager(this.tempObjects, docEle, pageDatasByNum, textSelector) : null;
            PdfTagFocii pdfFoci = tagData != null ? new PdfTagFocii(tagData, textSelectorMgr, this.Doc) : null;
            var pdfFocusesEnum = pdfFoci != null ? pdfFoci.GetEnumerator() : default(PdfTagFocii.Enumerator);
            // -2 means the current focus comes from the tag-data enumerator; when there is no
            // enumerator, or it yields nothing, the loop starts at the first entry of focii.
            int n2 = pdfFoci != null && pdfFocusesEnum.MoveNext() ? -2 : 0;
            for (int count = focii != null ? focii.Count : 0; n2 < count; n2++)
            {
                PageHolder holder = new PageHolder();
                // n2 of -2 takes the enumerator's current item, -1 takes the item peeked into
                // focus2 on the previous pass, and 0 or more indexes focii.
                var focus = n2 >= 0
                    ? focii[n2]
                    : n2 < -1
                    ? pdfFocusesEnum.Current
                    : focus2;
                bool selectorChanged;
                // Without a manager every focus rescans its page; otherwise the manager decides,
                // and it may hand back a different selector for this page through the out
                // parameter.
                bool needsScan = textSelectorMgr == null || textSelectorMgr.GetSelector(focus.PageNumber, out textSelector, false, operatorPos != null, out selectorChanged);

                // lookahead to next focus
                if (n2 >= 0)
                {
                    if (n2 + 1 < count)
                        focus2 = focii[n2 + 1];
                }
                else if (pdfFocusesEnum.MoveNext())
                {
                    // Peeking sets n2 to -2 so the loop increment lands on -1, which reads focus2
                    // next time. With enumerator items A and B and focii [C]: pass one has A and
                    // peeks B; pass two has B, finds the enumerator empty and peeks focii[0] = C
                    // with n2 at -1; pass three runs with n2 = 0 on C.
                    n2 = -2;
                    focus2 = pdfFocusesEnum.Current;
                }
                else
                {
                    n2 = -1;
                    if (n2 + 1 < count)
                        focus2 = focii[n2 + 1];
                }

                holder.Page = pageDatasByNum[focus.PageNumber].Page;
                // n2 already holds the post-peek value, so during the enumerator phase n2+1 >=
                // count is true only at -1 with an empty focii; otherwise the result depends on
                // focus2's page.
                bool lastInPage = n2 + 1 >= count || focus2.PageNumber != focus.PageNumber;
                // Keeps the position from before the scan, so it can be restored when Tag clears
                // it and the page still has focii to come.
                TextSelector.Operator limit = operatorPos;
                if (needsScan)
                {
                    textSelector.ScanPage(holder.Page, ref operatorPos, true);
                }
                // A carried-over position is dropped when this focus's content goes before the
                // next focus, or is omitted and has no element, so its tagging starts without one.
                if (operatorPos != null && !lastInPage)
                {
                    if (focus.EmptyLocation == WebAlvetor.ABCpdf14.XTagging.FocusV.ContentLocation.BeforeNext || (focus.EmptyLocation == WebAlvetor.ABCpdf14.XTagging.FocusV.ContentLocation.Omit && focus.Element == null))
                    {
                        operatorPos = null;
                    }
                }
                if (operatorPos != null)
                {
                    // the operator may have moved, so search its neighbourhood for the same op
                    int opPos = operatorPos.Pos;
                    ArrayAtomList newAtoms = operatorPos.Container.Contents;
                    if (opPos >= newAtoms.Count || ((object)operatorPos.OpAtom) != ((object)newAtoms[operatorPos.Pos]))
                    {
                        int newPos = -1;
                        int foundIndex = -1;

                        // try to find another match towards end of array
                        if (operatorPos.Pos + 1 < newAtoms.Count)
                        {
                            // The forward search starts five atoms before the old position, or one
                            // after it when that start equals it: for Pos 10 it starts at 5, for
                            // Pos 0 at 1.
                            newPos = Math.Max(0, operatorPos.Pos - 5);
                            if (operatorPos.Pos == newPos)
                            {
                                newPos++;
                            }
                            if (newPos >= newAtoms.Count)
                                newPos = -1;
                            else
                                foundIndex = newAtoms.FindIndexByRef(newPos, operatorPos.OpAtom);
                        }

                        // try to find another match towards beginning of array
                        if (foundIndex < 0)
                        {
                            // The backward search starts one below the forward start, or at the
                            // last atom when no forward search ran, and steps past the old
                            // position. Pos 10 in 20 atoms with no forward hit searches back from
                            // 4; Pos 10 in 8 atoms searches back from 7.
                            if (newPos < 0)
                                newPos = newAtoms.Count;
                            if (operatorPos.Pos == --newPos)
                                newPos--;
                            if (newPos >= 0)
                                foundIndex = newAtoms.FindLastIndexByRef(newPos, operatorPos.OpAtom);
                        }
                        // When neither search finds the same atom, the old Pos is kept.
                        if (foundIndex >= 0)
                            operatorPos.Pos = foundIndex;
                    }
                }

                // tag or retag
                IList<TaggedFocus> tagList = tags;
                // Tag returns the pages or form XObjects that received mcids; a non-null
                // operatorPos afterwards marks a retag, which forces realization below even in the
                // middle of a page.
                List<IndirectObject> taggedObs = textSelector.Tag(ref historicTagCounters, focus.DataRef, ref focus.Region, focus.EleType, focus.NoMcids, focus.OpaqueTypes, ref tagList, tagCounter, ref operatorPos);
                bool isRetag = operatorPos != null;
                // The last focus on a page clears the position so the next page starts without
                // one; otherwise a position Tag cleared falls back to the pre-scan one.
                if (lastInPage)
                {
                    operatorPos = null;
                }
                else if (operatorPos == null)
                {
                    operatorPos = limit;
                }

                // Only the very last focus commits the selector's changes, passing the position
                // left by the step above.
                if (n2 + 1 >= count)
                {
                    textSelector.Commit(operatorPos);
                }
                else if (!lastInPage)
                {
                    // Enumerator focii have no list index, so deferred ones are kept in focii2,
                    // where the realization loop finds them by offset.
                    if (n2 < 0)
                    {
                        if (focii2 == null)
                            focii2 = new List<WebAlvetor.ABCpdf14.XTagging.FocusV>();
                        focii2.Add(focus);
                    }
                    if (!isRetag)
                    {
                        // remember this focus so that it can be realized together with a following one
                        prevTag.EleType = null;
                        // A focus keeps its element type when its content is not omitted or it
                        // already has an element. An omitted focus without an element keeps only
                        // its objects and bumps tagCounter when earlier focii are pending, and is
                        // dropped when none are.
                        if (focus.EmptyLocation != WebAlvetor.ABCpdf14.XTagging.FocusV.ContentLocation.Omit || focus.Element != null)
                        {
                            prevTag.EleType = focus.EleType;
                            prevTag.Objects = taggedObs;
                        }
                        else if (tags.Count > 0)
                        {
                            prevTag.Objects = taggedObs;
                            tagCounter++;
                        }
                        else
                        {
                            prevTag.Objects = null;
                        }
                        if (prevTag.Objects == null)
                            continue;
                        // A fresh TaggedFocus resets Mcids and RemappedMcids, which are then
                        // captured per object from the selector.
                        prevTag = new TaggedFocus(prevTag.EleType, prevTag.Objects);
                        if (taggedObs.Count > 0)
                        {
                            prevTag.Mcids = new List<int>[taggedObs.Count];
                            prevTag.RemappedMcids = new Dictionary<int, List<int>>[taggedObs.Count];
                            for (int n3 = 0; n3 < taggedObs.Count; n3++)
                            {
                                IndirectObject obj = taggedObs[n3];
                                prevTag.Mcids[n3] = textSelector.GetMcids(obj);
                                prevTag.RemappedMcids[n3] = textSelector.GetRemappedMcids(obj);
                            }
                        }
                        tags.Add(prevTag);
                        continue;
                    }
                }

                prevTag = default(TaggedFocus);
                // first is the index of the oldest deferred focus. With n2 = 4 and two deferred
                // entries, d = 0 and 1 take focii[2] and focii[3] with tags[0] and tags[1], and d
                // = 2 takes the current focus with taggedObs.
                int first = n2 - tags.Count;
                for (int d = 0; first + d <= n2; d++)
                {
                    if (first + d < n2)
                        prevTag = tags[d];
                    var current = first + d == n2 ? focus : first + d >= 0 ? focii[first + d] : focii2[indentRealized + d];
                    holder.Page = pageDatasByNum[current.PageNumber].Page;
                    // A deferred focus gets an element only if it kept an element type, and the
                    // current one only on a retag or when its content is not omitted.
                    // RealizeElement gets no structure here; the structure is passed when the page
                    // is finished.
                    if (current.Element == null)
                    {
                        if ((first + d < n2) ? (prevTag.EleType != null) : (isRetag || current.EmptyLocation != WebAlvetor.ABCpdf14.XTagging.FocusV.ContentLocation.Omit))
                        {
                            current.RealizeElement(null);
                            if (first + d == n2)
                            {
                                focus = current;
                            }
                            // The realized value is written back to focus and to the list slot it
                            // came from, so the end-of-page pass sees the element.
                            if (first + d >= 0)
                            {
                                if (focii != null && first + d < focii.Count)
                                    focii[first + d] = current;
                            }
                            else if (focii2 != null && indentRealized + d < focii2.Count)
                            {
                                focii2[indentRealized + d] = current;
                            }
                        }
                    }
                    StructureElementElement realizedEle = current.Element;
                    if (realizedEle != null)
                    {
                        if (realizedEle.EntryK == null)
                            realizedEle.EntryK = new ArrayElement<Element>(realizedEle, CreationOptions.Default);
                        // An element with no page entry gets holder.Page, the page of the focus
                        // being realized, unless PageScan finds a marked-content reference that
                        // names its own page.
                        if (realizedEle.EntryPg == null)
                        {
                            PageScan pageScan = new PageScan();
                            pageScan.Holder = holder;
                            pageScan.NeedsPage = true;
                            pageScan.Mcid = null;
                            WebAlvetor.ABCpdf14.Operations.Extension.ScanKids(realizedEle, new Func<Element, bool>(pageScan.ScanKid), null);
                            if (pageScan.NeedsPage)
                                realizedEle.EntryPg = new PageObjectElement(pageScan.Holder.Page);
                        }
                    }
                    List<IndirectObject> focusObs = first + d < n2 ? prevTag.Objects : taggedObs;
                    bool isSingleTaggedObject = false;
                    // A single tagged object on the element's own page lets page mcids go in as
                    // bare numbers further down.
                    if (focusObs.Count > 0 && realizedEle != null)
                    {
                        bool pageMatches = realizedEle.EntryPg != null && realizedEle.EntryPg.Object != null && realizedEle.EntryPg.Object.ID == holder.Page.ID;
                        isSingleTaggedObject = focusObs.Count == 1 & pageMatches;
                    }
                    for (int k = 0; k < focusObs.Count; k++)
                    {
                        var obj = focusObs[k];
                        var parentsByMcid = new Dictionary<int, IndirectObject>();
                        List<int> mcids = first + d < n2 ? prevTag.Mcids[k] : textSelector.GetMcids(obj);
                        Dictionary<int, List<int>> remappedMcids = first + d < n2 ? prevTag.RemappedMcids[k] : textSelector.GetRemappedMcids(obj);
                        // Fetching the array creates StructParents and a parent-tree entry on
                        // demand; any fetch counts as a change.
                        ArrayAtom freshIn = remappedMcids.Count > 0 || mcids.Count > 0 ? AutoTagOperation.GetParentTreeArray(this.Doc, obj, true) : null;
                        hasChanged |= freshIn != null;
                        // clone the marked content references of remapped mcids
                        if (remappedMcids.Count > 0)
                        {
                            // Old mcids are handled in ascending order, and negative ones are
                            // skipped.
                            var priorMcids = new List<int>(remappedMcids.Keys);
                            priorMcids.Sort();
                            foreach (var priorMcid in priorMcids)
                            {
                                if (priorMcid >= 0)
                                {
                                    // The parent-tree entry at the old mcid names the element that
                                    // owned it; an mcid past the array's end, or an owner with no
                                    // kids, only produces a warning.
                                    IndirectObject clonable = priorMcid < freshIn.Count ? holder.Page.ResolveObj(freshIn[priorMcid]) : null;
                                    var cloneEle = clonable != null ? new StructureElementElement(clonable) : null;
                                    var kids = cloneEle != null ? cloneEle.EntryK : null;
                                    if (kids == null)
                                    {
                                        textSelector.Warnings.Add(String.Concat(am.bkj(1513053071), holder.Page.ID, am.bkj(1513053086)));
                                        continue;
                                    }
                                    int kidPos = -1;
                                    IndirectObject oidStmSync = null, oidPgSync = null;
                                    // A bare number kid matches only when the tagged object is the
                                    // page itself. A marked-content reference matches on its MCID,
                                    // then on its stream, or on its page when it has no stream;
                                    // its stream and page are kept for the clones.
                                    for (int iter = 0; iter < kids.Count; iter++)
                                    {
                                        var kid = kids[iter];
                                        if (kid.NumAtom != null)
                                        {
                                            var kidMcid = kid.NumAtom.Num;
                                            if (obj == holder.Page && priorMcid == kidMcid)
                                            {
                                                kidPos = iter;
                                                break;
                                            }
                                            continue;
                                        }

                                        var cmr = kid as MarkedContentReferenceElement;
                                        if (cmr != null)
                                        {
                                            int refMcid = cmr.EntryMCID.GetValueOrDefault(-1);
                                            if (priorMcid == refMcid)
                                            {
                                                if (cmr.EntryStm != null)
                                                {
                                                    if (cmr.EntryStm.Object != obj)
                                                        continue;
                                                }
                                                else if (cmr.EntryPg != null)
                                                {
                                                    if (cmr.EntryPg.Object != obj)
                                                        continue;
                                                }
                                                kidPos = iter;
                                                oidStmSync = cmr.EntryStm != null ? cmr.EntryStm.Object : null;
                                                oidPgSync = cmr.EntryPg != null ? cmr.EntryPg.Object : null;
                                                break;
                                            }
                                        }
                                    }
                                    if (kidPos < 0)
                                    {
                                        textSelector.Warnings.Add(String.Concat(am.bkj(1513053002), priorMcid, am.bkj(1513052998)));
                                    }
                                    int highestRemapped = -1;
                                    if (kidPos >= 0)
                                    {
                                        // Sorted and then reversed, the new mcids are each
                                        // inserted at kidPos, which leaves them ascending. For
                                        // example, remapped [7, 5, 6] gives highestRemapped 7 and
                                        // inserts 7, 6, 5, ending as 5, 6, 7 in place of the old
                                        // kid.
                                        List<int> myMcids = remappedMcids[priorMcid];
                                        myMcids.Sort();
                                        if (myMcids.Count > 0)
                                        {
                                            highestRemapped = myMcids[myMcids.Count - 1];
                                        }
                                        myMcids.Reverse();
                                        kids.RemoveAt(kidPos);
                                        var cloneCount = myMcids.Count;
                                        if (cloneCount > 0)
                                        {
                                            foreach (int clonedMcid in myMcids)
                                            {
                                                // Each clone takes the form of the replaced kid: a
                                                // bare number when that kid had neither a stream nor
                                                // a page, otherwise a reference carrying the same
                                                // page and stream.
                                                if (oidStmSync == null && oidPgSync == null)
                                                    kids.Insert(kidPos, new Element(new NumAtom(clonedMcid), holder.Page));
                                                else
                                                {
                                                    var mcr = new MarkedContentReferenceElement(cloneEle, CreationOptions.Default);
                                                    mcr.EntryType = am.bkj(1513009915);
                                                    mcr.EntryMCID = clonedMcid;
                                                    if (oidPgSync != null)
                                                        mcr.EntryPg = new PageObjectElement(oidPgSync);
                                                    if (oidStmSync != null)
                                                        mcr.EntryStm = new FormXObjectElement(oidStmSync);
                                                    kids.Insert(kidPos, mcr);
                                                }
                                            }
                                        }
                                        else if (kids.Count <= 0)
                                        {
                                            // An owner left with no kids once its old mcid is gone
                                            // is noted, so the end-of-page pass can delete the
                                            // focus element built on it.
                                            if (emptiedOwners == null)
                                                emptiedOwners = new HashSet<int>();
                                            emptiedOwners.Add(clonable.ID);
                                        }
                                        // current.KidIndex shifts by the net change, cloneCount -
                                        // 1, when it lies past kidPos: three clones move it up by
                                        // two, and no clones move it down by one.
                                        if (cloneCount != 1 && current.KidIndex > kidPos)
                                            current.KidIndex += cloneCount - 1;
                                    }
                                    if (kidPos >= 0)
                                    {
                                        var remapped = new HashSet<int>(remappedMcids[priorMcid]);
                                        // The parent tree is extended to the higher of the last
                                        // new mcid and highestRemapped. Remapped mcids point at
                                        // the old owner; new gaps are filled with nulls, while
                                        // existing entries stay.
                                        int maxMcid = mcids.Count > 0 ? mcids[mcids.Count - 1] : -1;
                                        if (highestRemapped > maxMcid)
                                            maxMcid = highestRemapped;

                                        for (int n5 = 0; n5 <= maxMcid; n5++)
                                        {
                                            if (remapped.Contains(n5))
                                            {
                                                Atom myOid = new RefAtom(clonable);
                                                if (freshIn.Count <= n5)
                                                    freshIn.Add(myOid);
                                                else
                                                    freshIn[n5] = myOid;
                                            }
                                            else if (freshIn.Count <= n5)
                                            {
                                                freshIn.Add(new NullAtom());
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (mcids.Count > 0)
                        {
                            // Bare numbers are used when the page is the single tagged object, or
                            // when the element's page is this page and the object is not a form
                            // XObject; otherwise a reference dictionary is built.
                            bool shouldAssignObToPage = isSingleTaggedObject && (obj is Page);
                            var structParent = realizedEle.Object;
                            var kids = GetOrCreateKids(structParent);
                            // Insertion starts at the focus's KidIndex, and kidOffset advances so
                            // the mcids keep their order.
                            int kidOffset = current.KidIndex;
                            HashSet<int> newMcids = new HashSet<int>();
                            foreach (var newMcid in mcids)
                            {
                                if (newMcid >= 0)
                                {
                                    newMcids.Add(newMcid);
                                    parentsByMcid[newMcid] = structParent;
                                    if (shouldAssignObToPage)
                                    {
                                        kids.Insert(kidOffset++, new NumAtom(newMcid));
                                        continue;
                                    }
                                    bool needsPgRef = realizedEle.EntryPg == null || realizedEle.EntryPg.Object == null || realizedEle.EntryPg.Object.ID != holder.Page.ID;
                                    bool needsStmRef = obj is FormXObject;
                                    if (!needsPgRef && !needsStmRef)
                                    {
                                        kids.Insert(kidOffset++, new NumAtom(newMcid));
                                        continue;
                                    }
                                    // The dictionary holds the mcid, plus a reference to
                                    // holder.Page when the element's page differs and a reference
                                    // to obj when obj is a form XObject.
                                    var mcrDict = new DictAtom();
                                    mcrDict[am.bkj(1512978064)] = new NameAtom(am.bkj(1513009915));
                                    mcrDict[am.bkj(1513005792)] = new NumAtom(newMcid);
                                    if (needsPgRef)
                                        mcrDict[am.bkj(1513005823)] = new RefAtom(holder.Page);
                                    if (needsStmRef)
                                        mcrDict[am.bkj(1513005812)] = new RefAtom(obj);
                                    kids.Insert(kidOffset++, mcrDict);
                                }
                            }
                            if (parentsByMcid.Count > 0)
                            {
                                // The last mcid is treated as the highest. Slots up to it that
                                // hold new mcids get the parent, slots past the array's end are
                                // padded with nulls, and other existing entries are left alone. A
                                // tree [a, b] with new mcids 3 and 4 becomes [a, b, null, P, P].
                                int highest = mcids[mcids.Count - 1];
                                for (int currentOnPage1 = 0; currentOnPage1 <= highest; currentOnPage1++)
                                {
                                    if (newMcids.Contains(currentOnPage1))
                                    {
                                        parentsByMcid.TryGetValue(currentOnPage1, out IndirectObject obFromMap);
                                        Atom ele = obFromMap != null ? new RefAtom(obFromMap) : new NullAtom();
                                        if (freshIn.Count <= currentOnPage1)
                                        {
                                            freshIn.Add(ele);
                                            continue;
                                        }
                                        freshIn[currentOnPage1] = ele;
                                        continue;
                                    }
                                    if (freshIn.Count <= currentOnPage1)
                                        freshIn.Add(new NullAtom());
                                }
                            }
                        }
                    }
                }

                // Deferred entries are consumed once realized, whether or not the page is
                // finished.
                tags.Clear();
                tagCounter = 0;
                if (lastInPage)
                {
                    // At the end of a page the pass covers every focus realized since the page
                    // began, including deferred enumerator focii held in focii2.
                    first = focii2 == null || focii2.Count <= 0 ? indentRealized : Math.Min(0, n2) - focii2.Count;
                    for (int z = 0; first + z <= n2; z++)
                    {
                        WebAlvetor.ABCpdf14.XTagging.FocusV flip = first + z == n2 ? focus : first + z >= 0 ? focii[first + z] : focii2[z];
                        if (flip.Element != null)
                        {
                            bool remove = false;
                            // An element is deleted instead of finalized only when all of these
                            // hold: its focus is omitted and removable, its object lost all kids
                            // during remapping, and that object's info integer under this key is
                            // zero or less.
                            if (flip.EmptyLocation == WebAlvetor.ABCpdf14.XTagging.FocusV.ContentLocation.Omit && flip.Removable && emptiedOwners != null && emptiedOwners.Count > 0)
                            {
                                var rm = flip.Element.Object;
                                remove = emptiedOwners.Contains(rm.ID) && rm.GetInfoInt(am.bkj(1512976327)) <= 0;
                            }
                            if (remove)
                                flip.RemoveElement();
                            else
                                flip.RealizeElement(this.Structure);
                        }
                    }

                    if (focii2 != null)
                        focii2.Clear();
                    if (emptiedOwners != null)
                        emptiedOwners.Clear();
                    // The next page's focii start after this one; during the enumerator phase n2
                    // is negative, so the offset becomes 0.
                    indentRealized = Math.Max(0, n2 + 1);
                }
                else if (first < 0 && focii2 != null)
                    indentRealized = focii2.Count;
            }

            // AutoTag sees this switch, so its raw content pass then runs with RemoveTags and
            // ScanAndDetag strips resources.
            if (this.Detag == DetagOption.AutoRemoveTags && historicTagCounters.Item2 > 0)
            {
                this.Detag = DetagOption.RemoveTags;
            }
            return hasChanged;
        }

        /// <summary>
        /// Scans all content with resource stripping only under RemoveTags. For each page in the
        /// catalog's full page array that got a parsed content array, it builds a TagPage from that
        /// array and the operator positions recorded for the page. Pages without an array stay out
        /// of Pages but remain in AllPages, which AutoTag walks. FindTwins runs once every page is
        /// in.
        /// </summary>
        private TagDoc BuildTagDoc(ISet<int> detaggedOwners)
        {
            WTuple<ContentStreamOperation, Dictionary<IndirectObject, IList<WTuple<string, int>>>> rr = ScanAndDetag(this.Doc, detaggedOwners, null, this.Detag == DetagOption.RemoveTags);
            var csops = rr.Item1;
            var ops = rr.Item2;
            TagDoc rawTagDoc = new TagDoc();
            rawTagDoc.AllPages = this.Doc.ObjectSoup.Catalog.Pages.GetPageArrayAll();
            foreach (Page pg in rawTagDoc.AllPages)
            {
                ArrayAtom ary;
                csops.ArrayAtoms.TryGetValue(pg, out ary);
                if (ary != null)
                {
                    TagPage tagPage = this.BuildTagPage(pg, ary, ops[pg]);
                    rawTagDoc.Pages[pg] = tagPage;
                }
            }
            rawTagDoc.FindTwins();
            return rawTagDoc;
        }

        /// <summary>
        /// Per-page slot used by TagFocii; Flags record whether the shared-form test has already
        /// run for the page.
        /// </summary>
        internal struct PageTagData
        {
            public Page Page;
            public FlagsT Flags;
            [Flags]
            public enum FlagsT : int { None = 0, TestedForSelfContained = 1, }
        }

        internal struct PosAndLen
        {
            internal int Pos;
            internal int Len;
        }

        /// <summary>
        /// Loads every page's content through a ContentStreamOperation whose OnAdded hook lets
        /// ScanState record, per stream, where its marked-content operators stand. With
        /// detagResources, one entry is removed from each annotation appearance form dictionary,
        /// the same entry DetagImages removes from images. Returns the operation, whose ArrayAtoms
        /// hold the parsed content, together with those operator positions keyed by object.
        /// </summary>
        internal static WTuple<ContentStreamOperation, Dictionary<IndirectObject, IList<WTuple<string, int>>>> ScanAndDetag(Doc Doc, ISet<int> detaggedOwners, HashSet<string> detagTypes, bool detagResources)
        {
            Stack<PosAndLen> markedRangeStack = new Stack<PosAndLen>();
            List<int> mcidStack = new List<int>();
            ContentStreamOperation csops = new ContentStreamOperation(Doc);
            Dictionary<IndirectObject, IList<WTuple<string, int>>> ops = new Dictionary<IndirectObject, IList<WTuple<string, int>>>();
            string[] unnesters = new string[] { am.bkj(1512966419), am.bkj(1512966415), am.bkj(1512966405) };
            ScanState state = new ScanState();
            state.DetaggedOwners = detaggedOwners;
            state.DetagTypes = detagTypes;
            state.DetagResources = detagResources;
            state.Operation = csops;
            state.Ops = ops;
            state.MarkedRangeStack = markedRangeStack;
            state.McidStack = mcidStack;
            state.Unnesters = unnesters;
            // The hook is set before AddPages so that every stream added is recorded.
            csops.OnAdded = new Action<IndirectObject>(state.OnAdded);
            csops.AddPages();
            if (detagResources)
            {
                foreach (var frm in csops.AnnotationAPs)
                {
                    DictAtom formDict = frm.Key.Atom as DictAtom;
                    if (formDict != null)
                        formDict.Remove(am.bkj(1512994313));
                }
            }
            return new WTuple<ContentStreamOperation, Dictionary<IndirectObject, IList<WTuple<string, int>>>>(csops, ops);
        }

        /// <summary>
        /// Serializes a content array into raw data for a new stream; the caller must Free the
        /// result, as AddPageTags does in its finally block.
        /// </summary>
        private static NAtomData GetContentData(ArrayAtom array)
        {
            int placeholder;
            return ObjectUtils.GetAtomListData<Atom, ArrayAtom>(array, default(NAtom), out placeholder, 10, true, false);
        }

        /// <summary>
        /// Rebuilds the page's marked-content nesting as a TagItem tree under tagPage.Root, using
        /// the recorded operator positions. Each opened item gets its start position and, when its
        /// closing operator comes, its end position. The third Unnesters operator opens groups that
        /// are closed without producing an item.
        /// </summary>
        private TagPage BuildTagPage(Page page, ArrayAtom pageArray, IList<WTuple<string, int>> overlayTuples)
        {
            TagPage tagPage = new TagPage(page);
            tagPage.Array = pageArray;
            TagItem iter = tagPage.Root;
            List<int> ints = new List<int>();
            int np;
            // ints is a stack of counts: a positive top counts items opened since the last group,
            // and a negative top counts open groups, so each closing operator is matched to the
            // right kind. A group, an item, then two closes gives [-1], [-1, 1], [-1, 0] with the
            // item closed, then [] once the group is closed.
            foreach (var tup in overlayTuples)
            {
                // The first Unnesters operator opens an item; its first two operands must be a
                // name and a dictionary, or the page is rejected with an exception.
                if (tup.Item1 == am.bkj(1512966419))
                {
                    var parms = tup.Item1 == am.bkj(1512966419) ? OpAtom.GetParameters(pageArray, tup.Item2) : null;
                    if (parms == null || parms.Length <= 1 || !(parms[0] is NameAtom) || !(parms[1] is DictAtom))
                    {
                        throw new Exception(String.Concat(am.bkj(1513052943), page.PageNumber, am.bkj(1512971238)));
                    }

                    TagItem child = new TagItem((NameAtom)parms[0], (DictAtom)parms[1]);
                    // LastMCID tracks the highest mcid seen, so TagUnmarkedRanges can number new
                    // items after it.
                    tagPage.LastMCID = Math.Max(tagPage.LastMCID, child.MCID);
                    iter.AddKid(child);
                    child.Location.Start = tup.Item2;
                    iter = child;
                    if (ints.Count > 0)
                    {
                        var value = ints[ints.Count - 1];
                        if (value >= 0)
                            ints[ints.Count - 1] = value + 1;
                        else
                            ints.Add(1);
                    }
                }
                else if (tup.Item1 == am.bkj(1512966405))
                {
                    // An empty stack or a positive top starts a new group count at -1; a negative
                    // top adds one more group; a zero top is popped and the group is counted on
                    // the entry beneath.
                    if (ints.Count <= 0 || (np = ints[ints.Count - 1]) > 0)
                        ints.Add(-1);
                    else if (np < 0)
                        ints[ints.Count - 1]--;
                    else
                    {
                        ints.RemoveAt(ints.Count - 1);
                        np = ints[ints.Count - 1];
                        ints[ints.Count - 1]--;
                    }
                }
                else
                {
                    // Any other recorded operator closes. With an empty stack the count defaults
                    // to 1 and the current item is closed, though never the root, which has no
                    // parent.
                    int n8 = ints.Count <= 0 ? 1 : ints[ints.Count - 1];
                    np = n8;
                    if (n8 > 0)
                    {
                        if (iter.Parent != null)
                        {
                            if (ints.Count > 0)
                                ints[ints.Count - 1] = np - 1;
                            iter.Location.End = tup.Item2;
                            iter = iter.Parent;
                        }
                    }
                    else
                    {
                        // A zero top means the items above the group are all closed, so it is
                        // popped and the group beneath is reduced by one, or popped when it
                        // reaches its last open group.
                        if (np == 0)
                        {
                            ints.RemoveAt(ints.Count - 1);
                            np = ints[ints.Count - 1];
                        }
                        if (np < -1)
                            ints[ints.Count - 1] = np + 1;
                        else
                            ints.RemoveAt(ints.Count - 1);
                    }
                }
            }
            return tagPage;
        }

        /// <summary>
        /// Makes sure metadata exists and carries the given title, then runs the conformance pass
        /// through the PdfUAConformer's delegate when the conformer is not null. Errors and
        /// messages go to local lists, and the using block disposes the conformer afterwards.
        /// </summary>
        private static void MakeConformant(Doc doc, string title)
        {
            Objects.Catalog catalog = doc.ObjectSoup.Catalog;
            if (catalog.Metadata == null)
                catalog.Metadata = new Metadata(doc.ObjectSoup);
            catalog.Metadata.InfoTitle = title;
            List<string> pubErrors = new List<string>();
            List<string> pubMessages = new List<string>();
            using (PdfUAConformer conformDelegateRoot = new Internal.PdfA.PdfUAConformer(doc, true, true))
            {
                if (!conformDelegateRoot.IsNull)
                {
                    conformDelegateRoot.Errors = pubErrors;
                    conformDelegateRoot.Messages = pubMessages;
                    XUtils.MakeConformant(doc.mDoc, conformDelegateRoot == null ? null : conformDelegateRoot.InvokeDelegate);
                }
            }
        }

        /// <summary>
        /// Requires Structure to be non-null. Sets the structure title only when it is empty, and
        /// sets the catalog language whenever Language is not null. It reuses the last element of
        /// the document type when the root has kids, otherwise it adds one, and it always returns
        /// an element with a K array so callers can insert kids.
        /// </summary>
        private StructureElementElement CreateDocumentElement()
        {
            var structure = this.Structure;
            structure.CreateAsRequired();
            if (string.IsNullOrEmpty(this.Structure.Title) && this.Title != null)
                structure.Title = this.Title;
            var cat = new CatalogElement((Objects.IndirectObject)(this.Doc.ObjectSoup.Catalog));
            if (this.Language != null)
                cat.EntryLang = this.Language;
            StructureElementElement docEle = null;
            if (structure.Root.EntryK != null && structure.Root.EntryK.Count > 0)
            {
                var lastXo = structure.FindElementsByType(am.bkj(1513016839));
                if (lastXo.Count >= 1)
                    docEle = lastXo[lastXo.Count - 1];
            }
            if (docEle == null) docEle = structure.Root.AddKid(am.bkj(1513016839));
            if (docEle.EntryK == null)
            {
                docEle.EntryK = new ArrayElement<Element>(docEle, CreationOptions.Default);
            }
            return docEle;
        }

        /// <summary>
        /// Finds content ranges bounded by a pair of operators that no marked item already covers,
        /// and wraps each one in new marked content typed like the innermost item holding it.
        /// Wrapping inserts four atoms into the page array, so every TagItem location is shifted to
        /// match and the new item is added under its parent.
        /// </summary>
        private void TagUnmarkedRanges(TagDoc tagDoc, TagPage tagPage)
        {
            var abc = new RangeState { Page = tagPage, MarkedRanges = new Ranges() };
            abc.Page.Root.ForAll(new Func<TagItem, TagItem.Action>(abc.CollectRange), TagItem.Order.BreadthFirst);
            int j;
            IList<WTuple<string, int>> rearrangeMcidOps
                = ObjectUtils.FindOpAtomsW(abc.Page.Array.mAtom, new string[] { am.bkj(1512966230), am.bkj(1512966191) });
            // Keeps the wrapper alive until the search over its inner mAtom has finished.
            GC.KeepAlive(abc.Page.Array);
            var list = new List<Range>();
            for (j = 0; j < rearrangeMcidOps.Count; j += 2)
            {
                WTuple<string, int> odds = rearrangeMcidOps[j];
                if (odds.Item1 == am.bkj(1512966230))
                {
                    if (j + 1 < rearrangeMcidOps.Count)
                    {
                        WTuple<string, int> evens = rearrangeMcidOps[j + 1];
                        if (evens.Item1 == am.bkj(1512966191))
                        {
                            Range range = new Range(odds.Item2, evens.Item2);
                            if (!abc.MarkedRanges.Contains(range))
                            {
                                list.Add(range);
                            }
                        }
                    }
                }
            }
            // Ranges are wrapped from last to first, because each wrap inserts atoms at its start
            // and only TagItems are shifted, not the pending ranges; ranges that end before the
            // insertion point stay valid.
            for (int k = list.Count - 1; k >= 0; k--)
            {
                var tmp = new WrapState { Range = list[k], Parent = null };
                abc.Page.Root.ForAll(new Func<TagItem, TagItem.Action>(tmp.FindParent), TagItem.Order.DepthFirst);
                // A range inside no item is left unwrapped.
                if (tmp.Parent != null)
                {
                    Page page = abc.Page.Root.Page;
                    string tag = tmp.Parent.Type;
                    TagPage ownerPage = abc.Page;
                    // The new item takes the next free mcid on the page and its parent's type.
                    int num = ownerPage.LastMCID + 1;
                    ownerPage.LastMCID = num;
                    tmp.Item = new TagItem(page, in tmp.Range, tag, num);
                    if (tempObjects.AtomArr4 == null)
                        tempObjects.AtomArr4 = new Atom[4];
                    tempObjects.AtomArr4[0] = tmp.Item.Name;
                    tempObjects.AtomArr4[1] = tmp.Item.Dict;
                    tempObjects.AtomArr4[2] = new OpAtom(am.bkj(1512966419));
                    // An empty range, with Start past End, gets the closing operator directly
                    // after the opening one. Otherwise the atom at Start becomes the fourth
                    // inserted atom, the closing operator takes its place and RotateRange
                    // rearranges Start to End, throwing when it reports failure.
                    if (tmp.Item.Location.Start >= tmp.Item.Location.End + 1)
                    {
                        tempObjects.AtomArr4[3] = new OpAtom(am.bkj(1512966415));
                    }
                    else
                    {
                        tempObjects.AtomArr4[3] = abc.Page.Array[tmp.Item.Location.Start];
                        abc.Page.Array[tmp.Item.Location.Start] = new OpAtom(am.bkj(1512966415));
                        if (tmp.Item.Location.Start < tmp.Item.Location.End &&
                            !abc.Page.Array.mAtom.RotateRange(tmp.Item.Location.Start, 1, tmp.Item.Location.End - tmp.Item.Location.Start))
                        {
                            throw new InvalidOperationException(am.bkj(1513052390));
                        }
                        GC.KeepAlive(abc.Page.Array);
                    }

                    // After the insert every existing item is shifted. The new item is not yet in
                    // the tree, so only its End grows by four, to cover the inserted atoms.
                    abc.Page.Array.InsertRange(tmp.Item.Location.Start, tempObjects.AtomArr4);
                    abc.Page.Root.ForAll(new Func<TagItem, TagItem.Action>(tmp.ShiftItem), TagItem.Order.BreadthFirst);
                    tmp.Item.Location.End += 4;
                    tmp.Parent.AddKid(tmp.Item, tmp.Item.Location);
                }
            }
        }

        /// <summary>
        /// Creates structure elements for a page's TagItem tree under eleTo, records each mcid's
        /// parent in the page's parent-tree array, removes the atoms listed in RemoveIndices, then
        /// writes the rewritten content to a new stream added as a page layer.
        /// </summary>
        private void AddPageTags(TagDoc tagDoc, Page page, TagPage tagPage, StructureElementElement eleTo, int kidIndexTo)
        {
            var abc = new AddTagsState();
            abc.ParentElement = eleTo;
            abc.KidIndex = kidIndexTo;
            abc.TagDoc = tagDoc;
            abc.Owner = this;
            abc.Page = page;
            abc.ParentsByMcid = new Dictionary<int, IndirectObject>();
            abc.MinMcid = int.MaxValue;
            abc.MaxMcid = int.MinValue;
            abc.RemoveIndices = new List<int>();
            // Breadth-first order creates each parent's element before its kids ask for it.
            tagPage.Root.ForAll(new Func<TagItem, TagItem.Action>(abc.AddItem), TagItem.Order.BreadthFirst);
            ArrayAtom freshIn = AutoTagOperation.GetParentTreeArray(this.Doc, (IndirectObject)(abc.Page), true);
            if (abc.ParentsByMcid.Count > 0)
            {
                // Entries run from MinMcid to MaxMcid with nulls in the gaps: an array of 2 with
                // parents for 4 and 6 becomes [x, y, null, null, P4, null, P6].
                while (freshIn.Count < abc.MinMcid)
                {
                    freshIn.Add(new NullAtom());
                }
                // An array already longer than MinMcid would put the new entries at the wrong
                // keys, so that case throws.
                if (freshIn.Count != abc.MinMcid)
                {
                    throw new Exception(am.bkj(1513052356));
                }
                for (int freshOnPage1 = abc.MinMcid; freshOnPage1 <= abc.MaxMcid; freshOnPage1++)
                {
                    abc.ParentsByMcid.TryGetValue(freshOnPage1, out IndirectObject ob);
                    freshIn.Add(ob != null ? new RefAtom(ob) : (Atom)new NullAtom());
                }
            }
            // Removing from the highest index down keeps the lower indices valid.
            abc.RemoveIndices.Sort();
            for (int i = abc.RemoveIndices.Count - 1; i >= 0; i--)
            {
                tagPage.Array.RemoveAt(abc.RemoveIndices[i]);
            }
            var data = AutoTagOperation.GetContentData(tagPage.Array);

            Objects.StreamObject streamObject;
            // A PDFException passes through unchanged, other failures are wrapped in one, and the
            // content data is freed either way.
            try
            {
                streamObject = new Objects.StreamObject(this.Doc.ObjectSoup);
                streamObject.SetData(data.Data, false);
            }
            catch (PDFException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw PDFException.Create(am.bkj(1513052336), e);
            }
            finally
            {
                data.Free();
            }
            // Stores an empty string in the page's info under this key, then adds the rewritten
            // content as a layer of the page.
            this.Doc.SetInfo(abc.Page.ID, am.bkj(1513052265), string.Empty);
            abc.Page.AddLayer(streamObject);
        }

        /// <summary>
        /// Returns the parent-tree array for a page or form XObject, and throws ArgumentException
        /// for anything else. With assign, a missing StructParents key or a missing tree entry is
        /// created. It expects the catalog to have a structure tree root with a parent tree, and
        /// returns null only when assign is false and no entry exists.
        /// </summary>
        private static ArrayAtom GetParentTreeArray(Doc Doc, IndirectObject pageOrStream, bool assign)
        {
            PageObjectElement page = pageOrStream is Page ? new PageObjectElement(pageOrStream) : null;
            FormXObjectElement xobject = pageOrStream is FormXObject ? new FormXObjectElement(pageOrStream) : null;
            if (page == null && xobject == null)
            {
                throw new ArgumentException(am.bkj(1513052285));
            }
            CatalogElement cat = new CatalogElement((IndirectObject)(Doc.ObjectSoup.Catalog));
            ArrayAtom ary;
            NumberTree<Element> tree = new NumberTree<Element>(cat.EntryStructTreeRoot.EntryParentTree);
            ary = null;
            int n;
            if (GetStructParents(page, xobject) == null && assign)
            {
                // The next key, 0 when unset, becomes this object's key, and the stored next key
                // goes up by one.
                int value = cat.EntryStructTreeRoot.EntryParentTreeNextKey.GetValueOrDefault();
                int num4 = value;
                cat.EntryStructTreeRoot.EntryParentTreeNextKey = new int?(num4 + 1);
                SetStructParents(page, xobject, new int?(num4));
                ary = new ArrayAtom();
                tree[num4] = new Element((Atom)ary, cat.Host);
            }
            else
            {
                int? nullable = GetStructParents(page, xobject);
                n = (int)nullable;
                Element ele;
                tree.TryGetValue(n, out ele);
                if (ele == null && assign)
                {
                    ele = new Element(new ArrayAtom(), cat.Host);
                    tree[n] = ele;
                    var structTreeRoot = cat.EntryStructTreeRoot;
                    // Keeps the next key past n: next key 3 with n = 5 becomes 6, while next key 8
                    // with n = 5 becomes 9.
                    structTreeRoot.EntryParentTreeNextKey = new int?(Math.Max(structTreeRoot.EntryParentTreeNextKey.GetValueOrDefault(), n) + 1);
                }
                if (ele != null) ary = ele.ArrayAtom;
            }
            return ary;
        }

        /// <summary>
        /// A page element takes precedence; with neither element the result is null.
        /// </summary>
        internal static int? GetStructParents(PageObjectElement pg, FormXObjectElement xo)
        {
            if (pg != null)
                return pg.EntryStructParents;
            if (xo != null)
                return xo.EntryStructParents;
            return default(int?);
        }

        internal static void SetStructParents(PageObjectElement pg, FormXObjectElement xo, int? value)
        {
            if (pg != null)
                pg.EntryStructParents = value;
            if (xo != null)
                xo.EntryStructParents = value;
        }

        /// <summary>
        /// Returns the parent's kids array, creating one when needed. An existing array is returned
        /// as it stands; any other existing value is placed in a new one-element array as a
        /// reference to parentObj, which must be non-null or an exception is thrown. An absent
        /// value yields an empty array stored under the key.
        /// </summary>
        public static ArrayAtom GetOrCreateKids(IndirectObject parent)
        {
            var dict = (DictAtom)parent.Atom;
            var kids = dict[am.bkj(1512981740)];
            var parentObj = parent.Soup.ResolveObject(ref kids, out _);
            ArrayAtom ary;
            if (kids is ArrayAtom)
                return (ArrayAtom)kids;
            ary = new ArrayAtom();
            dict[am.bkj(1512981740)] = ary;
            if (kids != null)
            {
                if (parentObj != null)
                    ary.Add(new RefAtom(parentObj));
                else
                    throw new Exception(am.bkj(1513052199));
            }
            return ary;
        }

        /// <summary>
        /// Collects the content's resources of one type into tmp and removes one entry from every
        /// resource that resolves to a PixMap, the same entry ScanAndDetag removes from annotation
        /// appearance forms.
        /// </summary>
        private static void DetagImages(IndirectObject Content)
        {
            Dictionary<string, Atom> tmp = new Dictionary<string, Atom>();
            Content.GetResourcesByType(Content.ID, am.bkj(1512967730), false, false, false, true, new HashSet<int>(),
                                        null, tmp);
            foreach (var res in tmp)
            {
                var pm = Content.ResolveObj(res.Value) as PixMap;
                if (pm != null)
                {
                    var pma = pm.Atom as DictAtom;
                    if (pma != null)
                        pma.Remove(am.bkj(1512994313));
                }
            }
        }

        /// <summary>
        /// Returns true only when the catalog entry resolves to a dictionary and Clear, given the
        /// two keys, reports more than zero.
        /// </summary>
        public static bool RemoveStructTreeRootChildren(Doc doc)
        {
            var targ = doc.ObjectSoup.Catalog;
            var root = targ.Resolve(Atom.GetItem(targ.Atom, am.bkj(1512990780))) as DictAtom;
            return root != null && root.Clear(am.bkj(1512978064), am.bkj(1512990780)) > 0;
        }

        private sealed partial class AddTagsState
        {
            public List<int> RemoveIndices;
            public StructureElementElement ParentElement;
            public int KidIndex;
            public TagDoc TagDoc;
            public AutoTagOperation Owner;
            public Page Page;
            public Dictionary<int, IndirectObject> ParentsByMcid;
            /// <summary>
            /// MinMcid starts at int.MaxValue and MaxMcid at int.MinValue, so the first mcid sets
            /// both.
            /// </summary>
            public int MinMcid;
            public int MaxMcid;

            /// <summary>
            /// Makes the structure element of a tag item under its parent's (the page's own
            /// parent element for the top items). A marked-content item is then the parent of its
            /// mcid, which the parent tree records.
            /// </summary>
            public TagItem.Action AddItem(TagItem item)
            {
                IndirectObject parent = item.Parent != null && item.Parent.StructureElement != null ? item.Parent.StructureElement : ParentElement.Object;
                IndirectObject element = item.CreateStructureElement(parent, Page, null);
                if (item.MCID >= 0)
                {
                    // A later item with the same mcid overwrites the earlier item's entry.
                    ParentsByMcid[item.MCID] = element;
                    MinMcid = Math.Min(MinMcid, item.MCID);
                    MaxMcid = Math.Max(MaxMcid, item.MCID);
                }
                return TagItem.Action.Ok;
            }
        }

        private sealed partial class RangeState
        {
            public Ranges MarkedRanges;
            public TagPage Page;

            /// <summary>
            /// Notes the content range of every marked item, so those ranges are not wrapped again.
            /// </summary>
            public TagItem.Action CollectRange(TagItem item)
            {
                // Items without an mcid or with a negative start are not recorded, so their ranges
                // can still be wrapped.
                if (item.MCID >= 0 && item.Location.Start >= 0) MarkedRanges.Add(item.Location);
                return TagItem.Action.Ok;
            }
        }

        /// <summary>
        /// A mutable box: PageScan holds the same instance, so it sees the page TagFocii assigns
        /// for each focus.
        /// </summary>
        private sealed class PageHolder
        {
            public Page Page;
        }

        private sealed partial class WrapState
        {
            public Range Range;
            public TagItem Parent;
            public TagItem Item;

            /// <summary>
            /// Visited kids first, so the first item whose range holds the unmarked range is the
            /// innermost one; it becomes the parent and the walk stops.
            /// </summary>
            public TagItem.Action FindParent(TagItem item)
            {
                // Containment includes both ends, so an item whose range equals the unmarked range
                // also qualifies.
                if (item.Location.Start <= Range.Start && Range.End <= item.Location.End)
                {
                    Parent = item;
                    return TagItem.Action.Abort;
                }
                return TagItem.Action.Ok;
            }

            /// <summary>
            /// After four atoms are inserted at the new item's start, ranges from there on move by
            /// four and ranges that span the point grow by four.
            /// </summary>
            public TagItem.Action ShiftItem(TagItem item)
            {
                // For a new item at 10: [12, 20] becomes [16, 24], [5, 15] becomes [5, 19], and
                // [2, 8] is unchanged.
                int at = Item.Location.Start;
                if (item.Location.Start >= at)
                {
                    item.Location.Start += 4;
                    item.Location.End += 4;
                }
                else if (item.Location.End >= at)
                {
                    item.Location.End += 4;
                }
                return TagItem.Action.Ok;
            }
        }

        private sealed partial class ScanState
        {
            public ISet<int> DetaggedOwners;
            public Stack<PosAndLen> MarkedRangeStack;
            public List<int> McidStack;
            public ContentStreamOperation Operation;
            public string[] Unnesters;
            public HashSet<string> DetagTypes;
            public Dictionary<IndirectObject, IList<WTuple<string, int>>> Ops;
            public bool DetagResources;

            /// <summary>
            /// Records, for each content stream the operation takes in, where its marked-content
            /// operators (the Unnesters) stand.
            /// </summary>
            public void OnAdded(IndirectObject obj)
            {
                Objects.StreamObject stream = obj as Objects.StreamObject;
                // Non-stream objects and streams already recorded are skipped, so each stream is
                // parsed once.
                if (stream == null || Ops.ContainsKey(obj)) return;
                ArrayAtom content = ArrayAtom.FromContentStream(stream.GetData());
                Ops[obj] = ObjectUtils.FindOpAtomsW(content.mAtom, Unnesters);
                // Keeps the wrapper alive until the search over its inner mAtom has finished.
                GC.KeepAlive(content);
            }
        }

        private sealed partial class PageScan
        {
            public bool NeedsPage;
            public int? Mcid;
            public PageHolder Holder;

            /// <summary>
            /// A marked-content reference that names its own page makes a page entry on the element
            /// unnecessary; the scan stops there.
            /// </summary>
            public bool ScanKid(Element kid)
            {
                MarkedContentReferenceElement mcr = kid as MarkedContentReferenceElement;
                // Stopping at the first such reference leaves Mcid holding that reference's mcid.
                if (mcr == null || mcr.EntryPg == null) return false;
                NeedsPage = false;
                Mcid = mcr.EntryMCID;
                return true;
            }
        }

        /// <summary>
        /// Reusable atom arrays, allocated on first use, plus the local default limits.
        /// </summary>
        internal sealed class TempObjects
        {
            public Atom[] AtomArr2;
            public Atom[] AtomArr3;
            public Atom[] AtomArr4;
            public PDFLimitsV Limits = PDFLimitsV.GetLocalDefault();
        }

        /// <summary>
        /// KeepTags leaves existing tags and creates no detagged-owner set; RemoveTags also strips
        /// resources during the raw scan; AutoRemoveTags becomes RemoveTags once TagFocii sees a
        /// positive count in historicTagCounters.
        /// </summary>
        public enum DetagOption : int
        {
            KeepTags = 0,
            RemoveTags = 1,
            AutoRemoveTags = 2,
            AutoQuickRemoveTags = 3,
        }
    }
}
