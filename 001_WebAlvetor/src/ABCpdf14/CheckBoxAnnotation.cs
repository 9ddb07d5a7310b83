using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14 {
	/// <summary>
	/// Defines an ABCpdf <see cref="WebAlvetor.ABCpdf14.CheckBoxAnnotation">checkbox annotation</see>.
	/// </summary>
	public class CheckBoxAnnotation : WidgetAnnotation {

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ABCpdf.CheckBoxAnnotation" /> class.
		/// </summary>
		/// <param name="doc">The document that will own this annotation.</param>
		/// <param name="rect">The bounding rectangle of the annotation.</param>
		/// <param name="selected">If the annotation is selected.</param>
		public CheckBoxAnnotation(Doc doc, XRect rect, bool selected)
			: base(doc) {
			// The rectangle is set first so later entries hang off a positioned widget.
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			DictElement<FormXObjectElement> n = new DictElement<FormXObjectElement>(WidgetElement, CreationOptions.Default);
			// The appearance keys must match the values used for the AS state below, or the widget
			// shows no appearance.
			n["Yes"] = Soup.Doc.Form.YesCheckBoxAppearance;
			n["Off"] = Soup.Doc.Form.OffCheckBoxAppearance;
			WidgetElement.EntryAP = new AppearanceElement(WidgetElement, CreationOptions.Default);
			WidgetElement.EntryAP.EntryN = n;
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement, CreationOptions.Default);
			WidgetElement.EntryMK.EntryCA = Soup.Doc.Form.YesCheckBoxCharacter;
			// Selecting picks which of the two appearance streams is shown initially.
			WidgetElement.EntryAS = selected ? "Yes" : "Off";
		}

		internal CheckBoxAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) {
		}

	}
}
