/*
 * Name and checked state of one check-box form field.
 */
namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails
{
    sealed class CheckBox
    {
        public string Name;
        public bool IsChecked;
    }
}
