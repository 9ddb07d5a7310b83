/*
 * Holds one laid-out line as the text runs and graphical items in it; the constructor stores the
 * two arrays it is given, and outside code can read them but not replace them.
 */
namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class LayoutLine
	{
		internal LayoutLine(TextLayoutInfo[] textRuns, GraphicalLayoutInfo[] drawings)
		{
			TextRuns = textRuns;
			Drawings = drawings;
		}

		//Public properties
		public TextLayoutInfo[] TextRuns
		{
			get
			{
				return textRuns;
			}
			private set
			{
				textRuns = value;
			}
		}
		public GraphicalLayoutInfo[] Drawings
		{
			get
			{
				return drawings;
			}
			private set
			{
				drawings = value;
			}
		}

		//Private variables
		private TextLayoutInfo[] textRuns;
		private GraphicalLayoutInfo[] drawings;
	}
}
