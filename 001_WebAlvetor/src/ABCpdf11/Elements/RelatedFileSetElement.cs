using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// RelatedFileSet (PDF 2.0) Element. 
    /// </summary>
    public class RelatedFileSetElement : Element
    {
        /// <summary>
        /// Per-class factory table, so every array entry in this set builds its items through the
        /// same related-file-set factory.
        /// </summary>
        static class Delegates
        {
            /// <summary>
            /// All five entries (F, UF, DOS, Mac, Unix) share this one factory, so changing it
            /// changes how the items of every array are built.
            /// </summary>
            public static readonly Element.Factory F = ElementFactories.RelatedFileSetFactory;
        }

        // child element fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryF;
        /// <summary>
        /// Lazily filled cache for the UF array; ClearCache resets it to null so the next read
        /// rebuilds it from the dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryUF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryDOS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryMac;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryUnix;

        /// <summary>
        /// Constructs an unattached RelatedFileSet. 
        /// </summary>
        public RelatedFileSetElement()
        {
        }

        /// <summary>
        /// Constructs and attaches a RelatedFileSet from an existing Atom and IndirectObject.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">The IndirectObject containing the Atom.</param>
        public RelatedFileSetElement(Atom atom, IndirectObject host) : this()
        {
            // Assign succeeds only when the atom is a dictionary, so a non-dictionary atom ends in
            // an ArgumentException and no half-attached element is returned.
            if (Assign(atom, host)) return;
            throw new ArgumentException(Helpers.GetString("NotDerivedFromTarget"));
        }

        /// <summary>
        /// Constructs and attaches a RelatedFileSet to an existing low level IndirectObject.
        /// </summary>
        /// <param name="obj">An existing low level IndirectObject.</param>
        public RelatedFileSetElement(IndirectObject obj) : this()
        {
            // A host object whose content is not a suitable dictionary is rejected with an
            // exception rather than returned unattached.
            if (Assign(obj)) return;
            throw new ArgumentException(Helpers.GetString("NotTarget"));
        }

        /// <summary>
        /// Constructs and attaches a RelatedFileSet to an existing Element.
        /// </summary>
        /// <param name="relation">An attached Element.</param>
        /// <param name="options">Creation options: Default, Direct, or Indirect.</param>
        public RelatedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves the Indirect setting unchanged; only an explicit Indirect or Direct
            // option overrides it before Create runs.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new dictionary is created in the document of the related element, which must
            // already be attached, since its Host is read here.
            Create(relation.Host);
        }

        /// <summary>
        /// Low level constructor initialization.
        /// Do not override.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">The IndirectObject containing the Atom.</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first; the dictionary check is applied to the Atom it sets,
            // so both must hold for a true result.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Implementation of ICloneable.Clone.
        /// </summary>
        /// <returns>A deep copy of the object.</returns>
        public override object Clone()
        {
            // Cloning keeps the current Indirect setting, so an indirect original yields an
            // indirect copy.
            return Element.Clone<RelatedFileSetElement>(this, Indirect);
        }

        /// <summary>
        /// Returns the minimum PDF version for specifications of this entry.
        /// </summary>
        /// <param name="entry">The entry name in question.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Versions defined by the base class win; this switch is consulted only for entries
            // the base leaves undefined.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != Element.PDFVersionNotDefined)
                return result;
            switch (entry)
            {
                case "F":
                    result = PDFVersion.PDF13;
                    break;
                case "UF":
                    result = PDFVersion.PDF17;
                    break;
                case "DOS":
                    // DOS, Mac and Unix carry the PDF 1.3 minimum combined with obsolescent-in-1.7
                    // and deprecated-in-2.0 flags, so a check can report both availability and
                    // deprecation.
                    result = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                    break;
                case "Mac":
                    result = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                    break;
                case "Unix":
                    result = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                    break;
            }
            // An entry not listed here returns the not-defined value from the base class
            // unchanged.
            return result;
        }

        /// <summary>
        /// Internal validation mechanism for validating a document.
        /// Do not call directly.
        /// </summary>
        /// <param name="validation">A Validation instance.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start means this element should not be validated again or at all; the
                // finally block still calls Finish.
                if (!validation.Start(this))
                    return;
                base.Validate(validation); // version and extension
                // Child elements read this context while being validated; it is cleared in the
                // finally block so it never outlives this call.
                ValidationContext = validation; // permit child element validation

                // F
                validation.Start("F");
                var entryF = EntryF;
                if (entryF != null)
                {
                    // The count is read once before the loop, so the loop covers the items present
                    // when validation of this entry began.
                    var countJ = entryF.Count;
                    try
                    {
                        // The array gets the parent context only for the duration of its items'
                        // validation and is reset in finally even if an item throws.
                        mEntryF.ValidationContext = ValidationContext;
                        for (var j = 0; j < countJ; j++)
                        {
                            var elementJ = entryF[j];
                            // Null items are skipped rather than reported, so an empty or sparse
                            // array raises nothing here.
                            if (elementJ != null)
                                elementJ.Validate(validation);
                        }
                    }
                    finally { mEntryF.ValidationContext = null; }
                }

                // UF
                validation.Start("UF");
                var entryUF = EntryUF;
                if (entryUF != null)
                {
                    var countJ = entryUF.Count;
                    try
                    {
                        mEntryUF.ValidationContext = ValidationContext;
                        for (var j = 0; j < countJ; j++)
                        {
                            var elementJ = entryUF[j];
                            if (elementJ != null)
                                elementJ.Validate(validation);
                        }
                    }
                    finally { mEntryUF.ValidationContext = null; }
                }

                // DOS
                validation.Start("DOS");
                var entryDOS = EntryDOS;
                if (entryDOS != null)
                {
                    var countJ = entryDOS.Count;
                    try
                    {
                        mEntryDOS.ValidationContext = ValidationContext;
                        for (var j = 0; j < countJ; j++)
                        {
                            var elementJ = entryDOS[j];
                            if (elementJ != null)
                                elementJ.Validate(validation);
                        }
                    }
                    finally { mEntryDOS.ValidationContext = null; }
                }

                // Mac
                validation.Start("Mac");
                var entryMac = EntryMac;
                if (entryMac != null)
                {
                    var countJ = entryMac.Count;
                    try
                    {
                        mEntryMac.ValidationContext = ValidationContext;
                        for (var j = 0; j < countJ; j++)
                        {
                            var elementJ = entryMac[j];
                            if (elementJ != null)
                                elementJ.Validate(validation);
                        }
                    }
                    finally { mEntryMac.ValidationContext = null; }
                }

                // Unix
                validation.Start("Unix");
                var entryUnix = EntryUnix;
                if (entryUnix != null)
                {
                    var countJ = entryUnix.Count;
                    try
                    {
                        mEntryUnix.ValidationContext = ValidationContext;
                        for (var j = 0; j < countJ; j++)
                        {
                            var elementJ = entryUnix[j];
                            if (elementJ != null)
                                elementJ.Validate(validation);
                        }
                    }
                    finally { mEntryUnix.ValidationContext = null; }
                }
            }
            catch (System.Exception exception)
            {
                // Any exception is recorded against this element instead of propagating, so one
                // bad entry does not stop validation of the document.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Context is cleared before Finish so later validation does not see this element
                // as the active parent.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Gets or sets the F element.
        /// </summary>
        public ArrayElement<Element> EntryF
        {
            get
            {
                // The array is read once and cached; writes to the dictionary made by other means
                // are not seen until ClearCache is called.
                if (mEntryF == null) mEntryF = GetArrayElement<Element>("F", false, false, false, Delegates.F);
                return mEntryF;
            }
            // The setter stores whatever SetArrayElement returns, keeping the cache in step with
            // the dictionary.
            set { mEntryF = SetArrayElement<Element>("F", false, false, false, Delegates.F, value); }
        }
        /// <summary>
        /// Gets or sets the UF element.
        /// </summary>
        public ArrayElement<Element> EntryUF
        {
            get
            {
                if (mEntryUF == null) mEntryUF = GetArrayElement<Element>("UF", false, false, false, Delegates.F);
                return mEntryUF;
            }
            set { mEntryUF = SetArrayElement<Element>("UF", false, false, false, Delegates.F, value); }
        }
        /// <summary>
        /// Gets or sets the DOS element.
        /// </summary>
        public ArrayElement<Element> EntryDOS
        {
            get
            {
                if (mEntryDOS == null) mEntryDOS = GetArrayElement<Element>("DOS", false, false, false, Delegates.F);
                return mEntryDOS;
            }
            set { mEntryDOS = SetArrayElement<Element>("DOS", false, false, false, Delegates.F, value); }
        }
        /// <summary>
        /// Gets or sets the Mac element.
        /// </summary>
        public ArrayElement<Element> EntryMac
        {
            get
            {
                if (mEntryMac == null) mEntryMac = GetArrayElement<Element>("Mac", false, false, false, Delegates.F);
                return mEntryMac;
            }
            set { mEntryMac = SetArrayElement<Element>("Mac", false, false, false, Delegates.F, value); }
        }
        /// <summary>
        /// Gets or sets the Unix element.
        /// </summary>
        public ArrayElement<Element> EntryUnix
        {
            get
            {
                if (mEntryUnix == null) mEntryUnix = GetArrayElement<Element>("Unix", false, false, false, Delegates.F);
                return mEntryUnix;
            }
            set { mEntryUnix = SetArrayElement<Element>("Unix", false, false, false, Delegates.F, value); }
        }
        /// <summary>
        /// Clear element cache to reflect state of element dictionary.
        /// Overrides Element.ClearCache().
        /// Used to force recreation of cached child elements.
        /// </summary>
        public override void ClearCache() // RelatedFileSetElement
        {
            // Base cache is cleared first; then every cached child is dropped so each getter
            // rereads its entry.
            base.ClearCache();
            mEntryF = null;
            mEntryUF = null;
            mEntryDOS = null;
            mEntryMac = null;
            mEntryUnix = null;
        }
    }
}
