/*
 * NotCalculated is zero, so a default-initialized value reads as not yet computed.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	#pragma warning disable CS1591

	internal enum MediaIntersectionDetail
	{
		NotCalculated = 0,
		Empty = 1,
		FullyInside = 2,
		FullyContains = 3,
		Intersects = 4
	}
}
