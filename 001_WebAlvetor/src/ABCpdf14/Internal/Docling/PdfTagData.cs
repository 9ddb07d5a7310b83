/*
 * Serializes a tree of document items to a binary stream and reads it back: a root group, then
 * arrays of groups, text items, pictures and tables, whose children refer to other items by type
 * and index. Save writes each section as an Int32 count followed by that many records, between a
 * header tag plus version and a trailing tag. Load reads them back in the same order, and any
 * negative count, unknown version or wrong tag throws FormatException. While loading, every
 * positive page number met in provenance records is collected into a sorted list without
 * duplicates, which becomes PageNums.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	#region PdfTagData

	internal sealed class PdfTagData
	{
		#region Private

		/// <summary>
		/// Load rejects the stream unless its first Int32 equals this tag. C_TrailingMagic closes
		/// the stream in the same way, so a truncated or misaligned read is caught at the end.
		/// </summary>
		private const int C_ChunkHeaderID = 1733583952;
		/// <summary>
		/// Save always writes C_ChunkVersion. Load also accepts C_ChunkVersion1, and only under
		/// that version may a non-filler byte be followed by a length-prefixed string.
		/// </summary>
		private const int C_ChunkVersion = 17;
		private const int C_ChunkVersion1 = 16;
		private const byte C_ChunkFiller = 255;
		private const int C_TrailingMagic = 1850041424;

		#endregion

		#region Public

		/// <summary>
		/// After Load this is the sorted, duplicate-free set of positive page numbers found in text
		/// and table provenance. It is null when there were none and no list was present before
		/// loading.
		/// </summary>
		public List<int> PageNums;

		/// <summary>
		/// Written before the Groups array and read back first, so the root group has no count
		/// prefix of its own.
		/// </summary>
		internal GroupItemT Body;
		internal GroupItemT[] Groups;
		internal TextItemT[] Texts;
		internal PictureItemT[] Pictures;
		internal TableItemT[] Tables;

		public bool HasItems
		{
			get
			{
				return PdfTagFocii.HasItems(PageNums);
			}
		}

		public void Save(Stream stream)
		{
			// leaveOpen is true, so disposing the writer does not close the caller's stream. The
			// UTF8Encoding throws on invalid data rather than substituting characters.
			using (BinaryWriter bw = new BinaryWriter(stream, new UTF8Encoding(false, true), true))
			{
				// Header
				bw.Write(PdfTagData.C_ChunkHeaderID);
				bw.Write(PdfTagData.C_ChunkVersion);

				// Section order here (body, groups, texts, pictures, tables, trailer) must match
				// Load exactly, since the format has no field tags.
				__BinHelpers.Save_Group(bw, in Body);

				{
					GroupItemT[] items = Groups;
					// A null array is written as count 0, and Load turns 0 back into null, so null
					// and empty arrays both round-trip as null.
					int count = items == null ? 0 : items.Length;

					bw.Write(count);

					for (int i = 0; i < count; i++)
						__BinHelpers.Save_Group(bw, in items[i]);
				}

				{
					TextItemT[] items = Texts;
					int count = items == null ? 0 : items.Length;

					bw.Write(count);

					for (int i = 0; i < count; i++)
					{
						ref readonly TextItemT item = ref items[i];

						bw.Write((byte)item.Label);

						__BinHelpers.Save_Prov(bw, item.Prov);

						// Current-version records always carry the filler byte 255. Load accepts
						// another value only for the older version.
						bw.Write(C_ChunkFiller);

						bw.Write(item.SectionHeader_Level);
					}
				}

				{
					PictureItemT[] items = Pictures;
					int count = items == null ? 0 : items.Length;

					bw.Write(count);

					for (int i = 0; i < count; i++)
						__BinHelpers.Save_Children(bw, items[i].Children);
				}

				{
					TableItemT[] items = Tables;
					int count = items == null ? 0 : items.Length;

					bw.Write(count);

					for (int i = 0; i < count; i++)
					{
						ref readonly TableItemT item = ref items[i];

						__BinHelpers.Save_Children(bw, item.Children);

						__BinHelpers.Save_Prov(bw, item.Prov);

						// The declared TableCellCount is written, but only Min(TableCellCount,
						// cells.Length) cell records follow. Load reads exactly the declared
						// count, so the two must agree for the stream to stay aligned.
						bw.Write(item.TableCellCount);

						TableCellT[] cells = item.TableCells;
						int cellCount = cells == null ? 0 : Math.Min(item.TableCellCount, cells.Length);

						for (int ci = 0; ci < cellCount; ci++)
						{
							ref readonly TableCellT cell = ref cells[ci];

							__BinHelpers.Save(bw, in cell.BBox);

							bw.Write(cell.RowSpan);
							bw.Write(cell.ColSpan);

							bw.Write(cell.Row);
							bw.Write(cell.Col);

							// Same filler rule as for text items. Every cell record is bounding
							// box, spans, row and column, filler, then index and the two header
							// flags.
							bw.Write(C_ChunkFiller);

							bw.Write(cell.Index);
							bw.Write(cell.ColumnHeader);
							bw.Write(cell.RowHeader);
						}

						bw.Write(item.NumRows);
						bw.Write(item.NumCols);
					}
				}

				bw.Write(C_TrailingMagic);
			}
		}

		public void Load(Stream stream)
		{
			// Reads the layout written by Save. Fields are assigned as they are read, so a
			// FormatException can leave this object partly updated.
			using (BinaryReader br = new BinaryReader(stream, new UTF8Encoding(false, true), true))
			{
				// Header

				if (br.ReadInt32() != PdfTagData.C_ChunkHeaderID)
					throw new FormatException();

				int chunkVersion = br.ReadInt32();

				switch (chunkVersion)
				{
					case PdfTagData.C_ChunkVersion:
					case PdfTagData.C_ChunkVersion1:
						break;

					default:
						throw new FormatException();
				}

				// Unlike the arrays below, the root group is read without a count and always
				// overwrites Body.
				__BinHelpers.Load_Group(br, out Body);

				{
					int numGroups = br.ReadInt32();

					// A zero count sets the array to null rather than to an empty array, so
					// callers must null-check Groups, Texts, Pictures and Tables.
					if (numGroups > 0)
						Groups = new GroupItemT[numGroups];
					else if (numGroups < 0)
						throw new FormatException();
					else
						Groups = null;

					for (int i = 0; i < numGroups; i++)
						__BinHelpers.Load_Group(br, out Groups[i]);
				}

				// One helper is shared by text and table provenance scans, so page numbers from
				// both sections build up into the same list.
				TextLoadHelper tlh = new TextLoadHelper(br);

				{
					int numTexts = br.ReadInt32();

					if (numTexts > 0)
						Texts = new TextItemT[numTexts];
					else if (numTexts < 0)
						throw new FormatException();
					else
						Texts = null;

					// An existing list is emptied and reused as the collection target. When
					// PageNums is null, the list is created only once a positive page number is
					// found.
					if (PageNums != null)
					{
						PageNums.Clear();
						tlh.PdfTagData.PageNums = PageNums;
					}

					for (int i = 0; i < numTexts; i++)
					{
						ref var item = ref Texts[i];

						item.Label = (DocItemLabel)br.ReadByte();

						// ScanProv takes the helper by ref so the page list it updates, a struct,
						// persists in tlh between items.
						item.Prov = __BinHelpers.ScanProv(ref tlh);

						byte filler = br.ReadByte();

						// Older-version records may replace the filler with a byte n followed by a
						// string. For example, n = 3 requires a string of length 3, and a string
						// of 300 characters requires n = 254. Current-version data must carry 255
						// or the load fails.
						if (filler != PdfTagData.C_ChunkFiller)
						{
							string fillerString = chunkVersion == PdfTagData.C_ChunkVersion1 ? br.ReadString() : null;

							if (fillerString == null || filler != Math.Min(254, fillerString.Length))
								throw new FormatException();
						}

						item.SectionHeader_Level = br.ReadInt32();
					}
				}

				{
					int numPictures = br.ReadInt32();

					if (numPictures > 0)
						Pictures = new PictureItemT[numPictures];
					else if (numPictures < 0)
						throw new FormatException();
					else
						Pictures = null;

					for (int i = 0; i < numPictures; i++)
						Pictures[i].Children = __BinHelpers.Load_Children(br);
				}

				{
					int numTables = br.ReadInt32();

					if (numTables > 0)
						Tables = new TableItemT[numTables];
					else if (numTables < 0)
						throw new FormatException();
					else
						Tables = null;

					for (int i = 0; i < numTables; i++)
					{
						ref var item = ref Tables[i];

						item.Children = __BinHelpers.Load_Children(br);
						item.Prov = __BinHelpers.ScanProv(ref tlh);

						int numCells = br.ReadInt32();

						// The count is stored even when it is zero, in which case TableCells is
						// left at its default null.
						item.TableCellCount = numCells;

						TableCellT[] cells;

						if (numCells > 0)
							item.TableCells = cells = new TableCellT[numCells];
						else if (numCells < 0)
							throw new FormatException();
						else
							cells = null;

						for (int ci = 0; ci < numCells; ci++)
						{
							ref var cell = ref cells[ci];

							__BinHelpers.Load(br, out cell.BBox);

							cell.RowSpan = br.ReadInt32();
							cell.ColSpan = br.ReadInt32();

							cell.Row = br.ReadInt64();
							cell.Col = br.ReadInt64();

							byte filler = br.ReadByte();

							if (filler != PdfTagData.C_ChunkFiller)
							{
								string fillerString = chunkVersion == PdfTagData.C_ChunkVersion1 ? br.ReadString() : null;

								if (fillerString == null || filler != Math.Min(254, fillerString.Length))
									throw new FormatException();
							}

							cell.Index = br.ReadInt32();
							cell.ColumnHeader = br.ReadBoolean();
							cell.RowHeader = br.ReadBoolean();
						}

						item.NumRows = br.ReadInt64();
						item.NumCols = br.ReadInt64();
					}
				}

				if (br.ReadInt32() != PdfTagData.C_TrailingMagic)
					throw new FormatException();

				// Replaces PageNums with the list collected during the scan. This is the same
				// instance that was cleared above when one existed.
				PageNums = tlh.PdfTagData.PageNums;
			}
		}

		#region T: RefItemT

		/// <summary>
		/// Refers to an entry of Groups, Texts, Pictures or Tables by its ItemType and its index in
		/// that array.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct RefItemT : IComparable<RefItemT>, IEquatable<RefItemT>
		{
			public ItemType ItemType;
			public int Index;

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				return base.Equals(obj);
			}

			public bool Equals(RefItemT other)
			{
				return this == other;
			}

			/// <summary>
			/// Orders by ItemType first and then by Index. For example, (Text, 9) sorts before
			/// (Picture, 0) because Text precedes Picture in the enum.
			/// </summary>
			public int CompareTo(RefItemT other)
			{
				int order;

				order = this.ItemType < other.ItemType ? -1 : this.ItemType == other.ItemType ? 0 : 1;
				if (order != 0)
					return order;

				order = this.Index < other.Index ? -1 : this.Index == other.Index ? 0 : 1;
				if (order != 0)
					return order;

				return 0;
			}

			/// <summary>
			/// Two references are equal when both fields match.
			/// </summary>
			public static bool operator ==(RefItemT v0, RefItemT v1)
			{
				return v0.ItemType == v1.ItemType
					&& v0.Index == v1.Index;
			}

			public static bool operator !=(RefItemT v0, RefItemT v1)
			{
				return v0.ItemType != v1.ItemType
					|| v0.Index != v1.Index;
			}
		}

		#endregion

		#region T: GroupItemT

		[StructLayout(LayoutKind.Auto)]
		public struct GroupItemT
		{
			public RefItemT[] Children;
			public GroupLabel Label;
		}

		#endregion

		#region T: TextItemT

		[StructLayout(LayoutKind.Auto)]
		public struct TextItemT
		{
			public DocItemLabel Label;
			public ProvenanceItemT[] Prov;
			public int SectionHeader_Level;
		}

		#endregion

		#region T: PictureItemT

		[StructLayout(LayoutKind.Auto)]
		public struct PictureItemT
		{
			public RefItemT[] Children;
		}

		#endregion

		#region T: TableItemT

		[StructLayout(LayoutKind.Auto)]
		public struct TableItemT
		{
			public RefItemT[] Children;

			public ProvenanceItemT[] Prov;

			/// <summary>
			/// Only the first TableCellCount entries are written by Save.
			/// </summary>
			public TableCellT[] TableCells;
			public int TableCellCount;

			public long NumRows;
			public long NumCols;
		}

		#endregion

		#region T: TableCellT

		[StructLayout(LayoutKind.Auto)]
		public struct TableCellT : IComparable<TableCellT>
		{
			public BoundingBoxT BBox;

			public int RowSpan;
			public int ColSpan;

			public long Row;
			public long Col;

			public int Index;
			public bool ColumnHeader;
			public bool RowHeader;

			int IComparable<TableCellT>.CompareTo(TableCellT a)
			{
				return this.CompareTo(a);
			}

			/// <summary>
			/// Sorts cells by Row then Col ascending. Within the same anchor, larger spans come
			/// first, then lower Index. For example, at row 0, col 0, a cell with RowSpan 2 sorts
			/// before one with RowSpan 1.
			/// </summary>
			public int CompareTo(in TableCellT other)
			{
				int order;

				order = this.Row < other.Row ? -1 : this.Row == other.Row ? 0 : 1;
				if (order != 0)
					return order;

				order=this.Col < other.Col ? -1 : this.Col == other.Col ? 0 : 1;
				if (order != 0)
					return order;

				order = this.RowSpan > other.RowSpan ? -1 : this.RowSpan == other.RowSpan ? 0 : 1;
				if (order != 0)
					return order;

				order = this.ColSpan > other.ColSpan ? -1 : this.ColSpan == other.ColSpan ? 0 : 1;
				if (order != 0)
					return order;

				order = this.Index < other.Index ? -1 : this.Index == other.Index ? 0 : 1;
				if (order != 0)
					return order;

				return 0;
			}
		}

		#endregion

		#region E: ItemType

		public enum ItemType
		{
			None,
			Group,
			Text,
			Picture,
			Table,
		}

		#endregion

		#region T: BoundingBoxT

		[StructLayout(LayoutKind.Auto)]
		public struct BoundingBoxT
		{
			public CoordOrigin CoordOrigin;
			public RectV Sides;

			/// <summary>
			/// A box counts as null because of its CoordOrigin.Other marker, not because of its
			/// sides, so IsNull is true for any box with that origin whatever Sides holds.
			/// </summary>
			public static BoundingBoxT Null
			{
				get
				{
					return new BoundingBoxT()
					{
						CoordOrigin = CoordOrigin.Other
					};
				}
			}

			public bool IsNull
			{
				get
				{
					return this.CoordOrigin == CoordOrigin.Other;
				}
			}
		}

		#endregion

		#region T: PageNumList

		[StructLayout(LayoutKind.Auto)]
		public struct PageNumList
		{
			public List<int> PageNums;
			public int RecentPageNum;

			/// <summary>
			/// Keeps PageNums ascending and unique. A repeat of the last added page returns at
			/// once. A page above the current last is appended, and any other page is placed by
			/// binary search. For example, adding 3 to [2, 5] gives a BinarySearch result of ~1, so
			/// 3 is inserted at index 1, giving [2, 3, 5]. Adding 5 again finds it and inserts
			/// nothing.
			/// </summary>
			public void AddPageNum(int pageNum)
			{
				// RecentPageNum starts at 0, and ScanProv only passes positive pages, so the first
				// call is never skipped.
				if (pageNum == RecentPageNum)
					return;

				if (PageNums == null)
				{
					PageNums = new List<int>();

					PageNums.Add(pageNum);
				}
				else if (PageNums.Count > 0 && PageNums[PageNums.Count - 1] >= pageNum)
				{
					int index = PageNums.BinarySearch(pageNum);

					if (index < 0)
						PageNums.Insert(~index, pageNum);
				}
				else
				{
					PageNums.Add(pageNum);
				}

				// Also updated when the page was already present, so a run of equal page numbers
				// costs one search at most.
				this.RecentPageNum = pageNum;
			}
		}

		#endregion

		#region T: ProvenanceItemT

		[StructLayout(LayoutKind.Auto)]
		public struct ProvenanceItemT : IComparable<ProvenanceItemT>
		{
			public int Index;
			public int PageNo;
			public BoundingBoxT BBox;

			int IComparable<ProvenanceItemT>.CompareTo(ProvenanceItemT a)
			{
				return this.CompareTo(a);
			}

			/// <summary>
			/// Orders provenance by PageNo, then by Index.
			/// </summary>
			public int CompareTo(in ProvenanceItemT other)
			{
				int order;

				order = this.PageNo < other.PageNo ? -1 : this.PageNo == other.PageNo ? 0 : 1;
				if (order != 0)
					return order;

				order = this.Index < other.Index ? -1 : this.Index == other.Index ? 0 : 1;
				if (order != 0)
					return order;

				return 0;
			}
		}

		#endregion

		#region S: TextLoadHelper

		/// <summary>
		/// Bundles the reader with the page list being built, and is passed by ref so that
		/// AddPageNum changes to the struct are kept.
		/// </summary>
		private struct TextLoadHelper
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public readonly BinaryReader br;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public PageNumList PdfTagData;

			public TextLoadHelper(BinaryReader a)
			{
				br = a;
				PdfTagData = default;
			}
		}

		#endregion

		#region P: __BinHelpers

		private static class __BinHelpers
		{
			public static void Save_Group(BinaryWriter bw, in PdfTagData.GroupItemT item)
			{
				Save_Children(bw, item.Children);

				bw.Write((byte)item.Label);
			}

			public static void Load_Group(BinaryReader br, out PdfTagData.GroupItemT item)
			{
				item.Children = Load_Children(br);

				item.Label = (GroupLabel)br.ReadByte();
			}

			public static void Save_Children(BinaryWriter bw, RefItemT[] items)
			{
				int count = items == null ? 0 : items.Length;

				bw.Write(count);

				for (int ci = 0; ci < count; ci++)
				{
					ref readonly RefItemT c = ref items[ci];

					bw.Write((byte)c.ItemType);
					bw.Write(c.Index);
				}
			}

			/// <summary>
			/// Each child is stored as a one-byte ItemType and an Int32 index. A zero count returns
			/// null, and a negative count throws.
			/// </summary>
			public static RefItemT[] Load_Children(BinaryReader br)
			{
				int count = br.ReadInt32();

				if (count > 0)
				{
					RefItemT[] items = new RefItemT[count];

					for (int ci = 0; ci < count; ci++)
					{
						ref var c = ref items[ci];

						c.ItemType = (ItemType)br.ReadByte();
						c.Index = br.ReadInt32();
					}

					return items;
				}
				else if (count < 0)
					throw new FormatException();
				else
					return null;
			}

			public static void Save_Prov(BinaryWriter bw, ProvenanceItemT[] items)
			{
				int count = items == null ? 0 : items.Length;

				bw.Write(count);

				for (int i = 0; i < count; i++)
				{
					ref readonly var item = ref items[i];

					bw.Write(item.Index);
					bw.Write(item.PageNo);

					PdfTagData.__BinHelpers.Save(bw, in item.BBox);
				}
			}

			/// <summary>
			/// Reads the provenance records written by Save_Prov and records each positive PageNo
			/// in the helper's page list. Zero or negative page numbers are kept in the items but
			/// are not collected.
			/// </summary>
			public static ProvenanceItemT[] ScanProv(ref TextLoadHelper a)
			{
				BinaryReader br = a.br;

				int count = br.ReadInt32();

				if (count > 0)
				{
					ProvenanceItemT[] items = new ProvenanceItemT[count];

					for (int i = 0; i < count; i++)
					{
						items[i].Index = br.ReadInt32();

						int pageNum;

						items[i].PageNo = pageNum = br.ReadInt32();

						if (pageNum > 0)
							a.PdfTagData.AddPageNum(pageNum);

						PdfTagData.__BinHelpers.Load(br, out items[i].BBox);
					}

					return items;
				}
				else if (count < 0)
					throw new FormatException();
				else
					return null;
			}

			/// <summary>
			/// Stores the origin as one byte followed by four doubles (X, Y, Width, Height), read
			/// back in the same order by Load.
			/// </summary>
			public static void Save(BinaryWriter bw, in BoundingBoxT b)
			{
				bw.Write((byte)b.CoordOrigin);

				bw.Write(b.Sides.X);
				bw.Write(b.Sides.Y);
				bw.Write(b.Sides.Width);
				bw.Write(b.Sides.Height);
			}

			public static void Load(BinaryReader br, out BoundingBoxT b)
			{
				b.CoordOrigin = (CoordOrigin)br.ReadByte();

				b.Sides.X = br.ReadDouble();
				b.Sides.Y = br.ReadDouble();
				b.Sides.Width = br.ReadDouble();
				b.Sides.Height = br.ReadDouble();
			}
		}

		#endregion

		#endregion
	}

	#endregion
}
