/*
 * Wraps a table-data object reached through the PythonNet runtime, giving its row and column
 * counts, with -1 as fallback, and its list of cells. The RefAccessor builds the cell list on the
 * first TableCells read, wrapping each element as a TableCell, and m_tableCells holds it until
 * Dispose releases it before the base reference.
 */
#nullable enable
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;


namespace WebAlvetor.ABCpdf14.Internal.Docling;

internal sealed class TableData : CachingDependentRef
    {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    RefAccessor m_refAccessor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    DependentRefList<TableCell>? m_tableCells = null;

    public TableData(DocumentCache cache, in NewReference reference) : base(cache, in reference) { }
    public TableData(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }

    public long NumRows => GetAttr(L.ResolveClass(Klass.TableData_NumRows), -1L);
    public long NumCols => GetAttr(L.ResolveClass(Klass.TableData_NumCols), -1L);
    public DependentRefList<TableCell> TableCells => m_refAccessor.GetAttrRefList(this, ref m_tableCells, 1, "table_cells", _cache.TableCellClass);

    public override void Dispose()
        {
        if (m_refAccessor.HasRefFlags is not 0)
            {
            m_tableCells?.Dispose();
            }
        base.Dispose();
        }
    }
