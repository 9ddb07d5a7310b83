/*
 * Finds a named resource, such as a font or XObject, for an indirect object by looking in the
 * /Resources dictionary of the object and then of each /Parent above it. Results are cached by
 * owner ID, resource type and name, including lookups that found nothing. After the document
 * changes, ClearCache must be called, or stale results are returned.
 */
namespace WebAlvetor.ABCpdf12.Operations {
using Objects=WebAlvetor.ABCpdf12.Objects;
using Atoms=WebAlvetor.ABCpdf12.Atoms;
using System.Collections.Generic;

public class Resorcerer {
    /// <summary>
    /// Indexed by (int)ResourceType, so the enum order must match this array; a value outside 0 to
    /// 7 throws IndexOutOfRangeException.
    /// </summary>
    static string[] nms;
    /// <summary>
    /// The dictionary is built without a comparer, so lookups go through the Equals(object) and
    /// GetHashCode() overrides.
    /// </summary>
    struct ResourceKey : IEqualityComparer<ResourceKey> {
        public readonly int id;
        public readonly ResourceType ty;
        public readonly string nm;
        public ResourceKey(int i, ResourceType t, string n) { id = i; ty = t; nm = n; }
        public bool Equals(ResourceKey a, ResourceKey b) {
            return a.id == b.id && a.ty == b.ty && a.nm == b.nm;
        }
        public int GetHashCode(ResourceKey x) {
            int hash = 17;
            unchecked {
                hash = hash * 23 + x.id.GetHashCode();
                hash = hash * 23 + x.ty.GetHashCode();
                // A null name throws here, so names must not be null.
                hash = hash * 23 + x.nm.GetHashCode();
            }
            return hash;
        }
        public override bool Equals(object obj) {
            if (!(obj is ResourceKey)) return false;
            return Equals(this, (ResourceKey)obj);
        }
        public override int GetHashCode() { return GetHashCode(this); }
    }
    Dictionary<ResourceKey, AtomAndObject> results = new Dictionary<ResourceKey, AtomAndObject>();
    static Resorcerer() {
        nms = new string[] { "/Font", "/XObject", "/Resources", "/Pattern", "/Shading", "/Annots", "/Properties", "/MC" };
    }
    public Resorcerer() { }
    public void ClearCache() { results.Clear(); }
    public AtomAndObject GetResource(Objects.IndirectObject owner,ResourceType type,string name) {
        ResourceKey lu = new ResourceKey(owner.ID,type,name);
        AtomAndObject ao;
        // Hits return at once, including cached misses.
        if(results.TryGetValue(lu,out ao)) return ao;
        string n=nms[(int)type];
        // Walks up the /Parent chain, so inherited resources are found on ancestors as well as on
        // the owner; an ancestor already searched ends a Parent cycle.
        HashSet<int> seen=new HashSet<int>();
        for(;owner!=null && seen.Add(owner.ID);owner=owner.ResolveObj(Atoms.Atom.GetItem(owner.Atom,"/Parent"))) {
            // The first object in the chain that has the name wins, so a nearer definition hides
            // an inherited one.
            Atoms.DictAtom da=owner.Resolve(Atoms.Atom.GetItem(owner.Atom,"/Resources")) as Atoms.DictAtom;
            Atoms.DictAtom dir=owner.Resolve(Atoms.Atom.GetItem(da,n)) as Atoms.DictAtom;
            Atoms.Atom at=Atoms.Atom.GetItem(dir,name);
            if(at!=null) { ao=new AtomAndObject(at,owner.ResolveObj(at)); break; }
        }
        // Cached under the original owner's ID even when the resource was found on an ancestor; on
        // a miss, ao keeps its default value and that is cached too.
        results[lu]=ao;
        return ao;
    }
}
}
