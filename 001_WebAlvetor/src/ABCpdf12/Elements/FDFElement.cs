/*
 * Wraps a PDF dictionary atom so each entry of the FDF dictionary can be read and written through
 * a typed property. Dictionary, array and stream entries are fetched lazily from the underlying
 * dictionary and cached in protected fields. Setters write through to the dictionary and store
 * whatever element the base set helper returns. String and name entries are read and written
 * directly each time. Validate walks every entry in a fixed order, checks counts, allowed values
 * and indirectness, and recurses into nested elements. ClearCache drops the cached fields so the
 * next property read re-fetches from the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    ///  <para>A <c>FDFElement</c> holds information contained in the <c>FDFDictionary</c> of PDF file.</para>
    ///  <para>You can navigate directly to PDF Reference 1.6 - Table 8.82 (page 823) on the web at Adobe.com</para>
    /// </summary>
    public class FDFElement: Element 
        {
        /// <summary>
        /// Leaves the element unattached; the other constructors chain here before attaching to an
        /// atom, an indirect object or a new dictionary.
        /// </summary>
        public FDFElement()
            {
            }
        /// <summary>
        /// Fails with ArgumentException when Assign rejects the atom, including any atom that is
        /// not a DictAtom, because of the override below.
        /// </summary>
        public FDFElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
            }
        /// <summary>
        /// Attaches to an existing indirect object and throws ArgumentException when Assign returns
        /// false.
        /// </summary>
        public FDFElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
            }
        /// <summary>
        /// Builds a new element in the same host as relation; options decides whether the new
        /// dictionary is written indirectly or directly.
        /// </summary>
        public FDFElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
                {
                // Only Indirect and Direct change the flag; with CreationOptions.Default, Indirect
                // keeps whatever value it already had before Create runs.
                if (options == CreationOptions.Indirect) Indirect = true;
                if (options == CreationOptions.Direct) Indirect = false;
                Create(relation.Host);
                }
        private static class FactoryCache {
            public static WebAlvetor.ABCpdf12.Elements.Element.Factory FileSpecificationFactory;
            public static WebAlvetor.ABCpdf12.Elements.Element.Factory FDFJavaScriptFactory;
            }
        /// <summary>
        /// Copies an Atom into this element overwriting contents.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
            {
            // Short-circuits, so the DictAtom test only runs after the base assignment succeeds; a
            // non-dictionary atom yields false even though the base call succeeded.
            return base.Assign(atom, host) && Atom is DictAtom;
            }
        /// <summary>
        /// Clones the element
        /// </summary>
        public override object Clone()
            {
            // Passes the current Indirect flag so the copy is stored the same way as the original.
            return Element.Clone<FDFElement>(this, this.Indirect);
            }
        /// <summary>
        /// Returns the version of the PDF specification an entry is defined in.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
            {
            // The base class answers first; a result other than default(PDFVersion) means the base
            // already knows the entry, and the checks below are skipped.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) return version;
            // The keys used by EntryF, EntryID, EntryFields and EntryStatus all map to PDF 1.0.
            if (entry == am.bkj(1512980394)) return PDFVersion.PDF10;
            if (entry == am.bkj(1512997238)) return PDFVersion.PDF10;
            if (entry == am.bkj(1513011008)) return PDFVersion.PDF10;
            if (entry == am.bkj(1513011037)) return PDFVersion.PDF10;
            // The keys used by EntryPages, EntryEncoding and EntryAnnots map to PDF 1.3.
            if (entry == am.bkj(1512991566)) return PDFVersion.PDF13;
            if (entry == am.bkj(1512964595)) return PDFVersion.PDF13;
            if (entry == am.bkj(1512964983)) return PDFVersion.PDF13;
            // The keys used by EntryDifferences, EntryTarget, EntryEmbeddedFDFs and
            // EntryJavaScript map to PDF 1.4.
            if (entry == am.bkj(1513011145)) return PDFVersion.PDF14;
            if (entry == am.bkj(1513011724)) return PDFVersion.PDF14;
            if (entry == am.bkj(1513010990)) return PDFVersion.PDF14;
            if (entry == am.bkj(1512993034)) return PDFVersion.PDF14;
            // Any other key falls through and returns the base result, which is
            // default(PDFVersion) here.
            return version;
            }
        /// <summary>
        /// Validates the content of the element.
        /// </summary>
        public override void Validate(Validation validation)
            {
            try 
                {
                // Returning here still runs the finally block, so Finish is called and
                // ValidationContext is reset even when Start refuses this element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Child arrays copy this context while they are walked, and the Differences check
                // reports through it.
                this.ValidationContext = validation;
                // Each Start call names the entry that the following checks belong to, in the same
                // order as the properties are declared.
                validation.Start(am.bkj(1512980394));
                if (EntryF is FileSpecificationElement n_F) n_F.Validate(validation);
                validation.Start(am.bkj(1512997238));
                // Reading EntryID fetches and caches mEntryID, which the lines below rely on being
                // non-null when the pattern matches.
                if (EntryID is IList<String> a_ID)
                    {
                    var a_ID_l = a_ID.Count;
                    // The entry is expected to hold exactly two strings; for example, three items
                    // give ReportIncorrectNumberOfEntries(2, 3).
                    if (a_ID_l != 2) validation.ReportIncorrectNumberOfEntries(2, a_ID_l);
                    try
                        {
                        // The array borrows this element's context only for the length of the
                        // walk; the finally block clears it again even if an item throws.
                        this.mEntryID.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < a_ID_l; i++)
                            {
                            var item = a_ID[i];
                            }
                        }
                    finally
                        {
                        this.mEntryID.ValidationContext = null;
                        }
                    }
                validation.Start(am.bkj(1513011008));
                // Each non-null field dictionary validates itself recursively against the same
                // validation object.
                if (EntryFields is ArrayElement<FDFFieldElement> a_Fields)
                    {
                    var a_Fields_n = a_Fields.Count;
                    try
                        {
                        this.mEntryFields.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < a_Fields_n; i++)
                            {
                            var item = a_Fields[i];
                            if (item != null) item.Validate(validation);
                            }
                        }
                    finally
                        {
                        this.mEntryFields.ValidationContext = null;
                        }
                    }
                validation.Start(am.bkj(1513011037));
                var n_Status = this.EntryStatus;
                validation.Start(am.bkj(1512991566));
                if (EntryPages is ArrayElement<FDFPageElement> a_Pages)
                    {
                    var a_Pages_n = a_Pages.Count;
                    try
                        {
                        this.mEntryPages.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < a_Pages_n; i++)
                            {
                            var item = a_Pages[i];
                            if (item != null) item.Validate(validation);
                            }
                        }
                    finally
                        {
                        this.mEntryPages.ValidationContext = null;
                        }
                    }
                validation.Start(am.bkj(1512964595));
                // A null encoding passes, and so does any of the six listed names; any other name
                // is reported as an incorrect value.
                if (EntryEncoding is var n_Encoding)
                    {
                    if (!(n_Encoding == am.bkj(1513011005)) && !(n_Encoding == am.bkj(1513010950)) && !(n_Encoding == am.bkj(1513010962)) && !(n_Encoding == am.bkj(1513010412)) && !(n_Encoding == am.bkj(1513010426)) && !(n_Encoding == am.bkj(1513010416)) && n_Encoding != null) validation.ReportIncorrectEntryValue(n_Encoding);
                    }
                validation.Start(am.bkj(1512964983));
                if (EntryAnnots is ArrayElement<AnnotationElement> a_Annots)
                    {
                    var a_Annots_n = a_Annots.Count;
                    try
                        {
                        this.mEntryAnnots.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < a_Annots_n; i++)
                            {
                            var item = a_Annots[i];
                            if (item != null) item.Validate(validation);
                            }
                        }
                    finally
                        {
                        this.mEntryAnnots.ValidationContext = null;
                        }
                    }
                validation.Start(am.bkj(1513011145));
                // The stream also validates its own content after the indirectness check.
                if (EntryDifferences is StreamElement n_Differences)
                    {
                    // A null Ref means the stream is not stored as an indirect object, which is
                    // reported because the Differences entry is expected to be indirect.
                    if (n_Differences.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    n_Differences.Validate(validation);
                    }
                validation.Start(am.bkj(1513011724));
                var n_Target = this.EntryTarget;
                validation.Start(am.bkj(1513010990));
                if (EntryEmbeddedFDFs is ArrayElement<FileSpecificationElement> a_EmbeddedFDFs)
                    {
                    var a_EmbeddedFDFs_n = a_EmbeddedFDFs.Count;
                    try
                        {
                        this.mEntryEmbeddedFDFs.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < a_EmbeddedFDFs_n; i++)
                            {
                            var item = a_EmbeddedFDFs[i];
                            if (item != null) item.Validate(validation);
                            }
                        }
                    finally
                        {
                        this.mEntryEmbeddedFDFs.ValidationContext = null;
                        }
                    }
                validation.Start(am.bkj(1512993034));
                // The JavaScript dictionary is validated only when present and of the expected
                // element type.
                if (EntryJavaScript is FDFJavaScriptElement n_JavaScript) n_JavaScript.Validate(validation);
                }
            catch (Exception ex)
                {
                // Any exception from a nested check is reported against this element instead of
                // escaping, so the remaining checks are skipped but validation of other elements
                // continues.
                validation.ReportException(this, ex);
                }
            finally
                {
                // Cleared so the context does not outlive this pass; Finish pairs with the Start
                // call at the top.
                this.ValidationContext = null;
                validation.Finish(this);
                }
            }
        /// <summary>
        ///  <para>A <c>FileSpecificationElement</c> holds the file that is to be overwritten.</para>
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        /// <summary>
        /// The getter returns the cached element, reading the dictionary only while mEntryF is
        /// null; ClearCache forces a re-read.
        /// </summary>
        public FileSpecificationElement EntryF
            {
            get
                {
                // A missing entry leaves the field null, so the dictionary is read again on the
                // next access.
                if (this.mEntryF == null) this.mEntryF = this.GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
                return this.mEntryF;
                }
            set
                {
                // The helper writes the value into the dictionary, and its return value becomes
                // the new cached element.
                this.mEntryF = this.SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
                }
            }
        /// <summary>
        ///  <para>The semantics of this entry are undefined. Writes the values as direct but this may not be appropriate, check description for specifics.</para>
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<String> mEntryID;
        /// <summary>
        /// Exposes the entry as a list of strings backed by an atomic array element that is cached
        /// in mEntryID.
        /// </summary>
        public IList<String> EntryID
            {
            get
                {
                // Strings are read as atomic values, not as wrapped elements, so no element
                // factory is involved.
                if (mEntryID == null) this.mEntryID = this.GetAtomicArrayElement<String>(am.bkj(1512997238), false, AtomicTypes.Strings);
                return mEntryID;
                }
            set
                {
                // The current cached array is passed in alongside the new value, and the helper's
                // return value replaces the cache.
                this.mEntryID = this.SetAtomicArrayElement<String>(am.bkj(1512997238), AtomicTypes.Strings, mEntryID, value);
                }
            }
        /// <summary>
        ///  <para>An array of dictionaries representing the form fields in the FDF's document to be updated.</para>
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FDFFieldElement> mEntryFields;
        public ArrayElement<FDFFieldElement> EntryFields
            {
            get
                {
                // No factory is supplied, so items are created as FDFFieldElement from the generic
                // argument alone.
                if (this.mEntryFields == null) this.mEntryFields = this.GetArrayElement<FDFFieldElement>(am.bkj(1513011008), false, false, false, null);
                return this.mEntryFields;
                }
            set
                {
                this.mEntryFields = this.SetArrayElement<FDFFieldElement>(am.bkj(1513011008), false, false, false, null, value);
                }
            }
        /// <summary>
        ///  <para>A string status about the FDF executation.</para>
        /// </summary>
        public String EntryStatus
            {
            get
                {
                // Not cached; each read and write goes straight to the dictionary.
                return this.GetString(am.bkj(1513011037));
                }
            set
                {
                this.SetString(am.bkj(1513011037), value);
                }
            }
        /// <summary>
        ///  <para>An array of dictionaries that provide additional information about the contents of PDF document pages.</para>
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FDFPageElement> mEntryPages;
        public ArrayElement<FDFPageElement> EntryPages
            {
            get
                {
                if (this.mEntryPages == null) this.mEntryPages = this.GetArrayElement<FDFPageElement>(am.bkj(1512991566), false, false, false, null);
                return this.mEntryPages;
                }
            set
                {
                this.mEntryPages = this.SetArrayElement<FDFPageElement>(am.bkj(1512991566), false, false, false, null, value);
                }
            }
        /// <summary>
        ///  <para>An encoding name that should be used when converting the Value entries in Fields dictionary to PDF text strings.</para>
        /// </summary>
        public String EntryEncoding
            {
            get
                {
                // Stored as a PDF name, not a string; Validate limits it to six allowed names.
                return this.GetName(am.bkj(1512964595));
                }
            set
                {
                this.SetName(am.bkj(1512964595), value);
                }
            }
        /// <summary>
        ///  <para>An array of dictionaries that represent the document's annotations.</para>
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<AnnotationElement> mEntryAnnots;
        public ArrayElement<AnnotationElement> EntryAnnots
            {
            get
                {
                // Uses the autodetect factory, so the element created for each item is chosen per
                // item instead of fixed to one type.
                if (this.mEntryAnnots == null) this.mEntryAnnots = this.GetArrayElement<AnnotationElement>(am.bkj(1512964983), false, false, false, ElementFactories.AutodetectFactory);
                return this.mEntryAnnots;
                }
            set
                {
                this.mEntryAnnots = this.SetArrayElement<AnnotationElement>(am.bkj(1512964983), false, false, false, ElementFactories.AutodetectFactory, value);
                }
            }
        /// <summary>
        ///  <para>A stream that holds the differences to apply to the document.</para>
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected StreamElement mEntryDifferences;
        public StreamElement EntryDifferences
            {
            get
                {
                // Unlike the other element entries, the second argument here is true.
                if (mEntryDifferences == null) this.mEntryDifferences = this.GetElement<StreamElement>(am.bkj(1513011145), true, null); 
                return this.mEntryDifferences;
                }
            set
                {
                this.mEntryDifferences = this.SetElement<StreamElement>(am.bkj(1513011145), true, null, value);
                }
            }
        /// <summary>
        ///  <para>A file specification identifying the PDF file that should be targeted by the form submission.</para>
        /// </summary>
        public String EntryTarget
            {
            get
                {
                // Read as a plain string, so no FileSpecificationElement is built for it even
                // though the description calls it a file specification.
                return this.GetString(am.bkj(1513011724));
                }
            set
                {
                this.SetString(am.bkj(1513011724), value);
                }
            }
        /// <summary>
        ///  <para>An array of file specifications that represent other members of a collection of FDF files.</para>
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryEmbeddedFDFs;
        public ArrayElement<FileSpecificationElement> EntryEmbeddedFDFs
            {
            get
                {
                if (this.mEntryEmbeddedFDFs == null) this.mEntryEmbeddedFDFs = this.GetArrayElement<FileSpecificationElement>(am.bkj(1513010990), false, false, false, ElementFactories.FileSpecificationFactory);
                return this.mEntryEmbeddedFDFs;
                }
            set
                {
                this.mEntryEmbeddedFDFs = this.SetArrayElement<FileSpecificationElement>(am.bkj(1513010990), false, false, false, ElementFactories.FileSpecificationFactory, value);
                }
            }
        /// <summary>
        ///  <para>A dictionary holding the document's JavaScript.</para>
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FDFJavaScriptElement mEntryJavaScript;
        public FDFJavaScriptElement EntryJavaScript
            {
            get
                {
                if (mEntryJavaScript == null) this.mEntryJavaScript = this.GetElement<FDFJavaScriptElement>(am.bkj(1512993034), false, null); 
                return this.mEntryJavaScript;
                }
            set
                {
                this.mEntryJavaScript = this.SetElement<FDFJavaScriptElement>(am.bkj(1512993034), false, null, value);
                }
            }
        /// <summary>
        /// Clears cached intermediate objects used to process this element.
        /// </summary>
        public override void ClearCache()
            {
            // Only the entries backed by cached fields are reset; Status, Encoding and Target are
            // never cached and need no reset.
            base.ClearCache();
            // Nulling each field makes the next property read fetch a fresh element from the
            // dictionary.
            this.mEntryF = null;
            this.mEntryID = null;
            this.mEntryFields = null;
            this.mEntryPages = null;
            this.mEntryAnnots = null;
            this.mEntryDifferences = null;
            this.mEntryEmbeddedFDFs = null;
            this.mEntryJavaScript = null;
            }
        }
    }
