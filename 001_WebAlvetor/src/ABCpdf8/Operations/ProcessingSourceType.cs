using System.ComponentModel;

namespace WebAlvetor.ABCpdf8.Operations
{
	/// <summary>
	/// The source type of operations.
	/// </summary>
	[DescriptionAttribute("The source type of operations.")]
	[CategoryAttribute("Settings")]
    public enum ProcessingSourceType
    {
        /// <summary>
        /// No information was set.
        /// </summary>
		[DescriptionAttribute("No information was set.")]
		[CategoryAttribute("Settings")]
        Unknown,
        /// <summary>
        /// A document.
        /// </summary>
		[DescriptionAttribute("A document.")]
		[CategoryAttribute("Settings")]
        Document,
        /// <summary>
        /// A document page.
        /// </summary>
		[DescriptionAttribute("A document page.")]
		[CategoryAttribute("Settings")]
        Page,
        /// <summary>
        /// A page content.
        /// </summary>
		[DescriptionAttribute("A page content.")]
		[CategoryAttribute("Settings")]
        PageContent,
        /// <summary>
        /// A standard image (single-frame).
        /// </summary>
		[DescriptionAttribute("A standard image (single-frame).")]
		[CategoryAttribute("Settings")]
        Image,
        /// <summary>
        /// An image used as a mask.
        /// </summary>
		[DescriptionAttribute("An image used as a mask.")]
		[CategoryAttribute("Settings")]
        ImageMask,
        /// <summary>
        /// A multi-frame image.
        /// </summary>
		[DescriptionAttribute("A multi-frame image.")]
		[CategoryAttribute("Settings")]
        MultiFrameImage,
        /// <summary>
        /// A frame in a multi-frame image.
        /// </summary>
		[DescriptionAttribute("A frame in a multi-frame image.")]
		[CategoryAttribute("Settings")]
        ImageFrame,
        /// <summary>
        /// A stream in a PDF document.
        /// </summary>
		[DescriptionAttribute("A stream in a PDF document.")]
		[CategoryAttribute("Settings")]
        Stream,
        /// <summary>
        /// A path element in a PDF stream.
        /// </summary>
		[DescriptionAttribute("A path element in a PDF stream.")]
		[CategoryAttribute("Settings")]
        Path,
        /// <summary>
        /// A text element in a PDF stream.
        /// </summary>
		[DescriptionAttribute("A text element in a PDF stream.")]
		[CategoryAttribute("Settings")]
        Text,
        /// <summary>
        /// A form XObject in a PDF stream.
        /// </summary>
		[DescriptionAttribute("A form XObject in a PDF stream.")]
		[CategoryAttribute("Settings")]
        FormXObject,
        /// <summary>
        /// A shading operator in a PDF stream.
        /// </summary>
		[DescriptionAttribute("A shading operator in a PDF stream.")]
		[CategoryAttribute("Settings")]
        Shading
    }
}
