/*
 * Wraps a table item, a FloatingItem subtype, and exposes its data attribute as a TableData
 * wrapper that the RefAccessor creates on the first Data read and caches in m_tableData. Dispose
 * releases the cached children, when the accessor's flags are nonzero, before the base class
 * releases the item itself.
 */
#nullable enable
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;


namespace WebAlvetor.ABCpdf14.Internal.Docling;

internal sealed class TableItem : FloatingItem
    {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] RefAccessor m_refAccessor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] TableData? m_tableData = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] DependentRefList<BaseAnnotation, CachingDependentRef.ClassRefs2<BaseAnnotation>>? m_captions = null;

    public TableItem(DocumentCache cache, in NewReference reference) : base(cache, in reference) { }
    public TableItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }

    public TableData Data => m_refAccessor.GetAttrRef(this, ref m_tableData, 1, "data", _cache.TableDataClass);

    public override void Dispose()
        {
        if (m_refAccessor.HasRefFlags is not 0)
            {
            m_tableData?.Dispose();
            m_captions?.Dispose();
            }
        base.Dispose();
        }
    }
