namespace WebAlvetor.ABCpdf14.Internal.Docling;

/// <summary>
/// The model attributes read through the class-name table.
/// </summary>
internal enum Klass
{
    TableCell_ColSpan,
    TableCell_ColumnHeader,
    TableCell_EndColOffsetIdx,
    TableCell_EndRowOffsetIdx,
    TableCell_RowHeader,
    TableCell_RowSection,
    TableCell_RowSpan,
    TableCell_StartColOffsetIdx,
    TableCell_StartRowOffsetIdx,
    TableCell_Text,
    TableData_NumCols,
    TableData_NumRows,
    TextItem_CodeItem_CodeLanguage,
    TextItem_ListItem_Enumerated,
    TextItem_ListItem_Marker,
    TextItem_Orig,
    TextItem_SectionHeader_Level,
    TextItem_Text,
}

/// <summary>
/// Stand-in for the class-name table, which is not part of the source: each name is its key (the Klass
/// member's name), never the text.
/// </summary>
internal static class L
{
    public static string ResolveClass(Klass key) => key.ToString();
}
