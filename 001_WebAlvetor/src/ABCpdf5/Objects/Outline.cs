using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Objects {
	/// <summary>
	/// A document outline.  Though this exists as its own type in ABCpdf, it is just a top level bookmark,
	/// and exposes nothing extra over the base Bookmark type.
	/// </summary>
    [Category("Component")]
	[Description("The top level outline item.")]
    public class Outline : Bookmark {
		
		#region Implementation			
        /// <summary>
        /// Internal; instances come from the object factory with their owning collection.
        /// </summary>
        internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}
	
		/// <summary>
		/// Hides the base MakeArray so callers get a typed Outline array for the given IDs.
		/// </summary>
		internal new static Outline[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Outline>(inIDs, inObjects);
		}
		#endregion
		
	}

}
