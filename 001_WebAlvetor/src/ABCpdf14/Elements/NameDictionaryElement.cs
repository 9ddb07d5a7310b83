/*
 * Wraps a PDF dictionary atom whose entries each hold a name tree node, and exposes eleven typed
 * properties over those entries. Each property reads its entry lazily through GetElement, caches
 * the wrapper in the matching protected field, and writes through SetElement. ClearCache drops
 * every cached wrapper so the next read goes back to the underlying dictionary. GetEntryVersion
 * maps an entry key to a PDFVersion value when the base class has none. Validate walks the entries
 * in a fixed order, announcing each key to the validation before validating that entry's tree.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class NameDictionaryElement : Element
    {
        #region Fields (11)
        /// <summary>
        /// Each of the eleven fields caches the wrapper for one dictionary entry; it is filled on
        /// first read by its property, replaced by the property setter, and reset to null by
        /// ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<Element> mEntryDests;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<FormXObjectElement> mEntryAP;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<JavaScriptActionElement> mEntryJavaScript;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<PageObjectElement> mEntryPages;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<PageObjectElement> mEntryTemplates;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryIDS;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<WebCaptureContentSetElement> mEntryURLS;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<FileSpecificationElement> mEntryEmbeddedFiles;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<SlideshowElement> mEntryAlternatePresentations;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<RenditionElement> mEntryRenditions;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<StreamElement> mEntryXFAResources;
        #endregion 'Fields'

        #region Ctor (4)
        private static class FactoryCache
        {
            public static Element.Factory CachedFactory;
        }

        /// <summary>
        /// Leaves the element without an atom; the other constructors chain here and then either
        /// attach existing data through Assign or build new data through Create.
        /// </summary>
        public NameDictionaryElement() : base()
        {

        }

        /// <summary>
        /// Because the Assign override also demands a DictAtom, an atom that is not a dictionary
        /// makes this constructor throw rather than yield a half-bound element.
        /// </summary>
        public NameDictionaryElement(Atom atom, IndirectObject host) : this()
        {

            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Binds to an existing indirect object through the base Assign overload; any failure there
        /// surfaces as an ArgumentException instead of a returned flag.
        /// </summary>
        public NameDictionaryElement(IndirectObject obj) : this()
        {

            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Only Indirect and Direct force the Indirect flag; any other option, such as Default,
        /// keeps whatever value the base constructor left. The flag must be set before Create,
        /// which then builds the new dictionary in relation's host, so relation must not be null.
        /// </summary>
        public NameDictionaryElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {

            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            else if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            Create(relation.Host);
        }
        #endregion 'Ctor'

        #region Methods (4)
        /// <summary>
        /// Accepts the binding only when the base class accepts it and the resulting Atom is a
        /// DictAtom; a non-dictionary atom yields false even after the base has run.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            // Passes the current Indirect setting, so a clone keeps the same direct or indirect
            // form as this element.
            return Clone<NameDictionaryElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class is asked first, and its answer wins whenever it is not the default
            // value; the table below only fills gaps.
            PDFVersion num = base.GetEntryVersion(entry);
            if (num == default(PDFVersion))
            {
                // A null entry skips the table and returns the default value unchanged.
                if (entry != null)
                {
                    int length = entry.Length;
                    // The switch narrows by length, and for some lengths by first character,
                    // before any full string comparison. For example, a five-character entry
                    // starting with 'P' is compared only with the key used by EntryPages and gives
                    // PDF13 on a match. Any length not listed here falls through with the default.
                    switch (length)
                    {
                        case 5:
                            switch (entry[0])
                            {
                                case 'D':
                                    if (entry == am.bkj(1512990932))
                                    {
                                        num = PDFVersion.PDF12;
                                    }
                                    break;

                                case 'P':
                                    if (entry == am.bkj(1512991566))
                                    {
                                        num = PDFVersion.PDF13;
                                    }
                                    break;
                            }
                            break;

                        case 10:
                            switch (entry[0])
                            {
                                case 'J':
                                    if (entry == am.bkj(1512993034))
                                    {
                                        num = PDFVersion.PDF13;
                                    }
                                    break;

                                case 'R':
                                    if (entry == am.bkj(1513005851))
                                    {
                                        num = PDFVersion.PDF15;
                                    }
                                    break;
                            }
                            break;

                        // For these lengths only one key is possible, so a single string
                        // comparison decides the result.
                        case 2:
                            if (entry == am.bkj(1512976453))
                            {
                                num = PDFVersion.PDF13;
                            }
                            break;

                        case 9:
                            if (entry == am.bkj(1513010241))
                            {
                                num = PDFVersion.PDF13;
                            }
                            break;

                        case 3:
                            if (entry == am.bkj(1513005288))
                            {
                                num = PDFVersion.PDF13;
                            }
                            break;

                        case 4:
                            if (entry == am.bkj(1513005286))
                            {
                                num = PDFVersion.PDF13;
                            }
                            break;

                        case 13:
                            if (entry == am.bkj(1512965840))
                            {
                                num = PDFVersion.PDF14;
                            }
                            break;

                        // This result combines two enum flags, the PDF14 value and
                        // PDF20Deprecated, in one value, so callers that test flags should expect
                        // both bits.
                        case 22:
                            if (entry == am.bkj(1513005309))
                            {
                                num = (PDFVersion.PDF20Deprecated | PDFVersion.PDF14);
                            }
                            break;

                        // For a twelve-character entry the only candidate is the key used by
                        // EntryXFAResources, which maps to PDF17Extension3.
                        case 12:
                            if (entry == am.bkj(1513005278))
                            {
                                num = PDFVersion.PDF17Extension3;
                            }
                            break;
                    }
                }
            }
            // Unmatched keys, and keys the base class already answered, return num as it stands.
            return num;
        }

        public override void Validate(Validation validation)
        {
            // The try block lets any failure in a subtree be reported against this element without
            // stopping the caller's validation run.
            try
            {
                // When Start refuses this element the method returns at once, but the finally
                // block still runs, so Finish is called and ValidationContext is cleared on this
                // path too.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set only after base.Validate returns, so it covers just the
                // entry checks below.
                ValidationContext = validation;
                // Each entry key is passed to Start before its tree is checked, even when the
                // entry is absent, so the validation sees every key in the same fixed order on
                // every run.
                validation.Start(am.bkj(1512990932));
                NameTreeNodeElement<Element> entryDests = EntryDests;
                if (entryDests != null)
                {
                    entryDests.Validate(validation);
                }
                validation.Start(am.bkj(1512976453));
                NameTreeNodeElement<FormXObjectElement> entryAP = EntryAP;
                if (entryAP != null)
                {
                    entryAP.Validate(validation);
                }
                validation.Start(am.bkj(1512993034));
                NameTreeNodeElement<JavaScriptActionElement> entryJavaScript = EntryJavaScript;
                if (entryJavaScript != null)
                {
                    entryJavaScript.Validate(validation);
                }
                validation.Start(am.bkj(1512991566));
                NameTreeNodeElement<PageObjectElement> entryPages = EntryPages;
                if (entryPages != null)
                {
                    entryPages.Validate(validation);
                }
                validation.Start(am.bkj(1513010241));
                NameTreeNodeElement<PageObjectElement> entryTemplates = EntryTemplates;
                if (entryTemplates != null)
                {
                    entryTemplates.Validate(validation);
                }
                validation.Start(am.bkj(1513005288));
                NameTreeNodeElement<WebCaptureContentSetElement> entryIDS = EntryIDS;
                if (entryIDS != null)
                {
                    entryIDS.Validate(validation);
                }
                validation.Start(am.bkj(1513005286));
                NameTreeNodeElement<WebCaptureContentSetElement> entryURLS = EntryURLS;
                if (entryURLS != null)
                {
                    entryURLS.Validate(validation);
                }
                validation.Start(am.bkj(1512965840));
                NameTreeNodeElement<FileSpecificationElement> entryEmbeddedFiles = EntryEmbeddedFiles;
                if (entryEmbeddedFiles != null)
                {
                    entryEmbeddedFiles.Validate(validation);
                }
                validation.Start(am.bkj(1513005309));
                NameTreeNodeElement<SlideshowElement> entryAlternatePresentations = EntryAlternatePresentations;
                if (entryAlternatePresentations != null)
                {
                    entryAlternatePresentations.Validate(validation);
                }
                validation.Start(am.bkj(1513005851));
                NameTreeNodeElement<RenditionElement> entryRenditions = EntryRenditions;
                if (entryRenditions != null)
                {
                    entryRenditions.Validate(validation);
                }
                validation.Start(am.bkj(1513005278));
                NameTreeNodeElement<StreamElement> entryXFAResources = EntryXFAResources;
                if (entryXFAResources != null)
                {
                    entryXFAResources.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from this element or any subtree are handed to the validation rather
                // than rethrown.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Clearing the context before Finish means no later code sees this run's
                // validation through the element.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion 'Methods'

        #region Properties (11)
        public NameTreeNodeElement<Element> EntryDests
        {
            get
            {
                // Only a null cache triggers a lookup. An absent entry leaves the field null, so
                // every later read repeats the lookup until the entry exists.
                if (mEntryDests == null)
                {
                    // The key id here is the same one Validate announces and GetEntryVersion tests
                    // for this entry, so the three must change together.
                    mEntryDests = GetElement<NameTreeNodeElement<Element>>(am.bkj(1512990932), false, null);
                    if (mEntryDests != null)
                    {
                        // This is the only entry whose tree is given a factory,
                        // NamedDestinationFactory, which is applied only when the tree is first
                        // loaded.
                        mEntryDests.ElementFactory = ElementFactories.NamedDestinationFactory;
                    }
                }
                return mEntryDests;
            }
            set
            {
                // The value SetElement returns becomes the cache, so later reads return that
                // object rather than value itself.
                mEntryDests = SetElement(am.bkj(1512990932), false, null, value);
            }
        }

        public NameTreeNodeElement<FormXObjectElement> EntryAP
        {
            get
            {
                if (mEntryAP == null)
                {
                    mEntryAP = GetElement<NameTreeNodeElement<FormXObjectElement>>(am.bkj(1512976453), false, null);
                    if (mEntryAP != null)
                    {
                        // The remaining trees get a null ElementFactory when first loaded, so
                        // their leaves get no custom factory from this class.
                        mEntryAP.ElementFactory = null;
                    }
                }
                return mEntryAP;
            }
            set
            {
                mEntryAP = SetElement(am.bkj(1512976453), false, null, value);
            }
        }

        public NameTreeNodeElement<JavaScriptActionElement> EntryJavaScript
        {
            get
            {
                if (mEntryJavaScript == null)
                {
                    mEntryJavaScript = GetElement<NameTreeNodeElement<JavaScriptActionElement>>(am.bkj(1512993034), false, null);
                    if (mEntryJavaScript != null)
                    {
                        mEntryJavaScript.ElementFactory = null;
                    }
                }
                return mEntryJavaScript;
            }
            set
            {
                mEntryJavaScript = SetElement(am.bkj(1512993034), false, null, value);
            }
        }

        public NameTreeNodeElement<PageObjectElement> EntryPages
        {
            get
            {
                if (mEntryPages == null)
                {
                    mEntryPages = GetElement<NameTreeNodeElement<PageObjectElement>>(am.bkj(1512991566), false, null);
                    if (mEntryPages != null)
                    {
                        mEntryPages.ElementFactory = null;
                    }
                }
                return mEntryPages;
            }
            set
            {
                mEntryPages = SetElement(am.bkj(1512991566), false, null, value);
            }
        }

        public NameTreeNodeElement<PageObjectElement> EntryTemplates
        {
            get
            {
                if (mEntryTemplates == null)
                {
                    mEntryTemplates = GetElement<NameTreeNodeElement<PageObjectElement>>(am.bkj(1513010241), false, null);
                    if (mEntryTemplates != null)
                    {
                        mEntryTemplates.ElementFactory = null;
                    }
                }
                return mEntryTemplates;
            }
            set
            {
                mEntryTemplates = SetElement(am.bkj(1513010241), false, null, value);
            }
        }

        public NameTreeNodeElement<WebCaptureContentSetElement> EntryIDS
        {
            get
            {
                if (mEntryIDS == null)
                {
                    mEntryIDS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkj(1513005288), false, null);
                    if (mEntryIDS != null)
                    {
                        mEntryIDS.ElementFactory = null;
                    }
                }
                return mEntryIDS;
            }
            set
            {
                mEntryIDS = SetElement(am.bkj(1513005288), false, null, value);
            }
        }

        public NameTreeNodeElement<WebCaptureContentSetElement> EntryURLS
        {
            get
            {
                if (mEntryURLS == null)
                {
                    mEntryURLS = GetElement<NameTreeNodeElement<WebCaptureContentSetElement>>(am.bkj(1513005286), false, null);
                    if (mEntryURLS != null)
                    {
                        mEntryURLS.ElementFactory = null;
                    }
                }
                return mEntryURLS;
            }
            set
            {
                mEntryURLS = SetElement(am.bkj(1513005286), false, null, value);
            }
        }

        public NameTreeNodeElement<FileSpecificationElement> EntryEmbeddedFiles
        {
            get
            {
                if (mEntryEmbeddedFiles == null)
                {
                    mEntryEmbeddedFiles = GetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkj(1512965840), false, null);
                    if (mEntryEmbeddedFiles != null)
                    {
                        mEntryEmbeddedFiles.ElementFactory = null;
                    }
                }
                return mEntryEmbeddedFiles;
            }
            set
            {
                mEntryEmbeddedFiles = SetElement(am.bkj(1512965840), false, null, value);
            }
        }

        public NameTreeNodeElement<SlideshowElement> EntryAlternatePresentations
        {
            get
            {
                if (mEntryAlternatePresentations == null)
                {
                    mEntryAlternatePresentations = GetElement<NameTreeNodeElement<SlideshowElement>>(am.bkj(1513005309), false, null);
                    if (mEntryAlternatePresentations != null)
                    {
                        mEntryAlternatePresentations.ElementFactory = null;
                    }
                }
                return mEntryAlternatePresentations;
            }
            set
            {
                mEntryAlternatePresentations = SetElement(am.bkj(1513005309), false, null, value);
            }
        }

        public NameTreeNodeElement<RenditionElement> EntryRenditions
        {
            get
            {
                if (mEntryRenditions == null)
                {
                    mEntryRenditions = GetElement<NameTreeNodeElement<RenditionElement>>(am.bkj(1513005851), false, null);
                    if (mEntryRenditions != null)
                    {
                        mEntryRenditions.ElementFactory = null;
                    }
                }
                return mEntryRenditions;
            }
            set
            {
                mEntryRenditions = SetElement(am.bkj(1513005851), false, null, value);
            }
        }

        public NameTreeNodeElement<StreamElement> EntryXFAResources
        {
            get
            {
                if (mEntryXFAResources == null)
                {
                    mEntryXFAResources = GetElement<NameTreeNodeElement<StreamElement>>(am.bkj(1513005278), false, null);
                    if (mEntryXFAResources != null)
                    {
                        mEntryXFAResources.ElementFactory = null;
                    }
                }
                return mEntryXFAResources;
            }
            set
            {
                mEntryXFAResources = SetElement(am.bkj(1513005278), false, null, value);
            }
        }
        #endregion 'Properties'

        #region Public methods (1)
        /// <summary>
        /// Call this after the underlying dictionary changes by other means; each property will
        /// then reread its entry and, for EntryDests, reapply the factory.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryDests = null;
            mEntryAP = null;
            mEntryJavaScript = null;
            mEntryPages = null;
            mEntryTemplates = null;
            mEntryIDS = null;
            mEntryURLS = null;
            mEntryEmbeddedFiles = null;
            mEntryAlternatePresentations = null;
            mEntryRenditions = null;
            mEntryXFAResources = null;
        }
        #endregion 'Public methods'
    }
}
