using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Objects
{
#region ColorSpace
	/// <summary>
	/// <para>Represents a color space for drawing with a pen (pens have a ColorSpace
	/// property), but which is also used in the PDF structure for colored items such as
	/// images and shadings.</para>
	/// <para>There are currently 11 constant color types: <strong>DeviceGray</strong>,
	/// <strong>DeviceRGB</strong>, <strong>DeviceCMYK</strong>, <strong>CalGray</strong>,
	/// <strong>CalRGB</strong>, <strong>Lab</strong>, <strong>ICCBased</strong>,
	/// <strong>Indexed</strong>, <strong>Pattern</strong>, <strong>Separation</strong>
	/// and <strong>DeviceN</strong>.</para>
	/// </summary>
	[Category("Component"),
	Description("A color space.")]
	public class ColorSpace
		: IndirectObject
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mWhitePoint;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mBlackPoint;

		/// <summary>
		/// Wraps an existing native object that belongs to the given soup; nothing is added to the
		/// soup here.
		/// </summary>
		internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Constructs a default ColorSpace.
		/// </summary>
		/// <param name="soup">Optional: The soup to add this color space to. A
		/// new soup is not necessary since color spaces may be shared safely
		/// between them.</param>
		[Category("Settings"),
		Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup)
			: base("DeviceRGB")
		{
			// A null soup is allowed. The color space then stays detached and has no soup to
			// resolve IDs against.
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// Constructs a ColorSpace of the specified type.
		/// </summary>
		/// <param name="soup">Optional: The soup to add this color space to. A
		/// new soup is not necessary since color spaces may be shared safely
		/// between them.</param>
		/// <param name="type">The type of the new ColorSpace.</param>
		[Category("Settings"),
		Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup, ColorSpaceType type)
			: base("DeviceRGB")
		{
			// The type is set before the object joins a soup, so the soup never holds it while it
			// still carries the default DeviceRGB atom.
			SetColorSpaceType(type);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// <para>The type of color space. One of the following:</para>
		/// <list type="bullet">
		///   <item><description><strong>DeviceGray</strong></description></item>
		///   <item><description><strong>DeviceRGB</strong></description></item>
		///   <item><description><strong>DeviceCMYK</strong></description></item>
		///   <item><description><strong>CalGray</strong></description></item>
		///   <item><description><strong>CalRGB</strong></description></item>
		///   <item><description><strong>Lab</strong></description></item>
		///   <item><description><strong>ICCBased</strong></description></item>
		///   <item><description><strong>Indexed</strong></description></item>
		///   <item><description><strong>Pattern</strong></description></item>
		///   <item><description><strong>Separation</strong></description></item>
		///   <item><description><strong>DeviceN</strong></description></item>
		/// </list>
		/// </summary>
		/// <seealso cref="WebAlvetor.ABCpdf9.Atoms.Atom"/>
		[Category("Settings"),
		Description("The type of color space.")]
		virtual public string Space
		{
			get
			{
				// KeepAlive holds this wrapper until the native call returns, so a finalizer
				// cannot release the native object mid-call.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0));
			}
		}

		/// <summary>
		/// The name of the ColorSpace in the color space resource dictionary.
		/// </summary>
		/// <seealso cref="WebAlvetor.ABCpdf9.Atoms.ResourceAtom"/>
		[Category("Settings"),
		Description("Any name associated with the color space.")]
		virtual public string Name
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0));
			}
		}

		/// <summary>
		/// The number of color components in the color space. Note that this does
		/// not include Alpha.
		/// </summary>
		[Category("Settings"),
		Description("The number of color components in the color space.")]
		public int Components
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0));
			}
		}

		/// <summary>
		/// The type of color space.
		/// </summary>
		/// <seealso cref="WebAlvetor.ABCpdf9.Atoms.Atom"/>
		[Category("Settings"),
		Description("The type of color space.")]
		public ColorSpaceType ColorSpaceType
		{
			get
			{
				// The native layer reports the type as an integer, which is cast straight to the
				// enum without a range check.
				return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0));
			}
			set
			{
				// Assigning the current type is a no-op. This keeps the atom, and any parameters
				// it already holds, from being rebuilt.
				if (value == ColorSpaceType)
				{
					return;
				}
				SetColorSpaceType(value);
			}
		}

		/// <summary>
		/// The ICC profile used to define this color space if its Space property is <strong>ICCBased</strong>.
		/// </summary>
		[Category("Settings"),
		Description("Any ICC Color Profile associated with this color space.")]
		virtual public IccProfile IccProfile
		{
			get
			{
				// With no soup, a profile ID cannot be resolved, so null is returned. A
				// non-profile object at that ID also yields null.
				if (mObjects != null)
				{
					return (mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile);
				}
				return null;
			}
			set
			{
				// Object.Equals also covers both sides being null, so clearing an absent profile
				// does nothing.
				if (Object.Equals(value, IccProfile))
				{
					return;
				}
				// A detached color space cannot refer to a profile by ID, so a soup is required
				// before a profile is attached.
				if (mObjects == null)
				{
					throw PDFException.Create("The ID of this color space is not currently set. This may be because it is not yet part of an ObjectSoup.");
				}
				int vID;
				// A profile from outside this soup is added first so that it gets an ID. One
				// already present keeps its own ID.
				if (!mObjects.Contains(value))
				{
					vID = mObjects.Add(value);
				}
				else
				{
					vID = value.ID;
				}
				// The type must be ICCBased before the profile ID is stored, because changing the
				// type replaces the atom.
				ColorSpaceType = ColorSpaceType.ICCBased;
				mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, vID);
				// The profile is read back through the getter, so this checks what the soup now
				// resolves, not the value passed in.
				if (!IccProfile.UpdateProfile())
				{
					throw PDFException.Create("The ICC profile associated with this color space is known.");
				}
				// Holds this wrapper until the native calls above have finished.
				GC.KeepAlive(this);
			}
		}

		//---------------------------------------------------------------------------

		internal void SetColorSpaceType(ColorSpaceType type)
		{
			// Replacing the atom discards any parameters the previous color space array held.
			Atom = Atom.FromString(GetColorSpaceString(type));
		}

		//---------------------------------------------------------------------------

		internal static string GetColorSpaceString(ColorSpaceType type)
		{
			// Any value not listed, including None, maps to DeviceRGB, so this method never
			// returns an unusable name.
			switch (type)
			{
				case ColorSpaceType.DeviceGray:
					return "DeviceGray";
				case ColorSpaceType.DeviceRGB:
					return "DeviceRGB";
				case ColorSpaceType.DeviceCMYK:
					return "DeviceCMYK";
				case ColorSpaceType.CalGray:
					return "CalGray";
				case ColorSpaceType.CalRGB:
					return "CalRGB";
				case ColorSpaceType.ICCBased:
					return "ICCBased";
				case ColorSpaceType.Lab:
					return "Lab";
				case ColorSpaceType.Indexed:
					return "Indexed";
				case ColorSpaceType.Pattern:
					return "Pattern";
				case ColorSpaceType.Separation:
					return "Separation";
				case ColorSpaceType.DeviceN:
					return "DeviceN";
				default:
					return "DeviceRGB";
			}
		}

		//---------------------------------------------------------------------------

		internal static ColorSpaceType GetColorSpaceType(IndirectObject io, Atom type)
		{
			// The atom may be an indirect reference, so it is resolved before its kind is tested.
			type = io.Resolve(type);
			if (type is ArrayAtom)
			{
				ArrayAtom a = (ArrayAtom)type;
				// In array form the family is the first element, e.g. [/ICCBased 12 0 R]. An empty
				// array gives null, which falls through to None.
				type = a.Count > 0 ? io.Resolve(a[0]) : null;
				string vString = Atom.GetName(type);
				if (!string.IsNullOrEmpty(vString) && vString != null)
				{
					// Switching on length, then on the first character, avoids comparing every
					// name; each branch still does an exact comparison.
					switch (vString.Length)
					{
						case 7:
							switch (vString[0])
							{
								case 'C':
									if (vString == "CalGray")
										return ColorSpaceType.CalGray;
									break;
								case 'I':
									if (vString == "Indexed")
										return ColorSpaceType.Indexed;
									break;
								case 'P':
									if (vString == "Pattern")
										return ColorSpaceType.Pattern;
									break;
								case 'D':
									if (vString == "DeviceN")
										return ColorSpaceType.DeviceN;
									break;
							}
							break;
						case 6:
							if (vString == "CalRGB")
								return ColorSpaceType.CalRGB;
							break;
						case 8:
							if (vString == "ICCBased")
								return ColorSpaceType.ICCBased;
							break;
						case 3:
							if (vString == "Lab")
								return ColorSpaceType.Lab;
							break;
						case 10:
							if (vString == "Separation")
								return ColorSpaceType.Separation;
							break;
					}
				}
			}
			else
			{
				// Only the three device families appear as a bare name here. Other bare names,
				// such as Pattern, return None.
				if (type is NameAtom)
				{
					string vString = Atom.GetName(type);
					if (!string.IsNullOrEmpty(vString))
					{
						if (vString == "DeviceGray")
							return ColorSpaceType.DeviceGray;
						else if (vString == "DeviceRGB")
							return ColorSpaceType.DeviceRGB;
						else if (vString == "DeviceCMYK")
							return ColorSpaceType.DeviceCMYK;
					}
				}
			}
			// None means the atom did not match any recognised family.
			return ColorSpaceType.None;
		}

		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Each ID is resolved against the soup and typed as ColorSpace.
			return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects);
		}
	}
	#endregion ColorSpace
}
