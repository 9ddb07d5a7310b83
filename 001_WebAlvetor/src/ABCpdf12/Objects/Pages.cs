using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// A Pages node within the document.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A Pages node within the document.")]
	public class Pages: IndirectObject, IEquatable<Pages>
	{
		/// <summary>
		/// Wraps an existing native object; only the object soup creates Pages this way.
		/// </summary>
		internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects): base(inIndirectObject, objects)
		{}

		/// <summary>
		/// Test whether the two Pages are the same.
		/// </summary>
		/// <param name="other">Pages object to compare.</param>
		/// <returns>Returns a bool.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two Pages are the same.")]
		public bool Equals(Pages? other)
		{
			return base.Equals((IndirectObject?)other);
		}

		/// <summary>
		/// The parent of this node.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The parent of this node.")]
		public Pages? Parent
		{
			// A soup-less node has no parent. A parent ID that resolves to something other than a
			// Pages node also yields null.
			get { return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages; }
		}

		/// <summary>
		/// The number of visible pages under this node.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of visible pages under this node.")]
		public int Count
		{
			// This is the stored count of visible pages. It is not recomputed from the kids, so it
			// can differ from what GetPageArrayAll returns.
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Count, 0)); }
		}

		/// <summary>
		/// Performs a fast lookup to identify a particular Page from this node tree
		/// </summary>
		/// <param name="pageNumber">Page number to lookup (starting at 0).</param>
		/// <returns>Returns a Page object.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Performs a fast lookup to identify a particular Page from this node tree")]
		public Page? GetPage(int pageNumber)
		{
			//NOTE: since we rely on the Doc object we can't use this in a Doc ctor
			//otherwise we'd put this in ObjectSoup
			int objID = this.Doc.GetInfoInt(ID, "Pages" + pageNumber.ToString());
			// The lookup goes through the Doc, so it needs a fully constructed Doc. An ID that
			// does not resolve to a Page gives null.
			return this.Doc.ObjectSoup[objID] as Page;
		}

		/// <summary>
		/// Gets all the Page objects under this node. Only immediate children are returned.
		/// Any Pages objects are returned as null Page objects.
		/// </summary>
		/// <returns>Returns an array of Page objects.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.")]
		public Page?[] GetPageArray()
		{
			// Kids that are Pages nodes are not expanded; they come back as null entries in the
			// array.
			return Page.MakeArray(GetKidIDArray(), mObjects);
		}

		/// <summary>
		/// Gets all the Page objects under this node and descendents of this node.
		/// </summary>
		/// <returns>Returns an array of Page objects.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets all the Page objects under this node and descendents of this node.")]
		public Page[] GetPageArrayAll()
		{
			return GetDescendantPageList().ToArray();
		}

		/// <summary>
		/// Collects pages depth first, in the order the kids are listed. A fresh visited list is
		/// used for each call.
		/// </summary>
		internal List<Page> GetDescendantPageList()
		{
			List<Page> rtn = new List<Page>();
			List<int> existing = new List<int>();
			GetDescendantPages(rtn, existing);
			return rtn;
		}

		/// <summary>
		/// The ID list is shared across the whole recursion. A node reached by two paths is
		/// therefore walked only once, and a cycle ends the walk instead of recursing forever.
		/// </summary>
		void GetDescendantPages(List<Page> outList, List<int> ioExistingID)
		{
			// ignore tree if no object soup has been specified
			if (mObjects == null)
				return;

			// record this node to avoid visiting it twice
			int thisid = ID;
			// Already visited, so stop here. This guards against cycles through parent or kid
			// links that loop back to an ancestor.
			if (ioExistingID.LastIndexOf(thisid) >= 0)
				return;
			ioExistingID.Add(thisid);

			// iterate over kids and collect pages
			int[] pagesids = GetKidIDArray();
			// A node with no kids contributes nothing.
			if (pagesids == null)
				return;
			for (int i = 0; i < pagesids.Length; i++)
			{
				// pages objects are cyclic so skip any cycles
				if (pagesids[i] != thisid)
				{
					// add direct descendants
					IndirectObject child = mObjects[pagesids[i]];
					// A page is a leaf: add it and move on without recursing.
					Page? childPage = child as Page;
					if (childPage != null)
					{
						outList.Add(childPage);
						continue;
					}

					// recurse if a Pages object
					Pages? childPages = child as Pages;
					// Kids that are neither Page nor Pages are silently skipped.
					if (childPages != null)
					{
						childPages.GetDescendantPages(outList, ioExistingID);
						continue;
					}
				}
			}
		}

		internal int[] GetKidIDArray()
		{
			// The kid IDs are held natively as a string and parsed into ints. KeepAlive stops this
			// wrapper from being finalized while the native call runs.
			string pagesString = mIndirectObject.get_PropString(ObjectMethod.Pages, 0);
			GC.KeepAlive(this);
			return WebAlvetor.ABCpdf14.Internal.Utilities.StringToIntArray(pagesString);
		}

		internal static new Pages?[] MakeArray(int[] inIDs, ObjectSoup? inObjects)
		{
			return IndirectObject.MakeArray<Pages>(inIDs, inObjects);
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		/// <param name="newSpace">The ColorSpace to convert to (must be Rgb, CMYK or Gray based).</param>
		/// <param name="convertAnnotations">Whether the color space of the Annotations and Widgets should be converted.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			// The recolored IDs are not requested here, so the out array is discarded.
			foreach (Page page in GetDescendantPageList()) 
			{
				int[] unused;
				page.Recolor(newSpace, convertAnnotations, false, out unused);
			}
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		/// <param name="newSpace">The ColorSpace to convert to (must be Rgb, CMYK or Gray based).</param>
		/// <param name="convertAnnotations">Whether the color space of the Annotations and Widgets should be converted.</param>
		/// <param name="recoloredPixMaps">The recolored pixmaps from all Page objects.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap?[] recoloredPixMaps)
		{
			int[] converted;
			// Several pages can share one image, so the same ID may be reported more than once.
			List<int> convertedIDs = new List<int>();
			foreach (Page page in GetDescendantPageList()) 
			{
				int[] localConverted;
				page.Recolor(newSpace, convertAnnotations, true, out localConverted);
				if (localConverted != null)
					convertedIDs.AddRange(localConverted);
			}
			converted = convertedIDs.ToArray();
			convertedIDs.Clear();
			// Dedupe by sorting and then keeping the first of each run. For example, [7,3,7,5]
			// becomes [3,5,7]. An array of zero or one items is already unique.
			if (converted.Length > 1)
			{
				Array.Sort(converted);
				int convertedID = converted[0];
				convertedIDs.Add(convertedID);
				for (int i = 1; i < converted.Length; i++)
				{
					if (converted[i] != convertedID)
					{
						convertedID = converted[i];
						convertedIDs.Add(convertedID);
					}
				}
				converted = convertedIDs.ToArray();
				convertedIDs.Clear();
			}

			// IDs that no longer resolve to a PixMap become null entries.
			recoloredPixMaps = PixMap.MakeArray(converted, mObjects);
		}
	}
}
