using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// A Form XObject is a self contained stream of graphics operations which can be referenced as a group.
	/// </summary>
	[Category("Component")]
	[Description("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
	public class FormXObject : StreamObject, IEquatable<FormXObject>
	{
		/// <summary>
		/// Internal constructor that wraps an existing stream object already in the soup.
		/// </summary>
		internal FormXObject
			(
			WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject,
			WebAlvetor.ABCpdf11.Objects.ObjectSoup inObjects
			) : base(inIndirectObject, inObjects) { }

		/// <summary>
		/// Creates a new Form XObject and adds it to the soup if one is supplied.
		/// </summary>
		[Category("Settings"), Description("StreamObject constructor.")]
		public FormXObject(ObjectSoup soup) : base(XStrings.Type_XObject_Subtype_Form) { if (soup != null) soup.Add(this); }

		#region Equals

		/// <summary>
		/// Given an instance of another PdfFormXObject, return true if the two objects identify the same underlying form XObject.
		/// </summary>
		/// <param name="other">The other object</param>
		[Category("Settings"), Description("Test whether the two FormXObjects are the same.")]
		public bool Equals(FormXObject other)
		{
			// Two wrappers are equal when they refer to the same underlying XObject.
			return base.Equals(other);
		}

		#endregion

		/// <summary>
		/// The rect defining the bounding box of the graphic. Content will be clipped to this area.
		/// </summary>
		[Category("Settings"), Description("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
		public XRect BBox
		{
			// A missing or non-array BBox gives a rect parsed from an empty string, never null.
			get { ArrayAtom v = Resolve(Atom.GetItem(Atom, XStrings.BBox)) as ArrayAtom; return new XRect(v != null ? v.ToString() : string.Empty); }
			// Writes the rect as a new array atom, replacing any indirect reference that was
			// there.
			set { Atom.SetItem(Atom, XStrings.BBox, ArrayAtom.FromXRect(value)); }
		}
		/// <summary>
		/// The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.
		/// </summary>
		[Category("Settings"), Description("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
		public XTransform Matrix { get { ArrayAtom v = Resolve(Atom.GetItem(Atom, XStrings.Matrix)) as ArrayAtom; return v == null ? null : new XTransform(v.ToString()); } set { Atom.SetItem(Atom, XStrings.Matrix, ArrayAtom.FromXTransform(value)); } }

		/// <summary>
		/// Get a dictionary mapping the names of a particular type of resource to Atoms.
		/// </summary>
		/// <param name="type">The resource type named key in the resource dictionary.</param>
		/// <returns>The dictionary of resource names and atoms.</returns>
		[Category("Operation"), Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(string type) { return GetResourceMap(type, false, false, null, null); }

		/// <summary>
		/// Get a dictionary mapping the names of a particular type of resource to Atoms.
		/// </summary>
		/// <param name="type">The resource type named key in the resource dictionary.</param>
		/// <param name="includeXObj">The XObjects recursively referenced by the resource dictionary are examined for their own resources.</param>
		/// <param name="includePatterns">The patterns recursively referenced by the resource dictionary are examined for their own resources.</param>
		/// <param name="skip">A set of resource dictionaries that should be ignored if encountered. This set will be modified to include the current resource dictionary and all those examined as a result of recursion.</param>
		/// <param name="set">A set of resources to be included in the resource map. If specified then only those resources in the set will be included.</param>
		/// <returns>The dictionary of resource names and atoms.</returns>
		[Category("Operation"), Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(string type, bool includeXObj, bool includePatterns, ISet<int> skip, ISet<Atom> set)
		{
			// A new skip set is made for each call when none is given; a set passed in by the
			// caller is added to.
			if (skip == null) skip = new SortedSet<int>();
			IDictionary<string, Atom> h = new Dictionary<string, Atom>();
			// Starts at this object's own resources; the recursion flags pass through, and the
			// skip set stops repeat visits to shared or cyclic resource dictionaries.
			GetResourcesByType(ID, type, false, includeXObj, includePatterns, false, skip, set, h);
			// Returns an empty map when no resources of the type are found.
			return h;
		}

		/// <summary>
		/// Add a particular type of resource.
		/// </summary>
		[Category("Operation"), Description("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name) { return AddResourceInternal(this, resource, XStrings.Resources, type, name); }
	}
}
