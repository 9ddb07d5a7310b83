/*
 * Wraps a PDF shading dictionary of type 7 that must be held in a stream object, with typed
 * accessors that read and write its entries by string key. Construction either adopts an existing
 * atom or indirect object, throwing if it is not a stream, or creates a new stream in the soup of
 * the related element's host. The decode and function arrays are wrapped lazily into protected
 * fields; their setters overwrite those fields and ClearCache resets them. Version lookup and
 * validation consult the base class and the stream part before this type's own entries.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class Type7ShadingElement : ShadingElement
    {
        // public

        public Type7ShadingElement() : base() { Indirect = true; }
        /// <summary>
        /// Assign returns false for any atom that is not a stream object, and this constructor
        /// turns that into an ArgumentException.
        /// </summary>
        public Type7ShadingElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }
        public Type7ShadingElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// The parameterless constructor already set Indirect to true. Default leaves it that way,
        /// and only Direct makes the element direct.
        /// </summary>
        public Type7ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assign's result is ignored, since a new StreamObject satisfies the stream test in the
        /// override below.
        /// </summary>
        protected override void Create(IndirectObject host) { Assign(new StreamObject(host.Soup)); }

        public override bool Assign(Atom atom, IndirectObject host)
            => base.Assign(atom, host) && (Object is StreamObject);
        public override object Clone() { return Element.Clone<Type7ShadingElement>(this, Indirect); }

        /// <summary>
        /// The base list gains five keys. The function-array key is left out, and Validate likewise
        /// does not require it.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
            { base.GetRequiredEntries(entries); entries.AddRange(new string[] { am.bkj(1513009554), am.bkj(1513016957), am.bkj(1512974987), am.bkj(1513008691), am.bkj(1513016901) }); }
        /// <summary>
        /// The result comes from the base class if that is not None, otherwise from the stream
        /// part, otherwise from the table below. An unknown key ends as None.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None)
                return result;
            StreamElement se = StreamElement;
            if (se != null)
            {
                result = se.GetEntryVersion(entry);
                if (result != PDFVersion.None)
                    return result;
            }
            if (entry == am.bkj(1513009554)) { result = PDFVersion.PDF10; }
            else if (entry == am.bkj(1513016957)) { result = PDFVersion.PDF10; }
            else if (entry == am.bkj(1512974987)) { result = PDFVersion.PDF10; }
            else if (entry == am.bkj(1513008691)) { result = PDFVersion.PDF10; }
            else if (entry == am.bkj(1513017025)) { result = PDFVersion.PDF10; }
            else if (entry == am.bkj(1513016901)) { result = PDFVersion.PDF10; }
            return result;
        }

        /// <summary>
        /// Early return, normal completion and caught exceptions all pass through the finally
        /// block, which resets ValidationContext and calls Finish.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                StreamElement se = StreamElement;
                if (se != null)
                    se.Validate(validation);
                // With no stream part, the missing entry is reported against the element before
                // any key is started.
                if (se == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1513009554));
                {
                    int? tmp = EntryShadingType;
                    if (!tmp.HasValue)
                        validation.ReportMissingRequiredEntry();
                    if (tmp.HasValue)
                    {
                        // Any stored value other than 7 is reported, for example 6 is reported
                        // with the text "6".
                        if (tmp.GetValueOrDefault() != 7)
                            validation.ReportIncorrectEntryValue(tmp?.ToString());
                    }
                }
                validation.Start(am.bkj(1513016957));
                if (!EntryBitsPerCoordinate.HasValue)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1512974987));
                if (!EntryBitsPerComponent.HasValue)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1513008691));
                {
                    IList<double> tmp = EntryDecode;
                    if (tmp == null)
                        validation.ReportMissingRequiredEntry();
                    if (tmp != null)
                    {
                        // This relies on the EntryDecode getter having filled mEntryDecode. Items
                        // are read with the wrapper's context set, and the context is cleared in
                        // finally even if a read throws; values are not range-checked.
                        int cnt = tmp.Count; try { mEntryDecode.ValidationContext = ValidationContext; for (int i = 0; i < cnt; ++i) { double val = tmp[i]; } } finally { mEntryDecode.ValidationContext = null; }
                    }
                }
                validation.Start(am.bkj(1513017025));
                {
                    ArrayElement<FunctionElement> tmp = EntryFunction;
                    if (tmp != null)
                    {
                        // A null function array is accepted. Every non-null function inside it is
                        // validated recursively.
                        int cnt = tmp.Count; try { mEntryFunction.ValidationContext = ValidationContext; for (int i = 0; i < cnt; ++i) { FunctionElement val = tmp[i]; if (val != null) { val.Validate(validation); } } } finally { mEntryFunction.ValidationContext = null; }
                    }
                }
                validation.Start(am.bkj(1513016901));
                {
                    int? tmp = EntryBitsPerFlag;
                    if (!tmp.HasValue)
                        validation.ReportMissingRequiredEntry();
                    // A null value fails both range tests, so it is reported only as missing.
                    // Valid values are 2, 4 and 8.
                    if (tmp < 2)
                        validation.ReportIncorrectEntryValue(tmp.ToString());
                    if (tmp > 2 && tmp != 4 && tmp != 8)
                        validation.ReportIncorrectEntryValue(tmp.ToString());
                }
            }
            catch (System.Exception x) { validation.ReportException(this, x); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        public StreamElement StreamElement => GetStreamElement();
        public int? EntryBitsPerCoordinate
        {
            get { return GetNum(am.bkj(1513016957)); }
            set { SetNum(am.bkj(1513016957), value); }
        }
        public int? EntryBitsPerComponent
        {
            get { return GetNum(am.bkj(1512974987)); }
            set { SetNum(am.bkj(1512974987), value); }
        }
        public IList<double> EntryDecode
        {
            // Created once and cached. A null result means the entry is absent, and Validate
            // reports it as missing.
            get { if (mEntryDecode == null) { mEntryDecode = GetAtomicArrayElement<double>(am.bkj(1513008691), false, AtomicTypes.Numbers); } return mEntryDecode; }
            set { mEntryDecode = SetAtomicArrayElement<double>(am.bkj(1513008691), AtomicTypes.Numbers, mEntryDecode, value); }
        }
        public ArrayElement<FunctionElement> EntryFunction
        {
            get { if (mEntryFunction == null) mEntryFunction = GetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory); return mEntryFunction; }
            set { mEntryFunction = SetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value); }
        }
        public int? EntryBitsPerFlag
        {
            get { return GetNum(am.bkj(1513016901)); }
            set { SetNum(am.bkj(1513016901), value); }
        }

        // protected

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDecode;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FunctionElement> mEntryFunction;

        /// <summary>
        /// Resets both cached wrappers so that later reads rebuild them from the stored entries.
        /// </summary>
        public override void ClearCache() { base.ClearCache(); mEntryDecode = null; mEntryFunction = null; }
    }
}
