/*
 * Wraps an ink annotation dictionary, adding typed access to its InkList, BS, IT and Path entries
 * on top of the markup annotation base. The getters read entries lazily. They cache the InkList,
 * BS and Path wrappers in protected fields until ClearCache drops them. Validate checks the
 * entries in a fixed order: it reports a missing or wrong Subtype and a missing InkList, and it
 * recurses into the BS element and each non-null InkList and Path item. GetRequiredEntries and
 * GetEntryVersion consult the base class first and then extend its answer.
 */
namespace WebAlvetor.ABCpdf14.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    /// <summary>
    /// Ink annotation element.
    /// </summary>
    public class InkAnnotationElement
    : MarkupAnnotationElement {

        /// <summary>
        /// Cached wrapper for the InkList array, filled on the first EntryInkList read or set and
        /// cleared by ClearCache; Validate also uses it to carry the validation context while
        /// walking the strokes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element>
            mEntryInkList;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement
            mEntryBS;

        /// <summary>
        /// Cached wrapper for the optional Path array, managed the same way as mEntryInkList.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element>
            mEntryPath;

        /// <summary>
        /// Constructs a new <see cref="InkAnnotationElement"/> instance.
        /// </summary>
        public InkAnnotationElement ()
        : base () {
            // New ink annotations start as indirect objects; the Element-based constructor keeps
            // this unless it is given CreationOptions.Direct.
            Indirect = true;
        }

        /// <summary>
        /// Constructs a new <see cref="InkAnnotationElement"/> instance from the specified <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">Value of element.</param>
        /// <param name="host">Host object.</param>
        public InkAnnotationElement (Atom atom, IndirectObject host)
        : this () {
            // Assign returning false means the atom cannot back this element, so construction
            // fails instead of leaving an unbound instance.
            if (!Assign(atom, host)) {
                throw new ArgumentException(am._("Mismatch.InitialisationAtom"));
            }
        }

        /// <summary>
        /// Constructs a new <see cref="InkAnnotationElement"/> instance from the given <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">Value of element.</param>
        public InkAnnotationElement (IndirectObject obj)
        : this () {
            if (!Assign(obj)) {
                throw new ArgumentException(am._("Mismatch.InitialisationObject"));
            }
        }

        /// <summary>
        /// Constructs a new <see cref="InkAnnotationElement"/> instance from the specified <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">Element to use as a basis for internal construction.</param>
        /// <param name="options">Options specifying whether to make object direct or indirect.</param>
        public InkAnnotationElement (
            Element relation
        , CreationOptions options = CreationOptions.Default)
        : this () {
            // CreationOptions.Default matches neither test, so Indirect keeps the true set by the
            // default constructor.
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }

            // Creates the underlying object in the same host as relation; relation must be
            // non-null because its Host is read here.
            Create(relation.Host);
        }

        /// <summary>
        /// Creates a copy of the object.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override object Clone () {
            // Passes the current Indirect flag so the copy keeps the same direct or indirect form
            // as this instance.
            return Element.Clone<InkAnnotationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Appended after the base entries, so the list holds the markup annotation
            // requirements followed by Subtype and InkList.
            entries.AddRange(new[] { "Subtype", "InkList" });
        }

        /// <summary>
        /// Version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            // The base class answers first; only entries it maps to None reach the switch below,
            // and a key matched nowhere stays None. For example "Path" yields PDF20 here unless
            // the base already knows it.
            PDFVersion retval = base.GetEntryVersion(entry);
            if (retval != PDFVersion.None) {
                return retval;
            }

            switch (entry) {
                case "Subtype":
                case "InkList":
                case "BS":
                    retval = PDFVersion.PDF10;
                    break;
                case "IT":
                    retval = PDFVersion.PDF16;
                    break;
                case "Path":
                    retval = PDFVersion.PDF20;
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
                // A false Start ends validation at once, but the finally block still calls Finish
                // for this element.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // Set only after the base validation has run, and reset in the finally block
                // whatever happens.
                ValidationContext = validation;

                validation.Start("Subtype");
                var subtype = EntrySubtype;
                if (subtype == null) {
                    validation.ReportMissingRequiredEntry();
                }
                // Null was already reported as missing, so only non-null values other than "Ink"
                // count as incorrect; a Subtype of "Square" would be reported here.
                if (subtype != "Ink" && subtype != null) {
                    validation.ReportIncorrectEntryValue(subtype);
                }

                validation.Start("InkList");
                var inklist = EntryInkList;
                if (inklist == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (inklist != null) {
                    int n = inklist.Count;
                    try {
                        // The getter has just filled mEntryInkList, so this is the same array as
                        // inklist; the context stays attached for the whole loop, and null items
                        // are skipped.
                        mEntryInkList.ValidationContext = ValidationContext;
                        for (
                            int i = 0;
                            i < n;
                            i++
                        ) {
                            var element = inklist[i];
                            if (element != null) {
                                element.Validate(validation);
                            }
                        }
                    }
                    finally {
                        // Cleared even when an item's validation throws, before the exception
                        // reaches the outer catch.
                        mEntryInkList.ValidationContext = null;
                    }
                }

                validation.Start("BS");
                // BS is optional: nothing is reported when it is absent, and a present border
                // style validates its own entries.
                var bs = EntryBS;
                if (bs != null) {
                    bs.Validate(validation);
                }

                validation.Start("IT");
                var it = EntryIT;

                validation.Start("Path");
                var path = EntryPath;
                if (path != null) {
                    int n = path.Count;
                    try {
                        mEntryPath.ValidationContext = ValidationContext;
                        for (
                            int i = 0;
                            i < n;
                            i++
                        ) {
                            var element = path[i];
                            if (element != null) {
                                element.Validate(validation);
                            }
                        }
                    }
                    finally {
                        mEntryPath.ValidationContext = null;
                    }
                }
            }
            catch (Exception exception) {
                // Any exception skips the remaining entry checks and is recorded against this
                // element instead of escaping Validate.
                validation.ReportException(this, exception);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Array of inkstrokes.
        /// </summary>
        public ArrayElement<Element> EntryInkList {
            get {
                // Reads the dictionary only while the cache is null; when the lookup yields null
                // the cache stays null, so the next read tries again.
                if (mEntryInkList == null) {
                    mEntryInkList = GetArrayElement<Element>("InkList", false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryInkList;
            }

            set {
                // The cache holds whatever SetArrayElement returns for the written entry.
                mEntryInkList = SetArrayElement("InkList", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Border style.
        /// </summary>
        public BorderStyleElement EntryBS {
            get {
                if (mEntryBS == null) {
                    mEntryBS = GetElement<BorderStyleElement>("BS", false, null);
                }
                return mEntryBS;
            }

            set {
                mEntryBS = SetElement("BS", false, null, value);
            }
        }

        /// <summary>
        /// Intent.
        /// </summary>
        public override string EntryIT {
            // Not cached: each read goes to the IT name in the dictionary, so ClearCache has
            // nothing to reset for it.
            get {
                return GetName("IT");
            }

            set {
                SetName("IT", value);
            }
        }

        /// <summary>
        /// Path.
        /// </summary>
        public ArrayElement<Element> EntryPath {
            get {
                if (mEntryPath == null) {
                    mEntryPath = GetArrayElement<Element>("Path", false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryPath;
            }

            set {
                mEntryPath = SetArrayElement("Path", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Runs the base reset first, then drops the three cached wrappers so the next getter call
        /// rebuilds each from the dictionary.
        /// </summary>
        public override void ClearCache () {
            base.ClearCache();

            mEntryInkList = null;
            mEntryBS = null;
            mEntryPath = null;
        }
    }
}
