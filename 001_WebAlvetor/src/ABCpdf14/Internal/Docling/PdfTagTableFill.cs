/*
 * Lays out table rows and cells on a grid and fills the gaps between cells with empty filler
 * cells. A cursor (row, col) moves left to right along each row. _filled keeps one entry per slot
 * of the current row in column order, and _tr holds, at the same index, the filler element open at
 * that slot, if any. AddCell records a cell that spans rows and columns, or merges it into a
 * matching span already recorded. FillMissing fills the positions before a given one and starts
 * row elements as rows advance; End finishes the table. nextRow tracks the earliest row where a
 * recorded span ends, which is where FillMissing restarts the walk over the slots.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
    internal struct PdfTagTableFill
    {
        /// <summary>
        /// _tr runs parallel to _filled; a null entry means the slot has no filler element.
        /// </summary>
        List<StructEleConstruct>? _tr = null;
        List<Filled>? _filled = null;
        /// <summary>
        /// _filledIndex is the slot under the cursor; _fillFilledIndex is the slot of the filler
        /// still open in this row.
        /// </summary>
        int _filledIndex = 0;
        int _fillFilledIndex = 0;
        int _filledCount = 0;
        /// <summary>
        /// _constTr is the filler in the current row that a following gap widens instead of
        /// starting a new one; _curFilled is its slot entry.
        /// </summary>
        StructEleConstruct? _constTr = null;
        Filled _curFilled;
        public StructEleConstruct _tableEle;
        public int _pageNum;
        public int iReplaceTrail;
        /// <summary>
        /// The row element that cells are added to; it is created on first need and dropped by
        /// ResetTr.
        /// </summary>
        public StructEleConstruct tr = null!;
        public long nextRow;
        public long row;
        public long col;
        /// <summary>
        /// When positive, nextCellCol is the old end column of a filler that was cut short at a
        /// stop; the next FillCol call first covers up to it.
        /// </summary>
        public long nextCellCol;

        public PdfTagTableFill(StructEleConstruct tableEle, int pageNum, long rowCount)
        {
            _curFilled = default;
            row = 0;
            col = 0;
            nextCellCol = 0;
            _tableEle = tableEle;
            _pageNum = pageNum;
            iReplaceTrail = -1;
            nextRow = rowCount;
        }

        /// <summary>
        /// Moves col up to col2 by placing or widening fillers in the gaps and stepping over slots
        /// still held by earlier spans. Returns true when col lands exactly on col2, or on or past
        /// a non-negative nextStop. Returns false when an earlier span crosses col2 and nextStop is
        /// negative or the span ends before it.
        /// </summary>
        private bool FillCol(ref PdfTagFocii.Enumerator tagging, long col2, long nextStop)
        {
            if (col < col2)
            {
                if (_filled == null)
                    _filled = new List<Filled>();

                // Finish the filler that was cut short: a new filler covers from col to the
                // smaller of col2 and nextCellCol.
                if (nextCellCol > 0)
                {
                    _curFilled.Col2 = Math.Min(col2, nextCellCol);
                    // A new filler element is needed unless one was already started in this row;
                    // otherwise the existing entry is only widened.
                    if (_constTr == null || _curFilled.Row != row)
                    {
                        if (_tr == null)
                            _tr = new List<StructEleConstruct>();
                        if (this.tr == null)
                            this.tr = new StructEleConstruct(_tableEle, default, ABCpdf.Language.LOC.MapString(0x5A2EA92C));
                        _constTr = new StructEleConstruct(this.tr, default, ABCpdf.Language.LOC.MapString(0x5A2E097E));
                        AddFocus(ref tagging, _constTr, PdfTagData.BoundingBoxT.Null);

                        _fillFilledIndex = _filledIndex;
                        _curFilled.Row = row;
                        // Keep _tr aligned with _filled by padding it with nulls up to this slot.
                        // The entry is inserted before a slot still held by a span (Row >= 0); a
                        // freed slot (Row -1) is reused instead.
                        if (_filledIndex >= _tr.Count)
                        {
                            while (_filledIndex > _tr.Count)
                                _tr.Add(null!);
                            _tr.Add(_constTr);
                            if (_filledIndex >= _filled.Count)
                                _filled.Add(_curFilled);
                            else if (_filled[_filledIndex].Row >= 0)
                                _filled.Insert(_filledIndex, _curFilled);
                            else
                                _filled[_filledIndex] = _curFilled;
                        }
                        else if (_filled[_filledIndex].Row >= 0)
                        {
                            if (_filledIndex + 1 < _tr.Count || _tr[_filledIndex] != null)
                                _tr.Insert(_filledIndex, _constTr);
                            else
                                _tr[_filledIndex] = _constTr;
                            _filled.Insert(_filledIndex, _curFilled);
                        }
                        else
                        {
                            _tr[_filledIndex] = _constTr;
                            _filled[_filledIndex] = _curFilled;
                        }
                        _filledCount = _filledIndex + 1;
                    }
                    else
                        _filled[_fillFilledIndex] = _curFilled;

                    col = _curFilled.Col2;
                    bool ok = col2 <= nextCellCol;
                    if (col2 >= nextCellCol)
                        nextCellCol = 0;
                    _filledIndex++;
                    if (ok)
                        return true;
                }

                // Past the last slot, the filler at the previous slot, if there is one, is
                // stretched to col2 instead of starting another.
                StructEleConstruct? ec = _filledIndex < _filled.Count || _tr == null || _filledIndex <= 0 || _filledIndex - 1 >= _tr.Count ? null : _tr[_filledIndex - 1];
                var filled = _filledIndex >= _filled.Count && _filledIndex > 0 ? _filled[_filledIndex - 1] : default;
                while (true)
                {
                    if (_filledIndex < _filled.Count)
                    {
                        if (_tr == null || _filledIndex >= _tr.Count)
                        {
                            ec = null;
                            filled = _filled[_filledIndex];
                        }
                        else
                        {
                            ec = _tr[_filledIndex];
                            filled = _filled[_filledIndex];
                        }
                    }
                    // At a slot holding a filler from an earlier row, keep the filler if it ends
                    // at or before col2. If it is wider, close it with its span attributes, start
                    // a new filler in this row up to col2, and keep its old end in nextCellCol.
                    if (ec != null)
                    {
                        if (_filledIndex >= _filled.Count)
                        {
                            filled.Col2 = col2;
                            if (_filled.Count <= 0)
                            {
                                filled.Row = row;
                                _filled.Add(filled);
                                _fillFilledIndex = _filledIndex;
                            }
                            else
                            {
                                _filled[_filledIndex - 1] = filled;
                                _fillFilledIndex = _filledIndex - 1;
                            }

                        }
                        else
                        {
                            if (filled.Col2 > col2)
                            {
                                TableAttributeHeightWidth(tagging.Tagging, _filledIndex, ec!, filled);
                                if (this.tr == null)
                                    this.tr = new StructEleConstruct(_tableEle, default, ABCpdf.Language.LOC.MapString(0x5A2EA92C));
                                ec = new StructEleConstruct(this.tr, default, ABCpdf.Language.LOC.MapString(0x5A2E097E));
                                AddFocus(ref tagging, ec, PdfTagData.BoundingBoxT.Null);
                                _tr![_filledIndex] = ec;
                                nextCellCol = filled.Col2;
                                filled.Row = row;
                                filled.Col2 = col2;
                                _filled[_filledIndex] = filled;
                            }
                            _fillFilledIndex = _filledIndex;
                            _filledCount = _filledIndex + 1;
                        }
                        _constTr = ec;
                        _curFilled = filled;
                    }
                    else if (_filledIndex >= _filled.Count || (filled.Row <= row && filled.Row >= 0))
                    {
                        if (_constTr == null || _curFilled.Row != row)
                        {
                            if (_tr == null)
                                _tr = new List<StructEleConstruct>();
                            if (this.tr == null)
                                this.tr = new StructEleConstruct(_tableEle, default, ABCpdf.Language.LOC.MapString(0x5A2EA92C));
                            _constTr = new StructEleConstruct(this.tr, default, ABCpdf.Language.LOC.MapString(0x5A2E097E));
                            AddFocus(ref tagging, _constTr, PdfTagData.BoundingBoxT.Null);

                            _fillFilledIndex = _filledIndex;
                            if (_filledIndex >= _tr.Count)
                            {
                                while (_filledIndex > _tr.Count)
                                    _tr.Add(null!);
                                _tr.Add(_constTr);
                            }
                            else
                                _tr[_filledIndex] = _constTr;

                            filled.Focus = -1;
                            // A filler entry stores its start row, unlike a cell entry;
                            // TableAttributeHeightWidth relies on this to compute its row span.
                            filled.Row = row;
                            if (_filledIndex >= _filled.Count)
                            {
                                filled.Col2 = col2;
                                _filled.Add(filled);
                            }
                            else
                            {
                                if (filled.Col2 > col2)
                                    filled.Col2 = col2;
                                _filled[_filledIndex] = filled;
                            }
                            _curFilled = filled;
                            _filledCount = _filledIndex + 1;
                        }
                        else
                        {
                            if (_filledIndex >= _filled.Count)
                                filled.Col2 = col2;
                            _curFilled.Col2 = Math.Min(col2, filled.Col2);
                            _filled[_fillFilledIndex] = _curFilled;
                            if (_filledIndex < _filled.Count)
                            {
                                filled.Row = -1;
                                _filled[_filledIndex] = filled;
                            }
                            filled = _curFilled;
                        }
                    }
                    else if (filled.Row >= 0)
                    {
                        if (filled.Col2 > col2)
                        {
                            if (nextStop < 0 || filled.Col2 < nextStop)
                                return false;
                        }
                        if (filled.Row < nextRow)
                            nextRow = filled.Row;
                        _constTr = null;
                        _filledCount = _filledIndex + 1;
                    }
                    if (filled.Row >= 0)
                        col = filled.Col2;

                    if (col >= col2)
                    {
                        if (_filledIndex < _filled.Count)
                            _filledIndex++;
                        return col == col2 || nextStop >= 0 && col >= nextStop;
                    }

                    if (_filledIndex >= _filled.Count)
                        throw new InvalidOperationException();
                    _filledIndex++;
                }
            }

            return col == col2 || nextStop >= 0 && col >= nextStop;
        }

        /// <summary>
        /// Fills the positions before (endRow, endCol) row by row and reports whether the cursor
        /// ends exactly there, or on or past a non-negative nextEndCol. Returns false when FillCol
        /// meets a span in the way.
        /// </summary>
        public bool FillMissing(ref PdfTagFocii.Enumerator tagging, long rowCount, long colCount, long endRow, long endCol, long nextEndCol = -1)
        {
            if (row > endRow || (row == endRow && col >= endCol))
                return row == endRow && (col == endCol || nextEndCol >= 0 && col >= nextEndCol);

            // A span ended on this row, so the walk over the slots starts again from column 0.
            if (row >= nextRow)
            {
                ResetTr();
                nextRow = rowCount;
            }
            while (row < endRow)
            {
                if (!FillCol(ref tagging, colCount, -1))
                    return false;
                _ = tr ?? (tr = new StructEleConstruct(_tableEle, default, ABCpdf.Language.LOC.MapString(0x5A2EA92C)));
                // Rows before the next span end get only an empty row element. Fillers opened here
                // keep their start row, so their row span covers these rows when they close.
                // Example: row 2, nextRow 5, endRow 10 gives i = 3, which adds rows 3 and 4, and
                // then row becomes 5.
                for (long i = Math.Min(nextRow, endRow) - row; --i > 0;)
                    _ = tr = new StructEleConstruct(_tableEle, default, ABCpdf.Language.LOC.MapString(0x5A2EA92C));
                row = Math.Min(nextRow, endRow);
                ResetTr();
                nextRow = rowCount;
                // The row moves to the next end of a span, or to endRow, whichever comes first.
            }
            if (row > endRow)
            {
                row = endRow;
                if (endCol <= 0)
                    return true;
            }
            // Finally fill the target row up to endCol.
            return FillCol(ref tagging, endCol, nextEndCol);
        }
        /// <summary>
        /// Starts a row walk: drops the row element and the open filler and puts the cursor at slot
        /// 0, column 0. _filled and _tr are kept so that spans and fillers carry into the next row.
        /// </summary>
        void ResetTr()
        {
            tr = null!;
            _constTr = null;
            _filledIndex = 0;
            _filledCount = 0;
            col = 0;
            nextCellCol = 0;
        }

        /// <summary>
        /// Writes a closing filler's spans: rows run from its start row to the current row, columns
        /// from the cursor to Col2. Example: a filler started on row 3 and closed on row 6, with
        /// col 2 and Col2 5, gives RowSpan 3 and ColSpan 3. A value out of range or not positive
        /// counts as 1, and nothing is written when both spans are 1.
        /// </summary>
        private void TableAttributeHeightWidth(IPdfTagging tagging, int curFilledIndex, StructEleConstruct ele, in Filled filled)
        {
            long rowSpan = row - filled.Row;
            int rowSpanI = rowSpan > int.MaxValue || rowSpan <= 0 ? 1 : (int)rowSpan;
            long colSpan = filled.Col2 - col;
            int colSpanI = colSpan > int.MaxValue || colSpan <= 0 ? 1 : (int)colSpan;

            if (rowSpanI != 1 || colSpanI != 1)
            {
                var attrs = new StructEleConstruct.AttributesConstruct(null);
                if (rowSpanI != 1)
                    attrs.RowSpan = rowSpanI;
                if (colSpanI != 1)
                    attrs.ColSpan = colSpanI;
                if (ele.Attrs == null)
                    ele.Attrs = new Dictionary<string, StructEleConstruct.AttributesConstruct>();
                ele.Attrs.Add(ABCpdf.Language.LOC.MapString(0x5A2E75B3), attrs);
            }
        }

        /// <summary>
        /// A non-negative result means the focus was added, which uses up iReplaceTrail so that it
        /// applies to one focus only.
        /// </summary>
        public int AddFocus(ref PdfTagFocii.Enumerator tagging, StructEleConstruct ele, in PdfTagData.BoundingBoxT bbox)
        {
            int r = tagging.AddFocus((StructEleOrConstruct)ele, _pageNum, bbox, XTagging.FocusV.ContentLocation.AfterPrev, iReplaceTrail);
            if (r >= 0)
                iReplaceTrail = -1;
            return r;
        }

        /// <summary>
        /// Prepares the slots for a cell that ends at col2, starts at col1 and runs to row
        /// nextRow2. Returns 1 to add the cell, 0 when it collides with a recorded span, and 2 when
        /// it matches a recorded span; in that case the span is extended to nextRow2 and
        /// _filledIndex is left on it.
        /// </summary>
        private int TryMergeCol(IPdfTagging tagging, long col2, long nextRow2, long col1)
        {
            if (_filled == null)
                return 1;

            if (col2 >= nextCellCol)
                nextCellCol = 0;

            if (col < col2)
            {
                // Walk the slots up to col2, closing fillers and freeing ended spans, since the
                // new cell takes their place.
                while (col < col2 && _filledIndex < _filled.Count)
                {
                    var ec = _tr == null || _filledIndex >= _tr.Count ? null : _tr[_filledIndex];
                    var cur = _filled[_filledIndex];
                    long prevRow = cur.Row;
                    if (ec != null)
                    {
                        TableAttributeHeightWidth(tagging, _filledIndex, ec, cur);
                        _tr![_filledIndex] = null!;
                        cur.Row = -1;
                        _filled[_filledIndex] = cur;
                        _constTr = null;
                    }
                    else if (cur.Row <= row && cur.Row >= 0)
                    {
                        cur.Row = -1;
                        _filled[_filledIndex] = cur;
                        _constTr = null;
                    }
                    else if (cur.Row >= 0)
                    {
                        // A live span matches in two cases: it ends before nextRow2 and has the
                        // same start and end columns, or it runs at least to nextRow2 and covers
                        // the cell's columns. A matching span is reused instead of adding an
                        // overlapping cell.
                        if (nextRow2 > row && (cur.Row < nextRow2 ? (cur.Col2 == col2 && col == col1) : cur.Col2 >= col2 && col <= col1))
                        {
                            if (cur.Row < nextRow2)
                            {
                                cur.Row = nextRow2;
                                _filled[_filledIndex] = cur;
                            }
                            return 2;
                        }
                        if (cur.Row < nextRow)
                            nextRow = cur.Row;
                        _constTr = null;
                        // Otherwise, a live span that reaches past the cell's start means a
                        // collision; when the cell adds no rows, the test is against the cell's
                        // end instead.
                        if (cur.Col2 > (nextRow2 > row ? col1 : col2))
                            return 0;
                    }
                    _filledIndex++;
                    if (cur.Row >= 0 || prevRow >= 0)
                        col = Math.Min(col2, cur.Col2);
                }
                return 1;
            }

            // With the cursor already at or past col2, look back for the last live slot, taking c0
            // as the end of the live slot before it, and test the same match. An open filler stops
            // the search.
            int sf = -1;
            long c0 = 0;
            Filled f = default;
            if (nextRow2 > row)
            {
                int cn = _tr == null ? 0 : _tr.Count;
                sf = Math.Min(_filledIndex, _filled.Count);
                while (sf-- > 0)
                {
                    if (sf < cn && _tr![sf] != null)
                    {
                        sf = -1;
                        break;
                    }
                    f = _filled[sf];
                    if (f.Row >= 0)
                    {
                        for (int af = sf; af-- > 0;)
                        {
                            if (_filled[af].Row >= 0)
                            {
                                c0 = _filled[af].Col2;
                                break;
                            }
                        }
                        if (f.Row < nextRow2 ? (f.Col2 == col2 && c0 == col1) : f.Col2 >= col2 && c0 <= col1)
                            break;
                        if (f.Col2 > col1)
                            return 0;
                        sf = -1;
                        break;
                    }
                }
            }

            // With no match, go ahead only when the cursor stands exactly at the cell's end.
            if (sf < 0)
                return col == col2 ? 1 : 0;

            _filledIndex = sf;
            col = c0;
            if (f.Row < nextRow2)
            {
                f.Row = nextRow2;
                _filled[_filledIndex] = f;
            }
            return 2;
        }

        /// <summary>
        /// Fills the rest of the last row, moves row to nextRow and walks the slots to close the
        /// remaining fillers. A nextRow2 of 0 rules out any merge, and a live span ending past
        /// colCount makes it fail.
        /// </summary>
        public bool End(ref PdfTagFocii.Enumerator tagging, long rowCount, long colCount)
        {
            if (!FillMissing(ref tagging, rowCount, colCount, rowCount - 1, colCount, -1))
                return false;
            ResetTr();
            row = nextRow;
            return TryMergeCol(tagging.Tagging, colCount, 0, 0) == 1;
        }

        /// <summary>
        /// index is a slot position as returned by AddCell.
        /// </summary>
        public int GetFocusIndex(int index) => _filled![index].Focus;
        public void SetFocusIndex(int index, int v)
        {
            var f = _filled![index];
            f.Focus = v;
            _filled[index] = f;
        }

        /// <summary>
        /// Adds a cell element at cellCol on the current row and records its span in the slots.
        /// Returns null when the cell matches an existing span (index is that slot) or cannot be
        /// placed (index -1).
        /// </summary>
        public StructEleConstruct? AddCell(IPdfTagging tagging, PdfTagData.RefItemT dataRef, long cellCol, int rowSpan, int colSpan, bool isColumnHeader, bool isRowHeader, out int index)
        {
            int r = TryMergeCol(tagging, cellCol + colSpan, row + rowSpan, cellCol);
            if (r != 1)
            {
                if (r == 2 && nextCellCol > 0 && nextCellCol <= cellCol + colSpan)
                    nextCellCol = 0;
                index = r == 2 ? _filledIndex : -1;
                return null;
            }
            // The cursor must stand at the cell's start, or at its end when TryMergeCol has
            // already walked over its columns.
            if (col != cellCol && col != cellCol + colSpan)
            {
                index = -1;
                return null;
            }

            if (_filled == null)
                _filled = new List<Filled>();

            // A cell entry stores the row after its span and its end column: a cell at row 4,
            // column 1, with rowSpan 2 and colSpan 3, records Row 6 and Col2 4.
            var f = new Filled(row + rowSpan, cellCol + colSpan, -1);
            if (_filledCount >= _filled.Count)
            {
                _filled.Add(f);
                _filledIndex++;
            }
            else if (_filled[_filledCount].Row >= 0)
            {
                // The slot is still held by a span, so the new entry goes before it, and a null
                // goes into _tr wherever _tr reaches that slot, keeping the two lists aligned.
                if (_tr != null && _filledCount < _tr.Count
                && (_filledCount + 1 < _tr.Count || _tr[_filledCount] != null))
                    _tr.Insert(_filledCount, null!);
                _filled.Insert(_filledCount, f);
                _filledIndex++;
            }
            else
            {
                _filled[_filledCount] = f;
                if (_filledCount >= _filledIndex)
                    _filledIndex++;
            }
            index = _filledCount;
            _filledCount++;
            _constTr = null;
            // FillMissing must stop at the row where this span ends.
            if (f.Row < nextRow)
                nextRow = f.Row;
            if (nextCellCol > 0 && nextCellCol <= f.Col2)
                nextCellCol = 0;
            col = cellCol + colSpan;
            if (tr == null)
                tr = new StructEleConstruct(_tableEle, default, ABCpdf.Language.LOC.MapString(0x5A2EA92C));
            var ret = new StructEleConstruct(tr, dataRef, isColumnHeader || isRowHeader ? ABCpdf.Language.LOC.MapString(0x5A2CBBEA) : ABCpdf.Language.LOC.MapString(0x5A2E097E));
            if (rowSpan > 1 || colSpan > 1 || isColumnHeader || isRowHeader)
            {
                var attrs = new StructEleConstruct.AttributesConstruct(null);
                if (rowSpan > 1)
                    attrs.RowSpan = rowSpan;
                if (colSpan > 1)
                    attrs.ColSpan = colSpan;
                if (isColumnHeader || isRowHeader)
                    attrs.Scope = !isRowHeader ? ABCpdf.Language.LOC.MapString(0x5A2ED407) : !isColumnHeader ? ABCpdf.Language.LOC.MapString(0x5A2ED409) : ABCpdf.Language.LOC.MapString(0x5A2ED410);
                if (ret.Attrs == null)
                    ret.Attrs = new Dictionary<string, StructEleConstruct.AttributesConstruct>();
                ret.Attrs.Add(ABCpdf.Language.LOC.MapString(0x5A2E75B3), attrs);
            }
            return ret;
        }

        /// <summary>
        /// Row -1 marks a free slot; otherwise Row is the row after a cell's span or the start row
        /// of a filler. Col2 is the exclusive end column, and Focus is -1 until SetFocusIndex sets
        /// it.
        /// </summary>
        struct Filled
        {
            public long Row;
            public long Col2;
            public int Focus;

            public Filled(long row, long col2, int focus)
            {
                Row = row;
                Col2 = col2;
                Focus = focus;
            }
        }
    }
}
