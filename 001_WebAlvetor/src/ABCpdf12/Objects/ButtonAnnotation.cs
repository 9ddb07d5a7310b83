/*
 * A widget annotation whose public constructor fills in its rectangle, background and caption from
 * the given values.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
    public class ButtonAnnotation : WidgetAnnotation
    {
        /// <summary>
        /// Fills the widget's rectangle and appearance characteristics with a one-element
        /// background colour array and the caption text.
        /// </summary>
        public ButtonAnnotation(Doc doc, XRect rect, string caption) : base(doc)
        {
            WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            WidgetElement.EntryMK = new AppearanceCharacteristicsElement(this);
            WidgetElement.EntryMK.EntryBG = new double[] { 0.75293 };
            WidgetElement.EntryMK.EntryCA = caption;
        }
        internal ButtonAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
    }
}
