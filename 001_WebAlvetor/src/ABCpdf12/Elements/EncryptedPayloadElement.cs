using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

using System;
using System.Collections.Generic;

using am = WebAlvetor.ABCpdf12.Internal.am;
namespace WebAlvetor.ABCpdf12.Elements {
    /// <summary>
    /// Represents an EncryptedPayload dictionary (ISO 32002 7.6.6).
    /// <para>
    /// An encrypted payload dictionary shall describe a specific means of encrypting data.
    /// </para>
    /// </summary>
    public class EncryptedPayloadElement : Element
    {
        /// <summary>Default constructor.</summary>
        public EncryptedPayloadElement()
        {
        }
        /// <summary>
        /// Creates an element from a PDF atom and host object.
        /// <para>
        /// This constructor is provided for the purpose of all element type construction, and requires the
        /// atom to be of the correct type.
        /// </para>
        /// </summary>
        public EncryptedPayloadElement(Atom atom, IndirectObject host) : this() {
            // Assign fails for any atom that is not a dictionary, and construction then throws
            // instead of returning a half-built element.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
            return;
        }
        /// <summary>
        /// Creates an element from an <see cref="IndirectObject" />.
        /// </summary>
        public EncryptedPayloadElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
            return;
        }

        /// <summary>
        /// Creates an element from <paramref name="relation" />.
        /// <para>
        /// Unlike most other <see cref="Element" /> types, <see cref="EncryptedPayloadElement" />
        /// objects are normally identified by the presence of properties that are appropriate to the
        /// <see cref="EncryptedPayloadElement" />, and hence can not be detected from an unknown context.
        /// </para>
        /// </summary>
        public EncryptedPayloadElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            // The element is created in the relation's host document; Indirect is set first so
            // Create sees the chosen option.
            Create(relation.Host);
        }

        /// <summary>Reinitializes the element from a PDF atom and host object.</summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            // An atom that is not a dictionary is rejected even when the base assignment succeeds.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>Clones an <see cref="EncryptedPayloadElement" /> object.</summary>
        public override object Clone() {
            return Clone<EncryptedPayloadElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the entries that are required for a valid <see cref="EncryptedPayloadElement" />.
        /// <para>
        /// This method supports the <see cref="Element" />.<see cref="Element.Validate" />
        /// method.
        /// </para>
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            // Base required entries come first; Subtype is added on top of them for this
            // dictionary.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                /*Subtype*/am.bkj(1512964490),
            });
        }

        /// <summary>
        /// Gets the minimum supported feature version of the specified entry within the
        /// <see cref="EncryptedPayloadElement" />.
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
            // A version already known to the base class wins; this class only adds its own
            // entries.
            PDFVersion tf = base.GetEntryVersion(entry);
            if (tf != 0)
                return tf;
            // All three entries of this dictionary date from PDF 2.0, so using any of them raises
            // the document's minimum version to 2.0.
            if (entry == /*Type*/am.bkj(1512978064))
                tf = PDFVersion.PDF20;
            else if (entry == /*Subtype*/am.bkj(1512964490))
                tf = PDFVersion.PDF20;
            else if (entry == /*V*/am.bkj(1512991578))
                tf = PDFVersion.PDF20;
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
                // When Start refuses, the method returns at once, but the finally block still
                // resets the context and calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));//TypeElement
                string s;
                s = EntryType;
                // Type is optional; only a present value other than EPBlock is reported.
                if (s != /*EPBlock*/am.bkj(1513011167) && s != null) // Optional
                    validation.ReportIncorrectEntryValue(s);
                validation.Start(am.bkj(1512964490));//Subtype
                // Subtype is the only required entry, so its absence is reported while a missing V
                // is not.
                if (EntrySubtype == null) {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512991578));//V
                // V is read for its side effect only; any exception a malformed value raises is
                // caught below and reported.
                _ = EntryVersion;
            }
            catch (Exception ex) {
                // Exceptions become validation reports, so a bad entry does not abort validation
                // of the document.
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
        /// The value of this entry shall be the name of the encrypted payload subtype as
        /// registered in the ISO 32000-2 registry (see Annex E).
        /// </para>
        /// </summary>
        public string EntrySubtype {
            get { return GetName(/*Subtype*/am.bkj(1512964490));
            }
            set { SetName(/*Subtype*/am.bkj(1512964490), value);
            }
        }
        /// <summary>Gets or sets the V entry.</summary>
        public string EntryVersion {
            get { return GetName(/*V*/am.bkj(1512991578));
            }
            set { SetName(/*V*/am.bkj(1512991578), value);
            }
        }

        /// <summary>Drops all cached interpretations of the element entries.</summary>
        public override void ClearCache() {
            // This class caches no entries of its own, so only the base cache needs clearing.
            base.ClearCache();
        }
    }
}
