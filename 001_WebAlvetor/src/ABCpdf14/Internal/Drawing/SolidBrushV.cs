/*
 * A single-colour brush, visible when the colour system judges the colour's alpha visible; CopyTo
 * copies only the colour.
 */
using System.Runtime.CompilerServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	internal class SolidBrushV : BrushV
	{
		public ColorV Color;

		public void CopyTo(SolidBrushV brush)
		{
			brush.Color = Color;
		}

		public override bool IsVisible(IColorSystem csystem)
		{
			return csystem.AlphaIsVisible(Color.ScA);
		}
	}
}
