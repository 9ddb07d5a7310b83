/*
 * Extends RenditionElement to wrap a media rendition dictionary with C, P and SP entries, typed as
 * MediaClipElement, MediaPlayParametersElement and MediaScreenParametersElement.
 * GetRequiredEntries adds the S and P keys to the base list. Validate requires S, compares S and
 * Type against expected names, and then recurses into C, P and SP. The three sub-dictionaries are
 * cached lazily in fields that ClearCache resets after the base cache. C alone is read and written
 * through ElementFactories.AutodetectFactory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    public class MediaRenditionElement : RenditionElement
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaClipElement mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayParametersElement mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaScreenParametersElement mEntrySP;

        public MediaRenditionElement() : base() { }

        /// <summary>
        /// Assign is not overridden in this class, so which atoms are accepted is decided by the
        /// inherited Assign.
        /// </summary>
        public MediaRenditionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        public MediaRenditionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Only the Indirect and Direct options change the Indirect flag before Create runs in the
        /// host of relation.
        /// </summary>
        public MediaRenditionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override Object Clone()
        {
            // Clones through the shared helper, typed as MediaRenditionElement and passed the
            // current Indirect flag.
            return Element.Clone<MediaRenditionElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<String> entries)
        {
            // Two keys are appended after the base's required keys: the S key and then the P key.
            base.GetRequiredEntries(entries);

            entries.AddRange(new String[] { am.bkj(1512988249), am.bkj(1512964928) });
        }

        public override PDFVersion GetEntryVersion(String entry)
        {
            // The base result wins. Otherwise Type, S, C, P and SP give PDF10, and any other key
            // returns None.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
                return version;
            else if (entry == am.bkj(1512978064))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994742))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512964928))
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005613))
                version = PDFVersion.PDF10;
            return version;
		}

        public override void Validate(Validation validation)
        {
            try
            {
                // A false result still passes through the finally block that calls Finish(this).
                if (!validation.Start(this))
                    return;
                // RenditionElement's own checks run before any entry of this class is examined.
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                {
                    String x = EntryType;
                    // A missing Type passes, but a present one must match the expected name.
                    if (x != am.bkj(1512994552))
                    {
                        if (x != null)
                            validation.ReportIncorrectEntryValue(x);
                    }
                }
                validation.Start(am.bkj(1512988249));
                {
                    String x = EntryS;
                    // A null S is reported only as missing, because the inner x != null guard
                    // prevents a second, incorrect-value report. A present S that differs from the
                    // expected name is reported as incorrect.
                    if (x == null)
                        validation.ReportMissingRequiredEntry();
                    if (x != am.bkj(1513009610))
                    {
                        if (x != null)
                            validation.ReportIncorrectEntryValue(x);
                    }
                }
                validation.Start(am.bkj(1512994742));
                {
                    MediaClipElement x = EntryC;
                    // C is validated by its own type only when the getter returns non-null.
                    x?.Validate(validation);
                }
                validation.Start(am.bkj(1512964928));
                {
                    // P and SP validate through their own types, which go on into the play and
                    // screen parameter dictionaries.
                    MediaPlayParametersElement x = EntryP;
                    x?.Validate(validation);
                }
                validation.Start(am.bkj(1513005613));
                {
                    MediaScreenParametersElement x = EntrySP;
                    x?.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // The exception is reported against this element, and the entries after the
                // failing one are not checked.
                validation.ReportException(this, e);
            }
            finally
            {
                // Clears the context on every exit, including the early return.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        public MediaClipElement EntryC
        {
			get
            {
				if (mEntryC == null)
                {
                    {
                        // Unlike P and SP, C is read with ElementFactories.AutodetectFactory, and
                        // the result is cached only if it is non-null.
                        mEntryC = GetElement<MediaClipElement>(am.bkj(1512994742), false, ElementFactories.AutodetectFactory);
                    }
                }
				return mEntryC;
            }
            set
			{
				// The setter passes the same factory as the getter and caches the return value of
				// SetElement.
				mEntryC = SetElement<MediaClipElement>(am.bkj(1512994742), false, ElementFactories.AutodetectFactory, value);
            }
        }

        public MediaPlayParametersElement EntryP
        {
			get
            {
				// Lazy read. A null result is not cached, so a missing P triggers GetElement on
				// each access.
				if (mEntryP == null)
                    mEntryP = GetElement<MediaPlayParametersElement>(am.bkj(1512964928), false);
				return mEntryP;
            }
            set
			{
				mEntryP = SetElement<MediaPlayParametersElement>(am.bkj(1512964928), false, value);
            }
        }

        public MediaScreenParametersElement EntrySP
        {
			get
            {
				if (mEntrySP == null)
                    mEntrySP = GetElement<MediaScreenParametersElement>(am.bkj(1513005613), false);
				return mEntrySP;
            }
            set
			{
				mEntrySP = SetElement<MediaScreenParametersElement>(am.bkj(1513005613), false, value);
            }
        }

        public override void ClearCache()
		{
			// After the base cache, C, P and SP are reset so that each getter reads its entry
			// again.
			base.ClearCache();
            mEntryC = null;
            mEntryP = null;
            mEntrySP = null;
        }

    }
}
