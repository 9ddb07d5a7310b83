#region Using directives

using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#endregion

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Internal per page tag object.
	/// </summary>
	[DebuggerDisplay("{Root}")]
	internal class TagPage
	{
		// objects
		public TagItem Root;
		/// <summary>
		/// LastMCID begins at -1 when no marked-content id has been given out on this page yet.
		/// </summary>
		public ArrayAtom Array;
		public int LastMCID = -1;
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="page"></param>
		public TagPage(Page page)
		{
			// The root only carries the page; ForAll never passes it to the callback because it
			// has no parent.
			Root = new TagItem(page);			
		}
	}
}
