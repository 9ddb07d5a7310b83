/*
 * Wraps a PDF color space whose definition lives in its atom. The public constructors start from a
 * bare /ColorSpace object and add it to the soup when one is given; the typed constructor sets the
 * type first. Setting the type replaces the atom with one chosen per ColorSpaceType. Space, Name,
 * Components and the type are read back from the native object. The ICC profile setter adds the
 * profile to the soup when needed, switches the type to ICCBased, stores the profile ID and asks
 * the profile to update itself.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
    /// <summary>
    /// ColorSpace encapsulates a color space.
    /// </summary>
    [Category("Component"), Description("A color space.")]
    public class ColorSpace : IndirectObject
    {
        internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// ColorSpace constructor.
        /// </summary>
        [Category("Settings"), Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup) : base("/ColorSpace")
        {
            // A null soup leaves the object outside any soup, so IccProfile returns null and the
            // IccProfile setter throws.
            if (soup != null) soup.Add(this);
        }

        /// <summary>
        /// ColorSpace constructor.
        /// </summary>
        [Category("Settings"), Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base("/ColorSpace")
        {
            // The type is set before soup.Add, so the object enters the soup already holding its
            // final atom.
            SetColorSpaceType(type);
            if (soup != null) soup.Add(this);
        }

        /// <summary>
        /// The type of color space.
        /// </summary>
        [Category("Settings"), Description("The type of color space.")]
        public virtual string Space
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0)); }
        }

        /// <summary>
        /// Any name associated with the color space.
        /// </summary>
        [Category("Settings"), Description("Any name associated with the color space.")]
        public virtual string Name
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0)); }
        }

        /// <summary>
        /// The number of color components in the color space.
        /// </summary>
        [Category("Settings"), Description("The number of color components in the color space.")]
        public int Components
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0)); }
        }

        /// <summary>
        /// The type of color space.
        /// </summary>
        [Category("Settings"), Description("The type of color space.")]
        public ColorSpaceType ColorSpaceType
        {
            get { return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0)); }
            // Setting the current type again is skipped, so the existing atom is not rebuilt.
            set { if (value != this.ColorSpaceType) SetColorSpaceType(value); }
        }

        /// <summary>
        /// Any ICC Color Profile associated with this color space.
        /// </summary>
        [Category("Settings"), Description("Any ICC Color Profile associated with this color space.")]
        public virtual IccProfile IccProfile
        {
            get
            {
                if (mObjects != null)
                {
                    return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Object.Equals handles null on either side, so assigning the current profile, or
                // null when there is none, does nothing.
                if (Object.Equals(value, this.IccProfile)) return;
                if (mObjects == null) throw PDFException.Create(Bootstrap.Request(938));
                int iccN;
                // A profile already in the soup keeps its ID; otherwise Add puts it in and returns
                // the new ID.
                if (!mObjects.Contains(value))
                {
                    iccN = mObjects.Add(value);
                }
                else
                {
                    iccN = value.ID;
                }
                // The type changes before the profile ID is written. The ColorSpaceType setter
                // does nothing if the type is already ICC-based.
                this.ColorSpaceType = ColorSpaceType.ICCBased;
                mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, iccN);
                // The profile is read back through the stored ID and must update successfully;
                // otherwise the call throws after the ID has been written.
                if (!this.IccProfile.UpdateProfile()) throw PDFException.Create(Bootstrap.Request(937));
                System.GC.KeepAlive(this);
            }
        }

        internal void SetColorSpaceType(ColorSpaceType type)
        {
            // DeviceGray, DeviceRGB and DeviceCMYK become plain name atoms, while each other
            // listed type is parsed from an atom string.
            switch (type)
            {
                case ColorSpaceType.DeviceGray:
                    this.Atom = new NameAtom(Bootstrap.Request(766));
                    break;
                case ColorSpaceType.DeviceRGB:
                    this.Atom = new NameAtom(Bootstrap.Request(767));
                    break;
                case ColorSpaceType.DeviceCMYK:
                    this.Atom = new NameAtom(Bootstrap.Request(768));
                    break;
                case ColorSpaceType.CalGray:
                    this.Atom = Atom.FromString(Bootstrap.Request(770));
                    break;
                case ColorSpaceType.CalRGB:
                    this.Atom = Atom.FromString(Bootstrap.Request(772));
                    break;
                case ColorSpaceType.ICCBased:
                    this.Atom = Atom.FromString(Bootstrap.Request(773));
                    break;
                case ColorSpaceType.Lab:
                    this.Atom = Atom.FromString(Bootstrap.Request(774));
                    break;
                case ColorSpaceType.Indexed:
                    this.Atom = Atom.FromString(Bootstrap.Request(775));
                    break;
                case ColorSpaceType.Pattern:
                    this.Atom = Atom.FromString(Bootstrap.Request(764));
                    break;
                case ColorSpaceType.Separation:
                    this.Atom = Atom.FromString(Bootstrap.Request(765));
                    break;
                case ColorSpaceType.DeviceN:
                    this.Atom = Atom.FromString(Bootstrap.Request(776));
                    break;
                default:
                    // Any value outside the listed cases gets the same name atom as DeviceRGB.
                    this.Atom = new NameAtom(Bootstrap.Request(767));
                    break;
            }
        }

        internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            // Resolves each ID to a ColorSpace wrapper from the given soup.
            return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects);
        }
    }
}
