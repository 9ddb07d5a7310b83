/*
 * Wraps a media player info dictionary that exposes Type, PID, MH and BE. PID is a
 * SoftwareIdentifierElement and the only entry this class adds as required. GetRequiredEntries
 * appends the PID key to the list the base class builds, and Validate reports PID as missing when
 * its getter returns null. MH and BE are read as plain Element wrappers, so no MH/BE-specific type
 * is attached to them here, unlike in the parameter dictionaries. MediaPlayersElement lists
 * instances of this type in its MU, A and NU arrays.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    public class MediaPlayerInfoElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected SoftwareIdentifierElement mEntryPID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryMH;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryBE;

        public MediaPlayerInfoElement() : base() { }

        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom, for example one that is not a
        /// DictAtom.
        /// </summary>
        public MediaPlayerInfoElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaPlayerInfoElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates the dictionary in relation.Host. Only the Indirect and Direct options change the
        /// Indirect flag first.
        /// </summary>
        public MediaPlayerInfoElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Base acceptance alone is not enough: the atom must also be a DictAtom.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override Object Clone()
        {
            // Clones through the shared helper, typed as MediaPlayerInfoElement and passed the
            // current Indirect flag.
            return Element.Clone<MediaPlayerInfoElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<String> entries)
        {
            // The caller's list ends up with the base's required keys followed by the PID key, and
            // duplicates are not filtered here.
            base.GetRequiredEntries(entries);

            entries.AddRange(new String[] { am.bkj(1513005633) });
        }

        public override PDFVersion GetEntryVersion(String entry)
        {
            // The base result comes first. Otherwise these four keys give PDF10, and any other key
            // stays None.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
                return version;
            else if (entry == am.bkj(1512978064))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005633))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005750))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512992558))
                version = PDFVersion.PDF10;
            return version;
		}

        public override void Validate(Validation validation)
        {
            try
            {
                // Declining here still runs the finally block, so Finish(this) is called.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    String x = EntryType;
                    // An absent Type passes, but a present one must equal the expected name or it
                    // is reported as incorrect.
                    if (x != am.bkj(1513009736))
                    {
                        if (x != null)
                            validation.ReportIncorrectEntryValue(x);
                    }
                }
                validation.Start(am.bkj(1513005633));
                {
                    SoftwareIdentifierElement x = EntryPID;
                    // A missing PID is reported, and the null-conditional call below then skips
                    // it. A present PID is validated recursively.
                    if (x == null)
                        validation.ReportMissingRequiredEntry();
                    x?.Validate(validation);
                }
                validation.Start(am.bkj(1513005750));
                {
                    Element x = EntryMH;
                    x?.Validate(validation);
                }
                validation.Start(am.bkj(1512992558));
                {
                    Element x = EntryBE;
                    x?.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // Reported and swallowed, so any entries after the one that threw are not checked.
                validation.ReportException(this, e);
            }
            finally
            {
                // Clears the context on every exit from the try.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        public String EntryType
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

        public SoftwareIdentifierElement EntryPID
        {
			get
            {
				// Lazy read. Only a non-null result is kept, so a missing PID is looked up on
				// every access.
				if (mEntryPID == null)
                    mEntryPID = GetElement<SoftwareIdentifierElement>(am.bkj(1513005633), false);
				return mEntryPID;
            }
            set
			{
				mEntryPID = SetElement<SoftwareIdentifierElement>(am.bkj(1513005633), false, value);
            }
        }

        public Element EntryMH
        {
			get
            {
				// GetElement<Element> leaves the entry untyped, and a null result is not cached.
				if (mEntryMH == null)
                    mEntryMH = GetElement<Element>(am.bkj(1513005750), false);
				return mEntryMH;
            }
            set
			{
				mEntryMH = SetElement<Element>(am.bkj(1513005750), false, value);
            }
        }

        public Element EntryBE
        {
			get
            {
				if (mEntryBE == null)
                    mEntryBE = GetElement<Element>(am.bkj(1512992558), false);
				return mEntryBE;
            }
            set
			{
				mEntryBE = SetElement<Element>(am.bkj(1512992558), false, value);
            }
        }

        public override void ClearCache()
		{
			base.ClearCache();
            // PID, MH and BE are reset after the base cache so their next reads go back to the
            // dictionary.
            mEntryPID = null;
            mEntryMH = null;
            mEntryBE = null;
        }

    }
}
