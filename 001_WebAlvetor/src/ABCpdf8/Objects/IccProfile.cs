/*
 * Wraps an ICC color profile stream. New profiles are built from a file path or a byte array and,
 * when a soup is given, added to that soup. SetData checks that the bytes look like a profile
 * before storing them. UpdateProfile returns the result of the native SetProfile property.
 */
using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Component</summary>
	[ Category( "Component" ),
	Description( "An ICC Color Profile." )]
	public class IccProfile : StreamObject
	{
		internal IccProfile( NIndirectObject inIndirectObject, ObjectSoup objects ) : base( inIndirectObject, objects )
		{
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "IccProfile constructor." )]
		public IccProfile( ObjectSoup soup, string path ) : base( path, "N" )
		{
			if ( soup != null )
			{
				// With a null soup the profile is created but not added to any soup.
				soup.Add( this );
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "IccProfile constructor." )]
		public IccProfile( ObjectSoup soup, byte[] data ) : base( data, "N" )
		{
			if ( soup != null )
			{
				soup.Add( this );
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Set the raw binary content of the stream." )]
		public override void SetData( byte[] value )
		{
			// Compressed data cannot have its header checked, so it is refused with ICCData.
			if ( Compressed )
			{
				throw PDFException.Create( "ICCData" );
			}
			// Data shorter than 128 bytes, or with bytes at offsets 36 through 39 not matching the
			// expected values, throws ICCFile before anything is stored.
			if ( value.Length < 128 || value[ 36 ] != 0x61 || value[ 37 ] != 0x63 || value[ 38 ] != 0x73 || value[ 39 ] != 0x70 )
			{
				throw PDFException.Create( "ICCFile" );
			}
			base.SetData( value );
			GC.KeepAlive( this );
		}
		internal bool UpdateProfile()
		{
			// The result is the bool returned by the native SetProfile property.
			return XUtils.KeepAlive( this, mIndirectObject.get_PropBool( ObjectMethod.SetProfile, 0 ) );
		}
		internal static IccProfile[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			return IndirectObject.MakeArray<IccProfile>( inIDs, inObjects );
		}
	}
}
