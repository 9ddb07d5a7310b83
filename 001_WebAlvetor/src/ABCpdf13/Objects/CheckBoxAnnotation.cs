/*
 * Builds a check-box widget annotation. The public constructor sets the rectangle, builds a
 * normal-appearance dictionary holding the form's shared yes and off appearances, sets the yes
 * character in the appearance characteristics, and picks the initial appearance state. The
 * internal constructor wraps an object that already exists.
 */
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf13.Objects
{
	public class CheckBoxAnnotation : WidgetAnnotation
	{
		public CheckBoxAnnotation(Doc doc, XRect rect, bool selected) : base(doc)
		{
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			DictElement<FormXObjectElement> dictElement = new DictElement<FormXObjectElement>(WidgetElement, CreationOptions.Default);
			dictElement[am.bkj(1513023920)] = Soup.Doc.Form.YesCheckBoxAppearance;
			dictElement[am.bkj(1513023886)] = Soup.Doc.Form.OffCheckBoxAppearance;
			WidgetElement.EntryAP = new AppearanceElement(WidgetElement, CreationOptions.Default);
			WidgetElement.EntryAP.EntryN = dictElement;
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement, CreationOptions.Default);
			WidgetElement.EntryMK.EntryCA = Soup.Doc.Form.YesCheckBoxCharacter;
			// The state uses the same key strings as the two appearance-dictionary entries, so
			// true selects the entry holding YesCheckBoxAppearance and false selects the one
			// holding OffCheckBoxAppearance.
			WidgetElement.EntryAS = (selected ? am.bkj(1513023920) : am.bkj(1513023886));
		}

		internal CheckBoxAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
	}
}
