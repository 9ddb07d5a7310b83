/*
 * Holds either a realized structure element or a pending StructEleConstruct, with implicit
 * conversions from each, so tagging code can add children under a parent whether or not it exists
 * in the PDF yet. Equality compares both members by reference. The default value, with both
 * members null, makes AddKid fall back to the tagging object's document element.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Operations.Accessibility;
namespace WebAlvetor.ABCpdf14.Internal.Docling;
[StructLayout(LayoutKind.Auto)]
internal struct StructEleOrConstruct : IEquatable<StructEleOrConstruct>
{
	public StructureElementElement? Ele;

	public StructEleConstruct? Construct;

	public bool IsNull => Ele == null && Construct == null;

	/// <summary>
	/// Finds the parent element in this order: this Ele, then the construct's element, then the
	/// document element from tagging; unless lazy is set, a missing element is realized first. In
	/// lazy mode it returns a new construct tied to the element if one exists, or to the pending
	/// construct otherwise. In the other mode it adds the kid at once.
	/// </summary>
	public StructEleOrConstruct AddKid(IPdfTagging tagging, PdfTagData.RefItemT dataRef, string? eleType, bool lazy)
	{
		StructEleOrConstruct structEleOrConstruct = default(StructEleOrConstruct);
		StructureElementElement ele = Ele;
		if (ele == null)
		{
			if (Construct != null)
			{
				ele = Construct.Ele ?? (lazy ? null : Construct.Realize(tagging.GetStructure()));
			}
			else
			{
				structEleOrConstruct = tagging.GetDocEle();
				ele = structEleOrConstruct.Ele ?? (lazy ? null : structEleOrConstruct.Construct.Realize(tagging.GetStructure()));
			}
		}
		StructureElementElement parent = ele;
		if (lazy)
		{
			return (parent != null) ? new StructEleConstruct(parent, dataRef, eleType) : new StructEleConstruct(Construct ?? structEleOrConstruct.Construct, dataRef, eleType);
		}
		return Extension.AddKid(parent, eleType);
	}

	/// <summary>
	/// Works like the lazy overload, but never realizes anything and always returns a construct,
	/// which is tied to the parent element when that element already exists.
	/// </summary>
	public StructEleConstruct AddKid(IPdfTagging tagging, PdfTagData.RefItemT dataRef, string? eleType)
	{
		StructEleOrConstruct structEleOrConstruct = default(StructEleOrConstruct);
		StructureElementElement ele = Ele;
		if (ele == null)
		{
			if (Construct != null)
			{
				ele = Construct.Ele;
			}
			else
			{
				structEleOrConstruct = tagging.GetDocEle();
				ele = structEleOrConstruct.Ele;
			}
		}
		StructureElementElement parent = ele;
		if (parent == null)
		{
			return new StructEleConstruct(Construct ?? structEleOrConstruct.Construct, dataRef, eleType);
		}
		return new StructEleConstruct(parent, dataRef, eleType);
	}

	public static StructEleOrConstruct Null()
	{
		return default(StructEleOrConstruct);
	}

	public bool Equals(StructEleOrConstruct other)
	{
		// Casting to object makes this a reference comparison, bypassing any equality operator
		// defined on the member types.
		return (object)Ele == other.Ele && (object)Construct == other.Construct;
	}

	public override bool Equals([NotNullWhen(true)] object? obj)
	{
		if (obj is StructEleOrConstruct)
		{
			StructEleOrConstruct other = (StructEleOrConstruct)obj;
			return Equals(other);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// A null member hashes as -2, so equal values always produce the same hash.
		return Utilities.CombineHash((Ele == null) ? (-2) : Ele.GetHashCode(), (Construct == null) ? (-2) : Construct.GetHashCode());
	}

	public static bool operator ==(StructEleOrConstruct v0, StructEleOrConstruct v1)
	{
		return v0.Equals(v1);
	}

	public static bool operator !=(StructEleOrConstruct v0, StructEleOrConstruct v1)
	{
		return !v0.Equals(v1);
	}

	public static implicit operator StructEleOrConstruct(StructEleConstruct? v)
	{
		return new StructEleOrConstruct
		{
			Construct = v
		};
	}

	public static implicit operator StructEleOrConstruct(StructureElementElement? v)
	{
		return new StructEleOrConstruct
		{
			Ele = v
		};
	}
}
