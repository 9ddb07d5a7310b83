using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf11.Objects
{
    /// <summary>
    /// StreamObjectTypes Enumeration.
    /// </summary>
    [Category("Settings")]
    [Description("StreamObjectTypes Enumeration.")]
    [Flags()]
    public enum StreamObjectTypes
    {
        /// <summary>
        /// No stream object.
        /// </summary>
        [Category("Settings"), Description("No stream object.")]
        None = 0,

        /// <summary>
        /// All stream objects.
        /// </summary>
        [Category("Settings"), Description("All stream objects.")]
        All = ~0,

        /// <summary>
        /// Other stream objects.
        /// </summary>
        [Category("Settings"), Description("Other stream objects.")]
        Others = 1 << 0, 

        /// <summary>
        /// PixMap.
        /// </summary>
        [Category("Settings"), Description("PixMap.")]
        PixMap = 1 << 1,

        /// <summary>
        /// Form XObject.
        /// </summary>
        [Category("Settings"), Description("Form XObject.")]
        FormXObject = 1 << 2,

        /// <summary>
        /// Tiling pattern objects.
        /// </summary>
        [Category("Settings"), Description("Tiling pattern objects.")]
        TilingPattern = 1 << 3,

        /// <summary>
        /// Shading objects that are stream.
        /// </summary>
        [Category("Settings"), Description("Shading objects that are stream.")]
        StreamShadingObject = 1 << 4,

        /// <summary>
        /// Function objects that are streams.
        /// </summary>
        [Category("Settings"), Description("Function objects that are streams.")]
        StreamFunction = 1 << 5,
    }
}
