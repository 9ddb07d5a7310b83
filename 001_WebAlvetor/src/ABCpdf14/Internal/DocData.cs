/*
 * Lays page boxes out one after another with a fixed gap between consecutive boxes, and keeps the
 * running extent of that layout. AddNewPageBox adds the new box's height plus one gap to the total
 * and sets CurrentPageOffset to where the new box starts. The width is that of the widest box so
 * far. CurrentPage is a separate counter that only IncrementPage moves.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	sealed class DocData
	{
		private int numOfPages;
		private double totalWidth;
		private double totalHeight;
		private double currOffset;
		private List<XRect> pageBoxes;
		private double pageSeparatorHeight;

		public DocData(double pageSeparatorHeight = 0)
		{
			this.PageBoxes = new List<XRect>();
			this.PageSeparatorHeight = pageSeparatorHeight;
			// define nothing on our canvas initially
			this.CurrentPageOffset = this.TotalHeight = this.TotalWidth = this.CurrentPage = 0;
		}

		public void IncrementPage()
		{
			int oldValue = this.CurrentPage;
			this.CurrentPage = oldValue + 1;
		}

		public void AddNewPageBox(XRect pageBox)
		{
			// increment by height of last image
			if (this.PageBoxes.Count > 0)
			{
				// Example with a gap of 10: boxes of height 100 and then 200 give offsets 0 and
				// 110 and a total height of 310.
				this.CurrentPageOffset = this.CurrentPageOffset + (this.PageBoxes[this.PageBoxes.Count - 1].Height + PageSeparatorHeight);
				this.TotalHeight = this.TotalHeight + (pageBox.Height + PageSeparatorHeight);
			}
			else
			{
				this.CurrentPageOffset = 0;
				this.TotalHeight = this.TotalHeight + pageBox.Height;
			}
			// just in case the box is wider in this new image
			if (pageBox.Width > this.TotalWidth)
			{
				this.TotalWidth = pageBox.Width;
			}
			this.PageBoxes.Add(pageBox);
		}

		public int CurrentPage { get => numOfPages; private set => numOfPages = value; }
		public double TotalWidth { get => totalWidth; private set => totalWidth = value; }
		public double TotalHeight { get => totalHeight; private set => totalHeight = value; }
		public double CurrentPageOffset { get => currOffset; private set => currOffset = value; }
		public List<XRect> PageBoxes { get => pageBoxes; private set => pageBoxes = value; }
		public double PageSeparatorHeight { get => pageSeparatorHeight; private set => pageSeparatorHeight = value; }
	}
}
