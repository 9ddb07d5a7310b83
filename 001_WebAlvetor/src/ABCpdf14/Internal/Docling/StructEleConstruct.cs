/*
 * Defers the creation of PDF structure elements for tagging until they are needed. A construct
 * either wraps an existing element or remembers its parent, data reference and element type.
 * Realize then creates the element: as a kid of its realized parent when a Structure is given, or
 * otherwise as a detached indirect object that a later Realize with a Structure attaches.
 * Attributes gathered in Attrs are written only once the element is attached, and Remove discards
 * an element that was never attached.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Operations.Accessibility;
namespace WebAlvetor.ABCpdf14.Internal.Docling;
internal sealed class StructEleConstruct : XTagging.FocusV.IStructureElementConstruct
{
	/// <summary>
	/// Holds pending attribute values for one attribute owner; any field left null is not written.
	/// </summary>
	public struct AttributesConstruct
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private StandardStructureAttributesElement _attributes;

		public RectV? BBox;

		public int? RowSpan;

		public int? ColSpan;

		public string? Scope;

		public AttributesConstruct(StandardStructureAttributesElement? attr)
		{
			_attributes = attr ?? new StandardStructureAttributesElement();
			BBox = null;
			RowSpan = null;
			ColSpan = null;
			Scope = null;
		}

		/// <summary>
		/// Values are written only while the attributes element has no Atom; once it has one,
		/// Realize just returns it. BBox is stored as a rectangle of corner coordinates: X 10, Y
		/// 20, Width 100 and Height 50 give [10 20 110 70].
		/// </summary>
		public StandardStructureAttributesElement Realize(StructureElementElement ele, string attrOwner)
		{
			if (_attributes.Atom == null)
			{
				PdfTagFocii.AddEleAttrOwner(ele, attrOwner, _attributes);
				RectV? bBox = this.BBox;
				if (bBox.HasValue)
				{
					RectV rect = bBox.GetValueOrDefault();
					_attributes.SetElement(am.bkj(1512977165), indirect: false, (Element.Factory?)null, new RectangleElement(ArrayAtom.FromNums(new double[] { rect.X, rect.Y, rect.X + rect.Width, rect.Y + rect.Height }), _attributes.Host));
				}
				int? value = RowSpan;
				if (value.HasValue)
				{
					int rowSpan = value.GetValueOrDefault();
					_attributes.EntryRowSpan = rowSpan;
				}
				value = ColSpan;
				if (value.HasValue)
				{
					int colSpan = value.GetValueOrDefault();
					_attributes.EntryColSpan = colSpan;
				}
				if (Scope != null)
				{
					_attributes.EntryScope = Scope;
				}
			}
			return _attributes;
		}
	}

	private StructureElementElement? _ele;

	public StructEleOrConstruct Parent;

	public PdfTagData.RefItemT DataRef;

	private string? _eleType;

	/// <summary>
	/// True while the element exists as an indirect object in the document but is not yet a kid of
	/// its parent.
	/// </summary>
	private bool _unattached;

	public Dictionary<string, AttributesConstruct> Attrs;

	public StructureElementElement Ele => _ele;

	PdfTagData.RefItemT XTagging.FocusV.IStructureElementConstruct.DataRef => DataRef;

	/// <summary>
	/// When no type was given, it is read once from the element's S entry and cached.
	/// </summary>
	string XTagging.FocusV.IStructureElementConstruct.EleType => _eleType ?? (_eleType = _ele.EntryS);

	public StructEleConstruct(StructureElementElement? ele)
	{
		_ele = ele;
	}

	public StructEleConstruct(StructureElementElement parent, PdfTagData.RefItemT dataRef, string? eleType)
	{
		Parent = parent;
		DataRef = dataRef;
		_eleType = eleType;
	}

	public StructEleConstruct(StructEleConstruct parent, PdfTagData.RefItemT dataRef, string? eleType)
	{
		Parent = parent;
		DataRef = dataRef;
		_eleType = eleType;
	}

	/// <summary>
	/// Only a detached element can be removed. Its object is taken out of the document's object
	/// set, and on success the construct forgets the element, so a later Realize builds a new one.
	/// An element with no object counts as removed.
	/// </summary>
	bool XTagging.FocusV.IStructureElementConstruct.Remove()
	{
		if (_unattached)
		{
			IndirectObject indirectObject = _ele.Object;
			if (indirectObject == null || indirectObject.Soup.Remove(indirectObject))
			{
				_ele = null;
				_unattached = false;
				return true;
			}
		}
		return false;
	}

	public StructureElementElement Realize(Structure? structr, StructureElementElement? ele = null)
	{
		if (_ele == null)
		{
			// Without a Structure the element cannot join the tree yet. The code walks up the
			// construct chain to the nearest realized ancestor and uses only that ancestor's
			// object set to host a new detached object.
			if (structr == null)
			{
				StructureElementElement structureElementElement = Parent.Ele;
				if (structureElementElement == null)
				{
					StructEleConstruct construct = Parent.Construct;
					while (true)
					{
						structureElementElement = construct._ele ?? construct.Parent.Ele;
						if (structureElementElement != null)
						{
							break;
						}
						construct = construct.Parent.Construct;
					}
				}
				IndirectObject indirectObject = IndirectObject.FromString(am.bkj(1513012827));
				structureElementElement.Object.Soup.Add(indirectObject);
				_ele = new StructureElementElement(indirectObject);
				_ele.EntryType = am.bkj(1513012319);
				_ele.EntryS = _eleType;
				_unattached = true;
			}
			else
			{
				// With a Structure, the parent is realized first, recursively up the chain, and
				// the new element is added as its kid.
				_ele = (Parent.Ele ?? Parent.Construct.Realize(structr)).AddKid(_eleType);
			}
		}
		else
		{
			// An existing element needs work only if it is still detached and a Structure is now
			// available to attach it to.
			if (!_unattached || structr == null)
			{
				return _ele;
			}
			(Parent.Ele ?? Parent.Construct.Realize(structr)).AddKid(_ele);
			_unattached = false;
		}
		// Attributes are written only for an attached element, so a detached one receives them
		// when it is attached later.
		if (!_unattached && Attrs != null)
		{
			foreach (KeyValuePair<string, AttributesConstruct> attr in Attrs)
			{
				attr.Value.Realize(_ele, attr.Key);
			}
		}
		return _ele;
	}
}
