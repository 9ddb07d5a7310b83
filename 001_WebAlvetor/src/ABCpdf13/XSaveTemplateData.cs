using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13 {
    /// <summary>
    /// XSaveTemplateData Class.
    /// </summary>
    [Category("Component"), Description("XSaveTemplateData Class.")]
    public sealed class XSaveTemplateData {
        /// <summary>
        /// Specifies the template that creates one page per frame.
        /// </summary>
        [Category("Settings"), Description("The template that specifies one page per frame.")]
        public const string Template_OnePagePerFrame = "OnePagePerFrame\0ABCpdf";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal MSaveTemplateData _data;

        /// <summary>
        /// XSaveTemplateData constructor.
        /// </summary>
        [Category("Settings"), Description("XSaveTemplateData constructor.")]
        public XSaveTemplateData() {
            // Each instance owns its own native data, so settings are never shared between
            // instances.
            _data = new MSaveTemplateData();
        }

        /// <summary>
        /// Gets the measurement horizontal resolution.
        /// </summary>
        [Category("Settings"), Description("The measurement horizontal resolution.")]
        public double MeasureDpiX => _data.MeasureDpiX;

        /// <summary>
        /// Gets the measurement vertical resolution.
        /// </summary>
        [Category("Settings"), Description("The vertical measurement resolution.")]
        public double MeasureDpiY => _data.MeasureDpiY;

        /// <summary>
        /// Gets or sets the method used for display of images in the template.
        /// </summary>
        [Category("Settings"), Description("The smoothing for displaying images.")]
        public RasterSmoothing ImageDisplaySmoothing {
            get => (RasterSmoothing)_data.ImageDisplaySmoothing;
            // Cast by numeric value, so RasterSmoothing has to stay in step with the ABCpdf14
            // enum.
            set => _data.ImageDisplaySmoothing = (WebAlvetor.ABCpdf14.RasterSmoothing)value;
        }

        /// <summary>
        /// Gets or sets the JPEG quality level.
        /// </summary>
        [Category("Settings"), Description("The JPEG quality level.")]
        public int JpegQuality {
            get => _data.JpegQuality;
            set => _data.JpegQuality = value;
        }

        /// <summary>
        /// Gets or sets whether JPEG images are re-encoded during content manipulation.
        /// </summary>
        [Category("Settings"), Description("Whether JPEG images are re-encoded in JPEG.")]
        public bool ReencodeJpeg {
            get => _data.ReencodeJpeg;
            set => _data.ReencodeJpeg = value;
        }

        /// <summary>
        /// Sets the measurement resolutions.
        /// </summary>
        [Category("Settings"), Description("Sets the measurement resolutions.")]
        public void SetMeasureResolution(double dpi) {
            // The single-value overload passes one resolution for both axes.
            _data.SetMeasureResolution(dpi);
        }

        /// <summary>
        /// Sets the measurement resolutions.
        /// </summary>
        [Category("Settings"), Description("Sets the measurement resolutions.")]
        public void SetMeasureResolution(double dpiX, double dpiY) {
            _data.SetMeasureResolution(dpiX, dpiY);
        }
    }
}
