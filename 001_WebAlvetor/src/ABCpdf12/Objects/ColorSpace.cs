/*
 * Wraps one document indirect object whose atom is a PDF color space, either a bare name such as
 * /DeviceRGB or an array whose first item names the family and whose later items hold its
 * parameters. Scalar reads such as name, component count, type and ICC profile ID go through the
 * native object's property calls, while structural reads resolve item 1 of the array. Changing the
 * type rebuilds the atom from a bare name through SetColorSpaceType. White and black points are
 * cached XColor objects whose change handlers push edits back to the document's Color, and the
 * setters detach those handlers before writing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Objects;

/// <summary>
/// A color space.
/// </summary>
[Category( "Component" )]
[Description( "A color space." )]
public class ColorSpace : IndirectObject, IEquatable<ColorSpace> {
	/// <summary>
	/// Lazily built by the WhitePoint getter. The WhitePoint setter detaches and clears it when it
	/// is replaced or removed.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	internal XColor mWhitePoint = null;
	/// <summary>
	/// Cache for BlackPoint, kept the same way as mWhitePoint.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	internal XColor mBlackPoint = null;

	/// <summary>
	/// Wraps an existing native object already held by a soup. The public constructors below create
	/// new ones instead.
	/// </summary>
	internal ColorSpace( NIndirectObject inIndirectObject, ObjectSoup objects )
		: base( inIndirectObject, objects ) {
	}

	// ColorSpace class methods and properties
	#region ColorSpace class methods and properties

	/// <summary>
	/// ColorSpace constructor.
	/// </summary>
	[Category( "Settings" )]
	[Description( "ColorSpace constructor." )]
	public ColorSpace( ObjectSoup soup )
		: base( "/DeviceRGB" ) {
		// With a null soup the new color space belongs to no soup.
		if ( soup != null )
			soup.Add( this );
	}

	/// <summary>
	/// ColorSpace constructor.
	/// </summary>
	[Category( "Settings" )]
	[Description( "ColorSpace constructor." )]
	public ColorSpace( ObjectSoup soup, ColorSpaceType type )
		: base( "/DeviceRGB" ) {
		// The atom is replaced with the name for type before the object is added to the soup.
		SetColorSpaceType( type );
		if ( soup != null )
			soup.Add( this );
	}

	///<summary>
	/// Test whether the two ColorSpaces are the same.
	///</summary>
	///<param name="other">The firist object for the test.</param>
	///<returns>Returns true if they are.</returns>
	[Category( "Settings" )]
	[Description( "Test whether the two ColorSpaces are the same." )]
	public bool Equals( ColorSpace other ) {
		// Identity comparison is left entirely to IndirectObject.
		return base.Equals( other );
	}

	/// <summary>
	/// The type of color space.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The type of color space." )]
	[Obsolete( "Use 'ColorSpace.ColorSpaceType' instead." )]
	public virtual string Space { get { return XUtils.KeepAlive( this, this.mIndirectObject.get_PropString( ObjectMethod.Space, 0 ) ); } }

	/// <summary>
	/// Any name associated with the color space.
	/// </summary>
	[Category( "Settings" )]
	[Description( "Any name associated with the color space." )]
	public virtual string Name { get { return XUtils.KeepAlive( this, this.mIndirectObject.get_PropString( ObjectMethod.Name, 0 ) ); } }

	/// <summary>
	/// The number of color components in the color space.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The number of color components in the color space." )]
	public int Components { get { return XUtils.KeepAlive( this, this.mIndirectObject.get_PropInt32( ObjectMethod.Components, 0 ) ); } }

	/// <summary>
	/// The type of color space.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The type of color space." )]
	public ColorSpaceType ColorSpaceType {
		// The native integer is cast straight to the enum without a range check.
		get { return (ColorSpaceType)XUtils.KeepAlive( this, this.mIndirectObject.get_PropInt32( ObjectMethod.ColorSpaceType, 0 ) ); }
		// Skipping an unchanged type matters because SetColorSpaceType replaces the whole atom,
		// which would discard parameters such as an ICC stream reference or an Indexed lookup.
		set { if ( value != ColorSpaceType ) SetColorSpaceType( value ); }
	}

	/// <summary>
	/// The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType." )]
	public ColorSpaceType BaseColorSpaceType {
		get {
			ColorSpaceType type = this.ColorSpaceType;
			// For [/Indexed /DeviceRGB 255 lookup], item 1 is /DeviceRGB, so this returns
			// DeviceRGB. Only one level is resolved.
			return type == ColorSpaceType.Indexed ? GetColorSpaceType( this, this.Resolve( Atom.GetItem( this.Atom, 1 ) ) ) : type;
		}
	}

	/// <summary>
	/// Reduces calibrated families to their device equivalents, for example CalRGB to DeviceRGB.
	/// ICCBased uses the profile's alternate type, and Indexed uses its base type as returned by
	/// GetColorSpaceType.
	/// </summary>
	internal ColorSpaceType RootColorSpaceType {
		get {
			switch ( this.ColorSpaceType ) {
				case ColorSpaceType.DeviceGray: return ColorSpaceType.DeviceGray;
				case ColorSpaceType.DeviceRGB: return ColorSpaceType.DeviceRGB;
				case ColorSpaceType.DeviceCMYK: return ColorSpaceType.DeviceCMYK;
				case ColorSpaceType.CalGray: return ColorSpaceType.DeviceGray;
				case ColorSpaceType.CalRGB: return ColorSpaceType.DeviceRGB;
				case ColorSpaceType.ICCBased: return this.IccProfile.AlternateColorSpaceType;
				case ColorSpaceType.Lab: return ColorSpaceType.Lab;
				case ColorSpaceType.Indexed: return GetColorSpaceType( this, this.Resolve( Atom.GetItem( this.Atom, 1 ) ) );
				case ColorSpaceType.Pattern: return ColorSpaceType.Pattern;
				case ColorSpaceType.Separation: return ColorSpaceType.Separation;
				case ColorSpaceType.DeviceN: return ColorSpaceType.DeviceN;
			}
			// Reached for None or any value outside the switch.
			return ColorSpaceType.DeviceRGB;
		}
	}

	/// <summary>
	/// The white point for the color space specified in CIE 1931 XYZ space.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The white point for the color space specified in CIE 1931 XYZ space." )]
	public XColor WhitePoint {
		get {
			if ( mWhitePoint == null ) {
				string val = this.GetInfo( "WhitePoint" );
				// The stored info is parsed only when it begins with "[". Otherwise the cache
				// stays null, so the getter returns null and re-reads on the next call.
				ArrayAtom wp = val.StartsWith( "[" ) ? Atom.FromString( val ) as ArrayAtom : null;
				if ( wp != null ) {
					this.mWhitePoint = XColor.FromArrayAtom( wp );
					this.mWhitePoint.ColorSpace = ColorOperatorType.ColorSpace;
					// Edits to the returned XColor reach the document: the handler calls the
					// document's Color.DefineObject with the handler's first argument, and this
					// color space is passed as the second.
					this.mWhitePoint.SetOnChangeHandler( ( x, y ) => y.mObjects.mDoc.Color.DefineObject( x ), this );
				}
			}
			return this.mWhitePoint;
		}
		set {
			if ( value != null ) {
				ColorSpaceType type = this.ColorSpaceType;
				// A non-null point is accepted only for CalGray, CalRGB or Lab. Clearing with null
				// is allowed for any type.
				if ( type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab )
					throw new ArgumentException( "You can only set the white point if the color space type is 'CalGray', 'CalRGB' or 'Lab'." );
				// Assigning a different instance detaches the cached one so its later edits no
				// longer reach the document. The cache is rebuilt from the info on the next get.
				// Reassigning the cached instance keeps it.
				if ( this.mWhitePoint != null && value != this.mWhitePoint ) {
					this.mWhitePoint.SetOnChangeHandler( null, null );
					this.mWhitePoint = null;
				}
			}
			else if ( this.mWhitePoint != null ) {
				this.mWhitePoint.SetOnChangeHandler( null, null );
				this.mWhitePoint = null;
			}
			// Only a three-component value is stored, for example 0.9505 1 1.089 as an array
			// string. Anything else, including null, writes "[]", which the getter parses as an
			// array.
			if ( value != null && value.Components.Count == 3 )
				this.SetInfo( "WhitePoint", value.ToArrayAtom().ToString() );
			else
				this.SetInfo( "WhitePoint", "[]" );
		}
	}

	/// <summary>
	/// The black point for the color space specified in CIE 1931 XYZ space.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The black point for the color space specified in CIE 1931 XYZ space." )]
	public XColor BlackPoint {
		get {
			if ( mBlackPoint == null ) {
				string val = this.GetInfo( "BlackPoint" );
				ArrayAtom bp = val.StartsWith( "[" ) ? Atom.FromString( val ) as ArrayAtom : null;
				if ( bp != null ) {
					this.mBlackPoint = XColor.FromArrayAtom( bp );
					this.mBlackPoint.ColorSpace = ColorOperatorType.ColorSpace;
					this.mBlackPoint.SetOnChangeHandler( ( x, y ) => y.mObjects.mDoc.Color.DefineObject( x ), this );
				}
			}
			return this.mBlackPoint;
		}
		set {
			if ( value != null ) {
				ColorSpaceType type = this.ColorSpaceType;
				if ( type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab )
					throw new ArgumentException( "You can only set the white point if the color space type is 'CalGray', 'CalRGB' or 'Lab'." );
				if ( this.mBlackPoint != null && value != this.mBlackPoint ) {
					this.mBlackPoint.SetOnChangeHandler( null, null );
					this.mBlackPoint = null;
				}
			}
			else if ( this.mBlackPoint != null ) {
				this.mBlackPoint.SetOnChangeHandler( null, null );
				this.mBlackPoint = null;
			}
			// Anything other than a three-component value writes an empty string, which the getter
			// does not parse, so BlackPoint then returns null.
			if ( value != null && value.Components.Count == 3 )
				this.SetInfo( "BlackPoint", value.ToArrayAtom().ToString() );
			else
				this.SetInfo( "BlackPoint", string.Empty );
		}
	}

	/// <summary>
	/// The gamma correction for the color space.
	/// </summary>
	[Category( "Settings" )]
	[Description( "The gamma correction for the color space." )]
	public Atom Gamma {
		get {
			// Gamma lives in the dictionary at item 1, as in [/CalRGB << /Gamma [2.2 2.2 2.2] >>].
			DictAtom dict = this.Resolve( Atom.GetItem( this.Atom, 1 ) ) as DictAtom;
			Atom gamma = this.Resolve( Atom.GetItem( dict, "Gamma" ) );
			// CalGray expects a number and every other type expects an array, so a mismatched
			// entry yields null.
			return this.ColorSpaceType == ColorSpaceType.CalGray ? gamma as NumAtom : gamma as ArrayAtom;
		}
		set {
			if ( value != null ) {
				ColorSpaceType type = this.ColorSpaceType;
				// Both the family and the atom kind are checked before writing, so a CalRGB space
				// cannot receive a single NumAtom.
				if ( type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB )
					throw new ArgumentException( "You can only set gamma if the color space type is 'CalGray' or 'CalRGB'." );
				if ( type == ColorSpaceType.CalGray && !( value is NumAtom ) )
					throw new ArgumentException( "A 'CalyGray' color space requires a 'NumAtom' gamma value." );
				if ( type == ColorSpaceType.CalRGB && !( value is ArrayAtom ) )
					throw new ArgumentException( "A 'CalRGB' color space requires an 'ArrayAtom' gamma value." );
				// The atom's text form is stored. Null clears it with an empty string.
				this.SetInfo( "Gamma", value.ToString() );
			} else
				this.SetInfo( "Gamma", string.Empty );
		}
	}

	/// <summary>
	/// Any ICC Color Profile associated with this color space.
	/// </summary>
	[Category( "Settings" )]
	[Description( "Any ICC Color Profile associated with this color space." )]
	public virtual IccProfile IccProfile {
		get {
			return mObjects != null ? mObjects[XUtils.KeepAlive( this, this.mIndirectObject.get_PropInt32( ObjectMethod.ICCProfile, 0 ) )] as IccProfile : null;
		}
		set {
			// Assigning the current profile again does nothing.
			if ( Object.Equals( value, this.IccProfile ) ) return;
			if ( mObjects == null ) throw PDFException.Create( "Can't set ICCProfile on an invalid indirect object." );
			int valId;
			// A profile not yet in the soup is added and receives its new ID there.
			if ( !mObjects.Contains( value ) )
				valId = mObjects.Add( value );
			else
				valId = value.ID;
			// Changing the type replaces the atom, so it is done before the profile ID is set on
			// the native object.
			this.ColorSpaceType = ColorSpaceType.ICCBased;
			this.mIndirectObject.set_PropInt32( ObjectMethod.ICCProfile, 0, valId );
			// If the update fails, the type and profile link have already been changed when the
			// exception is thrown.
			if ( !this.IccProfile.UpdateProfile() )
				throw PDFException.Create( "Unable to update the ICCProfile information." );
			// Keeps this wrapper alive until the native calls above have finished.
			GC.KeepAlive( this );
		}
	}
	#endregion

	/// <summary>
	/// The atom becomes a bare name, so any array parameters are dropped.
	/// </summary>
	internal void SetColorSpaceType( ColorSpaceType type ) { this.Atom = Atom.FromString( GetColorSpaceString( type ) ); }

	/// <summary>
	/// Maps each type to its PDF name. Types outside the switch, such as None, fall back to
	/// /DeviceRGB.
	/// </summary>
	internal static string GetColorSpaceString( ColorSpaceType type ) {
		switch ( type ) {
			case ColorSpaceType.DeviceGray: return "/DeviceGray";
			case ColorSpaceType.DeviceRGB: return "/DeviceRGB";
			case ColorSpaceType.DeviceCMYK: return "/DeviceCMYK";
			case ColorSpaceType.CalGray: return "/CalGray";
			case ColorSpaceType.CalRGB: return "/CalRGB";
			case ColorSpaceType.ICCBased: return "/ICCBased";
			case ColorSpaceType.Lab: return "/Lab";
			case ColorSpaceType.Indexed: return "/Indexed";
			case ColorSpaceType.Pattern: return "/Pattern";
			case ColorSpaceType.Separation: return "/Separation";
			case ColorSpaceType.DeviceN: return "/DeviceN";
		}
		return "/DeviceRGB";
	}

	/// <summary>
	/// Array forms are recognised by their first item, so [/ICCBased 12 0 R] gives ICCBased. Bare
	/// names map only to the three device families, so a bare /Pattern gives None.
	/// </summary>
	internal static ColorSpaceType GetColorSpaceType( IndirectObject io, Atom type ) {

		type = io.Resolve( type );

		if ( type is ArrayAtom ) {
			ArrayAtom array = (ArrayAtom)type;
			// An empty array leaves nothing to name.
			type = array.Count > 0 ? io.Resolve( array[0] ) : null;
			string str = Atom.GetName( type );
			if ( !String.IsNullOrEmpty( str ) )
				switch ( str ) {
					case "CalGray": return ColorSpaceType.CalGray;
					case "CalRGB": return ColorSpaceType.CalRGB;
					case "ICCBased": return ColorSpaceType.ICCBased;
					case "Lab": return ColorSpaceType.Lab;
					case "Indexed": return ColorSpaceType.Indexed;
					case "Pattern": return ColorSpaceType.Pattern;
					case "Separation": return ColorSpaceType.Separation;
					case "DeviceN": return ColorSpaceType.DeviceN;
				}
		} else if ( type is NameAtom ) {
			string str = Atom.GetName( type );
			if ( !String.IsNullOrEmpty( str ) )
				switch ( str ) {
					case "DeviceGray": return ColorSpaceType.DeviceGray;
					case "DeviceRGB": return ColorSpaceType.DeviceRGB;
					case "DeviceCMYK": return ColorSpaceType.DeviceCMYK;
				}
		}

		// Every unmatched form, including a device name wrapped in an array such as [/DeviceRGB],
		// yields None.
		return ColorSpaceType.None;
	}

	/// <summary>
	/// Typed form of the base MakeArray for color spaces.
	/// </summary>
	internal new static ColorSpace[] MakeArray( int[] inIDs, ObjectSoup inObjects ) {
		return IndirectObject.MakeArray<ColorSpace>( inIDs, inObjects );
	}
}
