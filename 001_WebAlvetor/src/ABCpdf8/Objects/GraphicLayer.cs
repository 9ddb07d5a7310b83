/*
 * Wraps a graphic layer object. MakeArray builds typed wrappers for a list of object IDs through
 * the shared IndirectObject factory.
 */
using System.ComponentModel;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Component</summary>
	[ Category( "Component" ),
	Description( "A specific GraphicLayer as used in the document." )]
	public class GraphicLayer : Layer
	{
		internal GraphicLayer( NIndirectObject inIndirectObject, ObjectSoup objects ) : base( inIndirectObject, objects )
		{
		}
		internal static GraphicLayer[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			return IndirectObject.MakeArray<GraphicLayer>( inIDs, inObjects );
		}
	}
}
