/*
 * Represents a widget annotation, either created for a Doc with the type name Widget or wrapped
 * around an existing native object. Both constructors attach a WidgetAnnotationElement built from
 * this instance, which WidgetElement returns.
 */
namespace WebAlvetor.ABCpdf13.Objects
{
  using System.Diagnostics;

  using WebAlvetor.ABCpdf13.Atoms;
  using WebAlvetor.ABCpdf13.Elements;
  using WebAlvetor.ABCpdf14.Internal;
  using WebAlvetor.ABCpdf13.Objects.Forms;

  public class WidgetAnnotation : Annotation
  {

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private WidgetAnnotationElement element;

    public WidgetAnnotation(Doc doc)
      : base(doc, "Widget")
    {
      setElement(new WidgetAnnotationElement(this));
    }

    internal WidgetAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
      : base(inIndirectObject, objects)
    {
      setElement(new WidgetAnnotationElement(this));
    }

    public WidgetAnnotationElement WidgetElement
    {
      get { return element; }
    }

    void setElement(WidgetAnnotationElement e)
    {
      element = e;
    }

  }
}
