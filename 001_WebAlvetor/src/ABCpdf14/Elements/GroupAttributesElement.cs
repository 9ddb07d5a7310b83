/*
 * Wraps a PDF dictionary and exposes five of its entries as typed properties: two names as
 * strings, a color space as a cached ColorSpaceElement, and two nullable booleans. The
 * constructors either wrap an existing atom or indirect object, throwing when Assign rejects it,
 * or create a new object in a relation's host. Validate checks each entry in a fixed order under
 * one Validation. ClearCache drops the cached color space so the next read wraps the entry again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class GroupAttributesElement : Element
    {
        /// <summary>
        /// Cache for EntryCS. The getter fills it, the setter replaces it with whatever SetElement
        /// returns, and ClearCache resets it to null.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected ColorSpaceElement mEntryCS;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public GroupAttributesElement() { }
        /// <summary>
        /// Creates a new instance that will wrap the supplied nested Atom.
        /// </summary>
        /// <param name="atom">The Atom to wrap.</param>
        /// <param name="host">The host object.</param>
        public GroupAttributesElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            // When Assign returns false, for example for an atom that is not a dictionary,
            // construction fails with ArgumentException rather than leaving an unusable wrapper.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Creates a new instance that will wrap the supplied IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to wrap.</param>
        public GroupAttributesElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Creates a new instance in a relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="options">Possible values: ABCpdf.CreationOptions.Default, CreationOptions.Direct, CreationOptions.Indirect.</param>
        public GroupAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as the parameterless constructor set it, so only Indirect
            // and Direct change it. A null relation throws NullReferenceException at
            // relation.Host.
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

        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // The && short-circuits, so the dictionary check runs only after the base assignment
            // succeeded.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        public override object Clone()
        {
            return Clone<GroupAttributesElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The key added here is the one read by EntryS; CS is optional.
            entries.AddRange(new string[] { am.bkj(1512988249) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version;
            version = base.GetEntryVersion(entry);
            // A version the base class knows takes precedence. Otherwise each of the five keys
            // here maps to PDF10, and any other key keeps PDFVersion.None.
            if (version != PDFVersion.None) return version;
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512966154)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512993850)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512981740)) version = PDFVersion.PDF10;
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish is called for this
                // element even when Start declines it.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // ValidationContext is set after base.Validate returns and is cleared in finally,
                // so the entry reads below report into this validation.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                { string value = EntryType; if (value != am.bkj(1513012268) && value != null) validation.ReportIncorrectEntryValue(value); }
                // With a null value only the missing-entry report fires, because the second test
                // skips null. A wrong name gives only the incorrect-value report.
                validation.Start(am.bkj(1512988249));
                { string value = EntryS; if (value == null) validation.ReportMissingRequiredEntry(); if (value != am.bkj(1513009223) && value != null) validation.ReportIncorrectEntryValue(value); }
                validation.Start(am.bkj(1512966154));
                { var e = EntryCS; if (e != null) e.Validate(validation); }
                validation.Start(am.bkj(1512993850));
                { bool? value = EntryI; }
                validation.Start(am.bkj(1512981740));
                { bool? value = EntryK; }
            }
            catch (Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Type entry.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }
        /// <summary>
        /// S entry.
        /// </summary>
        public string EntryS
        {
            get { return GetName(am.bkj(1512988249)); }
            set { SetName(am.bkj(1512988249), value); }
        }
        /// <summary>
        /// CS entry.
        /// </summary>
        public ColorSpaceElement EntryCS
        {
            get
            {
                // A null result is not cached, so a missing CS entry is looked up again on every
                // read.
                if (mEntryCS == null)
                {
                    mEntryCS = GetElement<ColorSpaceElement>(am.bkj(1512966154), false, ElementFactories.ColorSpaceFactory);
                }
                return mEntryCS;
            }
            set { mEntryCS = SetElement<ColorSpaceElement>(am.bkj(1512966154), false, ElementFactories.ColorSpaceFactory, value); }
        }
        /// <summary>
        /// I entry.
        /// </summary>
        public bool? EntryI
        {
            get { return GetBool(am.bkj(1512993850)); }
            set { SetBool(am.bkj(1512993850), value); }
        }
        /// <summary>
        /// K entry.
        /// </summary>
        public bool? EntryK
        {
            get { return GetBool(am.bkj(1512981740)); }
            set { SetBool(am.bkj(1512981740), value); }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Without this reset, EntryCS would keep returning the old wrapper after the
            // dictionary's CS value had changed.
            mEntryCS = null;
        }
    }
}
