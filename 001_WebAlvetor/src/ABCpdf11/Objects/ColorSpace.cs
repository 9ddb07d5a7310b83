/*
 * Wraps a PDF color space stored as an indirect object. Most properties are read through the
 * native object's property getters, and writes either replace the object's whole atom or set
 * entries through SetInfo. The family is encoded in the atom's shape: a bare name for the three
 * device spaces, and an array whose first item names the family for all others. SetColorSpaceType
 * and GetColorSpaceString write that shape, and GetColorSpaceType reads it back. WhitePoint and
 * BlackPoint cache an XColor parsed from the stored entry and attach a change handler, so later
 * edits to that XColor are written back. Setting IccProfile registers the profile in the object
 * soup, switches the type to ICCBased and stores the profile's ID.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Atoms;
using System;
using System.ComponentModel;
using System.Diagnostics;
using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// Represents an indirect color space object in a PDF document.
	/// </summary>
	[Category("Component")]
	[Description("A color space.")]
	public class ColorSpace : IndirectObject, IEquatable<ColorSpace>
	{
		/// <summary>
		/// Cache filled lazily by the WhitePoint getter and dropped by its setter; it stays null
		/// while the stored entry is not an array.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mWhitePoint;
		/// <summary>
		/// Cache filled lazily by the BlackPoint getter and dropped by its setter, in the same way
		/// as mWhitePoint.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mBlackPoint;

		/// <summary>
		/// ColorSpace internal constructor.
		/// </summary>
		internal ColorSpace(Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>
		/// ColorSpace constructor.
		/// </summary>
		/// <param name="soup">A reference to a collection of PDF objects.</param>
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup) : base("/DeviceRGB")
		{
			// With a null soup the object is still built but is not added to any collection.
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// ColorSpace constructor.
		/// </summary>
		/// <param name="soup">A reference to a collection of PDF objects.</param>
		/// <param name="type"> The ColorSpace type.</param>
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base("/DeviceRGB")
		{
			// Replaces the /DeviceRGB atom given to the base constructor before the object is
			// registered in the soup.
			SetColorSpaceType(type);
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// Test whether the two ColorSpaces are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two ColorSpaces are the same.")]
		public bool Equals(ColorSpace other)
		{
			// Equality is whatever IndirectObject.Equals decides; no color-space fields are
			// compared here.
			return base.Equals((IndirectObject)other);
		}

		[Obsolete("Use 'ColorSpace.ColorSpaceType' instead.")]
		[Category("Settings")]
		[Description("The type of color space.")]
		public virtual string Space
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0)); }
		}

		[Category("Settings")]
		[Description("Any name associated with the color space.")]
		public virtual string Name
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0)); }
		}

		[Category("Settings")]
		[Description("The number of color components in the color space.")]
		public int Components
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0)); }
		}

		[Category("Settings")]
		[Description("The type of color space.")]
		public ColorSpaceType ColorSpaceType
		{
			get { return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0)); }
			// Any real change rebuilds the atom in its bare form, for example [/CalRGB], so
			// parameters of the old space (dictionary, palette, profile reference) are discarded.
			set { if (value == ColorSpaceType) return; SetColorSpaceType(value); }

		}

		[Category("Settings")]
		[Description("The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.")]
		public ColorSpaceType BaseColorSpaceType
		{
			get 
			{
				ColorSpaceType type = ColorSpaceType;
				// For an Indexed array such as [/Indexed /DeviceRGB 255 ...], item 1 is the base
				// space, so this yields DeviceRGB; a missing or unrecognised base yields None.
				if (type == ColorSpaceType.Indexed) return GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
				return type;
			}
		}
		
		/// <summary>
		/// Reduces a space to a device-like family: calibrated spaces map to their device
		/// equivalents, ICCBased maps to the profile's alternate, and Indexed maps to its base one
		/// level down, so an Indexed space over CalRGB gives CalRGB. Unlisted values, including
		/// None, fall back to DeviceRGB.
		/// </summary>
		internal ColorSpaceType RootColorSpaceType
		{
			get
			{
				switch (ColorSpaceType)
				{
					case ColorSpaceType.DeviceGray: return ColorSpaceType.DeviceGray;
					case ColorSpaceType.DeviceRGB: return ColorSpaceType.DeviceRGB;
					case ColorSpaceType.DeviceCMYK: return ColorSpaceType.DeviceCMYK;
					case ColorSpaceType.CalGray: return ColorSpaceType.DeviceGray;
					case ColorSpaceType.CalRGB: return ColorSpaceType.DeviceRGB;
					case ColorSpaceType.ICCBased: return IccProfile.AlternateColorSpaceType;
					case ColorSpaceType.Lab: return ColorSpaceType.Lab;
					case ColorSpaceType.Indexed: return GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
					case ColorSpaceType.Pattern: return ColorSpaceType.Pattern;
					case ColorSpaceType.Separation: return ColorSpaceType.Separation;
					case ColorSpaceType.DeviceN: return ColorSpaceType.DeviceN;
					default: return ColorSpaceType.DeviceRGB;
				}
			}
		}

		[Category("Settings")]
		[Description("The white point for the color space specified in CIE 1931 XYZ space.")]
		public XColor WhitePoint
		{
			get
			{
				// The entry is parsed only when nothing is cached; a value that does not start
				// with "[" leaves the cache null, returns null and is parsed again on the next
				// read.
				if (mWhitePoint == null)
				{	
					string temp = GetInfo("/WhitePoint");
					ArrayAtom atom = ((!temp.StartsWith("[")) ? null : Atom.FromString(temp) as ArrayAtom);
					if (atom != null)
					{
						mWhitePoint = XColor.FromArrayAtom(atom);
						mWhitePoint.ColorSpace = ColorOperatorType.ColorSpace;
						// The handler receives this object as state rather than capturing it, and
						// writes each change of the returned XColor back into /WhitePoint.
						mWhitePoint.SetOnChangeHandler(delegate(XColor c, object o) { ((ColorSpace)o).SetInfo("/WhitePoint", c.ToArrayAtom().ToString()); }, this);
					}
				}
				return mWhitePoint;
			}
			set
			{
				if (value != null)
				{
					ColorSpaceType type = ColorSpaceType;
					// Only CalGray, CalRGB and Lab accept a non-null white point; assigning null
					// is allowed for any type.
					if (type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab) throw new System.ArgumentException("'ColorSpace.WhitePoint' only applies to CalGray, CalRGB and Lab color spaces.");
					// Detaches the old cached color so later edits to it no longer write back. The
					// new value is not cached, so the next read parses a fresh XColor.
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
				// Only a three-component color is stored; null or any other component count resets
				// the entry to [1 1 1].
				if ((value != null) && value.Components.Count == 3)
					SetInfo("/WhitePoint", value.ToArrayAtom().ToString());
				else SetInfo("/WhitePoint", "[1 1 1]");
			}
		}

		[Category("Settings")]
		[Description("The black point for the color space specified in CIE 1931 XYZ space.")]
		public XColor BlackPoint
		{
			get
			{
				if (mBlackPoint == null)
				{	
					string temp = GetInfo("/BlackPoint");
					ArrayAtom atom = ((!temp.StartsWith("[")) ? null : Atom.FromString(temp) as ArrayAtom);
					if (atom != null)
					{
						mBlackPoint = XColor.FromArrayAtom(atom);
						mBlackPoint.ColorSpace = ColorOperatorType.ColorSpace;
						mBlackPoint.SetOnChangeHandler(delegate(XColor c, object o) { ((ColorSpace)o).SetInfo("/BlackPoint", c.ToArrayAtom().ToString()); }, this);
					}
				}
				return mBlackPoint;
			}
			set
			{
				if (value != null)
				{
					ColorSpaceType type = ColorSpaceType;
					if (type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab) throw new System.ArgumentException("'ColorSpace.BlackPoint' only applies to CalGray, CalRGB and Lab color spaces.");
					if (mBlackPoint != null && value != mBlackPoint)
					{
						mBlackPoint.SetOnChangeHandler(null, null);
						mBlackPoint = null;
					}
				}
				else if (mBlackPoint != null)
				{
					mBlackPoint.SetOnChangeHandler(null, null);
					mBlackPoint = null;
				}
				// Unlike WhitePoint, null or a wrong component count writes an empty string here
				// rather than a default array.
				if ((value != null) && value.Components.Count == 3)
					SetInfo("/BlackPoint", value.ToArrayAtom().ToString());
				else SetInfo("/BlackPoint", string.Empty);
			}
		}

		[Category("Settings")]
		[Description("The gamma correction for the color space.")]
		public Atom Gamma
		{
			get
			{
				// Parameters live in the dictionary at array item 1, as in [/CalGray << /Gamma 2.2
				// >>]. CalGray expects a number and the other families an array, so an entry of
				// the wrong kind reads as null.
				DictAtom dict = Resolve(Atom.GetItem(Atom, 1)) as DictAtom;
				WebAlvetor.ABCpdf11.Atoms.Atom temp = Resolve(Atom.GetItem(dict, "/Gamma"));
				if (ColorSpaceType == ColorSpaceType.CalGray) return temp as NumAtom;
				else return temp as ArrayAtom;
			}
			set
			{
				if (value != null)
				{
					ColorSpaceType type = ColorSpaceType;
					if (type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB) throw new System.ArgumentException("'ColorSpace.File' only applies to CalGray and CalRGB color spaces.");
					// CalGray requires a NumAtom and CalRGB requires an ArrayAtom; any other type
					// is rejected before anything is written.
					if (type == ColorSpaceType.CalGray && !(value is NumAtom)) throw new System.ArgumentException("A calibrated gray color space requires an 'Atom.NumAtom' gamma atom.");
					if (type == ColorSpaceType.CalRGB && !(value is ArrayAtom)) throw new System.ArgumentException("A calibrated gray color RGB space requires an 'Atom.NumAtom' gamma atom.");
					// The atom's string form is stored, and a null value writes an empty string
					// instead.
					SetInfo("/Gamma", value.ToString());
				}
				else SetInfo("/Gamma", string.Empty);			
			}
		}

		[Category("Settings")]
		[Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile
		{
			get
			{
				// The native property gives the profile's object ID, which is looked up in the
				// soup; with no soup the result is null.
				if (mObjects != null)
				{
					int id = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0));
					return mObjects[id] as IccProfile;
				}
				return null;
			}
			set
			{
				// Setting the profile that is already attached does nothing.
				if (Equals(value, IccProfile)) return;
				if (mObjects != null == false) throw PDFException.Create("Cannot set IccProfile. No object soup.");
				int id;
				// A profile not yet in the soup is added and gets a new ID; one already present
				// keeps its existing ID.
				if (mObjects.Contains(value) == false)
					id = mObjects.Add(value); 
				else
					id = value.ID;
				// The type is switched first because that replaces the atom with a bare
				// [/ICCBased]; the profile reference is stored on top of it afterwards.
				ColorSpaceType = ColorSpaceType.ICCBased;
				mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, id);
				// If the profile fails validation this throws, but the soup addition, the type
				// change and the stored ID are all left in place.
				if (IccProfile.UpdateProfile() == false) throw PDFException.Create("Invalid Icc Profile.");				
				GC.KeepAlive(this);
			}
		}

		internal void SetColorSpaceType(ColorSpaceType type)
		{
			Atom = Atom.FromString(GetColorSpaceString(type));
		}

		/// <summary>
		/// Device families become bare names and all other families become one-element arrays
		/// holding only the family name; an unknown value falls back to /DeviceRGB.
		/// </summary>
		internal static string GetColorSpaceString(ColorSpaceType type)
		{
			switch (type)
			{
				case ColorSpaceType.DeviceGray: return "/DeviceGray";
				case ColorSpaceType.DeviceRGB: return "/DeviceRGB";
				case ColorSpaceType.DeviceCMYK: return "/DeviceCMYK";
				case ColorSpaceType.CalGray: return "[/CalGray]";
				case ColorSpaceType.CalRGB: return "[/CalRGB]";
				case ColorSpaceType.ICCBased: return "[/ICCBased]";
				case ColorSpaceType.Lab: return "[/Lab]";
				case ColorSpaceType.Indexed: return "[/Indexed]";
				case ColorSpaceType.Pattern: return "[/Pattern]";
				case ColorSpaceType.Separation: return "[/Separation]";
				case ColorSpaceType.DeviceN: return "[/DeviceN]";
				default: return "/DeviceRGB";
			}
		}

		/// <summary>
		/// Both the atom and an array's first item are resolved before inspection. A device name is
		/// recognised only as a bare name, so [/DeviceRGB] gives None. An empty array, an unknown
		/// name or any other atom kind also gives None.
		/// </summary>
		internal static ColorSpaceType GetColorSpaceType(IndirectObject io, WebAlvetor.ABCpdf11.Atoms.Atom type)
		{
			type = io.Resolve(type);
			if (type is ArrayAtom)
			{
				ArrayAtom array = (ArrayAtom)type;
				type = array.Count > 0 ? io.Resolve(array[0]) : null;
				string name = Atom.GetName(type);
				if (!string.IsNullOrEmpty(name))
				{
					switch (name)
					{
						case "CalGray": return ColorSpaceType.CalGray;
						case "CalRGB": return ColorSpaceType.CalRGB;
						case "ICCBased": return ColorSpaceType.ICCBased;
						case "Lab": return ColorSpaceType.Lab;
						case "Indexed": return ColorSpaceType.Indexed;
						case "Pattern": return ColorSpaceType.Pattern;
						case "Separation": return ColorSpaceType.Separation;
						case "DeviceN": return ColorSpaceType.DeviceN;
					}
				}
			}
			else if (type is NameAtom)
			{
				string name = Atom.GetName(type);
				if (!string.IsNullOrEmpty(name))
				{
					switch (name)
					{
						case "DeviceGray": return ColorSpaceType.DeviceGray;
						case "DeviceRGB": return ColorSpaceType.DeviceRGB;
						case "DeviceCMYK": return ColorSpaceType.DeviceCMYK;
					}
				}
			}
			return ColorSpaceType.None;
		}

		/// <summary>
		/// Builds typed wrappers for the given object IDs through the generic helper on the base
		/// class.
		/// </summary>
		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<ColorSpace>(inIDs, inObjects);
		}
	}
}
