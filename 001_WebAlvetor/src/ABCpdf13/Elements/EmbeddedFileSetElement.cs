/*
 * Wraps a dictionary atom holding up to five stream entries, each typed as
 * EmbeddedFileStreamElement and exposed as EntryF, EntryUF, EntryDOS, EntryMac and EntryUnix. Each
 * property fetches its element on first read, caches it in its own field and keeps that cache in
 * step on write, and ClearCache resets all five. GetEntryVersion maps each key to version flags.
 * Validate visits the entries in the same fixed order, reporting any present stream that is not an
 * indirect object before validating it.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class EmbeddedFileSetElement : Element
    {
        /// <summary>
        /// These are per-entry caches, each filled lazily by the matching property. Null means not
        /// loaded yet or absent, so absent entries are looked up again on each read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileStreamElement mEntryF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileStreamElement mEntryUF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileStreamElement mEntryDOS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileStreamElement mEntryMac;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileStreamElement mEntryUnix;
        public EmbeddedFileSetElement()
        {
        }
        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom, such as a non-dictionary, instead
        /// of returning an unassigned element.
        /// </summary>
        public EmbeddedFileSetElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public EmbeddedFileSetElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        /// <summary>
        /// Only CreationOptions.Indirect or Direct change the Indirect flag before Create runs in
        /// the relation's host.
        /// </summary>
        public EmbeddedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            // Both conditions must hold, and the dictionary test runs only after the base
            // assignment succeeds.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Clone<EmbeddedFileSetElement>(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            // The base class result takes priority. The local comparisons run only when it returns
            // 0, and unmatched keys fall through to 0.
            if (pDFVersion != 0)
            {
                return pDFVersion;
            }
            if (entry == am.bkj(1512980394))
            {
                pDFVersion = PDFVersion.PDF13;
            }
            else if (entry == am.bkj(1512980445))
            {
                // This key alone maps to PDF17; the first maps to PDF13.
                pDFVersion = PDFVersion.PDF17;
            }
            else if (entry == am.bkj(1512980386))
            {
                // Three flags are OR'd: PDF13 plus the obsolescent and deprecated markers. The
                // next two keys use the same combination.
                pDFVersion = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            }
            else if (entry == am.bkj(1512980408))
            {
                pDFVersion = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            }
            else if (entry == am.bkj(1512980406))
            {
                pDFVersion = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            }
            return pDFVersion;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // A declined Start skips all checks, but finally still clears the context and
                // calls Finish.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                // Each Start/read pair follows the order of GetEntryVersion. The value is only
                // used to detect presence and to run the nested validation.
                validation.Start(am.bkj(1512980394));
                EmbeddedFileStreamElement entryF = EntryF;
                if (entryF != null)
                {
                    // A null Ref means the stream is held directly rather than as an indirect
                    // object. That is reported, and the stream is still validated afterwards.
                    if (entryF.Ref == null)
                    {
                        ValidationContext?.ReportNotIndirectObject();
                    }
                    // The nested stream runs its own Start/Finish cycle with the same Validation
                    // object, so its reports nest under this entry.
                    entryF.Validate(validation);
                }
                validation.Start(am.bkj(1512980445));
                EmbeddedFileStreamElement entryUF = EntryUF;
                if (entryUF != null)
                {
                    if (entryUF.Ref == null)
                    {
                        ValidationContext?.ReportNotIndirectObject();
                    }
                    entryUF.Validate(validation);
                }
                // The remaining three entries repeat the same presence, Ref and nested-validation
                // steps.
                validation.Start(am.bkj(1512980386));
                EmbeddedFileStreamElement entryDOS = EntryDOS;
                if (entryDOS != null)
                {
                    if (entryDOS.Ref == null)
                    {
                        ValidationContext?.ReportNotIndirectObject();
                    }
                    entryDOS.Validate(validation);
                }
                validation.Start(am.bkj(1512980408));
                EmbeddedFileStreamElement entryMac = EntryMac;
                if (entryMac != null)
                {
                    if (entryMac.Ref == null)
                    {
                        ValidationContext?.ReportNotIndirectObject();
                    }
                    entryMac.Validate(validation);
                }
                validation.Start(am.bkj(1512980406));
                EmbeddedFileStreamElement entryUnix = EntryUnix;
                if (entryUnix != null)
                {
                    if (entryUnix.Ref == null)
                    {
                        ValidationContext?.ReportNotIndirectObject();
                    }
                    entryUnix.Validate(validation);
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
        public EmbeddedFileStreamElement EntryF
        {
            get
            {
                if (mEntryF == null)
                {
                    // True is passed here and to SetElement for all five stream entries, where the
                    // nested dictionary entries in the other element classes pass false. Reads and
                    // writes of one key therefore use the same flag.
                    mEntryF = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980394), true, null);
                }
                return mEntryF;
            }
            set
            {
                // The returned element replaces the cache, so a later read does not return a stale
                // element.
                mEntryF = SetElement(am.bkj(1512980394), true, null, value);
            }
        }
        public EmbeddedFileStreamElement EntryUF
        {
            get
            {
                if (mEntryUF == null)
                {
                    mEntryUF = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980445), true, null);
                }
                return mEntryUF;
            }
            set
            {
                mEntryUF = SetElement(am.bkj(1512980445), true, null, value);
            }
        }
        public EmbeddedFileStreamElement EntryDOS
        {
            get
            {
                if (mEntryDOS == null)
                {
                    mEntryDOS = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980386), true, null);
                }
                return mEntryDOS;
            }
            set
            {
                mEntryDOS = SetElement(am.bkj(1512980386), true, null, value);
            }
        }
        public EmbeddedFileStreamElement EntryMac
        {
            get
            {
                if (mEntryMac == null)
                {
                    mEntryMac = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980408), true, null);
                }
                return mEntryMac;
            }
            set
            {
                mEntryMac = SetElement(am.bkj(1512980408), true, null, value);
            }
        }
        public EmbeddedFileStreamElement EntryUnix
        {
            get
            {
                if (mEntryUnix == null)
                {
                    mEntryUnix = GetElement<EmbeddedFileStreamElement>(am.bkj(1512980406), true, null);
                }
                return mEntryUnix;
            }
            set
            {
                mEntryUnix = SetElement(am.bkj(1512980406), true, null, value);
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // All five caches are cleared together, so the next read of any entry re-fetches it
            // from the dictionary.
            mEntryF = null;
            mEntryUF = null;
            mEntryDOS = null;
            mEntryMac = null;
            mEntryUnix = null;
        }
    }

}
