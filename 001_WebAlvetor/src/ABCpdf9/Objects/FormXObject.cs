using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Atoms;
using am = ABCpdfNetShared.bkj;

namespace WebAlvetor.ABCpdf9.Objects
{
	/// <summary>
	/// A Form XObject is a self contained stream of graphics operations which can be referenced as a group.
	/// </summary>
	[Category("Component"),Description("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
	internal class FormXObject : StreamObject
	{
		internal FormXObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{}

		/// <summary>StreamObject constructor.</summary>
		/// <param name="soup">Object soup to which the object will be added (can be null).</param>
		[Category("Settings"),Description("StreamObject constructor.")]
		public FormXObject(ObjectSoup soup) : base(am.bkj(1512977184))
		{
			// With a null soup the object is left unattached to any document.
			if (soup != null)
				soup.Add((IndirectObject)this);
		}

		/// <summary>The rect defining the bounding box of the graphic. Content will be clipped to this area.</summary>
		[Category("Settings"),Description("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
		public XRect BBox
		{
			get
			{
				// The entry is resolved through references; anything other than an array reaches
				// XRect as an empty string.
				ArrayAtom temp = Resolve(Atom.GetItem(Atom, am.bkj(1512977165))) as ArrayAtom;
				return new XRect(temp != null ? temp.ToString() : string.Empty);
			}
			// Writes the rect as an array entry in this object's dictionary.
			set {Atom.SetItem(Atom, am.bkj(1512977165), ArrayAtom.FromXRect(value));}
		}

		/// <summary>The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.</summary>
		[Category("Settings"),Description("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
		public XTransform Matrix
		{
			get
			{	
				ArrayAtom temp = Resolve(Atom.GetItem(Atom, am.bkj(1512977176))) as ArrayAtom;
				// A missing or non-array entry returns null, which stands for the identity matrix.
				return (temp == null ? null : new XTransform(temp.ToString()));
			}
			// The value is written as an array entry on this object's dictionary.
			set {Atom.SetItem(Atom, am.bkj(1512977176), ArrayAtom.FromXTransform(value));}
		}
	}
}
