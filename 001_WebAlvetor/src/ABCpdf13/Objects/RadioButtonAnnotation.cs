using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// Represents a Radio Button Annotation.
    /// </summary>
    public class RadioButtonAnnotation : WidgetAnnotation
    {
        /// <summary>
        /// Creates a radio button annotation. Note that several radio button annotations are
        /// needed to create the radio button set used in a form.
        /// </summary>
        /// <param name="doc">A <see cref="Doc"/> object.</param>
        /// <param name="rect">The position, a <see cref="XRect"/> measured in points.</param>
        /// <param name="name">A name; it is recommended that a name other than <term>Off</term>
        /// is used. It will also be set as a initial value in one selected button. The name can
        /// only consist of Latin letters and digits (the regular expression for it is
        /// [a-zA-Z0-9]+).
        /// </param>
        /// <param name="selected">Whether the button should be initially in its state (<c>true</c>)
        /// or not.</param>
        public RadioButtonAnnotation(Doc doc, XRect rect, string name, bool selected) : base(doc)
        {
            WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement);
            // Border and background colours are each given as one value, so they are read as grey
            // levels: black border and white background.
            WidgetElement.EntryMK.EntryBC = new double[] { 0.0 };
            WidgetElement.EntryMK.EntryBG = new double[] { 1 };
            // The appearance state must match a key in the N dictionary below, either the given
            // name or "Off", so only a selected button starts in the on state.
            WidgetElement.EntryAS = (selected ? name : "Off");

            DictElement<FormXObjectElement> entryN = new DictElement<FormXObjectElement>(WidgetElement);
            // Every button uses the same shared on and off appearances, keyed by its own name so
            // that buttons in one set can tell each other apart.
            entryN[name] = Soup.Doc.Form.YesRadioBtnAppearance;
            entryN["Off"] = Soup.Doc.Form.OffRadioBtnAppearance;
            WidgetElement.EntryAP = new AppearanceElement(WidgetElement);
            WidgetElement.EntryAP.EntryN = entryN;
        }

        internal RadioButtonAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base (inIndirectObject, objects) { }
    }
}
