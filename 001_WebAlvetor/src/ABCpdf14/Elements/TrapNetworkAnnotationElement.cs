/*
 * Describes a trap network annotation on top of AnnotationElement. New instances default to
 * indirect, and four keys are added to the required list. The array entries EntryVersion,
 * EntryAnnotStates and EntryFontFauxing are wrapped lazily, cached in protected fields and dropped
 * by ClearCache, while EntryLastModified is read as a string on each access. Validate checks the
 * subtype name, then walks each array. It lends each cached array this element's validation
 * context for the length of the loop and validates every non-null child with the shared
 * Validation.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using Atoms;
    using Objects;

    public class TrapNetworkAnnotationElement : AnnotationElement
    {
        //============================================================= constructors

        public TrapNetworkAnnotationElement()
        {
            // The Element-relation constructor can still override this default through
            // CreationOptions.
            Indirect = true;
        }

        public TrapNetworkAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public TrapNetworkAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        public TrapNetworkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        //================================================================= overrides
        
        public override object Clone()
        {
            return Clone<TrapNetworkAnnotationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Appends four keys after the base list.
            entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1513008093), am.bkj(1512991578), am.bkj(1513016255) }); // Subtype, LastModified, Version, AS
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;
            if (entry == am.bkj(1512964490)) return PDFVersion.PDF10; // Subtype
            // Keys the base class already dates keep its version. Otherwise LastModified maps to
            // PDF14 and the other four keys listed here map to PDF10.
            if (entry == am.bkj(1513008093)) return PDFVersion.PDF14; // LastModified
            if (entry == am.bkj(1512991578)) return PDFVersion.PDF10; // Version
            if (entry == am.bkj(1513016255)) return PDFVersion.PDF10; // AS
            // FontFauxing is versioned here but is not among the required entries.
            if (entry == am.bkj(1513016205)) return PDFVersion.PDF10; // FontFauxing
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(am.bkj(1512964490)); // Subtype
                {
                    var s = EntrySubtype;
                    if (s == null) validation.ReportMissingRequiredEntry();
                    // EntrySubtype must be present and must equal one fixed name; a missing value
                    // and a wrong value are reported separately.
                    if (s != null && s != am.bkj(1513009294)) validation.ReportIncorrectEntryValue(s);
                }

                validation.Start(am.bkj(1513008093)); // LastModified
                {
                    // Only read; a throw from the string getter is caught and reported below.
                    var s = EntryLastModified;
                }

                validation.Start(am.bkj(1512991578)); // Version
                {
                    var arr = EntryVersion;
                    if (arr != null)
                    {
                        int n = arr.Count;
                        try
                        {
                            // Reading EntryVersion first fills mEntryVersion, so the field is set
                            // when arr is non-null. The array gets this element's context for the
                            // loop and loses it in finally, even if a child throws.
                            this.mEntryVersion.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < n; ++i)
                            {
                                var el = arr[i];
                                // Null slots are skipped; every other element validates itself
                                // with the shared Validation.
                                if (el != null) el.Validate(validation);
                            }
                        }
                        finally { this.mEntryVersion.ValidationContext = null; }
                    }
                }

                validation.Start(am.bkj(1513016255)); // AS
                {
                    IList<string> names = EntryAnnotStates;
                    if (names != null)
                    {
                        int n = names.Count;
                        try
                        {
                            // The names are only read, so this loop exercises element access and
                            // checks no values.
                            this.mEntryAnnotStates.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < n; ++i)
                            {
                                var name = names[i];
                            }
                        }
                        finally { this.mEntryAnnotStates.ValidationContext = null; }
                    }
                }

                validation.Start(am.bkj(1513016205)); // FontFauxing
                {
                    var arr = EntryFontFauxing;
                    if (arr != null)
                    {
                        int n = arr.Count;
                        try
                        {
                            // Same context hand-off as for EntryVersion, here over FontElement
                            // children.
                            this.mEntryFontFauxing.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < n; ++i)
                            {
                                var el = arr[i];
                                if (el != null) el.Validate(validation);
                            }
                        }
                        finally { this.mEntryFontFauxing.ValidationContext = null; }
                    }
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

        public string EntryLastModified
        {
            get
            {
                return GetString(am.bkj(1513008093));
            }
            set
            {
                SetString(am.bkj(1513008093), value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryVersion;

        public ArrayElement<Element> EntryVersion
        {
            get
            {
                if (mEntryVersion == null)
                    mEntryVersion = GetArrayElement<Element>(am.bkj(1512991578), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryVersion;
            }
            set
            {
                mEntryVersion = SetArrayElement(am.bkj(1512991578), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryAnnotStates;

        public IList<string> EntryAnnotStates
        {
            get
            {
                if (mEntryAnnotStates == null)
                    mEntryAnnotStates = GetAtomicArrayElement<string>(am.bkj(1513016255), false, AtomicTypes.Names);
                return mEntryAnnotStates;
            }
            set
            {
                // Passes the current cached wrapper together with the new value, and caches the
                // wrapper that comes back.
                mEntryAnnotStates = SetAtomicArrayElement<string>(am.bkj(1513016255), AtomicTypes.Names, mEntryAnnotStates, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FontElement> mEntryFontFauxing;

        public ArrayElement<FontElement> EntryFontFauxing
        {
            get
            {
                if (mEntryFontFauxing == null)
                    mEntryFontFauxing = GetArrayElement<FontElement>(am.bkj(1513016205), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryFontFauxing;
            }
            set
            {
                mEntryFontFauxing = SetArrayElement(am.bkj(1513016205), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        //================================================================== methods

        public override void ClearCache()
        {
            base.ClearCache();
            // All three cached wrappers are cleared so the next reads rebuild them from the
            // dictionary.
            mEntryVersion = null;
            mEntryAnnotStates = null;
            mEntryFontFauxing = null;
        }
    }
}
