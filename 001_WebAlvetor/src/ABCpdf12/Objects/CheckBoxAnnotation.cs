namespace WebAlvetor.ABCpdf12.Objects;

using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14;

//////

/// <summary>
/// An annotation which is a check box.
/// </summary>
public class CheckBoxAnnotation : WidgetAnnotation {
	/// <summary>
	/// CheckBoxAnnotation constructor.
	/// </summary>
	/// <param name="doc">The document for the annotation to be added.</param>
	/// <param name="rect">The rectangle for the annotation.</param>
	/// <param name="selected">Whether the annotation is selected by default.</param>
	public CheckBoxAnnotation( Doc doc, XRect rect, bool selected )
		: base( doc ) {
		// The rectangle is set before the appearance entries so the widget has its bounds in place
		// first.
		WidgetElement.EntryRect = new RectangleElement( ArrayAtom.FromXRect( rect ), this );
		var entryN = new DictElement<FormXObjectElement>( WidgetElement );
		// The normal appearance maps each state name to a form XObject; "Yes" and "Off" must match
		// the values AS can take.
		entryN["Yes"] = Soup.Doc.Form.YesCheckBoxAppearance;
		entryN["Off"] = Soup.Doc.Form.OffCheckBoxAppearance;
		WidgetElement.EntryAP = new AppearanceElement( WidgetElement );
		WidgetElement.EntryAP.EntryN = entryN;
		WidgetElement.EntryMK = new AppearanceCharacteristicsElement( WidgetElement );
		WidgetElement.EntryMK.EntryCA = Soup.Doc.Form.YesCheckBoxCharacter;
		// The appearance state picks which of the two normal appearances is shown, so it must be
		// one of the keys added above.
		WidgetElement.EntryAS = selected ? "Yes" : "Off";
	}

	internal CheckBoxAnnotation( NIndirectObject inIndirectObject, ObjectSoup objects )
		: base( inIndirectObject, objects ) { }
}

//////

/// <summary>
/// An annotation which is a choice field.
/// </summary>
public class ChoiceFieldAnnotation : WidgetAnnotation {
	/// <summary>
	/// ChoiceFieldAnnotation constructor.
	/// </summary>
	/// <param name="doc">The document for the annotation to be added.</param>
	/// <param name="rect">The rectangle for the annotation.</param>
	public ChoiceFieldAnnotation( Doc doc, XRect rect )
		: base( doc ) {
		WidgetElement.EntryRect = new RectangleElement( ArrayAtom.FromXRect( rect ), this );
		WidgetElement.EntryMK = new AppearanceCharacteristicsElement( WidgetElement );
		// A single component array is a gray value, so 1 gives a white background.
		WidgetElement.EntryMK.EntryBG = new double[] { 1 };
		// Three zero components give a black border in RGB.
		WidgetElement.EntryMK.EntryBC = new double[3];
	}

	internal ChoiceFieldAnnotation( NIndirectObject inIndirectObject, ObjectSoup objects )
		: base( inIndirectObject, objects ) { }
}
