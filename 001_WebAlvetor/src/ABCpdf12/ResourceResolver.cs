/*
 * Defines the public lookup surface for named page resources. Subclasses supply GetAtom, which
 * finds a resource by type and name, and ResolveObject, which dereferences an atom in place. The
 * public ResolveAtom, ResolveObject and ResolveAtomOrObject overloads combine those two calls.
 * When a result is an indirect object, these overloads replace the ResourcePath with a path
 * pointing at that object. IndependentObjectReversal pairs with SetIndependentObject so a caller
 * can later restore the resolver's previous independent object by calling Revert.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System.Runtime.InteropServices;


namespace WebAlvetor.ABCpdf12
{
    namespace Internal
    {
        namespace Render
        {
            /// <summary>
            /// Abstract base for resolver
            /// </summary>
            internal abstract class ResourceResolver
            {
                /// <summary>
                /// Needed to revert an independent object change
                /// </summary>
                [StructLayout(LayoutKind.Auto)]
                public struct IndependentObjectReversal
                {
                    /// <summary>
                    /// Resolver
                    /// </summary>
                    public ResourceResolver Resolver;
                    /// <summary>
                    /// State
                    /// </summary>
                    public object Data;
                    /// <summary>
                    /// Constructor
                    /// </summary>
                    /// <param name="resolver">Resolver</param>
                    /// <param name="data">State</param>
                    public IndependentObjectReversal(ResourceResolver resolver, object data) { Resolver = resolver; Data = data; }
                    /// <summary>
                    /// Revert
                    /// </summary>
                    public ResourceResolver Revert() { Resolver.UnsetIndependentObject(Data); return Resolver; }
                }
                /// <summary>
                /// Locates a resource by the ID of the object that holds it, a Path inside that
                /// object, and a pending ResourceType segment that is not yet folded into Path.
                /// </summary>
                [StructLayout(LayoutKind.Auto)]
                public struct ResourcePath
                {
                    /// <summary>
                    /// Id
                    /// </summary>
                    public int Id;
                    /// <summary>
                    /// Path
                    /// </summary>
                    public string Path;
                    /// <summary>
                    /// ResourceType
                    /// </summary>
                    public string ResourceType;
                    /// <summary>
                    /// Used when the resource is a whole object, with no key path inside it.
                    /// </summary>
                    public ResourcePath(int id) { Id = id; Path = null; ResourceType = null; }
                    public ResourcePath(int id, string path, string resourceType) { Id = id; Path = path; ResourceType = resourceType; }
                    /// <summary>
                    /// Mutates this struct by folding ResourceType into Path and clearing it, so
                    /// calling it again does not repeat the segment. With separator s, Path "P" and
                    /// ResourceType "T", the name "N" gives "P" + s + "T" + s + "N". With both
                    /// fields null it returns name unchanged, and a null name returns just the
                    /// folded Path.
                    /// </summary>
                    public string GetPath(string name)
                    {
                        if (Path == null)
                        {
                            if (ResourceType == null)
                                return name;

                            Path = ResourceType;
                            ResourceType = null;
                        }
                        else if (ResourceType != null)
                        {
                            // Segments that begin with '[' are appended directly, with no
                            // separator; for example, "P" and "[0]" give "P[0]".
                            Path += ResourceType.Length > 0 && ResourceType[0] == '[' ? ResourceType : ae.amy(-1438941516) + ResourceType;
                            ResourceType = null;
                        }
                        if (name == null)
                            return Path;

                        return name.Length > 0 && name[0] == '[' ? Path + name : Path + ae.amy(-1438941516) + name;
                    }
                    /// <summary>
                    /// Returns a new value and leaves this one unchanged. A null name returns the
                    /// same path. With a pending ResourceType "T", name "N" becomes "T" + s + "N".
                    /// With no Path, the name becomes the Path. Otherwise the name becomes the
                    /// pending ResourceType.
                    /// </summary>
                    public ResourcePath AddName(string name)
                    {
                        if (name == null)
                            return this;

                        if (ResourceType != null)
                            return new ResourcePath(Id, Path, name.Length > 0 && name[0] == '[' ? ResourceType + name : ResourceType + ae.amy(-1438941516) + name);

                        return Path == null ? new ResourcePath(Id, name, null) : new ResourcePath(Id, Path, name);
                    }

                }
                /// <summary>
                /// Cache entry for one resource dictionary. Id is the object holding the
                /// dictionary, its own object when it is a reference, otherwise the owner. Path is
                /// the key when the dictionary is inline, else null. An Id of 0 means not yet
                /// located.
                /// </summary>
                [StructLayout(LayoutKind.Auto)]
                protected struct IdResources
                {
                    public DictAtom Dict;
                    public int Id;
                    public string Path;
                }
                /// <summary>
                /// Constructor
                /// </summary>
                protected ResourceResolver() { }
                /// <summary>
                /// Set an independent object
                /// </summary>
                /// <param name="obj">Independent object</param>
                /// <param name="reversal">Reversal struct needed to restore state</param>
                /// <returns>Resolver</returns>
                public abstract ResourceResolver SetIndependentObject(IndirectObject obj, out IndependentObjectReversal reversal);
                /// <summary>
                /// Unset an independent object
                /// </summary>
                /// <param name="data">Reversal data</param>
                protected abstract void UnsetIndependentObject(object data);
                /// <summary>
                /// Resolve an atom
                /// </summary>
                /// <param name="atom">Atom</param>
                /// <returns>Resolved object</returns>
                protected abstract IndirectObject ResolveObject(ref Atom atom);
                /// <summary>
                /// Get an atom
                /// </summary>
                /// <param name="type">Type</param>
                /// <param name="name">Name</param>
                /// <param name="refs">Refs</param>
                /// <returns>Atom</returns>
                protected abstract Atom GetAtom(ResourceType type, string name, out ResourcePath refs);
                /// <summary>
                /// Convert a ResourceType to a string
                /// </summary>
                /// <param name="type">ResourceType</param>
                /// <returns>String</returns>
                protected static string ResourceTypeToString(ResourceType type)
                {
                    // Each listed type maps to the dictionary key used for the type sub-dictionary
                    // lookup.
                    switch (type)
                    {
                        case ResourceType.ExtGState:
                            return ae.amy(-1438956103);

                        case ResourceType.ColorSpace:
                            return ae.amy(-1438956119);

                        case ResourceType.Pattern:
                            return ae.amy(-1438951680);

                        case ResourceType.Shading:
                            return ae.amy(-1438956090);

                        case ResourceType.XObject:
                            return ae.amy(-1438949270);

                        case ResourceType.Font:
                            return ae.amy(-1438949166);

                        case ResourceType.ProcSet:
                            return ae.amy(-1438925562);

                        case ResourceType.Properties:
                            return ae.amy(-1438925560);
                    }
                    // Any other enum value falls back to its enum name.
                    return type.ToString();
                }
                /// <summary>
                /// Resolve a resource atom
                /// </summary>
                /// <param name="type">ResourceType</param>
                /// <param name="name">Name</param>
                /// <returns>Resolved atom</returns>
                public Atom ResolveAtom(ResourceType type, string name)
                {
                    // Resolves the found atom through ResolveAtom(Atom) and discards the path.
                    ResourcePath refs;
                    Atom atom = GetAtom(type, name, out refs);
                    if (atom == null)
                        return null;

                    return ResolveAtom(atom);
                }
                /// <summary>
                /// Resolve an atom
                /// </summary>
                /// <param name="type">ResourceType</param>
                /// <param name="name">Name</param>
                /// <param name="refs">Refs</param>
                /// <returns>Atom</returns>
                public Atom ResolveAtom(ResourceType type, string name, out ResourcePath refs)
                {
                    Atom atom = GetAtom(type, name, out refs);
                    if (atom == null)
                        return null;

                    // When the found atom is a reference, the path is replaced by the referenced
                    // object's ID, since the resource then lives in that object rather than at the
                    // dictionary path.
                    IndirectObject obj = ResolveObject(ref atom);
                    if (obj != null)
                        refs = new ResourcePath(obj.ID);

                    return atom;
                }
                /// <summary>
                /// Resolve an object
                /// </summary>
                /// <param name="type">ResourceType</param>
                /// <param name="name">Name</param>
                /// <returns>Object</returns>
                public IndirectObject ResolveObject(ResourceType type, string name)
                {
                    ResourcePath refs;
                    // The result is non-null only when ResolveObject yields an object for the
                    // found atom; callers wanting the atom either way use ResolveAtomOrObject.
                    Atom atom = GetAtom(type, name, out refs);
                    if (atom == null)
                        return null;

                    return ResolveObject(atom);
                }
                /// <summary>
                /// Resolve an atom or object
                /// </summary>
                /// <param name="type">ResourceType</param>
                /// <param name="name">Name</param>
                /// <returns>Resolved atom or object</returns>
                public AtomOrObject ResolveAtomOrObject(ResourceType type, string name)
                {
                    ResourcePath refs;
                    Atom atom = GetAtom(type, name, out refs);
                    // The null check guards the ResolveObject call, since a null atom means the
                    // name was not found.
                    IndirectObject obj = atom == null ? null : ResolveObject(ref atom);
                    if (atom == null)
                        return null;

                    if (obj != null)
                        return new AtomOrObject(obj);

                    // An atom that is not an object is wrapped with its owner's Id and full path,
                    // for example the owner's key, then the type, then the name.
                    return new AtomOrObject(atom, refs.Id, refs.GetPath(name));
                }

                /// <summary>
                /// Resolve an atom
                /// </summary>
                /// <param name="atom">Atom</param>
                /// <returns>Resolved atom</returns>
                public Atom ResolveAtom(Atom atom)
                {
                    // The atom is passed by value, so only this local copy is updated and
                    // returned; the caller's variable keeps the original.
                    ResolveObject(ref atom);
                    return atom;
                }

                /// <summary>
                /// Resolve an atom
                /// </summary>
                /// <param name="atom">Atom</param>
                /// <param name="path">Path refs</param>
                /// <param name="name">Name</param>
                /// <returns>Resolved atom</returns>
                public Atom ResolveAtom(Atom atom, ref ResourcePath path, string name)
                {
                    // The path follows the resolved value: it becomes the object's ID for an
                    // object, or else it is extended with name by AddName when an atom remains.
                    IndirectObject obj = ResolveObject(ref atom);
                    if (obj != null)
                        path = new ResourcePath(obj.ID);
                    else if(atom != null)
                        path = path.AddName(name);

                    return atom;
                }

                /// <summary>
                /// Resolve an object
                /// </summary>
                /// <param name="atom">Atom</param>
                /// <returns>Resolved object</returns>
                public IndirectObject ResolveObject(Atom atom)
                {
                    // Bridges the by-value overload to the abstract by-ref one; any in-place
                    // replacement of the atom is dropped.
                    return ResolveObject(ref atom);
                }

                /// <summary>
                /// Resolve an atom or object
                /// </summary>
                /// <param name="atom">Atom</param>
                /// <param name="path">Path refs</param>
                /// <param name="name">Name</param>
                /// <returns>Resolved atom or object</returns>
                public AtomOrObject ResolveAtomOrObject(Atom atom, ResourcePath path, string name)
                {
                    // Unlike ResolveAtom with a path, this takes path by value and builds the
                    // final string through GetPath instead of AddName.
                    IndirectObject obj = ResolveObject(ref atom);
                    if (atom != null)
                    {
                        if (obj == null)
                            return new AtomOrObject(atom, path.Id, path.GetPath(name));

                        return new AtomOrObject(obj);
                    }
                    // A null atom after resolution yields null rather than an empty wrapper.
                    return null;
                }
            }
        }
    }
}
