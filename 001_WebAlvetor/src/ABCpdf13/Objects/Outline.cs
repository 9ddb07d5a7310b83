namespace WebAlvetor.ABCpdf13.Objects {
    /// <summary>
    /// The top level outline item.
    /// </summary>
	[System.ComponentModel.CategoryAttribute("Component")]
	[System.ComponentModel.DescriptionAttribute("The top level outline item.")]
 	public class Outline : WebAlvetor.ABCpdf13.Objects.Bookmark, System.IEquatable<Outline> {
		internal Outline(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf13.Objects.ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		/// <summary>
		/// Hides the base MakeArray so the array is typed as Outline rather than Bookmark.
		/// </summary>
		internal new static WebAlvetor.ABCpdf13.Objects.Outline[] MakeArray(System.Int32[] inIDs, ObjectSoup inObjects) {
			return MakeArray<WebAlvetor.ABCpdf13.Objects.Outline>(inIDs, inObjects);
		}

		/// <summary>
		/// Test whether the two Outlines are the same.
		/// </summary>
		/// <param name="other">the Outline to compare</param>
		/// <returns>true or false</returns>
		[System.ComponentModel.CategoryAttribute("Settings")]
		[System.ComponentModel.DescriptionAttribute("Test whether the two Outlines are the same.")]
		public System.Boolean Equals(Outline other) {
			// Equality is left entirely to Bookmark; this overload only gives a typed IEquatable
			// entry point and adds no Outline-specific fields.
			return base.Equals(other);
		}
	}
}
