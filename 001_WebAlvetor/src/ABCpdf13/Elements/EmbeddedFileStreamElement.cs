/*
 * Wraps a stream object and exposes its type and subtype names, a nested
 * EmbeddedFileParameterElement and an encryption revision number. New instances default to
 * indirect, and Create makes a fresh StreamObject in the host's Soup, which is the only kind of
 * object Assign accepts. GetEntryVersion asks the base class first, then the stream element, then
 * its own table. Validate checks the stream itself, then each entry in the order of that table.
 * The parameter element is cached in mEntryParams until ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class EmbeddedFileStreamElement : Element
    {
        /// <summary>
        /// Caches the parameter element after the first EntryParams read. It stays null while the
        /// entry is absent.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileParameterElement mEntryParams;
        public EmbeddedFileStreamElement()
        {
            // Indirect defaults to true here. The relation constructor can still switch it off
            // with CreationOptions.Direct.
            Indirect = true;
        }
        public EmbeddedFileStreamElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public EmbeddedFileStreamElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        public EmbeddedFileStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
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
        /// <summary>
        /// Replaces base creation so the new object is a StreamObject in the host's Soup, which
        /// satisfies the stream test in Assign.
        /// </summary>
        protected override void Create(IndirectObject host)
        {
            Assign(new StreamObject(host.Soup));
        }
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The test is on Object rather than Atom, so only stream objects are accepted.
            return base.Assign(atom, host) && Object is StreamObject;
        }
        public override object Clone()
        {
            return Clone<EmbeddedFileStreamElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Adds one key to the base's required entries. The same key is the one flagged PDF14
            // and deprecated in GetEntryVersion.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[1] { am.bkj(1513010756) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != 0)
            {
                return pDFVersion;
            }
            // Stream-level keys are resolved through the stream element before the local table, so
            // a key it knows never reaches the comparisons below.
            StreamElement asStreamElement = StreamElement;
            if (asStreamElement != null)
            {
                pDFVersion = asStreamElement.GetEntryVersion(entry);
                if (pDFVersion != 0)
                {
                    return pDFVersion;
                }
            }
            if (entry == am.bkj(1512978064))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512964490))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513011805))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513010756))
            {
                // OR'd flags mark PDF14 together with the PDF20Deprecated marker.
                pDFVersion = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
            }
            return pDFVersion;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                StreamElement streamElement = StreamElement;
                if (streamElement != null)
                {
                    streamElement.Validate(validation);
                }
                // A missing stream element is reported as a missing required entry, but the
                // dictionary entries are still checked afterwards.
                if (streamElement == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512978064));
                string entryType = EntryType;
                // Only one name is accepted. Null, meaning the entry is absent, passes without a
                // report, and any other name is reported as incorrect.
                if (!(entryType == am.bkj(1512979251)) && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkj(1512964490));
                // The subtype is read but not compared, so any name is accepted.
                string entrySubtype = EntrySubtype;
                validation.Start(am.bkj(1513011805));
                EmbeddedFileParameterElement entryParams = EntryParams;
                if (entryParams != null)
                {
                    entryParams.Validate(validation);
                }
                validation.Start(am.bkj(1513010756));
                // The revision number is only read. An exception from the getter reaches the catch
                // and is reported against this element.
                int? entryEncryptionRevision = EntryEncryptionRevision;
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public StreamElement StreamElement
        {
            get
            {
                return GetStreamElement();
            }
        }
        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }
        public string EntrySubtype
        {
            get
            {
                return GetName(am.bkj(1512964490));
            }
            set
            {
                SetName(am.bkj(1512964490), value);
            }
        }
        public EmbeddedFileParameterElement EntryParams
        {
            get
            {
                if (mEntryParams == null)
                {
                    // The false flag and null factory match the setter below, so a value written
                    // is read back with the same settings.
                    mEntryParams = GetElement<EmbeddedFileParameterElement>(am.bkj(1513011805), false, null);
                }
                return mEntryParams;
            }
            set
            {
                mEntryParams = SetElement(am.bkj(1513011805), false, null, value);
            }
        }
        public int? EntryEncryptionRevision
        {
            get
            {
                return GetNum(am.bkj(1513010756));
            }
            set
            {
                SetNum(am.bkj(1513010756), value);
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // Clearing mEntryParams forces the next EntryParams read to re-fetch from the stream
            // dictionary.
            mEntryParams = null;
        }
    }

}
