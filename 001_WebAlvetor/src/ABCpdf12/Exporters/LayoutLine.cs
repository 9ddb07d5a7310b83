/*
 * Groups the text runs and drawings of one layout line; both arrays are kept as the caller's
 * references, so later changes to them show through.
 */
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Exporters
{
	internal sealed class LayoutLine
	{
		private TextLayoutInfo[] mTextRuns;
		private GraphicalLayoutInfo[] mDrawings;

		internal LayoutLine(TextLayoutInfo[] textRuns, GraphicalLayoutInfo[] drawings)
		{
			setTextRuns(textRuns);
			setDrawings(drawings);
		}

		public TextLayoutInfo[] TextRuns
		{
			get
			{
				return mTextRuns;
			}
		}

		private void setTextRuns(TextLayoutInfo[] value)
		{
			mTextRuns = value;
		}

		public GraphicalLayoutInfo[] Drawings
		{
			get
			{
				return mDrawings;
			}
		}

		private void setDrawings(GraphicalLayoutInfo[] value)
		{
			mDrawings = value;
		}
	}
}
