using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	///<summary>
	/// A form is a self contained stream of graphics operations which can be referenced as a group.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
	public class FormXObject : StreamObject, IEquatable<FormXObject>
	{
		internal FormXObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		///<summary>
		/// Creates a new FormXObject.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("StreamObject constructor.")]
		public FormXObject(ObjectSoup soup) : base(RuntimeMessages.xu)
		{ if (soup != null) soup.Add(this); }

		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two FormXObjects are the same.")]
		public bool Equals(FormXObject other) { return base.Equals(other); }

		///<summary>
		/// The rect defining the bounding box of the graphic.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
		public XRect BBox
		{
			// A missing or non-array BBox yields a rectangle built from an empty string.
			get { ArrayAtom b = Resolve(Atom.GetItem(Atom, RuntimeMessages.xv)) as ArrayAtom; return new XRect(b != null ? b.ToString() : String.Empty); }
			set { Atom.SetItem(Atom, RuntimeMessages.xv, ArrayAtom.FromXRect(value)); }
		}

		///<summary>
		/// The transformation matrix used for mapping the Form XObject space (which is the coordinate space for the form content, as
		/// specified by the BBox entry) into user space (which is the coordinate space for the stream in which the form is
		/// used, as specified by the CTM at the time the form is invoked).
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
		public XTransform Matrix
		{
			// Null means the matrix entry is absent, which is the identity matrix; setting null
			// removes it.
			get { ArrayAtom b = Resolve(Atom.GetItem(Atom, RuntimeMessages.xw)) as ArrayAtom; if (b == null) return null; return new XTransform(b.ToString()); }
			set { if (value == null) Atom.RemoveItem(Atom, RuntimeMessages.xw); else Atom.SetItem(Atom, RuntimeMessages.xw, ArrayAtom.FromXTransform(value)); }
		}

		///<summary>
		/// Gets a dictionary mapping the names of a particular type of resource to Atoms.
		///</summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(string type)
		{
			return GetResourceMap(type, false, false, null, null);
		}

		///<summary>
		/// Gets a dictionary mapping the names of a particular type of resource to Atoms.
		///</summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(string type, bool includeXObj, bool includePatterns, ISet<int> skip, ISet<Atom> set)
		{
			// The skip set records object IDs already visited, so shared or cyclic resources are
			// walked only once.
			if (skip == null) skip = new SortedSet<int>();
			IDictionary<string, Atom> map = new Dictionary<string, Atom>();
			// Collects resources of the given type starting from this form, optionally descending
			// into nested XObjects and patterns.
			GetResourcesByType(ID, type, false, includeXObj, includePatterns, false, skip, set, map);
			return map;
		}

		///<summary>
		/// Adds a particular type of resource.
		///</summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name)
		{
			return AddResourceInternal(this, resource, RuntimeMessages.xx, type, name);
		}

	}
}
