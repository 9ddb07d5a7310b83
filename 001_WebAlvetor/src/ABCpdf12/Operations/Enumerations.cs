using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf12.Operations {

    /// <summary>
    /// Determines how color is composited between source and backdrop.
    /// </summary>
    public enum BlendMode {
        /// <summary>
        /// Uses the source colour and ignores the backdrop. The members run 0 to 15 with no gaps,
        /// so a member should not be renumbered or inserted in the middle, because stored or cast
        /// integer values would then name a different mode.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Multiplies source and backdrop components, so the result is never lighter than either.
        /// For example, 0.5 times 0.5 gives 0.25; white leaves the other colour unchanged and black
        /// gives black.
        /// </summary>
        Multiply = 1,
        /// <summary>
        /// Inverts both components, multiplies them, and inverts the product, so the result is
        /// never darker than either. For example, 0.5 and 0.5 give 1 - 0.25 = 0.75.
        /// </summary>
        Screen = 2,
        /// <summary>
        /// Multiplies or screens depending on the backdrop component, which keeps the highlights
        /// and shadows of the backdrop. It is HardLight with source and backdrop swapped.
        /// </summary>
        Overlay = 3,
        /// <summary>
        /// Keeps the darker of the two components separately for each component, so the result can
        /// mix channels from both colours.
        /// </summary>
        Darken = 4,
        /// <summary>
        /// Keeps the lighter of the two components separately for each component.
        /// </summary>
        Lighten = 5,
        /// <summary>
        /// Brightens the backdrop to reflect the source. A source of 0 leaves the backdrop
        /// unchanged, and a source of 1 drives any non-zero backdrop to 1.
        /// </summary>
        ColorDodge = 6,
        /// <summary>
        /// Darkens the backdrop to reflect the source. A source of 1 leaves the backdrop unchanged,
        /// and a source of 0 drives any backdrop below 1 to 0.
        /// </summary>
        ColorBurn = 7,
        /// <summary>
        /// Multiplies or screens depending on the source component, with 0.5 as the switch point.
        /// For example, a source of 0.25 on a backdrop of 0.5 multiplies to 2 × 0.25 × 0.5 = 0.25.
        /// </summary>
        HardLight = 8,
        /// <summary>
        /// Darkens or lightens depending on the source component, like a softer form of HardLight.
        /// A source of exactly 0.5 leaves the backdrop unchanged.
        /// </summary>
        SoftLight = 9,
        /// <summary>
        /// Takes the absolute difference of the components. For example, 0.8 and 0.3 give 0.5;
        /// black leaves the other colour unchanged and white inverts it.
        /// </summary>
        Difference = 10,
        /// <summary>
        /// Works like Difference but with lower contrast. For example, 0.5 and 0.5 give 0.5 + 0.5 -
        /// 2 × 0.25 = 0.5 rather than 0. This is the last separable mode. The modes from Hue onward
        /// are non-separable and act on the colour as a whole, not on each component alone.
        /// </summary>
        Exclusion = 11,
        /// <summary>
        /// Takes the hue from the source and the saturation and luminosity from the backdrop.
        /// </summary>
        Hue = 12,
        /// <summary>
        /// Takes the saturation from the source and the hue and luminosity from the backdrop, so a
        /// grey source removes all colour from the backdrop.
        /// </summary>
        Saturation = 13,
        /// <summary>
        /// Takes the hue and saturation from the source and the luminosity from the backdrop. This
        /// preserves the backdrop's grey levels, which is useful for tinting.
        /// </summary>
        Color = 14,
        /// <summary>
        /// Takes the luminosity from the source and the hue and saturation from the backdrop, which
        /// gives the inverse effect of Color.
        /// </summary>
        Luminosity = 15,
    }
    /// <summary>
    /// The way matching colorspaces or components should be updated when switching colorspaces (since Abcpdf 11.3.5.).
    /// </summary>
    public enum ColorSpaceUpdate
    {
        /// <summary>
        /// Only component values will be updated when they exist in both the previously selected colorspace and the colorspace being selected. Not currently applicable to shading patterns.
        /// </summary>
        Components = 0,
        /// <summary>
        /// Only the colorspace will be updated, component values remain unchanged.
        /// </summary>
        Space = 1,
        /// <summary>
        /// Matching colorspaces and component values will be updated.
        /// </summary>
        ComponentsAndSpace = 2
    }
    /// <summary>
    /// Denotes the conversion type used for a XpsImportOperation.ImportAny.
    /// </summary>
    [Category("Settings")]
    [Description("The Application for XpsImportOperation.ImportAny.")]
    public enum ImportApplicationType
    {
        /// <summary>
        /// The application determined by the file association in the Shell (Windows Explorer).
        /// </summary>
        [Category("Settings")]
        [Description("The application determined by the file association in the Shell (Windows Explorer).")]
        ShellAssociation = 0,
        /// <summary>
        /// Microsoft Word.
        /// </summary>
        [Category("Settings")]
        [Description("Microsoft Word.")]
        MicrosoftWord = 1,
        /// <summary>
        /// Microsoft Excel.
        /// </summary>
        [Category("Settings")]
        [Description("Microsoft Excel.")]
        MicrosoftExcel = 2,
        /// <summary>
        /// Microsoft PowerPoint.
        /// </summary>
        [Category("Settings")]
        [Description("Microsoft PowerPoint.")]
        MicrosoftPowerPoint = 3,
        /// <summary>
        /// Microsoft InfoPath.
        /// </summary>
        [Category("Settings")]
        [Description("Microsoft InfoPath.")]
        MicrosoftInfoPath = 4,
        /// <summary>
        /// Microsoft OneNote.
        /// </summary>
        [Category("Settings")]
        [Description("Microsoft OneNote.")]
        MicrosoftOneNote = 5,
        /// <summary>
        /// Microsoft Publisher.
        /// </summary>
        [Category("Settings")]
        [Description("Microsoft Publisher.")]
        MicrosoftPublisher = 6,
        /// <summary>
        /// Microsoft Project.
        /// </summary>
        [Category("Settings")]
        [Description("Microsoft Project.")]
        MicrosoftProject = 7,
        /// <summary>
        /// Microsoft Visio.
        /// </summary>
        [Category("Settings")]
        [Description("Microsoft Visio.")]
        MicrosoftVisio = 8,
        /// <summary>
        /// Microsoft OutLook.
        /// </summary>
        [Category("Settings")]
        [Description("Microsoft Outlook.")]
        MicrosoftOutlook = 9,
    }
    /// <summary>
    /// Denotes the end captype of the line.
    /// </summary>
    public enum LineCap {
        /// <summary>
        /// The line ends immediately at the last point.
        /// </summary>
        Butt = 0,
        /// <summary>
        /// The line ends with a half-circle that extends beyond the last point.
        /// </summary>
        Round = 1,
        /// <summary>
        /// The line ends with a half-square that extends beyond the last point.
        /// </summary>
        Square = 2,
    }
    /// <summary>
    /// Specifies the linejoin style for corners of stroked paths.
    /// </summary>
    public enum LineJoin {
        /// <summary>
        /// Join by extending the outer edges of the paths until they meet.
        /// </summary>
        Miter = 0,
        /// <summary>
        /// Join using a circle of radius equal to half the pen width centered on the join point.
        /// </summary>
        Round = 1,
        /// <summary>
        /// Join by squaring off the ends of the paths at half the line width from their endpoints.
        /// </summary>
        Bevel = 2,
    }
    /// <summary>
    /// The PDF conformance.
    /// </summary>
    [Category("Settings")]
    [Description("The PDF conformance.")]
    public enum PdfConformance
    {
        /// <summary>
        /// PDF conformance.
        /// </summary>
        [Category("Settings")]
        [Description("PDF conformance.")]
        Pdf,
        /// <summary>
        /// PDF/A Part 1 Level B conformance.
        /// </summary>
        [Category("Settings")]
        [Description("PDF/A Part 1 Level B conformance.")]
        PdfA1b,
        /// <summary>
        /// PDF/A Part 1 Level A conformance.
        /// </summary>
        [Category("Settings")]
        [Description("PDF/A Part 1 Level A conformance.")]
        PdfA1a,
        /// <summary>
        /// PDF/A Part 2 Level B conformance.
        /// </summary>
        [Category("Settings")]
        [Description("PDF/A Part 2 Level B conformance.")]
        PdfA2b,
        /// <summary>
        /// PDF/A Part 2 Level U conformance.
        /// </summary>
        [Category("Settings")]
        [Description("PDF/A Part 2 Level U conformance.")]
        PdfA2u,
        /// <summary>
        /// PDF/A Part 2 Level A conformance.
        /// </summary>
        [Category("Settings")]
        [Description("PDF/A Part 2 Level A conformance.")]
        PdfA2a,
        /// <summary>
        /// PDF/A Part 3 Level B conformance.
        /// </summary>
        [Category("Settings")]
        [Description("PDF/A Part 3 Level B conformance.")]
        PdfA3b,
        /// <summary>
        /// PDF/A Part 3 Level U conformance.
        /// </summary>
        [Category("Settings")]
        [Description("PDF/A Part 3 Level U conformance.")]
        PdfA3u,
        /// <summary>
        /// PDF/A Part 3 Level A conformance.
        /// </summary>
        [Category("Settings")]
        [Description("PDF/A Part 3 Level A conformance.")]
        PdfA3a,
        /// <summary>
        /// PDF/UA Part 1 conformance.
        /// </summary>
        [Category("Settings")]
        [Description("PDF/UA Part 1 conformance.")]
        PdfUA1 = 33,
    }
    /// <summary>
    /// The PDF conformity.
    /// </summary>
    [Category("Settings")]
    [Description("The PDF conformity.")]
    [Flags]
    public enum PdfConformity
    {
        /// <summary>
        /// No conformity.
        /// </summary>
        [Category("Settings")]
        [Description("No conformity.")]
        None = 0,
        /// <summary>
        /// Removes JavaScript actions.
        /// </summary>
        [Category("Settings")]
        [Description("Removes JavaScript actions.")]
        NoJavaScriptAction = 1,
        /// <summary>
        /// Removes document metadata with unknown XML namespaces.
        /// </summary>
        [Category("Settings")]
        [Description("Removes document metadata with unknown XML namespaces.")]
        NoDocMetadataWithUnknownNamespace = 2
    }
    /// <summary>
    /// The PDF conformity operation option.
    /// </summary>
    [Category("Settings")]
    [Description("The PDF conformity options.")]
    [Flags]
    public enum PdfConformityOperationOptions
    {
        /// <summary>
        /// No option.
        /// </summary>
        [Category("Settings")]
        [Description("No option.")]
        None = 0,
        /// <summary>
        /// Keeps the document's modification date unchanged.
        /// </summary>
        [Category("Settings")]
        [Description("Keeps the document's modification date unchanged.")]
        KeepDocumentModDate = 1
    }
    /// <summary>
    /// Represents the method that handles the ProcessedObject event of an IndirectObject.
    /// </summary>
    [Category("Settings")]
    [Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
    public delegate void ProcessedObjectEventHandler(Object sender, ProcessedObjectEventArgs e);
    /// <summary>
    /// Represents the method that handles the ProcessingObject event of an IndirectObject.
    /// </summary>
    [Category("Settings")]
    [Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
    public delegate void ProcessingObjectEventHandler(Object sender, ProcessingObjectEventArgs e);
    /// <summary>
    /// Denotes the current processing source type of an operation.
    /// </summary>
    [Category("Settings")]
    [Description("The source type of operations.")]
    public enum ProcessingSourceType
    {
        /// <summary>
        /// No information was set.
        /// </summary>
        [Category("Settings")]
        [Description("No information was set.")]
        Unknown = 0,
        /// <summary>
        /// A document.
        /// </summary>
        [Category("Settings")]
        [Description("A document.")]
        Document,
        /// <summary>
        /// A document page.
        /// </summary>
        [Category("Settings")]
        [Description("A document page.")]
        Page,
        /// <summary>
        /// A page content.
        /// </summary>
        [Category("Settings")]
        [Description("A page content.")]
        PageContent,
        /// <summary>
        /// A standard image (single-frame).
        /// </summary>
        [Category("Settings")]
        [Description("A standard image (single-frame).")]
        Image,
        /// <summary>
        /// A image used as a mask.
        /// </summary>
        [Category("Settings")]
        [Description("An image used as a mask.")]
        ImageMask,
        /// <summary>
        /// A multi-frame image.
        /// </summary>
        [Category("Settings")]
        [Description("A multi-frame image.")]
        MultiFrameImage,
        /// <summary>
        /// A frame in a multi-frame image.
        /// </summary>
        [Category("Settings")]
        [Description("A frame in a multi-frame image.")]
        ImageFrame,
        /// <summary>
        /// A stream in a PDF document.
        /// </summary>
        [Category("Settings")]
        [Description("A stream in a PDF document.")]
        Stream,
        /// <summary>
        /// A path element in a PDF stream.
        /// </summary>
        [Category("Settings")]
        [Description("A path element in a PDF stream.")]
        Path,
        /// <summary>
        /// A text element in a PDF stream.
        /// </summary>
        [Category("Settings")]
        [Description("A text element in a PDF stream.")]
        Text,
        /// <summary>
        /// A form XObject in a PDF stream.
        /// </summary>
        [Category("Settings")]
        [Description("A form XObject in a PDF stream.")]
        FormXObject,
        /// <summary>
        /// A shading operator in a PDF stream.
        /// </summary>
        [Category("Settings")]
        [Description("A shading operator in a PDF stream.")]
        Shading,
        /// <summary>
        /// A font in a PDF.
        /// </summary>
        [Category("Settings")]
        [Description("A font in a PDF.")]
        Font
    }
    /// <summary>
    /// The type of resource.
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// The resource type is an external graphics state.
        /// </summary>
        ExtGState,
        /// <summary>
        /// The resource type is a colorspace.
        /// </summary>
        ColorSpace,
        /// <summary>
        /// The resource type is a pattern.
        /// </summary>
        Pattern,
        /// <summary>
        /// The resource type is a shading object.
        /// </summary>
        Shading,
        /// <summary>
        /// The resource type is a Xobject.
        /// </summary>
        XObject,
        /// <summary>
        /// The resource type is a font.
        /// </summary>
        Font,
        /// <summary>
        /// The resource type is a procset.
        /// </summary>
        ProcSet,
        /// <summary>
        /// The resource type is a set of properties.
        /// </summary>
        Properties
    }
    /// <summary>
    /// SWF action data type code.
    /// </summary>
    [Category("Settings")]
    [Description("SWF action data type code.")]
    public enum SwfActionDataTypeCode
    {
        /// <summary>
        /// The undefined type.
        /// </summary>
        [Category("Settings")]
        [Description("The undefined type.")]
        Undefined = 0,
        /// <summary>
        /// The null type.
        /// </summary>
        [Category("Settings")]
        [Description("The null type.")]
        Null = 1
    }
    /// <summary>
    /// Identifies TextRenderingMode as one of the types of Text render modes.
    /// </summary>
    public enum TextRenderingMode
    {
        /// <summary>
        /// Fill text.
        /// </summary>
        Fill = 0,
        /// <summary>
        /// Stroke text.
        /// </summary>
        Stroke = 1,
        /// <summary>
        /// Fill then stroke text.
        /// </summary>
        FillAndStroke = 2,
        /// <summary>
        /// Neither fill nor stroke text.
        /// </summary>
        Invisible = 3,
        /// <summary>
        /// Fill then add text to clipping path.
        /// </summary>
        FillAndClip = 4,
        /// <summary>
        /// Stroke then add text to clipping path.
        /// </summary>
        StrokeAndClip = 5,
        /// <summary>
        /// Fill then stroke then add text to clipping path.
        /// </summary>
        FillStrokeAndClip = 6,
        /// <summary>
        /// Add text to clipping path.
        /// </summary>
        Clip = 7
    }
}
