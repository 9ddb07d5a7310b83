using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14 {
	/// <summary>
	/// Defines an ABCpdf <see cref="WebAlvetor.ABCpdf14.ChoiceFieldAnnotation">choicefield annotation</see>.
	/// </summary>
	public class ChoiceFieldAnnotation : WidgetAnnotation {

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ABCpdf.ChoiceFieldAnnotation" /> class.
		/// </summary>
		/// <param name="doc">The document that will own this annotation.</param>
		/// <param name="rect">The bounding rectangle of the annotation.</param>
		public ChoiceFieldAnnotation(Doc doc, XRect rect)
			: base(doc) {
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			WidgetElement.EntryMK = new AppearanceCharacteristicsElement(WidgetElement, CreationOptions.Default);
			// A single component means a gray color space; 1 gives a white background.
			WidgetElement.EntryMK.EntryBG = new double[] { 1 };
			// Three zero components give a black border in RGB.
			WidgetElement.EntryMK.EntryBC = new double[3];
		}

		internal ChoiceFieldAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) {
		}

	}
}
