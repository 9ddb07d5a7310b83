/*
 * Wraps a PDF dictionary that has a name-valued type entry and a required integer type number. It
 * is built and assigned the same way as the other dictionary elements: constructors wrap an
 * existing atom or object, or create one in a relation's host. Validate reports a wrong type name
 * and a missing type number but does not check the number's range.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class HalftoneElement : Element
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public HalftoneElement() { }
        /// <summary>
        /// Creates a new instance that will wrap the supplied nested Atom.
        /// </summary>
        /// <param name="atom">The Atom to wrap.</param>
        /// <param name="host">The host object.</param>
        public HalftoneElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Creates a new instance that will wrap the supplied IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to wrap.</param>
        public HalftoneElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Creates a new instance in a relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="options">Possible values: ABCpdf.CreationOptions.Default, CreationOptions.Direct, CreationOptions.Indirect.</param>
        public HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default keeps the Indirect value left by the parameterless constructor. Create then
            // makes the object in the relation's host, and a null relation throws there.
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
            // Only a dictionary atom is accepted. Any other atom makes Assign return false, and
            // the wrapping constructors then throw.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        public override object Clone()
        {
            return Clone<HalftoneElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds the key read by EntryHalftoneType to the keys collected by the base class.
            entries.AddRange(new string[] { am.bkj(1513009504) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version;
            version = base.GetEntryVersion(entry);
            // The base version takes precedence. Both keys defined here map to PDF10, and unknown
            // keys stay PDFVersion.None.
            if (version != PDFVersion.None) return version;
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513009504)) version = PDFVersion.PDF10;
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                { string value = EntryType; if (value != am.bkj(1513008755) && value != null) validation.ReportIncorrectEntryValue(value); }
                validation.Start(am.bkj(1513009504));
                { var value = EntryHalftoneType; if (value == null) validation.ReportMissingRequiredEntry(); }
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
        /// Type entry.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }
        /// <summary>
        /// HalftoneType entry.
        /// </summary>
        public int? EntryHalftoneType
        {
            get { return GetNum(am.bkj(1513009504)); }
            set { SetNum(am.bkj(1513009504), value); }
        }

        public override void ClearCache()
        {
            // This element has no cached fields of its own, so only the base caches are cleared.
            base.ClearCache();
        }
    }
}
