/*
 * Packed, sequential struct holding rectangle scaling, container edges and orientation; with Pack
 * set to 1 it takes 36 bytes with no padding.
 */
using System.Runtime.InteropServices;


namespace WebAlvetor.ABCpdf14.Internal
{
	#region XRectContext

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XRectContext
	{
		public double ScaleX;
		public double ScaleY;
		public double ContainerRight;
		public double ContainerTop;
		public int Orientation;
	}

	#endregion
}
