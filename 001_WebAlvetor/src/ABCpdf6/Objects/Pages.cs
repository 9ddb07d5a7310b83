using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects {
	
	/// <summary>
	/// A Pages node within the document.
	/// </summary>
	[Category("Component")]
	[Description("A Pages node within the document.")]
	public class Pages : IndirectObject {
		internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// Gets the parent of this node.
		/// </summary>
		[Category("Settings")]
		[Description("The parent of this node.")]
		public Pages Parent { get { return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages; } }

		/// <summary>
		/// Gets the number of visible pages under this node.
		/// </summary>
		[Category("Settings")]
		[Description("The number of visible pages under this node.")]
		public int Count { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Count, 0)); } }
		
		/// <summary>
		/// Gets all the visible Page objects under this node.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the visible Page objects under this node.")]
		public Page[] GetPageArray() {
			return Page.MakeArray(GetKidIDArray(), mObjects);
		}

		/// <summary>
		/// Walks the tree depth-first in kid order and collects only Page leaves. Each Pages node
		/// is visited once.
		/// </summary>
		internal List<Page> GetDescendantPageList() {
			List<Page> pageList = new List<Page>();
			List<int> recursionTest = new List<int>();
			AddChildrenToList(pageList, recursionTest);
			return pageList;
		}
		private void AddChildrenToList(List<Page> pageList, List<int> recursionTest) {
			// Kids cannot be resolved without an owning soup, so the list stays empty.
			if (mObjects == null) return;
			int my_id = ID;
			// Skipping nodes already visited stops a cyclic or shared tree from looping or
			// repeating a subtree.
			if (recursionTest.LastIndexOf(my_id) >= 0) return;
			recursionTest.Add(my_id);
			int[] children = GetKidIDArray();
			if (children == null) return;
			for (int i = 0; i < children.Length; i++) {
				if (children[i] == my_id) continue; //infinite loop prevention - check should go unnecessary, but no harm
				IndirectObject childObj = mObjects[children[i]];
				Page childPage = childObj as Page;
				// Kids that are missing, or are neither Page nor Pages, are skipped.
				if (childPage != null) { pageList.Add(childPage); continue; }
				//only call AddChildren on Pages objects we've discovered are children of this object, never siblings
				Pages childPages = childObj as Pages;
				if (childPages != null) childPages.AddChildrenToList(pageList, recursionTest);
			}
		}
		/// <summary>
		/// The kid IDs arrive as a single delimited string that is parsed into ints.
		/// </summary>
		internal int[] GetKidIDArray() {
			string strval = mIndirectObject.get_PropString(ObjectMethod.Pages, 0);
			GC.KeepAlive(this);
			return Utilities.StringToIntArray(strval);
		}

		internal static Pages[] MakeArray(Int32[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Pages>(inIDs, inObjects);
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// <param name="newSpace">The ColorSpace object representing the target space.</param>
		/// <param name="convertAnnotations">Whether or not to convert the Annotations as well.</param>
		/// </summary>
		[Category("Settings")]
		[Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations) {
			// Each page is recolored separately. A space with no owning soup is added by the first
			// page and found by the rest.
			List<Page> pageList = GetDescendantPageList();
			foreach (Page p in pageList) {
				Int32[] rawReturnedData;
				p.Recolor(newSpace, convertAnnotations, false, out rawReturnedData);
			}
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another, returning new images created as a result.
		/// </summary>
		/// <param name="newSpace">The ColorSpace object representing the target space.</param>
		/// <param name="convertAnnotations">Whether or not to convert the Annotations as well.</param>
		/// <param name="recoloredPixMaps">A list of new images created by the recoloring operation.</param>
		[Category("Settings")]
		[Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
			Int32[] rawReturnedData;
			List<Int32> returnedItemList = new List<Int32>();
			List<Page> pageList = GetDescendantPageList();
			foreach (Page p in pageList) {
				Int32[] pageReturnedData;
				p.Recolor(newSpace, convertAnnotations, true, out pageReturnedData);
				if (pageReturnedData != null) returnedItemList.AddRange(pageReturnedData);
			}
			rawReturnedData = returnedItemList.ToArray();
			//sort them and drop duplicates
			returnedItemList.Clear();
			// Sorts, then keeps the first value of each run. For example, {7,3,7,5} sorts to
			// {3,5,7,7} and yields {3,5,7}. Zero or one entries need no pass.
			if (rawReturnedData.Length > 1) {
				Array.Sort(rawReturnedData);
				Int32 crt;
				Int32 check = rawReturnedData[0];
				returnedItemList.Add(check);
				for (Int32 n = 1; n < rawReturnedData.Length; n++) {
					crt = rawReturnedData[n];
					if (crt != check) {
						check = crt;
						returnedItemList.Add(check);
					}
				}
				rawReturnedData = returnedItemList.ToArray();
				returnedItemList.Clear();
			}
			recoloredPixMaps = PixMap.MakeArray(rawReturnedData, mObjects);
		}
	}
}
