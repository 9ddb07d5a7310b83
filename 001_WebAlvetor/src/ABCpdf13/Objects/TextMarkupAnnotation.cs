/*
 * Wraps an existing native annotation object and, during construction, pairs it with a
 * TextMarkupAnnotationElement built from this instance, which TextMarkupElement then returns for
 * the life of the object.
 */
namespace WebAlvetor.ABCpdf13.Objects
{
  using System.Diagnostics;

  using WebAlvetor.ABCpdf13.Atoms;
  using WebAlvetor.ABCpdf13.Elements;
  using WebAlvetor.ABCpdf14.Internal;
  using WebAlvetor.ABCpdf13.Objects.Forms;

  public class TextMarkupAnnotation : Annotation
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TextMarkupAnnotationElement element;

    internal TextMarkupAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
      : base(inIndirectObject, objects)
    {
      setElement(new TextMarkupAnnotationElement(this));
    }

    public TextMarkupAnnotationElement TextMarkupElement
    {
      get { return element; }
    }

    void setElement(TextMarkupAnnotationElement e)
    {
      element = e;
    }
  }
}
