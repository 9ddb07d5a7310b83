/*
 * Describes one laid-out paragraph: its lines, alignment, writing direction, column index and
 * whether it is fixed. All values are set once by the constructor and only read afterwards.
 */
using System;

namespace WebAlvetor.ABCpdf12.Exporters
{
	internal sealed class LayoutParagraph
	{
		/// <summary>
		/// Byte-sized and numbered from zero in declaration order, as is AlignmentType below;
		/// reordering members changes their values.
		/// </summary>
		public enum DirectionType : byte
		{
			DirectionHorizontal = 0x00,
			DirectionVertical,
		};

		public enum AlignmentType : byte
		{
			AlignmentNone = 0x00,
			AlignmentLeft,
			AlignmentRight,
			AlignmentJustified,
			AlignmentCentered,
		};

		private LayoutLine[] mTextLines;
		private LayoutParagraph.AlignmentType mAlignment;
		private LayoutParagraph.DirectionType mDirection;
		private Boolean mFixed;
		private Int32 mColumn;

		/// <summary>
		/// The IsLayedOut argument is what the Fixed property reports.
		/// </summary>
		internal LayoutParagraph(LayoutParagraph.AlignmentType alignment, LayoutParagraph.DirectionType direction, Int32 column, Boolean IsLayedOut, LayoutLine[] textLines)
		{
			setAlignment(alignment);
			setDirection(direction);
			setColumn(column);
			setFixed(IsLayedOut);
			setTextLines(textLines);
		}

		public LayoutLine[] TextLines
		{
			get
			{
				return mTextLines;
			}
		}

		private void setTextLines(LayoutLine[] value)
		{
			mTextLines = value;
		}

		public LayoutParagraph.AlignmentType Alignment
		{
			get
			{
				return mAlignment;
			}
		}

		private void setAlignment(LayoutParagraph.AlignmentType value)
		{
			mAlignment = value;
		}

		public LayoutParagraph.DirectionType Direction
		{
			get
			{
				return mDirection;
			}
		}

		private void setDirection(LayoutParagraph.DirectionType value)
		{
			mDirection = value;
		}

		public Boolean Fixed
		{
			get
			{
				return mFixed;
			}
		}

		private void setFixed(Boolean value)
		{
			mFixed = value;
		}

		public Int32 Column
		{
			get
			{
				return mColumn;
			}
		}

		private void setColumn(Int32 value)
		{
			mColumn = value;
		}
	}
}
