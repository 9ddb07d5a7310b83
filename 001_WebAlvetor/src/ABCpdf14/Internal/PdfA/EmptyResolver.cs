/*
 * Resolver for a scope that has no resources: every lookup finds nothing. It still reports an id,
 * so any result can be tied to an object.
 */
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.Render;

namespace WebAlvetor.ABCpdf14.Internal.PdfA;

internal sealed class EmptyResolver : ResolverBase
{
    private int mEmptyId;

    public EmptyResolver(ResolveObjDelegate resolveObj, int id) : base(resolveObj)
        => mEmptyId = id;

    public override int Id
        => mEmptyId;

    [SuppressMessage("Style", "IDE0270:Use coalesce expression", Justification = "<Pending>")]
    protected override Atom GetAtom(ResourceType type, string name, out WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.ResourcePath outPath)
    {
        // The path carries only the stored id, giving the caller an object to attach to a failed
        // lookup.
        outPath = new WebAlvetor.ABCpdf14.Internal.Render.ResourceResolver.ResourcePath(mEmptyId);
        return null;
    }

    public override string Path
        => null;

    public override DictAtom Resources
        => null;
}
