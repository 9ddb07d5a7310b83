/*
 * Base wrapper for a 3D measurement dictionary, covering the Type, Subtype and TRL entries shared
 * by its subclasses such as the linear measurement. It accepts only dictionary atoms and gives
 * PDF17Extension3 to its own entries when the inherited version lookup has no answer. Validate
 * checks Type and requires Subtype, and leaves the check of which Subtype value is allowed to
 * subclasses.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    public class D3DMeasurementElement : Element
    {
        public D3DMeasurementElement() : 
                base()
        {
        }

        public D3DMeasurementElement(Atom atom, IndirectObject host) : 
                this()
        {
            // Assign below returns false for anything but a DictAtom, so this constructor throws
            // for such atoms.
            if (!Assign(atom, host))
                throw new ArgumentException("Argument must be a fully resolved Atom and valid IndirectObject. Use SetHost to set a valid IndirectObject when necessary.");
        }

        public D3DMeasurementElement(IndirectObject obj) : 
                this()
        {
            if (!Assign(obj))
                throw new ArgumentException("Argument must be a valid IndirectObject.");
        }

        public D3DMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default)
                : this()
        {
            // With CreationOptions.Default neither branch runs, and Indirect keeps its initial
            // value.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first, and the type check is made on the Atom it stores.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        public override object Clone()
        {
            return Clone<D3DMeasurementElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            // Subclasses call this and then append their own names to the same list.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
				"Subtype"
			});
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A version the base already knows wins. Type, Subtype and TRL otherwise need the
            // 3D measurement extension level.
            if (version != PDFVersion.None)
                return version;
            switch (entry ?? "")
            {
                case "Type":
                case "Subtype":
                case "TRL":
                    version = PDFVersion.PDF17Extension3;
                    break;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string key1 = EntryType;
                // Type is optional, but a value other than Measure is reported.
                if ((!("Measure" == key1)) && (key1 != null))
                    validation.ReportIncorrectEntryValue(key1);
                validation.Start("Subtype");
                string key2 = EntrySubtype;
                // Any Subtype value passes here; only its absence is reported.
                if (key2 == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start("TRL");
                // TRL is read without checks, so only an exception from the read is reported,
                // through the catch.
                string key3 = EntryTRL;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every path, including the early return after Start, so Start and Finish
                // stay paired.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType
        {
            get
            {
                return GetName("Type");
            }

            set
            {
                SetName("Type", value);
            }
        }

        public string EntrySubtype
        {
            get
            {
                return GetName("Subtype");
            }

            set
            {
                SetName("Subtype", value);
            }
        }

        public string EntryTRL
        {
            get
            {
                return GetString("TRL");
            }

            set
            {
                SetString("TRL", value);
            }
        }

        public override void ClearCache()
        {
            // No entries are cached at this level, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
