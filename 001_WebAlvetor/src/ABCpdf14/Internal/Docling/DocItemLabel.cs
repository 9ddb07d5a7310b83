/*
 * Labels the kind of each document item. Caption through EmptyValue take the implicit values 0 to
 * 20.
 */
namespace WebAlvetor.ABCpdf14.Internal.Docling;

internal enum DocItemLabel
{
	Caption,
	Chart,
	Footnote,
	Formula,
	ListItem,
	PageFooter,
	PageHeader,
	Picture,
	SectionHeader,
	Table,
	Text,
	Title,
	DocumentIndex,
	Code,
	CheckboxSelected,
	CheckboxUnselected,
	Form,
	KeyValueRegion,
	GradingScale,
	HandwrittenText,
	EmptyValue,
	/// <summary>
	/// These values are fixed, so a member added before EmptyValue shifts only the implicit ones.
	/// </summary>
	Paragraph = 32,
	Reference = 33,
	Other = 128,
}
