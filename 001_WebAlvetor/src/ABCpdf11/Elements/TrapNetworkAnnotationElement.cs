/*
 * Wraps an annotation dictionary whose subtype must be one fixed value; the element defaults to
 * being an indirect object. Four entries are declared required on top of the base list. Validate
 * checks EntrySubtype, then the items of the EntryVersion and EntryFontFauxing arrays, each inside
 * a window where the array wrapper carries this element's ValidationContext. The three array
 * properties are cached lazily in fields filled by their getters. Validate reads those fields
 * after calling the getters, and ClearCache discards all three together.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class TrapNetworkAnnotationElement : AnnotationElement
    {
        public TrapNetworkAnnotationElement()
            : base()
        {
            // Defaulting to indirect means CreationOptions.Default keeps the element indirect;
            // only CreationOptions.Direct turns it off.
            Indirect = true;
        }

        public TrapNetworkAnnotationElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public TrapNetworkAnnotationElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        public TrapNetworkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Create options
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override object Clone() { return Clone<TrapNetworkAnnotationElement>(this, Indirect); }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The four required keys are the ones read by EntrySubtype, EntryLastModified,
            // EntryVersion and EntryAnnotStates. EntryFontFauxing's key is left optional.
            entries.AddRange(new string[]
                {
                    am.bkj(1512964490),
                    am.bkj(1513008093),
                    am.bkj(1512991578),
                    am.bkj(1513016255)
                });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;

            // Every key here maps to PDF10 except EntryLastModified's, which is PDF14.
            return
                entry == am.bkj(1512964490) ? PDFVersion.PDF10 :
                entry == am.bkj(1513008093) ? PDFVersion.PDF14 :
                entry == am.bkj(1512991578) ? PDFVersion.PDF10 :
                entry == am.bkj(1513016255) ? PDFVersion.PDF10 :
                entry == am.bkj(1513016205) ? PDFVersion.PDF10 :
                PDFVersion.None;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512964490));
                string v_EntrySubtype = EntrySubtype;
                // EntrySubtype is inherited. A missing value and a wrong value are reported
                // separately, so at most one of the two reports fires.
                if (v_EntrySubtype is null) validation.ReportMissingRequiredEntry();
                if (v_EntrySubtype != am.bkj(1513009294) && v_EntrySubtype is not null) validation.ReportIncorrectEntryValue(v_EntrySubtype);
                validation.Start(am.bkj(1513008093));
                var v_EntryLastModified = EntryLastModified;
                validation.Start(am.bkj(1512991578));
                ArrayElement<Element> v_EntryVersion = EntryVersion;
                // Reading EntryVersion just above fills mEntryVersion, so the field used inside
                // the loop is the array being walked. Its ValidationContext is set to this
                // element's context only while each item validates, and finally clears it even if
                // the item throws.
                if (v_EntryVersion is not null) for (int i = 0; i < v_EntryVersion.Count; ++i)
                    {
                        Element item = v_EntryVersion[i];
                        try
                        {
                            if (mEntryVersion != null) mEntryVersion.ValidationContext = ValidationContext;
                            if (item is not null) item.Validate(validation);
                        }
                        finally { if (mEntryVersion != null) mEntryVersion.ValidationContext = null; }
                    }
                validation.Start(am.bkj(1513016255));
                IList<string> v_EntryAnnotStates = EntryAnnotStates;
                if (v_EntryAnnotStates is not null) for (int i = 0; i < v_EntryAnnotStates.Count; ++i)
                    {
                        string item = v_EntryAnnotStates[i];
                        try
                        {
                            if (mEntryAnnotStates != null) mEntryAnnotStates.ValidationContext = ValidationContext;
                        }
                        finally { if (mEntryAnnotStates != null) mEntryAnnotStates.ValidationContext = null; }
                    }
                validation.Start(am.bkj(1513016205));
                ArrayElement<FontElement> v_EntryFontFauxing = EntryFontFauxing;
                // The property types the items as FontElement, and each non-null item runs its own
                // Validate against the same validation object.
                if (v_EntryFontFauxing is not null) for (int i = 0; i < v_EntryFontFauxing.Count; ++i)
                    {
                        FontElement item = v_EntryFontFauxing[i];
                        try
                        {
                            if (mEntryFontFauxing != null) mEntryFontFauxing.ValidationContext = ValidationContext;
                            if (item is not null) item.Validate(validation);
                        }
                        finally { if (mEntryFontFauxing != null) mEntryFontFauxing.ValidationContext = null; }
                    }
            }
            catch (Exception ex)
            {
                // An exception from any entry stops the remaining checks and is reported against
                // this annotation.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Read and written as a string on each access, with no cache.
        /// </summary>
        public string EntryLastModified { get { return GetString(am.bkj(1513008093)); } set { SetString(am.bkj(1513008093), value); } }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryVersion;
        public ArrayElement<Element> EntryVersion
        {
            get
            {
                // Items are built through the autodetect factory. A missing array leaves the field
                // null, so the lookup repeats on each get.
                if (mEntryVersion == null)  mEntryVersion = GetArrayElement<Element>(am.bkj(1512991578), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryVersion;
            }
            set
            {
                mEntryVersion = SetArrayElement<Element>(am.bkj(1512991578), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryAnnotStates;
        public IList<string> EntryAnnotStates
        {
            get
            {
                if (mEntryAnnotStates == null) mEntryAnnotStates = GetAtomicArrayElement<string>(am.bkj(1513016255), false, AtomicTypes.Names);  // Names
                return mEntryAnnotStates;
            }
            set
            {
                // The current cached wrapper is handed to SetAtomicArrayElement along with the new
                // list, and whatever it returns becomes the cache.
                mEntryAnnotStates = SetAtomicArrayElement<string>(am.bkj(1513016255), AtomicTypes.Names, mEntryAnnotStates, value);    // Names
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FontElement> mEntryFontFauxing;
        public ArrayElement<FontElement> EntryFontFauxing
        {
            get
            {
                if (mEntryFontFauxing == null)  mEntryFontFauxing = GetArrayElement<FontElement>(am.bkj(1513016205), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryFontFauxing;
            }
            set
            {
                mEntryFontFauxing = SetArrayElement<FontElement>(am.bkj(1513016205), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryVersion = null;
            mEntryAnnotStates = null;
            // Clearing all three caches makes the next getter calls read the arrays from the
            // dictionary again. EntryLastModified has no cache to drop.
            mEntryFontFauxing = null;
        }
    }
}
