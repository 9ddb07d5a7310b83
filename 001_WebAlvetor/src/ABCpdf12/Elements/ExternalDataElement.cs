using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

using System;
using System.Collections.Generic;

using am = WebAlvetor.ABCpdf12.Internal.am;
namespace WebAlvetor.ABCpdf12.Elements {
    /// <summary>
    /// Represents an external data dictionary.
    /// <para>
    /// The dictionary refers to 3D measurement data through its M3DREF entry.
    /// </para>
    /// </summary>
    public class ExternalDataElement : Element
    {
        /// <summary>
        /// Cached M3DREF wrapper, built on first read and cleared in ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected D3DMeasurementElement mEntryM3DREF;

        /// <summary>Default constructor.</summary>
        public ExternalDataElement()
        {
        }
        /// <summary>
        /// Creates an element from a PDF atom and host object.
        /// <para>
        /// This constructor is provided for the purpose of all element type construction, and requires the
        /// atom to be of the correct type.
        /// </para>
        /// </summary>
        public ExternalDataElement(Atom atom, IndirectObject host) : this() {
            // Assign rejects any atom that is not a dictionary, and the constructor then throws.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
            return;
        }
        /// <summary>
        /// Creates an element from an <see cref="IndirectObject" />.
        /// </summary>
        public ExternalDataElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
            return;
        }

        /// <summary>
        /// Creates an element from <paramref name="relation" />.
        /// <para>
        /// Unlike most other <see cref="Element" /> types, <see cref="ExternalDataElement" />
        /// objects are normally identified by the presence of properties that are appropriate to the
        /// <see cref="ExternalDataElement" />, and hence can not be detected from an unknown context.
        /// </para>
        /// </summary>
        public ExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            // Created in the relation's host document, after Indirect has been chosen.
            Create(relation.Host);
        }

        /// <summary>Reinitializes the element from a PDF atom and host object.</summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            // Only dictionary atoms are accepted, and only after the base assignment succeeds.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>Clones an <see cref="ExternalDataElement" /> object.</summary>
        public override object Clone() {
            return Clone<ExternalDataElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the entries that are required for a valid <see cref="ExternalDataElement" />.
        /// <para>
        /// This method supports the <see cref="Element" />.<see cref="Element.Validate" />
        /// method.
        /// </para>
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            // Both Subtype and M3DREF are listed as required, although Validate below checks
            // M3DREF only when Subtype is U3D.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                /*Subtype*/am.bkj(1512964490),
                /*M3DREF*/am.bkj(1513011066),
            });
        }

        /// <summary>
        /// Gets the minimum supported feature version of the specified entry within the
        /// <see cref="ExternalDataElement" />.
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
            // M3DREF raises the version to extension level 3 of 1.7, while Type and Subtype stay
            // at 1.0.
            if (entry == /*Type*/am.bkj(1512978064))
                tf = PDFVersion.PDF10;
            else if (entry == /*Subtype*/am.bkj(1512964490))
                tf = PDFVersion.PDF10;
            else if (entry == /*M3DREF*/am.bkj(1513011066))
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
                // If Start declines, the method returns early, but the finally block still calls
                // Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));//TypeElement
                string s;
                s = EntryType;
                // Type is optional; a present value other than ExDataDict is reported.
                if (s != /*ExDataDict*/am.bkj(1513011063) && s != null) // Optional
                    validation.ReportIncorrectEntryValue(s);
                validation.Start(am.bkj(1512964490));//Subtype
                // Subtype is read before the M3DREF section is started because it decides below
                // whether M3DREF is required.
                var st = EntrySubtype;
                validation.Start(am.bkj(1513011066));//M3DREF
                var M3DREF = EntryM3DREF;
                // M3DREF is reported missing only when Subtype is U3D; with any other or no
                // Subtype its absence is not reported.
                if (st == /*U3D*/am.bkj(1513026573)) {
                    if (M3DREF == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                }
                // M3DREF is validated whenever it is present, whatever the Subtype.
                if (M3DREF != null)
                    M3DREF.Validate(validation);
            }
            catch (Exception ex) {
                // Exceptions are recorded as validation reports so that validation of the rest of
                // the document goes on.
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
        /// <summary>
        /// Gets or sets the Subtype entry, which is required.
        /// <para>
        /// Shall be U3D.
        /// </para>
        /// </summary>
        public string EntrySubtype {
            get { return GetName(/*Subtype*/am.bkj(1512964490));
            }
            set { SetName(/*Subtype*/am.bkj(1512964490), value);
            }
        }
        /// <summary>Gets or sets the M3DREF entry, which is required (in context).</summary>
        public D3DMeasurementElement EntryM3DREF {
            get {
                if (mEntryM3DREF == null) {
                    // The autodetect factory builds the measurement element from the stored
                    // dictionary instead of forcing one fixed type.
                    mEntryM3DREF = GetElement<D3DMeasurementElement>(/*M3DREF*/am.bkj(1513011066), false, ElementFactories.AutodetectFactory);
                }
                return mEntryM3DREF;
            }
            set {
                mEntryM3DREF = SetElement<D3DMeasurementElement>(/*M3DREF*/am.bkj(1513011066), false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>Drops all cached interpretations of the element entries.</summary>
        public override void ClearCache() {
            base.ClearCache();
            // Drop the cached M3DREF wrapper so that the next read reflects the current
            // dictionary.
            mEntryM3DREF = null;
        }
    }
}
