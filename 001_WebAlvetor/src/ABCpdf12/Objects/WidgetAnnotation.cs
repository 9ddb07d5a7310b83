/*
 * Annotation subclass that, when created for a Doc, builds a WidgetAnnotationElement around itself
 * and exposes it through WidgetElement. When wrapped from an existing native object, the element
 * is never set, so WidgetElement returns null.
 */
namespace WebAlvetor.ABCpdf12.Objects
{
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Elements;

    public class WidgetAnnotation : Annotation
    {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private WidgetAnnotationElement mWidgetElement;
        public WidgetAnnotation(Doc doc) : base(doc, am.bkj(1513021749))
        {
            SetWidgetElement(new WidgetAnnotationElement(this));
        }
        internal WidgetAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }
        public WidgetAnnotationElement WidgetElement
        {
            get { return mWidgetElement; }
        }
        void SetWidgetElement(WidgetAnnotationElement element)
        {
            mWidgetElement = element;
        }
    }
}
