using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Objects;

/// <summary>
/// A link annotation whose dictionary entries are reached through LinkElement.
/// </summary>
public class LinkAnnotation : Annotation
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    LinkAnnotationElement mLinkElement;

    /// <summary>
    /// Create a LinkAnnotation.
    /// </summary>
    /// <param name="doc">A Doc to which the LinkAnnotation belongs.</param>
    /// <param name="rect">A XRect defining the bounds of the LinkAnnotation.</param>
    public LinkAnnotation(
        Doc doc,
        XRect rect)
        : base(doc, StringTable.Get(1513025063))
    {
        // The element must be set before EntryRect is assigned, because LinkElement reads this
        // field.
        SetLinkElement(new LinkAnnotationElement(AnnotationElement.Object));
        LinkElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
    }
    /// <summary>
    /// Wraps an existing native object and assigns mLinkElement from the wrapped object.
    /// </summary>
    internal LinkAnnotation(ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
        : base(inIndirectObject, objects)
    {
        SetLinkElement(new LinkAnnotationElement(this));
    }
    /// <summary>
    /// The container for element dictionary entries.
    /// Returns all known entries but unknown.
    /// </summary>
    public LinkAnnotationElement LinkElement
    {
        get { return mLinkElement; }
    }
    void SetLinkElement(LinkAnnotationElement _)
    {
        mLinkElement = _;
    }
}
