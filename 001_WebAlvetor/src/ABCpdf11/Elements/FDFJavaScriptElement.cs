/*
 * Wraps a PDF dictionary as a typed element for JavaScript entries, exposing BeforeDoc, AfterDoc
 * and AfterPermsReady (each a string or a text stream) and Docs (an array). Each getter reads its
 * key from the dictionary on first use, resolves it through Host, and caches the resulting element
 * in a protected field. Setters write through SetElement or SetArrayElement and cache whatever
 * those return. ClearCache drops every cached field, so the next read re-parses the dictionary.
 * Validate walks the four entries in a fixed order with ValidationContext set, and GetEntryVersion
 * reports the PDF version for each key.
 */
using System;
using WebAlvetor.ABCpdf11;



using Args = System.ComponentModel.CancelEventArgs;
using a = WebAlvetor.ABCpdf11.Atoms; using System.Diagnostics;
using w = WebAlvetor.ABCpdf11.Objects;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf11.Elements
{
    public class FDFJavaScriptElement : Element
    {
        /// <summary>
        /// Cache for the BeforeDoc getter; null means either not yet read or absent from the
        /// dictionary, and an absent key is looked up again on every get.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryBefore;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryAfter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryAfterPermsReady;
        /// <summary>
        /// Cache for the Docs array; Validate sets ValidationContext on this field directly, so it
        /// must be the same instance that EntryDoc returned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryDoc;

        #region Constructors

        public FDFJavaScriptElement() { }
        /// <summary>
        /// Throws ArgumentException whenever Assign returns false, which includes any atom that is
        /// not a dictionary.
        /// </summary>
        public FDFJavaScriptElement(a::Atom atom, w::IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new System.ArgumentException("atom");
        }
        public FDFJavaScriptElement(w::IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new System.ArgumentException("obj");
        }
        /// <summary>
        /// Only relation.Host is used, so a null relation throws NullReferenceException; with
        /// CreationOptions.Default, Indirect keeps its existing value.
        /// </summary>
        public FDFJavaScriptElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Public

        /// <summary>
        /// The atom is accepted only if the base accepts it and the resulting Atom is a DictAtom;
        /// an array or string atom yields false.
        /// </summary>
        public override bool Assign(a::Atom atom, w::IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is a::DictAtom;
        }
        /// <summary>
        /// Delegates to the generic clone helper and carries over this element's Indirect setting.
        /// </summary>
        public override object Clone() { return Element.Clone<FDFJavaScriptElement>(this, this.Indirect); }
        /// <summary>
        /// A non-default version from the base class wins; otherwise the name is matched by length
        /// and then by exact text, so "Docs" (length 4) gives PDF10, while "Doc" (length 3) or null
        /// (length 0) falls through to default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) return version;
            switch ((entry ?? string.Empty).Length)
            {
                case (9):
                    if (entry == "BeforeDoc") return PDFVersion.PDF10;
                    break;
                case (8):
                    if (entry == "AfterDoc") return PDFVersion.PDF10;
                    break;
                case (4):
                    if (entry == "Docs") return PDFVersion.PDF10;
                    break;
                case (15):
                    if (entry == "AfterPermsReady") return PDFVersion.PDF16;
                    break;
                default:
                    break;
            }
            return default(PDFVersion);
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // The return runs inside the try, so the finally block still calls
                // validation.Finish and clears ValidationContext even when Start declines this
                // element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // The context stays set across all four entries and is cleared in the outer
                // finally.
                this.ValidationContext = validation;
                // BeforeDoc
                validation.Start("BeforeDoc");
                {
                    Element e = EntryBefore;
                    if (e != null)
                        if (e.Atom is a::StringAtom)
                        {
                            a::StringAtom f = (a::StringAtom)e.Atom;
                            string g = f.Text;
                        }
                    // A string entry and a text-stream entry are both validated through their own
                    // Validate method.
                    if ((e != null)) e.Validate(validation);
                }
                // AfterDoc
                validation.Start("AfterDoc");
                {
                    Element e = EntryAfter;
                    if (e != null)
                        if (e.Atom is a::StringAtom)
                        {
                            a::StringAtom f = (a::StringAtom)e.Atom;
                            string g = f.Text;
                        }
                    if ((e != null)) e.Validate(validation);
                }
                // AfterPermsReady
                validation.Start("AfterPermsReady");
                {
                    Element e = EntryAfterPermsReady;
                    if (e != null)
                        if (e.Atom is a::StringAtom)
                        {
                            a::StringAtom f = (a::StringAtom)e.Atom;
                            string g = f.Text;
                        }
                    if ((e != null)) e.Validate(validation);
                }
                // Docs
                validation.Start("Docs");
                {
                    // Reading EntryDoc here fills mEntryDoc, which the try block below relies on
                    // when it sets the array's context.
                    ArrayElement<Element> cl = EntryDoc;
                    if (cl != null)
                    {
                        // The count is read once, so the loop walks the items present at this
                        // point; null items are skipped.
                        int dm = cl.Count;
                        try
                        {
                            this.mEntryDoc.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < dm; i++)
                            {
                                Element dn = cl[i];
                                if (dn != null)
                                    dn.Validate(validation);
                            }
                        }
                        finally
                        {
                            // The array's context is reset even if a child throws, and that
                            // exception then reaches the outer catch and is reported against this
                            // element.
                            this.mEntryDoc.ValidationContext = null;
                        }
                    }
                }
            }
            catch (System.Exception j) { validation.ReportException(this, j); }
            finally
            {
                // Clearing the context here means a later standalone use of the element does not
                // inherit this validation run.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Accessors

        /// <summary>Get or set BEFOREDOC (Indirect)
        /// <para>
        /// A JavaScript action to be performed before the opening of any document.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public Element EntryBefore
        {
            get
            {
                // The cache is filled only when the resolved atom is non-null, so a missing or
                // unresolvable BeforeDoc returns null.
                if (mEntryBefore == null)
                {
                    // The raw atom may be a reference; it is resolved to decide the element type,
                    // but a string element is built over the unresolved atom.
                    a::Atom at = DictAtom["BeforeDoc"];
                    a::Atom atom = Host.Resolve(at);
                    if (atom != null)
                    {
                        // A string atom becomes a plain Element, and anything else is read as a
                        // TextStreamElement with the second argument true.
                        if (atom is a::StringAtom) mEntryBefore = new Element(at, Host);
                        else mEntryBefore = GetElement<TextStreamElement>("BeforeDoc", true, null);
                    }
                }
                return mEntryBefore;
            }
            set
            {
                // A string value is stored with the second argument false, a TextStreamElement or
                // any other non-null element with true (other elements through the autodetect
                // factory), and null goes to SetElement with a null value; the cache always holds
                // the returned element.
                if (value != null && value.Atom is a::StringAtom) mEntryBefore = SetElement<Element>("BeforeDoc", false, ElementFactories.AutodetectFactory, value);
                else if (value is TextStreamElement) mEntryBefore = SetElement<TextStreamElement>("BeforeDoc", true, null, value as TextStreamElement);
                else if (value != null) mEntryBefore = SetElement<Element>("BeforeDoc", true, ElementFactories.AutodetectFactory, value);
                else mEntryBefore = SetElement<Element>("BeforeDoc", false, null, null);
            }
        }

        /// <summary>Get or set AFTERDOC (Indirect)
        /// <para>
        /// A JavaScript action to be performed after the opening of all documents.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public Element EntryAfter
        {
            get
            {
                // Same pattern as BeforeDoc: resolve, then choose a string Element or a
                // TextStreamElement, leaving the cache null when the key is absent.
                if (mEntryAfter == null)
                {
                    a::Atom at = DictAtom["AfterDoc"];
                    a::Atom atom = Host.Resolve(at);
                    if (atom != null)
                    {
                        if (atom is a::StringAtom) mEntryAfter = new Element(at, Host);
                        else mEntryAfter = GetElement<TextStreamElement>("AfterDoc", true, null);
                    }
                }
                return mEntryAfter;
            }
            set
            {
                // The branch order matters: the string-atom test runs before the TextStreamElement
                // test, so a string value never takes the stream path.
                if (value != null && value.Atom is a::StringAtom) mEntryAfter = SetElement<Element>("AfterDoc", false, ElementFactories.AutodetectFactory, value);
                else if (value is TextStreamElement) mEntryAfter = SetElement<TextStreamElement>("AfterDoc", true, null, value as TextStreamElement);
                else if (value != null) mEntryAfter = SetElement<Element>("AfterDoc", true, ElementFactories.AutodetectFactory, value);
                else mEntryAfter = SetElement<Element>("AfterDoc", false, null, null);
            }
        }

        /// <summary>Get or set AFTERPERMSREADY (Indirect)
        /// <para>
        /// A JavaScript action to be performed after the permissions have been established. This action may also be executed any time a reevaluation is desired due to a permissions change.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public Element EntryAfterPermsReady
        {
            get
            {
                // Same lookup as BeforeDoc, applied to the AfterPermsReady key, which
                // GetEntryVersion marks as PDF16.
                if (mEntryAfterPermsReady == null)
                {
                    a::Atom at = DictAtom["AfterPermsReady"];
                    a::Atom atom = Host.Resolve(at);
                    if (atom != null)
                    {
                        if (atom is a::StringAtom) mEntryAfterPermsReady = new Element(at, Host);
                        else mEntryAfterPermsReady = GetElement<TextStreamElement>("AfterPermsReady", true, null);
                    }
                }
                return mEntryAfterPermsReady;
            }
            set
            {
                // Same branch order as the other script setters, keyed on AfterPermsReady.
                if (value != null && value.Atom is a::StringAtom) mEntryAfterPermsReady = SetElement<Element>("AfterPermsReady", false, ElementFactories.AutodetectFactory, value);
                else if (value is TextStreamElement) mEntryAfterPermsReady = SetElement<TextStreamElement>("AfterPermsReady", true, null, value as TextStreamElement);
                else if (value != null) mEntryAfterPermsReady = SetElement<Element>("AfterPermsReady", true, ElementFactories.AutodetectFactory, value);
                else mEntryAfterPermsReady = SetElement<Element>("AfterPermsReady", false, null, null);
            }
        }

        /// <summary>Get or set DOCS (Indirect)
        /// <para>
        /// An array defining a set of external documents referenced by a script. Each open document within the application has a unique identifier. Each array element is a stream whose name is the identifier of the document and whose contents are the FDF data of that document. The file specification for the identifier is used to open a new instance of the document.
        /// </para>
        /// ABCpdf generates an exception if a value failing validation is set.</summary>
        public ArrayElement<Element> EntryDoc
        {
            get
            {
                // Reads the Docs key with a null factory and the three flags false, so items come
                // back as untyped Elements.
                if (mEntryDoc == null) mEntryDoc = GetArrayElement<Element>("Docs", false, false, false, null);
                return mEntryDoc;
            }
            // The cache takes whatever SetArrayElement returns, keeping mEntryDoc in step with the
            // dictionary for Validate.
            set { mEntryDoc = SetArrayElement<Element>("Docs", false, false, false, null, value); }
        }

        #endregion
        #region ClearCache

        /// <summary>
        /// Call this after the dictionary has changed other than through these setters, or the
        /// getters keep returning stale cached elements.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            this.mEntryBefore = null;
            this.mEntryAfter = null;
            this.mEntryAfterPermsReady = null;
            this.mEntryDoc = null;
        }

        #endregion

        private static class ScriptFactories
        {
            public static Element.Factory ScriptFactory;
        }

        #endregion
    }
}
