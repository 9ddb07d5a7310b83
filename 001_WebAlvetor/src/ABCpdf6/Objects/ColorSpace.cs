/*
 * Wraps a color space held by a native indirect object: reads query that object by property and
 * pass the result through KeepAlive, so the wrapper stays alive until the native call returns. The
 * public constructors start from a ColorSpace dictionary string, may set the type, and then add
 * the object to the soup if one is given. Setting IccProfile ties the pieces together: it makes
 * sure the profile is in the soup, switches the type to ICCBased, stores the profile's ID, and
 * then asks the profile to update itself.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf6.Atoms;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// A color space.
	/// </summary>
	[Category("Component"),Description("A color space.")]
	public class ColorSpace : IndirectObject
	{
		internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>
		/// ColorSpace constructor.
		/// </summary>
		[Category("Settings"),Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup) : base("<</Type/ColorSpace>>")
		{
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// ColorSpace constructor.
		/// </summary>
		[Category("Settings"),Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base("<</Type/ColorSpace>>")
		{
			// The type is applied before soup.Add, so the Atom is already replaced when the object
			// is added.
			SetColorSpaceType(type);
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// The type of color space.
		/// </summary>
		[Category("Settings"),Description("The type of color space.")]
		public virtual string Space
		{
			get {return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0));}
		}


		/// <summary>
		/// Any name associated with the color space.
		/// </summary>
		[Category("Settings"),Description("Any name associated with the color space.")]
		public virtual string Name
		{
			get {return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0));}
		}

		/// <summary>
		/// The number of color components in the color space.
		/// </summary>
		[Category("Settings"),Description("The number of color components in the color space.")]
		public int Components
		{
			get {return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0));}
		}

		/// <summary>
		/// The type of color space.
		/// </summary>
		[Category("Settings"),Description("The type of color space.")]
		public ColorSpaceType ColorSpaceType
		{
			get {return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0));}
			set
			{
				// The current type is read back from the native object, and the Atom is rebuilt
				// only when the new type differs from it.
				if (value != this.ColorSpaceType)
					SetColorSpaceType(value);
			}
		}
		
		/// <summary>
		/// Any ICC Color Profile associated with this color space.
		/// </summary>
		[Category("Settings"),Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile 
		{
			get 
			{
				// Outside a soup there is nothing to look the ID up in, so the result is null; the
				// 'as' cast also gives null when the stored ID names something other than an
				// IccProfile.
				if (mObjects != null)
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile;
				return null;
			}
			set 
			{
				// Object.Equals copes with null on either side, so assigning the profile that is
				// already set does nothing.
				if (Object.Equals(value, this.IccProfile))
					return;
				if (mObjects == null)
					throw PDFException.Create(Atom.k_icc);
				int id;
				// A profile not yet in the soup is added and gets its new ID; one already present
				// keeps its own ID.
				if (!mObjects.Contains(value))
					id = mObjects.Add(value);
				else
					id = value.ID;
				// The type must be ICCBased before the profile ID is stored; the profile is then
				// read back through the getter, and a false result from UpdateProfile throws.
				this.ColorSpaceType = ColorSpaceType.ICCBased;
				mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, id);
				if (!this.IccProfile.UpdateProfile())
					throw PDFException.Create(Atom.k_icc);
				GC.KeepAlive(this);
			}
		}	

		/// <summary>
		/// The three Device types become plain NameAtoms, while the other types are parsed with
		/// Atom.FromString; any value not listed falls back to DeviceRGB.
		/// </summary>
		internal void SetColorSpaceType(ColorSpaceType type)
		{
			switch (type)
			{
				case ColorSpaceType.DeviceGray: Atom = new NameAtom(Atom.k_nameDeviceGray); break;
				case ColorSpaceType.DeviceRGB: Atom = new NameAtom(Atom.k_nameDeviceRGB); break;
				case ColorSpaceType.DeviceCMYK: Atom = new NameAtom(Atom.k_nameDeviceCMYK); break;
				case ColorSpaceType.CalGray: Atom = Atom.FromString(Atom.k_nameCalGray); break;
				case ColorSpaceType.CalRGB: Atom = Atom.FromString(Atom.k_nameCalRGB); break;
				case ColorSpaceType.ICCBased: Atom = Atom.FromString(Atom.k_nameICCBased); break;
				case ColorSpaceType.Lab: Atom = Atom.FromString(Atom.k_nameLab); break;
				case ColorSpaceType.Indexed: Atom = Atom.FromString(Atom.k_nameIndexed); break;
				case ColorSpaceType.Pattern: Atom = Atom.FromString(Atom.k_namePattern); break;
				case ColorSpaceType.Separation: Atom = Atom.FromString(Atom.k_nameSeparation); break;
				case ColorSpaceType.DeviceN: Atom = Atom.FromString(Atom.k_nameDeviceN); break;
				default: Atom = new NameAtom(Atom.k_nameDeviceRGB); break;
			}
		}

		/// <summary>
		/// Hides the base MakeArray so callers get a ColorSpace[] typed through the generic helper.
		/// </summary>
		internal static new ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects);
		}
	}
}
