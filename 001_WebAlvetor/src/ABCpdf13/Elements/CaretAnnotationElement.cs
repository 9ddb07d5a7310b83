/*
 * Represents a caret annotation, a markup annotation that adds its own subtype, rectangle
 * difference, symbol name and intent entries. The parameterless constructor makes it indirect by
 * default, so the Default creation option leaves it indirect. Validate checks the caret-specific
 * entries after the base markup checks: the subtype must be present and match the caret value, the
 * symbol name may be absent or one of two allowed names, and the rectangle difference is validated
 * as a nested rectangle. The rectangle is cached in a protected field that ClearCache resets,
 * while the name entries are read directly each time.
 */
namespace WebAlvetor.ABCpdf13.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Encodings;
    using WebAlvetor.ABCpdf13.Objects;

    ///<summary>
    ///A caret annotation element provides an insertion symbol.
    ///</summary>
    public class CaretAnnotationElement : MarkupAnnotationElement
    {
        #region Construction/Destruction.
        /// <summary>
        /// Constructs a new element.
        /// </summary>
        public CaretAnnotationElement()
        {
            // Set before any other constructor body runs, so every construction path starts out
            // indirect.
            Indirect = true;
        }

        /// <summary>
        /// Constructs a new element with an atom.
        /// </summary>
        public CaretAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // A failed Assign raises ArgumentException, so no caret element exists without a
            // linked atom.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(WebAlvetor.ABCpdf13.Resources.Global.CompoundsWithAtoms);
            }
        }

        /// <summary>
        /// Constructs a new element with an object.
        /// </summary>
        public CaretAnnotationElement(IndirectObject obj) : this()
        {
            // Binds to an existing indirect object and throws when that link fails.
            if (!Assign(obj))
            {
                throw new ArgumentException(WebAlvetor.ABCpdf13.Resources.Global.ObjectsAreNotPdf);
            }
        }

        /// <summary>
        /// Constructs a new element from a relation.
        /// </summary>
        public CaretAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With Default neither branch runs, so the element stays indirect as set by the
            // parameterless constructor; only Direct makes it direct before Create runs in the
            // relation's host.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            Create(relation.Host);
        }
        #endregion
        #region Operations.
        /// <summary>
        /// Deep clones an element.
        /// </summary>
        public override object Clone()
        {
            // The copy keeps this element's current Indirect setting.
            return Element.Clone<CaretAnnotationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype is added after the base markup requirements.
            entries.AddRange(new[] { WebAlvetor.ABCpdf13.Resources.Global.SubtypeEntry });
        }
        #endregion
        #region Version.
        /// <summary>
        /// Returns the earliest supported PDF version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version the base already knows wins; the caret table below is used only for
            // Unspecified.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unspecified) return entryVersion;

            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.SubtypeEntry, StringComparison.Ordinal)) return PDFVersion.PDF10;
            // Rectangle difference maps to PDF 1.5 and intent to 1.6, while subtype and symbol
            // name map to 1.0.
            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.RectDifferenceEntry, StringComparison.Ordinal)) return PDFVersion.PDF15;
            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.SymbolNameEntry, StringComparison.Ordinal)) return PDFVersion.PDF10;
            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.IntentEntry, StringComparison.Ordinal)) return PDFVersion.PDF16;
            // Any other entry returns Unspecified.
            return entryVersion;
        }
        #endregion
        #region Validation.
        /// <summary>
        /// Validates an element.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // An early return still runs the finally block, which clears the context and calls
                // Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                ValidationContext = validation;

                // Entries.
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.SubtypeEntry);
                {
                    String entrySubtype = EntrySubtype;
                    if (entrySubtype == null)
                    {
                        // A missing subtype is reported as missing only; the value check below
                        // skips null so it is not reported twice.
                        validation.ReportMissingRequiredEntry();
                    }
                    if (!String.Equals(entrySubtype, WebAlvetor.ABCpdf13.Resources.Global.CaretAnnotationSubtype, StringComparison.Ordinal) && entrySubtype != null)
                    {
                        // Any subtype other than the caret subtype name, compared ordinally and so
                        // case-sensitively, is reported with its actual value.
                        validation.ReportIncorrectEntryValue(entrySubtype);
                    }
                }
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.RectDifferenceEntry);
                RectangleElement entryRD = EntryRD;
                if (entryRD != null)
                {
                    // The rectangle difference is optional; when present, the nested rectangle
                    // runs its own validation.
                    entryRD.Validate(validation);
                }
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.SymbolNameEntry);
                {
                    String entrySy = EntrySy;
                    // An absent symbol name passes; any present name other than the two allowed
                    // resource names is reported.
                    if (!String.Equals(entrySy, Resources.Global.CaretAnnotationSymbolPNone, StringComparison.Ordinal) && !String.Equals(entrySy, Resources.Global.CaretAnnotationSymbolPAnnotationSymbol, StringComparison.Ordinal) && entrySy != null)
                    {
                        validation.ReportIncorrectEntryValue(entrySy);
                    }
                }
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.IntentEntry);
                {
                    String entryIT = EntryIT;
                }
            }
            catch (Exception exception)
            {
                // Exceptions from any of the checks are reported against this element instead of
                // propagating.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Runs on every exit path so the validation scope opened by Start is always
                // closed.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Properties and Variables.
        /// <summary>
        /// Gets or sets the rect difference entry.
        /// </summary>
        public RectangleElement EntryRD
        {
            get
            {
                // The rectangle element is created on first read and reused until the setter or
                // ClearCache replaces it.
                if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>(WebAlvetor.ABCpdf13.Resources.Global.RectDifferenceEntry, false, null);
                return mEntryRD;
            }
            set
            {
                // The cache takes the element that SetElement returns, so later reads see the new
                // value.
                mEntryRD = SetElement<RectangleElement>(WebAlvetor.ABCpdf13.Resources.Global.RectDifferenceEntry, false, null, value);
            }
        } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntryRD;

        /// <summary>
        /// Gets or sets the symbol name entry.
        /// </summary>
        public String EntrySy
        {
            get
            {
                // Stored as a name and not cached; each read goes back to the underlying entry.
                return GetName(WebAlvetor.ABCpdf13.Resources.Global.SymbolNameEntry);
            }
            set
            {
                SetName(WebAlvetor.ABCpdf13.Resources.Global.SymbolNameEntry, value);
            }
        }

        /// <summary>
        /// Gets or sets the intent entry.
        /// </summary>
        public override String EntryIT
        {
            get
            {
                // Overrides the base markup intent property and keeps the intent as a name under
                // the intent entry.
                return GetName(WebAlvetor.ABCpdf13.Resources.Global.IntentEntry);
            }
            set
            {
                SetName(WebAlvetor.ABCpdf13.Resources.Global.IntentEntry, value);
            }
        }
        #endregion
        #region Destructor.
        /// <summary>
        /// Clears the cache of objects etc, typically called after a save operation.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // After the base cache is cleared, the cached rectangle is dropped so the next read
            // rebuilds it from the atom.
            mEntryRD = null;
        }
        #endregion
    }
}
