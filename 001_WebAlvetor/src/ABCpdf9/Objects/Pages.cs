/*
 * Wraps one node of the page tree, reading its parent, count and child IDs from the native object.
 * Child pages are gathered either one level deep or by walking down through nested nodes,
 * recording each visited node ID so that a node reached twice is not walked again. The tree-wide
 * recolor applies the page recolor to each gathered page and, when asked, merges their returned
 * image IDs into one sorted list without duplicates.
 */
using System;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.ComponentModel;
using am = WebAlvetor.ABCpdf14.Internal.Strings9;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Operations;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Objects
{
	[Category("Component")]
	[Description("A Pages node within the document.")]
	public class Pages : IndirectObject
	{
		internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		[Category("Settings")]
		[Description("The parent of this node.")]
		public Pages Parent
		{
			get
			{
				if(mObjects != null)
					return mObjects[mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0)] as Pages;
				return null;
			}
		}

		[Category("Settings")]
		[Description("The number of visible pages under this node.")]
		public int Count
		{
			// The count is read as stored in the native object, not computed from the children.
			get { return mIndirectObject.get_PropInt32(ObjectMethod.Count, 0); }
		}

		[Category("Settings")]
		[Description("Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.")]
		public Page[] GetPageArray()
		{
			// Only this node's own kid IDs are resolved, so nested pages further down are not
			// included.
			return Page.MakeArray(GetKidIDArray(), mObjects);
		}

		[Category("Settings")]
		[Description("Gets all the Page objects under this node and descendents of this node.")]
		public Page[] GetPageArrayAll()
		{
			var pages = GetDescendantPageList();
			return pages.ToArray();
		}

		internal List<Page> GetDescendantPageList()
		{
			var pages = new List<Page>();
			var seen = new List<int>();
			GetDescendantPageList(pages, seen);
			return pages;
		}

		private void GetDescendantPageList(List<Page> pages, List<int> seen)
		{
			if(mObjects == null)
				return;
			int thisID = ID;
			// The seen list guards against cycles: a node already visited is skipped, so a kid
			// that points back to an ancestor ends the walk instead of recursing forever.
			int thisIndex = seen.LastIndexOf(thisID);
			if(thisIndex >= 0)
				return;
			seen.Add(thisID);
			var kidIDs = GetKidIDArray();
			if(kidIDs == null)
				return;
			for(int i = 0; i < kidIDs.Length; i++)
			{
				// A kid that names this node itself is skipped outright.
				if(kidIDs[i] != thisID)
				{
					var kid = mObjects[kidIDs[i]];
					{
						// A Page is appended in tree order, a Pages node is walked recursively,
						// and any other object is ignored.
						var page = kid as Page;
						if(page != null)
						{
							pages.Add(page);
							continue;
						}
					}
					{
						var pobj = kid as Pages;
						if(pobj != null)
							pobj.GetDescendantPageList(pages, seen);
					}
				}
			}
		}

		internal int[] GetKidIDArray()
		{
			string kidsString = mIndirectObject.get_PropString(ObjectMethod.Pages, 0);
			// Kid IDs are stored as one string of numbers and parsed into integers.
			return Utilities.StringToIntArray(kidsString);
		}

		internal static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Pages>(inIDs, inObjects);
		}

		[Category("Settings")]
		[Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			// Pages are gathered first, then each is recolored without asking for image IDs.
			var pages = GetDescendantPageList();
			foreach(var page in pages)
				page.Recolor(newSpace, convertAnnotations, false, out _);
		}

		[Category("Settings")]
		[Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			var recoloredIDsCombined = new List<int>();
			var pages = GetDescendantPageList();
			foreach(var page in pages)
			{
				page.Recolor(newSpace, convertAnnotations, true, out var recoloredIDs);
				// Every page is asked for its IDs; a page whose recolor returns nothing gives null,
				// which is skipped.
				if (recoloredIDs != null)
					recoloredIDsCombined.AddRange(recoloredIDs);
			}
			var recoloredPixMapIDs = recoloredIDsCombined.ToArray();
			recoloredIDsCombined.Clear();
			// The same image can be reported by several pages, so the combined IDs are sorted and
			// each run of equal values kept once; for example, 7, 3, 7 becomes 3, 7. Lists of zero
			// or one entry skip this step.
			if(recoloredPixMapIDs.Length > 1)
			{
				Array.Sort(recoloredPixMapIDs);
				int prevID = recoloredPixMapIDs[0];
				recoloredIDsCombined.Add(prevID);
				for(int i = 1; i < recoloredPixMapIDs.Length; i++)
				{
					if(recoloredPixMapIDs[i] != prevID)
					{
						prevID = recoloredPixMapIDs[i];
						recoloredIDsCombined.Add(prevID);
					}
				}
				recoloredPixMapIDs = recoloredIDsCombined.ToArray();
				recoloredIDsCombined.Clear();
			}
			// The deduplicated IDs are resolved against this node's collection.
			recoloredPixMaps = PixMap.MakeArray(recoloredPixMapIDs, mObjects);
		}
	}
}
