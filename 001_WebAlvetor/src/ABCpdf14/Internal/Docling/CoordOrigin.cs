/*
 * Names the page corner that coordinates are measured from; Other sits apart at 128.
 */
namespace WebAlvetor.ABCpdf14.Internal.Docling;

internal enum CoordOrigin
{
	TopLeft,
	BottomLeft,
	Other = 128,
}
