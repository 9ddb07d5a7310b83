/*
 * Holds a page's layout result: four margins, its paragraphs and its column rectangles. The
 * parameterless constructor produces an instance with HasLayout false, zero margins and null
 * arrays. The other constructor sets HasLayout true and stores all values as given.
 */
using System;

namespace WebAlvetor.ABCpdf12.Exporters
{
	internal sealed class PageLayout
	{
		private Boolean mHasLayout;
		private double mMarginTop;
		private double mMarginBottom;
		private double mMarginLeft;
		private double mMarginRight;
		private LayoutParagraph[] mParagraphs;
		private XRect[] mColumns;

		internal PageLayout()
		{
			setHasLayout(false);
		}

		internal PageLayout(double marginTop, double marginBottom, double marginLeft, double marginRight, LayoutParagraph[] paragraphs, XRect[] columns)
		{
			setHasLayout(true);
			setMarginTop(marginTop);
			setMarginBottom(marginBottom);
			setMarginLeft(marginLeft);
			setMarginRight(marginRight);
			setParagraphs(paragraphs);
			setColumns(columns);
		}

		public Boolean HasLayout
		{
			get
			{
				return mHasLayout;
			}
		}

		private void setHasLayout(Boolean value)
		{
			mHasLayout = value;
		}

		public double MarginTop
		{
			get
			{
				return mMarginTop;
			}
		}

		private void setMarginTop(double value)
		{
			mMarginTop = value;
		}

		public double MarginBottom
		{
			get
			{
				return mMarginBottom;
			}
		}

		private void setMarginBottom(double value)
		{
			mMarginBottom = value;
		}

		public double MarginLeft
		{
			get
			{
				return mMarginLeft;
			}
		}

		private void setMarginLeft(double value)
		{
			mMarginLeft = value;
		}

		public double MarginRight
		{
			get
			{
				return mMarginRight;
			}
		}

		private void setMarginRight(double value)
		{
			mMarginRight = value;
		}

		public LayoutParagraph[] Paragraphs
		{
			get
			{
				return mParagraphs;
			}
		}

		private void setParagraphs(LayoutParagraph[] value)
		{
			mParagraphs = value;
		}

		public XRect[] Columns
		{
			get
			{
				return mColumns;
			}
		}

		private void setColumns(XRect[] value)
		{
			mColumns = value;
		}

		/// <summary>
		/// Hands the column array to the caller and clears it here, so Columns returns null
		/// afterwards and a second call returns null.
		/// </summary>
		public XRect[] ReleaseColumns()
		{
			XRect[] columns = this.Columns;
			setColumns(null);
			return columns;
		}
	}
}
