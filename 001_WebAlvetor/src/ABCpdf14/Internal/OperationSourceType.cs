/*
 * Source kinds numbered from 0 to 13 without gaps; Unknown is zero, so a default value reads as
 * unknown.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	#pragma warning disable 1591

	internal enum OperationSourceType  
	{
		Unknown = 0,
		Document = 1,
		Page = 2,
		PageContent = 3,
		Image = 4,
		ImageMask = 5,
		MultiFrameImage = 6,
		ImageFrame = 7,
		Stream = 8,
		Path = 9,
		Text = 10,
		FormXObject = 11,
		Shading = 12,
		Font = 13
	}
}
