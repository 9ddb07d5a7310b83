using System;
using System.ComponentModel;
/*
 * 
 * PDF Editing Software
 *
 * Purpose:
 * Standard Enumerations defined in the .NET component library
 * 
 */


namespace WebAlvetor.ABCpdf11.Operations
{
	#region Enums
	// -- ImportApplicationType Enumeration
	/// <summary>
	/// The Application for XpsImportOperation.ImportAny.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "The Application for XpsImportOperation.ImportAny." )]
	public enum ImportApplicationType
	{
		/// <summary>
		/// The application determined by the file association in the Shell (Windows Explorer).
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "The application determined by the file association in the Shell (Windows Explorer)." )]
        ShellAssociation = 0,
		/// <summary>
		/// Microsoft Word.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Microsoft Word." )]
        MicrosoftWord,
		/// <summary>
		/// Microsoft Excel.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Microsoft Excel." )]
        MicrosoftExcel,
		/// <summary>
		/// Microsoft PowerPoint.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Microsoft PowerPoint." )]
        MicrosoftPowerPoint,
		/// <summary>
		/// Microsoft InfoPath.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Microsoft InfoPath." )]
        MicrosoftInfoPath,
		/// <summary>
		/// Microsoft OneNote.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Microsoft OneNote." )]
        MicrosoftOneNote,
		/// <summary>
		/// Microsoft Publisher.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Microsoft Publisher." )]
        MicrosoftPublisher,
		/// <summary>
		/// Microsoft Project.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Microsoft Project." )]
        MicrosoftProject,
		/// <summary>
		/// Microsoft Visio.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Microsoft Visio." )]
        MicrosoftVisio,
		/// <summary>
		/// Microsoft Outlook.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Microsoft Outlook." )]
        MicrosoftOutlook,
	}

	// -- PdfConformance Enumeration
	/// <summary>
	/// The PDF conformance.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "The PDF conformance." )]
	public enum PdfConformance
	{
		/// <summary>
		/// PDF conformance.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "PDF conformance." )]
        Pdf = 0,
        /// <summary>
        /// PDF/A Part 1 Level B conformance.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "PDF/A Part 1 Level B conformance." )]
        PdfA1b,
		/// <summary>
		/// PDF/A Part 1 Level A conformance.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "PDF/A Part 1 Level A conformance." )]
        PdfA1a,
		/// <summary>
		/// PDF/A Part 2 Level B conformance.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "PDF/A Part 2 Level B conformance." )]
        PdfA2b,
		/// <summary>
        /// PDF/A Part 2 Level U conformance.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "PDF/A Part 2 Level U conformance." )]
        PdfA2u,
		/// <summary>
		/// PDF/A Part 2 Level A conformance.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "PDF/A Part 2 Level A conformance." )]
        PdfA2a
	}

	// -- PdfConformity Enumeration
	/// <summary>
	/// The PDF conformity.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "The PDF conformity." )]
    [Flags()]
	public enum PdfConformity
	{
		/// <summary>
		/// No conformity.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "No conformity." )]
        None = 0,
		/// <summary>
		/// Removes JavaScript actions.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Removes JavaScript actions." )]
        NoJavaScriptAction = 1,
	}
	
	// -- PdfConformityOperationOptions Enumeration
	/// <summary>
	/// The PDF conformity options.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "The PDF conformity options." )]
    [Flags()]
	public enum PdfConformityOperationOptions
	{
		/// <summary>
		/// No option.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "No option." )]
        None = 0,
		/// <summary>
		/// Keeps the document's modification date unchanged.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "Keeps the document's modification date unchanged." )]
        KeepDocumentModDate = 1,
	}
	
	// -- ProcessingSourceType enumeration
	/// <summary>
	/// The source type of operations.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "The source type of operations." )]
	public enum ProcessingSourceType
	{
		/// <summary>
		/// No information was set.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "No information was set." )]
        Unknown = 0,
		/// <summary>
		/// A document.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "A document." )]
        Document,
		/// <summary>
		/// A document page.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "A document page." )]
        Page,
		/// <summary>
		/// A page content.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "A page content." )]
        PageContent,
		/// <summary>
		/// A standard image (single-frame).
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "A standard image (single-frame)." )]
        Image,
		/// <summary>
		/// An image used as a mask.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "An image used as a mask." )]
        ImageMask,
		/// <summary>
		/// A multi-frame image.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "A multi-frame image." )]
        MultiFrameImage,
		/// <summary>
		/// A frame in a multi-frame image.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "A frame in a multi-frame image." )]
        ImageFrame,
		/// <summary>
		/// A stream in a PDF document.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "A stream in a PDF document." )]
        Stream,
		/// <summary>
		/// A path element in a PDF stream.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "A path element in a PDF stream." )]
        Path,
		/// <summary>
		/// A text element in a PDF stream.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "A text element in a PDF stream." )]
        Text,
        /// <summary>
        /// A form XObject in a PDF stream.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "A form XObject in a PDF stream." )]
        FormXObject,
        /// <summary>
        /// A shading operator in a PDF stream.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "A shading operator in a PDF stream." )]
        Shading,
        /// <summary>
        /// A font in a PDF.
        /// </summary>
        [Category ( "Settings" )]
        [Description ( "A font in a PDF." )]
        Font,
    }
	
	// -- SwfActionDataTypeCode Enumeration
	/// <summary>
	/// SWF action data type code.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "SWF action data type code." )]
	public enum SwfActionDataTypeCode
	{
		/// <summary>
		/// The undefined type.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "The undefined type." )]
        Undefined = 0,
		/// <summary>
		/// The null type.
		/// </summary>
        [Category ( "Settings" )]
        [Description ( "The null type." )]
        Null,
	}
	#endregion //Enums
}
