/*
 * Resolves named resources for content under validation by chaining resolvers, each wrapping one
 * resource dictionary. ResolverBase holds the delegate that turns a reference atom into a
 * ValidationObject. NewLocalResolver uses that delegate to build a resolver from an object's own
 * resource entry, falling back to an outer resolver or an empty one when the entry is absent or
 * empty. ResourceResolver answers lookups by resource type and name, caches each per-type
 * subdictionary in a slot array, and passes misses down its fallback chain. For each hit it
 * reports the object ID, path and key where the value was found.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfA;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.am;


namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
/// <summary>
/// Base for resolvers that share one resolution delegate; derived classes supply the ID, path and
/// dictionary of the resources they wrap.
/// </summary>
internal abstract class ResolverBase : WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver
{

    /// <summary>
    /// Used for every indirect lookup and handed on to each local resolver built from this one, so
    /// a whole chain resolves through the same source.
    /// </summary>
    private ResolverBase.ResolveObjDelegate resolveObj;

    public abstract int Id
    {
    get;}

public abstract string Path
    {
        get;
    }

public abstract WebAlvetor.ABCpdf14.Atoms.DictAtom Resources
    {
        get;
    }

    protected ResolverBase(ResolverBase.ResolveObjDelegate resolveObj)
    {
        this.resolveObj = resolveObj;
    }

/// <summary>
/// Switches to the resources of an object that carries its own resource entry. No fallback is
/// passed, so NewLocalResolver returns null when that entry is not a usable dictionary path, and
/// the ?? keeps this resolver in use. The reversal carries no data, which matches the empty
/// UnsetIndependentObject below.
/// </summary>
public override WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver SetIndependentObject(WebAlvetor.ABCpdf14.Objects.IndirectObject obj, out WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.IndependentObjectReversal outReversal)
    {
        outReversal = new WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.IndependentObjectReversal(this, null);
        return NewLocalResolver(this.resolveObj, obj, (ResourceResolver)null) ?? this;
    }

    protected override void UnsetIndependentObject(object data)
    {}

protected override WebAlvetor.ABCpdf14.Objects.IndirectObject ResolveObject(ref WebAlvetor.ABCpdf14.Atoms.Atom atom)
    {
        return ResolveWith(this.resolveObj, ref atom);
    }

/// <summary>
/// Runs the delegate, which writes its result atom back into atom. When a ValidationObject comes
/// back, atom becomes that object's atom and its IndirectObject is returned. Otherwise null is
/// returned and atom keeps whatever the delegate wrote, so the caller can still inspect a direct
/// value. The isNew result is discarded.
/// </summary>
private static WebAlvetor.ABCpdf14.Objects.IndirectObject ResolveWith(ResolverBase.ResolveObjDelegate resolveObj, ref WebAlvetor.ABCpdf14.Atoms.Atom atom)
    {
        bool isNew = false;
        ValidationObject vobj = resolveObj(atom, out atom, ref isNew);
        if (vobj == null)
        {
            return null;
        }
        else
        {
            atom = vobj.Atom;
            return vobj.Object;
        }
    }

/// <summary>
/// Builds a resolver for the resources stored under one key of obj's dictionary. If obj is not a
/// dictionary, or the entry resolves to null, the result is fallback, which may be null. A
/// non-empty dictionary gives a new ResourceResolver chained to fallback. An empty or
/// non-dictionary value gives fallback, or an EmptyResolver tied to obj.ID when there is no
/// fallback.
/// </summary>
public static ResolverBase NewLocalResolver(ResolverBase.ResolveObjDelegate resolveObj, WebAlvetor.ABCpdf14.Objects.IndirectObject obj, ResourceResolver fallback)
    {
        if (obj.Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom)
        {
            WebAlvetor.ABCpdf14.Atoms.DictAtom dict = (WebAlvetor.ABCpdf14.Atoms.DictAtom)obj.Atom;
            WebAlvetor.ABCpdf14.Atoms.Atom resources = dict[am.bkj(1512976504)];
            WebAlvetor.ABCpdf14.Objects.IndirectObject resourcesObj = ResolveWith(resolveObj, ref resources);
            if (PdfValidator.IsNullResolved(resources))
            {
                return fallback;
            }
            else
            {
                if (resources is WebAlvetor.ABCpdf14.Atoms.DictAtom && ((WebAlvetor.ABCpdf14.Atoms.DictAtom)resources).Count > 0)
                {
                    // An inline dictionary has no object of its own, so its location is reported
                    // as obj.ID plus the key it sits under; an indirect one is reported by its own
                    // object ID with no path.
                    if (resourcesObj == null)
                    {
                        return new ResourceResolver(resolveObj, (WebAlvetor.ABCpdf14.Atoms.DictAtom)resources, obj.ID, am.bkj(1512976504), fallback);
                    }
                    else
                    {
                        return new ResourceResolver(resolveObj, (WebAlvetor.ABCpdf14.Atoms.DictAtom)resources, resourcesObj.ID, null, fallback);
                    }
                }
                else
                {
                    return fallback == null ? new EmptyResolver(resolveObj, obj.ID) : (ResolverBase)fallback;
                }
            }
        }
        else
        {
            return fallback;
        }
    }

public delegate ValidationObject ResolveObjDelegate(WebAlvetor.ABCpdf14.Atoms.Atom atom, out WebAlvetor.ABCpdf14.Atoms.Atom outAtom, ref bool isNew);


}

/// <summary>
/// Wraps one resource dictionary together with the ID and path that locate it; lookups it cannot
/// satisfy go to fallback.
/// </summary>
internal sealed class ResourceResolver : ResolverBase
{

    /// <summary>
    /// The wrapped dictionary with its owner ID and path, set once in the constructor.
    /// </summary>
    private WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.IdResources resources;

    /// <summary>
    /// Per-type cache indexed by (int)type. Dict set means the subdictionary is resolved; Dict null
    /// with a nonzero Id records that the type was looked up and found missing; Dict null with Id 0
    /// means not yet looked up.
    /// </summary>
    private WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.IdResources[] typeResources;

    private ResourceResolver fallback;

    public override int Id
    {
        get
        {
            return this.resources.Id;
        }
    }

public override string Path
    {
        get
        {
            return this.resources.Path;
        }
    }

public override WebAlvetor.ABCpdf14.Atoms.DictAtom Resources
    {
        get
        {
            return this.resources.Dict;
        }
    }

public ResourceResolver(ResolverBase.ResolveObjDelegate resolveObj, WebAlvetor.ABCpdf14.Atoms.DictAtom resources, int id, string path, ResourceResolver fallback = null) : base(resolveObj)
    {
        this.resources.Dict = resources;
        this.resources.Id = id;
        this.resources.Path = path;
        this.fallback = fallback;
    }

/// <summary>
/// Finds name in the subdictionary for type and sets outPath to where it was found. The
/// subdictionary is resolved once and cached in typeResources, so later calls for the same type
/// skip resolution. When the subdictionary or the name is missing, the fallback answers if there is
/// one; otherwise null is returned with a path that has no key.
/// </summary>
protected override WebAlvetor.ABCpdf14.Atoms.Atom GetAtom(WebAlvetor.ABCpdf14.Internal.Render.ResourceType type, string name, out WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.ResourcePath outPath)
    {
        int index = (int)type;
        WebAlvetor.ABCpdf14.Atoms.DictAtom dict;
        string typeKey;
        WebAlvetor.ABCpdf14.Atoms.Atom atom;
        // On first use the cache gets at least 8 slots, or index + 1 for a larger type: type 3
        // gives 8 slots, type 10 gives 11.
        if (this.typeResources == null)
        {
            this.typeResources = new WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.IdResources[Math.Max(8, index + 1)];
            dict = null;
        }
        else if (index >= this.typeResources.Length)
        {
            // Growth is exact to index + 1, and the old slots are copied so earlier cached lookups
            // survive.
            WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.IdResources[] grown = new WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.IdResources[index + 1];
            Array.Copy(this.typeResources, grown, this.typeResources.Length);
            this.typeResources = grown;
            dict = null;
        }
        else
        {
            dict = this.typeResources[index].Dict;
        }

        typeKey = null;
        if (dict == null)
        {
            // The type was already found missing on an earlier call that had no fallback, so the
            // stored ID and path are reported without resolving again.
            if (this.typeResources[index].Id != 0)
            {
                if (this.fallback != null)
                {
                    return this.fallback.GetAtom(type, name, out outPath);
                }
                else
                {
                    outPath = new WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.ResourcePath(this.typeResources[index].Id, this.typeResources[index].Path, (string)null);
                    return null;
                }
            }
            else
            {
                typeKey = WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.ResourceTypeToString(type);
                atom = this.resources.Dict[typeKey];
                WebAlvetor.ABCpdf14.Objects.IndirectObject resourcesObj = this.ResolveObject(ref atom);
                dict = atom as WebAlvetor.ABCpdf14.Atoms.DictAtom;
                // No subdictionary of this type. With no fallback, the miss is recorded by copying
                // the owner's ID into the slot. If that ID is 0, nothing is recorded and the next
                // call looks the type up again.
                if (dict == null)
                {
                    if (this.fallback != null)
                    {
                        return this.fallback.GetAtom(type, name, out outPath);
                    }
                    else
                    {
                        int ownerId = this.typeResources[index].Id = this.resources.Id;
                        string ownerPath = this.typeResources[index].Path = this.resources.Path;

                        outPath = new WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.ResourcePath(ownerId, ownerPath, (string)null);
                        return null;
                    }
                }
                else
                {
                    // An indirect subdictionary is located by its own object ID, with the slot's
                    // path left as it was; an inline one takes the owner's ID and path.
                    if (resourcesObj != null)
                    {
                        this.typeResources[index].Id = resourcesObj.ID;
                    }
                    else
                    {
                        this.typeResources[index].Id = this.resources.Id;
                        this.typeResources[index].Path = this.resources.Path;
                    }

                    this.typeResources[index].Dict = dict;
                }
            }
        }

        atom = dict[name];
        // A name absent here is tried in the fallback chain before a miss is reported.
        if (atom == null && this.fallback != null)
        {
            return this.fallback.GetAtom(type, name, out outPath);
        }

        int id = this.typeResources[index].Id;
        string path = this.typeResources[index].Path;

        // The key is reported only for a hit. typeKey is set only when the subdictionary was
        // resolved in this call, so a cached hit computes the type string again.
        string entryKey = atom == null ? null : typeKey ?? WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.ResourceTypeToString(type);

        outPath = new WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.ResourcePath(id, path, entryKey);

        return atom;
    }

}

}
