/*
 * Wraps a form XObject stream dictionary that adds a required EntryPCM name plus optional
 * separation color names, trap regions and trap styles; it defaults to being an indirect object.
 * GetRequiredEntries and GetEntryVersion extend the FormXObjectElement lists. Validate runs the
 * base checks first, then tests EntryPCM against six allowed values and passes each
 * EntryTrapRegions item to its own Validate. Two array properties are cached lazily in fields that
 * Validate also uses to pass on the ValidationContext, and ClearCache resets both.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class TrapNetworkAppearanceStreamElement : FormXObjectElement
    {
        public TrapNetworkAppearanceStreamElement()
            : base()
        {
            // Indirect is on by default, so only CreationOptions.Direct produces a direct object.
            Indirect = true;
        }

        public TrapNetworkAppearanceStreamElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public TrapNetworkAppearanceStreamElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        public TrapNetworkAppearanceStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Create options
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override object Clone() { return Clone<TrapNetworkAppearanceStreamElement>(this, Indirect); }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only EntryPCM's key is added as required; the other three keys stay optional.
            entries.AddRange(new string[]
                {
                    am.bkj(1513016211)
                });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;

            return
                entry == am.bkj(1513016211) ? PDFVersion.PDF10 :
                entry == am.bkj(1513016169) ? PDFVersion.PDF10 :
                entry == am.bkj(1513016180) ? PDFVersion.PDF10 | PDFVersion.PDF20Deprecated :
                entry == am.bkj(1513016154) ? PDFVersion.PDF10 :
                PDFVersion.None;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1513016211));
                string v_EntryPCM = EntryPCM;
                // A missing EntryPCM is reported once here. The next check runs only on a present
                // value, so the two reports never both fire.
                if (v_EntryPCM is null) validation.ReportMissingRequiredEntry();
                if (v_EntryPCM is not null &&
                    v_EntryPCM != am.bkj(1512979277) &&
                    v_EntryPCM != am.bkj(1512979282) &&
                    v_EntryPCM != am.bkj(1512979234) &&
                    v_EntryPCM != am.bkj(1513016107) &&
                    v_EntryPCM != am.bkj(1513016123) &&
                    v_EntryPCM != am.bkj(1512979336))
                    validation.ReportIncorrectEntryValue(v_EntryPCM);
                validation.Start(am.bkj(1513016169));
                IList<string> v_EntrySeparationColorNames = EntrySeparationColorNames;
                if (v_EntrySeparationColorNames is not null) for (int i = 0; i < v_EntrySeparationColorNames.Count; ++i)
                    {
                        string item = v_EntrySeparationColorNames[i];
                        try
                        {
                            if (mEntrySeparationColorNames != null) mEntrySeparationColorNames.ValidationContext = ValidationContext;
                        }
                        finally { if (mEntrySeparationColorNames != null) mEntrySeparationColorNames.ValidationContext = null; }
                    }
                validation.Start(am.bkj(1513016180));
                ArrayElement<Element> v_EntryTrapRegions = EntryTrapRegions;
                // mEntryTrapRegions was filled by the getter call above, so the context set on it
                // during each item's Validate belongs to the array being iterated. The finally
                // block clears that context even when an item throws.
                if (v_EntryTrapRegions is not null) for (int i = 0; i < v_EntryTrapRegions.Count; ++i)
                    {
                        Element item = v_EntryTrapRegions[i];
                        try
                        {
                            if (mEntryTrapRegions != null) mEntryTrapRegions.ValidationContext = ValidationContext;
                            if (item is not null) item.Validate(validation);
                        }
                        finally { if (mEntryTrapRegions != null) mEntryTrapRegions.ValidationContext = null; }
                    }
                validation.Start(am.bkj(1513016154));
                var v_EntryTrapStyles = EntryTrapStyles;
            }
            catch (Exception ex)
            {
                // Failures are recorded on this element and end the checks for the remaining
                // entries.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Read straight from the dictionary on each access; setting it writes the name at once.
        /// </summary>
        public string EntryPCM { get { return GetName(am.bkj(1513016211)); } set { SetName(am.bkj(1513016211), value); } }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntrySeparationColorNames;
        public IList<string> EntrySeparationColorNames
        {
            get
            {
                // A missing array stays null in the field, so each get repeats the lookup until
                // the entry exists.
                if (mEntrySeparationColorNames == null) mEntrySeparationColorNames = GetAtomicArrayElement<string>(am.bkj(1513016169), false, AtomicTypes.Names);                 // Names
                return mEntrySeparationColorNames;
            }
            set
            {
                // The existing cached wrapper goes into SetAtomicArrayElement with the new names,
                // and its return value replaces the cache.
                mEntrySeparationColorNames = SetAtomicArrayElement<string>(am.bkj(1513016169), AtomicTypes.Names, mEntrySeparationColorNames, value);    // Names
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryTrapRegions;
        public ArrayElement<Element> EntryTrapRegions
        {
            get
            {
                // Region items are built by the autodetect factory, so each item's type depends on
                // what that factory detects.
                if (mEntryTrapRegions == null)  mEntryTrapRegions = GetArrayElement<Element>(am.bkj(1513016180), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryTrapRegions;
            }
            set
            {
                mEntryTrapRegions = SetArrayElement<Element>(am.bkj(1513016180), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        public string EntryTrapStyles { get { return GetString(am.bkj(1513016154)); } set { SetString(am.bkj(1513016154), value); } }

        public override void ClearCache()
        {
            base.ClearCache();
            mEntrySeparationColorNames = null;
            // EntryPCM and EntryTrapStyles are read live, so only the two array caches need
            // resetting.
            mEntryTrapRegions = null;
        }
    }
}
