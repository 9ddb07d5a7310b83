/*
 * Represents one node in a page's tree of marked-content tags. A node is built either from a tag
 * name and its property dictionary, taking the ID, MCID, Type, A and Obj entries when they are
 * present, or directly from a location, type and MCID. The AddKid overloads insert children and
 * set each child's Parent and Page from the node receiving it. ForAll walks the subtree but skips
 * any node with a null Parent, such as the root. CreateStructureElement turns a node into a
 * StructElem object in the document once and caches it for later calls.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Reflection.Emit;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations.Accessibility;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Elements;

#endregion

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Internal tag object.
	/// </summary>
	[DebuggerDisplay("{Type}, {Name}, {Dict}")]
	internal class TagItem
	{
		// objects
		public int ID = -1;
		public Page Page;
		public NameAtom Name;
		public DictAtom Dict;
		public bool Tag;
		/// <summary>
		/// -1 means no marked-content ID was found in the dictionary or given to the constructor;
		/// ID uses -1 the same way.
		/// </summary>
		public int MCID = -1;
		public string Type;
		public DictAtom Attributes;
		public Range Location = new Range(-1, -1);
		public NumAtom ObjectReference;
		/// <summary>
		/// Null until AddKid attaches this node; ForAll never calls its callback for a node whose
		/// Parent is null.
		/// </summary>
		public TagItem Parent;
		/// <summary>
		/// Null until the first AddKid, so readers must check for null rather than expect an empty
		/// list.
		/// </summary>
		public List<TagItem> Kids;
		/// <summary>
		/// Set by CreateStructureElement; once it is non-null, later calls return it unchanged
		/// whatever arguments they pass.
		/// </summary>
		public IndirectObject StructureElement;
		public bool Keep;
	
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="page"></param>
		public TagItem(Page page) { Page = page; }
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="dict"></param>
		public TagItem(NameAtom name, DictAtom dict)
		{
			Name = name;
			
			Dict = dict;
			NumAtom a = Atom.GetItem(dict, "ABCpdf:ID") as NumAtom;
			NumAtom b = Atom.GetItem(dict, "MCID") as NumAtom;
			NameAtom c = Atom.GetItem(dict, "Type") as NameAtom;
			Attributes = Atom.GetItem(dict, "A") as DictAtom;
			ObjectReference = Atom.GetItem(dict, "Obj") as NumAtom;
			ID = a != null ? a.Num : -1;
			MCID = b != null ? b.Num : -1;
			// Tag is true only for the name TAG; a missing name leaves it false.
			Tag = name != null && name.Text == "TAG";
			Type = c != null ? c.Text : null;
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="page"></param>
		/// <param name="loc"></param>
		/// <param name="type"></param>
		/// <param name="mcid"></param>
		public TagItem(Page page, in Range loc, string type, int mcid)
		{
			MCID = mcid;
			Name = new NameAtom(type);
			Dict = new DictAtom();
			// The new dictionary carries only the MCID entry, so ID stays -1 and Attributes and
			// ObjectReference stay null.
			Dict["MCID"] = new NumAtom(mcid);
			Location = loc;
			Tag = true;
			Keep = true;
			Type = type;
		}
		/// <summary>
		/// Add kid.
		/// </summary>
		/// <param name="kid"></param>
		public void AddKid(TagItem kid)
		{
			// Appends at the end; on a node with no kids the index is 0.
			AddKid(kid, Kids != null ? Kids.Count : 0);
		}
		/// <summary>
		/// Add kid.
		/// </summary>
		/// <param name="kid"></param>
		/// <param name="location"></param>
		public void AddKid(TagItem kid, Range location)
		{
			// Scans for the first kid whose Location is not before the new kid's and inserts ahead
			// of it, so kids already in Location order stay in order; if none qualifies, insert
			// ends at Count and the kid is appended.
			int insert = 0;
			if (Kids != null && Kids.Count > 0)
				for (; insert < Kids.Count; insert++)
					if (kid.Location <= Kids[insert].Location)
						break;
			AddKid(kid, insert);
		}
		/// <summary>
		/// Add kid.
		/// </summary>
		/// <param name="kid"></param>
		/// <param name="index"></param>
		public void AddKid(TagItem kid, int index)
		{
			int i = Kids != null ? Kids.Count : 0;
			// Valid indexes run from 0 to Count inclusive, so with no kids only 0 is accepted; the
			// check runs before Kids is created, leaving the node unchanged when it throws.
			if ((index < 0) || (index > i))
				throw new ArgumentOutOfRangeException("index");
			if (Kids == null)
				Kids = new List<TagItem>();
			Kids.Insert(index, kid);
			kid.Parent = this;
			// The child takes this node's Page, replacing any page it carried.
			kid.Page = Page;
		}
		/// <summary>
		/// Enumerate.
		/// </summary>
		/// <param name="func"></param>
		/// <param name="order"></param>
		public Action ForAll(Func<TagItem, Action> func, Order order = Order.BreadthFirst)
		{
			// BreadthFirst calls func on this node before its kids and DepthFirst after them; an
			// Abort from any call stops the whole walk and is passed up to the first caller.
			if (order == Order.BreadthFirst && Parent != null && func(this) == Action.Abort)
				return Action.Abort;
			if (Kids != null)
				foreach (TagItem kid in Kids)
					if (kid.ForAll(func, order) == Action.Abort)
						return Action.Abort;
			if (order == Order.DepthFirst && Parent != null && func(this) == Action.Abort)
				return Action.Abort;
			return Action.Ok;
		}
		/// <summary>
		/// Enumeration action.
		/// </summary>
		public enum Action
		{
			Ok,
			Abort
		}
		/// <summary>
		/// Enumeration order.
		/// </summary>
		public enum Order
		{
			BreadthFirst,
			DepthFirst
		}
		/// <summary>
		/// Create structure element.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="page"></param>
		/// <param name="structure"></param>
		public IndirectObject CreateStructureElement(IndirectObject parent, Page page, Structure structure)
		{
			if (StructureElement == null)
			{
				Doc doc = parent.Doc;
				// The new StructElem is linked both ways: its P entry points to parent, and
				// parent's kids array gets a reference to it.
				IndirectObject o = doc.ObjectSoup[doc.AddObject("StructElem")];
				DictAtom d = (DictAtom)o.Atom;
				if (page != null)
					d["Pg"] = new RefAtom(page);
				d["S"] = new NameAtom(this.Type);
				d["P"] = new RefAtom(parent);
				DictAtom daParent = (DictAtom)parent.Atom;
				ArrayAtom kids = AutoTagOperation.GetOrCreateKids(parent);
				kids.Add(new RefAtom(o));
				// page is used through page.Doc here; the referenced object becomes a kid of the
				// new element and is registered in the parent tree only if it has no P entry yet.
				if (this.ObjectReference != null)
				{
					IndirectObject goKid = page.Doc.ObjectSoup[this.ObjectReference.Num];
					StructureElementElement see = new StructureElementElement(o);
					see.AddKid(goKid, page);
					if (Atom.GetItem(goKid.Atom, "P") == null)
						structure.ParentTree.AddStructParent(goKid, see.Object, true);
				}
				// Attribute entries are written as clones into the element dictionary after S and
				// P, so an attribute keyed S or P would replace those values.
				if (Attributes != null)
					foreach (KeyValuePair<string, Atom> at in Attributes)
						d[at.Key] = at.Value.Clone();
				StructureElement = o;
			}
			return StructureElement;
		}
	}
}
