/*
 * Builds a radio-button widget whose normal appearance dictionary holds two states: the caller's
 * name for on and a fixed off key. The selected flag picks the current state.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Objects {
    public class RadioButtonAnnotation: WidgetAnnotation {
        public RadioButtonAnnotation(Doc doc, XRect rect, string name, bool selected) : base(doc) {
            WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement, CreationOptions.Default);
            // A one-element double array starts as {0}, so the border colour gets a single zero
            // component while the background gets {1}.
            WidgetElement.EntryMK.EntryBC = new double[1];
            WidgetElement.EntryMK.EntryBG = new double[] {1};
            // The off value is the same key given to the off appearance below, so AS always names
            // an entry of that dictionary.
            WidgetElement.EntryAS = selected ? name : am.bkj(1513023886);
            DictElement<FormXObjectElement> dictElement = new DictElement<FormXObjectElement>(WidgetElement, CreationOptions.Default);
            dictElement[name] = this.Soup.Doc.Form.YesRadioBtnAppearance;
            dictElement[am.bkj(1513023886)] = this.Soup.Doc.Form.OffRadioBtnAppearance;
            WidgetElement.EntryAP = new AppearanceElement(WidgetElement, CreationOptions.Default);
            WidgetElement.EntryAP.EntryN = dictElement;
        }

        internal RadioButtonAnnotation(Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
        }
    }
}
