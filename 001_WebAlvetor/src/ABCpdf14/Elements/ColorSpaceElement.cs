/*
 * Wraps a color space given either as a bare name or as an array whose first item names the
 * family, and maps it to a ColorSpaceType. The static overloads first resolve indirect references,
 * then dispatch on array or name; anything else, an empty array, or an unrecognized name gives
 * None. The bare-name form recognizes four families, while the array form recognizes eleven.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{

    public class ColorSpaceElement : Element
    {
        public ColorSpaceElement() : base()
        {
        }

        public ColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
            if (! this.Assign(atom, host))
                throw new ArgumentException(@"Invalid atom.");
        }

        public ColorSpaceElement(IndirectObject obj) : this()
        {
            if (! this.Assign(obj))
                throw new ArgumentException(@"Invalid object.");
        }

        public ColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if ((options == CreationOptions.Indirect))
                this.Indirect = true;
            if ((options == CreationOptions.Direct))
                this.Indirect = false;
            this.Create(relation.Host);
        }

        protected override void Create(IndirectObject host)
        {
            // A new color space starts as an empty array, which Assign accepts.
            this.Assign(atom:  new ArrayAtom(), host:  host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Both forms are accepted here, since the type lookup below handles a name as well as
            // an array.
            return base.Assign(atom, host) && (this.Atom is ArrayAtom || this.Atom is NameAtom);
        }

        public ColorSpaceType ColorSpace
        {
            get
            {
                // Computed on each read from the current atom, with nothing cached.
                return ColorSpaceElement.GetColorSpaceType(host:  this.Host, atom:  this.Atom);
            }
        }
        internal static ColorSpaceType GetColorSpaceType(IndirectObject host, Atom atom)
        {
            // Resolving first lets an indirect reference to an array or a name be classified like
            // a direct one.
            atom = host.Resolve(atom);
            if (atom is ArrayAtom)
                return ColorSpaceElement.GetColorSpaceType(host, (ArrayAtom)atom);
            if (atom is NameAtom)
                return ColorSpaceElement.GetColorSpaceType(host, (NameAtom)atom);
            return ColorSpaceType.None;
        }
        internal static ColorSpaceType GetColorSpaceType(IndirectObject host, ArrayAtom array)
        {
            // Only the first item matters: an array starting with ICCBased gives ICCBased, and an
            // empty array gives a null name and therefore None.
            string name = Atom.GetName(array.Count > 0 ? host.Resolve(array[0]) : null);
            if (!string.IsNullOrEmpty(name))
            {
                switch (name)
                {
                    case "DeviceGray":
                        return ColorSpaceType.DeviceGray;
                    case "DeviceRGB":
                        return ColorSpaceType.DeviceRGB;
                    case "DeviceCMYK":
                        return ColorSpaceType.DeviceCMYK;
                    case "CalGray":
                        return ColorSpaceType.CalGray;
                    case "CalRGB":
                        return ColorSpaceType.CalRGB;
                    case "ICCBased":
                        return ColorSpaceType.ICCBased;
                    case "Lab":
                        return ColorSpaceType.Lab;
                    case "Indexed":
                        return ColorSpaceType.Indexed;
                    case "Pattern":
                        return ColorSpaceType.Pattern;
                    case "Separation":
                        return ColorSpaceType.Separation;
                    case "DeviceN":
                        return ColorSpaceType.DeviceN;
                }
            }
            // Any first item that is not a name, or is a name outside the list, falls through to
            // None.
            return ColorSpaceType.None;
        }
        internal static ColorSpaceType GetColorSpaceType(IndirectObject host, NameAtom atom)
        {
            string name = Atom.GetName(atom);
            // The name form checks only these four, so a bare CalRGB name gives None, while an
            // array starting with CalRGB gives CalRGB.
            if (!string.IsNullOrEmpty(name))
            {
                if (name == "DeviceGray")
                    return ColorSpaceType.DeviceGray;
                if (name == "DeviceRGB")
                    return ColorSpaceType.DeviceRGB;
                if (name == "DeviceCMYK")
                    return ColorSpaceType.DeviceCMYK;
                if (name == "Pattern")
                    return ColorSpaceType.Pattern;
            }
            return ColorSpaceType.None;
        }

    }

}
