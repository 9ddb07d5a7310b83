using System;

using WebAlvetor.ABCpdf13.Deltas;
using WebAlvetor.ABCpdf13.Xps;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// A Pattern colour space may be the bare name or an array whose item 1 is the underlying
    /// colour space.
    /// </summary>
    public class PatternColorSpaceElement : ColorSpaceElement
    {
        /// <summary>
        /// Construct an empty element of this class.
        /// </summary>
        public PatternColorSpaceElement()
        : base()
        {
        }

        /// <summary>
        /// Construct an element of this class from the given atom and host.
        /// </summary>
        public PatternColorSpaceElement(Atom atom, IndirectObject host)
        : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(new UMess("KIOAGHL_IaguxZtkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class from the given indirect object.
        /// </summary>
        public PatternColorSpaceElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj)) throw new ArgumentException(new UMess("KIOAGHL_IaguxHobjZkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class based on the given relation.
        /// </summary>
        /// <param name="relation">Relation element.</param>
        /// <param name="options">Element creation options.</param>
        public PatternColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host)
                // atom must be a ArrayAtom or NameAtom, otherwise assignment fails
                && (Atom is ArrayAtom || Atom is NameAtom);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.NONE) return ver;
            // Every entry not known to the base class reports PDF 1.2, where pattern colour spaces
            // were introduced.
            return PDFVersion.PDF12;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("UnderlyingColorSpace");
                // The underlying space is validated only when present; the name form always yields
                // null here.
                ColorSpaceElement ucs = EntryUnderlyingColorSpace;
                if (ucs != null) ucs.Validate(validation);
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
        /// UnderlyingColorSpace.
        /// </summary>
        public ColorSpaceElement EntryUnderlyingColorSpace
        {
            get {
                // A one-item array such as [/Pattern] has no underlying space, so null is returned
                // without touching index 1.
                if (ArrayAtom == null || ArrayAtom.Count <= 1) return null;
                return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory);
            }
            set {
                // The name form has no array to hold an underlying space, so setting one is
                // refused.
                if (ArrayAtom == null && NameAtom != null) throw new ArgumentException(@"Cannot set EntryUnderlyingColorSpace if color space is by name");
                // A one-item array is padded with null so index 1 exists before it is written.
                if (ArrayAtom.Count == 1) ArrayAtom.Add(new NullAtom());
                SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory, value);
            }
        }



    }
}
