using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Objects {
	/// <summary>
	/// Represents a form field radio button annotation.
	/// </summary>
	public class RadioButtonAnnotation : WidgetAnnotation {

		/// <summary>
		/// Initializes a new instance of the <see cref="RadioButtonAnnotation"/> class for a given Doc, 
		/// rectangle, name and selection.
		/// </summary>
		/// <param name="doc">Doc to own the new RadioButtonAnnotation</param>
		/// <param name="rect">The extent of the annotation</param>
		/// <param name="name">The annotation's name</param>
		/// <param name="selected">Whether the annotation is initially selected</param>
		public RadioButtonAnnotation(Doc doc, XRect rect, string name, bool selected) : base(doc) {
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement, CreationOptions.Default);
			WidgetElement.EntryMK.EntryBC = new double[] { 0 };
			WidgetElement.EntryMK.EntryBG = new double[] { 1 };
			// The appearance state must match a key in the normal appearance dictionary below, so
			// a selected button uses its own name as the on state and "Off" otherwise.
			WidgetElement.EntryAS = selected ? name : "Off";
			DictElement<FormXObjectElement> dict = new DictElement<FormXObjectElement>(WidgetElement, CreationOptions.Default);
			// Both appearances come from the document's form, so every radio button shares the
			// same on and off streams; only the key naming the on state differs per button.
			dict[name] = Soup.Doc.Form.YesRadioBtnAppearance;
			dict["Off"] = Soup.Doc.Form.OffRadioBtnAppearance;
			WidgetElement.EntryAP = new AppearanceElement(WidgetElement, CreationOptions.Default);
			WidgetElement.EntryAP.EntryN = dict;
		}

		/// <summary>
		/// Wraps an existing indirect object when loading a document, so none of the entries above
		/// are created.
		/// </summary>
		internal RadioButtonAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

	}
}
