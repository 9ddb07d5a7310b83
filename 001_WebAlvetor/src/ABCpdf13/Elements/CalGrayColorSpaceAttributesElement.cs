/*
 * Wraps a dictionary atom as the attributes of a calibrated gray color space and gives typed
 * access to its white point, black point and gamma entries. Validate checks each entry in turn:
 * white point is required and needs three positive numbers, black point is optional and needs
 * three non-negative numbers, and gamma must be positive when present. The two array entries are
 * read through wrapper objects cached in protected fields; ClearCache drops them so the next read
 * goes back to the underlying atom. GetEntryVersion and GetRequiredEntries add this element's
 * entries to whatever the base class already reports.
 */
namespace WebAlvetor.ABCpdf13.Elements {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Encodings;
    using WebAlvetor.ABCpdf13.Objects;

    ///<summary>
    /// An element that represents a cal gray colorspace attributes.
    ///</summary>
    public class CalGrayColorSpaceAttributesElement : Element
    {
        #region Construction/Destruction.
        /// <summary>
        /// Constructs a new element.
        /// </summary>
        public CalGrayColorSpaceAttributesElement()
        {
        }

        /// <summary>
        /// Constructs a new element with an atom.
        /// </summary>
        public CalGrayColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
        {
            // Assign fails when the base cannot link the atom or when the atom is not a
            // dictionary, and a failed link becomes an ArgumentException here, so a constructed
            // element is always backed by a dictionary.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(WebAlvetor.ABCpdf13.Resources.Global.CompoundsWithAtoms);
            }
        }

        /// <summary>
        /// Constructs a new element with an object.
        /// </summary>
        public CalGrayColorSpaceAttributesElement(IndirectObject obj) : this()
        {
            // Links to an existing indirect object; a failed link throws rather than leaving an
            // unbound element behind.
            if (!Assign(obj))
            {
                throw new ArgumentException(WebAlvetor.ABCpdf13.Resources.Global.ObjectsAreNotPdf);
            }
        }

        /// <summary>
        /// Constructs a new element from a relation.
        /// </summary>
        public CalGrayColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With CreationOptions.Default neither branch runs, so Indirect keeps whatever the
            // parameterless constructor left; only an explicit Indirect or Direct option overrides
            // it before Create builds the element in the relation's host.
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
        /// Links an element to a valid atom.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Short-circuit order matters: the type test only runs after the base link succeeds
            // and this.Atom has been set.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Deep clones an element.
        /// </summary>
        public override object Clone()
        {
            // The copy keeps this element's current Indirect setting.
            return Element.Clone<CalGrayColorSpaceAttributesElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries are added first, then WhitePoint, the one entry this element requires.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[] { WebAlvetor.ABCpdf13.Resources.Global.WhitePointEntry });
        }
        #endregion
        #region Version.
        /// <summary>
        /// Returns the earliest supported PDF version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version the base class already knows wins; only Unspecified falls through to this
            // element's own entries.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unspecified) return entryVersion;

            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.WhitePointEntry, StringComparison.Ordinal)) return PDFVersion.PDF10;
            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.BlackPointEntry, StringComparison.Ordinal)) return PDFVersion.PDF10;
            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.GammaEntry, StringComparison.Ordinal)) return PDFVersion.PDF10;
            // Any entry not listed above returns the base value, which is Unspecified at this
            // point.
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
                // If Start declines the element, the method returns early, but the finally block
                // still clears the context and calls Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                // The context stays set while the entries below are checked and is cleared again
                // in the finally block.
                ValidationContext = validation;

                // Entries.
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.WhitePointEntry);
                IList<Double> entryWhitePoint = EntryWhitePoint;
                // A missing white point is reported once and the range checks are skipped.
                if (entryWhitePoint == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryWhitePoint != null)
                {
                    Int32 entryWhitePoint_Count = entryWhitePoint.Count;
                    // A three-item array passes; with two items the count is reported as (3, 2)
                    // and both items are still range-checked.
                    if (entryWhitePoint_Count != 3) validation.ReportIncorrectNumberOfEntries(3, entryWhitePoint_Count);
                    try
                    {
                        // The wrapper sees the active validation only while its items are read;
                        // the finally block clears it even if a read throws.
                        mEntryWhitePoint.ValidationContext = ValidationContext;
                        for (Int32 i = 0; i < entryWhitePoint_Count; ++i)
                        {
                            Double item = entryWhitePoint[i];
                            // White point values must be strictly positive, so 0 is reported as
                            // well as negatives.
                            if (item <= 0d) validation.ReportIncorrectEntryValue(item.ToString());
                        }
                    }
                    finally
                    {
                        mEntryWhitePoint.ValidationContext = null;
                    }
                }
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.BlackPointEntry);
                IList<Double> entryBlackPoint = EntryBlackPoint;
                // Black point is optional, so an absent entry is not reported.
                if (entryBlackPoint != null)
                {
                    Int32 entryBlackPoint_Count = entryBlackPoint.Count;
                    if (entryBlackPoint_Count != 3) validation.ReportIncorrectNumberOfEntries(3, entryBlackPoint_Count);
                    try
                    {
                        mEntryBlackPoint.ValidationContext = ValidationContext;
                        for (Int32 i = 0; i < entryBlackPoint_Count; ++i)
                        {
                            Double item = entryBlackPoint[i];
                            // Unlike the white point, zero is allowed here; only negative values
                            // are reported.
                            if (item < 0d) validation.ReportIncorrectEntryValue(item.ToString());
                        }
                    }
                    finally
                    {
                        mEntryBlackPoint.ValidationContext = null;
                    }
                }
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.GammaEntry);
                Double? entryGamma = EntryGamma;
                // Comparing a null Double? with 0 gives false, so an absent gamma raises no
                // report; 0 or -1.5 would be reported.
                if (entryGamma <= 0d) validation.ReportIncorrectEntryValue(entryGamma.ToString());
            }
            catch (Exception exception)
            {
                // Any exception thrown by the checks is recorded against this element instead of
                // escaping to the caller.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Runs on every path, including an early return and a caught exception, so the
                // context is never left pointing at a finished validation.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Properties and Variables.
        /// <summary>
        /// Gets or sets the white point entry.
        /// </summary>
        public IList<Double> EntryWhitePoint
        {
            get
            {
                // The wrapper is created on first read and reused afterwards until ClearCache or
                // the setter replaces it.
                if (mEntryWhitePoint == null) mEntryWhitePoint = GetAtomicArrayElement<Double>(WebAlvetor.ABCpdf13.Resources.Global.WhitePointEntry, false, AtomicTypes.Numbers);
                return mEntryWhitePoint;
            }
            set
            {
                // The cache is replaced by whatever SetAtomicArrayElement returns, so later reads
                // see the newly written array.
                mEntryWhitePoint = SetAtomicArrayElement<Double>(WebAlvetor.ABCpdf13.Resources.Global.WhitePointEntry, AtomicTypes.Numbers, mEntryWhitePoint, value);
            }
        } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryWhitePoint;

        /// <summary>
        /// Gets or sets the black point entry.
        /// </summary>
        public IList<Double> EntryBlackPoint
        {
            get
            {
                if (mEntryBlackPoint == null) mEntryBlackPoint = GetAtomicArrayElement<Double>(WebAlvetor.ABCpdf13.Resources.Global.BlackPointEntry, false, AtomicTypes.Numbers);
                return mEntryBlackPoint;
            }
            set
            {
                mEntryBlackPoint = SetAtomicArrayElement<Double>(WebAlvetor.ABCpdf13.Resources.Global.BlackPointEntry, AtomicTypes.Numbers, mEntryBlackPoint, value);
            }
        } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryBlackPoint;

        /// <summary>
        /// Gets or sets the gamma entry.
        /// </summary>
        public Double? EntryGamma
        {
            get
            {
                // Gamma is a single number and is not cached; every read goes back to the
                // underlying entry.
                return GetReal(WebAlvetor.ABCpdf13.Resources.Global.GammaEntry);
            }
            set
            {
                SetReal(WebAlvetor.ABCpdf13.Resources.Global.GammaEntry, value);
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
            // After the base cache is cleared, both array wrappers are dropped so the next
            // property read rebuilds them from the atom.
            mEntryWhitePoint = null;
            mEntryBlackPoint = null;
        }
        #endregion
    }
}
