/*
 * Turns an aspect-ratio setting into the matrix that maps a viewBox rectangle onto a target box.
 * ParseValue picks one of the ten known values out of a text and stores it in align. GetTransform
 * then does one of two things: for the first value it scales each axis on its own; for the others
 * it scales both axes by the smaller ratio and places the content at the low edge, the centre or
 * the high edge of the spare space on each axis. If ParseValue is not called first, GetTransform
 * uses the default alignment.
 */
using System;
using System.Linq;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Attributes
{
	using am = WebAlvetor.ABCpdf14.am;

	/// <summary>
	/// Summary description for PreserveAspectRatioAttribute.
	/// </summary>
	internal class PreserveAspectRatioAttribute
	{
		/// <summary>
		/// Defaults to the value whose GetTransform branch centres the content on both axes.
		/// </summary>
		string align =am.bkj(1512583338);

		public PreserveAspectRatioAttribute()
		{
		
		}
		
		/// <summary>
		/// Candidates are searched in this order, so when several occur in the input the earliest
		/// entry here wins.
		/// </summary>
		protected static readonly string[] mValues =
			{
				am.bkj(1512801872),
					am.bkj(1512583333),
					am.bkj(1512583348),
					am.bkj(1512583303),
					am.bkj(1512583318),
					am.bkj(1512583265),
					am.bkj(1512583280),
					am.bkj(1512583338),
					am.bkj(1512583235),
					am.bkj(1512583250),
			};

		/// <summary>
		/// A null s throws; if no entry occurs anywhere in s, align keeps its previous value.
		/// </summary>
		public void ParseValue(string s)
		{
			for (int i=0;i<mValues.Length;i++)
				if (s.IndexOf(mValues[i], StringComparison.Ordinal)>=0)
				{
					align=mValues[i];
					return;
				}
		}

		public FlashEngine.MatrixD GetTransform(XRect bbox, XRect viewBox)
		{
			FlashEngine.MatrixD m=null;
			if (align==am.bkj(1512801872))
			{	// non-uniform scaling
				// Each axis gets its own ratio and the viewBox origin is moved to zero; e.g.
				// viewBox 0,0,50,50 into a 200x100 box gives x scale 4 and y scale 2.
				m=new FlashEngine.MatrixD(bbox.Width/viewBox.Width,0.0, 0.0, 
					bbox.Height/viewBox.Height, -viewBox.Left*bbox.Width/viewBox.Width, -viewBox.Bottom*bbox.Height/viewBox.Height);
			}
			else
			{	// uniform scaling
				// The smaller ratio keeps the whole viewBox inside bbox; e.g. bbox 200x100 and
				// viewBox 50x50 give scale 2, leaving 100 units of spare width and none of spare
				// height.
				double scale=Math.Min(bbox.Width/viewBox.Width, bbox.Height/viewBox.Height);
				// Each branch adds nothing, half or all of the spare space (bbox size minus scaled
				// viewBox size) to the x and y offsets; in the example above the horizontally
				// centred shift is (200-100)/2 = 50.
				if (align==am.bkj(1512583333))
					m=new FlashEngine.MatrixD(scale, 0.0, 0.0, scale, -viewBox.Left*scale, -viewBox.Bottom*scale);
				else if (align==am.bkj(1512583348))
					m=new FlashEngine.MatrixD(scale, 0.0, 0.0, scale, -viewBox.Left*scale+(-viewBox.Width*scale+bbox.Width)/2.0, -viewBox.Bottom*scale);
				else if (align==am.bkj(1512583303))
					m=new FlashEngine.MatrixD(scale, 0.0, 0.0, scale, -viewBox.Left*scale-viewBox.Width*scale+bbox.Width, -viewBox.Bottom*scale);
				else if (align==am.bkj(1512583250))
					m=new FlashEngine.MatrixD(scale, 0.0, 0.0, scale, -viewBox.Left*scale, -viewBox.Bottom*scale+(-viewBox.Height*scale+bbox.Height)/2.0);
				else if (align==am.bkj(1512583338))
					m=new FlashEngine.MatrixD(scale, 0.0, 0.0, scale, -viewBox.Left*scale+(-viewBox.Width*scale+bbox.Width)/2.0, -viewBox.Bottom*scale+(-viewBox.Height*scale+bbox.Height)/2.0);
				else if (align==am.bkj(1512583265))
					m=new FlashEngine.MatrixD(scale, 0.0, 0.0, scale, -viewBox.Left*scale-viewBox.Width*scale+bbox.Width, -viewBox.Bottom*scale+(-viewBox.Height*scale+bbox.Height)/2.0);
				else if (align==am.bkj(1512583235))
					m=new FlashEngine.MatrixD(scale, 0.0, 0.0, scale, -viewBox.Left*scale, -viewBox.Bottom*scale-viewBox.Height*scale+bbox.Height);
				else if (align==am.bkj(1512583280))
					m=new FlashEngine.MatrixD(scale, 0.0, 0.0, scale, -viewBox.Left*scale+(-viewBox.Width*scale+bbox.Width)/2.0, -viewBox.Bottom*scale-viewBox.Height*scale+bbox.Height);
				else if (align==am.bkj(1512583318))
					m=new FlashEngine.MatrixD(scale, 0.0, 0.0, scale, -viewBox.Left*scale-viewBox.Width*scale+bbox.Width, -viewBox.Bottom*scale-viewBox.Height*scale+bbox.Height);
			}
			// Falls back to a default-constructed matrix when align matches no branch.
			return m ?? new FlashEngine.MatrixD();
		}
	}
}
