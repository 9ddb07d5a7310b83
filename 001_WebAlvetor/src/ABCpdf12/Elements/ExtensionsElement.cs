using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

using System;

using am = WebAlvetor.ABCpdf12.Internal.am;
namespace WebAlvetor.ABCpdf12.Elements {
    /// <summary>
    /// Represents an Extensions dictionary (PDF 32000-1:2008 7.12).
    /// <para>
    /// Extensions allow developers to identify and validate new PDF functionality that extends beyond
    /// PDF support provided by the products themselves.
    /// </para>
    /// </summary>
    public class ExtensionsElement : Element
    {
        /// <summary>
        /// Cached ADBE developer extensions wrapper, built lazily and cleared in ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DeveloperExtensionsElement mEntryADBE;

        /// <summary>Default constructor.</summary>
        public ExtensionsElement()
        {
            // Keys in an Extensions dictionary are developer prefixes that cannot all be listed,
            // so unknown entries must not be reported.
            AnyEntryOK = true;
        }
        /// <summary>
        /// Creates an element from a PDF atom and host object.
        /// <para>
        /// This constructor is provided for the purpose of all element type construction, and requires the
        /// atom to be of the correct type.
        /// </para>
        /// </summary>
        public ExtensionsElement(Atom atom, IndirectObject host) : this() {
            // Throws when the atom is not a dictionary, because Assign then returns false.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
            return;
        }
        /// <summary>
        /// Creates an element from an <see cref="IndirectObject" />.
        /// </summary>
        public ExtensionsElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
            return;
        }

        /// <summary>
        /// Creates an element from <paramref name="relation" />.
        /// <para>
        /// Unlike most other <see cref="Element" /> types, <see cref="ExtensionsElement" />
        /// objects are normally identified by the presence of properties that are appropriate to the
        /// <see cref="ExtensionsElement" />, and hence can not be detected from an unknown context.
        /// </para>
        /// </summary>
        public ExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            // The element is created in the relation's host document, with Indirect already set
            // from the options.
            Create(relation.Host);
        }

        /// <summary>Reinitializes the element from a PDF atom and host object.</summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            // Both the base assignment and a dictionary atom are needed for this to succeed.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>Clones an <see cref="ExtensionsElement" /> object.</summary>
        public override object Clone() {
            return Clone<ExtensionsElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the minimum supported feature version of the specified entry within the
        /// <see cref="ExtensionsElement" />.
        /// <para>
        /// The feature versions are partial, an entry may be first available in one version while changes
        /// to optional values may occur in later versions.
        /// </para>
        /// <para>
        /// By design, the values returned by this method may not be entirely accurate. Notably the
        /// feature version of the multi value entries, such as arrays, won't include the features
        /// available inside the array such as individual array entries.
        /// </para>
        /// </summary>
        /// <param name="entry">The entry to test.</param>
        /// <returns>Flags indicating the minimum version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion tf = base.GetEntryVersion(entry);
            if (tf != 0)
                return tf;
            // Type dates from PDF 1.0, while the ADBE entry belongs to extension level 3 of 1.7
            // and so raises the reported version.
            if (entry == /*Type*/am.bkj(1512978064))
                tf = PDFVersion.PDF10;
            else if (entry == /*ADBE*/am.bkj(1513011055))
                tf = PDFVersion.PDF17Extension3;
            return tf;
        }

        /// <summary>
        /// Validates the element confirming that it adheres to the requirements of its associated standard.
        /// <para>
        /// A <see cref="StandardObligation" /> is produced for any non-compliance that is identified,
        /// which may also record other relevant circumstances.
        /// </para>
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                // A refused Start skips validation, but the finally block still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));//TypeElement
                string s;
                s = EntryType;
                // Type is optional; a present value other than Extensions is reported.
                if (s != /*Extensions*/am.bkj(1512991526) && s != null)
                    validation.ReportIncorrectEntryValue(s);
                validation.Start(am.bkj(1513011055));//ADBEElement
                var adbe = EntryADBE;
                // Only ADBE is checked in depth; other developer prefixes are accepted without
                // checks because AnyEntryOK is set.
                if (adbe != null)
                    adbe.Validate(validation);
            }
            catch (Exception ex) {
                // Exceptions are turned into validation reports instead of escaping.
                validation.ReportException(this, ex);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>Gets or sets the Type entry.</summary>
        public string EntryType {
            get { return GetName(/*Type*/am.bkj(1512978064));
            }
            set { SetName(/*Type*/am.bkj(1512978064), value);
            }
        }
        /// <summary>Gets or sets the ADBE entry.</summary>
        public DeveloperExtensionsElement EntryADBE {
            get {
                if (mEntryADBE == null) {
                    // Read as a developer extensions element, with no factory needed because the
                    // type is known.
                    mEntryADBE = GetElement<DeveloperExtensionsElement>(/*ADBE*/am.bkj(1513011055), false, null);
                }
                return mEntryADBE;
            }
            set {
                mEntryADBE = SetElement<DeveloperExtensionsElement>(/*ADBE*/am.bkj(1513011055), false, null, value);
            }
        }

        /// <summary>Drops all cached interpretations of the element entries.</summary>
        public override void ClearCache() {
            base.ClearCache();
            // The cached ADBE wrapper is dropped along with the base cache so that it is never
            // stale.
            mEntryADBE = null;
        }
    }
}
