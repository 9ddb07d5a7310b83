/*
 * Wraps a dictionary atom as a typed element with five entries: a size number, creation and
 * modification date strings, a nested MacOSFileInformationElement, and a checksum string. The
 * scalar properties read and write straight through the base Element helpers, keyed by the entry
 * name. The nested element is cached in mEntryMac until ClearCache resets it. GetEntryVersion and
 * Validate walk the same five keys in the same order, so adding an entry means changing the
 * property, the version table and the validation sequence together.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class EmbeddedFileParameterElement : Element
    {
        /// <summary>
        /// Holds the element built on the first read of EntryMac. Null means it is not loaded yet
        /// or the entry is absent, so an absent entry is looked up again on every read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MacOSFileInformationElement mEntryMac;
        public EmbeddedFileParameterElement()
        {
        }
        /// <summary>
        /// Construction fails with ArgumentException when Assign rejects the atom, for example when
        /// it is not a dictionary, so no half-assigned element is returned.
        /// </summary>
        public EmbeddedFileParameterElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public EmbeddedFileParameterElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        /// <summary>
        /// Builds a new object in the relation's host. Only the explicit Indirect and Direct
        /// options change the flag; Default keeps what the parameterless constructor left.
        /// </summary>
        public EmbeddedFileParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The && short-circuits, so the dictionary test is made only after the base assignment
            // succeeds, and both must hold.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Clone<EmbeddedFileParameterElement>(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            // A nonzero base result wins. The local table below is consulted only when the base
            // returns 0, and a key not listed there still yields 0.
            if (pDFVersion != 0)
            {
                return pDFVersion;
            }
            if (entry == am.bkj(1512991803))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991744))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991798))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512980408))
            {
                // The flags are OR'd, so the result carries both the PDF10 flag and the
                // PDF20Deprecated marker.
                pDFVersion = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            }
            else if (entry == am.bkj(1513010805))
            {
                pDFVersion = PDFVersion.PDF10;
            }
            return pDFVersion;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, nothing is checked, yet the finally block
                // still calls Finish, so Start and Finish stay paired on every path.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set only while this call runs and is cleared in finally.
                ValidationContext = validation;
                // Each Start names the entry under check. The property is then read and its value
                // ignored, so only an exception from the getter matters, and that is reported by
                // the catch below.
                validation.Start(am.bkj(1512991803));
                int? entrySize = EntrySize;
                validation.Start(am.bkj(1512991744));
                string entryCreationDate = EntryCreationDate;
                validation.Start(am.bkj(1512991798));
                string entryModDate = EntryModDate;
                validation.Start(am.bkj(1512980408));
                MacOSFileInformationElement entryMac = EntryMac;
                // Only a present nested element is validated; an absent one raises no report.
                if (entryMac != null)
                {
                    entryMac.Validate(validation);
                }
                validation.Start(am.bkj(1513010805));
                string entryCheckSum = EntryCheckSum;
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
        public int? EntrySize
        {
            get
            {
                return GetNum(am.bkj(1512991803));
            }
            set
            {
                SetNum(am.bkj(1512991803), value);
            }
        }
        public string EntryCreationDate
        {
            get
            {
                return GetString(am.bkj(1512991744));
            }
            set
            {
                SetString(am.bkj(1512991744), value);
            }
        }
        public string EntryModDate
        {
            get
            {
                return GetString(am.bkj(1512991798));
            }
            set
            {
                SetString(am.bkj(1512991798), value);
            }
        }
        public MacOSFileInformationElement EntryMac
        {
            get
            {
                // Lazy load: the dictionary is searched only while the cache is empty.
                if (mEntryMac == null)
                {
                    mEntryMac = GetElement<MacOSFileInformationElement>(am.bkj(1512980408), false, null);
                }
                return mEntryMac;
            }
            set
            {
                // The cache takes whatever SetElement returns, keeping it in step with the stored
                // entry.
                mEntryMac = SetElement(am.bkj(1512980408), false, null, value);
            }
        }
        public string EntryCheckSum
        {
            get
            {
                return GetString(am.bkj(1513010805));
            }
            set
            {
                SetString(am.bkj(1513010805), value);
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached element makes the next EntryMac read go back to the dictionary.
            mEntryMac = null;
        }
    }

}
