/*
 * Clears the cached C0 and C1 array wrappers after the base cache, so the next EntryC0 or EntryC1
 * read fetches them again.
 */
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
    public partial class Type2FunctionElement
    {
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryC0 = null;
            mEntryC1 = null;
        }
    }
}
