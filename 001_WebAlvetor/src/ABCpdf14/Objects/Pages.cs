using System;
using System.Collections.Generic;
using System.ComponentModel;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Objects {
///<summary>
/// A Pages node within the document.
///</summary>
[Category("Component"),Description("A Pages node within the document.")]
public class Pages: IndirectObject, IEquatable<Pages> {
	
	// INTERNAL
	
	internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject,objects) {
	}
	
	// PUBLIC
	
	///<summary>
	/// Test whether the two Pages are the same.
	///</summary>
	[Category("Settings"),Description("Test whether the two Pages are the same.")]
	public bool Equals(Pages other) {
		return base.Equals(other);
	}

	///<summary>
	/// The parent of this node.
	///</summary>
	[Category("Settings"),Description("The parent of this node.")]
	public Pages Parent {
		get {
			// With no object soup there is nothing to resolve, so the parent is null.
			return mObjects==null ? null : mObjects[XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages;
		}
	}
	
	///<summary>
	/// The number of visible pages under this node.
	///</summary>
	[Category("Settings"),Description("The number of visible pages under this node.")]
	public int Count {
		get {
			return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Count, 0));
		}
	}
	
	///<summary>
	/// Performs a fast lookup to identify a particular Page from this node tree
	///</summary>
	[Category("Settings"),Description("Performs a fast lookup to identify a particular Page from this node tree")]
	public Page GetPage(int pageNumber) {
		// The page is found by an info lookup on this node's ID, not by walking the kid arrays; an
		// ID that does not resolve to a Page gives null.
		int pageID = Doc.GetInfoInt(ID,"PAGE"+pageNumber.ToString());
		return Doc.ObjectSoup[pageID] as Page;
	}

	///<summary>
	/// Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.
	///</summary>
	[Category("Settings"),Description("Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.")]
	public Page[] GetPageArray() {
		return Page.MakeArray(GetKidIDArray(),mObjects);
	}
	
	///<summary>
	/// Gets all the Page objects under this node and descendents of this node.
	///</summary>
	[Category("Settings"),Description("Gets all the Page objects under this node and descendents of this node.")]
	public Page[] GetPageArrayAll() {
		return GetDescendantPageList().ToArray();
	}
	
	// INTERNAL
	
	internal List<Page> GetDescendantPageList() {
		List<Page> list=new List<Page>();
		List<int> parentList=new List<int>();
		GetDescendantPageList(list,parentList);
		return list;
	}
	
	/// <summary>
	/// Walks the tree depth first and appends leaf Page objects in kid order. parentList holds
	/// every node already visited, so a node reached a second time is skipped and a cyclic or
	/// shared Pages tree cannot recurse forever.
	/// </summary>
	private void GetDescendantPageList(List<Page> list, List<int> parentList) {
		if (mObjects==null) return;
		
		int thisObjID=ID;
		if (parentList.LastIndexOf(thisObjID)>=0) return;
		parentList.Add(thisObjID);

		int[] ids=GetKidIDArray();
		if (ids==null) return;
		
		for (int i=0; i<ids.Length; i++) {
			// A kid that names its own node is ignored so the node does not recurse into itself.
			if (ids[i]==thisObjID) continue;
			IndirectObject obj=mObjects[ids[i]];
			// Kids that resolve to neither Page nor Pages, or to nothing, are dropped silently.
			if (obj is Page) {
				list.Add((Page)obj);
			} else if (obj is Pages) {
				((Pages)obj).GetDescendantPageList(list,parentList);
			}
		}
	}
	
	internal int[] GetKidIDArray() {
		string kidString=mIndirectObject.get_PropString(ObjectMethod.Pages, 0);
		GC.KeepAlive(this);
		return Utilities.StringToIntArray(kidString);
	}
	
	internal static new Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
		return MakeArray<Pages>(inIDs,inObjects);
	}

	///<summary>
	/// Converts all the visible Page objects from one color space to another.
	///</summary>
	[Category("Settings"),Description("Converts all the visible Page objects from one color space to another.")]
	public void Recolor(ColorSpace newSpace, bool convertAnnotations) {
		foreach (Page page in GetDescendantPageList()) {
			int[] _pixMapIDs;
			page.Recolor(newSpace,convertAnnotations,false,out _pixMapIDs);
		}
	}
	
	///<summary>
	/// Converts all the visible Page objects from one color space to another.
	///</summary>
	[Category("Settings"),Description("Converts all the visible Page objects from one color space to another.")]
	public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
	
		List<int> pixMapIDs=new List<int>();
		foreach (Page page in GetDescendantPageList()) {
			int[] ids;
			page.Recolor(newSpace,convertAnnotations,true,out ids);
			// The collecting overload passes true so that each page reports the image IDs it
			// recolored. A page whose recolor returns nothing gives null, which is skipped.
			if (ids!=null)
				pixMapIDs.AddRange(ids);
		}
		
		int[] a=pixMapIDs.ToArray();
		pixMapIDs.Clear();
		
		// The same image can be shared by several pages, so the IDs are sorted and duplicates
		// removed. For example 7,3,7,5 becomes 3,5,7. An array of zero or one ID is already unique
		// and is left as it is.
		if (a.Length>1) {
			Array.Sort(a);
			int lastNum=a[0];
			pixMapIDs.Add(lastNum);
			for (int i=1; i<a.Length; i++) {
				if (a[i]!=lastNum) {
					pixMapIDs.Add(lastNum=a[i]);
				}
			}
			a=pixMapIDs.ToArray();	
			pixMapIDs.Clear();
		}
		
		recoloredPixMaps=PixMap.MakeArray(a,mObjects);
	}
	
}

}
