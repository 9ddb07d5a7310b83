using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

using System;

using am = WebAlvetor.ABCpdf12.Internal.am;
namespace WebAlvetor.ABCpdf12.Elements {
    /// <summary>
    /// Represents an Encoding object (PDF 32000-1:2008 9.6.6).
    /// <para>
    /// The Encoding object define the correspondence between Unicode and the character codes used to
    /// represent text in a particular (simple) font.
    /// </para>
    /// </summary>
    public class EncodingElement : Element
    {
        /// <summary>
        /// Cached wrapper for the Differences array, built on first read of EntryDifferences and
        /// dropped by ClearCache so that it never outlives a change to the underlying dictionary.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryDifferences;

        /// <summary>Default constructor.</summary>
        public EncodingElement()
        {
        }
        /// <summary>
        /// Creates an element from a PDF atom and host object.
        /// <para>
        /// This constructor is provided for the purpose of all element type construction, and requires the
        /// atom to be of the correct type.
        /// </para>
        /// </summary>
        public EncodingElement(Atom atom, IndirectObject host) : this() {
            // Assign returns false when the atom is not a dictionary, so a non-dictionary atom
            // ends construction with an exception rather than giving a half-built element.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
            return;
        }
        /// <summary>
        /// Creates an element from an <see cref="IndirectObject" />.
        /// </summary>
        public EncodingElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
            return;
        }

        /// <summary>
        /// Creates an element from <paramref name="relation" />.
        /// <para>
        /// Unlike most other <see cref="Element" /> types, <see cref="EncodingElement" />
        /// objects are normally identified by the presence of properties that are appropriate to the
        /// <see cref="EncodingElement" />, and hence can not be detected from an unknown context.
        /// </para>
        /// </summary>
        public EncodingElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Default leaves Indirect as the base class decides; only the explicit Indirect and
            // Direct options override it.
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            // The new element is created in the relation's host document; a null relation throws
            // here before anything is created.
            Create(relation.Host);
        }

        /// <summary>Reinitializes the element from a PDF atom and host object.</summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            // The base assignment must succeed first, and the element is accepted only if the
            // resulting atom is a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>Clones an <see cref="EncodingElement" /> object.</summary>
        public override object Clone() {
            return Clone<EncodingElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the minimum supported feature version of the specified entry within the
        /// <see cref="EncodingElement" />.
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
            // Versions known to the base class take priority; a zero result means the base does
            // not know the entry and this class gets to decide.
            PDFVersion tf = base.GetEntryVersion(entry);
            if (tf != 0)
                return tf;
            if (entry == /*Type*/am.bkj(1512978064))
                tf = PDFVersion.PDF10;
            else if (entry == /*BaseEncoding*/am.bkj(1513011194))
                tf = PDFVersion.PDF10;
            else if (entry == /*Differences*/am.bkj(1513011145))
                tf = PDFVersion.PDF10;
            // Unknown entries fall through as zero, which tells callers that no version is
            // recorded for them.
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
                // Start returning false means this element should not be validated now, and the
                // finally block still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));//TypeElement
                string s;
                s = EntryType;
                // A missing Type is allowed; only a present value other than Encoding is reported.
                if (s != /*Encoding*/am.bkj(1512964595) && s != null)
                    validation.ReportIncorrectEntryValue(s);
                validation.Start(am.bkj(1513011194));//BaseEncodingElement
                s = EntryBaseEncoding;
                // BaseEncoding may be absent or one of the three named encodings; any other name
                // is reported as incorrect.
                if (s != /*WinAnsiEncoding*/am.bkj(1512976918)
                    && s != /*MacRomanEncoding*/am.bkj(1512977401)
                    && s != /*MacExpertEncoding*/am.bkj(1512979726)
                    && s != null)
                    validation.ReportIncorrectEntryValue(s);
                validation.Start(am.bkj(1513011145));//DifferencesArray
                var array = EntryDifferences;
                if (array != null) {
                    int count = array.Count;
                    try {
                        // The array shares this element's validation context only while its items
                        // are validated, and the finally block clears it even if an item throws.
                        mEntryDifferences.ValidationContext = ValidationContext;
                        for (int n = 0; n < count; n++) {
                            var d = array[n];
                            // Null items are skipped, so a gap in the array is not reported here.
                            if (d != null)
                                d.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryDifferences.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex) {
                // Any exception is recorded as a validation finding instead of escaping, so one
                // faulty entry does not stop validation of the whole document.
                validation.ReportException(this, ex);
            }
            finally {
                // The context is cleared and Finish is called on every path, including the early
                // return, so Start and Finish stay paired.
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
        /// <summary>Gets or sets the BaseEncoding entry.</summary>
        public string EntryBaseEncoding {
            get { return GetName(/*BaseEncoding*/am.bkj(1513011194));
            }
            set { SetName(/*BaseEncoding*/am.bkj(1513011194), value);
            }
        }
        /// <summary>Gets or sets the Differences entry.</summary>
        public ArrayElement<Element> EntryDifferences {
            get {
                if (mEntryDifferences == null) {
                    // The Differences array may hold mixed items, so each entry is built with the
                    // autodetect factory instead of one fixed element type.
                    mEntryDifferences = GetArrayElement<Element>(/*Differences*/am.bkj(1513011145), false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryDifferences;
            }
            set {
                // The cache is replaced by the wrapper that SetArrayElement returns, so later
                // reads see the stored value.
                mEntryDifferences = SetArrayElement<Element>(/*Differences*/am.bkj(1513011145), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>Drops all cached interpretations of the element entries.</summary>
        public override void ClearCache() {
            base.ClearCache();
            // After the base cache is cleared, this wrapper must go too, or it would keep pointing
            // at stale contents.
            mEntryDifferences = null;
        }
    }
}
