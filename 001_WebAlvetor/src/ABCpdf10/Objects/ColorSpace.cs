/*
 * Represents a PDF color space and lets callers read or change its kind, white point, black point,
 * gamma and ICC profile. The kind lives in the object's Atom: SetColorSpaceType replaces the whole
 * atom with a string from GetColorSpaceString, and GetColorSpaceType classifies an atom as either
 * an array led by a name or a bare name. Plain values are read through mIndirectObject properties
 * or GetInfo and written with SetInfo under string keys from am.bkj. WhitePoint and BlackPoint are
 * cached as XColor instances in mWhitePoint and mBlackPoint, with a change handler that writes
 * edits back; the setters detach and drop a cached point when it is replaced or cleared.
 */
namespace WebAlvetor.ABCpdf10.Objects
{
    using WebAlvetor.ABCpdf10.Atoms;
    using WebAlvetor.ABCpdf14.Internal;

    /*
     * ColorSpace Object
    \******************/
    
	/// <summary>
	/// A color space.
	/// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("A color space.")]
    public class ColorSpace : IndirectObject, System.IEquatable<ColorSpace>
    {
        /// <summary>
        /// Wraps an existing underlying object already held in the given soup.
        /// </summary>
        internal ColorSpace
        (
            NIndirectObject inIndirectObject, 
            ObjectSoup inObjects
        ) : base(inIndirectObject, inObjects)
        {
        }

        /// <summary>
        /// ColorSpace constructor.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup) : base(am.bkj(1512965811)) 
        {
            // The base call builds the atom from the same string GetColorSpaceString returns for
            // DeviceRGB and for unknown types. A null soup is allowed and leaves the object
            // unattached.
            if (soup != null) soup.Add(this);
        }

        /// <summary>
        /// ColorSpace constructor.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base(am.bkj(1512965811))
        {
            // The kind is set before the object enters the soup, so the soup receives the final
            // atom.
            SetColorSpaceType(type);
            if (soup != null) soup.Add(this);
        }

        /// <summary>
        /// Test whether the two <strong>ColorSpaces</strong> are the same.
        /// </summary>
        /// <param name="other">The other instance.</param>
        /// <returns></returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two ColorSpaces are the same.")]
        public bool Equals(ColorSpace other)
        {
            // Equality is whatever IndirectObject defines; no color space state is compared.
            return base.Equals((IndirectObject)other);
        }

        /// <summary>
        /// The type of color space.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The type of color space.")]
        [System.Obsolete("Use 'ColorSpace.ColorSpaceType' instead.")]
        public virtual string Space 
        {
            get 
            {
                // Raw string form of the kind; ColorSpaceType gives the same information as an
                // enum.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0));
            }
        }
        /// <summary>
        /// Any name associated with the color space.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Any name associated with the color space.")]
        public virtual string Name 
        {
            get 
            {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0));
            }
        }
        /// <summary>
        /// The number of color components in the color space.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The number of color components in the color space.")]
        public int Components 
        {
            get 
            {
                // Read from the underlying object rather than derived from ColorSpaceType here.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0));
            }
        }
        /// <summary>
        /// The type of color space.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The type of color space.")]
        public ColorSpaceType ColorSpaceType
        {
            get
            {
                // The property value is cast straight to the enum, so an unrecognized kind shows
                // up as whatever number the underlying object returns.
                return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0));
            }
            set
            {
                // SetColorSpaceType replaces the entire atom and would discard anything else it
                // holds, so assigning the current kind is skipped.
                if (value != ColorSpaceType)
                {
                    SetColorSpaceType(value);
                }
            }
        }

        /// <summary>
        /// The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.")]
        public ColorSpaceType BaseColorSpaceType
        {
            get
            {
                // For Indexed the base is the second element of the color space array, classified
                // by GetColorSpaceType; a base it doesn't recognize gives None, and every other
                // kind is returned unchanged.
                var t = ColorSpaceType;
                if(t == ColorSpaceType.Indexed)
                {
                    return GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
                }
                return t;
            }

        }

        /// <summary>
        /// The white point for the color space specified in CIE 1931 XYZ space.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The white point for the color space specified in CIE 1931 XYZ space.")]
        public XColor WhitePoint
        {
            get
            {
                // Parsed lazily, and only when the stored string starts with a fixed prefix and
                // parses as an array; otherwise null is returned and parsing is tried again on the
                // next get.
                if (mWhitePoint == null)
                {
                    string wp = GetInfo(am.bkj(1512965760));
                    if (wp.StartsWith(am.bkj(1512969525)) && Atom.FromString(wp) is ArrayAtom wpa)
                    {
                        mWhitePoint = XColor.FromArrayAtom(wpa);
                        mWhitePoint.ColorSpace = ColorOperatorType.ColorSpace;
                        // The handler receives this color space as f, so any later change to the
                        // returned XColor is written straight back to the object.
                        mWhitePoint.SetOnChangeHandler((x,f,v) => {
                            ColorSpace cs = f as ColorSpace;
                            cs.SetInfo(am.bkj(1512965719), x.ToArrayAtom().ToString());
                        }, this);
                    }
                }
                return mWhitePoint;
            }
            set
            {
                // A non-null value is accepted only for CalGray, CalRGB and Lab; any other kind
                // throws ArgumentException.
                if (value != null)
                {
                    switch(ColorSpaceType)
                    {
                        case ColorSpaceType.CalGray:
                        case ColorSpaceType.CalRGB:
                        case ColorSpaceType.Lab:
                            break;
                        default: throw new System.ArgumentException(am.bkj(1512965739));
                    }

                    // The old cached XColor is detached when a different instance is assigned, so
                    // edits to it no longer reach this object. Assigning the cached instance
                    // itself keeps its handler.
                    if (mWhitePoint != null && value != mWhitePoint)
                    {
                        mWhitePoint.SetOnChangeHandler(null, null);
                        mWhitePoint = null;
                    }
                }
                else if (mWhitePoint != null)
                {
                    mWhitePoint.SetOnChangeHandler(null, null);
                    mWhitePoint = null;
                }

                // Only a value with exactly three components is stored. The assigned XColor is not
                // cached; after a replacement the next get parses a fresh instance from the stored
                // string.
                if (value != null && value.Components.Count == 3)
                {
                    SetInfo(am.bkj(1512965719), value.ToArrayAtom().ToString());
                }
                else
                {
                    // Null or a value with any other component count clears the cached point and
                    // stores a fixed value from am.bkj.
                    if (mWhitePoint != null)
                    {
                        mWhitePoint.SetOnChangeHandler(null, null);
                        mWhitePoint = null;
                    }
                    SetInfo(am.bkj(1512965719), am.bkj(1512965689));
                }
            }
        }

        /// <summary>
        /// The black point for the color space specified in CIE 1931 XYZ space.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The black point for the color space specified in CIE 1931 XYZ space.")]
        public XColor BlackPoint
        {
            get
            {
                // Same lazy parse and write-back handler as WhitePoint, using its own keys.
                if (mBlackPoint == null)
                {
                    string bp = GetInfo(am.bkj(1512965658));
                    if (bp.StartsWith(am.bkj(1512969525)) && Atom.FromString(bp) is ArrayAtom wpa)
                    {
                        mBlackPoint = XColor.FromArrayAtom(wpa);
                        mBlackPoint.ColorSpace = ColorOperatorType.ColorSpace;
                        mBlackPoint.SetOnChangeHandler((x,f,v) => {
                            ColorSpace cs = f as ColorSpace;
                            cs.SetInfo(am.bkj(1512966057), x.ToArrayAtom().ToString());
                        }, this);
                    }
                }
                return mBlackPoint;
            }
            set
            {
                // Same kind check as WhitePoint: only CalGray, CalRGB and Lab accept a non-null
                // black point.
                if (value != null)
                {
                    switch (ColorSpaceType)
                    {
                        case ColorSpaceType.CalGray:
                        case ColorSpaceType.CalRGB:
                        case ColorSpaceType.Lab:
                            break;
                        default: throw new System.ArgumentException(am.bkj(1512966125));
                    }

                    if (mBlackPoint != null && value != mBlackPoint)
                    {
                        mBlackPoint.SetOnChangeHandler(null, null);
                        mBlackPoint = null;
                    }
                }

                // Three components are stored; null or any other count detaches the cached point
                // and stores an empty string.
                if (value != null && value.Components.Count == 3)
                {
                    SetInfo(am.bkj(1512966057), value.ToArrayAtom().ToString());
                }
                else
                {
                    if (mBlackPoint != null)
                    {
                        mBlackPoint.SetOnChangeHandler(null, null);
                        mBlackPoint = null;
                    }
                    SetInfo(am.bkj(1512966067), string.Empty);
                }
            }
        }

        /// <summary>
        /// The gamma correction for the color space.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The gamma correction for the color space.")]
        public Atom Gamma
        {
            get
            {
                // Gamma sits in the dictionary that is the second element of the color space
                // array.
                DictAtom dict = Resolve(Atom.GetItem(Atom, 1)) as DictAtom;
                Atom gamma = Resolve(Atom.GetItem(dict, am.bkj(1512966041)));
                // CalGray expects a number and every other kind an array, so a value of the wrong
                // shape reads as null.
                if(ColorSpaceType == ColorSpaceType.CalGray)
                {
                    return gamma as NumAtom;
                }
                return gamma as ArrayAtom;
            }
            set
            {
                // A non-null gamma is accepted only for CalGray and CalRGB, and its atom type must
                // match: a NumAtom for CalGray, an ArrayAtom for CalRGB, otherwise
                // ArgumentException.
                if (value != null)
                {
                    switch (ColorSpaceType)
                    {
                        case ColorSpaceType.CalGray:
                        case ColorSpaceType.CalRGB:
                            break;
                        default: throw new System.ArgumentException(am.bkj(1512966037));
                    }

                    if(ColorSpaceType == ColorSpaceType.CalGray && value is NumAtom == false)
                    {
                        throw new System.ArgumentException(am.bkj(1512965969));                       
                    }

                    if (ColorSpaceType == ColorSpaceType.CalRGB && value is ArrayAtom == false)
                    {
                        throw new System.ArgumentException(am.bkj(1512965908));
                    }
                    SetInfo(am.bkj(1512965294), value.ToString());
                }
                else
                {
                    // Null clears the gamma by storing an empty string.
                    SetInfo(am.bkj(1512965311), string.Empty);
                }
            }
        }

        /// <summary>
        /// Any ICC Color Profile associated with this color space.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Any ICC Color Profile associated with this color space.")]
        public virtual IccProfile IccProfile 
        { 
            get
            {
                // Null without a soup, or when the referenced object is not an IccProfile.
                return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile;
            }
            set 
            {
                // object.Equals treats two nulls as equal, so assigning the current profile, or
                // null when none is set, changes nothing.
                if (object.Equals(value, IccProfile)) return;
                if (mObjects == null) throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512965248));
                int valueID;
                // A profile not yet in this soup is added and its new ID is used; one already
                // present keeps its own ID.
                if(mObjects.Contains(value) == false)
                {
                    valueID = mObjects.Add(value);
                }
                else
                {
                    valueID = value.ID;
                }

                // The kind is switched to ICCBased, replacing the atom, before the profile ID is
                // set and the profile is updated; a failed update throws PDFException after those
                // changes are made.
                ColorSpaceType = ColorSpaceType.ICCBased;
                mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, valueID);
                if (IccProfile.UpdateProfile() == false) throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512965194));
    
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Discards the current atom completely, including any parameters held in it, and parses a
        /// fresh one for the given kind.
        /// </summary>
        internal void SetColorSpaceType(ColorSpaceType type)
        {
            Atom = Atom.FromString(GetColorSpaceString(type));
        }

        /// <summary>
        /// Maps each kind to a fixed string; None and any unlisted value fall back to the DeviceRGB
        /// string.
        /// </summary>
        internal static string GetColorSpaceString(ColorSpaceType type)
        {
            switch (type)
            {
                case ColorSpaceType.DeviceGray:
                    {
                        return am.bkj(1512965154);
                    }
                case ColorSpaceType.DeviceRGB:
                    {
                        return am.bkj(1512965811);
                    }
                case ColorSpaceType.DeviceCMYK:
                    {
                        return am.bkj(1512965168);
                    }
                case ColorSpaceType.CalGray:
                    {
                        return am.bkj(1512965126);
                    }
                case ColorSpaceType.CalRGB:
                    {
                        return am.bkj(1512965595);
                    }
                case ColorSpaceType.ICCBased:
                    {
                        return am.bkj(1512965413);
                    }
                case ColorSpaceType.Lab:
                    {
                        return am.bkj(1512965388);
                    }
                case ColorSpaceType.Indexed:
                    {
                        return am.bkj(1512979164);
                    }
                case ColorSpaceType.Pattern:
                    {
                        return am.bkj(1512978989);
                    }
                case ColorSpaceType.Separation:
                    {
                        return am.bkj(1512978953);
                    }
                case ColorSpaceType.DeviceN:
                    {
                        return am.bkj(1512979428);
                    }
                default:
                    {
                        return am.bkj(1512965811);
                    }
            }
        }

        /// <summary>
        /// Classifies an atom as a color space kind, returning None for anything it doesn't
        /// recognize.
        /// </summary>
        internal static ColorSpaceType GetColorSpaceType(IndirectObject io, Atom type)
        {
            type = io.Resolve(type);
            // For an array only the resolved first element is examined; a bare name is checked
            // only against the three device kinds.
            if (type is ArrayAtom)
            {
                var cs = (ArrayAtom)type;
                type = cs.Count > 0 ? io.Resolve(cs[0]) : null;
                var cst = Atom.GetName(type);
                if (string.IsNullOrEmpty(cst) == false && cst != null)
                {
                    // Switching on the name's length, and for length 7 on its first character,
                    // narrows each name to one or a few string comparisons. A name whose length is
                    // none of 3, 6, 7, 8 or 10 returns None without any comparison.
                    switch (cst.Length)
                    {
                        case 7:
                            switch (cst[0])
                            {
                                case 'C':
                                    if (cst == am.bkj(1512979410))
                                    {
                                        return ColorSpaceType.CalGray;
                                    }
                                    break;
                                case 'I':
                                    if (cst == am.bkj(1512979372))
                                    {
                                        return ColorSpaceType.Indexed;
                                    }
                                    break;
                                case 'P':
                                    if (cst == am.bkj(1512979390))
                                    {
                                        return ColorSpaceType.Pattern;
                                    }
                                    break;
                                case 'D':
                                    if (cst == am.bkj(1512979336))
                                    {
                                        return ColorSpaceType.DeviceN;
                                    }
                                    break;
                            }
                            break;
                        case 6:
                            if (cst == am.bkj(1512979354))
                            {
                                return ColorSpaceType.CalRGB;
                            }
                            break;
                        case 8:
                            if (cst == am.bkj(1512979351))
                            {
                                return ColorSpaceType.ICCBased;
                            }
                            break;
                        case 3:
                            if (cst == am.bkj(1512979302))
                            {
                                return ColorSpaceType.Lab;
                            }
                            break;
                        case 10:
                            if (cst == am.bkj(1512979324))
                            {
                                return ColorSpaceType.Separation;
                            }
                            break;
                    }
                }
            }
            else if (type is NameAtom)
            {
                string cst = Atom.GetName(type);
                if (string.IsNullOrEmpty(cst) == false)
                {
                    if (cst == am.bkj(1512979277))
                    {
                        return ColorSpaceType.DeviceGray;
                    }
                    else if (cst == am.bkj(1512979282))
                    {
                        return ColorSpaceType.DeviceRGB;
                    }
                    else if (cst == am.bkj(1512979234))
                    {
                        return ColorSpaceType.DeviceCMYK;
                    }
                }
            }
            // Reached by any atom that is neither an array nor a name, and by any name that
            // matched no case above.
            return ColorSpaceType.None;
        }

        /// <summary>
        /// Resolves each ID through the soup into a ColorSpace via the generic helper.
        /// </summary>
        internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects);
        }

        /// <summary>
        /// Cache created by the WhitePoint getter; null means not parsed yet, cleared, or replaced
        /// by the setter.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XColor mWhitePoint;
        /// <summary>
        /// Cache for BlackPoint, kept the same way as mWhitePoint.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XColor mBlackPoint;
    }
}
