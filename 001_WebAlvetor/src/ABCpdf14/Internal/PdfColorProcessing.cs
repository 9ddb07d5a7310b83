/*
 * Three color-processing modes; None is zero, so a default value selects it.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	#pragma warning disable CS1591
	
	internal enum PdfColorProcessing
	{
		None = 0,
		ToGray = 1,
		Color = 2
	}
}
