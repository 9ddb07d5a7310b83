/*
 * Base for resolving named resources by type. Subclasses supply GetAtom, ResolveObject and the
 * handling of the independent object. The public ResolveAtom, ResolveObject and
 * ResolveAtomOrObject overloads call GetAtom and then dereference the entry. ResourcePath records
 * an object ID plus a textual key path, so an inline entry can be located later. The path is built
 * up with AddName and rendered with GetPath.
 */
namespace WebAlvetor.ABCpdf14.Internal.Render;

using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

internal abstract class ResourceResolver
{
	[StructLayout(LayoutKind.Auto)]
	public struct IndependentObjectReversal
	{
		public ResourceResolver Resolver;

		public object Data;

		public IndependentObjectReversal(ResourceResolver resolver, object data)
		{
			Resolver = resolver;
			Data = data;
		}

		public ResourceResolver Revert()
		{
			Resolver.UnsetIndependentObject(Data);
			return Resolver;
		}
	}

	[StructLayout(LayoutKind.Auto)]
	protected struct IdResources
	{
		public int Id;

		public string Path;

		public DictAtom Dict;
	}

	[StructLayout(LayoutKind.Auto)]
	public struct ResourcePath
	{
		public int Id;

		public string Path;

		public string ResourceType;

		public ResourcePath(int id)
		{
			Id = id;
			Path = null;
			ResourceType = null;
		}

		public ResourcePath(int id, string path, string type)
		{
			Id = id;
			Path = path;
			ResourceType = type;
		}

		public string GetPath(string name)
		{
			if (Path != null)
			{
				if (ResourceType != null)
				{
					// Segments starting with '[' are appended directly, while others are joined
					// with the separator from am.bkj(1512968648). Merging changes this copy and
					// clears ResourceType, so repeated calls don't append it twice. Example: Path
					// "P", type "T", name "[0]" gives "P", separator, "T[0]".
					Path = ((ResourceType.Length > 0 && ResourceType[0] == '[') ? (Path + ResourceType) : (Path + am.bkj(1512968648) + ResourceType));
					ResourceType = null;
				}
			}
			else
			{
				if (ResourceType == null)
				{
					// With neither a path nor a type, the result is just the name, which may be
					// null.
					return name;
				}
				Path = ResourceType;
				ResourceType = null;
			}
			if (name != null)
			{
				if (name.Length <= 0 || name[0] != '[')
				{
					return Path + am.bkj(1512968648) + name;
				}
				return Path + name;
			}
			return Path;
		}

		/// <summary>
		/// Returns a new value rather than mutating. The name folds into a pending type if there is
		/// one, otherwise becomes the type segment, or becomes Path when both are null.
		/// </summary>
		public ResourcePath AddName(string name)
		{
			if (name == null)
			{
				return this;
			}
			if (ResourceType != null)
			{
				return new ResourcePath(Id, Path, (name.Length > 0 && name[0] == '[') ? (ResourceType + name) : (ResourceType + am.bkj(1512968648) + name));
			}
			if (Path != null)
			{
				return new ResourcePath(Id, Path, name);
			}
			return new ResourcePath(Id, name, null);
		}
	}

	protected static string ResourceTypeToString(ResourceType type)
	{
		switch (type)
		{
		case ResourceType.ExtGState:
			return am.bkj(1512977546);
		case ResourceType.ColorSpace:
			return am.bkj(1512977562);
		case ResourceType.Pattern:
			return am.bkj(1512979390);
		case ResourceType.Shading:
			return am.bkj(1512977515);
		case ResourceType.XObject:
			return am.bkj(1512967730);
		case ResourceType.Font:
			return am.bkj(1512967825);
		case ResourceType.ProcSet:
			return am.bkj(1513021315);
		case ResourceType.Properties:
			return am.bkj(1513021362);
		default:
			// Unlisted enum values fall back to the enum member's name.
			return type.ToString();
		}
	}

	public abstract ResourceResolver SetIndependentObject(IndirectObject obj, out IndependentObjectReversal outReversal);

	protected abstract void UnsetIndependentObject(object data);

	protected abstract IndirectObject ResolveObject(ref Atom atom);

	protected abstract Atom GetAtom(ResourceType type, string name, out ResourcePath outPath);

	public Atom ResolveAtom(ResourceType type, string name)
	{
		ResourcePath outPath;
		Atom atom = GetAtom(type, name, out outPath);
		if (atom != null)
		{
			return ResolveAtom(atom);
		}
		return null;
	}

	public Atom ResolveAtom(ResourceType type, string name, out ResourcePath outPath)
	{
		Atom atom = GetAtom(type, name, out outPath);
		if (atom == null)
		{
			return null;
		}
		IndirectObject indirectObject = ResolveObject(ref atom);
		// When the entry resolves to an object, outPath is replaced with that object's ID, since
		// the resolved atom lives there.
		if (indirectObject != null)
		{
			outPath = new ResourcePath(indirectObject.ID);
		}
		return atom;
	}

	public IndirectObject ResolveObject(ResourceType type, string name)
	{
		ResourcePath outPath;
		Atom atom = GetAtom(type, name, out outPath);
		if (atom != null)
		{
			return ResolveObject(atom);
		}
		return null;
	}

	public AtomOrObject ResolveAtomOrObject(ResourceType type, string name)
	{
		ResourcePath outPath;
		Atom atom = GetAtom(type, name, out outPath);
		// ResolveObject may replace atom, so the null check follows the call. An unresolved entry
		// becomes an AtomOrObject carrying the holder ID and a full path ending in the name.
		IndirectObject indirectObject = ((atom != null) ? ResolveObject(ref atom) : null);
		if (atom == null)
		{
			return null;
		}
		if (indirectObject != null)
		{
			return new AtomOrObject(indirectObject);
		}
		return new AtomOrObject(atom, outPath.Id, outPath.GetPath(name));
	}

	public Atom ResolveAtom(Atom atom)
	{
		ResolveObject(ref atom);
		return atom;
	}

	public Atom ResolveAtom(Atom atom, ref ResourcePath outPath, string name)
	{
		// Used while descending into nested entries. A resolved object restarts the path at its
		// ID, while an inline atom appends the name.
		IndirectObject indirectObject = ResolveObject(ref atom);
		if (indirectObject != null)
		{
			outPath = new ResourcePath(indirectObject.ID);
		}
		else if (atom != null)
		{
			outPath = outPath.AddName(name);
		}
		return atom;
	}

	public IndirectObject ResolveObject(Atom atom)
	{
		return ResolveObject(ref atom);
	}

	public AtomOrObject ResolveAtomOrObject(Atom atom, ResourcePath path, string name)
	{
		IndirectObject indirectObject = ResolveObject(ref atom);
		if (atom != null)
		{
			if (indirectObject == null)
			{
				return new AtomOrObject(atom, path.Id, path.GetPath(name));
			}
			return new AtomOrObject(indirectObject);
		}
		return null;
	}
}
