/*
 * Wraps a stream object carrying three length numbers and a subtype name, with a required-entry
 * list of four keys and a version table of five. Instances default to indirect, and Create builds
 * a new StreamObject, so the stream test in Assign holds for created elements. Validation checks
 * the stream, reads each length, checks the subtype against three accepted names, then validates
 * any metadata stream and reports it if it is not indirect. No fields are cached, so ClearCache
 * only defers to the base.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{

    public class EmbeddedFontStreamElement : Element
    {
        public EmbeddedFontStreamElement()
        {
            // New instances start indirect; only CreationOptions.Direct in the relation
            // constructor turns this off.
            Indirect = true;
        }
        public EmbeddedFontStreamElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public EmbeddedFontStreamElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        public EmbeddedFontStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
        /// Creates a fresh StreamObject in the host's Soup, so the stream test in Assign holds for
        /// every element made this way.
        /// </summary>
        protected override void Create(IndirectObject host)
        {
            Assign(new StreamObject(host.Soup));
        }
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Rejects any assignment whose Object is not a StreamObject, even if the base
            // assignment succeeded.
            return base.Assign(atom, host) && Object is StreamObject;
        }
        public override object Clone()
        {
            return Clone<EmbeddedFontStreamElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Four keys join the base list: the keys read by EntryLength1, EntryLength2,
            // EntryLength3 and EntrySubtype.
            entries.AddRange(new string[4] { am.bkj(1513010733), am.bkj(1513010751), am.bkj(1513010697), am.bkj(1512964490) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != 0)
            {
                return pDFVersion;
            }
            // Keys known to the stream element are answered there before the local table is tried.
            StreamElement asStreamElement = StreamElement;
            if (asStreamElement != null)
            {
                pDFVersion = asStreamElement.GetEntryVersion(entry);
                if (pDFVersion != 0)
                {
                    return pDFVersion;
                }
            }
            if (entry == am.bkj(1513010733))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513010751))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513010697))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512964490))
            {
                // The subtype key maps to PDF12, unlike the three length keys, which map to PDF10.
                pDFVersion = PDFVersion.PDF12;
            }
            else if (entry == am.bkj(1512990833))
            {
                pDFVersion = PDFVersion.PDF14;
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
                // A missing stream element is reported, and the dictionary checks below still run.
                if (streamElement == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // The three lengths are read but not range-checked; only an exception from a
                // getter produces a report, through the catch.
                validation.Start(am.bkj(1513010733));
                int? entryLength = EntryLength1;
                validation.Start(am.bkj(1513010751));
                int? entryLength2 = EntryLength2;
                validation.Start(am.bkj(1513010697));
                int? entryLength3 = EntryLength3;
                validation.Start(am.bkj(1512964490));
                string entrySubtype = EntrySubtype;
                // Accepts exactly three names. A null subtype passes here without a report, and
                // any other value is reported as incorrect.
                if (!(entrySubtype == am.bkj(1512964423)) && !(entrySubtype == am.bkj(1512964432)) && !(entrySubtype == am.bkj(1513010715)) && entrySubtype != null)
                {
                    validation.ReportIncorrectEntryValue(entrySubtype);
                }
                validation.Start(am.bkj(1512990833));
                MetadataStreamElement entryMetadata = EntryMetadata;
                if (entryMetadata != null)
                {
                    // A metadata stream stored directly, with a null Ref, is reported as not
                    // indirect but is still validated.
                    if (entryMetadata.Ref == null)
                    {
                        ValidationContext?.ReportNotIndirectObject();
                    }
                    entryMetadata.Validate(validation);
                }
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
        public int? EntryLength1
        {
            get
            {
                return GetNum(am.bkj(1513010733));
            }
            set
            {
                SetNum(am.bkj(1513010733), value);
            }
        }
        public int? EntryLength2
        {
            get
            {
                return GetNum(am.bkj(1513010751));
            }
            set
            {
                SetNum(am.bkj(1513010751), value);
            }
        }
        public int? EntryLength3
        {
            get
            {
                return GetNum(am.bkj(1513010697));
            }
            set
            {
                SetNum(am.bkj(1513010697), value);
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
        public override void ClearCache()
        {
            // Nothing is cached locally, so only the base cache is cleared.
            base.ClearCache();
        }
    }

}
