/*
 * Picks the application that opens a file for import: either the shell's file association or one
 * of nine named Office programs, numbered 1 to 9. The Category and Description attributes give
 * designer tools display text for the enum and for each value.
 */
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Operations
{
	[Category("Settings"), 
	Description("The Application for XpsImportOperation.ImportAny.")]
	public enum ImportApplicationType
	{
		/// <summary>
		/// Set to 0, so a default-initialized field of this type selects the shell association.
		/// </summary>
		[Category("Settings"), 
		Description("The application determined by the file association in the Shell (Windows Explorer).")]
		ShellAssociation = 0,
		[Category("Settings"), 
		Description("Microsoft Word.")]
		MicrosoftWord = 1,
		[Category("Settings"), 
		Description("Microsoft Excel.")]
		MicrosoftExcel = 2,
		[Category("Settings"), 
		Description("Microsoft PowerPoint.")]
		MicrosoftPowerPoint = 3,
		[Category("Settings"), 
		Description("Microsoft InfoPath.")]
		MicrosoftInfoPath = 4,
		[Category("Settings"), 
		Description("Microsoft OneNote.")]
		MicrosoftOneNote = 5,
		[Category("Settings"), 
		Description("Microsoft Publisher.")]
		MicrosoftPublisher = 6,
		[Category("Settings"), 
		Description("Microsoft Project.")]
		MicrosoftProject = 7,
		[Category("Settings"), 
		Description("Microsoft Visio.")]
		MicrosoftVisio = 8,

		/// <summary>
		/// Outlook is the last and highest value, 9.
		/// </summary>
		[Category("Settings"), 
		Description("Microsoft Outlook.")]
		MicrosoftOutlook = 9
	}
}
