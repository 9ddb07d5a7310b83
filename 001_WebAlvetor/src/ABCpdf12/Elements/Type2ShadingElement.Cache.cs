/*
 * Clears the four cached array wrappers on top of the base cache, forcing the Coords, Domain,
 * Function and Extend getters to look them up again.
 */
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
    public partial class Type2ShadingElement
    {
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryCoords = null;
            mEntryDomain = null;
            mEntryFunction = null;
            mEntryExtend = null;
        }
    }
}
