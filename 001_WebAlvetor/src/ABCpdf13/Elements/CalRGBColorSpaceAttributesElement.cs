/*
 * Wraps a dictionary atom as the attributes of a calibrated RGB color space and gives typed access
 * to its white point, black point, gamma and matrix arrays. Validate checks each entry in turn:
 * white point is required with three positive values, black point is optional with three
 * non-negative values, gamma is optional with three items, and matrix is optional with nine items.
 * The gamma and matrix items are read but their values are not range-checked. All four arrays are
 * read through wrapper objects cached in protected fields, which the setters replace and
 * ClearCache drops. Construction succeeds only when the linked atom is a dictionary.
 */
namespace WebAlvetor.ABCpdf13.Elements {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Encodings;
    using WebAlvetor.ABCpdf13.Objects;

    ///<summary>
    /// An element that represents a cal rgb colorspace attributes.
    ///</summary>
    public class CalRGBColorSpaceAttributesElement : Element
    {
        #region Construction/Destruction.
        /// <summary>
        /// Constructs a new element.
        /// </summary>
        public CalRGBColorSpaceAttributesElement()
        {
        }

        /// <summary>
        /// Constructs a new element with an atom.
        /// </summary>
        public CalRGBColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false for an atom the base cannot link or one that is not a
            // dictionary, and that becomes an ArgumentException.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(WebAlvetor.ABCpdf13.Resources.Global.CompoundsWithAtoms);
            }
        }

        /// <summary>
        /// Constructs a new element with an object.
        /// </summary>
        public CalRGBColorSpaceAttributesElement(IndirectObject obj) : this()
        {
            // Links to an existing indirect object; a failed link throws rather than leaving an
            // unbound element.
            if (!Assign(obj))
            {
                throw new ArgumentException(WebAlvetor.ABCpdf13.Resources.Global.ObjectsAreNotPdf);
            }
        }

        /// <summary>
        /// Constructs a new element from a relation.
        /// </summary>
        public CalRGBColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as the parameterless constructor set it; the explicit
            // options override it before Create places the element in the relation's host.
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
            // The dictionary test runs only after the base link succeeds, because it inspects the
            // Atom that the base has just set.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Deep clones an element.
        /// </summary>
        public override object Clone()
        {
            // The clone is made with the same Indirect setting as this element.
            return Element.Clone<CalRGBColorSpaceAttributesElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base requirements come first, then WhitePoint, the one entry this element requires.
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
            // A version known to the base class wins; this element's table is consulted only for
            // Unspecified.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unspecified) return entryVersion;

            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.WhitePointEntry, StringComparison.Ordinal)) return PDFVersion.PDF10;
            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.BlackPointEntry, StringComparison.Ordinal)) return PDFVersion.PDF10;
            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.GammaEntry, StringComparison.Ordinal)) return PDFVersion.PDF10;
            if (String.Equals(entry, WebAlvetor.ABCpdf13.Resources.Global.MatrixEntry, StringComparison.Ordinal)) return PDFVersion.PDF10;
            // Entries outside the four listed above return Unspecified.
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
                // When Start returns false the method exits, yet the finally block still clears
                // the context and calls Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                // The context is set after base validation and stays set through every entry check
                // below.
                ValidationContext = validation;

                // Entries.
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.WhitePointEntry);
                IList<Double> entryWhitePoint = EntryWhitePoint;
                // A missing white point is reported and its count and range checks are skipped.
                if (entryWhitePoint == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryWhitePoint != null)
                {
                    Int32 entryWhitePoint_Count = entryWhitePoint.Count;
                    // For example, a four-item array is reported as (3, 4), and all four items are
                    // still checked.
                    if (entryWhitePoint_Count != 3) validation.ReportIncorrectNumberOfEntries(3, entryWhitePoint_Count);
                    try
                    {
                        // The wrapper gets the active validation only while its items are read;
                        // the finally block clears it even if a read throws.
                        mEntryWhitePoint.ValidationContext = ValidationContext;
                        for (Int32 i = 0; i < entryWhitePoint_Count; ++i)
                        {
                            Double item = entryWhitePoint[i];
                            // Zero counts as invalid here, so a white point of [0.95, 1.0, 0] has
                            // its last item reported.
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
                // An absent black point is allowed and produces no report.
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
                            // Only negative values are reported, so [0, 0, 0] is accepted.
                            if (item < 0d) validation.ReportIncorrectEntryValue(item.ToString());
                        }
                    }
                    finally
                    {
                        mEntryBlackPoint.ValidationContext = null;
                    }
                }
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.GammaEntry);
                IList<Double> entryGamma = EntryGamma;
                // Gamma here is an array with one value per color component, unlike the single
                // number used by the gray attributes.
                if (entryGamma != null)
                {
                    Int32 entryGamma_Count = entryGamma.Count;
                    if (entryGamma_Count != 3) validation.ReportIncorrectNumberOfEntries(3, entryGamma_Count);
                    try
                    {
                        mEntryGamma.ValidationContext = ValidationContext;
                        for (Int32 i = 0; i < entryGamma_Count; ++i)
                        {
                            // Each item is read but no range is enforced, so 0 or negative gamma
                            // values raise no report; a failed read goes to the outer catch.
                            _ = entryGamma[i];
                        }
                    }
                    finally
                    {
                        mEntryGamma.ValidationContext = null;
                    }
                }
                validation.Start(WebAlvetor.ABCpdf13.Resources.Global.MatrixEntry);
                IList<Double> entryMatrix = EntryMatrix;
                // An absent matrix is allowed; when present it is expected to hold nine numbers.
                if (entryMatrix != null)
                {
                    Int32 entryMatrix_Count = entryMatrix.Count;
                    // A six-item array is reported as (9, 6), and its six items are still read.
                    if (entryMatrix_Count != 9) validation.ReportIncorrectNumberOfEntries(9, entryMatrix_Count);
                    try
                    {
                        mEntryMatrix.ValidationContext = ValidationContext;
                        for (Int32 i = 0; i < entryMatrix_Count; ++i)
                        {
                            // Matrix items are only read, not checked against any range.
                            _ = entryMatrix[i];
                        }
                    }
                    finally
                    {
                        mEntryMatrix.ValidationContext = null;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception from the checks above is recorded against this element instead of
                // escaping.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Runs on every exit path, so neither the element nor the validation is left open.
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
                // Created on first read and reused until the setter or ClearCache replaces it.
                if (mEntryWhitePoint == null) mEntryWhitePoint = GetAtomicArrayElement<Double>(WebAlvetor.ABCpdf13.Resources.Global.WhitePointEntry, false, AtomicTypes.Numbers);
                return mEntryWhitePoint;
            }
            set
            {
                // The cached wrapper is replaced by the result of the write, so the getter returns
                // the new array.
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
        public IList<Double> EntryGamma
        {
            get
            {
                // Same lazy caching as the other array entries, so gamma values are read from the
                // wrapper created on first access.
                if (mEntryGamma == null) mEntryGamma = GetAtomicArrayElement<Double>(WebAlvetor.ABCpdf13.Resources.Global.GammaEntry, false, AtomicTypes.Numbers);
                return mEntryGamma;
            }
            set
            {
                mEntryGamma = SetAtomicArrayElement<Double>(WebAlvetor.ABCpdf13.Resources.Global.GammaEntry, AtomicTypes.Numbers, mEntryGamma, value);
            }
        } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryGamma;

        /// <summary>
        /// Gets or sets the matrix entry.
        /// </summary>
        public IList<Double> EntryMatrix
        {
            get
            {
                // Cached the same way; ValidationContext is set on this field during validation,
                // so the getter must run before the field is used.
                if (mEntryMatrix == null) mEntryMatrix = GetAtomicArrayElement<Double>(WebAlvetor.ABCpdf13.Resources.Global.MatrixEntry, false, AtomicTypes.Numbers);
                return mEntryMatrix;
            }
            set
            {
                mEntryMatrix = SetAtomicArrayElement<Double>(WebAlvetor.ABCpdf13.Resources.Global.MatrixEntry, AtomicTypes.Numbers, mEntryMatrix, value);
            }
        } [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<Double> mEntryMatrix;
        #endregion
        #region Destructor.
        /// <summary>
        /// Clears the cache of objects etc, typically called after a save operation.
        /// </summary>
        public override void ClearCache()
        {
            // After the base cache is cleared, all four array wrappers are dropped so the next
            // read rebuilds them from the atom.
            base.ClearCache();
            mEntryWhitePoint = null;
            mEntryBlackPoint = null;
            mEntryGamma = null;
            mEntryMatrix = null;
        }
        #endregion
    }
}
