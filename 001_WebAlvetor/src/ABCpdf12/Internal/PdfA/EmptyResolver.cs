/*
 * A resolver with no resources. Every lookup returns null, along with a resource path that carries
 * only the ID given at construction.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.Render;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal sealed class EmptyResolver : ResolverBase
	{
		int mId;
		public EmptyResolver(ResolveObjDelegate resolveObj, int id)
			: base(resolveObj)
		{
			mId = id;
		}
		public override int Id => mId;
		public override string Path => null;
		public override DictAtom Resources => null;
		protected override Atom GetAtom(ResourceType type, string name, out ResourceResolver.ResourcePath resourcePath)
		{
			resourcePath = new ResourceResolver.ResourcePath(mId);
			return null;
		}
	}
}
