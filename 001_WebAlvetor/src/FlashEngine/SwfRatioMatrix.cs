/*
 * Pairs a morph's start and end matrices and blends them for a given ratio through
 * RatioMath.Interpolate into a new MatrixD.
 */
using System.Drawing.Drawing2D;
using System.Numerics;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfRatioMatrix {

		public SwfMatrix Value0;
		public SwfMatrix Value1;

		public MatrixD Interpolate( ushort ratio ) {
			return RatioMath.Interpolate( ratio, ref this.Value0, ref this.Value1 );
		}
	}
}
