/*
 * Wraps a structure attribute dictionary and exposes its entries as typed properties that read and
 * write through the base helpers GetName, GetString, GetBool, GetNum and the atomic-array
 * accessors. GetRequiredEntries and GetEntryVersion extend the base answers. GetEntryVersion asks
 * the base first, so entries the base already knows keep its version. Validate goes through the
 * entries in a fixed order and opens each one with validation.Start before reading it. It checks
 * name-valued entries against fixed sets of allowed names and clears ValidationContext when it
 * ends. The Headers array is cached in mEntryHeaders, which ClearCache drops.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class StandardStructureAttributesElement:    // 14.32.4
        AttributesElement
    {
        public StandardStructureAttributesElement()
            : base()
        {
        }

        /// <summary>
        /// Wraps an existing atom read from host; if Assign returns false this becomes an
        /// ArgumentException, so this constructor never hands back an unassigned element.
        /// </summary>
        public StandardStructureAttributesElement(
            Atoms.Atom atom,
            Objects.IndirectObject host)
            : this()
        {
            if (!Assign(atom: atom, host: host))
                throw new ArgumentException("Bad assign");
        }

        /// <summary>
        /// Same as above but for a whole indirect object; a failed Assign throws rather than
        /// leaving the element unassigned.
        /// </summary>
        public StandardStructureAttributesElement(
            Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj: obj))
                throw new ArgumentException("Bad assign");
        }

        /// <summary>
        /// Builds a new dictionary in the host of relation, so relation must not be null.
        /// CreationOptions.Default leaves Indirect unchanged; only Indirect and Direct override it.
        /// </summary>
        public StandardStructureAttributesElement(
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

        public override object Clone()
        {
            return Element.Clone<StandardStructureAttributesElement>(this, Indirect);
        }

        /// <summary>
        /// Appends O to whatever the base already put in entries, so callers get the union of both
        /// lists rather than a replacement.
        /// </summary>
        internal override void GetRequiredEntries(
            List<string> entries)
        {
            base.GetRequiredEntries(entries);

            entries.AddRange(new string[]
            {
                "O",
            });
        }

        /// <summary>
        /// A base answer other than None is returned at once, so only entries the base does not
        /// know reach the switch; any name not listed here yields None.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var baseVersion = base.GetEntryVersion(entry);
            if (baseVersion != PDFVersion.None)
                return baseVersion;

            switch (entry)
            {
                case "O":           // 14.3.2 required
                    return PDFVersion.PDF10;
                case "ListNumbering":   // 14.8.5.3.6
                    return PDFVersion.PDF10;
                case "ContinuedList":   // 14.8.5.3.6
                    return PDFVersion.PDF20;
                case "ContinuedFrom":   // 14.8.5.3.6
                    return PDFVersion.PDF20;
                case "Role":            // n/a 14.3.2
                    return PDFVersion.PDF10;
                case "checked":         // n/a 14.8.5.3.7
                    // The lower-case checked gets two flags joined with bitwise OR, PDF10 and
                    // PDF20Deprecated, while the capitalised Checked below is PDF20 only.
                    return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                case "Checked":         // n/a 14.8.5.3.7
                    return PDFVersion.PDF20;
                case "Desc":            // 14.9.3
                    return PDFVersion.PDF10;
                case "RowSpan":         // 14.8.5.4.3
                    return PDFVersion.PDF10;
                case "ColSpan":         // 14.8.5.4.4
                    return PDFVersion.PDF10;
                case "Headers":         // 14.8.5.4.4
                    return PDFVersion.PDF15; 
                case "Scope":           // 14.8.5.4.5
                    return PDFVersion.PDF15;
                case "Summary":         // 14.9.4
                    return PDFVersion.PDF17;
                case "V2Short":         // 14.9.5
                    return PDFVersion.PDF20;
            }

            return PDFVersion.None;
        }

        /// <summary>
        /// If Start for this element returns false the method returns at once, but the finally
        /// block still runs. Finish is therefore called and ValidationContext cleared on every
        /// path. An exception from any getter is passed to ReportException instead of escaping, and
        /// it ends the remaining checks.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(element: this))
                    return;

                base.Validate(validation);

                // Set only after base.Validate returns and held until the finally block clears it;
                // mEntryHeaders borrows it below.
                ValidationContext = validation;

                validation.Start("O");
                // A missing O is reported here; the switch below accepts null so the same absence
                // is not reported a second time as an incorrect value.
                if (EntryO == null)
                    validation.ReportMissingRequiredEntry();
                switch (EntryO)
                {
                    case "Layout":
                    case "List":
                    case "PrintField":
                    case "Table":
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(EntryO);
                        break;
                }

                validation.Start("ListNumbering");
                // ListNumbering is optional, so null passes; any name outside the nine listed, for
                // example "Bullet", is reported with its text.
                switch (EntryListNumbering)
                {
                    case "None":
                    case "Disc":
                    case "Circle":
                    case "Square":
                    case "Decimal":
                    case "UpperRoman":
                    case "LowerRoman":
                    case "UpperAlpha":
                    case "LowerAlpha":
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(EntryListNumbering);
                        break;
                }

                // ContinuedList, ContinuedFrom, Desc, RowSpan, ColSpan, Summary and V2Short are
                // only read in this method, so the only fault they can raise here is an exception
                // from the getter, which the catch block reports.
                validation.Start("ContinuedList");
                var entryContinuedList = EntryContinuedList;

                validation.Start("ContinuedFrom");
                var entryContinuedFrom = EntryContinuedFrom;

                // Role accepts only rb, cb, pb and tv, matched case-sensitively by the switch.
                validation.Start("Role");
                switch (EntryRole)
                {
                    case "rb":
                    case "cb":
                    case "pb":
                    case "tv":
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(EntryRole);
                        break;
                }

                // The lower-case checked and the capitalised Checked are separate dictionary keys;
                // both are tested against the same off, on and neutral set.
                validation.Start("checked");
                switch (Entry_checked)
                {
                    case "off":
                    case "on":
                    case "neutral":
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(Entry_checked);
                        break;
                }

                validation.Start("Checked");
                switch (EntryChecked)
                {
                    case "off":
                    case "on":
                    case "neutral":
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(EntryChecked);
                        break;
                }

                validation.Start("Desc");
                var entryDesc = EntryDesc;

                validation.Start("RowSpan");
                var entryRowSpan = EntryRowSpan;

                validation.Start("ColSpan");
                var entryColSpan = EntryColSpan;

                validation.Start("Headers");
                // Reading EntryHeaders fills mEntryHeaders on first use, so when headers is not
                // null mEntryHeaders is that same object and can take the context.
                var headers = EntryHeaders;
                if (headers != null)
                {
                    var length = headers.Count;
                    try
                    {
                        // The array element holds this element's context only for the loop and
                        // loses it in finally, even if reading an item throws.
                        mEntryHeaders.ValidationContext = ValidationContext;
                        for (var i = 0; i < length; ++i)
                        {
                            var header = headers[i];
                        }
                    }
                    finally
                    {
                        mEntryHeaders.ValidationContext = null;
                    }
                }

                validation.Start("Scope");
                // Scope allows Row, Column or Both; null passes because the entry is optional.
                switch (EntryScope)
                {
                    case "Row":
                    case "Column":
                    case "Both":
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(EntryScope);
                        break;
                }

                validation.Start("Summary");
                var entrySummary = EntrySummary;

                validation.Start("V2Short");
                var entryShort = EntryShort;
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
        /// Cache for the Headers array: null until EntryHeaders is first read, and reset by
        /// ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(
            System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryHeaders;

        /// <summary>
        /// Stored as a name through GetName and SetName; Validate treats null as an absent entry.
        /// </summary>
        public string EntryListNumbering             // n/a
        {
            get
            { return GetName("ListNumbering"); }
            set
            { SetName("ListNumbering", value); }
        }

        /// <summary>
        /// Typed bool?, so callers must handle null as well as true and false.
        /// </summary>
        public bool? EntryContinuedList               // n/a
        {
            get
            { return GetBool("ContinuedList"); }
            set
            { SetBool("ContinuedList", value); }
        }

        public string EntryContinuedFrom             // n/a
        {
            get
            { return GetString("ContinuedFrom"); }
            set
            { SetString("ContinuedFrom", value); }
        }

        public string EntryRole                      // n/a
        {
            get
            { return GetName("Role"); }
            set
            { SetName("Role", value); }
        }

        public string Entry_checked                    // n/a
        {
            get
            { return GetName("checked"); }
            set
            { SetName("checked", value); }
        }

        public string EntryChecked                   // n/a
        {
            get
            { return GetName("Checked"); }
            set
            { SetName("Checked", value); }
        }

        public string EntryDesc                      // n/a
        {
            get
            { return GetString("Desc"); }
            set
            { SetString("Desc", value); }
        }

        /// <summary>
        /// RowSpan and ColSpan come back as int?; Validate reads them but does not check their
        /// range.
        /// </summary>
        public int? EntryRowSpan                     // n/a
        {
            get
            { return GetNum("RowSpan"); }
            set
            { SetNum("RowSpan", value); }
        }

        public int? EntryColSpan                     // n/a
        {
            get
            { return GetNum("ColSpan"); }
            set
            { SetNum("ColSpan", value); }
        }

        /// <summary>
        /// The first get asks GetAtomicArrayElement for Headers as strings and caches the result in
        /// mEntryHeaders; later gets reuse it until ClearCache runs.
        /// </summary>
        public IList<string> EntryHeaders
        {
            get
            {
                if (mEntryHeaders == null)
                    mEntryHeaders = GetAtomicArrayElement<string>(
                        "Headers",
                        false,
                        AtomicTypes.Strings);
                return mEntryHeaders;
            }
            set
            {
                // The old cache is passed to SetAtomicArrayElement and its return value replaces
                // the cache, so the field follows the stored array.
                mEntryHeaders = SetAtomicArrayElement<string>(
                    "Headers",
                    AtomicTypes.Strings,
                    mEntryHeaders,
                    value);
            }
        }

        public string EntryScope                     // n/a
        {
            get
            { return GetName("Scope"); }
            set
            { SetName("Scope", value); }
        }

        public string EntrySummary                   // n/a
        {
            get
            { return GetString("Summary"); }
            set
            { SetString("Summary", value); }
        }

        /// <summary>
        /// Named EntryShort but bound to the V2Short key, which GetEntryVersion maps to PDF20.
        /// </summary>
        public string EntryShort                     // n/a
        {
            get
            { return GetString("V2Short"); }
            set
            { SetString("V2Short", value); }
        }

        /// <summary>
        /// The base clears first, then mEntryHeaders is dropped so the next EntryHeaders read
        /// rebuilds it from the current dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryHeaders = null;
        }
    }
}
