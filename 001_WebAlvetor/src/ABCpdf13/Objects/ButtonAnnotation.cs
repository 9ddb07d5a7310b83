/*
 * Builds a button widget annotation. The public constructor sets its rectangle from rect and
 * creates an appearance-characteristics entry with a one-component background of 0.75293 and the
 * caption as its CA text.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Operations;
namespace WebAlvetor.ABCpdf13.Objects {
    public class ButtonAnnotation : WidgetAnnotation {
        public ButtonAnnotation(Doc doc, XRect rect, string caption) : base(doc) {
            WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            WidgetElement.EntryMK = new AppearanceCharacteristicsElement(this);
            WidgetElement.EntryMK.EntryBG = new double[] { 0.75293 };
            WidgetElement.EntryMK.EntryCA = caption;
        }
        #region Internal Constructors
        /// <summary>
        /// Wraps an existing native object read from a document.
        /// </summary>
        internal ButtonAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
        #endregion
    }
}
