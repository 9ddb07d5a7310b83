/*
 * Holds a page's layout result: four margins, the paragraphs and the column rectangles. The
 * parameterless constructor marks a page with no layout, leaving every margin at 0 and both arrays
 * null; the other constructor sets HasLayout to true.
 */
namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class PageLayout
	{
		//Constructors
		internal PageLayout()
		{
			HasLayout = false;
		}
		internal PageLayout(double marginTop, double marginBottom, double marginLeft, double marginRight, LayoutParagraph[] paragraphs, XRect[] columns)
		{
			HasLayout = true;
			MarginTop = marginTop;
			MarginBottom = marginBottom;
			MarginLeft = marginLeft;
			MarginRight = marginRight;
			Paragraphs = paragraphs;
			Columns = columns;
		}

		//Public properties
		public bool HasLayout
		{
			get
			{
				return hasLayout;
			}
			private set
			{
				hasLayout = value;
			}
		}

		public double MarginTop
		{
			get
			{
				return marginTop;
			}
			private set
			{
				marginTop = value;
			}
		}

		public double MarginBottom
		{
			get
			{
				return marginBottom;
			}
			private set
			{
				marginBottom = value;
			}
		}

		public double MarginLeft
		{
			get
			{
				return marginLeft;
			}
			private set
			{
				marginLeft = value;
			}
		}

		public double MarginRight
		{
			get
			{
				return marginRight;
			}
			private set
			{
				marginRight = value;
			}
		}

		public LayoutParagraph[] Paragraphs
		{
			get
			{
				return paragraphs;
			}
			private set
			{
				paragraphs = value;
			}
		}

		public XRect[] Columns
		{
			get
			{
				return columns;
			}
			private set
			{
				columns = value;
			}
		}
		/// <summary>
		/// Hands the column array to the caller and drops this object's reference, so a second
		/// call, or Columns afterwards, gives null.
		/// </summary>
		public XRect[] ReleaseColumns()
		{
			XRect[] rtn = Columns;
			Columns = null;
			return rtn;
		}

		//Private variables
		private bool hasLayout;
		private double marginTop;
		private double marginBottom;
		private double marginLeft;
		private double marginRight;
		private LayoutParagraph[] paragraphs;
		private XRect[] columns;
	}
}
