/*
 * Lets a Doc be attached to an existing NDoc. The constructor passes an empty handle, and
 * Reincarnate sets mDoc and runs Initialize.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class ReincarnatedDoc: Doc
    {
        public ReincarnatedDoc()
            : base(default(NDoc))
        {
        }

        public static ReincarnatedDoc Create(NDoc inDoc, HtmlManagedOptions managedOptions = null)
        {
            var result = new ReincarnatedDoc();
            result.Reincarnate(inDoc, managedOptions);
            return result;
        }

        public void Reincarnate(NDoc inDoc, HtmlManagedOptions managedOptions = null)
        {
            mDoc = inDoc;
            Initialize(managedOptions);
        }

        protected override void Dispose(bool disposing)
        {
            // Clearing mDoc first means base disposal sees the empty handle, not the one passed
            // in.
            mDoc = default(NDoc);
            base.Dispose(disposing);
        }
    }
}
