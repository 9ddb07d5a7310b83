/*
 * Wraps the interactive form dictionary, giving typed access to its Fields, NeedAppearances,
 * SigFlags, CO, DR, DA, Q and XFA entries. Assign accepts only a dictionary atom, so the
 * atom-based constructor throws for anything else. The Fields, CO, DR and XFA wrappers are cached
 * in protected fields on first read and dropped by ClearCache. The flag, number and string entries
 * are read straight from the dictionary on each access. Validate walks the entries in a fixed
 * order: it requires Fields and recurses into field items, calculation-order items, resources and
 * XFA content.
 */
namespace WebAlvetor.ABCpdf14.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    /// <summary>
    /// Interactive Form element.
    /// </summary>
    public class InteractiveFormElement
    : Element {

        /// <summary>
        /// Cache for the root Fields array, built with FieldElementFromAtom so each item comes back
        /// as a FieldElement.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FieldElement>
            mEntryFields;

        /// <summary>
        /// Cache for the CO array, built with the same field factory and flags as Fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FieldElement>
            mEntryCO;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ResourceElement
            mEntryDR;

        /// <summary>
        /// Typed as Element because XFA may hold either an array or a stream; EntryXFA decides
        /// which wrapper to build.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element
            mEntryXFA;

        /// <summary>
        /// Constructs a new <see cref="InteractiveFormElement"/> instance.
        /// </summary>
        public InteractiveFormElement ()
        : base () {
        }

        /// <summary>
        /// Constructs a new <see cref="InteractiveFormElement"/> instance from the specified <see cref="Atom"/>.
        /// </summary>
        /// <param name="atom">Value of element.</param>
        /// <param name="host">Host object.</param>
        public InteractiveFormElement (Atom atom, IndirectObject host)
        : this () {
            // Fails when base assignment fails or the atom is not a dictionary, turning the
            // mismatch into an ArgumentException.
            if (!Assign(atom, host)) {
                throw new ArgumentException(am._("Mismatch.InitialisationAtom"));
            }
        }

        /// <summary>
        /// Constructs a new <see cref="InteractiveFormElement"/> instance from the given <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">Value of element.</param>
        public InteractiveFormElement (IndirectObject obj)
        : this () {
            if (!Assign(obj)) {
                throw new ArgumentException(am._("Mismatch.InitialisationObject"));
            }
        }

        /// <summary>
        /// Constructs a new <see cref="InteractiveFormElement"/> instance from the specified <see cref="Element"/>.
        /// </summary>
        /// <param name="relation">Element to use as a basis for internal construction.</param>
        /// <param name="options">Options specifying whether to make object direct or indirect.</param>
        public InteractiveFormElement (
            Element relation
        , CreationOptions options = CreationOptions.Default)
        : this () {
            // Only Indirect and Direct change the flag, so Default leaves Indirect as the base
            // constructor set it.
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }

            // Builds the new object in relation's host, so relation must be non-null.
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns to a <see cref="DictAtom"/>.
        /// </summary>
        /// <param name="atom">Value of element, must be a <see cref="DictAtom"/>.</param>
        /// <param name="host">Host object.</param>
        /// <returns>Whether it is possible to perform a direct assignment.</returns>
        public override bool Assign (Atom atom, IndirectObject host) {
            // Both parts must hold: the base has to accept the atom, and after that assignment the
            // element's Atom must be a DictAtom. An array or string atom therefore returns false.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Creates a copy of the object.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override object Clone () {
            // Keeps the current Indirect flag on the copy.
            return Element.Clone<InteractiveFormElement>(this, Indirect);
        }

        /// <summary>
        /// Adds only Fields after the base requirements; Validate reports it when it is missing.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // CO is optional, and Validate only checks it when it is present.
            entries.AddRange(new[] { "Fields" });
        }

        /// <summary>
        /// Version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            // Defers to the base version table first; only entries the base maps to None are
            // looked up in the switch, and unknown keys stay None.
            PDFVersion retval = base.GetEntryVersion(entry);
            if (retval != PDFVersion.None) {
                return retval;
            }

            switch (entry) {
                case "Fields":
                    retval = PDFVersion.PDF10;
                    break;
                case "NeedAppearances":
                    // Two PDFVersion values are ORed, so the result carries both the PDF10 and
                    // PDF20Deprecated bits; XFA below is built the same way from PDF15.
                    retval = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                    break;
                case "SigFlags":
                    retval = PDFVersion.PDF13;
                    break;
                case "CO":
                    retval = PDFVersion.PDF13;
                    break;
                case "DR":
                    retval = PDFVersion.PDF10;
                    break;
                case "DA":
                    retval = PDFVersion.PDF10;
                    break;
                case "Q":
                    retval = PDFVersion.PDF10;
                    break;
                case "XFA":
                    retval = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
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
                // A false Start returns at once, yet the finally block still calls Finish for this
                // element.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // Set only after the base validation has run, and cleared in the outer finally.
                ValidationContext = validation;

                validation.Start("Fields");
                var fields = EntryFields;
                if (fields == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (fields != null) {
                    int n = fields.Count;
                    try {
                        // The getter has just filled mEntryFields, so it is the same array as
                        // fields; the context stays on it for the loop, and null items are
                        // skipped.
                        mEntryFields.ValidationContext = ValidationContext;
                        for (
                            int i = 0;
                            i < n;
                            i++
                        ) {
                            var element = fields[i];
                            if (element != null) {
                                element.Validate(validation);
                            }
                        }
                    }
                    finally {
                        // Cleared even if a field's validation throws, before the exception
                        // reaches the outer catch and ends the remaining checks.
                        mEntryFields.ValidationContext = null;
                    }
                }

                validation.Start("NeedAppearances");
                // NeedAppearances and SigFlags are read under their own Start calls, with no value
                // checks made here.
                var needAppearances = EntryNeedAppearances;

                validation.Start("SigFlags");
                var sigFlags = EntrySigFlags;

                validation.Start("CO");
                // CO is optional, so its absence is not reported; present items are validated the
                // same way as the Fields items.
                var co = EntryCO;
                if (co != null) {
                    int n = co.Count;
                    try {
                        mEntryCO.ValidationContext = ValidationContext;
                        for (
                            int i = 0;
                            i < n;
                            i++
                        ) {
                            var element = co[i];
                            if (element != null) {
                                element.Validate(validation);
                            }
                        }
                    }
                    finally {
                        mEntryCO.ValidationContext = null;
                    }
                }

                validation.Start("DR");
                // DR is optional; a present resource dictionary validates its own entries.
                var dr = EntryDR;
                if (dr != null) {
                    dr.Validate(validation);
                }

                validation.Start("DA");
                // DA and Q are read without further checks.
                var da = EntryDA;

                validation.Start("Q");
                var q = EntryQ;

                validation.Start("XFA");
                var xfa = EntryXFA;
                // When XFA is an array, each non-null item is validated in order, and the array
                // element itself is then validated by the call below. A stream skips the loop and
                // is validated only by that call.
                if (
                    xfa is ArrayElement<Element> xfaArray
                ) {
                    for (
                        int i = 0, n = xfaArray.Count;
                        i < n;
                        i++
                    ) {
                        var element = xfaArray[i];
                        if (element != null) {
                            element.Validate(validation);
                        }
                    }
                }
                if (xfa != null) {
                    xfa.Validate(validation);
                }
            }
            catch (Exception exception) {
                // An exception from any entry ends the checks that follow and is recorded against
                // this form element.
                validation.ReportException(this, exception);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Root fields.
        /// </summary>
        public ArrayElement<FieldElement> EntryFields {
            get {
                if (mEntryFields == null) {
                    // Reads Fields once and caches the wrapper; a null result is not cached, so a
                    // later read looks again.
                    mEntryFields = GetArrayElement<FieldElement>("Fields", true, false, false, ElementFactories.FieldElementFromAtom);
                }
                return mEntryFields;
            }

            set {
                mEntryFields = SetArrayElement("Fields", true, false, false, ElementFactories.FieldElementFromAtom, value);
            }
        }

        /// <summary>
        /// Whether to regenerate appearances.
        /// </summary>
        public bool? EntryNeedAppearances {
            get {
                // Not cached; each read and write goes straight to the dictionary entry, as with
                // SigFlags, DA and Q below.
                return GetBool("NeedAppearances");
            }

            set {
                SetBool("NeedAppearances", value);
            }
        }

        /// <summary>
        /// Signature flags.
        /// </summary>
        public int? EntrySigFlags {
            get {
                return GetNum("SigFlags");
            }

            set {
                SetNum("SigFlags", value);
            }
        }

        /// <summary>
        /// Calculation order.
        /// </summary>
        public ArrayElement<FieldElement> EntryCO {
            get {
                if (mEntryCO == null) {
                    // Uses the same field factory as Fields, so calculation-order items are
                    // FieldElement instances.
                    mEntryCO = GetArrayElement<FieldElement>("CO", true, false, false, ElementFactories.FieldElementFromAtom);
                }
                return mEntryCO;
            }

            set {
                mEntryCO = SetArrayElement("CO", true, false, false, ElementFactories.FieldElementFromAtom, value);
            }
        }

        /// <summary>
        /// Resources.
        /// </summary>
        public ResourceElement EntryDR {
            get {
                if (mEntryDR == null) {
                    // Cached on first read like the array entries; a null result is retried on the
                    // next read.
                    mEntryDR = GetElement<ResourceElement>("DR", false, null);
                }
                return mEntryDR;
            }

            set {
                mEntryDR = SetElement("DR", false, null, value);
            }
        }

        /// <summary>
        /// Default appearance.
        /// </summary>
        public string EntryDA {
            get {
                return GetString("DA");
            }

            set {
                SetString("DA", value);
            }
        }

        /// <summary>
        /// Quadding.
        /// </summary>
        public int? EntryQ {
            get {
                return GetNum("Q");
            }

            set {
                SetNum("Q", value);
            }
        }

        /// <summary>
        /// XML Forms Architecture stream.
        /// </summary>
        public Element EntryXFA {
            get {
                if (mEntryXFA == null) {
                    var xfa = DictAtom["XFA"];
                    // The raw entry is passed through Host.Resolve, and the type of the result
                    // picks the wrapper.
                    var resolvedXFA = Host.Resolve(xfa);
                    if (resolvedXFA != null) {
                        // An ArrayAtom gets an array of autodetected elements, and any other
                        // non-null value is wrapped as a StreamElement. A null resolution leaves
                        // the cache empty, so the next read resolves again.
                        if (resolvedXFA is ArrayAtom) {
                            mEntryXFA = GetArrayElement<Element>("XFA", false, false, false, ElementFactories.AutodetectFactory);
                        }
                        else {
                            mEntryXFA = GetElement<StreamElement>("XFA", true, null);
                        }
                    }
                }
                return mEntryXFA;
            }

            set {
                // Dispatches on the runtime type of value. Arrays and streams go through their
                // typed setters, other non-null elements through the autodetect factory, and null
                // through SetElement with a null value. The return value of whichever setter runs
                // becomes the new cache.
                if (
                    value as ArrayElement<Element> != null
                ) {
                    mEntryXFA = SetArrayElement("XFA", true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
                }
                else if (
                    value as StreamElement != null
                ) {
                    mEntryXFA = SetElement<StreamElement>("XFA", true, null, value as StreamElement);
                }
                else if (value != null) {
                    mEntryXFA = SetElement("XFA", true, ElementFactories.AutodetectFactory, value);
                }
                else {
                    mEntryXFA = SetElement<Element>("XFA", false, null, null);
                }
            }
        }

        /// <summary>
        /// Runs the base reset, then drops all four cached wrappers so the next reads rebuild them
        /// from the dictionary.
        /// </summary>
        public override void ClearCache () {
            base.ClearCache();

            mEntryFields = null;
            mEntryCO = null;
            mEntryDR = null;
            mEntryXFA = null;
        }
    }
}
