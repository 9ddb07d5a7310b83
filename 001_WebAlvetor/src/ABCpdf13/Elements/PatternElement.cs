using System;

using WebAlvetor.ABCpdf13.Deltas;
using WebAlvetor.ABCpdf13.Xps;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Wraps a pattern dictionary; only the optional Type entry is checked here.
    /// </summary>
    public class PatternElement : Element
    {
        /// <summary>
        /// Construct an empty element of this class.
        /// </summary>
        public PatternElement()
        : base()
        {
        }

        /// <summary>
        /// Construct an element of this class from the given atom and host.
        /// </summary>
        public PatternElement(Atom atom, IndirectObject host)
        : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(new UMess("KIOAGHL_IaguxZtkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class from the given indirect object.
        /// </summary>
        public PatternElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj)) throw new ArgumentException(new UMess("KIOAGHL_IaguxHobjZkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class based on the given relation.
        /// </summary>
        /// <param name="relation">Relation element.</param>
        /// <param name="options">Element creation options.</param>
        public PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host)
                // atom must be a DictAtom, otherwise assignment fails
                && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Element.Clone<PatternElement>(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.NONE) return ver;
            switch (entry)
            {
                case "Type":
                    return PDFVersion.PDF10;

            }
            return ver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string stm = EntryType;
                // Type is optional: a missing Type passes, and only a present name other than
                // Pattern is reported.
                if (stm != "Pattern" && stm != null) validation.ReportIncorrectEntryValue(stm);
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Type.
        /// </summary>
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



        /// <summary>
        /// Removes any cached element wrappers. This may be useful if a wrapper is no longer attached
        /// to a document.
        /// </summary>
        public override void ClearCache()
        {
            // No child wrappers are cached, so only the base cache is cleared.
            base.ClearCache();
        }



    }
}
