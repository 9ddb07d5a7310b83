/*
 * Holds one paragraph of layout output: its alignment, direction, column number, fixed flag and
 * the LayoutLine objects it is made of. Values are set once by the constructor and only read
 * afterwards, since every setter is private.
 */
namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class LayoutParagraph
	{
		internal LayoutParagraph(AlignmentType alignment, DirectionType direction, int column, bool isFixed, LayoutLine[] textLines)
		{
			Alignment = alignment;
			Direction = direction;
			Column = column;
			Fixed = isFixed;
			TextLines = textLines;
		}

		//Public properties
		public LayoutLine[] TextLines
		{
			get
			{
				return textLines;
			}
			private set
			{
				textLines = value;
			}
		}

		public AlignmentType Alignment
		{
			get
			{
				return alignment;
			}
			private set
			{
				alignment = value;
			}
		}

		public DirectionType Direction
		{
			get
			{
				return direction;
			}
			private set
			{
				direction = value;
			}
		}

		public bool Fixed
		{
			get
			{
				return isFixed;
			}
			private set
			{
				isFixed = value;
			}
		}

		public int Column
		{
			get
			{
				return column;
			}
			private set
			{
				column = value;
			}
		}

		/// <summary>
		/// Byte-backed, so each value fits one byte; AlignmentNone is 0 and the rest follow in
		/// declared order up to AlignmentCentered at 4.
		/// </summary>
		public enum AlignmentType : byte
		{
			AlignmentNone,
			AlignmentLeft,
			AlignmentRight,
			AlignmentJustified,
			AlignmentCentered
		}

		public enum DirectionType : byte
		{
			DirectionHorizontal,
			DirectionVertical
		}

		//Private variables
		private LayoutLine[] textLines;
		private AlignmentType alignment;
		private DirectionType direction;
		private bool isFixed;
		private int column;
	}
}
