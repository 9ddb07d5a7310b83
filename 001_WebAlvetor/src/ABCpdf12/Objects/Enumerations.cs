using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf12.Objects {

    /// <summary>
    /// Acceptable values for ImageOptions.Interpolation. The default setting is Auto.
    /// </summary>
    public enum Interpolation
    {
        /// <summary>
        /// Automatically selected according to the process being used (since 11.1.11).
        /// </summary>
        Auto = 0,
        /// <summary>
        /// Selected pixel value is used.
        /// </summary>
        NearestNeighbor = 1,
        /// <summary>
        /// Selected pixel value is interpolated between neighboring pixels. This may cause some blurring.
        /// </summary>
        Linear = 2,
        /// <summary>
        /// Selected pixel value is interpolated between neighboring pixels weighted by distance. Causes moderate blurring and has an extended support beyond the image edges.
        /// </summary>
        Cubic = 4,
        /// <summary>
        /// Selected pixel value is interpolated between neighboring pixels weighted by distance. Causes moderate blurring and has an extended support beyond the image edges.
        /// </summary>
        Super = 8,
        /// <summary>
        /// Selected pixel value is interpolated between neighboring pixels weighted by distance. Causes anti-aliasing and has an extended support beyond the image edges.
        /// </summary>
        Lanczos = 16
    }
    /// <summary>
    /// The rendering intent for an image.
    /// </summary>
    public enum RenderingIntent {
        /// <summary>
        /// Colors are modified to retain as much color information as possible.
        /// </summary>
        Perceptual = 0,
        /// <summary>
        /// Colors outside the source device range are mapped to the closest match within the range, while other colors remain unchanged. Uncalibrated colors remain unchanged.
        /// </summary>
        RelativeColorimetric = 1,
        /// <summary>
        /// Colors are modified to give more vivid colors.
        /// </summary>
        Saturation = 2,
        /// <summary>
        /// Colors are absolutely matched including within uncalibrated colorspaces.
        /// </summary>
        AbsoluteColorimetric = 3
    }
    /// <summary>
    /// StreamObjectType Enumeration.
    /// </summary>
    [Category("Settings")]
    [Description("StreamObjectTypes Enumeration.")]
    [Flags]
    public enum StreamObjectTypes {
        /// <summary>
        /// No stream object.
        /// </summary>
        [Category("Settings")]
        [Description("No stream object.")]
        None = 0,
        /// <summary>
        /// All stream objects.
        /// </summary>
        [Category("Settings")]
        [Description("All stream objects.")]
        All = -1,
        /// <summary>
        /// Other stream objects.
        /// </summary>
        [Category("Settings")]
        [Description("Other stream objects.")]
        Others = 1,
        /// <summary>
        /// PixMap.
        /// </summary>
        [Category("Settings")]
        [Description("PixMap.")]
        PixMap = 2,
        /// <summary>
        /// Form XObject.
        /// </summary>
        [Category("Settings")]
        [Description("Form XObject.")]
        FormXObject = 4,
        /// <summary>
        /// Tiling pattern objects.
        /// </summary>
        [Category("Settings")]
        [Description("Tiling pattern objects.")]
        TilingPattern = 8,
        /// <summary>
        /// Shading objects that are stream.
        /// </summary>
        [Category("Settings")]
        [Description("Shading objects that are stream.")]
        StreamShadingObject = 16,
        /// <summary>
        /// Function objects that are streams.
        /// </summary>
        [Category("Settings")]
        [Description("Function objects that are streams.")]
        StreamFunction = 32
    }
    /// <summary>
    /// Identifies TextMarkup as types of text markups.
    /// </summary>
    public enum TextMarkupType
    {
        /// <summary>
        /// Underline annotation type
        /// </summary>
        Underline,
        /// <summary>
        /// Highlight annotation type
        /// </summary>
        Highlight,
        /// <summary>
        /// Strike-out annotation type
        /// </summary>
        StrikeOut,
        /// <summary>
        /// Squiggly annotation type
        /// </summary>
        Squiggly
    }
}
