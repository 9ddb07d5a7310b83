/*
 * Clears the cached shading, matrix and ExtGState wrappers after the base cache, so each one is
 * looked up again on its next read.
 */
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
    public partial class Type2PatternElement
    {
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryShading = null;
            mEntryMatrix = null;
            mEntryExtGState = null;
        }
    }
}
