/*
 * Maps a PDF standard security handler encryption dictionary onto typed properties. Each property
 * reads or writes one dictionary key through the base element's GetNum, GetString and GetBool
 * helpers and their setters. The constructors either bind to an existing atom or indirect object
 * or create a new dictionary in the host of a related element. GetRequiredEntries and
 * GetEntryVersion add this dictionary's keys to the base class results. Validate checks each key
 * in a fixed order and sends missing or out-of-range values to a Validation object.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class StandardEncryptionElement : EncryptionElement
    {
        #region Constructors

        public StandardEncryptionElement()
        {
        }
        /// <summary>
        /// If Assign rejects the atom and host pair, construction fails with an ArgumentException
        /// instead of returning an unbound element.
        /// </summary>
        public StandardEncryptionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
        public StandardEncryptionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
        /// <summary>
        /// CreationOptions.Default leaves Indirect at whatever the parameterless constructor set,
        /// and only Indirect or Direct overrides it before Create runs. The relation must be
        /// non-null because its Host is read directly.
        /// </summary>
        public StandardEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        #endregion

        #region Clone

        /// <summary>
        /// Create a copy of a StandardEncryptionElement.
        /// </summary>
        /// <returns>The new StandardEncryptionElement object.</returns>
        public override object Clone() { return Element.Clone<StandardEncryptionElement>(this, Indirect); }

        #endregion

        #region Getters + Setters

        /// <summary>
        /// Corresponds to /R in the PDF specification.
        /// </summary>
        public Int32? EntryR { get { return GetNum(am.bkj(1512987189)); } set { SetNum(am.bkj(1512987189), value); } }
        /// <summary>
        /// Corresponds to /O in the PDF specification.
        /// </summary>
        public string EntryO { get { return GetString(am.bkj(1512994265)); } set { SetString(am.bkj(1512994265), value); } }
        /// <summary>
        /// Corresponds to /U in the PDF specification.
        /// </summary>
        public string EntryU { get { return GetString(am.bkj(1512994349)); } set { SetString(am.bkj(1512994349), value); } }
        /// <summary>
        /// Corresponds to /OE in the PDF specification.
        /// </summary>
        public string EntryOE { get { return GetString(am.bkj(1513017542)); } set { SetString(am.bkj(1513017542), value); } }
        /// <summary>
        /// Corresponds to /UE in the PDF specification.
        /// </summary>
        public string EntryUE { get { return GetString(am.bkj(1513017567)); } set { SetString(am.bkj(1513017567), value); } }
        /// <summary>
        /// Corresponds to /P in the PDF specification.
        /// </summary>
        public Int32? EntryP { get { return GetNum(am.bkj(1512964928)); } set { SetNum(am.bkj(1512964928), value); } }
        /// <summary>
        /// Corresponds to /Perms in the PDF specification.
        /// </summary>
        public string EntryPerms { get { return GetString(am.bkj(1512990936)); } set { SetString(am.bkj(1512990936), value); } }
        /// <summary>
        /// Corresponds to /EncryptMetadata in the PDF specification.
        /// </summary>
        public Boolean? EntryEncryptMetadata { get { return GetBool(am.bkj(1513019714)); } set { SetBool(am.bkj(1513019714), value); } }

        #endregion

        #region GetRequiredEntries

        /// <summary>
        /// The base entries are kept first and this class's keys are appended to them. Every key
        /// that has a property is listed except the one behind EntryEncryptMetadata, plus the key
        /// that Validate reads as EntryFilter.
        /// </summary>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1513010856), am.bkj(1512987189), am.bkj(1512994265), am.bkj(1512994349), am.bkj(1513017542), am.bkj(1513017567), am.bkj(1512964928), am.bkj(1512990936) });
        }

        #endregion

        #region GetEntryVersion

        /// <summary>
        /// A nonzero base version always wins. Otherwise, for example, the key behind EntryOE maps
        /// to PDF17Extension3 and the EncryptMetadata key to PDF15. Any key not named here falls
        /// through and returns the base's zero result.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0) return result;
            if (entry == am.bkj(1513010856)
                || entry == am.bkj(1512987189)
                || entry == am.bkj(1512994265)
                || entry == am.bkj(1512994349)
                || entry == am.bkj(1512964928)) return PDFVersion.PDF10;
            if (entry == am.bkj(1513017542)
                || entry == am.bkj(1513017567)
                || entry == am.bkj(1512990936)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1513019714)) return PDFVersion.PDF15;
            return result;
        }

        #endregion

        #region Validate
        /// <summary>
        /// If Start(this) returns false, the method returns at once, but the finally block still
        /// calls Finish. ValidationContext is set only while the checks run and is cleared in
        /// finally even after an exception. Exceptions are passed to ReportException rather than
        /// rethrown.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                // Each Start call names the key that the reports after it refer to, so every read
                // and report has to stay after its own Start.
                validation.Start(am.bkj(1513010856));
                var EntryFilter_Cached = EntryFilter;
                // Any filter value other than the single accepted one is reported using the
                // value's own text.
                if (EntryFilter_Cached == null) validation.ReportMissingRequiredEntry();
                else if (EntryFilter_Cached != am.bkj(1513017556)) validation.ReportIncorrectEntryValue(EntryFilter_Cached);

                validation.Start(am.bkj(1512987189));
                var EntryR_Cached = EntryR;
                if (EntryR_Cached == null) validation.ReportMissingRequiredEntry();
                else
                {
                    // Only revisions 2 through 6 pass; for example, 1 or 7 is reported as an
                    // incorrect value, using its decimal text.
                    switch (EntryR_Cached)
                    {
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(EntryR_Cached.ToString());
                            break;
                    }
                }

                validation.Start(am.bkj(1512994265));
                var EntryO_Cached = EntryO;
                // O and U are checked only for presence; their string content and length are not
                // checked here.
                if (EntryO_Cached == null) validation.ReportMissingRequiredEntry();

                validation.Start(am.bkj(1512994349));
                var EntryU_Cached = EntryU;
                if (EntryU_Cached == null) validation.ReportMissingRequiredEntry();

                // For OE, UE, Perms and EncryptMetadata only the getter runs under each key. An
                // absent value is therefore accepted without a report, although an exception
                // thrown by a getter is still caught below.
                validation.Start(am.bkj(1513017542));
                var EntryOE_Cached = EntryOE;

                validation.Start(am.bkj(1513017567));
                var EntryUE_Cached = EntryUE;

                validation.Start(am.bkj(1512964928));
                var EntryP_Cached = EntryP;
                // P is stored as a nullable integer, so a missing key shows up as null and is
                // reported as a missing required entry.
                if (EntryP_Cached == null) validation.ReportMissingRequiredEntry();

                validation.Start(am.bkj(1512990936));
                var EntryPerms_Cached = EntryPerms;

                validation.Start(am.bkj(1513019714));
                var EntryEncryptMetadata_Cached = EntryEncryptMetadata;
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        #endregion

        #region ClearCache
        /// <summary>
        /// Clears cached values for a particular element.
        /// </summary>
        public override void ClearCache()
        {
            // No cached state is declared in this class, so clearing is left entirely to the base
            // implementation.
            base.ClearCache();
        }
        #endregion
    }
}
