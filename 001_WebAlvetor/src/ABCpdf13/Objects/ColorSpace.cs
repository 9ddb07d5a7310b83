/*
 * Wraps a PDF color-space object. Most reads go to native properties of the underlying object,
 * while setting the type replaces the whole atom with a fixed string for that type. White and
 * black points are parsed lazily into cached XColor values. Each cached value registers a change
 * handler that calls SetWhitePoint or SetBlackPoint, and the setters detach stale caches. Static
 * helpers map a type to its atom string and classify an atom, either a bare name or an array led
 * by a name, back to a type. BaseColorSpaceType and RootColorSpaceType use that classification for
 * Indexed spaces.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// An Acrobat ColorSpace Object.
	/// </summary>
	[Category("Component")]
	[Description("A color space.")]
	public partial class ColorSpace : IndirectObject, IEquatable<ColorSpace>
	{
		/// <summary>
		/// Null until the first successful read of WhitePoint. The setter clears it whenever it
		/// receives null or a different instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mWhitePoint;

		/// <summary>
		/// Cache for BlackPoint, kept under the same rules as mWhitePoint.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mBlackPoint;

		/// <summary>
		/// Wraps an existing native object that is already held in the given soup.
		/// </summary>
		internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Create a blank <see cref="T:WebAlvetor.ABCpdf.Objects.ColorSpace" />.
		/// </summary>
		/// <remarks><para>Use the <see cref="M:WebAlvetor.ABCpdf.Objects.ObjectSoup.Add(WebAlvetor.ABCpdf.Objects.IndirectObject)" /> function to add a new Color Space to the store.</para><para>Defaults to a DeviceRGB Color Space.</para></remarks>
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup) : base(am.bkj(1512965811))
		{
			// A null soup is accepted; the object then stays outside any store until it is added.
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// Create a blank <see cref="T:WebAlvetor.ABCpdf.Objects.ColorSpace" />.
		/// </summary>
		/// <remarks><para>Use the <see cref="M:WebAlvetor.ABCpdf.Objects.ObjectSoup.Add(WebAlvetor.ABCpdf.Objects.IndirectObject)" /> function to add a new Color Space to the store.</para></remarks>
		/// <param name="type">The type of Color Space to be created.</param>
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base(am.bkj(1512965811))
		{
			// The atom is replaced before the object is added, so the stored object starts with
			// the requested type. Without this it would keep the base-constructor string, which is
			// the same one GetColorSpaceString returns for DeviceRGB.
			SetColorSpaceType(type);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// Test whether the two ColorSpaces are the same.
		/// </summary>
		/// <param name="other">The ColorSpace to compare this ColorSpace to.</param>
		/// <returns>True if they are the same, False if they are not.</returns>
		[Category("Settings")]
		[Description("Test whether the two ColorSpaces are the same.")]
		public bool Equals(ColorSpace other)
		{
			// Comparison is delegated to IndirectObject, so two wrappers are equal when the base
			// class treats their indirect objects as the same.
			return base.Equals((IndirectObject)other);
		}

		/// <summary>
		/// The ColorSpace's type of color as a string.
		/// </summary>
		[Category("Settings")]
		[Description("The type of color space.")]
		[Obsolete("Use 'ColorSpace.ColorSpaceType' instead.")]
		public virtual string Space
		{
			get
			{
				string inAString = mIndirectObject.get_PropString(ObjectMethod.Space, 0);
				// Keeps this wrapper reachable until the native property read has returned.
				System.GC.KeepAlive(this);
				return inAString;
			}
		}

		/// <summary>
		/// Any name Adobe Reader uses for this color space when displaying the document.
		/// </summary>
		/// <value>The name to be used by Adobe Reader.</value>
		[Category("Settings")]
		[Description("Any name associated with the color space.")]
		public virtual string Name
		{
			get
			{
				string inAString = mIndirectObject.get_PropString(ObjectMethod.Name, 0);
				System.GC.KeepAlive(this);
				return inAString;
			}
		}

		/// <summary>
		/// The number of color components ABCpdf expects to use for this color space.
		/// </summary>
		[Category("Settings")]
		[Description("The number of color components in the color space.")]
		public int Components
		{
			get
			{
				int result = mIndirectObject.get_PropInt32(ObjectMethod.Components, 0);
				System.GC.KeepAlive(this);
				return result;
			}
		}

		[Category("Settings")]
		[Description("The type of color space.")]
		public ColorSpaceType ColorSpaceType
		{
			get
			{
				int result = mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0);
				System.GC.KeepAlive(this);
				// The native integer is cast directly, so a value outside the enum passes through
				// unchanged.
				return (ColorSpaceType)result;
			}
			set
			{
				// The setter rebuilds only on a real change. SetColorSpaceType replaces the entire
				// atom, which would discard entries such as a palette or calibration dictionary.
				if (value != ColorSpaceType)
				{
					SetColorSpaceType(value);
				}
			}
		}

		[Category("Settings")]
		[Description("The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.")]
		public ColorSpaceType BaseColorSpaceType
		{
			get
			{
				ColorSpaceType colorSpaceType = ColorSpaceType;
				if (colorSpaceType != ColorSpaceType.Indexed)
				{
					return colorSpaceType;
				}
				// Element 1 of an Indexed array is its base space. A base written as a name goes
				// through GetColorSpaceType's name branch and an array base through its array
				// branch. Anything else yields None.
				return GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
			}
		}

		internal ColorSpaceType RootColorSpaceType
		{
			get
			{
				// Collapses the type to a family: calibrated spaces map to their device
				// counterparts, ICCBased to the profile's alternate, and Indexed to its base. The
				// Indexed case does not look further than one level. Unlisted values such as None
				// fall back to DeviceRGB.
				return ColorSpaceType switch
				{
					ColorSpaceType.DeviceGray => ColorSpaceType.DeviceGray, 
					ColorSpaceType.DeviceRGB => ColorSpaceType.DeviceRGB, 
					ColorSpaceType.DeviceCMYK => ColorSpaceType.DeviceCMYK, 
					ColorSpaceType.CalGray => ColorSpaceType.DeviceGray, 
					ColorSpaceType.CalRGB => ColorSpaceType.DeviceRGB, 
					ColorSpaceType.ICCBased => IccProfile.AlternateColorSpaceType, 
					ColorSpaceType.Lab => ColorSpaceType.Lab, 
					ColorSpaceType.Indexed => GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1))), 
					ColorSpaceType.Pattern => ColorSpaceType.Pattern, 
					ColorSpaceType.Separation => ColorSpaceType.Separation, 
					ColorSpaceType.DeviceN => ColorSpaceType.DeviceN, 
					_ => ColorSpaceType.DeviceRGB, 
				};
			}
		}

		/// <summary>
		/// The White Point for the Color Space specified in CIE 1931 XYZ space.
		/// </summary>
		[Category("Settings")]
		[Description("The white point for the color space specified in CIE 1931 XYZ space.")]
		public XColor WhitePoint
		{
			get
			{
				// The stored info is parsed only if it starts with the expected prefix and parses
				// as an array. Otherwise the cache stays null, the getter returns null, and the
				// next read tries again.
				if (mWhitePoint == null)
				{
					string info = GetInfo(am.bkj(1512965760));
					if (info.StartsWith(am.bkj(1512969525)) && Atom.FromString(info) is ArrayAtom inArrayAtom)
					{
						mWhitePoint = XColor.FromArrayAtom(inArrayAtom);
						mWhitePoint.ColorSpace = ColorOperatorType.ColorSpace;
						// The handler receives this instance as its second argument, so the lambda
						// captures nothing. Changes to the returned XColor call SetWhitePoint with
						// the edited color.
						mWhitePoint.SetOnChangeHandler((XColor arg1, object arg2) => ((ColorSpace)arg2).SetWhitePoint(arg1), this);
					}
				}
				return mWhitePoint;
			}
			set
			{
				if (value != null)
				{
					ColorSpaceType colorSpaceType = ColorSpaceType;
					// Only CalGray, CalRGB and Lab accept a white point. A null value skips this
					// check, so a point can be cleared on any type.
					if (colorSpaceType != ColorSpaceType.CalGray && colorSpaceType != ColorSpaceType.CalRGB && colorSpaceType != ColorSpaceType.Lab)
					{
						throw new ArgumentException(am.bkj(1512965739));
					}
					// Detaching the handler stops a stale cached color from writing back. Passing
					// the cached instance itself keeps both the cache and its handler.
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
				// Only a three-component color is written. A null value or a color with any other
				// count stores the fixed clearing string instead, so a two-component value is
				// cleared rather than rejected. The value is not cached; the next read parses the
				// stored info into a fresh XColor.
				if (value != null && value.Components.Count == 3)
				{
					SetInfo(am.bkj(1512965719), value.ToArrayAtom().ToString());
				}
				else
				{
					SetInfo(am.bkj(1512965719), am.bkj(1512965689));
				}
			}
		}

		/// <summary>
		/// The Black Point for the Color Space specified in CIE 1931 XYZ space.
		/// </summary>
		[Category("Settings")]
		[Description("The black point for the color space specified in CIE 1931 XYZ space.")]
		public XColor BlackPoint
		{
			get
			{
				if (mBlackPoint == null)
				{
					string info = GetInfo(am.bkj(1512965658));
					if (info.StartsWith(am.bkj(1512969525)) && Atom.FromString(info) is ArrayAtom inArrayAtom)
					{
						mBlackPoint = XColor.FromArrayAtom(inArrayAtom);
						mBlackPoint.ColorSpace = ColorOperatorType.ColorSpace;
						mBlackPoint.SetOnChangeHandler((XColor arg1, object arg2) => ((ColorSpace)arg2).SetBlackPoint(arg1), this);
					}
				}
				return mBlackPoint;
			}
			set
			{
				if (value != null)
				{
					ColorSpaceType colorSpaceType = ColorSpaceType;
					// Same type restriction as the white point: only CalGray, CalRGB and Lab, and
					// null bypasses the check.
					if (colorSpaceType != ColorSpaceType.CalGray && colorSpaceType != ColorSpaceType.CalRGB && colorSpaceType != ColorSpaceType.Lab)
					{
						throw new ArgumentException(am.bkj(1512966125));
					}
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
				// As with the white point, only a three-component color is stored. Any other value
				// writes an empty string.
				if (value != null && value.Components.Count == 3)
				{
					SetInfo(am.bkj(1512966057), value.ToArrayAtom().ToString());
				}
				else
				{
					SetInfo(am.bkj(1512966067), string.Empty);
				}
			}
		}

		/// <summary>
		/// The Gamma for the Color Space.
		/// </summary>
		[Category("Settings")]
		[Description("The gamma correction for the color space.")]
		public Atom Gamma
		{
			get
			{
				// The calibration dictionary sits at index 1 of the color-space array. If it is
				// missing, or the entry is of the wrong kind, the cast yields null.
				DictAtom dictAtom = Resolve(Atom.GetItem(Atom, 1)) as DictAtom;
				Atom item = Resolve(Atom.GetItem(dictAtom, am.bkj(1512966041)));
				if (ColorSpaceType == ColorSpaceType.CalGray)
				{
					// CalGray stores gamma as one number; other types are read as an array, as
					// CalRGB uses.
					return item as NumAtom;
				}
				return item as ArrayAtom;
			}
			set
			{
				if (value != null)
				{
					ColorSpaceType colorSpaceType = ColorSpaceType;
					// The type is checked first, and then the atom kind must match it: a number
					// for CalGray, an array for CalRGB.
					if (colorSpaceType != ColorSpaceType.CalGray && colorSpaceType != ColorSpaceType.CalRGB)
					{
						throw new ArgumentException(am.bkj(1512966037));
					}
					if (colorSpaceType == ColorSpaceType.CalGray && !(value is NumAtom))
					{
						throw new ArgumentException(am.bkj(1512965969));
					}
					if (colorSpaceType == ColorSpaceType.CalRGB && !(value is ArrayAtom))
					{
						throw new ArgumentException(am.bkj(1512965908));
					}
					// Gamma is passed to SetInfo as the atom's text form.
					SetInfo(am.bkj(1512965294), value.ToString());
				}
				else
				{
					SetInfo(am.bkj(1512965311), string.Empty);
				}
			}
		}

		/// <summary>
		/// Any ICC Color Profile associated with this Color Space.
		/// </summary>
		/// <value>The ICC Color Profile associated with this Color Space, or null.</value>
		/// <remarks><para>An ICC Color Profile which uses one of the device spaces, DeviceRGB, DeviceGray, or DeviceCMYK, is interchangeable with those device spaces.</para></remarks>
		[Category("Settings")]
		[Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile
		{
			get
			{
				// Without a soup there is nothing to look the profile id up in, so the result is
				// null.
				if (mObjects != null)
				{
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile;
				}
				return null;
			}
			set
			{
				// Assigning the current profile returns early, so the type is not reset and the
				// profile is not reprocessed.
				if (object.Equals(value, IccProfile))
				{
					return;
				}
				if (mObjects == null)
				{
					throw PDFException.Create(am.bkj(1512965248));
				}
				int id;
				// A profile not yet in this soup is added, and the id returned by Add is used. A
				// profile already present keeps its own ID.
				if (!mObjects.Contains(value))
				{
					id = mObjects.Add(value);
				}
				else
				{
					id = value.ID;
				}
				// Switching to ICCBased first means a non-ICC space has its atom rebuilt before
				// the profile id is written. If UpdateProfile then fails, the new type and id are
				// already in place when the exception is raised.
				ColorSpaceType = ColorSpaceType.ICCBased;
				mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, id);
				if (!IccProfile.UpdateProfile())
				{
					throw PDFException.Create(am.bkj(1512965194));
				}
				System.GC.KeepAlive(this);
			}
		}

		internal void SetColorSpaceType(ColorSpaceType type)
		{
			// The previous atom and all of its parameters are replaced.
			Atom = Atom.FromString(GetColorSpaceString(type));
		}

		internal static string GetColorSpaceString(ColorSpaceType type)
		{
			// An unrecognised type falls back to the same string used for DeviceRGB, matching the
			// base-constructor default.
			return type switch
			{
				ColorSpaceType.DeviceGray => am.bkj(1512965154), 
				ColorSpaceType.DeviceRGB => am.bkj(1512965811), 
				ColorSpaceType.DeviceCMYK => am.bkj(1512965168), 
				ColorSpaceType.CalGray => am.bkj(1512965126), 
				ColorSpaceType.CalRGB => am.bkj(1512965595), 
				ColorSpaceType.ICCBased => am.bkj(1512965413), 
				ColorSpaceType.Lab => am.bkj(1512965388), 
				ColorSpaceType.Indexed => am.bkj(1512979164), 
				ColorSpaceType.Pattern => am.bkj(1512978989), 
				ColorSpaceType.Separation => am.bkj(1512978953), 
				ColorSpaceType.DeviceN => am.bkj(1512979428), 
				_ => am.bkj(1512965811), 
			};
		}

		/// <summary>
		/// The array branch can return only CalGray through DeviceN, and the name branch only the
		/// three device types. The result depends on which form the atom takes as well as on the
		/// name it carries.
		/// </summary>
		internal static ColorSpaceType GetColorSpaceType(IndirectObject io, Atom type)
		{
			type = io.Resolve(type);
			if (type is ArrayAtom arrayAtom)
			{
				// An empty array leaves type null, which ends in None.
				type = (arrayAtom.Count > 0 ? io.Resolve(arrayAtom[0]) : null);
				string name = Atom.GetName(type);
				if (!string.IsNullOrEmpty(name))
				{
					if (name == am.bkj(1512979410))
					{
						return ColorSpaceType.CalGray;
					}
					if (name == am.bkj(1512979354))
					{
						return ColorSpaceType.CalRGB;
					}
					if (name == am.bkj(1512979351))
					{
						return ColorSpaceType.ICCBased;
					}
					if (name == am.bkj(1512979302))
					{
						return ColorSpaceType.Lab;
					}
					if (name == am.bkj(1512979372))
					{
						return ColorSpaceType.Indexed;
					}
					if (name == am.bkj(1512979390))
					{
						return ColorSpaceType.Pattern;
					}
					if (name == am.bkj(1512979324))
					{
						return ColorSpaceType.Separation;
					}
					if (name == am.bkj(1512979336))
					{
						return ColorSpaceType.DeviceN;
					}
				}
			}
			else if (type is NameAtom)
			{
				string name2 = Atom.GetName(type);
				if (!string.IsNullOrEmpty(name2))
				{
					if (name2 == am.bkj(1512979277))
					{
						return ColorSpaceType.DeviceGray;
					}
					if (name2 == am.bkj(1512979282))
					{
						return ColorSpaceType.DeviceRGB;
					}
					if (name2 == am.bkj(1512979234))
					{
						return ColorSpaceType.DeviceCMYK;
					}
				}
			}
			// Returned for null, dictionaries, numbers and unrecognised names.
			return ColorSpaceType.None;
		}

		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Builds typed ColorSpace wrappers for the given ids through the generic
			// IndirectObject helper.
			return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects);
		}
	}
}
