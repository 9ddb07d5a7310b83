using System.ComponentModel;

namespace WebAlvetor.ABCpdf8.Operations
{
	/// <summary>
	/// The application to use via the Shell (Windows Explorer) for converting XPS content to PDF.
	/// </summary>
	[DescriptionAttribute("The Application for XpsImportOperation.ImportAny.")]
	[CategoryAttribute("Settings")]
	public enum ImportApplicationType
	{
		/// <summary>
		/// The application determined by the file association in the Shell (Windows Explorer).
		/// </summary>
		[DescriptionAttribute("The application determined by the file association in the Shell (Windows Explorer).")]
		[CategoryAttribute("Settings")]
		ShellAssociation,
		/// <summary>
		/// Microsoft Word.
		/// </summary>
		[DescriptionAttribute("Microsoft Word.")]
		[CategoryAttribute("Settings")]
		MicrosoftWord,
		/// <summary>
		/// Microsoft Excel.
		/// </summary>
		[DescriptionAttribute("Microsoft Excel.")]
		[CategoryAttribute("Settings")]
		MicrosoftExcel,
		/// <summary>
		/// Microsoft PowerPoint.
		/// </summary>
		[DescriptionAttribute("Microsoft PowerPoint.")]
		[CategoryAttribute("Settings")]
		MicrosoftPowerPoint,
		/// <summary>
		/// Microsoft InfoPath.
		/// </summary>
		[DescriptionAttribute("Microsoft InfoPath.")]
		[CategoryAttribute("Settings")]
		MicrosoftInfoPath,
		/// <summary>
		/// Microsoft OneNote.
		/// </summary>
		[DescriptionAttribute("Microsoft OneNote.")]
		[CategoryAttribute("Settings")]
		MicrosoftOneNote,
		/// <summary>
		/// Microsoft Publisher.
		/// </summary>
		[DescriptionAttribute("Microsoft Publisher.")]
		[CategoryAttribute("Settings")]
		MicrosoftPublisher,
		/// <summary>
		/// Microsoft Project.
		/// </summary>
		[DescriptionAttribute("Microsoft Project.")]
		[CategoryAttribute("Settings")]
		MicrosoftProject,
		/// <summary>
		/// Microsoft Visio.
		/// </summary>
		[DescriptionAttribute("Microsoft Visio.")]
		[CategoryAttribute("Settings")]
		MicrosoftVisio,
		/// <summary>
		/// Microsoft Outlook.
		/// </summary>
		[DescriptionAttribute("Microsoft Outlook.")]
		[CategoryAttribute("Settings")]
		MicrosoftOutlook
	}
}
