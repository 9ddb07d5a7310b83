/*
 * Walks the body tree of a PdfTagData model and turns its text, list, picture and table items into
 * structure-element constructs, producing FocusV values (element, page and region) through a
 * struct enumerator. MoveNext drives a depth-first walk: AddItem dispatches each item, and
 * AddFocii and AddFocus convert provenance boxes into page rectangles via SetPage and ToPageRect
 * and place them in numbered slots. When a step yields a focus with work left, the position inside
 * nested groups is saved on a resume stack so the next MoveNext re-enters that item.
 * PdfTagGrouping and PdfTagTableFill share the enumerator's state through ref this, and the outer
 * class caches the current page, its geometry and the document element between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Operations.Accessibility;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	using FocusV = XTagging.FocusV;

	/// <summary>
	/// Hands the document's structure and document element out through IPdfTagging, and yields foci
	/// through enumeration. The page selection and page geometry cached here are shared by every
	/// enumerator created from one instance.
	/// </summary>
	sealed class PdfTagFocii : IPdfTagging, IEnumerable<FocusV>
	{
		/// <summary>
		/// Versions are kept as ten times the major.minor value.
		/// </summary>
		public const int PdfVer1 = 10;	// 1.0
		public const int PdfVer2 = 20;	// 2.0

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		PdfTagData tagData;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ITagger docTagger;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Doc pdfDoc;
		/// <summary>
		/// Zero until PdfVer first reads the catalog version.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int pdfVersion;
		/// <summary>
		/// Page last selected through SetPage; zero before any selection, so the first positive
		/// page always counts as a change.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int currPageNum;
		/// <summary>
		/// Cleared whenever SetPage lands on a different page; ToPageRect recomputes the edges and
		/// rotation only while this is false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool pageGeomValid;
		/// <summary>
		/// Edges of the crop box, or the media box when there is none, as normalized by ToPageRect;
		/// on rotated pages one of these fields is overwritten with the right edge.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double pageLeft, pageBottom, pageTop;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int pageRotation;
		/// <summary>
		/// Filled by GetDocEle on its first call and returned by later calls.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		StructEleOrConstruct docEle;


		/// <summary>
		/// Stores references only; the document element, page and version are resolved on first
		/// use.
		/// </summary>
		public PdfTagFocii(PdfTagData data, ITagger tagger, Doc doc)
		{
			tagData = data;
			docTagger = tagger;
			pdfDoc = doc;
		}

		public int PdfVer
		{
			get
			{
				// Computed once; a catalog version below PdfVer1 is raised to it, so the result is
				// at least 10.
				if (pdfVersion == 0)
				{
					pdfVersion = Math.Max(PdfVer1, pdfDoc.ObjectSoup.Catalog.Version);
				}
				return pdfVersion;
			}
		}

		Structure IPdfTagging.GetStructure()
		{
			return pdfDoc.Tag.GetStructure();
		}

		StructEleOrConstruct IPdfTagging.GetDocEle()
		{
			if (docEle.IsNull)
			{
				// The tagger's own document element is preferred. When it has none,
				// CreateAsRequired makes sure the structure tree exists, and a new kid added under
				// its root is wrapped as a construct.
				StructureElementElement structDoc = docTagger.GetDocEle();
				if (structDoc is null)
				{
					Structure structR = pdfDoc.Tag.GetStructure();
					structR.CreateAsRequired();
					docEle = new StructEleConstruct(structR.Root.AddKid(am.bkj(1513016839)));
				}
				else
				{
					docEle = structDoc;
				}
			}
			return docEle;
		}

		/// <summary>
		/// Makes pageNum the document's current page and reports whether the document accepted it.
		/// The page actually set is read back rather than assumed, so a request the document does
		/// not honour returns false and leaves currPageNum on whatever page the document chose.
		/// Geometry is invalidated only when the page really changed.
		/// </summary>
		bool SetPage(int pageNum)
		{
			// Same page: the document is not touched and the cached geometry stays valid.
			if (pageNum == currPageNum)
			{
				return true;
			}
			int oldPageNo = currPageNum;
			pdfDoc.PageNumber = pageNum;
			currPageNum = pdfDoc.PageNumber;
			if (currPageNum != oldPageNo)
			{
				pageGeomValid = false;
			}
			return (currPageNum == pageNum);
		}

		/// <summary>
		/// Converts a tag-data box to a rectangle in page space, returning false only for a box
		/// whose origin is CoordOrigin.Other. Sides hold edge coordinates rather than a size: X and
		/// Width are the two horizontal edges, and Y and Height the two vertical edges. The result
		/// depends on the current page, so callers select it with SetPage first.
		/// </summary>
		bool ToPageRect(in PdfTagData.BoundingBoxT bbox, out RectV rect)
		{
			if (bbox.CoordOrigin == CoordOrigin.Other)
			{
				rect = default;
				return false;
			}

			// Rotation and edges are read once per page and cached until SetPage moves to another
			// page.
			if (!pageGeomValid)
			{
				// The C# remainder keeps the sign, so -90 stays -90 and 450 becomes 90. The switch
				// folds negative angles onto 90, 180 and 270, and any other value is handled as
				// unrotated.
				pageRotation = pdfDoc.GetInfoInt(pdfDoc.Page, am.bkj(1513005885)) % 360;
				double pageRight = 0;
				DirectRect r = (pdfDoc.CropBox ?? pdfDoc.MediaBox).DirectRect;
				r.GetSidesNormalized(ref pageLeft, ref pageBottom, ref pageRight, ref pageTop);
				// Each rotation stores the right edge in the field that the rotated view measures
				// from: pageTop for 90, pageBottom for 270 and pageLeft for 180. Non-finite edges
				// are replaced with zero, as listed in each case.
				switch (pageRotation)
				{
					case -270:
					case 90:
						pageRotation = 90;
						pageTop = pageRight;
						if (!(StaticMath.DoubleIsFinite(pageLeft))) { pageLeft = 0; }
						if (!(StaticMath.DoubleIsFinite(pageBottom))) { pageBottom = 0; }
						break;
					case -90:
					case 270:
						pageRotation = 270;
						pageBottom = pageRight;
						if (!(StaticMath.DoubleIsFinite(pageLeft))) { pageLeft = 0; }
						break;
					case -180:
					case 180:
						pageRotation = 180;
						pageLeft = pageRight;
						if (!(StaticMath.DoubleIsFinite(pageBottom))) { pageBottom = 0; }
						break;
					default:
						if (!(StaticMath.DoubleIsFinite(pageLeft))) { pageLeft = 0; }
						if (!(StaticMath.DoubleIsFinite(pageBottom))) { pageBottom = 0; }
						break;
				}
				pageGeomValid = true;
			}
			// Example, unrotated page with crop box 0,0,612,792 and a top-left box with X 72,
			// Width 172, Y 100 and Height 80: Width becomes 100, X 72, Height 20 and Y 792 - 100 =
			// 692, so the rectangle spans 692 to 712 up from the bottom.
			switch (pageRotation)
			{
				// At 90 degrees the box's vertical edges map to page x, and its horizontal edges
				// map to page y measured up from pageBottom.
				case 90:
					if (bbox.CoordOrigin == CoordOrigin.TopLeft)
					{
						rect.Width = bbox.Sides.Y - bbox.Sides.Height;
						rect.X = pageLeft + bbox.Sides.Height;
					}
					else
					{
						rect.Width = bbox.Sides.Height - bbox.Sides.Y;
						rect.X = pageTop - bbox.Sides.Height;
					}
					rect.Height = bbox.Sides.Width - bbox.Sides.X;
					rect.Y = pageBottom + bbox.Sides.X;
					break;
				// At 270 degrees the axes are swapped the same way, with page y measured down from
				// pageTop and page x taken from pageBottom, which holds the right edge.
				case 270:
					if (bbox.CoordOrigin == CoordOrigin.TopLeft)
					{
						rect.Width = bbox.Sides.Y - bbox.Sides.Height;
						rect.X = pageBottom - bbox.Sides.Y;
					}
					else
					{
						rect.Width = bbox.Sides.Height - bbox.Sides.Y;
						rect.X = pageLeft + bbox.Sides.Y;
					}
					rect.Height = bbox.Sides.Width - bbox.Sides.X;
					rect.Y = pageTop - bbox.Sides.Width;
					break;
				// At 180 degrees the axes stay aligned but are mirrored: x runs left from the
				// right edge held in pageLeft, and the vertical mapping is flipped relative to the
				// unrotated case.
				case 180:
					if (bbox.CoordOrigin == CoordOrigin.TopLeft)
					{
						rect.Height = bbox.Sides.Y - bbox.Sides.Height;
						rect.Y = pageBottom + bbox.Sides.Height;
					}
					else
					{
						rect.Height = bbox.Sides.Height - bbox.Sides.Y;
						rect.Y = pageTop - bbox.Sides.Height;
					}
					rect.Width = bbox.Sides.Width - bbox.Sides.X;
					rect.X = pageLeft - bbox.Sides.Width;
					break;
				default:
					if (bbox.CoordOrigin == CoordOrigin.TopLeft)
					{
						rect.Height = bbox.Sides.Y - bbox.Sides.Height;
						rect.Y = pageTop - bbox.Sides.Y;
					}
					else
					{
						rect.Height = bbox.Sides.Height - bbox.Sides.Y;
						rect.Y = pageBottom + bbox.Sides.Y;
					}
					rect.Width = bbox.Sides.Width - bbox.Sides.X;
					rect.X = pageLeft + bbox.Sides.X;
					break;
			}
			return true;
		}

		/// <summary>
		/// Returns an attribute dictionary in the element's A array whose O entry equals attrOwner,
		/// and adds one when none matches. The optional attr is the wrapper used both for the
		/// search and for the new dictionary, so the caller's object is the one returned. A null A
		/// array is replaced by a new empty one, and the search is skipped.
		/// </summary>
		internal static StandardStructureAttributesElement AddEleAttrOwner(StructureElementElement ele, string attrOwner, StandardStructureAttributesElement attr = null)
		{
			if (attr is null)
			{
				attr = new StandardStructureAttributesElement();
			}
			bool found = false;
			if (ele.EntryA is null)
			{
				ele.EntryA = new ArrayElement<Element>(ele, CreationOptions.Default);
			}
			else
			{
				foreach (Element attrA in ele.EntryA)
				{
					// The wrapper is re-pointed at each array entry in turn. If the loop ends with
					// no match, attr still refers to the last entry, and the found flag below
					// decides whether a new dictionary is added.
					if (attr.Assign(attrA.Atom, attrA.Host) && (attr.EntryO == attrOwner))
					{
						found = true;
						break;
					}
				}
			}
			if (!found)
			{
				// If the fresh dictionary cannot be assigned to the element's host, an
				// ArgumentException is thrown and nothing is added.
				if (!attr.Assign(new DictAtom(), ele.Host))
				{
					throw new ArgumentException(am.bkj(1512992830));
				}
				attr.EntryO = attrOwner;
				ele.EntryA.Add(attr);
			}
			return attr;
		}

		/// <summary>
		/// Treats null and empty lists alike; the generic GetEnumerator uses this to decide whether
		/// there is anything to walk.
		/// </summary>
		internal static bool HasItems(List<int> pageNums)
		{
			return (pageNums != null) && (pageNums.Count > 0);
		}

		/// <summary>
		/// A mutable struct: the walk position, the resume stack and the pending foci all live
		/// here, and helpers receive it as ref this so their changes persist. Foci occupy numbered
		/// slots: 0 is CurrFocus, 1 is NextFocus and 2 onward is moreFocii[slot - 2]. MoveNext
		/// hands them out in that order before walking further.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct Enumerator : IEnumerator<FocusV>
		{
			internal PdfTagFocii Enumerable;
			/// <summary>
			/// One ResumePoint per nesting depth of a paused walk; the entry at depth d tells the
			/// group or table at that depth which child to continue from.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			List<ResumePoint> resumeStack;
			/// <summary>
			/// Grouping state for top-level items. It is passed by ref through every level of
			/// AddItem and closed with EndGroup when the body is exhausted.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			PdfTagGrouping rootGrouping;
			/// <summary>
			/// Created on the first MoveNext after construction or Reset; nested lists and wrapped
			/// children get child sectionings built from it.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			PdfTagSectioning rootSectioning;
			internal FocusV CurrFocus;
			internal FocusV NextFocus;
			/// <summary>
			/// Foci beyond the second produced by one walk step; MoveNext drains them and clears
			/// the list once they are spent.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			List<FocusV> moreFocii;
			/// <summary>
			/// itemIndex is the next body child to visit, or the one to re-enter if a resume is
			/// pending; focusIndex counts how many of the buffered foci after CurrFocus have been
			/// handed out.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int itemIndex, focusIndex;

			public void Dispose()
			{
			}

			internal IPdfTagging Tagging { get => Enumerable; }

			public FocusV Current { get => CurrFocus; }

			object IEnumerator.Current { get => CurrFocus; }

			/// <summary>
			/// Returns to the start of the body. The lists are cleared rather than dropped, and the
			/// owning PdfTagFocii with its page cache is left as it is.
			/// </summary>
			public void Reset()
			{
				if (resumeStack != null)
				{
					resumeStack.Clear();
				}
				rootGrouping = default;
				rootSectioning = null;
				CurrFocus = default;
				NextFocus = default;
				if (moreFocii != null)
				{
					moreFocii.Clear();
				}
				itemIndex = 0;
				focusIndex = 0;
			}

			/// <summary>
			/// Hands out buffered foci first, then walks body items until one produces a focus.
			/// Example: a step fills slots 0, 1 and 2 and returns slot 0. The next call moves
			/// NextFocus into Current with focusIndex 1, the next returns moreFocii[0] with
			/// focusIndex 2, and the one after finds the buffer spent, clears it and resumes the
			/// walk.
			/// </summary>
			public bool MoveNext()
			{
				if (!NextFocus.IsNull)
				{
					if (focusIndex++ <= 0)
					{
						CurrFocus = NextFocus;
						return true;
					}
					if (moreFocii != null)
					{
						if ((focusIndex - 2) < moreFocii.Count)
						{
							CurrFocus = moreFocii[focusIndex - 2];
							return true;
						}
						moreFocii.Clear();
					}
					NextFocus = default;
					focusIndex = 0;
				}
				// Clearing Current lets the checks below tell whether the walk produced a new
				// focus.
				CurrFocus = default;
				{
					PdfTagData.RefItemT[] items = Enumerable.tagData.Body.Children;
					int numItems = (items == null) ? 0 : items.Length;
					if (itemIndex >= numItems)
					{
						return false;
					}
					// A null rootSectioning marks a fresh walk.
					if (rootSectioning is null)
					{
						rootGrouping = default;
						rootSectioning = new PdfTagSectioning();
					}
					for (int i = itemIndex; i < numItems; i++)
					{
						AddItem(0, rootSectioning, ref rootGrouping, items[i]);
						// Stops as soon as there is something to return, unless this was the last
						// item: then the loop ends and EndGroup still runs in the same step. With
						// a pending resume the same item is re-entered next time; otherwise the
						// walk moves on to the following item.
						if (HasResume(0) || (!CurrFocus.IsNull && (i + 1) < numItems))
						{
							itemIndex = HasResume(0) ? i : i + 1;
							return true;
						}
					}
					// With every item done, flushing the root grouping may add the final foci.
					// Because itemIndex now equals the count, later calls return false once the
					// buffer is drained.
					itemIndex = numItems;
					rootGrouping.EndGroup(ref this, rootSectioning);
					return !CurrFocus.IsNull;
				}
			}

			/// <summary>
			/// True when an entry exists at this depth, meaning the item at this depth was paused
			/// partway through its children.
			/// </summary>
			bool HasResume(int depth)
			{
				return (resumeStack != null) && (depth < resumeStack.Count);
			}

			/// <summary>
			/// Reads the saved position for this depth. Entries are consumed from depth 0 downward
			/// as the walk re-enters the nesting, and the whole stack is cleared once the deepest
			/// entry has been read.
			/// </summary>
			bool TryPopResume(int depth, PdfTagData.RefItemT item, out ResumePoint point)
			{
				if (!HasResume(depth))
				{
					point = default;
					return false;
				}
				else
				{
					point = resumeStack[depth];
					if ((depth + 1) >= resumeStack.Count)
					{
						resumeStack.Clear();
					}
					return true;
				}
			}

			/// <summary>
			/// Called while unwinding outward from the paused child, so the deepest depth is pushed
			/// first. Missing shallower entries are padded with defaults and then overwritten by
			/// the parents' own pushes. Example: a pause at depth 2 gives [default, default, p2],
			/// and depths 1 and 0 then replace their entries.
			/// </summary>
			void PushResume(int depth, in ResumePoint point, bool nested)
			{
				if (resumeStack is null)
				{
					resumeStack = new List<ResumePoint>();
				}
				while (resumeStack.Count < depth)
				{
					resumeStack.Add(default);
				}
				if (resumeStack.Count > depth)
				{
					resumeStack[depth] = point;
				}
				else
				{
					resumeStack.Add(point);
				}
			}

			/// <summary>
			/// Dispatches one item by its type and label and creates structure constructs and foci
			/// for it. Most labels call EndGroup on the current grouping before adding their own
			/// element, while footnotes and captions are handed to the grouping instead. An item
			/// whose index is outside the matching tag-data array is skipped without touching the
			/// grouping.
			/// </summary>
			void AddItem(int depth, PdfTagSectioning sectioning, ref PdfTagGrouping grouping, PdfTagData.RefItemT item)
			{
				switch (item.ItemType)
				{
					case PdfTagData.ItemType.Text:
						{
							if ((Enumerable.tagData.Texts != null) && (item.Index >= 0) && (item.Index < Enumerable.tagData.Texts.Length))
							{
								PdfTagData.TextItemT text = Enumerable.tagData.Texts[item.Index];
								switch (text.Label)
								{
									case DocItemLabel.SectionHeader:
										{
											// A negative level is not treated as a heading and
											// falls back to the same tag as the default case.
											int newSectLevel = text.SectionHeader_Level;
											if (newSectLevel >= 0)
											{
												grouping.EndGroup(ref this, sectioning);
												// The level is set on the sectioning before
												// AddSectionHeader asks it for the heading's parent.
												sectioning.SectLevel = newSectLevel;
												AddSectionHeader(sectioning, item, text.Prov);
												break;
											}
											grouping.EndGroup(ref this, sectioning);
											AddStructItem(sectioning, item, text.Prov, am.bkj(1512964928));
											break;
										}
									case DocItemLabel.Code:
										grouping.EndGroup(ref this, sectioning);
										AddStructItem(sectioning, item, text.Prov, am.bkj(1512880678));
										break;
									case DocItemLabel.Footnote:
										grouping.AddFootnote(ref this, sectioning, item, text);
										break;
									case DocItemLabel.Caption:
										grouping.AddCaption(ref this, sectioning, item, text);
										break;
									case DocItemLabel.ListItem:
										grouping.EndGroup(ref this, sectioning);
										AddListItem(sectioning, item, text);
										break;
									case DocItemLabel.CheckboxSelected:
									case DocItemLabel.CheckboxUnselected:
										grouping.EndGroup(ref this, sectioning);
										AddStructItem(sectioning, item, text.Prov, am.bkj(1512964928));
										break;
									case DocItemLabel.Formula:
										grouping.EndGroup(ref this, sectioning);
										AddFormula(sectioning, item, text.Prov);
										break;
									default:
										grouping.EndGroup(ref this, sectioning);
										AddStructItem(sectioning, item, text.Prov, am.bkj(1512964928));
										break;
								}
							}
						}
						break;
					case PdfTagData.ItemType.Group:
						{
							if ((Enumerable.tagData.Groups != null) && (item.Index >= 0) && (item.Index < Enumerable.tagData.Groups.Length))
							{
								PdfTagData.GroupItemT group = Enumerable.tagData.Groups[item.Index];
								switch (group.Label)
								{
									case GroupLabel.List:
										{
											int k;
											// On re-entry, the saved sectioning and child index
											// continue the list. Otherwise the open grouping is
											// ended and a child sectioning is created for the list
											// from the current one, using the parent's SectLevel.
											bool resumed = TryPopResume(depth, item, out ResumePoint listResume);
											PdfTagSectioning listSectioning;
											if (resumed)
											{
												listSectioning = listResume.Sectioning;
												k = listResume.Index;
											}
											else
											{
												grouping.EndGroup(ref this, sectioning);
												listSectioning = new PdfTagSectioning(sectioning, item, am.bkj(1512998431), sectioning.SectLevel, sectioning.SectLevel);
												k = 0;
											}
											int numItems = (group.Children == null) ? 0 : group.Children.Length;
											for (; k < numItems; k++)
											{
												AddItem(depth + 1, listSectioning, ref grouping, group.Children[k]);
												bool nested = HasResume(depth + 1);
												// Pauses when the child left a nested resume, so
												// child k is re-entered, or when it produced a focus
												// while children remain, so the walk continues at k
												// + 1. The list's sectioning travels with the resume
												// point.
												if (nested || (!CurrFocus.IsNull && (k + 1) < numItems))
												{
													PushResume(depth, new ResumePoint(item, ItemMember.Children, nested ? k : k + 1) { Sectioning = listSectioning }, nested);
													return;
												}
											}
											grouping.EndGroup(ref this, listSectioning);
											// After the list, the parent's level is taken from the
											// list sectioning's TopSectLevelInParent.
											sectioning.SectLevel = listSectioning.TopSectLevelInParent;
											return;
										}
									case GroupLabel.OrderedList:
										{
											PdfTagSectioning captionSectioning;
											int k;
											bool resumed = TryPopResume(depth, item, out ResumePoint groupResume);
											if (resumed)
											{
												captionSectioning = groupResume.Sectioning;
												k = groupResume.Index;
											}
											else
											{
												grouping.EndGroup(ref this, sectioning);
												// Children that IsSingleSection judges to be one
												// section go straight into the current sectioning.
												// Otherwise they get a wrapping sectioning with no
												// item and a top level of -1.
												captionSectioning = IsSingleSection(sectioning, group.Children) ? null : new PdfTagSectioning(sectioning, default, am.bkj(1513045168), sectioning.SectLevel, -1);
												k = 0;
											}
											AddChildren(depth, k, sectioning, captionSectioning, ref grouping, item, group.Children);
											break;
										}
								}
							}
							// Group labels other than List and OrderedList add nothing and leave
							// the grouping open.
							break;
						}
					case PdfTagData.ItemType.Picture:
						{
							// Only the picture's children are visited here; the picture item adds
							// no element of its own.
							if ((Enumerable.tagData.Pictures != null) && (item.Index >= 0) && (item.Index < Enumerable.tagData.Pictures.Length))
							{
								PdfTagData.PictureItemT picture = Enumerable.tagData.Pictures[item.Index];
								PdfTagSectioning captionSectioning;
								int k;
								bool resumed = TryPopResume(depth, item, out ResumePoint pictureResume);
								if (resumed)
								{
									captionSectioning = pictureResume.Sectioning;
									k = pictureResume.Index;
								}
								else
								{
									grouping.EndGroup(ref this, sectioning);
									captionSectioning = IsSingleSection(sectioning, picture.Children) ? null : new PdfTagSectioning(sectioning, default, am.bkj(1513045168), sectioning.SectLevel, -1);
									k = 0;
								}
								AddChildren(depth, k, sectioning, captionSectioning, ref grouping, item, picture.Children);
							}
							break;
						}
					case PdfTagData.ItemType.Table:
						{
							if ((Enumerable.tagData.Tables != null) && (item.Index >= 0) && (item.Index < Enumerable.tagData.Tables.Length))
							{
								PdfTagData.TableItemT table = Enumerable.tagData.Tables[item.Index];
								AddTable(depth, sectioning, ref grouping, item, table);
							}
							break;
						}
					default:
						// Unknown item types still close the open grouping.
						grouping.EndGroup(ref this, sectioning);
						break;
				}
			}

			/// <summary>
			/// Visits children from start at depth + 1 and pauses, as the list case does, whenever
			/// a focus is ready or a child paused. With no childSectioning the children join the
			/// parent sectioning. Otherwise they go into childSectioning, which is saved on the
			/// resume point and whose TopSectLevelInParent becomes the parent's level at the end.
			/// </summary>
			void AddChildren(int depth, int start, PdfTagSectioning sectioning, PdfTagSectioning childSectioning, ref PdfTagGrouping grouping, PdfTagData.RefItemT item, PdfTagData.RefItemT[] children)
			{
				bool nested;
				int numItems = (children == null) ? 0 : children.Length;
				if (childSectioning is null)
				{
					for (; start < numItems; start++)
					{
						AddItem(depth + 1, sectioning, ref grouping, children[start]);
						nested = HasResume(depth + 1);
						if (nested || (!CurrFocus.IsNull && (start + 1) < numItems))
						{
							PushResume(depth, new ResumePoint(item, ItemMember.Children, nested ? start : start + 1), nested);
							return;
						}
					}
					grouping.EndGroup(ref this, sectioning);
				}
				else
				{
					for (; start < numItems; start++)
					{
						AddItem(depth + 1, childSectioning, ref grouping, children[start]);
						nested = HasResume(depth + 1);
						if (nested || (!CurrFocus.IsNull && (start + 1) < numItems))
						{
							PushResume(depth, new ResumePoint(item, ItemMember.Children, nested ? start : start + 1) { Sectioning = childSectioning }, nested);
							return;
						}
					}
					grouping.EndGroup(ref this, childSectioning);
					sectioning.SectLevel = childSectioning.TopSectLevelInParent;
				}
			}

			/// <summary>
			/// Decides whether a group's children fit in the current section, and fewer than two
			/// children always do. Otherwise it counts children that carry content and looks for
			/// headings, direct or inside lists. A heading whose level is less than or equal to the
			/// running level gives true at once. Without one, the result is true only if at most
			/// one child counted.
			/// </summary>
			bool IsSingleSection(PdfTagSectioning sectioning, PdfTagData.RefItemT[] children)
			{
				int numChildren = (children == null) ? 0 : children.Length;
				if (numChildren <= 1)
				{
					return true;
				}

				numChildren = 0;
				int sectLevel = sectioning.SectLevel;
				for (int i = 0; i < children.Length; i++)
				{
					int headerLevel = -1;
					PdfTagData.RefItemT child = children[i];
					switch (child.ItemType)
					{
						case PdfTagData.ItemType.Text:
							{
								if ((Enumerable.tagData.Texts != null) && (child.Index >= 0) && (child.Index < Enumerable.tagData.Texts.Length))
								{
									PdfTagData.TextItemT text = Enumerable.tagData.Texts[child.Index];
									if (text.Label == DocItemLabel.SectionHeader)
									{
										if (numChildren <= 0)
										{
											// For the first counted child, the comparison starts
											// from the nearest enclosing TopSectLevel instead of
											// the current SectLevel.
											sectLevel = FindTopSectLevel(sectioning);
										}
										headerLevel = text.SectionHeader_Level;
									}
									numChildren++;
								}
								break;
							}
						case PdfTagData.ItemType.Group:
							{
								if ((Enumerable.tagData.Groups != null) && (child.Index >= 0) && (child.Index < Enumerable.tagData.Groups.Length))
								{
									PdfTagData.GroupItemT group = Enumerable.tagData.Groups[child.Index];
									switch (group.Label)
									{
										case GroupLabel.OrderedList:
										case GroupLabel.List:
											{
												if (numChildren <= 0)
												{
													sectLevel = FindTopSectLevel(sectioning);
												}
												// A list without headings reports int.MaxValue. That
												// value never ends the scan, and as the first child
												// it leaves the running level at SectLevel.
												headerLevel = MinListSectLevel(sectLevel, group);
												break;
											}
									}
									numChildren++;
								}
								break;
							}
						case PdfTagData.ItemType.Picture:
							{
								if ((Enumerable.tagData.Pictures != null) && (child.Index >= 0) && (child.Index < Enumerable.tagData.Pictures.Length))
								{
									PdfTagData.PictureItemT picture = Enumerable.tagData.Pictures[child.Index];
									if ((picture.Children != null) && (picture.Children.Length > 0))
									{
										numChildren++;
									}
								}
								break;
							}
						case PdfTagData.ItemType.Table:
							{
								if ((Enumerable.tagData.Tables != null) && (child.Index >= 0) && (child.Index < Enumerable.tagData.Tables.Length))
								{
									PdfTagData.TableItemT table = Enumerable.tagData.Tables[child.Index];
									if (((table.TableCellCount > 0) && (table.TableCells != null) && (table.TableCells.Length > 0)) || ((table.Children != null) && (table.Children.Length > 0)))
									{
										numChildren++;
									}
								}
								break;
							}
						default:
							numChildren++;
							break;
					}
					// Example: SectLevel 2, FindTopSectLevel 1, children heading 3, paragraph,
					// heading 2. The first heading is above 1, and as the first counted child it
					// sets the level to min(2, 2) = 2. The paragraph counts, and heading 2 is at
					// most 2, so the result is true.
					if (headerLevel >= 0)
					{
						if (headerLevel <= sectLevel)
						{
							return true;
						}
						if (numChildren <= 1)
						{
							sectLevel = Math.Min(headerLevel - 1, sectioning.SectLevel);
						}
					}
				}

				return (numChildren <= 1);
			}

			/// <summary>
			/// Lowest heading level among a list's items, recursing into nested lists. The first
			/// level at or below sectLevel is returned as soon as it is met, and int.MaxValue when
			/// the list holds no headings.
			/// </summary>
			int MinListSectLevel(int sectLevel, in PdfTagData.GroupItemT group)
			{
				int r = int.MaxValue;
				int numChildren = (group.Children == null) ? 0 : group.Children.Length;
				for (int i = 0; i < numChildren; i++)
				{
					int headerLevel = -1;
					PdfTagData.RefItemT child = group.Children[i];
					switch (child.ItemType)
					{
						case PdfTagData.ItemType.Text:
							{
								if ((Enumerable.tagData.Texts != null) && (child.Index >= 0) && (child.Index < Enumerable.tagData.Texts.Length))
								{
									PdfTagData.TextItemT text = Enumerable.tagData.Texts[child.Index];
									if (text.Label == DocItemLabel.SectionHeader)
									{
										headerLevel = text.SectionHeader_Level;
									}
								}
								break;
							}
						case PdfTagData.ItemType.Group:
							{
								if ((Enumerable.tagData.Groups != null) && (child.Index >= 0) && (child.Index < Enumerable.tagData.Groups.Length))
								{
									PdfTagData.GroupItemT subGroup = Enumerable.tagData.Groups[child.Index];
									switch (subGroup.Label)
									{
										case GroupLabel.OrderedList:
										case GroupLabel.List:
											headerLevel = MinListSectLevel(sectLevel, subGroup);
											break;
									}
								}
								break;
							}
					}
					if (headerLevel >= 0)
					{
						if (headerLevel <= sectLevel)
						{
							return headerLevel;
						}
						if (r > headerLevel)
						{
							r = headerLevel;
						}
					}
				}

				return r;
			}

			/// <summary>
			/// Adds the table element and its cells on first entry, then its children. Cells are
			/// filled only when the table's provenance resolves to a single focus, since
			/// AddTableEle reports a page only in that case. A resumed call skips the cells and
			/// continues the children at the saved index.
			/// </summary>
			void AddTable(int depth, PdfTagSectioning sectioning, ref PdfTagGrouping grouping, PdfTagData.RefItemT item, in PdfTagData.TableItemT table)
			{
				bool resumed = TryPopResume(depth, item, out ResumePoint tableResume);
				if (!resumed)
				{
					grouping.EndGroup(ref this, sectioning);
				}
				PdfTagData.TableCellT cell;
				StructEleConstruct tableEle;
				long span, colEnd;
				int replaceTrail, tablePageNum, rowScan;
				if (resumed || (table.TableCellCount <= 0) || (table.TableCells is null) || (table.TableCells.Length <= 0))
				{
					replaceTrail = 0;
					tablePageNum = 0;
					tableEle = null;
				}
				else
				{
					// Slot that AddTableEle's focus will occupy. It is handed to the fill as
					// iReplaceTrail, the value with which AddFocus overwrites a slot and drops
					// every later one.
					replaceTrail = FocusSlot();
					tableEle = AddTableEle(sectioning, item, table.Prov, out tablePageNum);
				}
				if (tablePageNum > 0)
				{
					PdfTagData.BoundingBoxT cellBox;
					PdfTagTableFill fill = new PdfTagTableFill(tableEle, tablePageNum, table.NumRows);
					fill.iReplaceTrail = replaceTrail;
					colEnd = 0;
					rowScan = 0;
					// Cells are read up to TableCellCount but never past the array.
					for (int i = 0; i < table.TableCellCount; i++)
					{
						if ((uint)i >= (uint)table.TableCells.Length)
						{
							break;
						}
						cell = table.TableCells[i];
						if ((cell.RowSpan > 0) && (cell.ColSpan > 0))
						{
							// For the first cell of a run, colEnd is extended across following
							// cells of the same row that start before it, so overlapping cells
							// share one end column, and rowScan marks where the run stops.
							// Example: cells at col 0 span 2, col 1 span 2 and col 4 span 1 give
							// colEnd 3 for the first two (spans 3 and 2), and a new run with
							// colEnd 5 for the third.
							if (i >= rowScan)
							{
								colEnd = cell.Col + cell.ColSpan;
								rowScan = i;
								for (; rowScan < table.TableCellCount; rowScan++)
								{
									if (table.TableCells[rowScan].Row != cell.Row)
									{
										break;
									}
									long cellEnd;
									if ((cellEnd = table.TableCells[rowScan].Col) >= colEnd)
									{
										break;
									}
									cellEnd += table.TableCells[rowScan].ColSpan;
									if (colEnd < cellEnd)
									{
										colEnd = cellEnd;
									}
								}
							}
							span = colEnd - cell.Col;
							// Col plus span can exceed the int range, so the arithmetic is done in
							// long and checked before the int cast.
							if (span <= int.MaxValue)
							{
								if (!fill.FillMissing(ref this, table.NumRows, table.NumCols, cell.Row, cell.Col, colEnd))
								{
									break;
								}
								// The cell reference packs the table type into the low 8 bits of
								// ItemType and the table index above them, with the cell's array
								// index in Index.
								StructEleConstruct cellEle = fill.AddCell(Enumerable, new PdfTagData.RefItemT() { ItemType = (PdfTagData.ItemType)((int)PdfTagData.ItemType.Table | (item.Index << 8)), Index = i }, cell.Col, cell.RowSpan, (int)span, cell.ColumnHeader, cell.RowHeader, out int existingIdx);
								int newIdx;
								// A null element with a non-negative existingIdx merges the cell's
								// box into the focus slot the fill recorded for existingIdx, if
								// there is one. A negative existingIdx stops filling cells.
								if (cellEle is null)
								{
									if (existingIdx < 0)
									{
										break;
									}
									newIdx = fill.GetFocusIndex(existingIdx);
									cellBox = (newIdx >= 0) ? cell.BBox : PdfTagData.BoundingBoxT.Null;
									if (!(cellBox.IsNull) && Enumerable.ToPageRect(cellBox, out RectV cellRect) && !cellRect.IsEmpty)
									{
										UnionFocus(newIdx, in cellRect);
									}
								}
								else
								{
									// A new cell element's focus slot is recorded against
									// existingIdx, so GetFocusIndex can find it for later cells.
									newIdx = fill.AddFocus(ref this, cellEle, cell.BBox);
									if (newIdx >= 0)
									{
										fill.SetFocusIndex(existingIdx, newIdx);
									}
								}
							}
						}
					}

					fill.End(ref this, table.NumRows, table.NumCols);
				}
				// tableResume.Index is zero when not resumed, so the children start from the
				// first.
				AddTableChildren(depth, tableResume.Index, sectioning, ref grouping, item, table.Children);
			}

			/// <summary>
			/// Pauses before each child once any focus is pending and saves that child's index.
			/// Text children become footnotes, captions or plain tagged items. Other child types
			/// only close the grouping and are not descended into, and a text child whose index is
			/// out of range is skipped.
			/// </summary>
			void AddTableChildren(int depth, int start, PdfTagSectioning sectioning, ref PdfTagGrouping grouping, PdfTagData.RefItemT item, PdfTagData.RefItemT[] children)
			{
				int numChildren = (children == null) ? 0 : children.Length;
				for (; start < numChildren; start++)
				{
					if (!CurrFocus.IsNull)
					{
						PushResume(depth, new ResumePoint(item, ItemMember.Children, start), false);
						return;
					}
					PdfTagData.RefItemT child = children[start];
					if (child.ItemType == PdfTagData.ItemType.Text)
					{
						if ((Enumerable.tagData.Texts != null) && (child.Index >= 0) && (child.Index < Enumerable.tagData.Texts.Length))
						{
							PdfTagData.TextItemT text = Enumerable.tagData.Texts[child.Index];
							switch (text.Label)
							{
								case DocItemLabel.Footnote:
									grouping.AddFootnote(ref this, sectioning, child, text);
									continue;
								case DocItemLabel.Caption:
									grouping.AddCaption(ref this, sectioning, child, text);
									continue;
							}
							grouping.EndGroup(ref this, sectioning);
							AddStructItem(sectioning, child, text.Prov, am.bkj(1512964928));
							continue;
						}
					}
					else
					{
						grouping.EndGroup(ref this, sectioning);
					}
				}
				grouping.EndGroup(ref this, sectioning);
			}

			/// <summary>
			/// Number of the next free slot: 0 when nothing is pending, 1 with only CurrFocus set,
			/// and 2 plus the moreFocii count once NextFocus is set.
			/// </summary>
			int FocusSlot()
			{
				if (!CurrFocus.IsNull)
				{
					return (!NextFocus.IsNull) ? ((moreFocii is null) ? 2 : (2 + moreFocii.Count)) : 1;
				}
				return 0;
			}

			/// <summary>
			/// Grows the region of a slot that is already filled; a moreFocii entry is read,
			/// changed and stored back.
			/// </summary>
			void UnionFocus(int slot, in RectV rect)
			{
				switch (slot)
				{
					case 0:
						CurrFocus.Region.Union(rect);
						return;
					case 1:
						NextFocus.Region.Union(rect);
						return;
					default:
						FocusV focus = moreFocii[slot - 2];
						focus.Region.Union(rect);
						moreFocii[slot - 2] = focus;
						return;
				}
			}

			/// <summary>
			/// Overload that uses every provenance entry and discards the bounds and page outputs.
			/// </summary>
			void AddFocii(StructEleConstruct ele, PdfTagData.ProvenanceItemT[] prov, int count)
			{
				RectV? bounds;
				AddFocii(ele, prov, count, out bounds, out _);
			}

			/// <summary>
			/// Turns provenance boxes into foci, starting at the next free slot. Consecutive
			/// entries on the same page merge into one focus, and each change of page opens a new
			/// slot. When a construct is given, each focus added here is checked with the tagger's
			/// FindOperators before the next is placed, and the last one after the loop; a result
			/// of zero or less removes it.
			/// </summary>
			void AddFocii(StructEleOrConstruct ele, PdfTagData.ProvenanceItemT[] prov, int count, out RectV? bounds, out int pageNum)
			{
				if (count < 0)
				{
					// A negative count means use the whole array.
					count = (prov == null) ? 0 : prov.Length;
				}

				FocusV focus;
				int baseSlot = FocusSlot();
				// added counts foci placed by this call, checkedCount how many of them have passed
				// the FindOperators check, and lastPageNo holds the page of the most recent one.
				int added = 0, checkedCount = 0, lastPageNo = -1;
				for (int k = 0; k < count; k++)
				{
					PdfTagData.ProvenanceItemT provItem = prov[k];
					// Entries are skipped if they have no page or no box, name a page the document
					// will not select, or use an origin ToPageRect rejects.
					if ((provItem.PageNo > 0) && (!provItem.BBox.IsNull) && Enumerable.SetPage(provItem.PageNo) && Enumerable.ToPageRect(provItem.BBox, out RectV rect))
					{
						// Same page as the previous entry: merge into the last slot placed,
						// baseSlot + added - 1. That makes case 1 CurrFocus, case 2 NextFocus and
						// otherwise moreFocii[baseSlot + added - 3].
						if (lastPageNo == provItem.PageNo)
						{
							switch (baseSlot + added)
							{
								case 1:
									CurrFocus.Region.Union(rect);
									continue;
								case 2:
									NextFocus.Region.Union(rect);
									continue;
								default:
									focus = moreFocii[baseSlot + added - 3];
									focus.Region.Union(rect);
									moreFocii[baseSlot + added - 3] = focus;
									continue;
							}
						}
						switch (baseSlot + added)
						{
							case 0:
								CurrFocus = new FocusV(ele.Ele, ele.Construct, provItem.PageNo, in rect, FocusV.ContentLocation.Omit);
								break;
							case 1:
								// Before slot 1 is used, the focus this call put in slot 0 is
								// verified; if the tagger finds nothing there, the new focus
								// overwrites it instead.
								if ((checkedCount < added) && !(ele.Construct is null) && (Enumerable.docTagger.FindOperators(CurrFocus.PageNumber, ref CurrFocus.Region, ele.Construct.DataRef) <= 0))
								{
									added--;
									goto case 0;
								}
								checkedCount = added;
								NextFocus = new FocusV(ele.Ele, ele.Construct, provItem.PageNo, in rect, FocusV.ContentLocation.Omit);
								break;
							default:
								// Verifies the previous focus placed by this call. An empty one in
								// moreFocii is removed; an empty NextFocus sends control back
								// through case 1, which may then verify CurrFocus. The region is
								// passed by reference, so the entry is stored back after the call.
								if ((checkedCount < added) && !(ele.Construct is null))
								{
									if ((baseSlot + added) > 2)
									{
										focus = moreFocii[baseSlot + added - 3];
										if (Enumerable.docTagger.FindOperators(focus.PageNumber, ref focus.Region, ele.Construct.DataRef) <= 0)
										{
											moreFocii.RemoveAt(baseSlot + added - 3);
											added--;
										}
										else
										{
											moreFocii[baseSlot + added - 3] = focus;
											checkedCount = added;
										}
									}
									else
									{
										if (Enumerable.docTagger.FindOperators(NextFocus.PageNumber, ref NextFocus.Region, ele.Construct.DataRef) <= 0)
										{
											added--;
											goto case 1;
										}
										checkedCount = added;
									}
								}
								if (moreFocii is null)
								{
									moreFocii = new List<FocusV>();
								}
								moreFocii.Add(new FocusV(ele.Ele, ele.Construct, provItem.PageNo, in rect, FocusV.ContentLocation.Omit));
								break;
						}
						added++;
						lastPageNo = provItem.PageNo;
					}
				}

				// The last focus placed was not checked inside the loop, so it gets the same test
				// here and is cleared when the tagger finds nothing.
				switch (baseSlot + added)
				{
					case 1:
						if ((checkedCount < added) && !(ele.Construct is null) && (Enumerable.docTagger.FindOperators(CurrFocus.PageNumber, ref CurrFocus.Region, ele.Construct.DataRef) <= 0))
						{
							CurrFocus = default;
							added--;
						}
						break;
					case 2:
						if ((checkedCount < added) && !(ele.Construct is null) && (Enumerable.docTagger.FindOperators(NextFocus.PageNumber, ref NextFocus.Region, ele.Construct.DataRef) <= 0))
						{
							NextFocus = default;
							added--;
						}
						break;
					default:
						if ((checkedCount < added) && !(ele.Construct is null))
						{
							focus = moreFocii[baseSlot + added - 3];
							if (Enumerable.docTagger.FindOperators(focus.PageNumber, ref focus.Region, ele.Construct.DataRef) <= 0)
							{
								moreFocii.RemoveAt(baseSlot + added - 3);
								added--;
							}
							else
							{
								moreFocii[baseSlot + added - 3] = focus;
							}
						}
						break;
				}

				// Bounds and page are reported only for a single focus, which sits in slot
				// baseSlot; none or several yield null and -1.
				if (added == 1)
				{
					switch (baseSlot)
					{
						case 0:
							bounds = CurrFocus.Region.Bounds;
							pageNum = CurrFocus.PageNumber;
							break;
						case 1:
							bounds = NextFocus.Region.Bounds;
							pageNum = NextFocus.PageNumber;
							break;
						default:
							focus = moreFocii[baseSlot - 2];
							bounds = focus.Region.Bounds;
							pageNum = focus.PageNumber;
							break;
					}
				}
				else
				{
					bounds = null;
					pageNum = -1;
				}
			}

			/// <summary>
			/// Places one focus for a page and box and returns its slot, or -1 when the page is not
			/// positive or cannot be selected. A null box, or one ToPageRect rejects, gives a
			/// default rectangle. With iReplaceTrail at zero or above, that slot is overwritten and
			/// every later slot is discarded; otherwise the focus goes into the next free slot.
			/// </summary>
			internal int AddFocus(StructEleOrConstruct ele, int pageNum, in PdfTagData.BoundingBoxT bbox, FocusV.ContentLocation emptyLocation, int iReplaceTrail)
			{
				if ((pageNum > 0) && Enumerable.SetPage(pageNum))
				{
					PdfTagData.BoundingBoxT box = bbox;
					RectV r = ((!box.IsNull) && Enumerable.ToPageRect(bbox, out RectV pageRect)) ? pageRect : default;
					int slot = (iReplaceTrail >= 0) ? iReplaceTrail : FocusSlot();
					switch (slot)
					{
						case 0:
							CurrFocus = new FocusV(ele.Ele, ele.Construct, pageNum, in r, emptyLocation);
							if (iReplaceTrail >= 0)
							{
								// Nothing after slot 0 survives a replacement; moreFocii is
								// cleared only when NextFocus was set.
								if (!(NextFocus.IsNull))
								{
									NextFocus = default;
									if (moreFocii != null)
									{
										moreFocii.Clear();
									}
								}
							}
							break;
						case 1:
							NextFocus = new FocusV(ele.Ele, ele.Construct, pageNum, in r, emptyLocation);
							if ((iReplaceTrail >= 0) && (moreFocii != null))
							{
								moreFocii.Clear();
							}
							break;
						default:
							if (moreFocii is null)
							{
								moreFocii = new List<FocusV>();
							}
							// An index past the end of moreFocii is appended instead of replaced.
							if ((iReplaceTrail >= 0) && ((iReplaceTrail - 2) < moreFocii.Count))
							{
								moreFocii[iReplaceTrail - 2] = new FocusV(ele.Ele, ele.Construct, pageNum, in r, emptyLocation);
								// Removes every entry after the replaced one, that is, list
								// indices from iReplaceTrail - 1 on.
								if ((iReplaceTrail - 1) < moreFocii.Count)
								{
									moreFocii.RemoveRange(iReplaceTrail - 1, moreFocii.Count - (iReplaceTrail - 1));
								}
							}
							else
							{
								moreFocii.Add(new FocusV(ele.Ele, ele.Construct, pageNum, in r, emptyLocation));
							}
							break;
					}
					// The slot is returned so table fill code can merge later boxes into it.
					return slot;
				}
				return -1;
			}

			/// <summary>
			/// Headings without provenance add nothing. The heading's parent comes from
			/// NewSectLazy, while other items use SetSectLazy.
			/// </summary>
			void AddSectionHeader(PdfTagSectioning sectioning, PdfTagData.RefItemT item, PdfTagData.ProvenanceItemT[] prov)
			{
				int numProv = (prov == null) ? 0 : prov.Length;
				if (numProv <= 0)
				{
					return;
				}
				StructEleConstruct header = new StructEleConstruct(sectioning.NewSectLazy(Enumerable), item, am.bkj(1512991810));
				AddFocii(header, prov, numProv);
			}

			/// <summary>
			/// Items without provenance create no element. Otherwise the item becomes a kid of the
			/// sectioning's current parent and gets one focus per provenance page run.
			/// </summary>
			void AddStructItem(PdfTagSectioning sectioning, PdfTagData.RefItemT item, PdfTagData.ProvenanceItemT[] prov, string tagName)
			{
				int numProv = (prov == null) ? 0 : prov.Length;
				if (numProv <= 0)
				{
					return;
				}
				StructEleOrConstruct parent = sectioning.SetSectLazy(Enumerable);
				StructEleConstruct kid = parent.AddKid(Enumerable, item, tagName);
				AddFocii(kid, prov, numProv);
			}

			/// <summary>
			/// Lets grouping code add a note with the same tag as ordinary text.
			/// </summary>
			internal void AddTextNote(PdfTagSectioning sectioning, PdfTagData.RefItemT item, PdfTagData.ProvenanceItemT[] prov)
			{
				AddStructItem(sectioning, item, prov, am.bkj(1512964928));
			}

			/// <summary>
			/// The caption group element is created under the section for the first caption that
			/// has provenance. It is reused through captionGroup for the rest, and each caption
			/// becomes its child.
			/// </summary>
			internal void AddCaption(PdfTagSectioning sectioning, PdfTagData.RefItemT item, PdfTagData.ProvenanceItemT[] prov, ref StructEleConstruct captionGroup)
			{
				int numProv = (prov == null) ? 0 : prov.Length;
				if (numProv <= 0)
				{
					return;
				}
				if (captionGroup is null)
				{
					StructEleOrConstruct parent = sectioning.SetSectLazy(Enumerable);
					captionGroup = parent.AddKid(Enumerable, default, am.bkj(1513020214));
				}
				StructEleConstruct caption = new StructEleConstruct(captionGroup, item, am.bkj(1512964928));
				AddFocii(caption, prov, numProv);
			}

			/// <summary>
			/// The sectioning's level is reset to its top level before the parent is obtained, and
			/// the resulting level is stored back as the top level.
			/// </summary>
			void AddListItem(PdfTagSectioning sectioning, PdfTagData.RefItemT item, in PdfTagData.TextItemT text)
			{
				PdfTagData.ProvenanceItemT[] prov = text.Prov;
				int numProv = (prov == null) ? 0 : prov.Length;
				if (numProv <= 0)
				{
					return;
				}
				sectioning.SectLevel = sectioning.TopSectLevel;
				StructEleOrConstruct parent = sectioning.SetSectLazy(Enumerable);
				sectioning.TopSectLevel = sectioning.SectLevel;
				StructEleConstruct listItem = parent.AddKid(Enumerable, item, am.bkj(1513018127));
				AddFocii(listItem, prov, numProv);
			}

			/// <summary>
			/// After the foci are placed, bounds from a single non-empty focus become a BBox layout
			/// attribute on the formula; several foci or an empty rectangle add none.
			/// </summary>
			void AddFormula(PdfTagSectioning sectioning, PdfTagData.RefItemT item, PdfTagData.ProvenanceItemT[] prov)
			{
				int numProv = (prov == null) ? 0 : prov.Length;
				if (numProv <= 0)
				{
					return;
				}

				StructEleOrConstruct parent = sectioning.SetSectLazy(Enumerable);
				StructEleConstruct formula = parent.AddKid(Enumerable, item, am.bkj(1512880701));
				RectV rect = default;
				AddFocii(formula, prov, numProv, out RectV? bounds, out int pageNum);
				if ((pageNum > 0) && (bounds is not null))
				{
					rect = bounds.Value;
					if (!(rect.IsEmpty))
					{
						StructEleConstruct.AttributesConstruct ac = new StructEleConstruct.AttributesConstruct(
							new StandardLayoutAttributesElement()
						) { BBox = rect };
						if (formula.Attrs is null)
						{
							formula.Attrs = new Dictionary<string, StructEleConstruct.AttributesConstruct>();
						}
						formula.Attrs.Add(am.bkj(1512994257), ac);
					}
				}
			}

			/// <summary>
			/// The table element is created even without provenance; in that case pageNum is -1 and
			/// AddTable skips the cells. With provenance, a single focus adds a BBox layout
			/// attribute and returns its page.
			/// </summary>
			StructEleConstruct AddTableEle(PdfTagSectioning sectioning, PdfTagData.RefItemT item, PdfTagData.ProvenanceItemT[] prov, out int pageNum)
			{
				int numProv = (prov == null) ? 0 : prov.Length;

				StructEleOrConstruct parent = sectioning.SetSectLazy(Enumerable);
				StructEleConstruct tableEle = parent.AddKid(Enumerable, item, am.bkj(1512994227));

				if (numProv <= 0)
				{
					pageNum = -1;
				}
				else
				{
					RectV rect = default;
					AddFocii(tableEle, prov, numProv, out RectV? bounds, out pageNum);
					if ((pageNum > 0) && (bounds is not null))
					{
						rect = bounds.Value;
						if (!(rect.IsEmpty))
						{
							StructEleConstruct.AttributesConstruct ac = new StructEleConstruct.AttributesConstruct(
								new StandardLayoutAttributesElement()
							) { BBox = rect };
							if (tableEle.Attrs is null)
							{
								tableEle.Attrs = new Dictionary<string, StructEleConstruct.AttributesConstruct>();
							}
							tableEle.Attrs.Add(am.bkj(1512994257), ac);
						}
					}
				}
				return tableEle;
			}

			/// <summary>
			/// Walks up the parent chain to the first sectioning with a TopSectLevel of zero or
			/// more. If none has one, the root's negative value is returned.
			/// </summary>
			internal static int FindTopSectLevel(PdfTagSectioning sectioning0)
			{
				PdfTagSectioning topSectioning = sectioning0;
				int r;
				PdfTagSectioning parent;
				do
				{
					if ((r = topSectioning.TopSectLevel) < 0)
					{
						parent = topSectioning.Parent;
					}
					else
					{
						break;
					}
					topSectioning = parent;
				} while (parent != null);
				return r;
			}

			/// <summary>
			/// Position to continue from inside a paused item: Index is the child to visit next,
			/// and Sectioning is the child sectioning that was in use, if any.
			/// </summary>
			[StructLayout(LayoutKind.Auto)]
			internal struct ResumePoint
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public ItemMember Member;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int Index;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public PdfTagSectioning Sectioning;

				public ResumePoint(PdfTagData.RefItemT item, ItemMember member, int index)
				{
					Member = member;
					Index = index;
					Sectioning = null;
				}
			}

			public enum ItemMember
			{
				None,
				Children
			}
		}

		/// <summary>
		/// Only this interface path checks PageNums and returns an empty enumerator when there are
		/// none; the public and non-generic GetEnumerator always walk the body.
		/// </summary>
		IEnumerator<FocusV> IEnumerable<FocusV>.GetEnumerator()
		{
			if (HasItems(tagData.PageNums))
			{
				IEnumerator<FocusV> r = GetEnumerator();
				return r;
			}
			else
			{
				List<FocusV> r = new List<FocusV>();
				return r.GetEnumerator();
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Returns the struct itself, so a foreach over this class uses it without boxing.
		/// </summary>
		public Enumerator GetEnumerator()
		{
			return new Enumerator() { Enumerable = this };
		}

		/// <summary>
		/// Implemented by the caller. GetDocEle may return null, in which case GetDocEle above
		/// builds an element. AddFocii treats a FindOperators result of zero or less as no content
		/// for the data reference, and keeps any change the call makes to the region.
		/// </summary>
		public interface ITagger
		{
			StructureElementElement GetDocEle();

			int FindOperators(int pageNum, ref RectRegionV region, PdfTagData.RefItemT dataRef);
		}
	}
}
