using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// SourceType Enumeration.
	/// </summary>
	[Category("Settings"), 
	Description("The source type of operations.")]
	public enum ProcessingSourceType
	{
		/// <summary>
		/// No information was set
		/// </summary>
		[Category("Settings"), 
		Description("No information was set.")]
		Unknown = 0,

		/// <summary>
		/// A Document object.
		/// </summary>
		[Category("Settings"), 
		Description("A document.")]
		Document = 1,

		/// <summary>
		/// A Page object as a page of Document.
		/// </summary>
		[Category("Settings"), 
		Description("A document page.")]
		Page = 2,

		/// <summary>
		/// A PageContent object, i.e. sequence of stream type Objects
		/// </summary>
		[Category("Settings"), 
		Description("A page content.")]
		PageContent = 3,

		/// <summary>
		/// An Image object which is single framed..
		/// </summary>
		[Category("Settings"), 
		Description("A standard image (single-frame).")]
		Image = 4,

		/// <summary>
		/// An Image object which is used for image mask.
		/// </summary>
		[Category("Settings"), 
		Description("An image used as a mask.")]
		ImageMask = 5,

		/// <summary>
		/// An Image object which has multiple frame.
		/// </summary>
		[Category("Settings"), 
		Description("A multi-frame image.")]
		MultiFrameImage = 6,

		/// <summary>
		/// A specific frame of an Image object which has multiple frame.
		/// </summary>
		[Category("Settings"), 
		Description("A frame in a multi-frame image.")]
		ImageFrame = 7,

		/// <summary>
		/// A Stream object in which there are some shape elements, on page or pattern, phisically.
		/// </summary>
		[Category("Settings"), 
		Description("A stream in a PDF document.")]
		Stream = 8,

		/// <summary>
		/// A Path objects in a stream object
		/// </summary>
		[Category("Settings"), 
		Description("A path element in a PDF stream.")]
		Path = 9,

		/// <summary>
		/// A Text object in a stream object
		/// </summary>
		[Category("Settings"), 
		Description("A text element in a PDF stream.")]
		Text = 10,

		/// <summary>
		/// A form XObject in a stream object
		/// </summary>
		[Category("Settings"), 
		Description("A form XObject in a PDF stream.")]
		FormXObject = 11,

		/// <summary>
		/// A shading operator in a stream object
		/// </summary>
		[Category("Settings"), 
		Description("A shading operator in a PDF stream.")]
		Shading = 12,

		/// <summary>
		/// A Font object in a PDF.
		/// </summary>
		[Category("Settings"), 
		Description("A font in a PDF.")]
		Font = 13
	}

}
