/*
 * Extends the form XObject element for a trap network appearance stream. New instances default to
 * indirect, and the keys read by EntryPCM, EntrySeparationColorNames, EntryTrapRegions and
 * EntryTrapStyles are added. Validate requires EntryPCM and checks it against six allowed names.
 * It then walks the separation names and trap regions, lending each cached array this element's
 * context for the loop. The two array wrappers are cached lazily and cleared by ClearCache, while
 * EntryPCM and EntryTrapStyles go straight to the dictionary on each access.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using Atoms;
    using Objects;

    public class TrapNetworkAppearanceStreamElement : FormXObjectElement
    {
        //============================================================= constructors

        public TrapNetworkAppearanceStreamElement()
        {
            // The Element-relation constructor can override this default through CreationOptions.
            Indirect = true;
        }

        public TrapNetworkAppearanceStreamElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public TrapNetworkAppearanceStreamElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        public TrapNetworkAppearanceStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        //================================================================= overrides
        
        public override object Clone()
        {
            return Clone<TrapNetworkAppearanceStreamElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the PCM key is added to the inherited required list.
            entries.AddRange(new string[] { am.bkj(1513016211) }); // PCM
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;
            if (entry == am.bkj(1513016211)) return PDFVersion.PDF10; // PCM
            if (entry == am.bkj(1513016169)) return PDFVersion.PDF10; // SeparationColorNames
            // The TrapRegions key combines PDF10 with the PDF20Deprecated flag, so a caller
            // testing flags sees both when it was introduced and that it is deprecated.
            if (entry == am.bkj(1513016180)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated; // TrapRegions
            if (entry == am.bkj(1513016154)) return PDFVersion.PDF10; // TrapStyles
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(am.bkj(1513016211)); // PCM
                {
                    var s = EntryPCM;
                    // Absence is reported, and a present value must be one of six allowed names or
                    // it is reported as incorrect.
                    if (s == null) validation.ReportMissingRequiredEntry();
                    if (s != null
                        && s != am.bkj(1512979277)
                        && s != am.bkj(1512979282)
                        && s != am.bkj(1512979234)
                        && s != am.bkj(1513016107)
                        && s != am.bkj(1513016123)
                        && s != am.bkj(1512979336))
                        validation.ReportIncorrectEntryValue(s);
                }

                validation.Start(am.bkj(1513016169)); // SeparationColorNames
                {
                    IList<string> names = EntrySeparationColorNames;
                    if (names != null)
                    {
                        int n = names.Count;
                        try
                        {
                            // Reading EntrySeparationColorNames filled this field. The context is
                            // lent only for the loop and removed in finally, even if reading a
                            // name throws.
                            this.mEntrySeparationColorNames.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < n; ++i)
                            {
                                // Names are only read; no value is compared.
                                var name = names[i];
                            }
                        }
                        finally { this.mEntrySeparationColorNames.ValidationContext = null; }
                    }
                }

                validation.Start(am.bkj(1513016180)); // TrapRegions
                {
                    var arr = EntryTrapRegions;
                    if (arr != null)
                    {
                        int n = arr.Count;
                        try
                        {
                            // Same context hand-off for the trap regions array, whose non-null
                            // elements each validate themselves.
                            this.mEntryTrapRegions.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < n; ++i)
                            {
                                var el = arr[i];
                                if (el != null) el.Validate(validation);
                            }
                        }
                        finally { this.mEntryTrapRegions.ValidationContext = null; }
                    }
                }

                validation.Start(am.bkj(1513016154)); // TrapStyles
                {
                    // Only read; a throw from the getter is caught and reported below.
                    var s = EntryTrapStyles;
                }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        //========================================================== common entries

        public string EntryPCM
        {
            get
            {
                return GetName(am.bkj(1513016211));
            }
            set
            {
                SetName(am.bkj(1513016211), value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntrySeparationColorNames;

        public IList<string> EntrySeparationColorNames
        {
            get
            {
                // Built on first read as a names array and cached until ClearCache or a set.
                if (mEntrySeparationColorNames == null)
                    mEntrySeparationColorNames = GetAtomicArrayElement<string>(am.bkj(1513016169), false, AtomicTypes.Names);
                return mEntrySeparationColorNames;
            }
            set
            {
                // Passes the current cached wrapper together with the new value, and caches the
                // wrapper that comes back.
                mEntrySeparationColorNames = SetAtomicArrayElement<string>(am.bkj(1513016169), AtomicTypes.Names, mEntrySeparationColorNames, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryTrapRegions;

        public ArrayElement<Element> EntryTrapRegions
        {
            get
            {
                if (mEntryTrapRegions == null)
                    mEntryTrapRegions = GetArrayElement<Element>(am.bkj(1513016180), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryTrapRegions;
            }
            set
            {
                mEntryTrapRegions = SetArrayElement(am.bkj(1513016180), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        public string EntryTrapStyles
        {
            get
            {
                return GetString(am.bkj(1513016154));
            }
            set
            {
                SetString(am.bkj(1513016154), value);
            }
        }

        //================================================================== methods

        public override void ClearCache()
        {
            base.ClearCache();
            // EntryPCM and EntryTrapStyles have no cache, so only the two array fields are
            // cleared.
            mEntrySeparationColorNames = null;
            mEntryTrapRegions = null;
        }
    }
}
