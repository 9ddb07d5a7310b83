/*
 * Wraps a dictionary with two name entries that each allow a small fixed set of values, a numeric
 * array expected to hold exactly two numbers, and a boolean flag. Constructors wrap an existing
 * dictionary or create one in a relation's host. Validate reports out-of-set names, a wrong array
 * length, and exceptions from reading values. Only the array is cached, and ClearCache discards
 * it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class IconFitElement : Element
    {
        /// <summary>
        /// Cache for EntryA. Validate also sets its ValidationContext while the two numbers are
        /// read.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public IconFitElement() { }
        /// <summary>
        /// Creates a new instance that will wrap the supplied nested Atom.
        /// </summary>
        /// <param name="atom">The Atom to wrap.</param>
        /// <param name="host">The host object.</param>
        public IconFitElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Creates a new instance that will wrap the supplied IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to wrap.</param>
        public IconFitElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Creates a new instance in a relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="options">Possible values: ABCpdf.CreationOptions.Default, CreationOptions.Direct, CreationOptions.Indirect.</param>
        public IconFitElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect unchanged from the parameterless constructor. Only the other
            // two options set it.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Rejects anything that is not a dictionary atom, so the wrapping constructors throw
            // for such input.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        public override object Clone()
        {
            return Clone<IconFitElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version;
            version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            // Three keys map to PDF10 and the FB key to PDF15. The base result takes precedence,
            // and an unrecognised key returns PDFVersion.None.
            if (entry == am.bkj(1513008706)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512987307)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513008731)) version = PDFVersion.PDF15;
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1513008706));
                { string value = EntrySW; if (value != am.bkj(1512987307) && value != am.bkj(1512982751) && value != am.bkj(1512988249) && value != am.bkj(1512993842) && value != null) validation.ReportIncorrectEntryValue(value); }
                validation.Start(am.bkj(1512988249));
                { string value = EntryS; if (value != am.bkj(1512987307) && value != am.bkj(1512964928) && value != null) validation.ReportIncorrectEntryValue(value); }
                validation.Start(am.bkj(1512987307));
                { var value = EntryA; if (value != null) { int n = value.Count; if (n != 2) validation.ReportIncorrectNumberOfEntries(2, n); try { mEntryA.ValidationContext = ValidationContext; for (int i = 0; i < n; i++) { var x = value[i]; } } finally { mEntryA.ValidationContext = null; } } }
                validation.Start(am.bkj(1513008731));
                { bool? value = EntryFB; }
            }
            catch (Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// SW entry.
        /// </summary>
        public string EntrySW
        {
            get { return GetName(am.bkj(1513008706)); }
            set { SetName(am.bkj(1513008706), value); }
        }
        /// <summary>
        /// S entry.
        /// </summary>
        public string EntryS
        {
            get { return GetName(am.bkj(1512988249)); }
            set { SetName(am.bkj(1512988249), value); }
        }
        /// <summary>
        /// A entry.
        /// </summary>
        public IList<double> EntryA
        {
            get
            {
                if (mEntryA == null)
                {
                    // A missing array is not cached, so each read looks it up again.
                    mEntryA = GetAtomicArrayElement<double>(am.bkj(1512987307), false, AtomicTypes.Numbers);
                }
                return mEntryA;
            }
            set { mEntryA = SetAtomicArrayElement<double>(am.bkj(1512987307), AtomicTypes.Numbers, mEntryA, value); }
        }
        /// <summary>
        /// FB entry.
        /// </summary>
        public bool? EntryFB
        {
            get { return GetBool(am.bkj(1513008731)); }
            set { SetBool(am.bkj(1513008731), value); }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Forces the next EntryA read to wrap the dictionary's current array instead of the
            // old one.
            mEntryA = null;
        }
    }
}
