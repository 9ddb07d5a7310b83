/*
 * Plain holder of a form text field's name, value and font size.
 */
namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails {
	internal sealed class TextField {
		public string Name;
		public string Value;
		public float FontSize;
	}
}
