using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
    /// <summary>
    /// A Pages node within the document.
    /// </summary>
    [Category("Component"), Description("A Pages node within the document.")]
    public class Pages : IndirectObject, IEquatable<Pages>
    {
        internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        #region internal

        /// <summary>
        /// Returns pages in depth-first document order. A node reached a second time through
        /// another parent is skipped, so each Pages node contributes its pages at most once.
        /// </summary>
        internal List<Page> GetDescendantPageList()
        {
            // build list of page objects
            List<Page> pages = new List<Page>();

            // track visited nodes, nodes can occur under more than one parent and cause infinite recursion
            List<int> visitedObjectIDs = new List<int>();

            // recursively find page objects
            this.addPagesForPages(pages, visitedObjectIDs);
            return pages;
        }

        /// <summary>
        /// Walks this node's kids and appends Page children to the list. Pages children are walked
        /// in turn. Children that are neither Page nor Pages are ignored.
        /// </summary>
        void addPagesForPages(List<Page> pages, List<int> visitedObjectIDs)
        {
            // An object outside any soup has no kids to resolve, so the walk stops with nothing
            // added.
            if (mObjects == null) return;

            // The visited list holds object IDs, not references. Two wrappers for the same object
            // are treated as one node.
            int pageObjectID = this.ID;

            // check for loops
            if (visitedObjectIDs.LastIndexOf(pageObjectID) >= 0) return;

            // add the object as visited
            visitedObjectIDs.Add(pageObjectID);

            // get the children
            int[] childIDs = this.GetKidIDArray();
            // A node without a kids entry is a leaf and adds nothing.
            if (childIDs == null) return;

            for (int i = 0; i < childIDs.Length; i++)
            {
                // watch for loops
                if (childIDs[i] != pageObjectID)
                {
                    // add pages or recurse into page trees
                    IndirectObject objectChild = mObjects[childIDs[i]];
                    // A kid that is itself a Pages node is recursed into rather than added.
                    var pageObject = objectChild as Page;

                    if (pageObject != null)
                    {
                        pages.Add(pageObject);
                    }
                    else
                    {
                        var pagesObject = objectChild as Pages;
                        if (pagesObject != null)
                        {
                            pagesObject.addPagesForPages(pages, visitedObjectIDs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the kids as a string of IDs and parses it into an int array. GC.KeepAlive holds
        /// this wrapper alive until the native read has finished.
        /// </summary>
        internal int[] GetKidIDArray()
        {
            string pages = mIndirectObject.get_PropString(ObjectMethod.Pages, 0);
            GC.KeepAlive(this);
            return Utilities.StringToIntArray(pages);
        }
        internal static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Pages>(inIDs, inObjects);
        }

        #endregion

        #region public

        /// <summary>
        /// Test whether the two Pages are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two Pages are the same.")]
        public bool Equals(Pages other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// The parent of this node.
        /// </summary>
        [Category("Settings"), Description("The parent of this node.")]
        public Pages Parent
        {
            get 
            {
                return (mObjects == null) ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages;
            }
        }

        /// <summary>
        /// The number of visible pages under this node.
        /// </summary>
        [Category("Settings"), Description("The number of visible pages under this node.")]
        public int Count
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Count, 0)); }
        }

        /// <summary>
        /// Performs a fast lookup to identify a particular Page from this node tree
        /// </summary>
        [Category("Settings"), Description("Performs a fast lookup to identify a particular Page from this node tree")]
        public Page GetPage(int pageNumber)
            => Doc.ObjectSoup[this.Doc.GetInfoInt(this.ID, "Pages" + pageNumber.ToString())] as Page;

        /// <summary>
        /// Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.
        /// </summary>
        [Category("Settings"), Description("Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.")]
        public Page[] GetPageArray()
        {
            // Only immediate kids are returned. A kid that is a Pages node yields a null entry
            // rather than being expanded.
            return Page.MakeArray(this.GetKidIDArray(), mObjects);
        }

        /// <summary>
        /// Gets all the Page objects under this node and descendents of this node.
        /// </summary>
        [Category("Settings"), Description("Gets all the Page objects under this node and descendents of this node.")]
        public Page[] GetPageArrayAll()
        {
            return this.GetDescendantPageList().ToArray();
        }
        #endregion

        /// <summary>
        /// Converts all the visible Page objects from one color space to another.
        /// </summary>
        [Category("Settings"), Description("Converts all the visible Page objects from one color space to another.")]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations)
        {
            foreach (Page p in this.GetDescendantPageList())
            {
                p.Recolor(newSpace, convertAnnotations, false, out _);
            }
        }

        /// <summary>
        /// Converts all the visible Page objects from one color space to another.
        /// </summary>
        [Category("Settings"), Description("Converts all the visible Page objects from one color space to another.")]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
        {
            // Recolors every descendant page once each, then gathers the IDs of the images that
            // changed. An image shared by several pages can be reported more than once, so the IDs
            // are deduplicated below.
            List<Page> pages = this.GetDescendantPageList();
            List<int> ids = new List<int>();

            foreach (Page p in pages)
            {
                p.Recolor(newSpace, convertAnnotations, true, out int[] recoloredIds);
                if (recoloredIds != null)
                    ids.AddRange(recoloredIds);
            }

            var idArray = ids.ToArray();
            ids.Clear();

            // Zero or one ID needs no deduplication and goes straight to MakeArray.
            if (idArray.Length > 1)
            {
                // Sorting brings equal IDs together, so one pass that compares each ID with the
                // last one kept removes repeats. For example, 7,3,7,5 becomes 3,5,7,7 and then
                // 3,5,7.
                Array.Sort(idArray);

                // remove dups
                var priorId = idArray[0];
                ids.Add(priorId);

                for (int i = 1; i < idArray.Length; i++)
                {
                    if (idArray[i] != priorId)
                    {
                        priorId = idArray[i];
                        ids.Add(priorId);
                    }
                }

                // all unique
                idArray = ids.ToArray();

                ids.Clear();
            }

            // The result is in ascending ID order, not in page order.
            recoloredPixMaps = PixMap.MakeArray(idArray, mObjects);
        }
    }
}
