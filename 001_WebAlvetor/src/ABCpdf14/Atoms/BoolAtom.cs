using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An Atom containing a boolean value.
	/// </summary>
	[Category( "Component" )]
	[Description( "An Atom containing a boolean value." )]
	[DebuggerDisplay( "{ToString()}" )][System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors" ), System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	public sealed class BoolAtom : Atom, IEquatable<BoolAtom>, IComparable<BoolAtom> {
		internal BoolAtom( NAtom inAtom ) : base( inAtom ) { }

		/// <summary>
		/// Create a boolean atom.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Create a boolean atom." )]
		public BoolAtom() {
			// The native boolean keeps its own default value, since this constructor sets none.
			mAtom = NAtom.NewFromType( AtomType.Bool );
		}

		/// <summary>
		/// Create a boolean atom from a boolean value.
		/// </summary>
		/// <param name="value">A boolean value.</param>
		[Category( "Settings" )]
		[Description( "Create a boolean atom from a boolean value." )]
		public BoolAtom( bool value ) {
			mAtom = NAtom.NewFromType( AtomType.Bool );
			// The native side stores the boolean as an integer: 1 means true and 0 means false.
			mAtom.set_PropInt32( AtomMethod.BoolValue, 0, value ? 1 : 0 );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Whether the boolean is true or false.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Whether the boolean is true or false." )]
		public bool Truth {
			// Any non-zero native value reads as true.
			get { return XUtils.KeepAlive( this, mAtom.get_PropInt32( AtomMethod.BoolValue, 0 ) ) != 0; }
			set { mAtom.set_PropInt32( AtomMethod.BoolValue, 0, value ? 1 : 0 ); GC.KeepAlive( this ); }
		}

		/// <summary>
		/// Test whether the two BoolAtoms are the same.
		/// </summary>
		/// <param name="other">The Atom to compare against this one.</param>
		/// <returns>True if the atoms contain the same data.</returns>
		[Category( "Settings" )]
		[Description( "Test whether the two BoolAtoms are the same." )]
		public bool Equals( BoolAtom other ) { return base.Equals( other ); }

		/// <summary>
		/// Ordering is decided by the native comparison in the base class; a null other sorts
		/// lower.
		/// </summary>
		public int CompareTo( BoolAtom other ) { return base.CompareTo( other ); }
	}
}
