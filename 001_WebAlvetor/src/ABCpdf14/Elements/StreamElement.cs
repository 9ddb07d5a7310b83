/*
 * Wraps a PDF stream object and exposes its dictionary entries as typed properties. Streams
 * default to indirect, and Assign refuses anything whose Object is not a StreamObject. Array and
 * element entries are read lazily into protected cache fields, which ClearCache resets. Each
 * DecodeParms and FDecodeParms item is built by a factory that picks the parameter class from the
 * filter name at the same position in Filter or FFilter, so the filter arrays decide how the
 * parameter arrays are read. Validate checks filter names, validates each parameter item and the F
 * file specification, and rejects a negative DL.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class StreamElement:                     // 7.3.8
        Element
    {
        /// <summary>
        /// All other constructors chain here, so Indirect is already true before their bodies run;
        /// CreationOptions.Default therefore keeps a new stream indirect.
        /// </summary>
        public StreamElement()
        {
            Indirect = true;
        }

        public StreamElement(
            Atoms.Atom atom,
            Objects.IndirectObject host)
            : this()
        {
            // Throws ArgumentException when Assign fails, which includes the case where the
            // assigned object is not a StreamObject.
            if (!Assign(atom: atom, host: host))
                throw new ArgumentException("Bad assign");
        }

        public StreamElement(
            Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj: obj))
                throw new ArgumentException("Bad assign");
        }

        /// <summary>
        /// Creates a fresh stream through Create(relation.Host), so relation must not be null;
        /// Direct clears the Indirect flag the default constructor set.
        /// </summary>
        public StreamElement(
            Element relation,
            CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Builds a new StreamObject on host.Soup and assigns it as a whole object rather than as
        /// an atom inside host.
        /// </summary>
        protected override void Create(Objects.IndirectObject host)
        {
            Assign(
                new Objects.StreamObject(host.Soup));
        }

        /// <summary>
        /// The base assignment runs first because Object is only examined after it; the result is
        /// false unless Object is a StreamObject.
        /// </summary>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            if (!base.Assign(atom, host))
                return false;
            if (Object is not Objects.StreamObject)
                return false;
            return true;
        }

        public override object Clone()
        {
            return Element.Clone<StreamElement>(this, Indirect);
        }

        /// <summary>
        /// Appends Length to the base list of required entries.
        /// </summary>
        internal override void GetRequiredEntries(
            List<string> entries)
        {
            base.GetRequiredEntries(entries);

            entries.AddRange(new string[]
            {
                "Length",
            });
        }

        /// <summary>
        /// Base answers win. For Filter and FFilter the result depends on the array contents at
        /// call time through FilterVersion, so it changes when the filters change.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var baseVersion = base.GetEntryVersion(entry);
            if (baseVersion != PDFVersion.None)
                return baseVersion;

            switch (entry)
            {
                case "Length":           // n/a required
                    return PDFVersion.PDF10;
                case "Filter":          // n/a
                    return FilterVersion(EntryFilter, PDFVersion.PDF10);
                case "DecodeParms":     // n/a
                    return PDFVersion.PDF10;
                case "F":               // n/a
                    return PDFVersion.PDF12;
                case "FFilter":         // n/a
                    return FilterVersion(EntryFFilter, PDFVersion.PDF12);
                case "FDecodeParms":    // n/a
                    return PDFVersion.PDF12;
                case "DL":              // n/a
                    return PDFVersion.PDF15;
            }

            return PDFVersion.None;
        }

        /// <summary>
        /// Starts from version and ORs in PDF15 for each JPXDecode or Crypt name. For example,
        /// Filter [FlateDecode, JPXDecode] with PDF10 gives PDF10 | PDF15. A null list returns
        /// version unchanged, and repeated matches set the same flag again.
        /// </summary>
        static PDFVersion FilterVersion(IList<string> filters, PDFVersion version)
        {
            if (filters != null)
                foreach (var filter in filters)
                    if (filter == "JPXDecode" || filter == "Crypt")
                        version |= PDFVersion.PDF15;
            return version;
        }

        /// <summary>
        /// If Start returns false the method goes straight to the finally block, which still calls
        /// Finish and clears ValidationContext. An exception at any step goes to ReportException
        /// and skips the checks after it.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(element: this))
                    return;

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start("Length");
                // Length is the one required entry added here; its absence is reported, but the
                // other entries are still checked.
                if (EntryLength == null)
                    validation.ReportMissingRequiredEntry();

                validation.Start("Filter");
                var filter = EntryFilter;
                // EntryFilter fills mEntryFilter on first read, so a non-null filter means
                // mEntryFilter is set and can carry the context through the loop.
                if (filter != null)
                {
                    var length = filter.Count;
                    try
                    {
                        mEntryFilter.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            var thisFilter = filter[i];
                            // Each name must be one of the ten listed filters. Null items pass,
                            // and an unknown name such as "Foo" is reported with its text while
                            // the loop continues.
                            switch (thisFilter)
                            {
                                case "ASCIIHexDecode":
                                case "ASCII85Decode":
                                case "LZWDecode":
                                case "FlateDecode":
                                case "RunLengthDecode":
                                case "CCITTFaxDecode":
                                case "JBIG2Decode":
                                case "DCTDecode":
                                case "JPXDecode":
                                case "Crypt":
                                case null:
                                    break;
                                default:
                                    validation.ReportIncorrectEntryValue(thisFilter);
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        // Cleared in finally so the array does not keep the context after this
                        // loop, even if an item throws.
                        mEntryFilter.ValidationContext = null;
                    }
                }

                validation.Start("DecodeParms");
                var decodeParms = EntryDecodeParms;
                // CreateDecodeParms reports a parameter item without a matching filter only while
                // this element's ValidationContext is set, which holds throughout this method.
                if (decodeParms != null)
                {
                    var length = decodeParms.Count;
                    try
                    {
                        mEntryDecodeParms.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            var decodeParm = decodeParms[i];
                            // Null items are skipped by the ?. call; the rest validate themselves
                            // against the same validation.
                            decodeParm?.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryDecodeParms.ValidationContext = null;
                    }
                }

                validation.Start("F");
                var f = EntryF;
                // F is optional; when present its file specification is validated under the F
                // entry.
                f?.Validate(validation);

                validation.Start("FFilter");
                var ffilter = EntryFFilter;
                // FFilter follows the same rules and allowed names as Filter.
                if (ffilter != null)
                {
                    var length = ffilter.Count;
                    try
                    {
                        mEntryFFilter.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            var thisFilter = ffilter[i];
                            switch (thisFilter)
                            {
                                case "ASCIIHexDecode":
                                case "ASCII85Decode":
                                case "LZWDecode":
                                case "FlateDecode":
                                case "RunLengthDecode":
                                case "CCITTFaxDecode":
                                case "JBIG2Decode":
                                case "DCTDecode":
                                case "JPXDecode":
                                case "Crypt":
                                case null:
                                    break;
                                default:
                                    validation.ReportIncorrectEntryValue(thisFilter);
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        mEntryFFilter.ValidationContext = null;
                    }
                }

                validation.Start("FDecodeParms");
                var fdecodeParms = EntryFDecodeParms;
                // These items were typed against FFilter by the factory lambda in
                // EntryFDecodeParms.
                if (fdecodeParms != null)
                {
                    var length = fdecodeParms.Count;
                    try
                    {
                        mEntryFDecodeParms.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            var decodeParm = fdecodeParms[i];
                            decodeParm?.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryFDecodeParms.ValidationContext = null;
                    }
                }

                validation.Start("DL");
                var dl = EntryDL;
                // dl is int?, and a lifted comparison with null is false, so an absent DL passes;
                // a value of -1 is reported as "-1".
                if (dl < 0)
                    validation.ReportIncorrectEntryValue(dl.ToString());
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(element: this);
            }
        }

        /// <summary>
        /// Cache of Filter names. It is null until EntryFilter is first read and is reset by
        /// ClearCache. The Validate loop relies on it being set once the property has been read.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(
            System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryFilter;

        /// <summary>
        /// Cache of DecodeParms items, built with CreateDecodeParms so each item's class follows
        /// Filter.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(
            System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<ParameterElement> mEntryDecodeParms;

        /// <summary>
        /// Cache of the F file specification, made by ElementFactories.FileSpecificationFactory.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(
            System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;

        /// <summary>
        /// Cache of FFilter names, filled by the EntryFFilter getter.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(
            System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryFFilter;

        /// <summary>
        /// Cache of FDecodeParms items, typed against FFilter rather than Filter.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(
            System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<ParameterElement> mEntryFDecodeParms;

        /// <summary>
        /// Required entry; Validate reports it missing when this getter returns null.
        /// </summary>
        public int? EntryLength                      // 7.3.8 required
        {
            get
            { return GetNum("Length"); }
            set
            { SetNum("Length", value); }
        }

        /// <summary>
        /// The first get reads Filter as names and caches it. The setter passes the old cache to
        /// SetAtomicArrayElement and keeps the returned array.
        /// </summary>
        public IList<string> EntryFilter                 // n/a
        {
            get
            {
                if (mEntryFilter == null)
                    mEntryFilter = GetAtomicArrayElement<string>(
                        "Filter",
                        true,
                        AtomicTypes.Names);
                return mEntryFilter;
            }
            set
            {
                mEntryFilter = SetAtomicArrayElement<string>(
                    "Filter",
                    AtomicTypes.Names,
                    mEntryFilter,
                    value);
            }
        }

        /// <summary>
        /// Built lazily with CreateDecodeParms as the factory; the setter passes the same options
        /// and factory as the getter.
        /// </summary>
        public ArrayElement<ParameterElement> EntryDecodeParms // n/a
        {
            get 
            { 
                if (mEntryDecodeParms == null)
                    mEntryDecodeParms = GetArrayElement<ParameterElement>(
                        "DecodeParms",
                        false,
                        allowNullable: true,
                        allowSingular: true,
                        factory: CreateDecodeParms);
                return mEntryDecodeParms;
            }
            set
            {
                mEntryDecodeParms = SetArrayElement<ParameterElement>(
                    "DecodeParms",
                    false,
                    allowNullable: true,
                    allowSingular: true,
                    factory: CreateDecodeParms,
                    element: value);
            }
        }

        /// <summary>
        /// Both get and set use indirect: false and the same factory.
        /// </summary>
        public FileSpecificationElement EntryF           // n/a
        {
            get 
            { 
                if (mEntryF == null)
                    mEntryF = GetElement<FileSpecificationElement>(
                        "F",
                        indirect: false,
                        factory: ElementFactories.FileSpecificationFactory);
                return mEntryF;
            }
            set
            {
                mEntryF = SetElement<FileSpecificationElement>(
                    "F",
                    indirect: false,
                    factory: ElementFactories.FileSpecificationFactory,
                    element: value);
            }
        }

        public IList<string> EntryFFilter                // n/a
        {
            get
            {
                if (mEntryFFilter == null)
                    mEntryFFilter = GetAtomicArrayElement<string>(
                        "FFilter",
                        true,
                        AtomicTypes.Names);
                return mEntryFFilter;
            }
            set
            {
                mEntryFFilter = SetAtomicArrayElement<string>(
                    "FFilter",
                    AtomicTypes.Names,
                    mEntryFFilter,
                    value);
            }
        }

        /// <summary>
        /// The lambda passes EntryFFilter in place of the default EntryFilter; unlike DecodeParms,
        /// this entry is requested with allowSingular false.
        /// </summary>
        public ArrayElement<ParameterElement> EntryFDecodeParms// n/a
        {
            get 
            { 
                if (mEntryFDecodeParms == null)
                    mEntryFDecodeParms = GetArrayElement<ParameterElement>(
                        "FDecodeParms",
                        false,
                        allowNullable: true,
                        allowSingular: false,
                        factory: (atom, host, context) => CreateDecodeParms(atom, host, context, EntryFFilter));
                return mEntryFDecodeParms;
            }
            set
            {
                mEntryFDecodeParms = SetArrayElement<ParameterElement>(
                    "FDecodeParms",
                    false,
                    allowNullable: true,
                    allowSingular: false,
                    factory: (atom, host, context) => CreateDecodeParms(atom, host, context, EntryFFilter),
                    element: value);
            }
        }

        /// <summary>
        /// Validate only rejects negative values for this entry.
        /// </summary>
        public int? EntryDL                          // n/a
        {
            get
            { return GetNum("DL"); }
            set
            { SetNum("DL", value); }
        }

        /// <summary>
        /// Builds the parameter element for one DecodeParms or FDecodeParms item; context is the
        /// item's index, matched by position against EntryFilter, or EntryFFilter for FDecodeParms.
        /// </summary>
        ParameterElement CreateDecodeParms(Atoms.Atom atom, Objects.IndirectObject host, object context)
        {
            return CreateDecodeParms(atom, host, context, EntryFilter);
        }

        /// <summary>
        /// Tests the resolved atom but passes the unresolved atom on to the created element. A null
        /// item yields a plain ParameterElement. A dictionary is typed by the filter name at index
        /// context. If the filter array is too short, for example one filter and index 1, it
        /// reports expected 2 and found 1 while validating and returns null. Unknown filter names
        /// and any other atom kind also give null.
        /// </summary>
        ParameterElement CreateDecodeParms(Atoms.Atom atom, Objects.IndirectObject host, object context, IList<string> filter)
        {
            var resolved = host.Resolve(atom);
            if (resolved is Atoms.NullAtom)
            {
                return new ParameterElement(atom: atom, host: host);
            }
            else if (resolved is Atoms.DictAtom)
            {
                // Unboxes context; a context that is not a boxed int throws here.
                var index = (int)context;
                var count = filter == null ? 0 : filter.Count;
                if (index >= count)
                {
                    if (ValidationContext != null)
                        ValidationContext.ReportIncorrectNumberOfEntries(
                            expected: index + 1,
                            found: count);
                    return null;
                }
                var entryName = filter[index];
                switch (entryName)
                {
                    // These four filters take a plain ParameterElement; each remaining filter gets
                    // its own parameter subclass.
                    case "ASCIIHexDecode":
                    case "ASCII85Decode":
                    case "RunLengthDecode":
                    case "JPXDecode":
                        return new ParameterElement(
                            atom: atom,
                            host: host);
                    case "LZWDecode":
                        return new LzwParametersElement(
                            atom: atom,
                            host: host);
                    case "FlateDecode":
                        return new FlateParametersElement(
                            atom: atom,
                            host: host);
                    case "CCITTFaxDecode":
                        return new CcittParametersElement(
                            atom: atom,
                            host: host);
                    case "JBIG2Decode":
                        return new Jbig2ParametersElement(
                            atom: atom,
                            host: host);
                    case "DCTDecode":
                        return new DctParametersElement(
                            atom: atom,
                            host: host);
                    case "Crypt":
                        return new CryptParametersElement(
                            atom: atom,
                            host: host);
                }
            }
            return null;
        }
    
        /// <summary>
        /// Drops all five caches after the base clears its own, so every lazy property rebuilds
        /// from the current dictionary on its next read.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryFilter = null;
            mEntryDecodeParms = null;
            mEntryF = null;
            mEntryFFilter = null;
            mEntryFDecodeParms = null;
        }
    }
}
