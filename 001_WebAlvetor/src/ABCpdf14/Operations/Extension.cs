using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations.Accessibility;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Accessibility extension methods for StructureElementElement.
	/// </summary>
	public static class Extension
	{
		/// <summary>
		/// Get the BBox in user space from the element's attribute data.
		/// </summary>
		/// <param name="element">The <see cref="StructureElementElement"/>.</param>
		/// <returns>An <see cref="XRect"/> or null if not present.</returns>
		public static XRect GetBBox(this StructureElementElement element)
		{
			// Only the first attribute object carrying a BBox counts; later attribute entries are
			// never looked at once one is found.
			if (element.EntryA != null)
			{
				foreach (Element atom in element.EntryA)
				{
					// Every attribute entry is read as layout attributes regardless of its owner,
					// so a BBox stored under any owner is returned.
					StandardLayoutAttributesElement attributes = new StandardLayoutAttributesElement(atom.Atom, atom.Host);
					if (attributes.EntryBBox != null)
					{
						return XRect.FromNums(attributes.EntryBBox.Elements);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Set the BBox in user space from the element's attribute data.
		/// </summary>
		/// <param name="element">The <see cref="StructureElementElement"/>.</param>
		/// <param name="bbox">The bbox.</param>
		/// <returns>A <see cref="StandardLayoutAttributesElement"/>, or null if bbox is null and not present.</returns>
		public static StandardLayoutAttributesElement SetBBox(this StructureElementElement element, XRect bbox)
		{
			// Stays null unless the loop finds a usable entry; reaching the end of the loop resets
			// it to null as well.
			StandardLayoutAttributesElement attributes = null;
			if (element.EntryA == null)
			{
				// With no attribute array yet, the loop is skipped, so a new layout attributes
				// entry is always added below when bbox is non-null.
				element.EntryA = new ArrayElement<Element>(element, CreationOptions.Default);
			}
			else
			{
				foreach (Element atom in element.EntryA)
				{
					// See if it's the right kind...
					attributes = new StandardLayoutAttributesElement(atom.Atom, atom.Host);

					// Any attributes with a bbox is okay...
					if (attributes.EntryBBox != null)
					{
						// An entry that already holds a BBox is reused so a second BBox entry is
						// never created.
						break;
					}

					// Any attributes with owner set to Layout is okay...
					if (attributes.EntryO == AtomName.Layout)
					{
						break;
					}

					// Not usable...
					attributes = null;
				}
			}

			// Nothing usable was found; with a null bbox there is nothing to clear, so no empty
			// attributes entry is added.
			if (attributes == null)
			{
				if (bbox == null)
				{
					// The attribute array may already have been created above, so this path can
					// leave an empty array on the element.
					return null;
				}

				attributes = new StandardLayoutAttributesElement(element, CreationOptions.Default);
				element.EntryA.Add(attributes);
			}

			// A reused entry that had a BBox but no owner gets Layout, so it reads as layout
			// attributes afterwards.
			if (attributes.EntryO == null)
			{
				attributes.EntryO = AtomName.Layout;
			}

			// Set the actual value or remove it...
			attributes.EntryBBox = bbox != null ? new RectangleElement(ArrayAtom.FromXRect(bbox), element.Host) : null;
			// Passing null removes only the BBox and keeps the attributes entry and its owner.
			return attributes;
		}

		/// <summary>
		/// Get the page associated with this element, or null if not set.
		/// </summary>
		/// <param name="element">The <see cref="StructureElementElement"/>.</param>
		/// <returns>A <see cref="Page"/>, or null if not set.</returns>
		public static Page GetPage(this StructureElementElement element)
		{
			PageObjectElement pageObject = element.EntryPg;
			if (pageObject == null)
			{
				return null;
			}

			// Returns null when the Pg entry refers to something other than a page.
			return pageObject.Object as Page;
		}

		/// <summary>
		/// Get the page associated with this element, looking at this and all descendent elements until one is found. May also attempt a more complex search if <see cref="Doc.AnchoredPageAssignment"/> is set.
		/// </summary>
		/// <param name="element">A <see cref="StructureElementElement"/>.</param>
		/// <param name="structure">The <see cref="Structure"/> in use.</param>
		/// <returns>A <see cref="Page"/>, or null if not found.</returns>
		public static Page GetPage(this StructureElementElement element, Structure structure)
		{
			// Walks up through the parents, not down through the kids, stopping at the first
			// element with its own page.
			for (StructureElementElement item = element; item != null; item = item.EntryP as StructureElementElement)
			{
				Page page = GetPage(item);
				if (page != null)
				{
					return page;
				}
			}

			// When no ancestor has a page, page assignment is attempted once and the walk is
			// repeated. This recurses again if the assignment keeps reporting true without setting
			// a page.
			if (structure.AssignPagesToStructItems())
			{
				return GetPage(element, structure);
			}

			return null;
		}

		/// <summary>
		/// Set the page associated with this element (which may be null).
		/// </summary>
		/// <param name="element">The <see cref="StructureElementElement"/>.</param>
		/// <param name="page">The <see cref="Page"/>.</param>
		public static void SetPage(this StructureElementElement element, Page page)
		{
			element.EntryPg = page != null ? new PageObjectElement(page) : null;
		}

		/// <summary>
		/// Get the style property bag.
		/// </summary>
		/// <param name="element">The <see cref="StructureElementElement"/>.</param>
		/// <returns>A <see cref="Dictionary{TKey, TValue}"/> instance containing style strings.</returns>
		public static Dictionary<string, string> GetStyle(this StructureElementElement element)
		{
			// Returns null when there is no dictionary or the Style entry is not a string.
			StringAtom textAtom = element.DictAtom != null ? element.Host.Resolve(element.DictAtom[AtomName.Style]) as StringAtom : null;
			if (textAtom == null)
			{
				return null;
			}

			return StructUtils.ParseStyle(textAtom.Text);
		}

		/// <summary>
		/// Set the parent of this element at the end of the child element array.
		/// </summary>
		/// <param name="element">The <see cref="StructureElementElement"/>.</param>
		/// <param name="parent">The new parent element.</param>
		public static void SetParent(this StructureElementElement element, StructureElementElement parent)
		{
			// With no parent or no kid array, index 0 is the end, so the call still appends.
			int index = parent != null && parent.EntryK != null ? parent.EntryK.Count : 0;
			SetParent(element, parent, index);
		}

		/// <summary>
		/// Set the parent of this element at the given index in the child element array.
		/// </summary>
		/// <param name="element">The <see cref="StructureElementElement"/>.</param>
		/// <param name="parent">The new parent element.</param>
		/// <param name="index">The index of the insertion point.</param>
		public static void SetParent(this StructureElementElement element, StructureElementElement parent, int index)
		{
			// Remove from existing parent...
			StructureElementElement existing = element.EntryP as StructureElementElement;
			if (existing != null)
			{
				// Detaching first keeps an element from appearing in two kid arrays. When moving
				// within the same parent, the index refers to the array after removal.
				existing.EntryK.Remove(element);
			}

			// Insert into the new parent, create the kid array if it doesn't exist...
			if (parent != null)
			{
				if (parent.EntryK == null)
				{
					parent.EntryK = new ArrayElement<Element>(parent, CreationOptions.Default);
				}

				// An index past the end is clamped so the insert appends instead of throwing. A
				// negative index is not clamped.
				if (index > parent.EntryK.Count)
				{
					index = parent.EntryK.Count;
				}

				parent.EntryK.Insert(index, element);
			}

			// Finally set the parent ref...
			element.EntryP = parent;
		}

		/// <summary>
		/// Find the McIds referenced by this element and add them to the dictionary.
		/// </summary>
		/// <param name="element">The <see cref="StructureElementElement"/>.</param>
		/// <param name="mcids">The <see cref="Dictionary{TKey, TValue}"/> being updated.</param>
		public static void FindMcids(this StructureElementElement element, Dictionary<Page, HashSet<int>> mcids)
		{
			// Elements with no kids add nothing, and neither do their descendants.
			if (element.EntryK == null)
			{
				return;
			}

			Page page = null;
			foreach (Element kid in element.EntryK)
			{
				if (kid == null)
				{
					continue;
				}

				// A numeric kid is a marked-content id on this element's page; object references
				// and other dictionaries are skipped.
				if (kid.NumAtom != null)
				{
					// We can't just use the element's page reference, which may be nested...
					if (page == null)
					{
						// Resolved once per element and reused for every numeric kid, falling back
						// to the nearest ancestor's page; ids with no page anywhere are skipped.
						for (StructureElementElement item = element; page == null && item != null; item = item.EntryP as StructureElementElement)
						{
							page = GetPage(item);
						}
						if (page == null)
						{
							continue;
						}
					}

					// Retrieve the existing hash set for this page, or create one...
					HashSet<int> pageHashSet = null;
					// Sets are shared across calls, so repeated ids on one page collapse to a
					// single entry.
					mcids.TryGetValue(page, out pageHashSet);
					if (pageHashSet == null)
					{
						pageHashSet = new HashSet<int>();
						mcids[page] = pageHashSet;
					}

					// Add the mcid...
					pageHashSet.Add(kid.NumAtom.Num);
				}
				else if (kid is StructureElementElement kidElement)
				{
					FindMcids(kidElement, mcids);
				}
			}
		}

		/// <summary>
		/// Scan the subtree of the given node. Use a lambda to return true when we can stop scanning.
		/// </summary>
		/// <param name="parent">The <see cref="StructureElementElement"/>.</param>
		/// <param name="func">The <see cref="Func{T, TResult}"/> to return true when we're done.</param>
		/// <param name="stack">A <see cref="List{T}"/> to track the elements being scanned.</param>
		internal static void ScanKids(this StructureElementElement parent, Func<Element, bool> func, List<StructureElementElement> stack = null)
		{
			// A true result for the parent stops the scan before its kids are visited.
			if (func(parent))
			{
				return;
			}

			if (parent.EntryK == null)
			{
				return;
			}

			foreach (Element item in parent.EntryK)
			{
				if (stack != null)
				{
					// The parent is pushed around each kid so the callback can see the current
					// ancestor chain. The recursive call passes the stack, so deeper levels are
					// tracked too.
					stack.Add(parent);
				}

				bool shouldStop = false;
				if (item is StructureElementElement element)
				{
					ScanKids(element, func, stack);
				}
				else
				{
					// Only a non-element kid can stop the sibling loop; a stop inside a child
					// subtree returns from that subtree only.
					shouldStop = func(item);
				}

				if (stack != null)
				{
					stack.RemoveAt(stack.Count - 1);
				}

				if (shouldStop)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Add a child (kid) element outline element, adds it to the element, creates the kid array as necessary.
		/// </summary>
		/// <param name="parent">The <see cref="StructureElementElement"/>.</param>
		/// <param name="type">The element type.</param>
		/// <returns>A <see cref="StructureElementElement"/>.</returns>
		public static StructureElementElement AddKid(this StructureElementElement parent, string type)
		{
			// An index equal to the count appends the kid after all existing kids.
			int index = parent.EntryK == null ? 0 : parent.EntryK.Count;
			return InsertKid(parent, index, type);
		}

		/// <summary>
		/// Add an object reference element to this element, adds it to the element, creates the kid array as necessary.
		/// </summary>
		/// <param name="parent">The <see cref="StructureElementElement"/>.</param>
		/// <param name="obj">The object being referenced.</param>
		/// <param name="page">The page of the object being referenced.</param>
		public static void AddKid(this StructureElementElement parent, IndirectObject obj, Page page)
		{
			int index = parent.EntryK == null ? 0 : parent.EntryK.Count;
			InsertKid(parent, index, obj, page);
		}

		/// <summary>
		/// Add a child (kid) element element, adds it to the element, creates the kid array as necessary.
		/// </summary>
		/// <param name="parent">The <see cref="StructureElementElement"/>.</param>
		/// <param name="kid">The element to move.</param>
		/// <returns>A <see cref="StructureElementElement"/>.</returns>
		public static StructureElementElement AddKid(this StructureElementElement parent, StructureElementElement kid)
		{
			int index = parent.EntryK == null ? 0 : parent.EntryK.Count;
			return InsertKid(parent, index, kid);
		}

		/// <summary>
		/// Insert a child (kid) struct element into this element, adds it to the element, creates the kid array as necessary.
		/// </summary>
		/// <param name="parent">The <see cref="StructureElementElement"/>.</param>
		/// <param name="index">The index of the insertion point.</param>
		/// <param name="type">The element type.</param>
		/// <returns>A <see cref="StructureElementElement"/>.</returns>
		public static StructureElementElement InsertKid(this StructureElementElement parent, int index, string type)
		{
			// The new element is created with the parent as its host; it is linked into the tree
			// only by the insert below.
			StructureElementElement kid = new StructureElementElement(parent, CreationOptions.Default);
			kid.EntryType = AtomName.StructElem;
			kid.EntryS = type;

			InsertKid(parent, index, kid);
			return kid;
		}

		/// <summary>
		/// Insert an object reference element into this element, adds it to the element, creates the kid array as necessary.
		/// </summary>
		/// <param name="parent">The <see cref="StructureElementElement"/>.</param>
		/// <param name="index">The index of the insertion point.</param>
		/// <param name="obj">The object being referenced.</param>
		/// <param name="page">The page of the object being referenced.</param>
		public static void InsertKid(this StructureElementElement parent, int index, IndirectObject obj, Page page)
		{
			if (parent.EntryK == null)
			{
				parent.EntryK = new ArrayElement<Element>(parent, CreationOptions.Default);
			}

			// The object reference records both the object and its page. The index is not clamped
			// here, so it must be in the range 0 to Count.
			ObjectReferenceElement element = new ObjectReferenceElement(parent, CreationOptions.Default);
			element.EntryType = AtomName.OBJR;
			element.EntryObj = new Element(obj);
			element.EntryPg = new PageObjectElement(page);

			parent.EntryK.Insert(index, element);
		}

		/// <summary>
		/// Insert a child (kid) element into the tree, which may be moving it from elsewhere in the tree. Creates the kid array as necessary.
		/// </summary>
		/// <param name="parent">The <see cref="StructureElementElement"/>.</param>
		/// <param name="index">The index of the insertion point.</param>
		/// <param name="kid">The element to move.</param>
		/// <returns>A <see cref="StructureElementElement"/>.</returns>
		public static StructureElementElement InsertKid(this StructureElementElement parent, int index, StructureElementElement kid)
		{
			// Goes through SetParent so the kid is detached from any old parent and its P entry is
			// updated.
			kid.SetParent(parent, index);
			return kid;
		}
	}
}
