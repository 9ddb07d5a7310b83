/*
 * Wraps a PDF dictionary as a typed element. Each property reads or writes one entry through the
 * base class's Get/Set helpers, keyed by the string am.bkj returns for a fixed code, and the
 * element-valued entries are cached in protected fields. GetRequiredEntries and GetEntryVersion
 * add this dictionary's own keys to the base class's answers. Validate checks the same keys in a
 * fixed order and reports missing values, wrong counts and out-of-range values to a Validation
 * object. ClearCache drops the cached fields, so the next property read rebuilds them from the
 * dictionary atom.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents a dictionary in the Graphics Arts Extensions section in the PDF specification.
    /// This class has not been verified by Adobe, and should be considered experimental.
    /// </summary>
    public class Version20OpiElement : OpiElement
    {
        #region tagForm

        /// <summary>
        /// The other constructors chain to this one before they bind to an existing atom or object,
        /// or create a new one.
        /// </summary>
        public Version20OpiElement() { }

        public Version20OpiElement(Atoms.Atom atom, IndirectObject host)
            : this()
        {
            // Binding uses the inherited Assign. A false result stops construction with an
            // ArgumentException, so no half-bound element is returned.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public Version20OpiElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Indirect forces Indirect to true and Direct forces it to false. Default leaves whatever
        /// the parameterless constructor set. The new object is created in relation.Host, so
        /// relation must not be null.
        /// </summary>
        public Version20OpiElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override object Clone()
        {
            // Delegates to the static Element.Clone and passes on this element's current Indirect
            // flag.
            return Element.Clone(this, Indirect);
        }

        #endregion

        #region tagVersion

        internal override void GetRequiredEntries(List<string> entries)
        {
            // The base keys come first. The two keys added after them are the ones behind
            // EntryVersion and EntryF, which Validate reports as missing when absent.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1512991578), am.bkj(1512980394) });
        }

        /// <summary>
        /// Get the lowest possible PDF version for the specified Entry.
        /// </summary>
        /// <param name="entry">The Entry.</param>
        /// <returns>The lowest possible PDF version for the specified Entry.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // is our base supported?
            PDFVersion ver = base.GetEntryVersion(entry);
            // A base answer other than None wins outright; the local list only applies when the base
            // reports None.
            if (ver != PDFVersion.None) return ver;

            // supported by all PDF versions that can contain this type of object
            if (entry == am.bkj(1512978064)
                || entry == am.bkj(1512991578)
                || entry == am.bkj(1512980394)
                || entry == am.bkj(1513016401)
                || entry == am.bkj(1513016535)
                || entry == am.bkj(1512991803)
                || entry == am.bkj(1513016521)
                || entry == am.bkj(1513016431)
                || entry == am.bkj(1513016410)
                || entry == am.bkj(1513016353)
                || entry == am.bkj(1513016323))
            {
                // Every key listed here maps to PDF10; an unlisted key keeps None from the base.
                ver = PDFVersion.PDF10;
            }

            return ver;
        }

        #endregion

        #region life

        public override void Validate(Validation validation)
        {
            // The finally block clears ValidationContext and calls Finish after an early return, a
            // normal end or a caught exception. Exceptions are reported, not rethrown.
            try
            {
                // validate
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // This is set only after the base has validated, so the array entries below can
                // borrow it as their context.
                ValidationContext = validation;
                #region tagValidation

                // The Report calls that follow take no key argument, so each Start(key) marks
                // which entry they describe.
                validation.Start(am.bkj(1512978064));

                Element el; int n; // for collections, these are the count
                int m;
                var entryType = EntryType;
                // A null type passes because the entry is optional. Any other value than the one
                // expected is reported, together with the value found.
                if (entryType != am.bkj(1513007999) && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkj(1512991578));
                // Only presence is checked. Any value that EntryVersion returns passes.
                if (!EntryVersion.HasValue) validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1512980394));
                var entryF = EntryF;
                // An absent F is reported as missing. A present F is validated recursively under
                // the same Validation object.
                if (entryF == null) validation.ReportMissingRequiredEntry();
                if (entryF != null) entryF.Validate(validation);
                validation.Start(am.bkj(1513016401));
                string entryMainImage = EntryMainImage;
                validation.Start(am.bkj(1513016535));
                var entryTags = EntryTags;
                if (entryTags != null)
                {
                    n = entryTags.Count;
                    try
                    {
                        // The tag array gets this element's context only for the length of the
                        // loop. The finally block clears it even if an item throws, and null items
                        // are skipped.
                        mEntryTags.ValidationContext = ValidationContext;
                        for (var i = 0; i < n; i++)
                        {
                            el = entryTags[i];
                            if (el != null) el.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryTags.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512991803));
                IList<double> entrySize = EntrySize;
                if (entrySize != null)
                {
                    n = entrySize.Count;
                    // A wrong count is reported, but every item is still read. For example, three
                    // numbers report (2, 3) and all three are read. An item that throws on read
                    // ends in the outer catch, and the keys after it are then not checked.
                    if (n != 2) validation.ReportIncorrectNumberOfEntries(2, n);
                    try
                    {
                        mEntrySize.ValidationContext = ValidationContext;
                        for (var i = 0; i < n; i++)
                        {
                            double d = entrySize[i]; // value is read to verify it is a number
                        }
                    }
                    finally
                    {
                        mEntrySize.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513016521));
                var entryCropRect = EntryCropRect;
                // The crop rectangle is optional and is validated only when present.
                if (entryCropRect != null) entryCropRect.Validate(validation);
                validation.Start(am.bkj(1513016431));
                bool? Overprint = EntryOverprint;
                validation.Start(am.bkj(1513016410));
                el = EntryInks;
                // Inks may hold a single name or an array. Only the array form has items that are
                // validated one by one.
                if (el != null && el.Atom is NameAtom)
                {
                    string text = ((NameAtom)el.Atom).Text;
                }
                // The generic check matches any ArrayElement<T>. The cast below then treats it as
                // a list of Element.
                if (el != null && el.GetType().IsGenericType && el.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
                {
                    // LAMESPEC: spec not clear on whether the items in the array are Strings or Nanes
                    IList<Element> list = (IList<Element>)el;
                    if (list != null)
                    {
                        m = list.Count;
                        for (var i = 0; i < m; i++)
                        {
                            var obj = list[i];
                            if (obj != null) obj.Validate(validation);
                        }
                    }
                }
                validation.Start(am.bkj(1513016353));
                IList<int> EntryIncludedImageDimensions = this.EntryIncludedImageDimensions;
                if (EntryIncludedImageDimensions != null)
                {
                    m = EntryIncludedImageDimensions.Count;
                    // This follows the same rule as the size array. Two values are expected, a
                    // count mismatch is reported, and the loop still reads every value.
                    if (m != 2) validation.ReportIncorrectNumberOfEntries(2, m);
                    try
                    {
                        mEntryIncludedImageDimensions.ValidationContext = ValidationContext;
                        for (var i = 0; i < m; i++)
                        {
                            int width = EntryIncludedImageDimensions[i]; // value is read to verify it is a number
                        }
                    }
                    finally
                    {
                        mEntryIncludedImageDimensions.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513016323));
                int? EntryIncludedImageQuality = this.EntryIncludedImageQuality;
                // When the quality value is present it must lie from 1 to 3. For example, 0 and 4
                // are each reported once, while 2 passes. Null reports nothing.
                if (EntryIncludedImageQuality < 1 && EntryIncludedImageQuality != null)
                {
                    validation.ReportIncorrectEntryValue(EntryIncludedImageQuality.ToString());
                }
                if (EntryIncludedImageQuality > 3 && EntryIncludedImageQuality != null)
                {
                    validation.ReportIncorrectEntryValue(EntryIncludedImageQuality.ToString());
                }
                #endregion
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                // tidy up
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        #region tagEntryF
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        /// <summary>
        /// Lazy cache: the first read builds the element through the file-specification factory and
        /// stores it. A null result leaves the field null, so later reads look the key up again.
        /// </summary>
        public FileSpecificationElement EntryF
        {
            get
            {
                if (mEntryF == null)
                {
                    mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryF;
            }
            set
            {
                // The field is replaced with whatever SetElement returns, so the cache follows the
                // element that was actually stored.
                mEntryF = SetElement(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        #endregion

        #region tagEntryMainImage
        /// <summary>
        /// Not cached, so every read and write goes straight to the dictionary.
        /// </summary>
        public string EntryMainImage
        {
            get
            {
                return GetString(am.bkj(1513016401));
            }
            set
            {
                SetString(am.bkj(1513016401), value);
            }
        }
        #endregion

        #region tagEntryTags
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryTags;
        public ArrayElement<Element> EntryTags
        {
            get
            {
                if (mEntryTags == null)
                {
                    // The array items are built with ElementFactories.AutodetectFactory. The
                    // cached array is kept until a set or ClearCache replaces it.
                    mEntryTags = GetArrayElement<Element>(am.bkj(1513016535), false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryTags;
            }
            set
            {
                mEntryTags = SetArrayElement(am.bkj(1513016535), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        #endregion

        #region tagEntrySize
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntrySize;
        /// <summary>
        /// The backing field is an AtomicArrayElement&lt;double&gt;, but callers see it only as
        /// IList&lt;double&gt;.
        /// </summary>
        public IList<double> EntrySize
        {
            get
            {
                if (mEntrySize == null)
                {
                    mEntrySize = GetAtomicArrayElement<double>(am.bkj(1512991803), false, AtomicTypes.Numbers);
                }
                return mEntrySize;
            }
            set
            {
                // The current cached array is passed in along with the new value, and the result
                // replaces the cache.
                mEntrySize = SetAtomicArrayElement<double>(am.bkj(1512991803), AtomicTypes.Numbers, mEntrySize, value);
            }
        }
        #endregion

        #region tagEntryCropRect
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryCropRect;
        public RectangleElement EntryCropRect
        {
            get
            {
                if (mEntryCropRect == null)
                {
                    // No factory is passed, so the element type comes from the generic argument
                    // alone.
                    mEntryCropRect = GetElement<RectangleElement>(am.bkj(1513016521), false, null);
                }
                return mEntryCropRect;
            }
            set
            {
                mEntryCropRect = SetElement(am.bkj(1513016521), false, null, value);
            }
        }
        #endregion

        #region tagEntryOverprint
        /// <summary>
        /// This passes straight through to GetBool and SetBool without caching.
        /// </summary>
        public bool? EntryOverprint
        {
            get
            {
                return GetBool(am.bkj(1513016431));
            }
            set
            {
                SetBool(am.bkj(1513016431), value);
            }
        }
        #endregion

        #region tagEntryInks
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryInks;
        public Element EntryInks
        {
            get
            {
                if (mEntryInks == null)
                {
                    // The raw atom is read first and resolved through Host. The type test runs on
                    // the resolved value, while the name case wraps the unresolved atom a.
                    var a = DictAtom[am.bkj(1513016410)];
                    var t = Host.Resolve(a);
                    // A resolved value that is neither a name nor an array leaves the field null.
                    // Every later read then repeats the lookup.
                    if (t != null)
                    {
                        // LAMESPEC: spec not clear on whether the items in the array are Strings or Nanes
                        if (t is NameAtom) mEntryInks = new Element(a, Host);
                        else if (t is ArrayAtom) mEntryInks = GetArrayElement<Element>(am.bkj(1513016410), false, false, false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryInks;
            }
            set
            {
                // Four cases: a name-atom element, an ArrayElement<Element>, any other non-null
                // element, and null. The null case calls SetElement with no factory, which also
                // resets the cached field.
                if (value?.Atom is NameAtom) mEntryInks = SetElement(am.bkj(1513016410), false, ElementFactories.AutodetectFactory, value);
                else if (value is ArrayElement<Element>) mEntryInks = SetArrayElement(am.bkj(1513016410), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
                else if (value != null) mEntryInks = SetElement(am.bkj(1513016410), false, ElementFactories.AutodetectFactory, value);
                else mEntryInks = SetElement<Element>(am.bkj(1513016410), false, null, null);
            }
        }
        #endregion

        #region tagEntryIncludedImageDimensions
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryIncludedImageDimensions;
        /// <summary>
        /// This mirrors EntrySize for integers: the value is cached, exposed as IList&lt;int&gt;,
        /// and the setter passes the current cache in.
        /// </summary>
        public IList<int> EntryIncludedImageDimensions
        {
            get
            {
                if (mEntryIncludedImageDimensions == null)
                {
                    mEntryIncludedImageDimensions = GetAtomicArrayElement<int>(am.bkj(1513016353), false, AtomicTypes.Numbers);
                }
                return mEntryIncludedImageDimensions;
            }
            set
            {
                mEntryIncludedImageDimensions = SetAtomicArrayElement<int>(am.bkj(1513016353), AtomicTypes.Numbers, mEntryIncludedImageDimensions, value);
            }
        }
        #endregion

        #region tagEntryIncludedImageQuality
        public int? EntryIncludedImageQuality
        {
            get
            {
                // GetNum yields an int?, so an absent entry reaches Validate as null and skips the
                // range check.
                return GetNum(am.bkj(1513016323));
            }
            set
            {
                SetNum(am.bkj(1513016323), value);
            }
        }
        #endregion

        #endregion

        #region internal

        /// <summary>
        /// Every cached field must be listed here, or a stale element would survive a change to the
        /// dictionary. MainImage, Overprint and IncludedImageQuality are never cached, so they need
        /// no reset.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();

            mEntryF = null;
            mEntryTags = null;
            mEntrySize = null;
            mEntryCropRect = null;
            mEntryInks = null;
            mEntryIncludedImageDimensions = null;
        }

        #endregion
    }
}
