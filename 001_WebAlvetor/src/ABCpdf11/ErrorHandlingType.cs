namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// The error-handling option for read operations.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The error-handling option for read operations.")]
	public enum ErrorHandlingType
	{
		/// <summary>
		/// Produces output until an error is encountered.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Produces output until an error is encountered.")]
		OutputUntilError = 0,
		/// <summary>
		/// No output is produced when an error is encountered.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("No output is produced when an error is encountered.")]
		NoOutputOnError = 1,
	} // ErrorHandlingType
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
