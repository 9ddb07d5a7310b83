using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

using System;
using System.Collections.Generic;

using am = WebAlvetor.ABCpdf12.Internal.am;
namespace WebAlvetor.ABCpdf12.Elements {
    /// <summary>
    /// Represents an Encryption dictionary (PDF 32000-1:2008 7.6.1).
    /// <para>
    /// The trailer of a PDF file may contain an Encrypt entry, which identifies the security handler to be
    /// used in encrypting and decrypting the document.
    /// </para>
    /// </summary>
    public class EncryptionElement : Element
    {
        /// <summary>
        /// Cached wrapper for the CF dictionary, built on first read and dropped by ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryCF;

        /// <summary>Default constructor.</summary>
        public EncryptionElement()
        {
        }
        /// <summary>
        /// Creates an element from a PDF atom and host object.
        /// <para>
        /// This constructor is provided for the purpose of all element type construction, and requires the
        /// atom to be of the correct type.
        /// </para>
        /// </summary>
        public EncryptionElement(Atom atom, IndirectObject host) : this() {
            // A non-dictionary atom makes Assign fail, so the constructor throws rather than keep
            // an unusable element.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
            return;
        }
        /// <summary>
        /// Creates an element from an <see cref="IndirectObject" />.
        /// </summary>
        public EncryptionElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
            return;
        }

        /// <summary>
        /// Creates an element from <paramref name="relation" />.
        /// <para>
        /// Unlike most other <see cref="Element" /> types, <see cref="EncryptionElement" />
        /// objects are normally identified by the presence of properties that are appropriate to the
        /// <see cref="EncryptionElement" />, and hence can not be detected from an unknown context.
        /// </para>
        /// </summary>
        public EncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            // Created in the relation's host document, after Indirect has been set from the
            // options.
            Create(relation.Host);
        }

        /// <summary>Reinitializes the element from a PDF atom and host object.</summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            // Succeeds only when the base accepts the atom and the atom is a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>Clones an <see cref="EncryptionElement" /> object.</summary>
        public override object Clone() {
            return Clone<EncryptionElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the entries that are required for a valid <see cref="EncryptionElement" />.
        /// <para>
        /// This method supports the <see cref="Element" />.<see cref="Element.Validate" />
        /// method.
        /// </para>
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            // Filter and V are appended to whatever the base class already requires.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                /*Filter*/am.bkj(1513010856),
                /*V*/am.bkj(1512991402),
            });
        }

        /// <summary>
        /// Gets the minimum supported feature version of the specified entry within the
        /// <see cref="EncryptionElement" />.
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
            // Entries the base class versions take precedence over this class.
            PDFVersion tf = base.GetEntryVersion(entry);
            if (tf != 0)
                return tf;
            if (entry == /*Filter*/am.bkj(1513010856))
                tf = PDFVersion.PDF10;
            else if (entry == /*SubFilter*/am.bkj(1513011110))
                tf = PDFVersion.PDF13;
            else if (entry == /*V*/am.bkj(1512991402))
                tf = EVtoVersion(EntryV);
            else if (entry == /*Length*/am.bkj(1512997131))
                tf = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
            else if (entry == /*CF*/am.bkj(1513011126))
                tf = PDFVersion.PDF15;
            else if (entry == /*StmF*/am.bkj(1513011087))
                tf = PDFVersion.PDF15;
            else if (entry == /*StrF*/am.bkj(1513011098))
                tf = PDFVersion.PDF15;
            else if (entry == /*EFF*/am.bkj(1513011089))
                tf = PDFVersion.PDF16;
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
                // An early return still passes through the finally block, so Start and Finish stay
                // paired.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1513010856));//Filter
                if (EntryFilter == null) {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1513011110));//SubFilter
                string subFilter = EntrySubFilter;
                // SubFilter may be absent; only a present value outside the three listed names is
                // reported.
                if (subFilter != /*adbe.pkcs7.s4*/am.bkj(1513026625)
                    && subFilter != /*adbe.pkcs7.s5*/am.bkj(1513026645)
                    && subFilter != /*ETSI.CAdES.detached*/am.bkj(1513026617)
                    && subFilter != null)
                    validation.ReportIncorrectEntryValue(subFilter.ToString());
                validation.Start(am.bkj(1512991402));//V
                var v = EntryV;
                // Accepted V values are 0 through 5; for example V = 6 or V = -1 is reported. A
                // missing V becomes null, and since both comparisons on null are false, a missing
                // V is not reported here.
                if (v < 0 || v > 5) {
                    // Other versions are reserved for PDF developers.
                    validation.ReportIncorrectEntryValue(v.ToString());
                }
                validation.Start(am.bkj(1512997131));//Length
                // Length, StmF, StrF and EFF are only read here, so any exception a bad value
                // raises is reported through the catch block.
                _ = EntryLength;
                validation.Start(am.bkj(1513011126));//CF
                var cf = EntryCF;
                // CF is validated only when present because it is optional.
                if (cf != null)
                    cf.Validate(validation);
                validation.Start(am.bkj(1513011087));//StmF
                _ = EntryStmF;
                validation.Start(am.bkj(1513011098));//StrF
                _ = EntryStrF;
                validation.Start(am.bkj(1513011089));//EFF
                _ = EntryEFF;
            }
            catch (Exception ex) {
                validation.ReportException(this, ex);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        private static PDFVersion EVtoVersion(int? x) {
            // A missing V is treated as 0, giving the flags for the oldest algorithm code.
            switch (x ?? 0)
            {
                case 0: return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                case 1: return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                case 2: return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
                case 3: return PDFVersion.PDF14 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                case 4: return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
                // V = 5 first appears in extension level 3 of 1.7 and is part of PDF 2.0 itself,
                // not deprecated.
                case 5: return PDFVersion.PDF17Extension3 | PDFVersion.PDF20;
            }
            // Values outside 0 to 5 have no known version, so None is returned.
            return PDFVersion.None;
        }

        /// <summary>
        /// Gets or sets the Filter entry, which is required.
        /// <para>
        /// The name of the standard security handler or custom security handler used when encrypting and
        /// decrypting the document.
        /// </para>
        /// </summary>
        public string EntryFilter {
            get { return GetName(/*Filter*/am.bkj(1513010856));
            }
            set { SetName(/*Filter*/am.bkj(1513010856), value);
            }
        }
        /// <summary>
        /// Gets or sets the SubFilter entry.
        /// <para>
        /// The name of the security handler sub-format.
        /// </para>
        /// </summary>
        public string EntrySubFilter {
            get { return GetName(/*SubFilter*/am.bkj(1513011110));
            }
            set { SetName(/*SubFilter*/am.bkj(1513011110), value);
            }
        }
        /// <summary>
        /// Gets or sets the V entry, which is required.
        /// <para>
        /// A code specifying the algorithm to be used when encrypting and decrypting the document.
        /// </para>
        /// </summary>
        public int? EntryV {
            get { return GetNum(/*V*/am.bkj(1512991402));
            }
            set { SetNum(/*V*/am.bkj(1512991402), value);
            }
        }
        /// <summary>
        /// Gets or sets the Length entry.
        /// <para>
        /// The length of the encryption key, in bits.
        /// </para>
        /// </summary>
        public int? EntryLength {
            get { return GetNum(/*Length*/am.bkj(1512997131));
            }
            set { SetNum(/*Length*/am.bkj(1512997131), value);
            }
        }
        /// <summary>
        /// Gets or sets the CF entry.
        /// <para>
        /// A dictionary whose keys shall be crypt filter names (except Identity) and whose values shall be
        /// the corresponding crypt filter dictionaries.
        /// </para>
        /// </summary>
        public Element EntryCF {
            get {
                if (mEntryCF == null) {
                    // Built as a plain Element with no factory, because CF is a name-keyed map of
                    // crypt filters with no fixed element type of its own.
                    mEntryCF = GetElement<Element>(/*CF*/am.bkj(1513011126), false, null);
                }
                return mEntryCF;
            }
            set {
                // The cache is replaced by whatever SetElement returns, so later reads see the
                // stored value.
                mEntryCF = SetElement<Element>(/*CF*/am.bkj(1513011126), false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the StmF entry.
        /// <para>
        /// Specifies the crypt filter used by default when decrypting streams.
        /// </para>
        /// </summary>
        public string EntryStmF {
            get { return GetName(/*StmF*/am.bkj(1513011087));
            }
            set { SetName(/*StmF*/am.bkj(1513011087), value);
            }
        }
        /// <summary>
        /// Gets or sets the StrF entry.
        /// <para>
        /// Specifies the crypt filter used by default when decrypting strings.
        /// </para>
        /// </summary>
        public string EntryStrF {
            get { return GetName(/*StrF*/am.bkj(1513011098));
            }
            set { SetName(/*StrF*/am.bkj(1513011098), value);
            }
        }
        /// <summary>
        /// Gets or sets the EFF entry.
        /// <para>
        /// Specifies the crypt filter used when decrypting all embedded files.
        /// </para>
        /// </summary>
        /// <remarks>Similar to StmF and StrF.</remarks>
        public string EntryEFF {
            get { return GetName(/*EFF*/am.bkj(1513011089));
            }
            set { SetName(/*EFF*/am.bkj(1513011089), value);
            }
        }

        /// <summary>Drops all cached interpretations of the element entries.</summary>
        public override void ClearCache() {
            base.ClearCache();
            // Drop the cached CF wrapper so that the next read rebuilds it from the dictionary.
            mEntryCF = null;
        }
    }
}
