using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Enum value indicating of what types of processing an Operation is in progress.
/// </summary>
[Category("Settings")]
[Description("The source type of operations.")]
public enum ProcessingSourceType {
    /// <summary>
    /// Type unknown.
    /// </summary>
    [Category("Settings")]
    [Description("No information was set.")]
    Unknown = 0,
    /// <summary>
    /// All document pages are being processed
    /// </summary>
    [Category("Settings")]
    [Description("A document.")]
    Document = 1,
    /// <summary>
    /// All Content of a page is being processed.
    /// </summary>
    [Category("Settings")]
    [Description("A document page.")]
    Page = 2,
    /// <summary>
    /// A complete Content stream of a page being processed.
    /// </summary>
    [Category("Settings")]
    [Description("A page content.")]
    PageContent = 3,
    /// <summary>
    /// Denotes an Image with only one frame.
    /// </summary>
    [Category("Settings")]
    [Description("A standard image (single-frame).")]
    Image = 4,
    /// <summary>
    /// Denotes an Image that is being processed as a mask object.
    /// </summary>
    [Category("Settings")]
    [Description("An image used as a mask.")]
    ImageMask = 5,
    /// <summary>
    /// Denotes an Image that has multi frame like GIF.
    /// </summary>	
    [Category("Settings")]
    [Description("A multi-frame image.")]
    MultiFrameImage = 6,
    /// <summary>
    /// Denotes a frame of a Multi-frame Image (GIF)
    /// </summary>
    [Category("Settings")]
    [Description("A frame in a multi-frame image.")]
    ImageFrame = 7,
    /// <summary>
    /// Denotes a stream of the Page  being processed
    /// </summary>
    [Category("Settings")]
    [Description("A stream in a PDF document.")]
    Stream = 8,
    /// <summary>
    /// Denotes a complete path element being processed
    /// </summary>
    [Category("Settings")]
    [Description("A path element in a PDF stream.")]
    Path = 9,
    /// <summary>
    /// Denotes a single text element being processed
    /// </summary>
    [Category("Settings")]
    [Description("A text element in a PDF stream.")]
    Text = 10,
    /// <summary>
    /// Denotes a complete Form Xobject being processed, it might be anywhere on the Page 
    /// or just some other stream thats being processed for some reason.
    /// </summary>
    [Category("Settings")]
    [Description("A form XObject in a PDF stream.")]
    FormXObject = 11,
    /// <summary>
    /// A complete Shading Operator is being processed.
    /// </summary>
    [Category("Settings")]
    [Description("A shading operator in a PDF stream.")]
    Shading = 12,
    /// <summary>
    /// A font is being processed in a PDF.
    /// </summary>
    [Category("Settings")]
    [Description("A font in a PDF.")]
    Font = 13,
};
