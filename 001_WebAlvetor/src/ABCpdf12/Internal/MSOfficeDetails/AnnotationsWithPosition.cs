/*
 * Adds a rectangle and page number to the annotation fields, placing them on the output.
 */
namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails
{
    sealed class AnnotationsWithPosition : Annotations
    {
        public Rect Rect;
        public int  PageNumber;
    }
}
