/*
 * Represents the top-level outline item as a Bookmark subtype, adding only a constructor and a
 * typed array helper.
 */
namespace WebAlvetor.ABCpdf9.Objects
{
	using System.ComponentModel;

	using NSoup = WebAlvetor.ABCpdf14.Internal.NSoup;
	using NIndirectObject = WebAlvetor.ABCpdf14.Internal.NIndirectObject;
	
	[Category("Component")]
	[Description("The top level outline item.")]
	public class Outline : Bookmark
	{
		internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>
		/// Builds Outline wrappers for the given IDs through the generic IndirectObject.MakeArray.
		/// </summary>
		internal static Outline[] MakeArray(int [] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Outline>(inIDs, inObjects);
		}
	}
}
