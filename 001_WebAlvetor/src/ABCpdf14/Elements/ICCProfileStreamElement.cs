/*
 * Represents an ICC profile as a stream object. It carries an integer component count, an optional
 * alternate color space, a numeric range array, and a stream-valued entry that must be indirect.
 * Construction always ends in a stream: Create makes a new StreamObject, and Assign rejects any
 * non-stream object. GetEntryVersion and Validate consult the stream's own dictionary before this
 * element's entries. The alternate space and range are cached and cleared together by ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// ICC profile stream.
    /// </summary>
    public partial class ICCProfileStreamElement : Element
    {
        /// <summary>
        /// Cache for EntryAlternate. It stays null while the entry is absent, so lookups are
        /// repeated until a value is found.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected ColorSpaceElement mEntryAlternate;
        /// <summary>
        /// Cache for EntryRange. Validate also borrows it to set a ValidationContext while the
        /// numbers are read.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryRange;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public ICCProfileStreamElement() { Indirect = true; }
        /// <summary>
        /// Creates a new instance that will wrap the supplied nested Atom.
        /// </summary>
        /// <param name="atom">The Atom to wrap.</param>
        /// <param name="host">The host object.</param>
        public ICCProfileStreamElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Creates a new instance that will wrap the supplied IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to wrap.</param>
        public ICCProfileStreamElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Creates a new instance in a relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="options">Possible values: ABCpdf.CreationOptions.Default, CreationOptions.Direct, CreationOptions.Indirect.</param>
        public ICCProfileStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // The parameterless constructor already sets Indirect to true, so Default gives an
            // indirect stream and only Direct turns that off.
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

        protected override void Create(Objects.IndirectObject host)
        {
            // Always builds a fresh StreamObject in the host's soup and wraps it. A null host
            // throws at host.Soup, and the result of Assign is not checked here.
            Assign(new Objects.StreamObject(host.Soup));
        }

        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Succeeds only when the base assignment worked and the wrapped object is a
            // StreamObject. A plain dictionary returns false, so the wrapping constructors throw.
            return base.Assign(atom, host) && Object is Objects.StreamObject;
        }

        public override object Clone()
        {
            return Clone<ICCProfileStreamElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds the key read by EntryN to the keys collected by the base class.
            entries.AddRange(new string[] { am.bkj(1512993842) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version;
            version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            { var stream = StreamElement; if (stream != null) { version = stream.GetEntryVersion(entry); if (version != PDFVersion.None) return version; } }
            if (entry == am.bkj(1512993842)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512976488)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513007229)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512990833)) version = PDFVersion.PDF14;
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                var stream = StreamElement;
                // Exactly one of the next two lines acts: a present stream is validated, and an
                // absent one is reported as missing.
                if (stream != null) stream.Validate(validation);
                if (stream == null) validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1512993842));
                { var value = EntryN; if (value == null) validation.ReportMissingRequiredEntry(); }
                validation.Start(am.bkj(1512976488));
                { var e = EntryAlternate; if (e != null) e.Validate(validation); }
                validation.Start(am.bkj(1513007229));
                { var value = EntryRange; if (value != null) { int n = value.Count; try { mEntryRange.ValidationContext = ValidationContext; for (int i = 0; i < n; i++) { var x = value[i]; } } finally { mEntryRange.ValidationContext = null; } } }
                validation.Start(am.bkj(1512990833));
                { var e = EntryMetadata; if (e != null) { if (e.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); e.Validate(validation); } }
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
        /// '<see cref="StreamElement"/>'.
        /// </summary>
        public StreamElement StreamElement { get { return GetStreamElement(); } }
        /// <summary>
        /// N entry.
        /// </summary>
        public int? EntryN
        {
            get { return GetNum(am.bkj(1512993842)); }
            set { SetNum(am.bkj(1512993842), value); }
        }
        /// <summary>
        /// '<see cref="ColorSpaceElement"/>'.
        /// </summary>
        public ColorSpaceElement EntryAlternate
        {
            get
            {
                if (mEntryAlternate == null)
                {
                    mEntryAlternate = GetElement<ColorSpaceElement>(am.bkj(1512976488), false, ElementFactories.ColorSpaceFactory);
                }
                return mEntryAlternate;
            }
            set { mEntryAlternate = SetElement<ColorSpaceElement>(am.bkj(1512976488), false, ElementFactories.ColorSpaceFactory, value); }
        }
        /// <summary>
        /// Range entry.
        /// </summary>
        public IList<double> EntryRange
        {
            get
            {
                if (mEntryRange == null)
                {
                    // The getter returns null when there is no range array, and the lookup is then
                    // repeated on later reads.
                    mEntryRange = GetAtomicArrayElement<double>(am.bkj(1513007229), false, AtomicTypes.Numbers);
                }
                return mEntryRange;
            }
            // The current cache is passed into SetAtomicArrayElement, and its result becomes the
            // new cache.
            set { mEntryRange = SetAtomicArrayElement<double>(am.bkj(1513007229), AtomicTypes.Numbers, mEntryRange, value); }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryAlternate = null;
            // Both cached wrappers are dropped together, so neither can outlive a change to the
            // stream dictionary.
            mEntryRange = null;
        }
    }
}
