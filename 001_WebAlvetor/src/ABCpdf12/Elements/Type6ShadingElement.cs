/*
 * Wraps a PDF shading dictionary of type 6 that must live in a stream object, and gives typed read
 * and write access to its entries through string keys. The constructors either bind to an existing
 * atom or object, throwing when it is not a stream, or build a new stream in the soup of a related
 * element's host. The two array entries are wrapped on first use and kept in protected fields,
 * which the setters replace and ClearCache drops. GetEntryVersion and Validate both ask the base
 * class and the stream part first, then handle this type's own entries.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class Type6ShadingElement : ShadingElement
    {
        // public

        public Type6ShadingElement() : base() { Indirect = true; }
        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom. The override below does that for
        /// any atom that is not a stream object.
        /// </summary>
        public Type6ShadingElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }
        public Type6ShadingElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Indirect is already true from the parameterless constructor, so Default keeps the
        /// element indirect and only Direct changes it. The new stream is created in the soup of
        /// relation's host.
        /// </summary>
        public Type6ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// The bool returned by Assign is dropped here, because a freshly built StreamObject passes
        /// the stream test in the override below.
        /// </summary>
        protected override void Create(IndirectObject host) { Assign(new StreamObject(host.Soup)); }

        /// <summary>
        /// The stream test runs only if the base accepted the atom, and either failure makes the
        /// constructors throw.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
            => base.Assign(atom, host) && (Object is StreamObject);
        public override object Clone() { return Element.Clone<Type6ShadingElement>(this, Indirect); }

        /// <summary>
        /// Five keys are added to the base list. The function-array key is not among them, which
        /// matches Validate: it never reports that key as missing.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
            { base.GetRequiredEntries(entries); entries.AddRange(new string[] { am.bkj(1513009554), am.bkj(1513016957), am.bkj(1512974987), am.bkj(1513008691), am.bkj(1513016901) }); }
        /// <summary>
        /// Lookup order is the base class, then the stream part, then this type's own table, and
        /// the first result that is not None wins. A key that none of them knows returns None.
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
        /// Exceptions are passed to ReportException instead of escaping. The finally block clears
        /// ValidationContext and calls Finish, including after the early return when Start refuses
        /// this element.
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
                // A missing stream is reported before any entry key is started, so the report is
                // tied to the element itself.
                if (se == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1513009554));
                {
                    int? tmp = EntryShadingType;
                    if (!tmp.HasValue)
                        validation.ReportMissingRequiredEntry();
                    if (tmp.HasValue)
                    {
                        // For example, a stored value of 7 is reported as incorrect with the text
                        // "7". A missing value is handled only by the missing-entry branch above.
                        if (tmp.GetValueOrDefault() != 6)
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
                        // mEntryDecode is not null here because the EntryDecode getter filled it.
                        // Each item is read while the wrapper holds the validation context, and
                        // the finally block removes the context even if a read throws; no range or
                        // length is checked.
                        int cnt = tmp.Count; try { mEntryDecode.ValidationContext = ValidationContext; for (int i = 0; i < cnt; ++i) { double val = tmp[i]; } } finally { mEntryDecode.ValidationContext = null; }
                    }
                }
                validation.Start(am.bkj(1513017025));
                {
                    // The function array is optional, so null passes without a report. Each
                    // non-null item is validated recursively against the same Validation.
                    ArrayElement<FunctionElement> tmp = EntryFunction;
                    if (tmp != null)
                    {
                        int cnt = tmp.Count; try { mEntryFunction.ValidationContext = ValidationContext; for (int i = 0; i < cnt; ++i) { FunctionElement val = tmp[i]; if (val != null) { val.Validate(validation); } } } finally { mEntryFunction.ValidationContext = null; }
                    }
                }
                validation.Start(am.bkj(1513016901));
                {
                    int? tmp = EntryBitsPerFlag;
                    if (!tmp.HasValue)
                        validation.ReportMissingRequiredEntry();
                    // Comparisons on a null int? are false, so a missing flag is reported only
                    // once, as missing. Allowed values are 2, 4 and 8.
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
            // The wrapper is built on first access and reused until the setter replaces it or
            // ClearCache drops it. It can still be null, which Validate reports as a missing
            // entry.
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
        /// Dropping the cached wrappers makes the next getter call rebuild them from the current
        /// entries.
        /// </summary>
        public override void ClearCache() { base.ClearCache(); mEntryDecode = null; mEntryFunction = null; }
    }
}
