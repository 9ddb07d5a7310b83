using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    /// StructureElement bounding-box routines.
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// Returns a StructureElementElement bounding-box, else null.<br />
        /// (It does not account for any transformation matrix.)
        /// </summary>
        /// <param name="element">StructureElement.</param>
        /// <returns>StructureElement bounding-box, else null.</returns>
        public static XRect GetBBox(this StructureElementElement element)
        {
            // Only the first attribute object that carries a BBox counts; later attribute objects
            // are never examined once one is found.
            if (element.EntryA != null)
            {
                foreach (Element att in element.EntryA)
                {
                    // Each attribute entry is viewed as a layout attribute whatever its owner, so
                    // a BBox under any owner is returned.
                    StandardLayoutAttributesElement layout = new StandardLayoutAttributesElement(att.Atom, att.Host);
                    if (layout.EntryBBox != null) return XRect.FromNums(layout.EntryBBox.Elements);
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the bounding-box.
        /// </summary>
        /// <param name="element">StructureElement.</param>
        /// <param name="bbox">The bounding-box (null accepted).</param>
        /// <returns>The related StandardLayoutAttributesElement, or null if no element exists and the bounding-box value is null.</returns>
        internal static StandardLayoutAttributesElement SetBBox(this StructureElementElement element, XRect bbox)
        {
            // Stays null unless an existing attribute object already has a BBox or the layout
            // owner; null here means one must be created.
            StandardLayoutAttributesElement lay = null;

            // see if there is already a layout
            if (element.EntryA == null) element.EntryA = new ArrayElement<Element>(element);
            else foreach (Element att in element.EntryA)
                {
                    lay = new StandardLayoutAttributesElement(att.Atom, att.Host);

                    // Layout should have all the relevant items, so we return the first
                    if (lay.EntryBBox != null) break;
                    // An attribute object with the layout owner but no BBox is reused rather than
                    // adding a second layout entry.
                    if (lay.EntryO == 0x5ABCE471L) break;

                    // otherwise look for another
                    lay = null;
                }

            // create if need, ABCpdf doesn't seem to need the Layout type in the Elements
            if (lay == null)
            {
                // Clearing a box that was never set creates nothing and leaves the attribute array
                // as it was, apart from an empty array if none existed.
                if (bbox == null) return null;
                lay = new StandardLayoutAttributesElement(element);
                element.EntryA.Add(lay);
            }
            // A reused entry found by its BBox may lack an owner; it is given the layout owner so
            // the BBox is read as a layout attribute.
            if (lay.EntryO == null) lay.EntryO = 0x5ABCE471L;
            // A null box removes the BBox entry but keeps the attribute object and its owner.
            lay.EntryBBox = bbox != null ? new RectangleElement(ArrayAtom.FromXRect(bbox), element.Host) : null;
            return lay;
        }

        /// <summary>
        /// Returns the StructureElementElement page (PDF.Pg), else null.
        /// </summary>
        /// <param name="element">StructureElement.</param>
        /// <returns>StructureElementElement page (PDF.Pg) else null.</returns>
        public static Page GetPage(this StructureElementElement element)
        {
            PageObjectElement objElement = element.EntryPg;
            return objElement == null ? null : objElement.Object as Page;
        }

        /// <summary>
        /// Walks up the parent chain and takes the first page found, since a kid without a page
        /// inherits its nearest ancestor's page.
        /// </summary>
        public static Page GetPage(this StructureElementElement element, Operations.Accessibility.Structure structure)
        {
            for (var current = element; current != null; current = current.EntryP as StructureElementElement)
            {
                var page = current.GetPage();
                if (page != null) return page;
            }
            // If no ancestor has a page, pages are assigned across the structure and the lookup is
            // retried. The retry recurses only while the assignment reports success, so the
            // assignment must eventually stop returning true or this never ends.
            if (structure.AssignPagesToStructItems()) return element.GetPage(structure);
            return null;
        }

        /// <summary>
        /// Set the StructureElementElement.Pg.
        /// </summary>
        /// <param name="element">StructureElement.</param>
        /// <param name="page">The page (may be null).</param>
        public static void SetPage(this StructureElementElement element, Page page)
        {
            // A null page removes the page entry so the element falls back to its ancestors.
            element.EntryPg = page != null ? new PageObjectElement(page) : null;
        }

        /// <summary>
        /// Returns the CSS style as a dictionary.
        /// </summary>
        /// <param name="element">StructureElementElement object.</param>
        /// <returns>Style dictionary, else null.</returns>
        public static System.Collections.Generic.Dictionary<string, string> GetStyle(this StructureElementElement element)
        {
            // The style string may be stored indirectly, so it is resolved through the host before
            // the type check; a value that is not a string gives null.
            var ss = element.DictAtom == null ? null : element.Host.Resolve(element.DictAtom[0x5ABCE479L]) as StringAtom;
            return ss == null ? null : StructUtils.ParseStyle(ss.Text);
        }

        /// <summary>
        /// Sets the parent and reorginizes its kid array accordingly.
        /// </summary>
        /// <param name="parent">StructureElement to set as parent (null accepted).</param>
        /// <param name="element">Kid StructureElement to move (may not be null).</param>
        public static void SetParent(this StructureElementElement element, StructureElementElement parent)
        {
            // Appends by default: the index equals the current kid count, or 0 when there is no
            // parent or no kid array.
            int count = parent != null && parent.EntryK != null ? parent.EntryK.Count : 0;
            SetParent(element, parent, count);
        }

        /// <summary>
        /// Sets the parent and reorginizes its kid array accordingly.
        /// </summary>
        /// <param name="element">Kid StructureElement to move (may not be null).</param>
        /// <param name="parent">StructureElement to set as parent (null accepted).</param>
        /// <param name="index">Index to insert new kid (values past the end append).</param>
        public static void SetParent(this StructureElementElement element, StructureElementElement parent, int index)
        {
            // The element is removed from its old parent first, so re-parenting under the same
            // parent also moves it to the new index.
            StructureElementElement prevParent = element.EntryP as StructureElementElement;
            if (prevParent != null) prevParent.EntryK.Remove(element);
            if (parent != null)
            {
                if (parent.EntryK == null) parent.EntryK = new ArrayElement<Element>(parent);
                // Indexes past the end are clamped to append; a negative index is not clamped and
                // is passed straight to the insert.
                if (index > parent.EntryK.Count) index = parent.EntryK.Count;
                parent.EntryK.Insert(index, element);
            }
            // The back link is set last, after the kid arrays are updated, so both sides agree
            // even when parent is null, which leaves the element detached.
            element.EntryP = parent;
        }

        /// <summary>
        /// Expands the page mcids into those present.
        /// </summary>
        /// <param name="element">StructureElement to scan.</param>
        /// <param name="mcids">McidMap to insert relevant pages and mcids into.</param>
        public static void FindMcids(this StructureElementElement element, System.Collections.Generic.Dictionary<Page, System.Collections.Generic.HashSet<int>> mcids)
        {
            // Integer kids are marked-content ids on this element's page; nested elements are
            // scanned recursively with the same map.
            if (element.EntryK == null) return;
            Page page = null;
            foreach (Element kid in element.EntryK)
            {
                if (kid != null)
                {
                    if (kid.NumAtom != null)
                    {
                        // The page is looked up on the first integer kid, falling back to the
                        // nearest ancestor's page; ids with no page anywhere are skipped.
                        for (var current = element; page == null && current != null; current = current.EntryP as StructureElementElement)
                            page = current.GetPage();
                        if (page == null) continue;
                        HashSet<int> pageMcids = null;
                        mcids.TryGetValue(page, out pageMcids);
                        if (pageMcids == null)
                        {
                            pageMcids = new HashSet<int>();
                            mcids[page] = pageMcids;
                        }
                        // The set keeps duplicate ids from being counted twice.
                        pageMcids.Add(kid.NumAtom.Num);
                    }
                    else if (kid is StructureElementElement child) child.FindMcids(mcids);
                }
            }
        }

        /// <summary>
        /// Scans the entire tree including kid mcids and objectrefs.
        /// </summary>
        /// <param name="parent">>Parent StructureElementElement</param>
        /// <param name="func">Returns true to halt scanning</param>
        internal static void ScanKids(this StructureElementElement parent, Func<Element, bool> func)
        {
            // The callback sees every element before its kids. Returning true for an element skips
            // only that subtree, but returning true for a non-element kid stops the scan of the
            // current kid array.
            if (func(parent)) return;
            if (parent.EntryK == null) return;
            foreach (Element kid in parent.EntryK)
            {
                if (kid is StructureElementElement elem) ScanKids(elem, func);
                else if (func(kid)) return;
            }
        }

        /// <summary>
        /// Append a kid.
        /// </summary>
        /// <param name="parent">Parent StructureElementElement.</param>
        /// <param name="type">StructureType of new item.</param>
        /// <returns>Added element.</returns>
        internal static StructureElementElement AddKid(this StructureElementElement parent, string type)
        {
            int pos = parent.EntryK == null ? 0 : parent.EntryK.Count;
            return InsertKid(parent, pos, type);
        }

        /// <summary>
        /// Append a kid.
        /// </summary>
        /// <param name="parent">Parent StructureElementElement.</param>
        /// <param name="obj">Object to reference with StructureItem.</param>
        internal static void AddKid(this StructureElementElement parent, IndirectObject obj, Page page)
        {
            int pos = parent.EntryK == null ? 0 : parent.EntryK.Count;
            InsertKid(parent, pos, obj, page);
        }

        /// <summary>
        /// Append a kid.
        /// </summary>
        /// <param name="parent">Parent StructureElementElement.</param>
        /// <param name="kid">Kid to append.</param>
        internal static StructureElementElement AddKid(this StructureElementElement parent, StructureElementElement kid)
        {
            int pos = parent.EntryK == null ? 0 : parent.EntryK.Count;
            return InsertKid(parent, pos, kid);
        }

        /// <summary>
        /// Insert a kid.
        /// </summary>
        /// <param name="parent">Parent StructureElement.</param>
        /// <param name="index">Index to insert new kid at.</param>
        /// <param name="type">StructureType of new item.</param>
        /// <returns>Added element.</returns>
        internal static StructureElementElement InsertKid(this StructureElementElement parent, int index, string type)
        {
            StructureElementElement item = new StructureElementElement(parent);
            // Marks the new item as a structure element dictionary; the structure type itself goes
            // in the S entry.
            item.EntryType = 0x5ABCE3DFL;
            item.EntryS = type;
            InsertKid(parent, index, item);
            return item;
        }

        /// <summary>
        /// Insert a kid.
        /// </summary>
        /// <param name="parent">Parent StructureElement.</param>
        /// <param name="index">Index to insert new kid at.</param>
        /// <param name="obj">Object to reference with StructureItem.</param>
        internal static void InsertKid(this StructureElementElement parent, int index, IndirectObject obj, Page page)
        {
            // Adds an object-reference kid pointing at obj on the given page. The index is not
            // clamped here, unlike SetParent.
            if (parent.EntryK == null) parent.EntryK = new ArrayElement<Element>(parent);
            ObjectReferenceElement item = new ObjectReferenceElement(parent);
            item.EntryType = 0x5ABCE40CL;
            item.EntryObj = new Element(obj);
            item.EntryPg = new PageObjectElement(page);
            parent.EntryK.Insert(index, item);
        }

        /// <summary>
        /// Insert a kid.
        /// </summary>
        /// <param name="parent">Parent StructureElement.</param>
        /// <param name="index">Index to insert new kid at.</param>
        /// <param name="kid">Kid to insert.</param>
        internal static StructureElementElement InsertKid(this StructureElementElement parent, int index, StructureElementElement kid)
        {
            // Reuses SetParent so the kid is detached from any previous parent and its back link
            // is set.
            kid.SetParent(parent, index);
            return kid;
        }
    }
}
