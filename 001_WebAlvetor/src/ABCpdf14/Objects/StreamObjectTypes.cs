using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Objects;

/// <summary>
/// A mask indicator of which types of stream objects should be processed when performing operational updates.
/// </summary>
[Category("Settings")]
[Description("StreamObjectTypes Enumeration.")]
[Flags]
public enum StreamObjectTypes {
    /// <summary>
    /// Stream objects will be deliberately not specifically operated on during processing.
    /// </summary>
    [Category("Settings")]
    [Description("No stream object.")]
    None = 0x0,
    /// <summary>
    /// Process all stream objects of any type.
    /// </summary>
    [Category("Settings")]
    [Description("All stream objects.")]
    All = -1,
    /// <summary>
    /// Process all stream objects, with the flag <see cref="PixMap"/>, <see cref="FormXObject"/> and <see cref="TilingPattern"/> 
    /// not matching their respective <see cref="PdfIndirectObject.IsPixelMap(PdfDocument)"/>, <see cref="PdfIndirectObject.IsFormXObject(PdfDocument)"/>
    /// and <see cref="PdfIndirectObject.IsTilingPattern(PdfDocument)"/>.
    /// </summary>
    [Category("Settings")]
    [Description("Other stream objects.")]
    Others = 1 << 0,
    /// <summary>
    /// Processes all indirect objects resolving as an image; either default or masked.
    /// </summary>
    [Category("Settings")]
    [Description("PixMap.")]
    PixMap = 1 << 1,
    /// <summary>
    /// Processes all indirect objects resolving as Form XObject.
    /// </summary>
    [Category("Settings")]
    [Description("Form XObject.")]
    FormXObject = 1 << 2,
    /// <summary>
    /// Processes all indirect objects resolving as a Tiling Pattern.
    /// </summary>
    [Category("Settings")]
    [Description("Tiling pattern objects.")]
    TilingPattern = 1 << 3,
    /// <summary>
    /// Processes all indirect objects resolving as a Shading Pattern.
    /// </summary>
    [Category("Settings")]
    [Description("Shading objects that are stream.")]
    StreamShadingObject = 1 << 4,
    /// <summary>
    /// Processes all indirect objects resolving as Function objects.
    /// </summary>
    [Category("Settings")]
    [Description("Function objects that are streams.")]
    StreamFunction = 1 << 5
};
