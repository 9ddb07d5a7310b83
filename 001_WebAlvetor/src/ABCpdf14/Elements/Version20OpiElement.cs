using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Represents an OPI version 2.0 dictionary.
    /// </summary>
    public class Version20OpiElement : OpiElement
    {
        ///<summary>
        ///Constructor.
        ///</summary>
        public Version20OpiElement()
        {
        }
        ///<summary>
        ///Constructor.
        ///</summary>
        ///<param name="atom">An atom.</param>
        ///<param name="host">An object.</param>
        public Version20OpiElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }
        ///<summary>
        ///Constructor.
        ///</summary>
        ///<param name="obj">An object.</param>
        public Version20OpiElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }
        ///<summary>
        ///Constructor.
        ///</summary>
        ///<param name="relation">An element.</param>
        ///<param name="options">Element creation options. If direct or indirect, the existing indirectness of any value is overridden.</param>
        public Version20OpiElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        ///<summary>
        ///Clones the object.
        ///</summary>
        public override object Clone()
        { return Clone<Version20OpiElement>(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The base list is filled first so that these two names follow the entries the base
            // type requires; both are also checked as required in Validate.
            entries.AddRange(new string[]{am.bkj(1512991578), am.bkj(1512980394)});
        }
        /// <summary>
        /// Gets the minimum version required for an entry.
        /// </summary>
        /// <param name="entry">An entry name.</param>
        ///<returns>
        ///A version constant or None if the entry is valid for any version.
        ///</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version reported by the base type takes precedence; only entries it leaves as None
            // fall through to the checks below.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None)
                return result;
            // Every entry this type adds is valid from PDF 1.0, so any listed name maps to PDF10
            // and any other name stays None.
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
                result = PDFVersion.PDF10;
            return result;
        }
        /// <summary>
        /// Validates the element.
        /// </summary>
        /// <param name="validation">A validation.</param>
        public override void Validate(Validation validation)
        {
            try {
                // Start returning false means this element is already being or has been validated,
                // so the method returns early; the finally block still clears the context and
                // calls Finish.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // The context is set after base validation so that the base type runs without it;
                // the finally block resets it to null even when an exception is reported.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string EntryType;
                EntryType = this.EntryType;
                // A missing type entry is accepted; only a value present and different from the
                // expected name is reported.
                if (EntryType != am.bkj(1513007999) && EntryType != null)
                    validation.ReportIncorrectEntryValue(EntryType);
                validation.Start(am.bkj(1512991578));
                // The version is required, so only its absence is reported and its value is not
                // checked here.
                if (!this.EntryVersion.HasValue) 
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1512980394));
                FileSpecificationElement EntryF;
                EntryF = this.EntryF;
                // The file specification is required; when present it is validated recursively
                // under the same validation.
                if (EntryF == null)
                    validation.ReportMissingRequiredEntry();
                if (EntryF != null)
                    EntryF.Validate(validation);
                validation.Start(am.bkj(1513016401));
                string EntryMainImage;
                EntryMainImage = this.EntryMainImage;
                validation.Start(am.bkj(1513016535));
                ArrayElement<Element> EntryTags;
                EntryTags = this.EntryTags;
                if (EntryTags != null)
                {
                    int _sz8;
                    _sz8 = EntryTags.Count;
                    try {
                        // The array's context is set only during the loop and cleared in finally,
                        // so a failing item cannot leave the array pointing at this validation.
                        mEntryTags.ValidationContext = ValidationContext;
                        for (int _i9 = 0; _i9 < _sz8; _i9 ++)
                        {
                            Element v;
                            v = EntryTags[_i9];
                            if (v != null)
                                v.Validate(validation);
                        }
                    }
                    finally {
                        mEntryTags.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512991803));
                IList<double> EntrySize = null;
                int _cnt10 = 0;
                EntrySize = this.EntrySize;
                if (EntrySize != null)
                {
                    _cnt10 = EntrySize.Count;
                    // The size must hold exactly two numbers; a wrong count is reported but the
                    // items are still read, so an entry that cannot be read as a number raises
                    // inside the try.
                    if ( _cnt10 != 2)
                        validation.ReportIncorrectNumberOfEntries(2, _cnt10);
                    try {
                        mEntrySize.ValidationContext = ValidationContext;
                        for (int _i11 = 0; _i11 < _cnt10; _i11 ++)
                        {
                            double item;
                            item = EntrySize[_i11];
                        }
                    }
                    finally {
                        mEntrySize.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513016521));
                RectangleElement EntryCropRect;
                EntryCropRect = this.EntryCropRect;
                if (EntryCropRect != null)
                    EntryCropRect.Validate(validation);
                validation.Start(am.bkj(1513016431));
                bool? EntryOverprint;
                EntryOverprint = this.EntryOverprint;
                validation.Start(am.bkj(1513016410));
                Element EntryInks;
                EntryInks = this.EntryInks;
                // A single name needs no further checks; reading its text only touches the atom.
                if (EntryInks != null && EntryInks.Atom is NameAtom)
                {
                    string s = ((NameAtom)EntryInks.Atom).Text;
                }
                IList<Element> list14;
                // Only an ArrayElement built by the getter is walked; a single-name value falls
                // through both branches without item validation.
                if (EntryInks != null && EntryInks.GetType().IsGenericType && EntryInks.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
                {
                    list14 = (IList<Element>)EntryInks;
                    if (list14 != null)
                    {
                        int sz;
                        sz = list14.Count;
                        for (int i = 0; i < sz; i ++)
                        {
                            Element item;
                            item = list14[i];
                            if (item != null)
                                item.Validate(validation);
                        }
                    }
                }
                validation.Start(am.bkj(1513016353));
                IList<int> EntryIncludedImageDimensions = null;
                int _cnt16 = 0;
                EntryIncludedImageDimensions = this.EntryIncludedImageDimensions;
                if (EntryIncludedImageDimensions != null)
                {
                    _cnt16 = EntryIncludedImageDimensions.Count;
                    // The dimensions must hold exactly two integers, for example [1200 900]; any
                    // other count is reported, including an empty array.
                    if ( _cnt16 != 2)
                        validation.ReportIncorrectNumberOfEntries(2, _cnt16);
                    try {
                        mEntryIncludedImageDimensions.ValidationContext = ValidationContext;
                        for (int _i17 = 0; _i17 < _cnt16; _i17 ++)
                        {
                            int item;
                            item = EntryIncludedImageDimensions[_i17];
                        }
                    }
                    finally {
                        mEntryIncludedImageDimensions.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513016323));
                int? EntryIncludedImageQuality;
                EntryIncludedImageQuality = this.EntryIncludedImageQuality;
                // Quality must lie in 1 to 3; a null value compares false on both sides, so an
                // absent entry is never reported.
                if (EntryIncludedImageQuality < 1)
                    validation.ReportIncorrectEntryValue(EntryIncludedImageQuality.ToString());
                if (EntryIncludedImageQuality > 3)
                    validation.ReportIncorrectEntryValue(EntryIncludedImageQuality.ToString());
            }
            catch (Exception exception) {
                // Any exception thrown while reading entries is recorded against this element
                // instead of propagating to the caller.
                validation.ReportException(this, exception);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// If existence, the source file.
        /// </summary>
        protected FileSpecificationElement mEntryF;
        /// <summary>
        /// If existence, the source file.
        /// </summary>
        public FileSpecificationElement EntryF
        {
            get
            { 
                // Each getter caches its element; ClearCache must reset these fields or a changed
                // dictionary keeps returning stale values.
                if (mEntryF == null)
                    mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
                return mEntryF;
            }
            set { mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value); }
        }

        /// <summary>
        /// If existence, the source files.
        /// </summary>
        public string EntryMainImage
        {
            get { return GetString(am.bkj(1513016401)); }
            set { SetString(am.bkj(1513016401), value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// If existence, an array of length 6.
        /// </summary>
        protected ArrayElement<Element> mEntryTags;
        /// <summary>
        /// If existence, an array of length 6.
        /// </summary>
        public ArrayElement<Element> EntryTags
        {
            get
            { 
                if (mEntryTags == null)
                    mEntryTags = GetArrayElement<Element>(am.bkj(1513016535), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryTags;
            }
            set { mEntryTags = SetArrayElement<Element>(am.bkj(1513016535), false, false, false, ElementFactories.AutodetectFactory, value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// If existence, the horizontal and vertical offset from the original lower-left corner of the cropped page.
        /// </summary>
        protected AtomicArrayElement<double> mEntrySize;
        /// <summary>
        /// If existence, the horizontal and vertical offset from the original lower-left corner of the cropped page.
        /// </summary>
        public IList<double> EntrySize
        {
            get
            { 
                if (mEntrySize == null)
                    mEntrySize = GetAtomicArrayElement<double>(am.bkj(1512991803), false, AtomicTypes.Numbers);
                return mEntrySize;
            }
            // The current cached array is passed to the setter, and its result replaces the cache
            // so later reads see the new list.
            set { mEntrySize = SetAtomicArrayElement<double>(am.bkj(1512991803), AtomicTypes.Numbers, mEntrySize, value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// If existence, an array of four numbers in the form [left top right bottom], specifying the clockwise offset and size
        /// </summary>
        protected RectangleElement mEntryCropRect;
        /// <summary>
        /// If existence, an array of four numbers in the form [left top right bottom], specifying the clockwise offset and size
        /// </summary>
        public RectangleElement EntryCropRect
        {
            get
            { 
                if (mEntryCropRect == null)
                    mEntryCropRect = GetElement<RectangleElement>(am.bkj(1513016521), false, null);
                return mEntryCropRect;
            }
            set { mEntryCropRect = SetElement<RectangleElement>(am.bkj(1513016521), false, null, value); }
        }

        /// <summary>
        /// If existence, indicates whether the processed color separations include overprinting.
        /// </summary>
        public bool? EntryOverprint
        {
            get { return GetBool(am.bkj(1513016431)); }
            set { SetBool(am.bkj(1513016431), value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// If existence, an array of names, or a single name, that identify a printers' spot color separation name used in the original picture.
        /// </summary>
        protected Element mEntryInks;
        /// <summary>
        /// If existence, an array of names, or a single name, that identify a printers' spot color separation name used in the original picture.
        /// </summary>
        public Element EntryInks
        {
            get
            { 
                if (mEntryInks == null)
                {
                    // The raw entry is resolved first so that an indirect reference is classified
                    // by what it points to; the element still wraps the unresolved entry.
                    Atom entry = DictAtom[am.bkj(1513016410)];
                    Atom obj = Host.Resolve(entry);
                    if (obj != null)
                    {
                        // Inks may be a single name or an array; any other kind of value leaves
                        // the cache null, so the getter returns null and retries on the next read.
                        if (obj is NameAtom)
                            mEntryInks = new Element(entry, Host);
                        else if (obj is ArrayAtom)
                            mEntryInks = GetArrayElement<Element>(am.bkj(1513016410), false, false, false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryInks;
            }
            set
            {
                // A name value is stored as a plain element; any other non-null value is stored as
                // an array, and one that is not an ArrayElement is passed on as null.
                if (value != null && value.Atom is NameAtom)
                    mEntryInks = SetElement<Element>(am.bkj(1513016410), false, ElementFactories.AutodetectFactory, value);
                else if (value != null)
                    mEntryInks = SetArrayElement<Element>(am.bkj(1513016410), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
                else mEntryInks = SetElement<Element>(am.bkj(1513016410), false, null, null);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        /// <summary>
        /// If existence, an array of length 2 that specifies the horizontal and vertical dimensions in <b>device space</b> of the high-resolution source data being included.
        /// </summary>
        protected AtomicArrayElement<int> mEntryIncludedImageDimensions;
        /// <summary>
        /// If existence, an array of length 2 that specifies the horizontal and vertical dimensions in <b>device space</b> of the high-resolution source data being included.
        /// </summary>
        public IList<int> EntryIncludedImageDimensions
        {
            get
            { 
                if (mEntryIncludedImageDimensions == null)
                    mEntryIncludedImageDimensions = GetAtomicArrayElement<int>(am.bkj(1513016353), false, AtomicTypes.Numbers);
                return mEntryIncludedImageDimensions;
            }
            set { mEntryIncludedImageDimensions = SetAtomicArrayElement<int>(am.bkj(1513016353), AtomicTypes.Numbers, mEntryIncludedImageDimensions, value); }
        }

        /// <summary>
        /// If existence, 1 for low-resolution samples, 2 for medium- resolution samples, or 3 for high-resolution samples.
        /// </summary>
        public int? EntryIncludedImageQuality
        {
            get { return GetNum(am.bkj(1513016323)); }
            set { SetNum(am.bkj(1513016323), value); }
        }

        ///<summary>
        ///Clears cache. Used in test.
        ///</summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Every lazily cached field must be reset here so that the next access reads the
            // dictionary again.
            mEntryF = null;
            mEntryTags = null;
            mEntrySize = null;
            mEntryCropRect = null;
            mEntryInks = null;
            mEntryIncludedImageDimensions = null;
        }
    }
}
