/*
 * Runs a Python document conversion on a file and flattens the resulting document tree into a
 * PdfTagData snapshot. ConvertDocument must run first: it executes a generated Python script in
 * the given scope and keeps the result object. ToData then lazily wraps that object in a cache and
 * a document reference, and copies the body, groups, texts, pictures and tables into arrays,
 * turning each child reference string into an item type and index. While it copies, page numbers
 * from text provenance and accepted tables are collected in _pageNums, and ToData returns null
 * when none were found.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.PythonNet.Runtime;
namespace WebAlvetor.ABCpdf14.Internal.Docling;
/// <summary>
/// This is a mutable struct, so it must be used through one variable or field. A copy holds the
/// same object references, but wrappers that ToData creates lazily through one copy are not seen by
/// the other.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct PdfTagging : IDisposable
{
	/// <summary>
	/// The Python object that ConvertDocument reads back from the script's locals; ToData reads the
	/// document from it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PyObject _result;

	/// <summary>
	/// Created on the first ToData call and kept for later calls; it supplies the Python class
	/// objects used to type attribute wrappers.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DocumentCache? _cache;

	/// <summary>
	/// Wraps _result. ConvertDocument clears it, so the next ToData wraps the new result.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CachingDependentRef _resultRef;

	/// <summary>
	/// The document attribute of the result, fetched once and reused until the next
	/// ConvertDocument.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DoclingDocument _document;

	/// <summary>
	/// Reset at the start of each ToData and filled from text provenance and table pages.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PdfTagData.PageNumList _pageNums;

	/// <summary>
	/// Releases the document and its wrapper first, then the cache they were built with, and the
	/// raw result object last.
	/// </summary>
	public void Dispose()
	{
		_document?.Dispose();
		_resultRef?.Dispose();
		_cache?.Dispose();
		_result?.Dispose();
	}

	public void ConvertDocument(string? scopeClassName, PyModule scope, string path, string? password, string? convertOptions)
	{
		using NewReference newReference = Runtime.PyDict_New();
		BorrowedReference locals = PythonCore.BorrowOrThrow(in newReference);
		string optionsName = null;
		bool useDefaultOptions = false;
		// Options take four forms. Null selects the script's built-in default options and allows a
		// password. A bare identifier names an existing Python variable. Any other non-empty text
		// is evaluated as a Python expression and stored in locals under a fixed name. An empty
		// string leaves optionsName null, so the options fragment is left out of the script.
		if (convertOptions == null)
		{
			optionsName = am.bkj(1512881123);
			useDefaultOptions = true;
		}
		else if (PythonCore.IdentifierIsOK(convertOptions, identifierOnly: true))
		{
			optionsName = convertOptions;
		}
		else if (convertOptions != string.Empty)
		{
			using (NewReference options = new PythonCore.RunOptions().Eval(scopeClassName, scope, convertOptions, out var error))
			{
				if (error != null)
				{
					// Evaluation errors are thrown before any script runs.
					throw error;
				}
				optionsName = am.bkj(1512881142);
				PythonCore.SetDictItem(locals, optionsName, PythonCore.BorrowNullable(in options));
			}
		}
		PythonCore.SetDictItem(locals, am.bkj(1512881118), path);
		// A password goes into locals only with default options. With caller options it is
		// cleared, which also removes every password fragment from the script text below.
		if (password != null)
		{
			if (useDefaultOptions)
			{
				PythonCore.SetDictItem(locals, am.bkj(1512881059), password);
			}
			else
			{
				password = null;
			}
		}
		// The script is a format template. Each argument is either a fragment or an empty string,
		// chosen by useDefaultOptions, password and optionsName, so only the parts for the chosen
		// mode appear. The invariant culture keeps the formatting the same in every locale.
		new PythonCore.RunOptions
		{
			Locals = locals
		}.Exec(scopeClassName, scope, string.Format(CultureInfo.InvariantCulture, am.bkj(1512881077), Environment.NewLine, useDefaultOptions ? Environment.NewLine : string.Empty, useDefaultOptions ? am.bkj(1513033620) : string.Empty, (password != null) ? Environment.NewLine : string.Empty, (password != null) ? am.bkj(1513033620) : string.Empty, useDefaultOptions ? am.bkj(1512880201) : string.Empty, useDefaultOptions ? am.bkj(1512880157) : string.Empty, useDefaultOptions ? am.bkj(1512880627) : string.Empty, useDefaultOptions ? am.bkj(1512880560) : string.Empty, (password != null) ? am.bkj(1512880539) : string.Empty, (password != null) ? am.bkj(1512880478) : string.Empty, (optionsName == null) ? string.Empty : am.bkj(1512880423), useDefaultOptions ? am.bkj(1512993793) : string.Empty, useDefaultOptions ? am.bkj(1512880399) : string.Empty, useDefaultOptions ? am.bkj(1512880404) : string.Empty, useDefaultOptions ? am.bkj(1512881869) : string.Empty, optionsName ?? string.Empty, (password != null) ? am.bkj(1512881824) : string.Empty, (password != null) ? am.bkj(1512881806) : string.Empty, (password != null) ? am.bkj(1512881773) : string.Empty, useDefaultOptions ? am.bkj(1512881789) : string.Empty), out var execError);
		if (execError != null)
		{
			throw execError;
		}
		// The cached wrappers are cleared so that ToData reads the new result rather than the
		// previous one.
		_result = new PyObject(PythonCore.GetDictItem(locals, am.bkj(1512881739)));
		_resultRef = null;
		_document = null;
	}

	/// <summary>
	/// Builds a fresh PdfTagData on each call. Every list entry keeps its position, so indices
	/// taken from child references point into the matching array. Null entries become placeholder
	/// items instead of being skipped. An array is null when its list is missing or empty.
	/// </summary>
	public PdfTagData? ToData()
	{
		// Clears pages from an earlier call so they do not carry into this snapshot.
		_pageNums = default;
		if (_cache == null)
		{
			_cache = new DocumentCache();
		}
		if (_document == null)
		{
			if (_resultRef == null)
			{
				_resultRef = new CachingDependentRef(_cache, _result.Reference);
			}
			_document = _resultRef.GetDetachedAttrRef<DoclingDocument>(am.bkj(1512881759), _cache.DoclingDocumentClass);
		}
		// The body is treated as a group with an Unspecified label.
		PdfTagData.GroupItemT bodyItem = new PdfTagData.GroupItemT
		{
			Children = ToRefItems(_document.Body.Children),
			Label = GroupLabel.Unspecified
		};
		DependentRefList<GroupItem> groups = _document.Groups;
		int count = ((groups != null) ? groups.Count : 0);
		PdfTagData.GroupItemT[] groupItems = ((count > 0) ? new PdfTagData.GroupItemT[count] : null);
		for (int i = 0; i < count; i++)
		{
			GroupItem groupItem = groups[i];
			if (groupItem != null)
			{
				groupItems[i] = new PdfTagData.GroupItemT
				{
					Children = ToRefItems(groupItem.Children),
					Label = LabelsEnumUtils.ToGroupLabel(groupItem.Label)
				};
			}
			else
			{
				// A null group becomes an Other-labelled group with no children, which keeps the
				// indices that follow it aligned.
				groupItems[i] = new PdfTagData.GroupItemT
				{
					Label = GroupLabel.Other
				};
			}
		}
		DependentRefList<TextItem> texts = _document.Texts;
		count = ((texts != null) ? texts.Count : 0);
		PdfTagData.TextItemT[] textItems = ((count > 0) ? new PdfTagData.TextItemT[count] : null);
		for (int i = 0; i < count; i++)
		{
			TextItem textItem = texts[i];
			if (textItem == null)
			{
				textItems[i] = new PdfTagData.TextItemT
				{
					Label = DocItemLabel.Other
				};
				continue;
			}
			// Text provenance adds its pages to _pageNums. SectionHeader_Level is kept only for
			// section headers and is 0 for all other labels.
			DocItemLabel docItemLabel = LabelsEnumUtils.ToDocItemLabel(textItem.Label);
			textItems[i] = new PdfTagData.TextItemT
			{
				Label = docItemLabel,
				Prov = ToProvenanceItems(textItem.Prov),
				SectionHeader_Level = ((docItemLabel == DocItemLabel.SectionHeader) ? textItem.SectionHeader_Level : 0)
			};
		}
		DependentRefList<PictureItem> pictures = _document.Pictures;
		count = ((pictures != null) ? pictures.Count : 0);
		PdfTagData.PictureItemT[] pictureItems = ((count > 0) ? new PdfTagData.PictureItemT[count] : null);
		for (int i = 0; i < count; i++)
		{
			PictureItem pictureItem = pictures[i];
			// Only Children is set for a picture; a null picture gets null children.
			pictureItems[i].Children = ToRefItems(pictureItem?.Children);
		}
		DependentRefList<TableItem> tables = _document.Tables;
		count = ((tables != null) ? tables.Count : 0);
		PdfTagData.TableItemT[] tableItems = ((count > 0) ? new PdfTagData.TableItemT[count] : null);
		for (int i = 0; i < count; i++)
		{
			TableItem tableItem = tables[i];
			// A null table entry gives no children and no data, so it is emitted empty.
			PdfTagData.RefItemT[] children = ToRefItems(tableItem?.Children);
			TableData tableData = tableItem?.Data;
			// numCols is read only when numRows is positive. A table with no rows or columns, no
			// cells, or no positive provenance page keeps its children but gets no cell data.
			long numRows = ((tableData != null) ? tableData.NumRows : 0);
			long numCols = ((numRows > 0) ? tableData.NumCols : 0);
			if (numCols <= 0)
			{
				tableItems[i] = new PdfTagData.TableItemT
				{
					Children = children
				};
				continue;
			}
			DependentRefList<TableCell> tableCells = tableData.TableCells;
			int cellCount = tableCells.Count;
			if (cellCount <= 0)
			{
				tableItems[i] = new PdfTagData.TableItemT
				{
					Children = children
				};
				continue;
			}
			int pageNo;
			// The table's provenance does not add pages by itself. Only its first positive page is
			// added below, and only after the grid and cell count checks pass.
			PdfTagData.ProvenanceItemT[] prov = ToProvenanceItems(tableItem.Prov, addPageNum: false, out pageNo);
			if (pageNo <= 0)
			{
				tableItems[i] = new PdfTagData.TableItemT
				{
					Children = children
				};
				continue;
			}
			_pageNums.AddPageNum(pageNo);
			// The array is sized for every cell, but only the first validCount slots get filled;
			// TableCellCount tells consumers how many are in use.
			PdfTagData.TableCellT[] array = new PdfTagData.TableCellT[cellCount];
			bool needsSort = false;
			int validCount = 0;
			for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
			{
				TableCell tableCell = tableCells[cellIndex];
				PdfTagData.TableCellT tableCellT = default(PdfTagData.TableCellT);
				tableCellT.Row = tableCell.StartRowOffsetIdx;
				// A cell is kept only when its start row and column lie inside the grid and both
				// spans are positive, fit in the remaining rows or columns, and fit in an int.
				// Example: in a 3-row table, a cell starting at row 1 may span 1 or 2 rows; a span
				// of 3 runs past the last row, so the cell is dropped.
				if (tableCellT.Row >= 0 && tableCellT.Row < numRows && (tableCellT.Col = tableCell.StartColOffsetIdx) >= 0 && tableCellT.Col < numCols)
				{
					long span = tableCell.RowSpan;
					if (span > 0 && span <= numRows - tableCellT.Row && span <= int.MaxValue)
					{
						tableCellT.RowSpan = (int)span;
						span = tableCell.ColSpan;
						if (span > 0 && span <= numCols - tableCellT.Col && span <= int.MaxValue)
						{
							tableCellT.ColSpan = (int)span;
							tableCellT.BBox = ToBoundingBox(tableCell.BBox);
							// Keeps the cell's position in the source list, so a sorted cell can
							// still be traced back to it.
							tableCellT.Index = cellIndex;
							tableCellT.ColumnHeader = tableCell.ColumnHeader;
							tableCellT.RowHeader = tableCell.RowHeader;
							// A sort is flagged as soon as a kept cell compares lower than the one
							// before it, so cells that arrive in order skip sorting.
							if (!needsSort && validCount > 0 && array[validCount - 1].CompareTo(in tableCellT) > 0)
							{
								needsSort = true;
							}
							array[validCount++] = tableCellT;
						}
					}
				}
			}
			if (validCount <= 0)
			{
				tableItems[i] = new PdfTagData.TableItemT
				{
					Children = children
				};
				continue;
			}
			if (needsSort)
			{
				// Only the filled prefix is sorted, which keeps the default slots after validCount
				// out of the order.
				Array.Sort(array, 0, validCount);
			}
			tableItems[i] = new PdfTagData.TableItemT
			{
				Children = children,
				Prov = prov,
				TableCells = array,
				TableCellCount = validCount,
				NumRows = numRows,
				NumCols = numCols
			};
		}
		// A snapshot is returned only when some text provenance or accepted table supplied a
		// positive page number, whatever else was found.
		if (PdfTagFocii.HasItems(_pageNums.PageNums))
		{
			return new PdfTagData
			{
				PageNums = _pageNums.PageNums,
				Body = bodyItem,
				Groups = groupItems,
				Texts = textItems,
				Pictures = pictureItems,
				Tables = tableItems
			};
		}
		return null;
	}

	/// <summary>
	/// A null box maps to BoundingBoxT.Null. Otherwise the origin is chosen from Sides.Height minus
	/// Sides.Y. For example, 10 and 4 give 6, which means TopLeft. A difference inside ±0.0001
	/// falls back to the origin stored on the box.
	/// </summary>
	private static PdfTagData.BoundingBoxT ToBoundingBox(BoundingBox? box)
	{
		if (box == null)
		{
			return PdfTagData.BoundingBoxT.Null;
		}
		PdfTagData.BoundingBoxT result = default(PdfTagData.BoundingBoxT);
		result.Sides = new RectV(box.L, box.B, box.R, box.T);
		double extent = result.Sides.Height - result.Sides.Y;
		result.CoordOrigin = ((extent >= 0.0001) ? CoordOrigin.TopLeft : ((extent <= -0.0001) ? CoordOrigin.BottomLeft : BaseEnumUtils.ToCoordOrigin(box.CoordOrigin)));
		return result;
	}

	/// <summary>
	/// Returns -1 when the prefix does not match. Otherwise it parses the rest as plain digits:
	/// NumberStyles.None allows no sign or spaces, so a prefix followed by "12" gives 12, while an
	/// empty or non-digit rest makes int.Parse throw.
	/// </summary>
	private static int ParseIndex(string cref, string prefix)
	{
		if (!cref.StartsWith(prefix, StringComparison.Ordinal))
		{
			return -1;
		}
		return int.Parse(cref.AsSpan()[prefix.Length..], NumberStyles.None, NumberFormatInfo.InvariantInfo);
	}

	/// <summary>
	/// The prefixes are tried in a fixed order: text, group, table, then picture. The first match
	/// decides the item type, and its parsed number becomes the index.
	/// </summary>
	private static PdfTagData.RefItemT ToRefItem(RefItem item)
	{
		PdfTagData.RefItemT result = default(PdfTagData.RefItemT);
		string cref = item.CRef;
		int index = (result.Index = ParseIndex(cref, am.bkj(1512881710)));
		if (index >= 0)
		{
			result.ItemType = PdfTagData.ItemType.Text;
		}
		else
		{
			result.Index = (index = ParseIndex(cref, am.bkj(1512881721)));
			if (index >= 0)
			{
				result.ItemType = PdfTagData.ItemType.Group;
			}
			else
			{
				result.Index = (index = ParseIndex(cref, am.bkj(1512881673)));
				if (index >= 0)
				{
					result.ItemType = PdfTagData.ItemType.Table;
				}
				else if ((result.Index = ParseIndex(cref, am.bkj(1512881689))) >= 0)
				{
					result.ItemType = PdfTagData.ItemType.Picture;
				}
				else
				{
					// A reference matching no prefix gets ItemType None with index 0.
					result.Index = 0;
					result.ItemType = PdfTagData.ItemType.None;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns null for a missing or empty list. Otherwise it converts each entry in order.
	/// </summary>
	private static PdfTagData.RefItemT[]? ToRefItems(DependentRefList<RefItem?>? list)
	{
		int count = ((list != null) ? list.Count : 0);
		if (count <= 0)
		{
			return null;
		}
		PdfTagData.RefItemT[] array = new PdfTagData.RefItemT[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = ToRefItem(list[i]);
		}
		return array;
	}

	/// <summary>
	/// This overload records every distinct page against _pageNums and ignores the first page
	/// found.
	/// </summary>
	private PdfTagData.ProvenanceItemT[]? ToProvenanceItems(DependentRefList<ProvenanceItem?>? list)
	{
		return ToProvenanceItems(list, addPageNum: true, out var _);
	}

	/// <summary>
	/// Sets pageNo to the first positive page in the list, or to -1 when the list is empty or has
	/// no positive page. The items are returned sorted by their CompareTo.
	/// </summary>
	private PdfTagData.ProvenanceItemT[]? ToProvenanceItems(DependentRefList<ProvenanceItem?>? list, bool addPageNum, out int pageNo)
	{
		int count = ((list != null) ? list.Count : 0);
		if (count <= 0)
		{
			pageNo = -1;
			return null;
		}
		pageNo = 0;
		PdfTagData.ProvenanceItemT[] array = new PdfTagData.ProvenanceItemT[count];
		bool needsSort = false;
		for (int i = 0; i < count; i++)
		{
			ProvenanceItem provenanceItem = list[i];
			// A null item, or a page number outside the int range, becomes page -1. Any page of
			// zero or less gets a null box.
			int itemPageNo = ((provenanceItem == null) ? (-1) : ToInt32OrDefault(provenanceItem.PageNo, -1));
			array[i] = new PdfTagData.ProvenanceItemT
			{
				Index = i,
				PageNo = itemPageNo,
				BBox = ((itemPageNo <= 0) ? PdfTagData.BoundingBoxT.Null : ToBoundingBox(provenanceItem.BBox))
			};
			if (!needsSort && i > 0 && array[i - 1].CompareTo(in array[i]) > 0)
			{
				needsSort = true;
			}
			if (itemPageNo <= 0)
			{
				continue;
			}
			// The first positive page becomes pageNo. Later pages are recorded only when they
			// differ from it. For pages [0, 3, 5, 3], pageNo is 3 and AddPageNum is called with 3,
			// 5 and 3.
			if (pageNo == 0)
			{
				if (addPageNum)
				{
					_pageNums.AddPageNum(itemPageNo);
				}
				pageNo = itemPageNo;
			}
			else if (pageNo != itemPageNo)
			{
				if (addPageNum)
				{
					_pageNums.AddPageNum(itemPageNo);
				}
			}
		}
		if (needsSort)
		{
			Array.Sort(array);
		}
		if (pageNo == 0)
		{
			pageNo = -1;
		}
		return array;
	}

	/// <summary>
	/// Narrows to int, returning the fallback for out-of-range values: 3000000000 gives the
	/// fallback.
	/// </summary>
	private static int ToInt32OrDefault(long value, int fallback)
	{
		if (value > int.MaxValue || value < int.MinValue)
		{
			return fallback;
		}
		return (int)value;
	}
}
