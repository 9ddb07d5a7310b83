/*
 * Three line-join styles; Miter is zero, so a default value selects it.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	#pragma warning disable CS1591

	internal enum MediaLineJoin
	{
		Miter = 0,
		Bevel = 1,
		Round = 2
	}
}
