using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;


namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// Displays a line.
    /// </summary>
    public class LineAnnotation : WebAlvetor.ABCpdf14.Objects.Annotation
    {
        /// <summary>
        /// Construct a Line annotation.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="p1">The first end of the line.</param>
        /// <param name="p2">The second end of the line.</param>
        /// <param name="color">The line color.</param>
        public LineAnnotation(WebAlvetor.ABCpdf14.Doc doc, XPoint p1, XPoint p2, WebAlvetor.ABCpdf14.XColor color) : base(doc, AtomNames.Line)
        {
            this.SetElement(new LineAnnotationElement(this.AnnotationElement.Object));
            // The bounding rect is derived from the two end points. For example, (10,20) and
            // (5,40) give left 5, bottom 20, width 5, height 40.
            this.LineElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(XRect.FromPoints(new XPoint[] { p1, p2 })), this);
            // L stores the points in order x1 y1 x2 y2, so the line's direction is kept even
            // though Rect loses it.
            this.LineElement.EntryL = new double[] { p1.X, p1.Y, p2.X, p2.Y };
            this.LineElement.EntryC = color.Components;
        }
        internal LineAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf14.Objects.ObjectSoup objects) : base(inIndirectObject, objects)
        {
            this.SetElement(new LineAnnotationElement(this));
        }
        /// <summary>
        /// Get the annotation element.
        /// </summary>
        public WebAlvetor.ABCpdf14.Elements.LineAnnotationElement LineElement
        {
            get { return mLineElement; }
        }
        private void SetElement(LineAnnotationElement element)
        {
            mLineElement = element;
        }
        /// <summary>
        /// Set the annotation line ending styles.
        /// </summary>
        public string LineEndingsStyle
        {
            // Expects exactly two space-separated names, one for each end. Any other count is
            // ignored silently and the existing styles are kept.
            set { string[] a = value.Split(new char[] { ' ' }); if (a.Length == 2) this.LineElement.EntryLE = a; }
        }
        /// <summary>
        /// Set the annotation caption.
        /// </summary>
        public string Caption
        {
            // Null clears the Cap flag. Any other value, even an empty string, turns captions on
            // and stores the text in Contents.
            set { this.LineElement.EntryCap = value != null; this.LineElement.EntryContents = value; }
        }
        /// <summary>
        /// Set the annotation rich text caption.
        /// </summary>
        public string RichTextCaption
        {
            // Cap follows whether the value is null, but the RC entry is always written, even when
            // the value is null.
            set { this.LineElement.EntryCap = value != null; this.LineElement.EntryRC = new Element(new StringAtom(value), this); }
        }
        /// <summary>
        /// Set the interior fill color.
        /// </summary>
        public WebAlvetor.ABCpdf14.XColor FillColor
        {
            set { this.LineElement.EntryIC = value.Components; }
        }
        private WebAlvetor.ABCpdf14.Elements.LineAnnotationElement mLineElement;
    }
}
