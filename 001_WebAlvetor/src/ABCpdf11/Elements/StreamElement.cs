using ns0 = WebAlvetor.ABCpdf11.Elements;
using ns2 = WebAlvetor.ABCpdf11.Objects;
using ns4 = WebAlvetor.ABCpdf11.Atoms;
using ns5 = System;
using ns35 = System.Collections.Generic;
using ns58 = System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    #region StreamElement

    /// <summary>
	/// Stream element.
	/// </summary>
	public class StreamElement : Element
    {
        // field holder(s)

        // field mEntryFilter
        [ns58::DebuggerBrowsable(ns58::DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryFilter;
        // field mEntryDecodeParms
        [ns58::DebuggerBrowsable(ns58::DebuggerBrowsableState.Never)]
        protected ArrayElement<ParameterElement> mEntryDecodeParms;
        // field mEntryF
        [ns58::DebuggerBrowsable(ns58::DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        // field mEntryFFilter
        [ns58::DebuggerBrowsable(ns58::DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryFFilter;
        // field mEntryFDecodeParms
        [ns58::DebuggerBrowsable(ns58::DebuggerBrowsableState.Never)]
        protected ArrayElement<ParameterElement> mEntryFDecodeParms;

        // constructor(s)

        /// <summary>
        /// Construct a StreamElement.
        /// </summary>
        public StreamElement() : base()
        {
            // Streams default to indirect objects. The relation constructor can override this only
            // with an explicit Direct option.
            Indirect = true;
        }

        /// <summary>
        /// Construct using given atom and host.
        /// </summary>
        /// <param name="atom">Atom specifying element.</param>
        /// <param name="host">Indirect object host.</param>
        public StreamElement(ns4::Atom atom, ns2::IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ns5::ArgumentException(StringTable.Get(1512992882));
        }

        /// <summary>
        /// Construct using given indirect object.
        /// </summary>
        /// <param name="obj">Indirect object specifying element.</param>
        public StreamElement(ns2::IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ns5::ArgumentException(StringTable.Get(1512992830));
        }

        public StreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        // method(s) : Element

        // method Create (Element)
        /// <summary>
        /// Create an instance of this element attached to host.
        /// </summary>
        /// <param name="host">Host.</param>
        protected override void Create(ns2::IndirectObject host)
        {
            // The element is backed by a new stream object in the host's soup rather than by a
            // plain dictionary atom.
            Assign(new ns2::StreamObject(host.Soup));
        }

        // method Assign (Element)
        /// <summary>
        /// Assign an atom to this element. The atom belongs to host.
        /// </summary>
        /// <param name="atom">Atom being assigned.</param>
        /// <param name="host">Atom host.</param>
        /// <returns>True if succesful.</returns>
        public override bool Assign(ns4::Atom atom, ns2::IndirectObject host)
        {
            // An atom that is not a stream object fails the assign even if base assignment
            // succeeds, so the constructors throw on a bare dictionary.
            return base.Assign(atom, host) && (Object is ns2::StreamObject);
        }

        /// <summary>
        /// Create a new copy of this item.
        /// </summary>
        /// <returns>New copy.</returns>
        public override object Clone()
        {
            return Clone<StreamElement>(this, Indirect);
        }

        // method GetRequiredEntries (Element)
        /// <summary>
        /// Get required entries of this element.
        /// </summary>
        /// <param name="entries">List into which entries should be appended.</param>
        internal override void GetRequiredEntries(ns35::List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { StringTable.Get(1512997131) });
        }

        // method GetEntryVersion (virtual Element)
        /// <summary>
        /// Get PDF version corresponding to given entry.
        /// </summary>
        /// <param name="entry">Entry.</param>
        /// <returns>Version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != default(PDFVersion)) return v;
            // The base version wins if it is set. Of the entries listed here, the file-related
            // ones need PDF 1.2 and the decoded-length hint needs PDF 1.5.
            if (entry == StringTable.Get(1512997131) || entry == StringTable.Get(1513010856) || entry == StringTable.Get(1513018863)) v = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512980394) || entry == StringTable.Get(1513018877) || entry == StringTable.Get(1513018831)) v = PDFVersion.PDF12;
            else if (entry == StringTable.Get(1513018834)) v = PDFVersion.PDF15;
            return v;
        }

        // method Validate (Element)
        /// <summary>
        /// Validate this element and (recursivley) all of its children.
        /// This method is overridden. See the documentation for Element.Validate.
        /// </summary>
        /// <param name="validation">Validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // required
                validation.Start(StringTable.Get(1512997131));
                // Length is the only required entry. A present value of any size passes this
                // check, because only presence is tested.
                if (!EntryLength.HasValue) validation.ReportMissingRequiredEntry();
                // optional
                validation.Start(StringTable.Get(1513010856));
                ns35::IList<string> EntryFilter0 = EntryFilter;
                // EntryFilter is read with its second argument set to true, unlike the headers
                // array, so a single name may read as a one-element list.
                if (EntryFilter0 != null)
                {
                    int g0 = EntryFilter0.Count;
                    try
                    {
                        mEntryFilter.ValidationContext = ValidationContext;
                        string a0; // value
                        for (int j0 = 0; j0 < g0; j0++)
                        {
                            a0 = EntryFilter0[j0];
                            // Each filter name must be one of ten allowed names. Null elements are
                            // skipped rather than reported.
                            if (a0 != null &&
                                a0 != StringTable.Get(1513018795) && a0 != StringTable.Get(1513018812) &&
                                a0 != StringTable.Get(1513018725) && a0 != StringTable.Get(1513018741) && a0 != StringTable.Get(1513018773) &&
                                a0 != StringTable.Get(1513018693) && a0 != StringTable.Get(1513018667) &&
                                a0 != StringTable.Get(1513018753) && a0 != StringTable.Get(1513018681) && a0 != StringTable.Get(1513018627))
                                validation.ReportIncorrectEntryValue(a0);
                        }
                    }
                    finally { mEntryFilter.ValidationContext = null; }
                }
                // optional
                validation.Start(StringTable.Get(1513018863));
                // The elements come from CreateDecodeParameters, which picks a type by the filter
                // at the same index. That is why the filters are validated first.
                ns0::ArrayElement<ns0::ParameterElement> EntryDecodeParms0 = EntryDecodeParms;
                if (EntryDecodeParms0 != null)
                {
                    int f0 = EntryDecodeParms0.Count;
                    try
                    {
                        mEntryDecodeParms.ValidationContext = ValidationContext;
                        ns0::ParameterElement a0; // value
                        for (int i0 = 0; i0 < f0; i0++)
                        {
                            a0 = EntryDecodeParms0[i0];
                            // The element can be null when its slot is not a dictionary, when the
                            // filter is unknown, or when no filter matches its index.
                            if (a0 != null) { if (a0 != null) a0.Validate(validation); }
                        }
                    }
                    finally { mEntryDecodeParms.ValidationContext = null; }
                }
                // optional
                validation.Start(StringTable.Get(1512980394));
                // The external file entries below mirror Filter and DecodeParms but apply to the
                // file data rather than the embedded bytes.
                FileSpecificationElement EntryF0 = EntryF;
                if (EntryF0 != null) EntryF0.Validate(validation);
                // optional
                validation.Start(StringTable.Get(1513018877));
                ns35::IList<string> EntryFFilter0 = EntryFFilter;
                if (EntryFFilter0 != null)
                {
                    int g0 = EntryFFilter0.Count;
                    try
                    {
                        mEntryFFilter.ValidationContext = ValidationContext;
                        string a0; // value
                        for (int j0 = 0; j0 < g0; j0++)
                        {
                            a0 = EntryFFilter0[j0];
                            if (a0 != null &&
                                a0 != StringTable.Get(1513018795) && a0 != StringTable.Get(1513018812) &&
                                a0 != StringTable.Get(1513018725) && a0 != StringTable.Get(1513018741) && a0 != StringTable.Get(1513018773) &&
                                a0 != StringTable.Get(1513018693) && a0 != StringTable.Get(1513018667) &&
                                a0 != StringTable.Get(1513018753) && a0 != StringTable.Get(1513018681) && a0 != StringTable.Get(1513018627))
                                validation.ReportIncorrectEntryValue(a0);
                        }
                    }
                    finally { mEntryFFilter.ValidationContext = null; }
                }
                // optional
                validation.Start(StringTable.Get(1513018831));
                // Its factory matches the parameters against EntryFFilter, not EntryFilter, so the
                // two parameter arrays are indexed against different filter lists.
                ns0::ArrayElement<ns0::ParameterElement> EntryFDecodeParms0 = EntryFDecodeParms;
                if (EntryFDecodeParms0 != null)
                {
                    int f0 = EntryFDecodeParms0.Count;
                    try
                    {
                        mEntryFDecodeParms.ValidationContext = ValidationContext;
                        ns0::ParameterElement a0; // value
                        for (int i0 = 0; i0 < f0; i0++)
                        {
                            a0 = EntryFDecodeParms0[i0];
                            if (a0 != null) a0.Validate(validation);
                        }
                    }
                    finally { mEntryFDecodeParms.ValidationContext = null; }
                }
                // I
                validation.Start(StringTable.Get(1513018834));
                // A null DL compares as false against zero, so an absent entry is never reported;
                // only a negative number is reported.
                int? EntryDL0 = EntryDL; if (EntryDL0 < 0) validation.ReportIncorrectEntryValue(EntryDL0.ToString());
            }
            catch (ns5::Exception e) { validation.ReportException(this, e); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        // properties : Element

        // property EntryLength (I, required)
        /// <summary>
        /// The number of bytes in stream.
        /// </summary>
        public int? EntryLength { get { return GetNum(StringTable.Get(1512997131)); } set { SetNum(StringTable.Get(1512997131), value); } }

        // property EntryFilter (array of N, optional)
        /// <summary>
        /// The names of filters that are applied to the byte data of this stream.
        /// </summary>
        public ns35::IList<string> EntryFilter { get { if (mEntryFilter == null) mEntryFilter = GetAtomicArrayElement<string>(StringTable.Get(1513010856), true, AtomicTypes.Names); return mEntryFilter; } set { mEntryFilter = SetAtomicArrayElement<string>(StringTable.Get(1513010856), AtomicTypes.Names, mEntryFilter, value); } }

        // property EntryDecodeParms (array of parameters, optional)
        /// <summary>
        /// The parameters of the filters that are applied to the byte data of this stream.
        /// </summary>
        public ns0::ArrayElement<ns0::ParameterElement> EntryDecodeParms { get { if (mEntryDecodeParms == null) mEntryDecodeParms = GetArrayElement<ns0::ParameterElement>(StringTable.Get(1513018863), false, true, true, CreateDecodeParameters); return mEntryDecodeParms; } set { mEntryDecodeParms = SetArrayElement<ns0::ParameterElement>(StringTable.Get(1513018863), false, true, true, CreateDecodeParameters, value); } }

        // property EntryF (file specification, optional)
        /// <summary>
        /// The file specification of the stream data.
        /// </summary>
        public FileSpecificationElement EntryF { get { if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(StringTable.Get(1512980394), false, ns0::ElementFactories.FileSpecificationFactory); return mEntryF; } set { mEntryF = SetElement<FileSpecificationElement>(StringTable.Get(1512980394), false, ns0::ElementFactories.FileSpecificationFactory, value); } }

        // property EntryFFilter (array of N, optional)
        /// <summary>
        /// The names of filters that are applied to the file data of this stream.
        /// </summary>
        public ns35::IList<string> EntryFFilter { get { if (mEntryFFilter == null) mEntryFFilter = GetAtomicArrayElement<string>(StringTable.Get(1513018877), true, AtomicTypes.Names); return mEntryFFilter; } set { mEntryFFilter = SetAtomicArrayElement<string>(StringTable.Get(1513018877), AtomicTypes.Names, mEntryFFilter, value); } }

        // property EntryFDecodeParms (array of parameters, optional)
        /// <summary>
        /// The parameters of the filters that are applied to the file data of this stream.
        /// </summary>
        public ns0::ArrayElement<ns0::ParameterElement> EntryFDecodeParms { get { if (mEntryFDecodeParms == null) mEntryFDecodeParms = GetArrayElement<ns0::ParameterElement>(StringTable.Get(1513018831), false, true, false, CreateFileDecodeParameters); return mEntryFDecodeParms; } set { mEntryFDecodeParms = SetArrayElement<ns0::ParameterElement>(StringTable.Get(1513018831), false, true, false, CreateFileDecodeParameters, value); } }

        // property EntryDL (I, optional)
        /// <summary>
        /// A non-negative integer representing the number of bytes in the decoded stream.
        /// May be used as a hint for memory allocation.
        /// </summary>
        public int? EntryDL { get { return GetNum(StringTable.Get(1513018834)); } set { SetNum(StringTable.Get(1513018834), value); } }

        // method CreateDecodeParameters
        private ns0::ParameterElement CreateDecodeParameters(ns4::Atom atom, ns2::IndirectObject host, object context)
        {
            // The parameters and filter arrays correspond by index: parameters i goes with filter
            // i.
            return CreateParameters(atom, host, context, EntryFilter);
        }

        // method CreateFileDecodeParameters
        private ns0::ParameterElement CreateFileDecodeParameters(ns4::Atom atom, ns2::IndirectObject host, object context)
        {
            return CreateParameters(atom, host, context, EntryFFilter);
        }

        // method CreateParameters
        private ns0::ParameterElement CreateParameters(ns4::Atom atom, ns2::IndirectObject host, object context, ns35::IList<string> filters)
        {
            // The atom is resolved only to test its type. The element wraps the original atom, so
            // an indirect reference stays a reference.
            ns4::Atom a = host.Resolve(atom);
            // An explicit null slot means a filter with no parameters and still gets an element,
            // so the array keeps its positions.
            if (a is ns4::NullAtom) return new ns0::ParameterElement(atom, host);
            if (!(a is ns4::DictAtom)) return null;
            // Context carries the element's index within the parameters array.
            int i0 = (int)context;
            int c = filters == null ? 0 : filters.Count;
            // More parameter slots than filters, for example index 2 with 2 filters, is reported
            // as 3 against 2 while validating, and yields null.
            if (i0 >= c) { if (ValidationContext != null) ValidationContext.ReportIncorrectNumberOfEntries(i0 + 1, c); return null; }
            string g = filters[i0];
            if (g == null) return null;
            if (g == StringTable.Get(1513018812)) return new ns0::CcittParametersElement(atom, host);
            if (g == StringTable.Get(1513018773)) return new ns0::LzwParametersElement(atom, host);
            if (g == StringTable.Get(1513018725)) return new ns0::DctParametersElement(atom, host);
            if (g == StringTable.Get(1513018693)) return new ns0::FlateParametersElement(atom, host);
            if (g == StringTable.Get(1513018667)) return new ns0::Jbig2ParametersElement(atom, host);
            if (g == StringTable.Get(1513018627)) return new ns0::CryptParametersElement(atom, host);
            // These four filters share the generic parameter type. Any other name, including a
            // valid one not listed above, yields null.
            if (g == StringTable.Get(1513018795) || g == StringTable.Get(1513018741) ||
                g == StringTable.Get(1513018753) || g == StringTable.Get(1513018681)) return new ns0::ParameterElement(atom, host);
            return null;
        }

        // method ClearCache (Element)
        /// <summary>
        /// Clear any cached elements.
        /// </summary>
        public override void ClearCache()
        {
            // All five cached children are dropped so that the next read rebuilds them from the
            // dictionary, including the parameter elements that depend on the filter lists.
            base.ClearCache();
            mEntryFilter = null;
            mEntryDecodeParms = null;
            mEntryF = null;
            mEntryFFilter = null;
            mEntryFDecodeParms = null;
        }
    }
    #endregion
}
