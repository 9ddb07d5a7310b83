/*
 * Wraps a native indirect object as a document font; MakeArray resolves each ID through the soup,
 * giving null where the object found is not a FontObject.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Represents a font stored in the document.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A specific font as used in the document.")]
	public class FontObject : IndirectObject
	{
		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		internal static new FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{ 
			return MakeArray<FontObject>(inIDs, inObjects);
		}
	}
}
