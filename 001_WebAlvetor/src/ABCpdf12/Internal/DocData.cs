using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal;
/// <summary>
/// A class that contains Metadata about text reflowing during a FullText save operation
/// </summary>
internal sealed class DocData {
    /// <summary>
    /// Initializes an instance of a DocData class
    /// </summary>
    public DocData(double PageSep = 0.0) {
        // Holds the page boxes and running sizes used to stack pages vertically, with an optional
        // separator between them.
        PageBoxes = new List<XRect>();
            
        PageSeparatorHeight = PageSep;

        double InitSize;
        TotalHeight = (InitSize = 0.0);
        TotalWidth = InitSize;
        CurrentPageOffset = 0.0;
    }

    /// <summary>
    /// Increments the internal page count
    /// </summary>
    public void IncrementPage() { CurrentPage = CurrentPage + 1;}

    /// <summary>
    /// Adds a bounding box for a new page to the datastructures used in Full Text save to consider page boundaries
    /// </summary>
    public void AddNewPageBox(XRect NewPage) {
        if (PageBoxes.Count > 0) {
            // Each later page starts below the previous page plus one separator, e.g. pages 792
            // high with a separator of 10 give offsets 0, 802 and 1604.
            CurrentPageOffset = CurrentPageOffset + (PageBoxes[PageBoxes.Count - 1].Height + PageSeparatorHeight);
            TotalHeight = TotalHeight + (NewPage.Height + PageSeparatorHeight);
        } else {
            CurrentPageOffset = 0.0;
            // The first page adds no separator, so the total height is the sum of all page heights
            // plus one separator fewer than the page count.
            TotalHeight += NewPage.Height;
        }
        // The total width is the widest page, not the sum of the widths.
        if (NewPage.Width > TotalWidth) TotalWidth = NewPage.Width;
        PageBoxes.Add(NewPage);
    }
    /// <summary>
    /// Gets the current page
    /// </summary>
    public int CurrentPage { get; private set;}
    /// <summary>
    /// Gets the total width of the pages
    /// </summary>
    public double TotalWidth { get; private set; }
    /// <summary>
    /// Gets the total height of the pages and the page separators
    /// </summary>
    public double TotalHeight { get; private set; }
    /// <summary>
    /// Gets the current page offset in the text
    /// </summary>
    public double CurrentPageOffset { get; private set; }
    /// <summary>
    /// Gets a list of rectangles that represent all page boundaries in the text
    /// </summary>
    public List<XRect> PageBoxes { get; private set; }
    /// <summary>
    /// Gets the size of a page separator
    /// </summary>
    public double PageSeparatorHeight { get; private set;}
}
