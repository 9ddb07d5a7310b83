/*
 * Builds nested structure elements for sections and groups runs of footnotes. PdfTagSectioning
 * nodes form a chain through Parent. Each node creates its top element only when first needed,
 * under the element its parent hands back, and keeps a stack of nested section elements for the
 * levels above TopSectLevel. NewSectLazy opens a section at SectLevel and closes deeper ones.
 * SetSectLazy returns the element that content at SectLevel goes under. PdfTagGrouping holds back
 * one footnote; a second consecutive footnote opens a child PdfTagSectioning that wraps both, and
 * a caption or EndGroup closes that group or emits the held footnote.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
    /// <summary>
    /// Being a struct with pending state, it must live in a variable and be called in place; a copy
    /// would lose the held footnote or the open group.
    /// </summary>
    internal struct PdfTagGrouping
    {
        PdfTagData.RefItemT _itemPending;
        /// <summary>
        /// A non-null _prov marks _itemPending as a held footnote not yet emitted.
        /// </summary>
        PdfTagData.ProvenanceItemT[]? _prov;
        PdfTagSectioning? _sectioning;
        /// <summary>
        /// Passed by ref to AddCaption so that consecutive captions can share it; footnotes and
        /// EndGroup reset it.
        /// </summary>
        StructEleConstruct? _parent;

        public void AddFootnote(ref PdfTagFocii.Enumerator tagging, PdfTagSectioning sectioning, PdfTagData.RefItemT item, in PdfTagData.TextItemT text)
        {
            _parent = null;
            var prov = text.Prov;
            // A footnote without provenance is skipped and leaves any held footnote or open group
            // as it is.
            if (prov == null || prov.Length == 0)
                return;

            if (_sectioning == null)
            {
                if (_prov == null)
                {
                    _itemPending = item;
                    _prov = prov;
                    return;
                }
                // On the second footnote, open a group placed at the caller's current SectLevel.
                // TopSectLevel is -1 so the group takes its level from wherever the parent places
                // it. The held footnote is then emitted before this one.
                _sectioning = new PdfTagSectioning(sectioning, default, ABCpdf.Language.LOC.MapString(0x5A2F3CB0), sectioning.SectLevel, -1);
                tagging.AddTextNote(_sectioning, _itemPending, _prov);
                _prov = null;
            }
            tagging.AddTextNote(_sectioning, item, prov);
        }

        public void AddCaption(ref PdfTagFocii.Enumerator tagging, PdfTagSectioning sectioning, PdfTagData.RefItemT item, in PdfTagData.TextItemT text)
        {
            MakeSectioning(ref tagging, sectioning);
            tagging.AddCaption(sectioning, item, text.Prov, ref _parent);
        }

        public void EndGroup(ref PdfTagFocii.Enumerator tagging, PdfTagSectioning sectioning)
        {
            _parent = null;
            MakeSectioning(ref tagging, sectioning);
        }

        private void MakeSectioning(ref PdfTagFocii.Enumerator tagging, PdfTagSectioning sectioning)
        {
            if (_sectioning != null)
            {
                // Write the group's level in the parent back into the caller's sectioning, since
                // LazyTopEle may have lowered it to the deepest level that was open.
                sectioning.SectLevel = _sectioning.TopSectLevelInParent;
                _sectioning = null;
                return;
            }
            if (_prov != null)
            {
                // A lone footnote gets no group and goes straight into the caller's sectioning.
                tagging.AddTextNote(sectioning, _itemPending, _prov);
                _prov = null;
            }
        }
    }

    internal sealed class PdfTagSectioning
    {
        public PdfTagSectioning? Parent;
        public PdfTagData.RefItemT TopDataRef;
        public string? TopEleType;
        public StructEleOrConstruct TopEle;
        public int TopSectLevel;
        public int TopSectLevelInParent;
        public int SectLevel;
        /// <summary>
        /// _sectElement is the open section at level TopSectLevel + 1, and _sectElements[i] is the
        /// one at TopSectLevel + 2 + i.
        /// </summary>
        StructEleOrConstruct _sectElement;
        List<StructEleOrConstruct>? _sectElements;

        public PdfTagSectioning()
        {
        }

        public PdfTagSectioning(PdfTagSectioning parent, PdfTagData.RefItemT topDataRef, string topEleType, int topSectLevelInParent, int topSectLevel)
        {
            Parent = parent;
            TopDataRef = topDataRef;
            TopEleType = topEleType;
            TopSectLevel = topSectLevel;
            TopSectLevelInParent = topSectLevelInParent;
            SectLevel = parent.SectLevel;
        }

        private int MaxSect()
        {
            // Gives the deepest open level: with TopSectLevel 1, _sectElement set and two list
            // entries, levels 2 to 4 are open and this returns 4.
            return TopSectLevel + (_sectElement.IsNull ? 0 : 1) + (_sectElements == null ? 0 : _sectElements.Count);
        }

        public StructEleConstruct NewSectLazy(IPdfTagging tagging)
        {
            int l;
            // Create TopEle first when the requested level lies below it; f starts true so the
            // parent may decline, which leaves TopEle null for the check below.
            if (TopEle.IsNull && TopEleType != null && SectLevel > (TopSectLevel < 0 ? 0 : TopSectLevel))
            {
                bool f = true;
                l = Math.Min(SectLevel - 1, TopSectLevelInParent);
                var m = Parent!.LazyTopEle(tagging, ref l, true, ref f);
                if (!f)
                {
                    TopSectLevelInParent = l;
                    if (TopSectLevel < 0)
                        TopSectLevel = TopSectLevelInParent;
                    TopEle = (StructEleOrConstruct)m.AddKid(tagging, TopDataRef, TopEleType);
                }
            }

            if (TopSectLevel < 0 || SectLevel <= TopSectLevel)
                throw new ArgumentOutOfRangeException(ABCpdf.Language.LOC.MapString(0x5A2CBA0F));

            l = MaxSect();
            // Close the open sections at SectLevel or deeper so that the new one becomes a
            // sibling: with TopSectLevel 0 and levels 1 to 3 open, SectLevel 2 keeps level 1 and l
            // becomes 1.
            if (SectLevel <= l)
            {
                if (SectLevel <= TopSectLevel + 1)
                {
                    _sectElement = StructEleOrConstruct.Null();
                    if (_sectElements != null)
                        _sectElements.Clear();
                }
                else
                {
                    _sectElements!.RemoveRange(SectLevel - 2 - TopSectLevel, _sectElements.Count - (SectLevel - 2 - TopSectLevel));
                }
                l = SectLevel - 1;
            }
            if (l <= TopSectLevel)
            {
                var se = TopEle.AddKid(tagging, default, ABCpdf.Language.LOC.MapString(0x5A2CBA1F));
                _sectElement = (StructEleOrConstruct)se;
                if (SectLevel <= ++l)
                    return se;
            }
            var s = l <= TopSectLevel + 1 ? _sectElement : _sectElements![l - 2 - TopSectLevel];
            if (_sectElements == null)
                _sectElements = new List<StructEleOrConstruct>();
            var sect = s.AddKid(tagging, default, ABCpdf.Language.LOC.MapString(0x5A2CBA1F));
            _sectElements.Add((StructEleOrConstruct)sect);

            // Levels between the open depth and SectLevel get intermediate elements built with the
            // constructor rather than AddKid.
            while (SectLevel > ++l)
            {
                sect = new StructEleConstruct(sect, default, ABCpdf.Language.LOC.MapString(0x5A2CBA1F));
                _sectElements!.Add((StructEleOrConstruct)sect);
            }
            return sect;
        }

        public StructEleOrConstruct SetSectLazy(IPdfTagging tagging)
        {
            bool f = false;
            // SectLevel is passed by ref, so it drops to the deepest open level when nothing
            // deeper exists.
            return LazyTopEle(tagging, ref SectLevel, true, ref f);
        }

        /// <summary>
        /// Returns the element that content at sectLevel goes under, lowering sectLevel to what
        /// exists. A true nullResult on entry lets it return Null when this node has nothing at
        /// that level; it is cleared once an element is returned.
        /// </summary>
        private StructEleOrConstruct LazyTopEle(IPdfTagging tagging, ref int sectLevel, bool focus, ref bool nullResult)
        {
            if (TopEle.IsNull && TopEleType != null)
            {
                int l = Math.Min(sectLevel, TopSectLevelInParent);
                var p = Parent!.LazyTopEle(tagging, ref l, focus, ref nullResult);
                if (nullResult)
                    return StructEleOrConstruct.Null();
                TopSectLevelInParent = l;
                if (TopSectLevel < 0)
                    TopSectLevel = TopSectLevelInParent;
                TopEle = p.AddKid(tagging, TopDataRef, TopEleType, focus);
            }

            if (TopSectLevel < 0 || sectLevel <= TopSectLevel)
            {
                if (nullResult)
                {
                    if (TopSectLevel < 0 || sectLevel < TopSectLevel)
                        return StructEleOrConstruct.Null();
                    nullResult = false;
                }

                if (!_sectElement.IsNull)
                {
                    _sectElement = StructEleOrConstruct.Null();
                    if (_sectElements != null)
                        _sectElements.Clear();
                }
                return TopEle;
            }
            nullResult = false;

            int m = MaxSect();
            if (sectLevel <= m)
            {
                if (sectLevel < m)
                    _sectElements!.RemoveRange(sectLevel - 1 - TopSectLevel, _sectElements.Count - (sectLevel - 1 - TopSectLevel));

                return sectLevel == TopSectLevel + 1
                    ? (_sectElement.IsNull ? TopEle : _sectElement)
                    : _sectElements![sectLevel - 2 - TopSectLevel];
            }
            
            // The requested level is deeper than anything open, so report and return the deepest
            // open element instead.
            sectLevel = m;
            if (sectLevel > TopSectLevel + 1 && _sectElements != null && _sectElements.Count > 0)
                return _sectElements[_sectElements.Count - 1];

            return _sectElement.IsNull ? TopEle : _sectElement;
        }
    }
}
