/*
 * Builds a choice-field widget annotation from a rectangle, with a one-component background of 1.0
 * and a three-component border array left at its default zeros. The internal constructor wraps an
 * object that already exists.
 */
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf13.Objects
{
	public class ChoiceFieldAnnotation : WidgetAnnotation
	{
		public ChoiceFieldAnnotation(Doc doc, XRect rect) : base(doc)
		{
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement, CreationOptions.Default);
			WidgetElement.EntryMK.EntryBG = new double[1]
			{
				1.0
			};
			WidgetElement.EntryMK.EntryBC = new double[3];
		}

		internal ChoiceFieldAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
	}
}
