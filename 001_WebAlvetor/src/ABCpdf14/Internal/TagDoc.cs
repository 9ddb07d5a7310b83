/*
 * Groups tag items from every page by ID so that items sharing an ID across the document can be
 * found. FindTwins must run first to fill Families from each page's tree; FindFirstTwin then looks
 * up the earliest member of a tag's group.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal class TagDoc
    {
        public Page[] AllPages;
        public Dictionary<Page, TagPage> Pages = new Dictionary<Page, TagPage>();
        /// <summary>
        /// After FindTwins this holds only IDs seen at least twice, each list in page enumeration
        /// order and then breadth-first within a page.
        /// </summary>
        public Dictionary<int, List<TagItem>> Families = new Dictionary<int, List<TagItem>>();

        public TagDoc()
        {
        }

        public void FindTwins()
        {
            foreach (KeyValuePair<Page, TagPage> kvp in Pages)
            {
                kvp.Value.Root.ForAll(new Func<TagItem, TagItem.Action>(AddToFamily), TagItem.Order.BreadthFirst);
            }
            // Keys are copied to a list so single-member families can be removed without changing
            // the dictionary being enumerated.
            using (List<int>.Enumerator enumerator = new List<int>(Families.Keys).GetEnumerator())
            {
                int value;
                while (enumerator.MoveNext())
                {
                    value = enumerator.Current;
                    if (Families[value].Count == 1)
                    {
                        Families.Remove(value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the tag's ID has no family of two or more; otherwise the first item
        /// added, which can be tag itself.
        /// </summary>
        public TagItem FindFirstTwin(TagItem tag)
        {
            List<TagItem> value;
            Families.TryGetValue(tag.ID, out value);
            if (value == null)
            {
                return null;
            }
            return value[0];
        }

        private TagItem.Action AddToFamily(TagItem a)
        {
            List<TagItem> list;
            Families.TryGetValue(a.ID, out list);
            if (list == null)
            {
                list = new List<TagItem>();
                Families[a.ID] = list;
            }
            list.Add(a);
            return TagItem.Action.Ok;
        }
    }
}
