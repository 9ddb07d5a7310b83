namespace WebAlvetor.ABCpdf14.Internal.Chrome;

/// <summary>	
/// Error Level filter for console messages.
/// </summary>
internal enum HtmlErrorLevel
{
	/// <summary>	
	/// Default.
	/// </summary>
	Default = 0,

	/// <summary>	
	/// The most verbose level.
	/// </summary>
	Verbose,

	/// <summary>	
	/// The information.
	/// </summary>
	Info,

	/// <summary>	
	/// The warning level.
	/// </summary>
	Warning,

	/// <summary>	
	/// The error level.
	/// </summary>
	Error,
}
