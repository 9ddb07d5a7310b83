/*
 * Lets an XImage wrap an existing NImage. Unlike the Doc variant, Reincarnate only stores the
 * handle and runs no initialization.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class ReincarnatedXImage : XImage
    {
        public ReincarnatedXImage()
            : base(default(NImage))
        {
        }

        public static ReincarnatedXImage Create(NImage inImage)
        {
            var result = new ReincarnatedXImage();
            result.Reincarnate(inImage);
            return result;
        }

        public void Reincarnate(NImage inImage)
        {
            mImage = inImage;
        }

        protected override void Dispose(bool disposing)
        {
            // Reset first, so base disposal sees the empty handle, not the one passed in.
            mImage = default(NImage);
            base.Dispose(disposing);
        }
    }
}
