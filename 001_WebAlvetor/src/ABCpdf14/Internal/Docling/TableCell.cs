/*
 * Wraps a table-cell object reached through the PythonNet runtime, exposing its row and column
 * spans, offset indices, text and header flags as read-only properties that each call GetAttr with
 * a fallback value. The bounding box is built lazily by the RefAccessor and kept in m_bbox, so
 * later BBox reads return the same wrapper, and Dispose releases that cached child before the base
 * class releases the cell.
 */
#nullable enable
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;


namespace WebAlvetor.ABCpdf14.Internal.Docling;

internal sealed class TableCell : CachingDependentRef
    {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] RefAccessor m_refAccessor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] BoundingBox? m_bbox = null;

    public TableCell(DocumentCache cache, in NewReference reference) : base(cache, in reference) { }
    public TableCell(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }

    /// <summary>
    /// Every integer property passes -1 as GetAttr's fallback, so a caller gets -1 rather than a
    /// real span or index whenever GetAttr falls back.
    /// </summary>
    public long RowSpan => GetAttr(L.ResolveClass(Klass.TableCell_RowSpan), -1L);
    public long ColSpan => GetAttr(L.ResolveClass(Klass.TableCell_ColSpan), -1L);
    public long StartRowOffsetIdx => GetAttr(L.ResolveClass(Klass.TableCell_StartRowOffsetIdx), -1L);
    public long EndRowOffsetIdx => GetAttr(L.ResolveClass(Klass.TableCell_EndRowOffsetIdx), -1L);
    public long StartColOffsetIdx => GetAttr(L.ResolveClass(Klass.TableCell_StartColOffsetIdx), -1L);
    public long EndColOffsetIdx => GetAttr(L.ResolveClass(Klass.TableCell_EndColOffsetIdx), -1L);
    public string? Text => GetAttr(L.ResolveClass(Klass.TableCell_Text), (string?)null);
    public bool ColumnHeader => GetAttr(L.ResolveClass(Klass.TableCell_ColumnHeader), false);
    public bool RowHeader => GetAttr(L.ResolveClass(Klass.TableCell_RowHeader), false);
    public bool RowSection => GetAttr(L.ResolveClass(Klass.TableCell_RowSection), false);
    public BoundingBox BBox => m_refAccessor.GetAttrRef(this, ref m_bbox, 1, "bbox", _cache.BoundingBoxClass);

    public override void Dispose()
        {
        if (m_refAccessor.HasRefFlags is not 0)
            {
            m_bbox?.Dispose();
            }
        base.Dispose();
        }
    }
