using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// Represents a color space as defined by the pdf standard.
	/// </summary>
	[Category("Component"), Description("A color space.")]
	public class ColorSpace : IndirectObject, IEquatable<ColorSpace>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mWhitePoint;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mBlackPoint;

		internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Initializes a new instance 
		/// of the ColorSpace class.
		/// </summary>
		/// <param name="soup">The PDF object collection to which this colorspace
		/// will be added. Passing a null value for this parameter will create a 'floating'
		/// colorspace that is unassociated with any collection.
		/// </param>
		[Category("Settings"), Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup)
			: base(am.bkj(1512965811))
		{
			// A null collection leaves the colour space floating and unregistered.
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// Initializes a new instance 
		/// of the ColorSpace class with the specified Color Space Type.
		/// </summary>
		/// <param name="soup">The PDF object collection to which this colorspace
		/// will be added. Passing a null value for this parameter will create a 'floating'
		/// colorspace that is unassociated with any collection.
		/// </param>
		/// <param name="type">The type of the color space.</param>
		[Category("Settings"), Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup, ColorSpaceType type)
			: base(am.bkj(1512965811))
		{
			// The type is set before the object is added to the collection, so it is added already
			// holding that type.
			SetColorSpaceType(type);

			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// This method is part of the standard .NET IEquatable interface providing a
		/// type-safe comparison of color spaces.
		/// </summary>
		/// <param name="other">The other ColorSpace to test for equality.
		/// </param>
		[Category("Settings"), Description("Test whether the two ColorSpaces are the same.")]
		public bool Equals(ColorSpace other)
		{
			// Equality is the base object equality; no colour space fields are compared.
			return base.Equals(other);
		}

		/// <summary>
		/// [OBSOLETED] Please use the ColorSpaceType property instead. Gets the type of color space or its name.
		/// </summary>
		/// <remarks>
		/// This property returns the type of color space type with the 'Pattern' value
		/// having the highest precedence. For example if both color space is the Pattern
		/// color space with a white color space for the underlying representation of
		/// pattern color then the string returned will be 'Pattern'. <b>This property has been obsoleted
		/// because the return type has been confusingly reused to mean first the type of a color space
		/// but if it didn't have a type then it gave its name.</b>
		/// </remarks>
		/// <seealso cref="Name"/>
		/// <seealso cref="ColorSpaceType"/>
		[Category("Settings"), Description("The type of color space.")]
		[Obsolete("Use 'ColorSpace.ColorSpaceType' instead.")]
		public virtual String Space
		{
			get
			{
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropString(ObjectMethod.@Space, 0));
			}
		}

		/// <summary>
		/// Any name associated with the color space.
		/// </summary>
		/// <seealso cref="Space"/>
		[Category("Settings"), Description("Any name associated with the color space.")]
		public virtual String Name
		{
			get
			{
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropString(ObjectMethod.@Name, 0));
			}
		}

		/// <summary>
		/// The number of color components in the color space. This is the same
		/// as the number of component values in a color that uses this color space.
		/// Patterns and separations both have 1 component regardless of the underlying
		/// color representation.
		/// </summary>
		[Category("Settings"), Description("The number of color components in the color space.")]
		public int Components
		{
			get
			{
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.@Components, 0));
			}
		}

		/// <summary>
		/// The type of color space.
		/// </summary>
		[Category("Settings"), Description("The type of color space.")]
		public ColorSpaceType ColorSpaceType
		{
			get
			{
				return XUtils.KeepAlive(this, (ColorSpaceType)this.mIndirectObject.get_PropInt32(ObjectMethod.@ColorSpaceType, 0));
			}
			set
			{
				// Only rebuilds the atom on a real change, so setting the current type keeps
				// existing parameters.
				if (value != ColorSpaceType)
					SetColorSpaceType(value);
			}
		}

		/// <summary>
		/// The underlying color space.
		/// </summary>
		[Category("Settings"), Description("The base type of color space. For non-indexed color spaces " +
			"this will always be the same as the ColorSpaceType.")]
		public ColorSpaceType BaseColorSpaceType
		{
			get
			{
				ColorSpaceType type = ColorSpaceType;
				switch (type)
				{
					case ColorSpaceType.Indexed:
						{
							// For an indexed space the base space is the second element of the
							// array, so only one level is unwrapped here.
							return GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
						}
					default:
						{
							return type;
						}
				}
			}
		}

		/// <summary>
		/// The color space type of the recursive lowest color space. For the purposes of drawing
		/// the ultimately color space must be Pattern, Separation, DeviceGray, DeviceRGB or DeviceCMYK.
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
					// ICC-based spaces report the type of their profile's alternate space, so this
					// needs an attached profile.
					case ColorSpaceType.ICCBased: return IccProfile.AlternateColorSpaceType;
					case ColorSpaceType.Lab: return ColorSpaceType.Lab;
					case ColorSpaceType.Indexed:
						{
							Atom baseSpace = Resolve(Atom.GetItem(Atom, 1));
							ColorSpaceType baseType = GetColorSpaceType(this, baseSpace);
							if (baseType == ColorSpaceType.CalGray) return ColorSpaceType.DeviceGray;
							if (baseType == ColorSpaceType.CalRGB) return ColorSpaceType.DeviceRGB;
							if (baseType == ColorSpaceType.ICCBased)
							{
								int n = GetIccComponentCount(this, baseSpace);
								return n == 1 ? ColorSpaceType.DeviceGray : (n == 4 ? ColorSpaceType.DeviceCMYK : ColorSpaceType.DeviceRGB);
							}
							return baseType;
						}
					case ColorSpaceType.Pattern: return ColorSpaceType.Pattern;
					case ColorSpaceType.Separation: return ColorSpaceType.Separation;
					case ColorSpaceType.DeviceN: return ColorSpaceType.DeviceN;
					// Unlisted types are treated as DeviceRGB.
					default: return ColorSpaceType.DeviceRGB;
				}
			}
		}

		/// <summary>
		/// The white point for the color space specified in CIE 1931 XYZ space.
		/// Should only be set for CalRGB, CalGray and Lab color spaces.
		/// </summary>
		[Category("Settings"), Description("The white point for the color space specified in CIE 1931 XYZ space.")]
		public XColor WhitePoint
		{
			get
			{
				// The parsed value is cached; later changes to the stored info are not re-read
				// while the cache is set.
				if (mWhitePoint == null)
				{
					var s = GetInfo(am.bkj(1512965760));
					// Only text that begins as an array is parsed; otherwise the getter returns
					// null.
					var arr = (!s.StartsWith(am.bkj(1512969525))) ? null : Atom.FromString(s) as ArrayAtom;
					if (arr != null)
					{
						mWhitePoint = XColor.FromArrayAtom(arr);
						mWhitePoint.ColorSpace = ColorOperatorType.ColorSpace;
						// Edits made to the returned colour are written back into this space
						// through the change handler.
						mWhitePoint.SetOnChangeHandler((XColor color, object that) => { var cs = that as ColorSpace; if (cs != null) cs.SetInfo(am.bkj(1512965760), cs.mWhitePoint.ToArrayAtom().ToString()); }, this);
					}
				}
				return mWhitePoint;
			}
			set
			{
				if (value != null)
				{
					ColorSpaceType type = ColorSpaceType;
					if ((type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab))
						throw new ArgumentException(am.bkj(1512965739));

					// 'reroute' the old XColor if it has been provided
					if (mWhitePoint != null && !object.ReferenceEquals(value, mWhitePoint))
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
				// Only a three-component value is stored; null or any other component count clears
				// the stored point.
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
		/// The black point for the color space specified in CIE 1931 XYZ space.
		/// Should only be set for CalRGB, CalGray and Lab color spaces.
		/// </summary>
		[Category("Settings"), Description("The black point for the color space specified in CIE 1931 XYZ space.")]
		public XColor BlackPoint
		{
			get
			{
				// The parsed value is cached; later changes to the stored info are not re-read
				// while the cache is set.
				if (mBlackPoint == null)
				{
					var s = GetInfo(am.bkj(1512965658));
					var arr = (!s.StartsWith(am.bkj(1512969525))) ? null : Atom.FromString(s) as ArrayAtom;
					if (arr != null)
					{
						mBlackPoint = XColor.FromArrayAtom(arr);
						mBlackPoint.ColorSpace = ColorOperatorType.ColorSpace;
						// Edits made to the returned colour are written back into this space
						// through the change handler.
						mBlackPoint.SetOnChangeHandler((XColor color, object that) => { var cs = that as ColorSpace; if (cs != null) cs.SetInfo(am.bkj(1512966148), cs.mBlackPoint.ToArrayAtom().ToString()); }, this);
					}
				}
				return mBlackPoint;
			}
			set
			{
				if (value != null)
				{
					ColorSpaceType type = ColorSpaceType;
					if ((type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab))
						throw new ArgumentException(am.bkj(1512966125));

					// 'reroute' the old XColor if it has been provided
					if (mBlackPoint != null && !object.ReferenceEquals(value, mBlackPoint))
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
				// Only a three-component value is stored; null or any other component count clears
				// the stored point.
				if (value != null && value.Components.Count == 3)
				{
					SetInfo(am.bkj(1512966057), value.ToArrayAtom().ToString());
				}
				else
				{
					SetInfo(am.bkj(1512966067), String.Empty);
				}
			}
		}

		/// <summary>
		/// The gamma correction for the color space. If the color space is 'CalGray'
		/// then a single real number is returned, if it is 'CalRGB' then an array of three
		/// numbers corresponding to the Red, Green and Blue components is returned.
		/// If no gamma correction has been specified then null is returned.
		/// </summary>
		[Category("Settings"), Description("The gamma correction for the color space.")]
		public Atom Gamma
		{
			get
			{
				DictAtom parameters = Resolve(Atom.GetItem(Atom, 1)) as DictAtom;
				Atom value = Resolve(Atom.GetItem(parameters, am.bkj(1512966041)));

				// Returns null when the stored value does not have the form for the current type,
				// such as an array on a CalGray space.
				if (ColorSpaceType == ColorSpaceType.CalGray)
					return value as NumAtom;
				else
					return value as ArrayAtom;
			}
			set
			{
				if (value != null)
				{
					ColorSpaceType type = ColorSpaceType;
					if ((type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB))
						throw new ArgumentException(am.bkj(1512966037));

					// CalGray takes a single number and CalRGB an array, matching what the getter
					// returns.
					if (type == ColorSpaceType.CalGray && !(value is NumAtom))
						throw new ArgumentException(am.bkj(1512965969));

					if (type == ColorSpaceType.CalRGB && !(value is ArrayAtom))
						throw new ArgumentException(am.bkj(1512965908));

					SetInfo(am.bkj(1512965294), value.ToString());
				}
				else
				{
					SetInfo(am.bkj(1512965311), String.Empty);
				}
			}
		}

		/// <summary>
		/// Any ICC Color Profile associated with this color space.
		/// </summary>
		[Category("Settings"), Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile
		{
			get
			{
				// A floating colour space has no collection to look the profile up in, so it
				// returns null.
				if (mObjects != null)
				{
					return mObjects[XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.@ICCProfile, 0))] as IccProfile;
				}
				return null;
			}
			set
			{
				// Assigning the profile already attached does nothing, so the type is not reset.
				if (object.Equals(value, IccProfile))
					return;

				// A floating colour space has no collection to hold the profile, so it cannot take
				// one.
				if (mObjects == null)
                    throw PDFException.Create(am.bkj(1512965248));

				int id;
				// A profile not yet in the collection is added first so its ID can be recorded.
				if (!mObjects.Contains(value))
					id = mObjects.Add(value);
				else
					id = value.ID;

				// The type is switched before the profile ID is stored, because setting the type
				// replaces the atom.
				ColorSpaceType = ColorSpaceType.ICCBased;
				this.mIndirectObject.set_PropInt32(ObjectMethod.@ICCProfile, 0, id);

				// The profile is read back through the new ID and updated; failure throws after
				// the type and ID are already stored.
				if (!IccProfile.UpdateProfile())
					throw PDFException.Create(am.bkj(1512965194));
				// Keeps this object alive until the native calls above have finished.
				GC.KeepAlive(this);
			}
		}

		// Common code
		internal void SetColorSpaceType(ColorSpaceType type)
		{
			// Replaces the whole atom, so any parameters held for the previous type are discarded.
			Atom = Atom.FromString(GetColorSpaceString(type));
		}

		internal static string GetColorSpaceString(ColorSpaceType type)
		{
			switch (type)
			{
				case ColorSpaceType.DeviceGray: return am.bkj(1512965154);
				case ColorSpaceType.DeviceRGB: return am.bkj(1512965811);
				case ColorSpaceType.DeviceCMYK: return am.bkj(1512965168);
				case ColorSpaceType.CalGray: return am.bkj(1512965126);
				case ColorSpaceType.CalRGB: return am.bkj(1512965595);
				case ColorSpaceType.ICCBased: return am.bkj(1512965413);
				case ColorSpaceType.Lab: return am.bkj(1512965388);
				case ColorSpaceType.Indexed: return am.bkj(1512979164);
				case ColorSpaceType.Pattern: return am.bkj(1512978989);
				case ColorSpaceType.Separation: return am.bkj(1512978953);
				case ColorSpaceType.DeviceN: return am.bkj(1512979428);
				// Unlisted types produce the same string as DeviceRGB, matching the default used
				// by the constructors.
				default: return am.bkj(1512965811);
			}
		}

		// Recasts indexed array into just the colorspace type identifier
		internal static ColorSpaceType GetColorSpaceType(IndirectObject io, Atom type)
		{
			type = io.Resolve(type);

			// An array-form space is identified by its first element; an empty array falls through
			// to None.
			if (type is ArrayAtom)
			{
				ArrayAtom array = (ArrayAtom)type;
				type = array.Count > 0 ? io.Resolve(array[0]) : null;
				string typeName = Atom.GetName(type);
				if (!string.IsNullOrEmpty(typeName))
				{
					if (typeName == am.bkj(1512979277)) return ColorSpaceType.DeviceGray;
					if (typeName == am.bkj(1512979282)) return ColorSpaceType.DeviceRGB;
					if (typeName == am.bkj(1512979234)) return ColorSpaceType.DeviceCMYK;
					if (typeName == am.bkj(1512979410)) return ColorSpaceType.CalGray;
					if (typeName == am.bkj(1512979354)) return ColorSpaceType.CalRGB;
					if (typeName == am.bkj(1512979351)) return ColorSpaceType.ICCBased;
					if (typeName == am.bkj(1512979302)) return ColorSpaceType.Lab;
					if (typeName == am.bkj(1512979372)) return ColorSpaceType.Indexed;
					if (typeName == am.bkj(1512979390)) return ColorSpaceType.Pattern;
					if (typeName == am.bkj(1512979324)) return ColorSpaceType.Separation;
					if (typeName == am.bkj(1512979336)) return ColorSpaceType.DeviceN;
				}
			}
			else if (type is NameAtom)
			{
				string typeName = Atom.GetName(type);
				if (!string.IsNullOrEmpty(typeName))
				{
					if (typeName == am.bkj(1512979277)) return ColorSpaceType.DeviceGray;
					if (typeName == am.bkj(1512979282)) return ColorSpaceType.DeviceRGB;
					if (typeName == am.bkj(1512979234)) return ColorSpaceType.DeviceCMYK;
					if (typeName == am.bkj(1512979390)) return ColorSpaceType.Pattern;
				}
			}

			// fallback
			return ColorSpaceType.None;
		}

		internal static double[] GetLabOrIccInitialColor(IndirectObject io, Atom space, int count)
		{
			// The result always has count entries, even when the space has no parameters.
			double[] initialColor = new double[count];
			space = io.Resolve(space);
			string name = Atom.GetName(io.Resolve(Atom.GetItem(space, 0)));
			Atom parameters=io.Resolve(Atom.GetItem(space, 1));
			ArrayAtom range = io.Resolve(Atom.GetItem(parameters, am.bkj(1513007229))) as ArrayAtom;
			// Without a range array every component of the initial colour stays 0.
			if (range == null) return initialColor;
			// For Lab the first component has no entry in the range array, so it stays 0 and range
			// pairs are read from component 1 onwards; for other spaces pairs start at component
			// 0.
			int first = (name == am.bkj(1512979302)) ? 1 : 0;
			for (int i = first; i < count; ++i)
			{
				// Each component uses two range entries, min then max, so component i reads
				// entries 2*(i-first) and the one after. For Lab, component 2 reads entries 2 and
				// 3.
				int j = 2 * (i - first);
				NumAtom minAt = io.Resolve(Atom.GetItem(range, j)) as NumAtom;
				NumAtom maxAt = io.Resolve(Atom.GetItem(range, j + 1)) as NumAtom;
				// Stops at the first incomplete pair; the remaining components keep their zero
				// value.
				if (minAt == null || maxAt == null) break;
				// The default colour component is 0 pulled into the declared range: 0 is raised to
				// the minimum, then capped at the maximum. For example a range of [-128 127] gives
				// 0, while [10 20] gives 10.
				initialColor[i] = Math.Min(Math.Max(0, Atom.GetDouble(minAt)), Atom.GetDouble(maxAt));
			}
			return initialColor;
		}

		/// <summary>
		/// Note that this just returns an integer up to 4. We don't synthesize
		/// 4 colors, or a linked colorspace like ICCBased for output.
		/// </summary>
		internal static int GetIccComponentCount(IndirectObject io, Atom space)
		{
			space = io.Resolve(space);
			Atom profileAt=io.Resolve(Atom.GetItem(space, 1));
			int iccCount=Atom.GetInt(io.Resolve(Atom.GetItem(profileAt, am.bkj(1512993842))));
			// The profile's component count is clamped to 0..4, so a missing value or a negative
			// count gives 0 and any count above 4 gives 4.
			int count = Math.Max(0, Math.Min(iccCount, 4));
			return count;
		}

		internal static int GetDeviceNComponentCount(IndirectObject io, Atom space)
		{
			space = io.Resolve(space);
			ArrayAtom namesAt = io.Resolve(Atom.GetItem(space, 1)) as ArrayAtom;
			// A missing or non-array names entry counts as zero components.
			if (namesAt == null) return 0;
			return namesAt.Count;
		}

		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<ColorSpace>(inIDs, inObjects);
		}
	}
}
