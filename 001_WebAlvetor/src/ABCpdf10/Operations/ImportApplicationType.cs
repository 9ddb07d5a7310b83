using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// The Application for XpsImportOperation.ImportAny.
	/// </summary>
	[Category("Settings"), Description("The Application for XpsImportOperation.ImportAny.")]
	public enum ImportApplicationType
	{
		/// <summary>
		/// The application determined by the file association in the Shell (Windows Explorer).
		/// </summary>
		[Category("Settings"), Description("The application determined by the file association in the Shell (Windows Explorer).")]
		ShellAssociation = 0,
		/// <summary>
		/// Microsoft Word.
		/// </summary>
		[Category("Settings"), Description("Microsoft Word.")]
		MicrosoftWord = 1,
		/// <summary>
		/// Microsoft Excel.
		/// </summary>
		[Category("Settings"), Description("Microsoft Excel.")]
		MicrosoftExcel = 2,
		/// <summary>
		/// Microsoft PowerPoint.
		/// </summary>
		[Category("Settings"), Description("Microsoft PowerPoint.")]
		MicrosoftPowerPoint = 3,
		/// <summary>
		/// Microsoft InfoPath.
		/// </summary>
		[Category("Settings"), Description("Microsoft InfoPath.")]
		MicrosoftInfoPath = 4,
		/// <summary>
		/// Microsoft OneNote.
		/// </summary>
		[Category("Settings"), Description("Microsoft OneNote.")]
		MicrosoftOneNote = 5,
		/// <summary>
		/// Microsoft Publisher.
		/// </summary>
		[Category("Settings"), Description("Microsoft Publisher.")]
		MicrosoftPublisher = 6,
		/// <summary>
		/// Microsoft Project.
		/// </summary>
		[Category("Settings"), Description("Microsoft Project.")]
		MicrosoftProject = 7,
		/// <summary>
		/// Microsoft Visio.
		/// </summary>
		[Category("Settings"), Description("Microsoft Visio.")]
		MicrosoftVisio = 8,
		/// <summary>
		/// Microsoft Outlook.
		/// </summary>
		[Category("Settings"), Description("Microsoft Outlook.")]
		MicrosoftOutlook = 9,
	}
}
