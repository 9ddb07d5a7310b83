/*
 * Wraps a text item, a DocItem subtype, exposing its original and processed text plus fields that
 * belong to particular kinds of text item: a section header level, list-item enumeration and
 * marker, and a code language. Each property calls GetAttr, so when GetAttr falls back the caller
 * sees the fallback given, which is -1, false or null.
 */
#nullable enable
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;


namespace WebAlvetor.ABCpdf14.Internal.Docling;

internal sealed class TextItem : DocItem
    {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] RefAccessor m_refAccessor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] Formatting? m_formatting = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] IRefUnion<BaseUrl, PythonPath>? m_hyperlink = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] FloatingItem? m_floatingItem = null;
    public TextItem(DocumentCache cache, in NewReference reference) : base(cache, in reference) { }
    public TextItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
    
    public string? Orig => GetAttr(L.ResolveClass(Klass.TextItem_Orig), (string?)null);
    public string? Text => GetAttr(L.ResolveClass(Klass.TextItem_Text), (string?)null);
    public int SectionHeader_Level => GetAttr(L.ResolveClass(Klass.TextItem_SectionHeader_Level), -1);
    public bool ListItem_Enumerated => GetAttr(L.ResolveClass(Klass.TextItem_ListItem_Enumerated), false);
    public string? ListItem_Marker => GetAttr(L.ResolveClass(Klass.TextItem_ListItem_Marker), (string?)null);
    /// <summary>
    /// Unlike the other properties, this one reads an enum-valued attribute and turns it into a
    /// string through the code-language label class held in the cache.
    /// </summary>
    public string? CodeItem_CodeLanguage => GetAttrEnumValueStr(L.ResolveClass(Klass.TextItem_CodeItem_CodeLanguage), _cache.CodeLanguageLabelClass);

    public override void Dispose()
        {
        if (m_refAccessor.HasRefFlags is not 0)
            {
            m_formatting?.Dispose();
            m_hyperlink?.Dispose();
            m_floatingItem?.Dispose();
            }
        base.Dispose();
        }
    }
