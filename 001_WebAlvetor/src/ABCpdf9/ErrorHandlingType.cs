using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The error-handling option for read operations.
	/// </summary>
	[DescriptionAttribute("The error-handling option for read operations.")]
	[CategoryAttribute("Settings")]
	public enum ErrorHandlingType
	{
		/// <summary>
		/// Produces output until an error is encountered.
		/// </summary>
		[DescriptionAttribute("Produces output until an error is encountered.")]
		[CategoryAttribute("Settings")]
		OutputUntilError,
		/// <summary>
		/// No output is produced when an error is encountered.
		/// </summary>
		[DescriptionAttribute("No output is produced when an error is encountered.")]
		[CategoryAttribute("Settings")]
		NoOutputOnError
	}
}
