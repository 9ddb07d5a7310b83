using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Objects;

/// <summary>
/// A line annotation whose dictionary entries are reached through LineElement.
/// </summary>
public class LineAnnotation : Annotation
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    LineAnnotationElement mLineElement;

    /// <summary>
    /// Create a LineAnnotation.
    /// </summary>
    /// <param name="doc">A Doc to which the LineAnnotation belongs.</param>
    /// <param name="p1">The line start.</param>
    /// <param name="p2">The line end.</param>
    /// <param name="color">The color of the line.</param>
    public LineAnnotation(
        Doc doc,
        XPoint p1,
        XPoint p2,
        XColor color)
        : base(doc, StringTable.Get(1513025106))
    {
        // The element must be set before any entries are written, because LineElement reads this
        // field.
        SetLineElement(new LineAnnotationElement(AnnotationElement.Object));
        // The bounds are the box spanned by the two end points, so a horizontal or vertical line
        // gives a zero-height or zero-width rect.
        LineElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(XRect.FromPoints(new XPoint[] { p1, p2 })), this);
        // The L entry holds the end points as x1, y1, x2, y2.
        LineElement.EntryL = new double[] { p1.X, p1.Y, p2.X, p2.Y };
        LineElement.EntryC = color.Components;
    }
    /// <summary>
    /// Wraps an existing native object; mLineElement is set from the wrapped object.
    /// </summary>
    internal LineAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
        : base(inIndirectObject, objects)
    {
        SetLineElement(new LineAnnotationElement(this));
    }
    /// <summary>
    /// The container for element dictionary entries.
    /// Returns all known entries but unknown.
    /// </summary>
    public LineAnnotationElement LineElement
    {
        get { return mLineElement; }
    }
    void SetLineElement(LineAnnotationElement _)
    {
        mLineElement = _;
    }
    /// <summary>
    /// The LineEndingsStyle style for each end of a line, relative to the start. For example "Circle Closed" 
    /// sets the start of the line as a circle and the end of the lien as a closed arrow head. Pass null to remove
    /// the LineEndingsStyle.
    /// </summary>
    public string LineEndingsStyle
    {
        set
        {
            if (value == null)
            {
                LineElement.EntryLE = null;
                return;
            }
            // Only a value with exactly two space-separated parts is stored; any other count
            // leaves the entry unchanged without any error.
            string[] parts = value.Split(' ');
            if (parts.Length == 2)
            {
                LineElement.EntryLE = parts;
            }
        }
    }
    /// <summary>
    /// A caption to display alongside a line. Pass null to remove the caption.
    /// </summary>
    public string Caption
    {
        set
        {
            // The Cap flag is true only when a caption is present; the text itself goes into the
            // Contents entry.
            LineElement.EntryCap = value != null;
            LineElement.EntryContents = value;
        }
    }
    /// <summary>
    /// A RichText formatted caption to display alongside a line. Pass null to remove the caption.
    /// </summary>
    public string RichTextCaption
    {
        set
        {
            LineElement.EntryCap = value != null;
            // The RC entry is replaced even when the value is null, while Cap is turned off in
            // that case.
            LineElement.EntryRC = new Element(new StringAtom(value), this);
        }
    }
    /// <summary>
    /// The color with which to fill the annotation‘s line endings.
    /// </summary>
    public XColor FillColor
    {
        set
        {
            LineElement.EntryIC = value.Components;
        }
    }
}
