/*
 * Presents one PDF attributes dictionary as typed, nullable properties, each of which reads or
 * writes a single dictionary key through the Element base helpers. Each constructor either binds
 * the element to an existing atom or object, or creates a new one for a related element's host.
 * GetRequiredEntries and GetEntryVersion add this class's keys on top of what the base class
 * reports. Validate walks every key in turn, reporting missing or disallowed values to the
 * Validation object. The only cached state is the wrapper for the Headers array, which lives in
 * mEntryHeaders until ClearCache drops it.
 */
using ns2 = WebAlvetor.ABCpdf11.Objects;
using ns4 = WebAlvetor.ABCpdf11.Atoms;
using ns5 = System;
using ns35 = System.Collections.Generic;
using ns58 = System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    #region StandardStructureAttributesElement

    /// <summary>
    /// The string-valued properties below return null when their key is absent, and the numeric and
    /// boolean properties return an empty nullable. Setters write through the same key.
    /// </summary>
    public class StandardStructureAttributesElement : AttributesElement
    {
        // field holder(s)

        // field mEntryHeaders
        [ns58::DebuggerBrowsable(ns58::DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryHeaders;

        // constructor(s)

        public StandardStructureAttributesElement() : base()
        {
        }

        public StandardStructureAttributesElement(ns4::Atom atom, ns2::IndirectObject host) : this()
        {
            // Assign returns false when the atom cannot back this element. Failing fast here means
            // a half-bound element is never handed to the caller.
            if (!Assign(atom, host)) throw new ns5::ArgumentException(StringTable.Get(1512992882));
        }

        public StandardStructureAttributesElement(ns2::IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ns5::ArgumentException(StringTable.Get(1512992830));
        }

        public StandardStructureAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // When options is neither Indirect nor Direct, Indirect keeps whatever the base
            // constructor set. The new element is created in relation.Host, so a null relation
            // fails before anything is created.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        // method(s) : Element

        public override object Clone()
        {
            // Passing Indirect along lets the copy keep the same direct or indirect form as the
            // original.
            return Clone<StandardStructureAttributesElement>(this, Indirect);
        }

        // method GetRequiredEntries (Element)
        internal override void GetRequiredEntries(ns35::List<string> entries)
        {
            // The base class's required keys come first. This class then adds one key, the same
            // one that Validate reports as missing when its value is null.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { StringTable.Get(1512994265) });
        }

        // method GetEntryVersion (virtual Element)
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version that the base class knows for the key wins. If the key is not one of the
            // keys listed below either, the method returns default(PDFVersion).
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != default(PDFVersion)) return v;
            // PDFVersion values are combined as flags. For example, the key used by Entry_checked
            // yields PDF10 | PDF20Deprecated, while the key used by EntryChecked yields plain
            // PDF20, even though both keys accept the same three values in Validate.
            if (entry == StringTable.Get(1512994265) || entry == StringTable.Get(1513019236)) v = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1513019208) || entry == StringTable.Get(1513019228)) v = PDFVersion.PDF20;
            else if (entry == StringTable.Get(1513019168) || entry == StringTable.Get(1512991788) || entry == StringTable.Get(1513019157) || entry == StringTable.Get(1513019163)) v = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1513019199)) v = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            else if (entry == StringTable.Get(1513019145) || entry == StringTable.Get(1513018591)) v = PDFVersion.PDF20;
            else if (entry == StringTable.Get(1513018599) || entry == StringTable.Get(1513018563)) v = PDFVersion.PDF15;
            else if (entry == StringTable.Get(1513018609)) v = PDFVersion.PDF17;
            return v;
        }

        // method Validate (Element)
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start refuses this element, the return still passes through the finally
                // block, so Finish is called and ValidationContext is reset for every call.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after base.Validate so that array wrappers such as mEntryHeaders can report
                // through the same Validation while this element's keys are checked.
                ValidationContext = validation;
                string s;
                // N
                validation.Start(StringTable.Get(1512994265));
                s = EntryO;
                // A null value only counts as a missing required entry. The value check on the
                // next line skips null, so one problem is never reported twice.
                if (s == null) validation.ReportMissingRequiredEntry();
                if (s != StringTable.Get(1512994257) && s != StringTable.Get(1512979980) && s != StringTable.Get(1512994210) && s != StringTable.Get(1512994227) && s != null) validation.ReportIncorrectEntryValue(s);
                // N
                validation.Start(StringTable.Get(1513019236));
                s = EntryListNumbering;
                // Nine values are allowed here. A missing key (null) passes, because this entry is
                // optional.
                if (s != StringTable.Get(1512991603) && s != StringTable.Get(1513018539) &&
                    s != StringTable.Get(1512992551) && s != StringTable.Get(1513009366) &&
                    s != StringTable.Get(1513018544) && s != StringTable.Get(1513018497) &&
                    s != StringTable.Get(1513018518) && s != StringTable.Get(1513018471) &&
                    s != StringTable.Get(1513018534) && s != null) validation.ReportIncorrectEntryValue(s);
                // B
                validation.Start(StringTable.Get(1513019208));
                // The value is fetched and then discarded. No allowed-value check is applied to
                // this entry here.
                _ = EntryContinuedList;
                // S
                validation.Start(StringTable.Get(1513019228));
                _ = EntryContinuedFrom;
                // N
                validation.Start(StringTable.Get(1513019168));
                s = EntryRole;
                if (s != StringTable.Get(1513018484) && s != StringTable.Get(1513018445) && s != StringTable.Get(1513018458) && s != StringTable.Get(1513018451) && s != null) validation.ReportIncorrectEntryValue(s);
                // N
                validation.Start(StringTable.Get(1513019199));
                s = Entry_checked;
                if (s != StringTable.Get(1513018408) && s != StringTable.Get(1513018401) && s != StringTable.Get(1513018431) && s != null) validation.ReportIncorrectEntryValue(s);
                // N
                validation.Start(StringTable.Get(1513019145));
                // Same three allowed values as Entry_checked above, but checked under a different
                // key.
                s = EntryChecked;
                if (s != StringTable.Get(1513018408) && s != StringTable.Get(1513018401) && s != StringTable.Get(1513018431) && s != null) validation.ReportIncorrectEntryValue(s);
                // S
                validation.Start(StringTable.Get(1512991788));
                _ = EntryDesc;
                // I
                validation.Start(StringTable.Get(1513019157));
                // Read without any range check, so zero or negative spans are not reported here.
                _ = EntryRowSpan;
                // I
                validation.Start(StringTable.Get(1513019163));
                _ = EntryColSpan;
                // array of S
                validation.Start(StringTable.Get(1513018599));
                // The EntryHeaders getter stores its wrapper in mEntryHeaders and returns that
                // same object. A non-null result therefore means mEntryHeaders is set when it is
                // used inside the block.
                ns35::IList<string> EntryHeaders0 = EntryHeaders;
                if (EntryHeaders0 != null)
                {
                    int e0 = EntryHeaders0.Count;
                    try
                    {
                        // The context is attached only for the duration of the loop and is cleared
                        // in finally, even if reading an item throws.
                        mEntryHeaders.ValidationContext = ValidationContext;
                        for (int i0 = 0; i0 < e0; i0++)
                        {
                            string a0 = EntryHeaders0[i0];
                        }
                    }
                    finally { mEntryHeaders.ValidationContext = null; }
                }
                // N
                validation.Start(StringTable.Get(1513018563));
                s = EntryScope;
                if (s != StringTable.Get(1513018377) && s != StringTable.Get(1513018375) && s != StringTable.Get(1513018384) && s != null) validation.ReportIncorrectEntryValue(s);
                // S
                validation.Start(StringTable.Get(1513018609));
                _ = EntrySummary;
                // S
                validation.Start(StringTable.Get(1513018591));
                _ = EntryShort;
            }
            catch (ns5::Exception e) { validation.ReportException(this, e); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        // properties : Element

        // property EntryListNumbering (N, optional)
        public string EntryListNumbering { get { return GetName(StringTable.Get(1513019236)); } set { SetName(StringTable.Get(1513019236), value); } }
        // property EntryContinuedList (B, optional)
        public bool? EntryContinuedList { get { return GetBool(StringTable.Get(1513019208)); } set { SetBool(StringTable.Get(1513019208), value); } }
        // property EntryContinuedFrom (S, optional)
        public string EntryContinuedFrom { get { return GetString(StringTable.Get(1513019228)); } set { SetString(StringTable.Get(1513019228), value); } }
        // property EntryRole (N, optional)
        public string EntryRole { get { return GetName(StringTable.Get(1513019168)); } set { SetName(StringTable.Get(1513019168), value); } }
        // property Entry_checked (N, optional)
        public string Entry_checked { get { return GetName(StringTable.Get(1513019199)); } set { SetName(StringTable.Get(1513019199), value); } }
        // property EntryChecked (N, optional)
        public string EntryChecked { get { return GetName(StringTable.Get(1513019145)); } set { SetName(StringTable.Get(1513019145), value); } }
        // property EntryDesc (S, optional)
        public string EntryDesc { get { return GetString(StringTable.Get(1512991788)); } set { SetString(StringTable.Get(1512991788), value); } }
        // property EntryRowSpan (I, optional)
        public int? EntryRowSpan { get { return GetNum(StringTable.Get(1513019157)); } set { SetNum(StringTable.Get(1513019157), value); } }
        // property EntryColSpan (I, optional)
        public int? EntryColSpan { get { return GetNum(StringTable.Get(1513019163)); } set { SetNum(StringTable.Get(1513019163), value); } }
        // property EntryHeaders (array of S, optional)
        public ns35::IList<string> EntryHeaders { get { if (mEntryHeaders == null) mEntryHeaders = GetAtomicArrayElement<string>(StringTable.Get(1513018599), false, AtomicTypes.Strings); return mEntryHeaders; } set { mEntryHeaders = SetAtomicArrayElement<string>(StringTable.Get(1513018599), AtomicTypes.Strings, mEntryHeaders, value); } }
        // property EntryScope (N, optional)
        public string EntryScope { get { return GetName(StringTable.Get(1513018563)); } set { SetName(StringTable.Get(1513018563), value); } }
        // property EntrySummary (S, optional)
        public string EntrySummary { get { return GetString(StringTable.Get(1513018609)); } set { SetString(StringTable.Get(1513018609), value); } }
        // property EntryShort (S, optional)
        public string EntryShort { get { return GetString(StringTable.Get(1513018591)); } set { SetString(StringTable.Get(1513018591), value); } }

        // method ClearCache (Element)
        /// <summary>
        /// Clear any cached elements.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached wrapper makes the next EntryHeaders get build a fresh one from
            // the dictionary.
            mEntryHeaders = null;
        }
    }
    #endregion
}
