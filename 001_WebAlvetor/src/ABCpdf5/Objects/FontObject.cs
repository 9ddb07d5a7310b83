/*
 * FontObject wraps a native indirect object that the factory classifies as a font. MakeArray turns
 * object IDs into FontObjects through the shared generic helper, leaving null for any ID whose
 * object is not a font.
 */
namespace WebAlvetor.ABCpdf5.Objects
{
	using System.ComponentModel;
	

	[Category("Component")]
	[Description("A specific font as used in the document.")]
	public class FontObject : WebAlvetor.ABCpdf5.Objects.IndirectObject
	{
		///@cond INTERNAL
		// internal member functions
		// constructors
		internal FontObject(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return WebAlvetor.ABCpdf5.Objects.IndirectObject.MakeArray<FontObject>(inIDs, inObjects);
		}
		///@endcond
	}
}
