using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Objects
{
    /// <summary>
    /// StreamObjectTypes Enumeration.
    /// </summary>
    [Category("Settings"), Description("StreamObjectTypes Enumeration.")]
    [Flags]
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
        All = -1,
        /// <summary>
        /// Other stream objects.
        /// </summary>
        [Category("Settings"), Description("Other stream objects.")]
        Others = 0x0001,
        /// <summary>
        /// PixMap.
        /// </summary>
        [Category("Settings"), Description("PixMap.")]
        PixMap = 0x0002,
        /// <summary>
        /// Form XObject.
        /// </summary>
        [Category("Settings"), Description("Form XObject.")]
        FormXObject = 0x0004,
        /// <summary>
        /// Tiling pattern objects.
        /// </summary>
        [Category("Settings"), Description("Tiling pattern objects.")]
        TilingPattern = 0x0008,
        /// <summary>
        /// Shading objects that are stream.
        /// </summary>
        [Category("Settings"), Description("Shading objects that are stream.")]
        StreamShadingObject = 0x0010,
        /// <summary>
        /// Function objects that are streams.
        /// </summary>
        [Category("Settings"), Description("Function objects that are streams.")]
        StreamFunction = 0x0020
    };
}
