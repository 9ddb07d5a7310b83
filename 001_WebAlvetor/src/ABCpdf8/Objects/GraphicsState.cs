/*
 * Wraps a pre-specified graphics state object. MakeArray builds typed wrappers for a list of
 * object IDs through the shared IndirectObject factory.
 */
using System.ComponentModel;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Component</summary>
	[ Category( "Component" ),
	Description( "A pre-specified graphics state." )]
	public class GraphicsState : IndirectObject
	{
		internal GraphicsState( NIndirectObject inIndirectObject, ObjectSoup objects ) : base( inIndirectObject, objects )
		{
		}
		internal static GraphicsState[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			return IndirectObject.MakeArray<GraphicsState>( inIDs, inObjects );
		}
	}
}
