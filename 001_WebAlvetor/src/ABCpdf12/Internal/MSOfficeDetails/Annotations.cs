/*
 * Holds the link, bookmark and form-field details attached to one Office document element, with
 * any of them left null when absent.
 */
namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails
{
    class Annotations
    {
        public string FileLink;
        public string Bookmark;
        public Comment Comment;
        public TextField TextField;
        public CheckBox CheckBox;
        public DropDownList DropDownList;
    }
}
