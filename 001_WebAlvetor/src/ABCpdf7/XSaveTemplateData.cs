/*
 * Wraps an MSaveTemplateData object held in _data, which the constructor creates, and forwards
 * every property and method to it. The measurement resolutions can be read here but not assigned.
 * Within this class, the only way to change them is through the two SetMeasureResolution
 * overloads. The image smoothing setting is converted by cast between this namespace's
 * RasterSmoothing and the WebAlvetor.ABCpdf14 one.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7 {
	/// <summary>
	/// XSaveTemplateData Class.
	/// </summary>
	[Category("Component")]
	[Description("XSaveTemplateData Class.")]
	public sealed class XSaveTemplateData {
        /// <summary>
        /// The measurement horizontal resolution.
        /// </summary>
        [Category("Settings")]
        [Description("The measurement horizontal resolution.")]
        public double MeasureDpiX {
            get {
                // There is no setter, so callers use SetMeasureResolution to change the resolution
                // on the wrapped object.
                return _data.MeasureDpiX;
            }
        }

        /// <summary>
        /// The vertical measurement resolution.
        /// </summary>
        [Category("Settings")]
        [Description("The vertical measurement resolution.")]
        public double MeasureDpiY {
            get {
                return _data.MeasureDpiY;
            }
		}

        /// <summary>
        /// The smoothing for displaying images.
        /// </summary>
        [Category("Settings")]
        [Description("The smoothing for displaying images.")]
        public RasterSmoothing ImageDisplaySmoothing {
            get {
                // Both casts map members by their underlying numeric value, not by their name.
                return (RasterSmoothing)_data.ImageDisplaySmoothing;
            }
            set {
                _data.ImageDisplaySmoothing = (WebAlvetor.ABCpdf14.RasterSmoothing)value;
            }
		}

        /// <summary>
        /// Sets the measurement resolutions.
        /// </summary>
        [Category("Settings")]
        [Description("Sets the measurement resolutions.")]
        public void SetMeasureResolution(double dpi) {
            // Only one value is passed on, and the wrapped object decides how it applies to X and
            // Y.
            _data.SetMeasureResolution(dpi);
        }

        /// <summary>
        /// Sets the measurement resolutions.
        /// </summary>
        [Category("Settings")]
        [Description("Sets the measurement resolutions.")]
        public void SetMeasureResolution(double dpiX, double dpiY) {
            _data.SetMeasureResolution(dpiX, dpiY);
        }

        /// <summary>
        /// XSaveTemplateData constructor.
        /// </summary>
        [Category("Settings")]
        [Description("XSaveTemplateData constructor.")]
        public XSaveTemplateData() {
            // Each instance gets its own wrapped object here, so the members above can be used
            // straight after construction.
            _data = new MSaveTemplateData();
        }

        internal MSaveTemplateData _data;
    }
}
