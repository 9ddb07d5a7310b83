/*
 * Mutable pair of float coordinates used for tessellation vertices; as a struct it is copied on
 * assignment, so changing a copy leaves the original alone.
 */
using System.Diagnostics;
namespace WebAlvetor.ABCpdf14.Exporters
{
	internal struct PointF
	{
		internal PointF(float x, float y)
		{
			X = x;
			Y = y;
		}
		public float X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}
		public float Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		//Private variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float x;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float y;
	}
}
