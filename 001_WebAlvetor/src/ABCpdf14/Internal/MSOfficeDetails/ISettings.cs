/*
 * Mutable launch and diagnostics switches, each a plain boolean property.
 */
namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	internal interface ISettings
	{
		bool PreferDCOMLaunch { get; set; }
		bool IsDiagnosticMode { get; set; }
		bool ForceRotLaunching { get; set; }
	}
}
