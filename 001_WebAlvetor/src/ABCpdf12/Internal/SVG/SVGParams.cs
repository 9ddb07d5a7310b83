/*
 * Carries the bounding box that SVGDoc fills from its document size.
 */
namespace WebAlvetor.ABCpdf12.Internal.SVG
{
    internal sealed class SVGParams
    {
        public XRect BBox = new XRect();
    }
}
