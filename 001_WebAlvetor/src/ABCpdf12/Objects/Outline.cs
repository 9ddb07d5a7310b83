using System;
using WI = WebAlvetor.ABCpdf14.Internal;
using WA = WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// The top level outline item.
	/// </summary>
	[System.ComponentModel.Category( "Component" ),System.ComponentModel.Description( "The top level outline item." )]
	public class Outline : Bookmark, IEquatable< Outline >
	{
		internal Outline( WI.NIndirectObject inIndirectObject, ObjectSoup objects )
			: base( inIndirectObject, objects ) {}

		/// <summary>
		/// Each ID is turned into an Outline that belongs to inObjects.
		/// </summary>
		internal static Outline[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			return IndirectObject.MakeArray< Outline >( inIDs, inObjects );
		}

		/// <summary>
		/// Test whether the two Outlines are the same.
		/// </summary>
		[System.ComponentModel.Category( "Settings" ),System.ComponentModel.Description( "Test whether the two Outlines are the same." )]
		public bool Equals( Outline other )
		{
			// Equality is the same as for any Bookmark, using the base comparison.
			return base.Equals( other );
		}
	}
}
