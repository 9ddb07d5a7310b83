using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf10;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf10.Atoms;

namespace WebAlvetor.ABCpdf10.Objects
{
	#pragma warning disable 1591

	/// <summary>
	/// Represents an outline in an ObjectSoup.  The outline holds
	/// the top of the tree of Bookmarks, which can include references 
	/// to any point within a PDF file.
	/// </summary>
	[Category("Component"), Description("The top level outline item.")]
	public class Outline : Bookmark, IEquatable<Outline>
	{
		internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		/// <summary>
		/// Hides the Bookmark version so that callers get an Outline array.
		/// </summary>
		internal static new Outline[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<Outline>(inIDs, inObjects);
        }

        /// <summary>
        /// Tests whether two objects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two Outlines are the same.")]
        new public bool Equals(Outline other)
        {
            // Equality is the same as for Bookmark. The cast selects the base overload and avoids
            // calling this method again.
            return base.Equals((Bookmark)other);
        }
	}
}
