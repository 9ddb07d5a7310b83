using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Objects;

/// <summary>
/// An ink annotation whose dictionary entries are reached through InkElement.
/// </summary>
public class InkAnnotation : Annotation
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    InkAnnotationElement mInkElement;

    /// <summary>
    /// Create an InkAnnotation.
    /// </summary>
    /// <param name="doc">A Doc to which the InkAnnotation belongs.</param>
    /// <param name="rect">A XRect defining the bounds of the InkAnnotation.</param>
    public InkAnnotation(
        Doc doc,
        XRect rect)
        : base(doc, StringTable.Get(1513025102))
    {
        // The element must be set before EntryRect is assigned, because InkElement reads this
        // field.
        SetInkElement(new InkAnnotationElement(AnnotationElement.Object));
        InkElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
    }
    /// <summary>
    /// Wraps an existing native object; mInkElement is assigned from the wrapped annotation
    /// object.
    /// </summary>
    internal InkAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
        : base(inIndirectObject, objects)
    {
        SetInkElement(new InkAnnotationElement(this));
    }
    /// <summary>
    /// The container for element dictionary entries.
    /// Returns all known entries but unknown.
    /// </summary>
    public InkAnnotationElement InkElement
    {
        get { return mInkElement; }
    }
    void SetInkElement(InkAnnotationElement _)
    {
        mInkElement = _;
    }
}
