/*
 * Wraps the attribute dictionary of a Lab color space, exposing WhitePoint, BlackPoint and Range
 * as lists of doubles. Each list is backed by an atomic number array that is cached on first read
 * and dropped by ClearCache. Validate requires a WhitePoint of exactly three values, all above
 * zero. It accepts an optional BlackPoint of three non-negative values and an optional Range whose
 * count must be four. Assign rejects any atom that is not a dictionary, so the atom constructor
 * throws for one.
 */
namespace WebAlvetor.ABCpdf14.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    /// <summary>
    /// Lab color space attributes element.
    /// </summary>
    public class LabColorSpaceAttributesElement
    : Element {

        /// <summary>
        /// Cached number array for WhitePoint; Validate also uses it to carry the validation
        /// context during its loop.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double>
            mEntryWhitePoint;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double>
            mEntryBlackPoint;

        /// <summary>
        /// Cached number array for Range, handled like the WhitePoint and BlackPoint caches.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double>
            mEntryRange;

        /// <summary>
        /// Constructs a new <see cref="LabColorSpaceAttributesElement"/> instance.
        /// </summary>
        public LabColorSpaceAttributesElement ()
        : base () {
        }

        /// <summary>
        /// Constructs a new <see cref="LabColorSpaceAttributesElement"/> instance from the specified <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">Value of element.</param>
        /// <param name="host">Host object.</param>
        public LabColorSpaceAttributesElement (Atom atom, IndirectObject host)
        : this () {
            // A non-dictionary atom makes Assign return false, which becomes an ArgumentException
            // here.
            if (!Assign(atom, host)) {
                throw new ArgumentException(am._("Mismatch.InitialisationAtom"));
            }
        }

        /// <summary>
        /// Constructs a new <see cref="LabColorSpaceAttributesElement"/> instance from the given <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">Value of element.</param>
        public LabColorSpaceAttributesElement (IndirectObject obj)
        : this () {
            if (!Assign(obj)) {
                throw new ArgumentException(am._("Mismatch.InitialisationObject"));
            }
        }

        /// <summary>
        /// Constructs a new <see cref="LabColorSpaceAttributesElement"/> instance from the specified <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">Element to use as a basis for internal construction.</param>
        /// <param name="options">Options specifying whether to make object direct or indirect.</param>
        public LabColorSpaceAttributesElement (
            Element relation
        , CreationOptions options = CreationOptions.Default)
        : this () {
            // Default matches neither test, so Indirect keeps the value set by the base
            // constructor.
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }

            // Builds the new dictionary in relation's host; relation must be non-null.
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns to a <see cref="DictAtom"/>.
        /// </summary>
        /// <param name="atom">Value of element, must be a <see cref="DictAtom"/>.</param>
        /// <param name="host">Host object.</param>
        /// <returns>Whether it is possible to perform a direct assignment.</returns>
        public override bool Assign (Atom atom, IndirectObject host) {
            // The base must accept the atom, and the element's Atom after that must be a DictAtom;
            // otherwise the result is false.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Creates a copy of the object.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override object Clone () {
            // Keeps the current Indirect flag on the copy.
            return Element.Clone<LabColorSpaceAttributesElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Only WhitePoint is added; BlackPoint and Range are optional and are checked only
            // when present.
            entries.AddRange(new[] { "WhitePoint" });
        }

        /// <summary>
        /// Version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            // The base table is asked first; WhitePoint, BlackPoint and Range all map to PDF10
            // when the base returns None.
            PDFVersion retval = base.GetEntryVersion(entry);
            if (retval != PDFVersion.None) {
                return retval;
            }

            switch (entry) {
                case "WhitePoint":
                case "BlackPoint":
                    retval = PDFVersion.PDF10;
                    break;
                case "Range":
                    retval = PDFVersion.PDF10;
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Validates the contents of this object.
        /// </summary>
        /// <param name="validation">Validation context.</param>
        public override void Validate (Validation validation) {
            try {
                // A false Start returns at once, but Finish still runs in the finally block.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("WhitePoint");
                var whitePoint = EntryWhitePoint;
                // A missing WhitePoint is reported, and the checks then move on to BlackPoint.
                if (whitePoint == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (whitePoint != null) {
                    int n = whitePoint.Count;
                    // A wrong count is reported with the expected count first, but the loop still
                    // checks every value present. With two values, both are tested.
                    if (n != 3) {
                        validation.ReportIncorrectNumberOfEntries(3, n);
                    }
                    try {
                        mEntryWhitePoint.ValidationContext = ValidationContext;
                        for (
                            int i = 0;
                            i < n;
                            i++
                        ) {
                            var value = whitePoint[i];
                            // Each value must be strictly positive: [0.9505, 1.0, 1.089] passes,
                            // while a 0 or -1 is reported with its ToString text.
                            if (value <= 0) {
                                validation.ReportIncorrectEntryValue(value.ToString());
                            }
                        }
                    }
                    finally {
                        // Cleared even if reading a value throws, before the outer catch reports
                        // the exception.
                        mEntryWhitePoint.ValidationContext = null;
                    }
                }

                validation.Start("BlackPoint");
                var blackPoint = EntryBlackPoint;
                // BlackPoint is optional, so nothing is reported when it is absent.
                if (blackPoint != null) {
                    int n = blackPoint.Count;
                    if (n != 3) {
                        validation.ReportIncorrectNumberOfEntries(3, n);
                    }
                    try {
                        mEntryBlackPoint.ValidationContext = ValidationContext;
                        for (
                            int i = 0;
                            i < n;
                            i++
                        ) {
                            var value = blackPoint[i];
                            // Zero is allowed here, unlike WhitePoint: [0, 0, 0] passes, and only
                            // a negative value such as -0.1 is reported.
                            if (value < 0) {
                                validation.ReportIncorrectEntryValue(value.ToString());
                            }
                        }
                    }
                    finally {
                        mEntryBlackPoint.ValidationContext = null;
                    }
                }

                validation.Start("Range");
                var range = EntryRange;
                if (range != null) {
                    int n = range.Count;
                    // Range is optional; when present, its count is compared with 4, so [-100,
                    // 100, -100, 100] passes and a two-value array is reported as 4 expected, 2
                    // found.
                    if (n != 4) {
                        validation.ReportIncorrectNumberOfEntries(4, n);
                    }
                    try {
                        mEntryRange.ValidationContext = ValidationContext;
                        for (
                            int i = 0;
                            i < n;
                            i++
                        ) {
                            var value = range[i];
                        }
                    }
                    finally {
                        mEntryRange.ValidationContext = null;
                    }
                }
            }
            catch (Exception exception) {
                // An exception from any entry ends the remaining checks and is recorded against
                // this element.
                validation.ReportException(this, exception);
            }
            finally {
                // Always cleared, together with the Finish call, however validation ended.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// White point values (from spec).
        /// </summary>
        public IList<double> EntryWhitePoint {
            get {
                if (mEntryWhitePoint == null) {
                    // Reads WhitePoint as numbers only while the cache is null; a null result is
                    // retried on the next read.
                    mEntryWhitePoint = GetAtomicArrayElement<double>("WhitePoint", false, AtomicTypes.Numbers);
                }
                return mEntryWhitePoint;
            }

            set {
                // The current cache is handed to SetAtomicArrayElement together with the new list,
                // and its return value replaces the cache.
                mEntryWhitePoint = SetAtomicArrayElement("WhitePoint", AtomicTypes.Numbers, mEntryWhitePoint, value);
            }
        }

        /// <summary>
        /// Black point values (from spec).
        /// </summary>
        public IList<double> EntryBlackPoint {
            get {
                if (mEntryBlackPoint == null) {
                    mEntryBlackPoint = GetAtomicArrayElement<double>("BlackPoint", false, AtomicTypes.Numbers);
                }
                return mEntryBlackPoint;
            }

            set {
                // Same pattern as WhitePoint: the old cache and the new list go in, and the
                // returned element becomes the cache.
                mEntryBlackPoint = SetAtomicArrayElement("BlackPoint", AtomicTypes.Numbers, mEntryBlackPoint, value);
            }
        }

        /// <summary>
        /// Range values (from spec).
        /// </summary>
        public IList<double> EntryRange {
            get {
                if (mEntryRange == null) {
                    mEntryRange = GetAtomicArrayElement<double>("Range", false, AtomicTypes.Numbers);
                }
                return mEntryRange;
            }

            set {
                mEntryRange = SetAtomicArrayElement("Range", AtomicTypes.Numbers, mEntryRange, value);
            }
        }

        /// <summary>
        /// Runs the base reset, then drops the three cached arrays so the next getter calls rebuild
        /// them from the dictionary.
        /// </summary>
        public override void ClearCache () {
            base.ClearCache();

            mEntryWhitePoint = null;
            mEntryBlackPoint = null;
            mEntryRange = null;
        }
    }
}
