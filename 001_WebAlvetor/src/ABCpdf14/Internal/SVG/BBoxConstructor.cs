/*
 * Grows the smallest axis-aligned rectangle that encloses every point and rectangle added to it.
 * The bounds start at opposite extremes so that the first point sets all four, and Empty stays
 * true until a point has been added.
 */
using System;
using System.Linq;

namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	using am = WebAlvetor.ABCpdf14.am;

	/// <summary>
	/// Summary description for BBoxConstructor.
	/// </summary>
	internal class BBoxConstructor
	{
		protected double x1=double.MaxValue;
		protected double x2=double.MinValue;
		protected double y1=double.MaxValue;
		protected double y2=double.MinValue;
		protected bool mbEmpty=true;

		public BBoxConstructor()
		{
			
		}
		public bool Empty
		{
			get { return mbEmpty;}
		}
		/// <summary>
		/// While Empty the bounds still hold the starting extremes, so check Empty before reading
		/// this. Example: points (1,5) and (4,2) give Left 1, Bottom 2, Width 3, Height 3.
		/// </summary>
		public XRect BBox
		{
			get
			{
				return new XRect()
				{
				    Left = Math.Min(x1, x2),
				    Bottom = Math.Min(y1, y2),
				    Width = Math.Abs(x1 - x2),
				    Height = Math.Abs(y1 - y2)
				};
			}
		}

		public void AddPoint(double x, double y)
		{
			mbEmpty=false;
			if (x<x1)
				x1=x;
			if (y<y1)
				y1=y;
			if (x>x2)
				x2=x;
			if (y>y2)
				y2=y;
		}

		public void AddRect(XRect rect)
		{
			// A null rectangle is ignored and leaves Empty unchanged.
			if (rect!=null)
			{
				AddPoint(rect.Left,rect.Bottom);
				AddPoint(rect.Right,rect.Bottom);
				AddPoint(rect.Left,rect.Top);
				AddPoint(rect.Right,rect.Top);
			}
		}

	}
}
