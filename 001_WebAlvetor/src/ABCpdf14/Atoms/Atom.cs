using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atomic PDF object comprising a basic chunk of PDF data.
	/// </summary>
	[Category( "Component" )]
	[Description( "A PDF atomic object comprising a basic chunk of PDF data." )][System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors" )]
	public abstract class Atom : ICloneable, IDisposable, IEquatable<Atom>, IComparable<Atom>, INPtrCapsule<NAtom> {
		/// <summary>
		/// Handle to the native atom; a null handle means the atom has been disposed or was never
		/// created. Every member that touches it must keep this wrapper alive until the native call
		/// returns.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] internal NAtom mAtom;

		internal Atom() { }

		internal Atom( NAtom inAtom ) { mAtom = inAtom; }

		/// <summary>
		/// Atom destructor.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Atom destructor." )]
		~Atom() { Dispose( false ); }

		/// <summary>
		/// Create an appropriate type of Atom from a raw PDF string representation.
		/// </summary>
		/// <param name="value">A string representing a PDF atom.</param>
		/// <returns>An Atom that represents the contents of the string.</returns>
		[Category( "Settings" )]
		[Description( "Create an appropriate type of Atom from a raw PDF string representation." )]
		public static Atom FromString( string value ) { return CreateFromIntPtr( NAtom.NewFromString( value ) ); }

		/// <summary>
		/// Returns the raw native pointer while keeping this wrapper reachable, so the finalizer
		/// cannot free the atom during the read.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] internal IntPtr UnwrappedAtom { get { return XUtils.KeepAlive( this, mAtom.UnwrappedAtom ); } }

		internal static bool NativeSame( Atom v0, Atom v1 ) {
			// Two nulls count as the same; one null never matches. Otherwise the native layer
			// decides whether both wrappers refer to one native object, not whether they hold
			// equal values.
			bool ret = ( v0 == null ) ? ( v1 == null ) : ( v1 != null && NAtom.NativeSame( v0.mAtom, v1.mAtom ) );
			// Both wrappers stay reachable until the native comparison is done, otherwise a
			// finalizer could delete a handle mid-call.
			GC.KeepAlive( v0 );
			GC.KeepAlive( v1 );
			return ret;
		}

		/// <summary>
		/// Gets the Name value from the Atom if it is a NameAtom.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <returns>The name of a name atom, or string.Empty if not a name atom.</returns>
		[Category( "Settings" )]
		[Description( "Gets the Name value from the Atom if it is a NameAtom." )]
		public static string GetName( Atom atom ) {
			if ( !(atom is NameAtom ) ) return String.Empty;
			return ( (NameAtom) atom ).Text;
		}

		/// <summary>
		/// Gets the String value from the Atom if it is a StringAtom.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <returns>The string of a string atom, or string.Empty if not a string atom.</returns>
		[Category( "Settings" )]
		[Description( "Gets the String value from the Atom if it is a StringAtom." )]
		public static string GetText( Atom atom ) {
			if ( !( atom is StringAtom ) ) return String.Empty;
			return ( (StringAtom) atom ).Text;
		}

		/// <summary>
		/// Gets the Boolean value from the Atom if it is a BoolAtom.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <returns>The value of a boolean atom, or false if not a boolean atom.</returns>
		[Category( "Settings" )]
		[Description( "Gets the Boolean value from the Atom if it is a BoolAtom." )]
		public static bool GetBool( Atom atom ) {
			if ( !(atom is BoolAtom ) ) return false;
			return ( (BoolAtom) atom ).Truth;
		}

		/// <summary>
		/// Gets the Integer value from the Atom if it is a NumAtom.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <returns>The integer value of a numeric atom, or zero if not a numeric atom.</returns>
		[Category( "Settings" )]
		[Description( "Gets the Integer value from the Atom if it is a NumAtom." )]
		public static int GetInt( Atom atom ) {
			if ( !(atom is NumAtom ) ) return 0;
			return ( (NumAtom) atom ).Num;
		}

		/// <summary>
		/// Gets the Double value from the Atom if it is a NumAtom.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <returns>The double value of a numeric atom, or zero if not a numeric atom.</returns>
		[Category( "Settings" )]
		[Description( "Gets the Double value from the Atom if it is a NumAtom." )]
		public static double GetDouble( Atom atom ) {
			if ( !(atom is NumAtom ) ) return 0.0;
			return ( (NumAtom) atom ).Real;
		}

		/// <summary>
		/// Gets the Object ID value from the Atom if it is a Ref.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <returns>The ID of a ref atom, or zero if not a ref atom.</returns>
		[Category( "Settings" )]
		[Description( "Gets the Object ID value from the Atom if it is a RefAtom." )]
		public static int GetID( Atom atom ) {
			if ( !(atom is RefAtom ) ) return 0;
			return ( (RefAtom) atom ).ID;
		}

		/// <summary>
		/// Gets the named entry from the Atom if it is a DictAtom.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <param name="key">A key to an entry in the dictionary.</param>
		/// <returns>The named entry of a dict atom, or null if not a dict atom.</returns>
		[Category( "Settings" )]
		[Description( "Gets the named entry from the Atom if it is a DictAtom." )]
		public static Atom GetItem( Atom atom, string key ) {
			if ( !(atom is DictAtom ) ) return null;
			return ( (DictAtom) atom )[key];
		}
	
		/// <summary>
		/// Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <param name="index">An index.</param>
		/// <returns>The indexed entry of a dict or array atom, or null if not a dict or array atom.</returns>
		[Category( "Settings" )]
		[Description( "Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom." )]
		public static Atom GetItem( Atom atom, int index ) {
			if ( atom is DictAtom ) {
				// The index selects the dictionary key at that position, then the entry is looked
				// up by that key, so the order follows the dictionary's key order.
				string name = ( (DictAtom) atom ).KeyAt( index );
				return ( (DictAtom) atom )[name];
			} else if ( atom is ArrayAtom ) {
				return ( (ArrayAtom) atom )[index];
			} else {
				return null;
			}
		}

		/// <summary>
		/// Removes the named entry from the Atom if it is a DictAtom.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <param name="key">A key to an entry in the dictionary.</param>
		[Category( "Settings" )]
		[Description( "Removes the named entry from the Atom if it is a DictAtom." )]
		public static void RemoveItem( Atom atom, string key ) {
			 if ( atom is DictAtom ) ( (DictAtom) atom ).Remove( key );
		}

		/// <summary>
		/// Adds the named entry to the Atom if it is a DictAtom.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <param name="key">A key to an entry in the dictionary.</param>
		/// <param name="val">A value to add.</param>
		/// <returns>The new dict atom entry.</returns>
		[Category( "Settings" )]
		[Description( "Adds the named entry to the Atom if it is a DictAtom." )]
		public static Atom SetItem( Atom atom, string key, Atom val ) {
			Atom ret = null;
			if ( atom is DictAtom ) {
				( ( (DictAtom) atom )[key] ) = val;
				ret = ( (DictAtom) atom )[key];
			}
			return ret;
		}

		/// <summary>
		/// Add the indexed entry to the Atom if it is an ArrayAtom.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <param name="index">Where to insert the value.</param>
		/// <param name="val">The value to insert.</param>
		/// <returns>The new entry.</returns>
		[Category( "Settings" )]
		[Description( "Add the indexed entry to the Atom if it is an ArrayAtom." )]
		public static Atom SetItem( Atom atom, int index, Atom val ) {
			Atom ret = null;
			if ( atom is ArrayAtom ) {
				// A negative index appends to the end; any other index overwrites in place.
				if ( index < 0 ) index = ( (ArrayAtom) atom ).Add( val );
				else( ( (ArrayAtom) atom )[index] ) = val;
				ret = ((ArrayAtom) atom )[index];
			}
			return ret;
		}
		
		/// <summary>
		/// Test whether the two Atoms are the same.
		/// </summary>
		/// <param name="other">The Atom to compare against this one.</param>
		/// <returns>True if the atoms contain the same data.</returns>
		[Category( "Settings" )]
		[Description( "Test whether the two Atoms are the same." )]
		public bool Equals( Atom other ) {
			// Compares contents through the native layer, so two distinct objects holding equal
			// data are equal.
			bool ret = other != null && mAtom.ValueEquals( other.mAtom );
			GC.KeepAlive( this );
			GC.KeepAlive( other );
			return ret;
		}

		/// <summary>
		/// Test whether the two Atoms are the same.
		/// </summary>
		/// <param name="obj">The Atom to compare against this one.</param>
		/// <returns>True if the atoms contain the same data.</returns>
		[Category( "Settings" )]
		[Description( "Test whether the two Atoms are the same." )]
		public override bool Equals( object obj ) { return Equals( obj as Atom ); }

		/// <summary>
		/// Test whether the two Atoms are the same.
		/// </summary>
		/// <param name="other">The Atom to compare against this one.</param>
		/// <param name="type">The type of comparison.</param>
		/// <returns>True if the atoms contain the same data.</returns>
		[Category( "Settings" )]
		[Description( "Test whether the two Atoms are the same." )]
		public bool Equals( Atom other, ComparisonType type ) {
			if ( other == null ) return false;

			// Each flag present in type adds a condition, and all of them must hold. With no flags
			// set, any non-null other matches.
			if ( ( type & ComparisonType.Object ) == ComparisonType.Object && !NativeSame( this, other ) ) return false;
			if ( ( type & ComparisonType.Atom ) == ComparisonType.Atom && !this.Equals( other ) ) return false;

			return true;
		}

		/// <summary>
		/// A hash code for the Atom.
		/// </summary>
		/// <returns>A hash code.</returns>
		[Category( "Settings" )]
		[Description( "A hash code for the Atom." )]
		public override int GetHashCode() { return XUtils.KeepAlive( this, mAtom.get_PropInt32( AtomMethod.ValueHash, 0 ) ); }

		/// <summary>
		/// A hash code derived from this Atom.
		/// </summary>
		/// <param name="type">The type of hash to create.</param>
		/// <returns>A hash code.</returns>
		[Category( "Settings" )]
		[Description( "A hash code derived from this Atom." )]
		public int GetHashCode( ComparisonType type ) {
			// special case atom type
			if ( type == ComparisonType.Atom ) return GetHashCode();

			// Starts from 17 and folds in the object hash and the value hash in turn, depending on
			// which flags are set. A plain Atom request returns the ordinary GetHashCode so it
			// stays consistent with Equals.
			int ret = 17;
			ret = ( type & ComparisonType.Object ) == ComparisonType.Object ? Utilities.CombineHash( ret, XUtils.KeepAlive( this, mAtom.get_PropInt32( AtomMethod.Hash, 0 ) ) ) : ret;
			ret = ( type & ComparisonType.Atom ) == ComparisonType.Atom ? Utilities.CombineHash( ret, XUtils.KeepAlive( this, mAtom.get_PropInt32( AtomMethod.ValueHash, 0 ) ) ) : ret;

			return ret;
		}

		/// <summary>
		/// Test whether this Atom's contents are less, equal to or greater than another Atom.
		/// </summary>
		/// <param name="other">The Atom to compare against this one.</param>
		/// <returns>Less than, or equal to, or greater than zero if other is less than, equal to, or greater than this atom.</returns>
		public int CompareTo( Atom other ) {
			// A null other sorts before any atom, so this atom always compares greater than null.
			int ret = other == null ? 1 : mAtom.Compare( other.mAtom );
			GC.KeepAlive( this );
			GC.KeepAlive( other );
			return ret;
		}
	
		// ICloneable

		/// <summary>
		/// Creates a deep copy of the current Atom.
		/// </summary>
		/// <returns>A new Atom that is a copy of this instance.</returns>
		[Category( "Settings" )]
		[Description( "Creates a deep copy of the current Atom." )]
		public Atom Clone() {
			NAtom atom = mAtom.get_PropAtom( AtomMethod.Copy, 0 );
			GC.KeepAlive( this );
			return CreateFromIntPtr( atom );
		}

		internal Atom CloneEmpty() {
			// Passing 1 to Copy asks for an empty copy of the same kind, while Clone passes 0 for
			// a full deep copy.
			NAtom atom = mAtom.get_PropAtom( AtomMethod.Copy, 1 );
			GC.KeepAlive( this );
			return CreateFromIntPtr( atom );
		}

		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		/// <returns>A string representing the Atom.</returns>
		[Category( "Settings" )]
		[Description( "The string representation of the Atom as it would appear in a PDF." )]
		public override string ToString() { return XUtils.KeepAlive( this, mAtom.get_PropString( AtomMethod._ToString, 0 ) ); }

		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		/// <returns>A string representing the Atom.</returns>
		[Category( "Settings" )]
		[Description( "The string representation of the Atom as it would appear in a PDF." )]
		public virtual string ToString( string format ) { return XUtils.KeepAlive( this, mAtom.get_PropString( AtomMethod._ToString, 0 ) ); }

		/// <summary>
		/// The byte array representation of the Atom as it would appear in a PDF.
		/// </summary>
		/// <returns>An array of bytes representing the Atom.</returns>
		[Category( "Settings" )]
		[Description( "The byte array representation of the Atom as it would appear in a PDF." )]
		public byte[] GetData() { return XUtils.KeepAlive( this, mAtom.GetPropData( AtomMethod.PdfData, 0, 0, 0 ) ); }

		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Dispose of the Atom." )]
		public void Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		///// DISPOSABLE USER CODE BEGIN 0 DO NOT REMOVE /////
		/// <summary>
		/// Type-specific disposal.
		/// </summary>
		/// <param name="disposing">Whether this method is being called during explicit disposal.</param>
		[Category( "Settings" )]
		[Description( "Dispose of the Atom." )]
		protected virtual void Dispose( bool disposing ) {
			// Deleting only a live handle and then resetting it to a null handle makes repeated
			// Dispose calls, and a later finalizer run, do nothing.
			if ( !mAtom.IsNull ) {
				mAtom.Delete();
				mAtom = new NAtom();
			}
			GC.KeepAlive( this );
		}
		///// DISPOSABLE USER CODE END 0 DO NOT REMOVE /////

		///// Internal shenanigans /////
		
		internal static Atom GetInsertable( Atom value ) {
			// A null value becomes a NullAtom, so a container never holds a null reference.
			if ( value == null )
				value = new NullAtom();
			else
				value = value.GetInsertable();
			return value;
		}
		
		internal Atom GetInsertable() {
			Atom ret = this;
			// An atom that is still attached to another structure is cloned, so inserting it
			// elsewhere never shares one native object between two owners. A detached atom is used
			// as is.
			if ( mAtom.get_PropInt32( AtomMethod.Detached, 0 ) == 0 ) ret = ret.Clone();
			GC.KeepAlive( this );
			return ret;
		}

		
		object ICloneable.Clone() { return this.Clone(); }
		void IDisposable.Dispose() { Dispose( true ); GC.SuppressFinalize( this ); }

		NAtom INPtrCapsule<NAtom>.NPtr { get { return mAtom; } 
		}
		///// Wrapping /////

		/// <summary>
		/// Creates the appropriate kind of Atom from a native one.
		/// </summary>
		/// <param name="inAtom">A native ABCpdf atom.</param>
		internal static Atom CreateFromIntPtr( NAtom inAtom) {
			return CreateFromIntPtr( inAtom, false, false );
		}

		/// <summary>
		/// Creates the appropriate kind of Atom from a native one.
		/// </summary>
		/// <param name="inAtom">A native ABCpdf atom.</param>
		/// <param name="inAllowOperators">If true, allows creation of OpAtom instances.</param>
		/// <param name="inAllowStreams">If true, allows creation of StreamAtom instances.</param>
		internal static Atom CreateFromIntPtr( NAtom inAtom, bool inAllowOperators, bool inAllowStreams ) {
			Atom ret = null;
			// Any type that is not handled, and an Op when operators are not allowed, falls
			// through to a NullAtom that wraps the same native handle. The inAllowStreams flag is
			// not consulted here.
			switch ( inAtom.Type ) {
				case AtomType.Bool:
					ret = new BoolAtom( inAtom );
					break;
				case AtomType.Num:
					ret = new NumAtom( inAtom );
					break;
				case AtomType.String:
					ret = new StringAtom( inAtom );
					break;
				case AtomType.Name:
					ret = new NameAtom( inAtom );
					break;
				case AtomType.Array:
					ret = new ArrayAtom( inAtom );
					break;
				case AtomType.Dict:
					ret = new DictAtom( inAtom );
					break;
				case AtomType.Null:
					ret = new NullAtom( inAtom );
					break;
				case AtomType.Ref:
					ret = new RefAtom( inAtom );
					break;
				case AtomType.Stream:
					// A stream is surfaced only as its dictionary. The stream handle is deleted at
					// once because no wrapper takes ownership of it.
					ret = new DictAtom( inAtom.get_PropAtom( AtomMethod.Dict, 0 ) );
					inAtom.Delete();
					break;
				case AtomType.Op:
					ret = inAllowOperators ? new OpAtom( inAtom ) : null;
					break;
			}
			if ( ret == null )
				return new NullAtom( inAtom );
			else
				return ret;
		}
	}
}
