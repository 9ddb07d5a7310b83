/*
 * Labels how items are grouped, such as lists, sections or slides; Other is 128.
 */
namespace WebAlvetor.ABCpdf14.Internal.Docling;

internal enum GroupLabel
{
	Unspecified,
	List,
	OrderedList,
	Chapter,
	Section,
	Sheet,
	Slide,
	FormArea,
	KeyValueArea,
	CommentSection,
	Inline,
	PictureArea,
	Other = 128,
}
