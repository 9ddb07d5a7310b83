/*
 * Wraps a PDF color space whose form is set by replacing its Atom according to a ColorSpaceType.
 * The public constructors build the object from an atom string and may set the type. Only then do
 * they add it to the soup, when one is given. Setting IccProfile puts the profile in the soup if
 * needed, switches the type to ICCBased, stores the profile's ID and asks the profile to update
 * itself, throwing if it cannot.
 */
using System;
using System.IO;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.am;

namespace WebAlvetor.ABCpdf8.Objects
{
	[Category("Component"), Description("A color space.")] 
	public class ColorSpace : IndirectObject
	{
		internal ColorSpace(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, (ObjectSoup)objects)
		{ 
		}

		[Category("Settings"), Description("ColorSpace constructor.")] 
		public ColorSpace(ObjectSoup soup): base(am.bkj(1512965811))
		{
			// add to soup, soup might be null
			if (soup!=null) soup.Add(this);
		}

		[Category("Settings"), Description("ColorSpace constructor.")] 
		public ColorSpace(ObjectSoup soup, WebAlvetor.ABCpdf8.Objects.ColorSpaceType type): base(am.bkj(1512965811))
		{
			// set up color space type
			SetColorSpaceType(type);

			// add to soup, soup might be null
			if (soup!=null) soup.Add(this);
		}

		[Category("Settings"), Description("The type of color space.")] 
		public virtual string Space
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0)); }
		}
		[Category("Settings"), Description("Any name associated with the color space.")] 
		public virtual string Name
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0)); }
		}
		[Category("Settings"), Description("The number of color components in the color space.")] 
		public int Components
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0)); }
		}

		[Category("Settings"), Description("The type of color space.")] 
		public ColorSpaceType ColorSpaceType
		{
			get { return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0)); }
			set
			{
				// SetColorSpaceType assigns a new Atom, so this check keeps the current one when
				// the type is unchanged.
				if (value!=ColorSpaceType) SetColorSpaceType(value); 
			}
		}

		[Category("Settings"), Description("Any ICC Color Profile associated with this color space.")] 
		public virtual IccProfile IccProfile
		{
			get 
			{
				if (mObjects!=null) return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile; 
				return null;
			}
			set
			{
				// Setting the current profile again does nothing; Object.Equals also treats two
				// nulls as equal.
				if (Object.Equals(value, IccProfile)) return;
				// A soup is needed to hold the profile.
				if (mObjects==null) throw PDFException.Create(am.bkj(1512965248));

				// add as indirect object
				int add;
				// A profile already in the soup keeps its ID; otherwise Add returns the new one.
				if (!mObjects.Contains(value))
					add=mObjects.Add(value);
				else
					add=value.ID;
				// The type is changed first and the profile ID is written afterwards, onto the
				// object as it stands after that change.
				ColorSpaceType=ColorSpaceType.ICCBased;
				mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, add);
				{
					// The profile is read back through the stored ID before UpdateProfile is
					// called on it.
					if (!IccProfile.UpdateProfile()) throw PDFException.Create(am.bkj(1512965194));
				}
				GC.KeepAlive(this);
			}
		}

		internal void SetColorSpaceType(WebAlvetor.ABCpdf8.Objects.ColorSpaceType type)
		{
			// Device spaces become plain name atoms; the others are parsed from strings by
			// Atom.FromString.
			switch (type)
			{
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.DeviceGray:		Atom=new WebAlvetor.ABCpdf8.Atoms.NameAtom(am.bkj(1512979277)); return;
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.DeviceRGB:		Atom=new WebAlvetor.ABCpdf8.Atoms.NameAtom(am.bkj(1512979282)); return;
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.DeviceCMYK:		Atom=new WebAlvetor.ABCpdf8.Atoms.NameAtom(am.bkj(1512979234)); return;
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.CalGray:		Atom=WebAlvetor.ABCpdf8.Atoms.Atom.FromString(am.bkj(1512965126)); return;
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.CalRGB:			Atom=WebAlvetor.ABCpdf8.Atoms.Atom.FromString(am.bkj(1512965595)); return;
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.ICCBased:		Atom=WebAlvetor.ABCpdf8.Atoms.Atom.FromString(am.bkj(1512965413)); return;
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.Lab:			Atom=WebAlvetor.ABCpdf8.Atoms.Atom.FromString(am.bkj(1512965388)); return;
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.Indexed:		Atom=WebAlvetor.ABCpdf8.Atoms.Atom.FromString(am.bkj(1512979164)); return;
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.Pattern:		Atom=WebAlvetor.ABCpdf8.Atoms.Atom.FromString(am.bkj(1512978989)); return;
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.Separation:		Atom=WebAlvetor.ABCpdf8.Atoms.Atom.FromString(am.bkj(1512978953)); return;
				case WebAlvetor.ABCpdf8.Objects.ColorSpaceType.DeviceN:		Atom=WebAlvetor.ABCpdf8.Atoms.Atom.FromString(am.bkj(1512979428)); return;
				// Unknown types get the same name as DeviceRGB.
				default:														Atom=new WebAlvetor.ABCpdf8.Atoms.NameAtom(am.bkj(1512979282)); return;
			}
		}
		/// <summary>
		/// Maps each ID to its ColorSpace wrapper in the given soup.
		/// </summary>
		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects); } 
	}
}
