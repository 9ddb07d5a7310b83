/*
 * Holds save settings: the measuring resolution on each axis, image display smoothing, JPEG
 * quality and whether to re-encode JPEGs. JpegQuality starts at InitialJpegQuality (-1), and the
 * single-argument SetMeasureResolution applies one resolution to both axes.
 */
using System.Windows;
using System.Windows.Ink;
using System.Security;

namespace WebAlvetor.ABCpdf12.Internal
{
    internal sealed class MSaveTemplateData
    {
        public const string Template_OnePagePerFrame = "OnePagePerFrame\0ABCpdf";
        //
        public const int InitialJpegQuality = -1;
        //
        public double MeasureDpiX;
        public double MeasureDpiY;
        public RasterSmoothing ImageDisplaySmoothing;
        public int JpegQuality;
        public bool ReencodeJpeg;
        //

        public MSaveTemplateData()
        {
            JpegQuality = InitialJpegQuality;
        }

        public void SetMeasureResolution(double res)
        {
            SetMeasureResolution(res, res);
        }

        public void SetMeasureResolution(double x, double y)
        {
            MeasureDpiX = x;
            MeasureDpiY = y;
        }
    }
}
