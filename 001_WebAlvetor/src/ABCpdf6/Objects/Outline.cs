/*
 * Wraps a top-level outline item; it adds no members to Bookmark, and the factory creates it for
 * the Outline object type.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects {
	
	/// <summary>
	/// A top level outline object within the document.
	/// </summary>
	[Category("Component")]
	[Description("The top level outline item.")]
	public class Outline : Bookmark {
		internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		/// <summary>
		/// Passes Outline as the element type to the inherited generic MakeArray.
		/// </summary>
		internal static Outline[] MakeArray(Int32[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Outline>(inIDs, inObjects);
		}
	}
}
