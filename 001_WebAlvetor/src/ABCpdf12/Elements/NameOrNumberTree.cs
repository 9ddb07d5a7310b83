/*
 * Presents a PDF name tree (string keys) or number tree (int keys) as a dictionary, reading and
 * rewriting the tree's node elements in place. Each node either holds kids, each tagged with a
 * lower and upper key limit, or holds a flat entry array of alternating key and value elements
 * kept in ascending key order. Lookups, inserts and removals descend from Root by those limits,
 * collecting the path as NodeMatch steps and the visited object IDs in a set that stops loops.
 * Inserts widen limits on the way down and then hand the path to Split, which breaks up any node
 * on it that has reached SplitAt items. Every typed helper branches on whether TKey is string or
 * int, and Count, enumeration, Keys and Values walk the whole tree into fresh snapshots instead of
 * keeping any state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

#pragma warning disable CS1591

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a Name or Number Tree PDF element.
	/// </summary>
	[Serializable]
	[DebuggerTypeProxy(typeof(NameOrNumberTreeDebugView<>))]
	[DebuggerDisplay("{DebugValue,nq}")]
	public abstract class NameOrNumberTree<TKey, TVal> : IDictionary<TKey, TVal>, ICollection<KeyValuePair<TKey, TVal>>, IEnumerable<KeyValuePair<TKey, TVal>>, IEnumerable, IDictionary, ICollection where TVal : Element, new()
	{
		/// <summary>
		/// Created on first use by the Keys property and reused afterwards; it holds no keys itself
		/// and reads the tree each time it is enumerated or counted.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private KeyCollection _keys;

		/// <summary>
		/// Created on first use by the Values property and reused afterwards, in the same way as
		/// the key collection.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ValueCollection _values;

		/// <summary>
		/// Rejects any key type other than string or int up front, because every helper below only
		/// has branches for those two types. SplitAt and SplitInto start at 200 and 4, which gives
		/// split groups of 50 items (see Split).
		/// </summary>
		protected NameOrNumberTree()
		{
			if (typeof(TKey) != typeof(string) && typeof(TKey) != typeof(int))
			{
				throw new InvalidOperationException("Only string or int key types are supported: NameOrNumberTree<"+typeof(TKey).ToString()+",TVal>");
			}
			SplitAt = 200;
			SplitInto = 4;
		}

		/// <summary>
		/// Requires the root node type to match the key kind: a string-keyed tree needs a name tree
		/// node and an int-keyed tree needs a number tree node. This constructor does not repeat
		/// the key type check, so for any other TKey neither branch fires and the helpers throw
		/// ArgumentException on their first use.
		/// </summary>
		public NameOrNumberTree(TreeNodeElement root)
		{
			if (typeof(TKey) == typeof(string) && !(root is NameTreeNodeElement<TVal>))
			{
				throw new InvalidOperationException("Root is not of type NameTreeNodeElement<,>");
			}
			else if (typeof(TKey) == typeof(int) && !(root is NumberTreeNodeElement<TVal>))
			{
				throw new InvalidOperationException("Root is not of type NumberTreeNodeElement<,>");
			}
			Root = root;
			SplitAt = 200;
			SplitInto = 4;
		}

#region TreeSpecific

		/// <summary>
		/// The root of the Name or Number tree.
		/// </summary>
		public TreeNodeElement Root { get; protected set; }

		/// <summary>
		/// When splitting automatically the node will ignored if it holds fewer than this number of keys.
		/// </summary>
		public int SplitAt { get; set; }

		/// <summary>
		/// When splitting automaically the tree will be split into any new nodes holding no more than this number of keys.
		/// </summary>
		public int SplitInto { get; set; }

		/// <summary>
		/// The Element type held in the Name or Number tree.
		/// </summary>
		public Type ElementType
		{
			get { return typeof(TVal); }
		}
#endregion

#region TreeHelpers

		/// <summary>
		/// Sorting function, case sensitve for strings.
		/// </summary>
		protected int Compare(TKey key1, TKey key2)
		{
			// Gives the ordering used for every search and insert. Strings are compared ordinally,
			// so uppercase sorts before lowercase: "B" (66) comes before "a" (97). Int keys are
			// compared by subtracting them.
			if (typeof(TKey) == typeof(string))
			{
				string strKey1 = (string)(object)key1;
				string strKey2 = (string)(object)key2;
				return String.CompareOrdinal(strKey1, strKey2);
			}
			else if (typeof(TKey) == typeof(int))
			{
				int intKey1 = (int)(object)key1;
				int intKey2 = (int)(object)key2;
				return intKey1 - intKey2;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Helper to create an empty TreeNodeElement of the correct type.
		/// </summary>
		protected TreeNodeElement MakeTreeNodeElement()
		{
			// Builds an empty node of the concrete type that matches the key kind. It uses Root,
			// so Root must already be set.
			if (typeof(TKey) == typeof(string))
			{
				TreeNodeElement node = new NameTreeNodeElement<TVal>(Root, CreationOptions.Default);
				return node;
			}
			else if (typeof(TKey) == typeof(int))
			{
				TreeNodeElement node = new NumberTreeNodeElement<TVal>(Root, CreationOptions.Default);
				return node;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Does the node have content.
		/// </summary>
		protected bool HasKeys(TreeNodeElement node)
		{
			// Tests only whether the entry array exists. An empty array still counts as having
			// keys, and this is what lets AddElement append into a leaf that Clear or
			// RemoveElement has emptied.
			if (typeof(TKey) == typeof(string))
			{
				return ((NameTreeNodeElement<TVal>)(object)node).EntryNames != null;
			}
			else if (typeof(TKey) == typeof(int))
			{
				return ((NumberTreeNodeElement<TVal>)(object)node).EntryNums != null;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Get the node's content count.
		/// </summary>
		protected int GetKeyCount(TreeNodeElement node)
		{
			// Counts array elements rather than pairs, so a leaf holding 3 pairs returns 6. It
			// dereferences the array, so callers check HasKeys first.
			if (typeof(TKey) == typeof(string)) {
				return ((NameTreeNodeElement<TVal>)(object)node).EntryNames.Count;
			}
			else if (typeof(TKey) == typeof(int))
			{
				return ((NumberTreeNodeElement<TVal>)(object)node).EntryNums.Count;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Get the node's Element at the specified index.
		/// </summary>
		protected Element GetKey(TreeNodeElement node, int i)
		{
			// Entries alternate between keys and values: even indexes hold key elements and odd
			// indexes hold value elements.
			if (typeof(TKey) == typeof(string))
			{
				return ((NameTreeNodeElement<TVal>)(object)node).EntryNames[i];
			}
			else if (typeof(TKey) == typeof(int))
			{
				return ((NumberTreeNodeElement<TVal>)(object)node).EntryNums[i];
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Add an Element to the node's content.
		/// </summary>
		protected void AddKey(TreeNodeElement parent, Element key)
		{
			// Int32.MaxValue is never less than the array's count, so InsertKey always takes its
			// append branch.
			InsertKey(parent, key, Int32.MaxValue);
		}

		/// <summary>
		/// Insert an Element into the node's content at the specified index.
		/// </summary>
		protected void InsertKey(TreeNodeElement parent, Element key, int index)
		{
			// Creates the entry array on first use, so a node that had none becomes a leaf. Any
			// index at or past the current count appends instead of inserting.
			if (typeof(TKey) == typeof(string))
			{
				var entries = (NameTreeNodeElement<TVal>)(object)parent;
				if (entries.EntryNames == null)
				{
					entries.EntryNames = new ArrayElement<Element>(entries, CreationOptions.Default);
				}
				if (index < entries.EntryNames.Count)
				{
					entries.EntryNames.Insert(index, key);
				}
				else
				{
					entries.EntryNames.Add(key);
				}
			}
			else if (typeof(TKey) == typeof(int))
			{
				var entries = (NumberTreeNodeElement<TVal>)(object)parent;
				if (entries.EntryNums == null)
				{
					entries.EntryNums = new ArrayElement<Element>(entries, CreationOptions.Default);
				}
				if (index < entries.EntryNums.Count)
				{
					entries.EntryNums.Insert(index, key);
				}
				else
				{
					entries.EntryNums.Add(key);
				}
			}
			else
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Remove the Element at the specified index within a node's content.
		/// </summary>
		protected void RemoveKey(TreeNodeElement node, int index)
		{
			// Later entries shift down by one, so deleting a key/value pair means calling this
			// twice with the same index.
			if (typeof(TKey) == typeof(string))
			{
				((NameTreeNodeElement<TVal>)(object)node).EntryNames.RemoveAt(index);
				return;
			}
			else if (typeof(TKey) == typeof(int))
			{
				((NumberTreeNodeElement<TVal>)(object)node).EntryNums.RemoveAt(index);
				return;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Remove all Elements within a node's content.
		/// </summary>
		protected void DeleteKeys(TreeNodeElement node)
		{
			// Drops the whole entry array instead of emptying it, so HasKeys turns false
			// afterwards. Split relies on this to turn a former leaf into a node that holds only
			// kids.
			if (typeof(TKey) == typeof(string))
			{
				((NameTreeNodeElement<TVal>)(object)node).EntryNames = null;
				return;
			}
			else if (typeof(TKey) == typeof(int))
			{
				((NumberTreeNodeElement<TVal>)(object)node).EntryNums = null;
				return;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Helper to convert an Element into a key.
		/// </summary>
		protected TKey ToKey(Element element)
		{
			// Reads the key straight from the element's string or number atom, depending on the
			// key kind.
			if (typeof(TKey) == typeof(string))
			{
				return (TKey)(object)element.StringAtom.Text;
			}
			else if (typeof(TKey) == typeof(int))
			{
				return (TKey)(object)element.NumAtom.Num;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Helper to convert an Element into a TVal.
		/// </summary>
		protected TVal ToVal(Element element)
		{
			// Resolves the element's reference or atom into a TVal using Root's element factory. A
			// failed conversion is first reported to the element's validation context, if it has
			// one, and then raised as ArgumentException, so this never returns null.
			TVal val = Element.FromAtom<TVal>(Root.ElementFactory, element.RefOrAtom, element.Host, null);

			if (val == null && element != null && element.ValidationContext != null)
			{
				element.ValidationContext.ReportIncorrectItemType(typeof(TVal).Name,null,element.RefOrAtom);
			}

			if (val == null)
			{
				throw new ArgumentException("Element holding incorrect content.");
			}
			return val;
		}

		/// <summary>
		/// Helper to convert a key into an element.
		/// </summary>
		protected Element ToElement(TKey element)
		{
			// Wraps the key in a new string or number atom hosted on Root's host, ready to be
			// stored in an entry array.
			if (typeof(TKey) == typeof(string))
			{
				return new Element(new WebAlvetor.ABCpdf12.Atoms.StringAtom((string)(object)element), Root.Host);
			}
			else if (typeof(TKey) == typeof(int))
			{
				return new Element(new WebAlvetor.ABCpdf12.Atoms.NumAtom((int)(object)element), Root.Host);
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Does the node have kids.
		/// </summary>
		protected bool HasKids(TreeNodeElement node)
		{
			// Like HasKeys, this tests only whether the kids array exists; an existing but empty
			// array still returns true.
			if (typeof(TKey) == typeof(string))
			{
				return ((NameTreeNodeElement<TVal>)(object)node).EntryKids != null;
			}
			else if (typeof(TKey) == typeof(int))
			{
				return ((NumberTreeNodeElement<TVal>)(object)node).EntryKids != null;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Get the node's kid count.
		/// </summary>
		protected int GetKidCount(TreeNodeElement node)
		{
			if (typeof(TKey) == typeof(string))
			{
				return ((NameTreeNodeElement<TVal>)(object)node).EntryKids.Count;
			}
			else if (typeof(TKey) == typeof(int))
			{
				return ((NumberTreeNodeElement<TVal>)(object)node).EntryKids.Count;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Get the node's kid at the specified index.
		/// </summary>
		protected TreeNodeElement GetKid(TreeNodeElement node, int i)
		{
			if (typeof(TKey) == typeof(string))
			{
				return ((NameTreeNodeElement<TVal>)(object)node).EntryKids[i];
			}
			else if (typeof(TKey) == typeof(int))
			{
				return ((NumberTreeNodeElement<TVal>)(object)node).EntryKids[i];
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Add a kid to the end of a node's kids.
		/// </summary>
		protected void AddKid(TreeNodeElement parent, TreeNodeElement key)
		{
			// Int32.MaxValue forces InsertKid to append at the end.
			InsertKid(parent, key, Int32.MaxValue);
		}

		/// <summary>
		/// Insert a kid into a node's kids at the specified index.
		/// </summary>
		protected void InsertKid(TreeNodeElement parent, TreeNodeElement key, int index)
		{
			// Creates the kids array on first use and casts the kid to the concrete node type for
			// the key kind. Any index at or past the current count appends.
			if (typeof(TKey) == typeof(string))
			{
				var entries = (NameTreeNodeElement<TVal>)(object)parent;
				if (entries.EntryKids == null)
				{
					entries.EntryKids = new ArrayElement<NameTreeNodeElement<TVal>>(entries, CreationOptions.Default);
				}
				if (index < entries.EntryKids.Count)
				{
					entries.EntryKids.Insert(index, (NameTreeNodeElement<TVal>)(object)key);
				}
				else
				{
					entries.EntryKids.Add((NameTreeNodeElement<TVal>)(object)key);
				}
			}
			else if (typeof(TKey) == typeof(int))
			{
				var entries = (NumberTreeNodeElement<TVal>)(object)parent;
				if (entries.EntryKids == null)
				{
					entries.EntryKids = new ArrayElement<NumberTreeNodeElement<TVal>>(entries, CreationOptions.Default);
				}
				if (index < entries.EntryKids.Count)
				{
					entries.EntryKids.Insert(index, (NumberTreeNodeElement<TVal>)(object)key);
				}
				else
				{
					entries.EntryKids.Add((NumberTreeNodeElement<TVal>)(object)key);
				}
			}
			else
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Remove the kid at the specified index within a node's kids.
		/// </summary>
		protected void RemoveKid(TreeNodeElement node, int index)
		{
			// Later kids shift down by one.
			if (typeof(TKey) == typeof(string))
			{
				((NameTreeNodeElement<TVal>)(object)node).EntryKids.RemoveAt(index);
				return;
			}
			else if (typeof(TKey) == typeof(int))
			{
				((NumberTreeNodeElement<TVal>)(object)node).EntryKids.RemoveAt(index);
				return;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// A mutable pair of key limits. The constructor takes objects so that GetLimits can pass
		/// boxed string or int values and have them cast to TKey here.
		/// </summary>
		protected class Limits
		{
			public TKey Lower;
			public TKey Upper;

			public Limits(object lower, object upper)
			{
				Lower = (TKey)lower;
				Upper = (TKey)upper;
			}
		}

		/// <summary>
		/// Get the node's limits in terms of key type.
		/// </summary>
		protected Limits GetLimits(TreeNodeElement node)
		{
			// Returns null when the node has no limits array or one with fewer than two entries.
			// FindElement, AddElement and Split read kid limits without checking for null, so
			// every kid they visit is expected to carry limits.
			if (typeof(TKey) == typeof(string))
			{
				IList<string> limits = ((NameTreeNodeElement<TVal>)(object)node).EntryLimits;
				if (limits == null || limits.Count < 2)
				{
					return null;
				}
				else
				{
					return new Limits(limits[0], limits[1]);
				}
			}
			else if (typeof(TKey) == typeof(int))
			{
				IList<int> limits = ((NumberTreeNodeElement<TVal>)(object)node).EntryLimits;
				if (limits == null || limits.Count < 2)
				{
					return null;
				}
				else
				{
					return new Limits(limits[0], limits[1]);
				}
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Set the node's limits using the node's key type, but return as an object of the interface's key type.
		/// </summary>		
		protected Limits SetLimits(TreeNodeElement node, Limits limits)
		{
			// Replaces the node's limits with a new two-element array built from the given pair
			// and returns the same Limits object it was passed.
			if (typeof(TKey) == typeof(string))
			{
				string strLower = (string)(object)limits.Lower;
				string strUpper = (string)(object)limits.Upper;
				((NameTreeNodeElement<TVal>)(object)node).EntryLimits = new string[] { strLower, strUpper };
				return limits;
			}
			else if (typeof(TKey) == typeof(int))
			{
				int intLower = (int)(object)limits.Lower;
				int intUpper = (int)(object)limits.Upper;
				((NumberTreeNodeElement<TVal>)(object)node).EntryLimits = new int[] { intLower, intUpper };
				return limits;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// One step of a search path. For a node with kids, Index is the kid that was entered; for
		/// a leaf, Index is the even entry index of the matched key or of the point where a pair
		/// was inserted.
		/// </summary>
		protected class NodeMatch
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private TreeNodeElement node;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int index;

			private NodeMatch() { }

			public NodeMatch(TreeNodeElement node, int index)
			{
				Node = node;
				Index = index;
			}

			public TreeNodeElement Node { get { return node; } set { node = value; } }
			public int Index { get { return index; } set { index = value; } }
		}

		/// <summary>
		/// Search for an Element.
		/// </summary>
		protected TVal FindElement(TKey key, TreeNodeElement node, List<NodeMatch> matches, HashSet<int> ids)
		{
			// Ensure we haven't already visited this object.
			if (ids.Contains(node.Ref.ID)) throw new ArgumentException("PDF error: The tree contains a loop, or is too deep to search safely.");
			// FindElement marks each node as visited before reading it, so revisiting an object ID
			// throws instead of recursing forever. It enters the first kid whose limits bracket
			// the key, adding (node, kid index) to matches, and in a leaf it scans the keys two
			// entries at a time, adding (leaf, key index) when it finds one. The last match is
			// therefore always the leaf entry that was found.
			ids.Add(node.Ref.ID);
			int i;

			// Does the node have kids?
			if (HasKids(node))
			{
				// Search for the correct kid.
				int count = GetKidCount(node);
				for (i = 0; i < count; i++)
				{
					// Read kid.
					TreeNodeElement kid = GetKid(node, i);
					// Read its limits.
					Limits kidLimits = GetLimits(kid);
					// Does it include the key.		
					bool matchLower = Compare(key, kidLimits.Lower) >= 0;
					bool matchHigher = Compare(key, kidLimits.Upper) <= 0;
					// Only a kid whose limits bracket the key is entered. A key that falls in a
					// gap between two kids' limits, or outside all of them, ends the loop and the
					// search returns null.
					if (matchLower && matchHigher)
					{
						if (matches != null)
						{
							matches.Add(new NodeMatch(node, i));
						}
						// Yes, step into the kid.
						return FindElement(key, kid, matches, ids);
					}
				}
				// Key not found - not in any kids.
			}
			else if (HasKeys(node))
			{
				// Search the entries within the node.
				int count = GetKeyCount(node);
				// The loop steps by 2 so that i always lands on a key and i + 1 on its value.
				for (i = 0; i < count; i += 2)
				{
					// Check for matching keys.
					if (Compare(key, ToKey(GetKey(node, i))) == 0)
					{
						if (matches != null)
						{
							matches.Add(new NodeMatch(node, i));
						}
						// Found Key, return the Value.
						return ToVal(GetKey(node, i + 1));
					}
				}
				// Key not found - not in node.
			}
			else
			{
				// An empty entry array counts as having keys, so an empty leaf takes the branch
				// above and returns null; only a node with neither array ends up here.
				throw new ArgumentException("The tree contains a node that is neither empty, nor containing any keys or kids.");
			}
			// Reject.
			return null;
		}

		/// <summary>
		/// Add an Element.
		/// </summary>
		protected void AddElement(TKey key, TVal value, TreeNodeElement node, List<NodeMatch> matches, bool throwOnDuplicate, HashSet<int> ids)
		{
			// Ensure we haven't already visited this object.
			if (ids.Contains(node.Ref.ID)) throw new ArgumentException("PDF error: The tree contains a loop, or is too deep to search safely.");
			// AddElement descends like FindElement, but it always picks a kid, widening that kid's
			// limits when the key lies outside them, and in the leaf it inserts in sorted
			// position, replaces the value of a duplicate key, or throws when throwOnDuplicate is
			// set. It adds each step to matches so the caller can split along the path.
			ids.Add(node.Ref.ID);
			int i, j;

			// Does the node have kids?
			if (HasKids(node))
			{
				// Search for the correct kid.
				int count = GetKidCount(node);
				for (j = 0; j < count; j++)
				{
					// Read kid.
					TreeNodeElement kid = GetKid(node, j);
					// Read its limits.
					Limits kidLimits = GetLimits(kid);
					// Does it include the key.		
					bool matchLower = Compare(key, kidLimits.Lower) >= 0;
					bool matchHigher = Compare(key, kidLimits.Upper) <= 0;
					// Trace with kids [a..c] and [f..h]. Key "b" lies inside kid 0. Key "d" fails
					// the upper limit of kid 0 and moves on; at kid 1 it fails the lower limit, so
					// it goes into kid 1, whose lower limit becomes "d". Key "z" reaches the last
					// kid, fails its upper limit, and goes there, raising the upper limit to "z".
					// Key "A" fails the lower limit of kid 0 at once.
					if (matchLower && matchHigher)
					{
						if (matches != null)
						{
							matches.Add(new NodeMatch(node, j));
						}
						// Yes, step into the kid.
						AddElement(key, value, kid, matches, throwOnDuplicate, ids);
						// Exit
						break;
					}

					// If we find something with a larger key, insert before it
					if (matchLower == false)
					{
						if (matches != null)
						{
							matches.Add(new NodeMatch(node, j));
						}
						AddElement(key, value, kid, matches, throwOnDuplicate, ids);
						// Expand node lower limit
						kidLimits.Lower = key;
						// The lower limit is widened after the recursive call returns, so deeper
						// levels have already set their own limits by this point.
						SetLimits(kid, kidLimits);
						break;
					}
					// If we reach the end, insert after the last one.
					else if (j == count - 1 && matchHigher == false)
					{
						// This branch is reached only at the last kid, with the key above every
						// kid's upper limit.
						if (matches != null)
						{
							matches.Add(new NodeMatch(node, j));
						}
						AddElement(key, value, kid, matches, throwOnDuplicate, ids);
						// Expand node upper limit
						kidLimits.Upper = key;
						SetLimits(kid, kidLimits);
						break;
					}
				}
				// Is the node empty.
				if (count == 0)
				{
					// Add an empty child first.
					TreeNodeElement child = MakeTreeNodeElement();
					// A kids array that exists but is empty, as Clear can leave on Root, gets a
					// new one-pair leaf as its first kid.
					AddKid(node, child);
					// Set the limits to include the key.
					AddKey(child, ToElement(key));
					AddKey(child, value);
					// A leaf with a single key has that key as both its lower and upper limit.
					SetLimits(child, new Limits(key, key));
				}
			}
			else if (HasKeys(node))
			{
				// Because the keys are kept ascending, the first stored key that is greater than
				// the new key marks where the new pair belongs. If no such key exists, the pair is
				// appended at the end.
				bool added = false;
				int count = GetKeyCount(node);
				// Search the entries within the node.
				for (i = 0; i < count; i += 2)
				{
					// Check for matching keys.
					TKey testkey = ToKey(GetKey(node, i));
					if (Compare(key, testkey) == 0)
					{
						if (throwOnDuplicate)
						{
							throw new ArgumentException("Key already exists in NameOrNumberTree, and dictionary set to throw on duplicate key.");
						}
						if (matches != null)
						{
							matches.Add(new NodeMatch(node, i));
						}
						// Only the value element is replaced; the stored key element and the key
						// order stay unchanged.
						RemoveKey(node, i + 1);
						InsertKey(node, value, i + 1);
						// Rejoice.
						added = true;
						break;
					}
					else if (Compare(key, testkey) < 0)
					{
						if (matches != null)
						{
							matches.Add(new NodeMatch(node, i));
						}
						// Inserting the key at i pushes the old pair to i + 2, and the value then
						// goes into i + 1, right after its key.
						InsertKey(node, ToElement(key), i);
						InsertKey(node, value, i + 1);
						// Expand node lower limit
						if (i == 0)
						{
							// Only an insert at the front can lower the leaf's minimum key. The
							// limits are updated only when the leaf already has them, because a
							// leaf without limits is left without them.
							var limits = GetLimits(node);
							// There is an ID situation in older files that can trigger a problem.
							// Everything else should be caught earlier, so doing null suppression here
							// should be safe enough until it goes bad...
							if (limits != null) {
								limits.Lower = key;
								SetLimits(node, limits);
							}
						}
						// Rejoice.
						added = true;
						break;
					}
				}
				// Add at end (after count items).
				if (!added)
				{
					// Appending makes the new key the largest in the leaf, so the upper limit is
					// raised below if the leaf has limits.
					if (matches != null)
					{
						matches.Add(new NodeMatch(node, count));
					}
					AddKey(node, ToElement(key));
					AddKey(node, value);
					var limits = GetLimits(node);
					// There is an ID situation in older files that can trigger a problem.
					// Everything else should be caught earlier, so doing null suppression here
					// should be safe enough until it goes bad ...
					if (limits != null)
					{
						limits.Upper = key;
						SetLimits(node, limits);
						// Rejoice
					}
				}
			}
			else
			{
				throw new ArgumentException("The tree contains a node that is neither empty, nor containing any keys or kids.");
			}
		}

		/// <summary>
		/// Process node splitting.
		/// </summary>
		protected void Split(List<NodeMatch> matches)
		{
			// The last match is the leaf that was written. It is counted in pairs and converted in
			// place into groups once it holds SplitAt pairs or more.
			if (matches.Count > 0)
			{
				var testNode = matches[matches.Count - 1].Node;
				var testCount = HasKeys(testNode) ? GetKeyCount(testNode) / 2 : 0;
				if (testCount >= SplitAt)
				{
					Split(testNode, null, 0);
				}
			}
			// Ancestors are checked from the deepest one upward, so a node that gained kids when
			// its child was split is measured after that split. Each one is measured by its pair
			// count or its kid count.
			for (int i = matches.Count - 2; i >= 0; i--)
			{
				var node = matches[i].Node;
				var nodeKeysCount = HasKeys(node) ? GetKeyCount(node) : 0;
				var nodeKidsCount = HasKids(node) ? GetKidCount(node) : 0;
				if (nodeKeysCount / 2 >= SplitAt || nodeKidsCount >= SplitAt)
				{
					// Inner nodes are split in place, the same way as the leaf above.
					Split(node, null, 0);
				}
			}
		}

		/// <summary>
		/// Split a node, or leaf.
		/// </summary>
		/// <remarks>
		/// If parent is null, node will be converted, otherwise node will be wrapped.
		/// </remarks>
		protected void Split(TreeNodeElement node, TreeNodeElement parent, int index)
		{
			// Example: SplitAt 200 and SplitInto 4 give groups of 50 items. With SplitAt 3 and
			// SplitInto 4 the integer division gives 0, which is raised to 1, so every item gets
			// its own group.
			int limit = SplitAt / SplitInto;
			if (limit < 1)
			{
				limit = 1;
			}

			// Make sure node needs splitting.
			int kidsCount = HasKids(node) ? GetKidCount(node) : 0;
			int keysCount = HasKeys(node) ? GetKeyCount(node) / 2 : 0;
			int itemCount = kidsCount > 0 ? kidsCount : keysCount;
			// Kids are counted in preference to pairs. A node that already fits in one group is
			// left alone, which also covers empty nodes.
			if (itemCount <= limit)
			{
				return;
			}

			// Every call in this class passes null, so the node is converted in place: the new
			// group nodes are inserted into the node's own kids array, ahead of its existing kids.
			Boolean isRoot = parent == null;
			if (parent == null)
			{
				parent = node;
				index = 0;
			}

			int i, j, x;
			if (HasKids(node))
			{
				TreeNodeElement newParent = null;
				TreeNodeElement currNode;
				Limits currLimits = null;
				// In place, each inserted group pushes the original kids one place further right,
				// so original kid j sits at index + j, where index is the number of groups
				// inserted so far. For example, after group g0 is inserted the array is [g0, kid0,
				// kid1, ...], and kid1 is read from position 2.
				for (j = 0; j < itemCount; j++)
				{
					// Split in place, the new group nodes stand ahead of the kids still to be read.
					currNode = GetKid(node, isRoot ? index + j : j);
					if (j % limit == 0)
					{
						newParent = MakeTreeNodeElement();
						InsertKid(parent, newParent, index++);
						currLimits = GetLimits(currNode);
					}
					// A group's upper limit is set when it takes its last kid, which is either the
					// last kid of a chunk of limit kids or the final kid overall. Its lower limit
					// was taken from the group's first kid.
					if ((j % limit == limit - 1 || j == itemCount - 1))
					{
						currLimits.Upper = GetLimits(currNode).Upper;
						SetLimits(newParent, currLimits);
					}
					AddKid(newParent, currNode);
				}
			}
			else if (HasKeys(node))
			{

				TreeNodeElement newParent = null;
				Limits currLimits = null;
				// Pairs are read from the entry array, which the kid insertions do not touch. With
				// 200 pairs and a limit of 50, group 0 gets pairs 0 to 49 and the limits [key0,
				// key49].
				for (i = 0; i < itemCount; i++)
				{
					var key = GetKey(node, i * 2);
					var val = GetKey(node, i * 2 + 1);
					if (i % limit == 0)
					{
						newParent = MakeTreeNodeElement();
						InsertKid(parent, newParent, index++);
						// The upper limit is only a placeholder here; it is filled in and written
						// when the group takes its last pair.
						currLimits = new Limits(ToKey(key),default(TKey));
					}
					if ((i % limit == limit - 1 || i == itemCount - 1))
					{
						currLimits.Upper = ToKey(key);
						SetLimits(newParent, currLimits);
					}
					AddKey(newParent, key);
					AddKey(newParent, val);
				}
			}
			// The original kids now sit just after the inserted groups, so removing at index
			// kidsCount times deletes exactly those kids. For a former leaf kidsCount is 0 and
			// DeleteKeys drops the pair array, leaving a node that holds only the new groups.
			if (isRoot)
			{
				for (x = 0; x < kidsCount; x++)
				{
					RemoveKid(parent, index);
				}
				DeleteKeys(parent);
			}
		}


		/// <summary>
		/// Remove an Element.
		/// </summary>
		protected bool RemoveElement(TKey key)
		{
			// Finds the key with the full path recorded, removes the pair from the leaf, then
			// walks back up the path, removing kids that became empty and re-deriving the limits
			// at whichever end of a node was affected. It returns false without changing anything
			// when the key is absent.
			TreeNodeElement node, kid;
			List<NodeMatch> matches = new List<NodeMatch>();
			Element atom = FindElement(key, Root, matches, new HashSet<int>());
			if (atom == null)
			{
				// Element not found, quit.
				return false;
			}
			// A successful FindElement always ends its path with the leaf and the key's index, so
			// this list is never empty here.
			var lastMatch = matches[matches.Count - 1];
			node = lastMatch.Node;
			Limits limits;
			// Matches are always one behind parent.
			int j;
			// Both flags are taken before removal. For example, in [k0,v0,k1,v1,k2,v2], removing
			// k2 at index 4 gives last as true, because 4 == 6 - 2.
			bool first = lastMatch.Index == 0;
			bool last = lastMatch.Index == GetKeyCount(node) - 2;
			// The first call removes the key; the value then shifts into the same index and is
			// removed by the second call.
			RemoveKey(node, lastMatch.Index);
			RemoveKey(node, lastMatch.Index);
			// In the example above, the leaf becomes [k0,v0,k1,v1] and its upper limit becomes the
			// key at 4 - 2 = 2, which is k1. A leaf left empty keeps its old limits, because its
			// parent removes it below.
			if (GetKeyCount(node) > 0)
			{
				limits = GetLimits(node);
				if (limits != null)
				{
					if (first)
					{
						limits.Lower = ToKey(GetKey(node, 0));
					}
					if (last)
					{
						limits.Upper = ToKey(GetKey(node, GetKeyCount(node) - 2));
					}
					if (first || last)
					{
						SetLimits(node, limits);
					}
				}
			}

			// Each pass moves one level up: kid is the node handled in the previous pass and node
			// is its parent taken from the path.
			for (j = matches.Count - 2; j >= 0; j--)
			{
				// Remove empty nodes.
				var match = matches[j];
				kid = node;
				node = match.Node;
				bool usingLower = match.Index == 0;
				// Computed before any removal, so the flag refers to whether the path went through
				// the parent's last kid as it stood on the way down.
				bool usingUpper = match.Index == GetKidCount(node) - 1;
				// A kid is removed only when its entry array or its kids array is empty. An
				// ancestor whose last kid goes is therefore removed by the next pass up.
				if ((HasKeys(kid) && GetKeyCount(kid) == 0) || (HasKids(kid) && GetKidCount(kid) == 0))
                {
					RemoveKid(node, match.Index);
				}
				// Expand node limits.
				if (usingLower || usingUpper)
				{
					// When an end kid changes or disappears, the parent's limits are rebuilt from
					// its current first and last kids. A parent with no kids left keeps its old
					// limits.
					int count = GetKidCount(node);
					if (count > 0)
					{
						limits = GetLimits(node);
						if (limits != null)
						{
							if (usingLower)
							{
								limits.Lower = GetLimits(GetKid(node, 0)).Lower;
							}
							if (usingUpper)
							{
								limits.Upper = GetLimits(GetKid(node, count - 1)).Upper;
							}
							SetLimits(node, limits);
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Copy the tree into an ordered dictionary.
		/// </summary>
		protected void CopyTo(IDictionary<TKey, TVal> dictionary, TreeNodeElement node, HashSet<int> ids)
		{
			// Copies every pair in tree order into the given dictionary. Each kid's object ID is
			// recorded before the kid is entered, so a loop throws; the root itself is not
			// recorded.
			int i;
			if (HasKids(node))
			{
				int count = GetKidCount(node);

				for (i = 0; i < count; i++)
				{
					// Read kid.
					TreeNodeElement kid = GetKid(node, i);
					// See if we have visited this node already.
					int refId = kid.Object.ID;
					if (ids.Contains(refId)) throw new ArgumentException("PDF error: The tree contains a loop, or is too deep to search safely.");
					ids.Add(refId);
					// Step into the kid.
					CopyTo(dictionary, kid, ids);
				}
			}
			else if (HasKeys(node))
			{
				int count = GetKeyCount(node);
				for (i = 0; i < count; i += 2)
				{
					TKey key = ToKey(GetKey(node, i));
					TVal val = ToVal(GetKey(node, i + 1));
					// IDictionary.Add throws on a key it already holds, so a key stored in two
					// leaves fails the whole copy.
					dictionary.Add(key, val);
				}
			}
			else
			{
				throw new ArgumentException("The tree contains a node that is neither empty, nor containing any keys or kids.");
			}
		}
		/// <summary>
		/// Copy the tree's keys into a set.
		/// </summary>
		protected void CopyKeysTo(ISet<TKey> set, TreeNodeElement node, HashSet<int> ids)
		{
			// Works like CopyTo, but collects only the keys.
			int i;
			if (HasKids(node))
			{
				int count = GetKidCount(node);

				for (i = 0; i < count; i++)
				{
					// Read kid.
					TreeNodeElement kid = GetKid(node, i);
					// See if we have visited this node already.
					int refId = kid.Object.ID;
					if (ids.Contains(refId)) throw new ArgumentException("PDF error: The tree contains a loop, or is too deep to search safely.");
					ids.Add(refId);
					// Step into the kid.
					CopyKeysTo(set, kid, ids);
				}
			}
			else if (HasKeys(node))
			{
				int count = GetKeyCount(node);
				for (i = 0; i < count; i += 2)
				{
					TKey key = ToKey(GetKey(node, i));
					// ISet.Add ignores a key it already holds, so a key stored twice appears once.
					set.Add(key);
				}
			}
			else
			{
				throw new ArgumentException("The tree contains a node that is neither empty, nor containing any keys or kids.");
			}
		}

		/// <summary>
		/// Count the tree.
		/// </summary>
		protected int GetCount(TreeNodeElement node, HashSet<int> ids)
		{
			// Sums pair counts over every leaf, so the cost grows with the size of the tree. A key
			// stored in two leaves is counted twice.
			int count = 0;

			if (HasKids(node))
			{
				int kidsCount = GetKidCount(node);

				for (int i = 0; i < kidsCount; i++)
				{
					// Read kid.
					TreeNodeElement kid = GetKid(node, i);
					// See if we have visited this node already.
					int refId = kid.Object.ID;
					if (ids.Contains(refId)) throw new ArgumentException("PDF error: The tree contains a loop, or is too deep to search safely.");
					ids.Add(refId);
					// Step into the kid.
					count += GetCount(kid, ids);
				}
			}
			else if (HasKeys(node))
			{
				int keyCount = GetKeyCount(node);
				// Entries come in pairs, so half the element count is the number of keys.
				count += keyCount / 2;
			}
			else
			{
				throw new ArgumentException("The tree contains a node that is neither empty, nor containing any keys or kids.");
			}

			return count;
		}
#endregion

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String DebugValue
		{
			get
			{
				// Keeps only the text after the last dot of the value type's full name.
				String type = ElementType.ToString();
				int ppos = type.LastIndexOf('.');
				if (ppos >= 0)
				{
					type = type.Substring(ppos + 1);
				}
				return "NameOrNumberTree<" + type + ">, Count = " + Count.ToString();
			}
		}

#region IDictionary implementation

		/// <summary>
		/// The collection is created once and reused; it is a live view that reads the tree each
		/// time it is used.
		/// </summary>
		public KeyCollection Keys
		{
			get
			{
				if (_keys == null)
				{
					_keys = new KeyCollection(this);
				}
				return _keys;
			}
		}

		public ValueCollection Values
		{
			get
			{
				if (_values == null)
				{
					_values = new ValueCollection(this);
				}
				return _values;
			}
		}

		/// <summary>
		/// Returns whether or not the NameOrNumberTree contains the given value.
		/// </summary>
		public bool ContainsValue(TVal value)
		{
			// Enumerating Values builds a sorted snapshot of the whole tree, so each call reads
			// every value in the tree.
			foreach (TVal val in Values)
			{
				if (value.Equals(val))
				{
					return true;
				}
			}
			return false;
		}

		ICollection<TKey> IDictionary<TKey, TVal>.Keys
		{
			get { return Keys; }
		}

		ICollection<TVal> IDictionary<TKey, TVal>.Values
		{
			get { return Values; }
		}

		/// <summary>
		/// The getter throws KeyNotFoundException for an absent key; TryGetValue returns false
		/// instead.
		/// </summary>
		public TVal this[TKey key] {
			get
			{
				TVal value;
				if (!TryGetValue(key, out value))
				{
					throw new KeyNotFoundException("The key was not found in NameOrNumberTree.");
				}
				return value;
			}
			set
			{
				if (key == null)
				{
					throw new ArgumentNullException("key");
				}
				var matches = new List<NodeMatch>();
				// Passing false means assigning to an existing key replaces its value instead of
				// throwing.
				AddElement(key, value, Root, matches, false, new HashSet<int>());
				// The split runs only after the insert has finished and the path is complete.
				Split(matches);
			}
		}
		/// <summary>
		/// Returns whether or not the NameOrNumberTree contains the given key.
		/// </summary>
		/// <param name="key">The key to check for.</param>
		/// <returns>true if key is present; false if not.</returns>
		/// <exception cref="ArgumentNullException"/>
		public bool ContainsKey(TKey key)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			// A null result means the key is absent, because ToVal throws rather than returning
			// null.
			return (FindElement(key, Root, null, new HashSet<int>()) != null);
		}

		public bool TryGetValue(TKey key, out TVal value)
		{
			// The out value is set before the null check, so it is null if the method throws.
			value = null;
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			value = FindElement(key, Root, null, new HashSet<int>());
			return value != null;
		}

		/// <summary>
		/// Takes two traversals: one to refuse a duplicate key, then one through the indexer to
		/// insert and split.
		/// </summary>
		public void Add(TKey key, TVal value)
		{
			if (ContainsKey(key))
			{
				throw new ArgumentException("An item with the same key has already been added.", "key");
			}
			this[key] = value;
		}

		public bool Remove(TKey key)
		{
			return RemoveElement(key);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count
		{
			// Every read walks the whole tree, and the CopyTo methods read it several times.
			get { return GetCount(Root, new HashSet<int>()); }
		}

		bool ICollection<KeyValuePair<TKey, TVal>>.IsReadOnly
		{
			get { return false; }
		}

		bool ICollection<KeyValuePair<TKey, TVal>>.Contains(KeyValuePair<TKey, TVal> item)
		{
			TVal value = null;
			// The pair counts as present only when its key is found and the stored value compares
			// equal to it with ==.
			return TryGetValue(item.Key, out value) && (value == item.Value);
		}

		void ICollection<KeyValuePair<TKey, TVal>>.Add(KeyValuePair<TKey, TVal> item) { Add(item.Key, item.Value); }

		/// <summary>
		/// Kids and entries are always removed at index 0 until the counts taken at the start run
		/// out. The arrays themselves remain, empty, and Root's limits are left as they were.
		/// </summary>
		public void Clear()
		{
			int kidCount = HasKids(Root) ? GetKidCount(Root) : 0;
			for (int i = 0; i < kidCount; i++)
			{
				RemoveKid(Root, 0);
			}

			int keyCount = HasKeys(Root) ? GetKeyCount(Root) : 0;
			for (int i = 0; i < keyCount; i++)
			{
				RemoveKey(Root, 0);
			}
		}

		bool ICollection<KeyValuePair<TKey, TVal>>.Remove(KeyValuePair<TKey, TVal> item)
		{
			bool rc = false;
			TVal value = null;
			// The pair is removed only when the key is present and its value compares equal with
			// ==; otherwise this returns false.
			if (TryGetValue(item.Key, out value)) {
				rc = value == item.Value;
			}
			if (rc)
			{
				Remove(item.Key);
			}
			return rc;
		}

		void ICollection<KeyValuePair<TKey, TVal>>.CopyTo(KeyValuePair<TKey, TVal>[] array, int index)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}
			// An index equal to the array's length is accepted, so an empty tree can be copied to
			// the end of an array.
			if (index < 0 || index > array.Length)
			{
				throw new ArgumentOutOfRangeException("arrayIndex");
			}
			if (index + Count > array.Length)
			{
				throw new ArgumentException("The array is too small to copy the contents of this NameOrNumberTree.");
			}
			// Keys come out in sorted order, and each value is fetched with a fresh lookup.
			foreach (TKey key in Keys)
			{
				array[index++] = new KeyValuePair<TKey, TVal>(key, this[key]);
			}
		}

		bool IDictionary.IsFixedSize
		{
			get { return false; }
		}

		bool IDictionary.IsReadOnly
		{
			get { return false; }
		}

		ICollection IDictionary.Keys
		{
			get { return Keys; }
		}

		ICollection IDictionary.Values
		{
			get { return Values; }
		}

		object IDictionary.this[object key]
		{
			get
			{
				if (key == null)
				{
					throw new ArgumentNullException("key");
				}
				// A key of the wrong type reads as absent and returns null instead of throwing.
				if (!(key is TKey))
				{
					return null;
				}
				else
				{
					TVal result = null;
					TryGetValue((TKey)key, out result);
					return result;
				}
			}

			set
			{
				if (key == null)
				{
					throw new ArgumentNullException("key");
				}
				// Unlike the getter, the setter refuses keys and values of the wrong type with
				// ArgumentException.
				if (!(key is TKey))
				{
					throw new ArgumentException(string.Format("The value \"{0}\" is not of type \"{1}\" and cannot be used in this generic collection {2}.", key, typeof(TKey), typeof(NameOrNumberTree<TKey, TVal>)), "key");
				}
				if (!(value is TVal))
				{
					throw new ArgumentException(string.Format("The value \"{0}\" is not of type \"{1}\" and cannot be used in this generic collection {2}.", value, typeof(TVal), typeof(NameOrNumberTree<TKey, TVal>)), "value");
				}
				this[(TKey)key] = (TVal)value;
			}
		}

		bool IDictionary.Contains(object key) {
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (!(key is TKey))
			{
				return false;
			}
			else
			{
				return ContainsKey((TKey)key);
			}
		}

		void IDictionary.Add(object key, object value) {
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (!(key is TKey))
			{
				throw new ArgumentException(string.Format("The value \"{0}\" is not of type \"{1}\" and cannot be used in this generic collection {2}.", key, typeof(TKey), typeof(NameOrNumberTree<TKey, TVal>)), "key");
			}
			if (!(value is TVal))
			{
				throw new ArgumentException(string.Format("The value \"{0}\" is not of type \"{1}\" and cannot be used in this generic collection {2}.", value, typeof(TVal), typeof(NameOrNumberTree<TKey, TVal>)), "value");
			}
			Add((TKey)key, (TVal)value);
		}

		void IDictionary.Remove(object key)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			// A key of the wrong type is ignored without an error.
			if (key is TKey)
			{
				Remove((TKey)key);
			}
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			// The tree itself is the lock object, and the key and value collections return the
			// same one.
			get { return this; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}
			if (index < 0 || index > array.Length)
			{
				throw new ArgumentOutOfRangeException("arrayIndex");
			}
			if (index + Count > array.Length)
			{
				throw new ArgumentException("The array is too small to copy the contents of this NameOrNumberTree.");
			}
			foreach (TKey key in Keys)
			{
				array.SetValue(new DictionaryEntry(key, this[key]), index++);
			}
		}

		public Enumerator GetEnumerator()
		{
			// The snapshot is taken as soon as GetEnumerator is called, so later changes to the
			// tree are not seen by this enumerator.
			return new Enumerator(DictionaryEnumeratorIterator());
		}

		IEnumerator<KeyValuePair<TKey, TVal>> IEnumerable<KeyValuePair<TKey, TVal>>.GetEnumerator()
		{
			return GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return GetEnumerator();
		}

		private IEnumerator<KeyValuePair<TKey, TVal>> DictionaryEnumeratorIterator()
		{
			// The sort order comes from Comparer<TKey>.Default, which for strings is
			// culture-sensitive, not the ordinal order Compare uses inside the tree.
			// SortedDictionary.Add throws if two leaves hold the same key.
			var dictionary = new SortedDictionary<TKey, TVal>();
			CopyTo(dictionary, Root, new HashSet<int>());
			return dictionary.GetEnumerator();
		}
#nullable enable
		/// <summary>
		/// Wraps the snapshot enumerator and adds the non-generic and dictionary views on top of
		/// it.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct Enumerator : IEnumerator<KeyValuePair<TKey, TVal>>, IDictionaryEnumerator
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IEnumerator<KeyValuePair<TKey, TVal>> enumerator;

			internal Enumerator(IEnumerator<KeyValuePair<TKey, TVal>> enumerator)
			{
				this.enumerator = enumerator;
			}

			public void Dispose()
			{
				enumerator.Dispose();
			}

			public KeyValuePair<TKey, TVal> Current
			{
				get { return enumerator.Current; }
			}

			public bool MoveNext()
			{
				return enumerator.MoveNext();
			}

			/// <summary>
			/// Non-generic callers, including IDictionary users, get each pair as a
			/// DictionaryEntry.
			/// </summary>
			object IEnumerator.Current
			{
				get
				{
					var current = enumerator.Current;
					return new DictionaryEntry(current.Key, current.Value);
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get
				{
					var current = enumerator.Current;
					return new DictionaryEntry(current.Key, current.Value);
				}
			}

			/// <summary>
			/// Reset is passed through to the snapshot's enumerator.
			/// </summary>
			void IEnumerator.Reset()
			{
				enumerator.Reset();
			}

			object IDictionaryEnumerator.Key
			{
				get
				{
					return enumerator.Current.Key;
				}
			}

			object IDictionaryEnumerator.Value
			{
				get
				{
					return enumerator.Current.Value;
				}
			}
		}
#nullable disable
		/// <summary>
		/// Represents the keys stored within a NameOrNumberTree&lt;TKey, TVal&gt;.
		/// </summary>
		public sealed class KeyCollection : ICollection<TKey>, IEnumerable<TKey>, IEnumerable, ICollection
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private NameOrNumberTree<TKey, TVal> tree;

			/// <summary>
			/// Keeps only a reference to the tree; every member reads the tree each time.
			/// </summary>
			public KeyCollection(NameOrNumberTree<TKey, TVal> dictionary)
			{
				tree = dictionary;
			}

			public int Count
			{
				get { return tree.Count; }
			}

			bool ICollection<TKey>.IsReadOnly
			{
				get { return true; }
			}

			bool ICollection.IsSynchronized
			{
			  get { return false; }
			}

			object ICollection.SyncRoot
			{
			  get { return ((ICollection)tree).SyncRoot; }
			}
			
			/// <summary>
			/// Membership is decided by a single tree search, without building a snapshot.
			/// </summary>
			bool ICollection<TKey>.Contains(TKey item)
			{
				return tree.ContainsKey(item);
			}

			void ICollection<TKey>.Clear()
			{
				// The key view is read-only; keys change only through the tree itself.
				throw new NotSupportedException("Collection is read-only and modification is not supported.");
			}

			void ICollection<TKey>.Add(TKey item)
			{
				throw new NotSupportedException("Collection is read-only and modification is not supported.");
			}

			bool ICollection<TKey>.Remove(TKey item)
			{
				throw new NotSupportedException("Collection is read-only and modification is not supported.");
			}

		  	public void CopyTo(TKey[] array, int index)
			{
				if (array == null)
				{
					throw new ArgumentNullException("array");
				}
				if (index < 0 || index > array.Length)
				{
					throw new ArgumentOutOfRangeException("arrayIndex");
				}
				if (index + tree.Count > array.Length)
				{
					throw new ArgumentException("The array is too small to copy the contents of this NameOrNumberTree.");
				}
				foreach (var key in this)
				{
					array[index++] = key;
				}
			}

		  	void ICollection.CopyTo(Array array, int index)
		  	{
				if (array == null)
				{
					throw new ArgumentNullException("array");
				}
				if (index < 0 || index > array.Length)
				{
					throw new ArgumentOutOfRangeException("arrayIndex");
				}
				if (index + tree.Count > array.Length)
				{
					throw new ArgumentException("The array is too small to copy the contents of this NameOrNumberTree.");
				}

				// Returns early when the tree is empty, after the checks above have passed.
				if (tree.Count <= 0)
				{
					return;
				}

				foreach (var key in this)
				{
					array.SetValue(key, index++);
				}
			}

			public Enumerator GetEnumerator()
			{
				return new Enumerator(KeyCollectionIterator());
			}

			IEnumerator<TKey> IEnumerable<TKey>.GetEnumerator()
			{
				return GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			/// <summary>
			/// This is an iterator method, so the key snapshot is built on the first MoveNext, not
			/// when GetEnumerator is called.
			/// </summary>
			private IEnumerator<TKey> KeyCollectionIterator()
			{
				// SortedSet uses Comparer<TKey>.Default, so string keys come out in culture order,
				// and keys that appear twice in the tree appear once here.
				var keys = new SortedSet<TKey>();
				tree.CopyKeysTo(keys, tree.Root, new HashSet<int>());
				using (var enumerator = keys.GetEnumerator()) {
					while (enumerator.MoveNext())
					{
						var key = enumerator.Current;
						yield return key;
					}
				}
			}

#nullable enable
			[StructLayout(LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<TKey>
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				IEnumerator<TKey> enumerator;

				internal Enumerator(IEnumerator<TKey> enumerator)
				{
					this.enumerator = enumerator;
				}

				public void Dispose()
				{
					enumerator.Dispose();
				}

				public TKey Current
				{
					get { return enumerator.Current; }
				}

				public bool MoveNext()
				{
					return enumerator.MoveNext();
				}

				object IEnumerator.Current
				{
					get { return enumerator.Current; }
				}

				/// <summary>
				/// The wrapped enumerator comes from an iterator method, and such enumerators throw
				/// NotSupportedException from Reset.
				/// </summary>
				void IEnumerator.Reset()
				{
					enumerator.Reset();
				}
			}
#nullable disable
		}

		/// <summary>
		/// A read-only view of the values. It reads the tree every time it is used, in the same way
		/// as KeyCollection.
		/// </summary>
		public sealed class ValueCollection : ICollection<TVal>, IEnumerable<TVal>, IEnumerable, ICollection
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private NameOrNumberTree<TKey, TVal> tree;

			public ValueCollection(NameOrNumberTree<TKey, TVal> tree)
			{
				this.tree = tree;
			}

			public int Count
			{
				get { return tree.Count; }
			}

			bool ICollection<TVal>.IsReadOnly
			{
				get { return true; }
			}

			bool ICollection.IsSynchronized
			{
			  get { return false; }
			}

			object ICollection.SyncRoot
			{
			  get { return ((ICollection)tree).SyncRoot; }
			}

			/// <summary>
			/// Delegates to ContainsValue, which compares each value in turn with Equals.
			/// </summary>
			bool ICollection<TVal>.Contains(TVal item)
			{
				return tree.ContainsValue(item);
			}

			void ICollection<TVal>.Clear()
			{
				throw new NotSupportedException("Collection is read-only and modification is not supported.");
			}

			void ICollection<TVal>.Add(TVal item)
			{
				throw new NotSupportedException("Collection is read-only and modification is not supported.");
			}

			bool ICollection<TVal>.Remove(TVal item)
			{
				throw new NotSupportedException("Collection is read-only and modification is not supported.");
			}

			public void CopyTo(TVal[] array, int index)
			{
				if (array == null)
				{
					throw new ArgumentNullException("array");
				}
				if (index < 0 || index > array.Length)
				{
					throw new ArgumentOutOfRangeException("arrayIndex");
				}
				if (index + tree.Count > array.Length)
				{
					throw new ArgumentException("The array is too small to copy the contents of this NameOrNumberTree.");
				}
				// The checks above already walked the tree, and the loop below walks it again.
				if (tree.Count <= 0)
				{
					return;
				}
				foreach (TVal val in this)
				{
					array[index++] = val;
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
				{
					throw new ArgumentNullException("array");
				}
				if (index < 0 || index > array.Length)
				{
					throw new ArgumentOutOfRangeException("arrayIndex");
				}
				if (index + tree.Count > array.Length)
				{
					throw new ArgumentException("The array is too small to copy the contents of this NameOrNumberTree.");
				}
				if (tree.Count <= 0)
				{
					return;
				}
				foreach (TVal val in this)
				{
					array.SetValue(val, index++);
				}
			}

			public Enumerator GetEnumerator()
			{
				return new Enumerator(DictionaryEnumeratorIterator());
			}

			IEnumerator<TVal> IEnumerable<TVal>.GetEnumerator()
			{
				return GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			/// <summary>
			/// Values come out in the key order of the tree's sorted snapshot, which is taken on
			/// the first MoveNext.
			/// </summary>
			private IEnumerator<TVal> DictionaryEnumeratorIterator()
			{
				using (var enumerator = tree.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						var pair = enumerator.Current;

						yield return pair.Value;
					}
				}
			}

#nullable enable
			[StructLayout(LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<TVal>
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				IEnumerator<TVal> enumerator;

				internal Enumerator(IEnumerator<TVal> enumerator)
				{
					this.enumerator = enumerator;
				}

				public void Dispose()
				{
					enumerator.Dispose();
				}

				public TVal Current
				{
					get { return enumerator.Current; }
				}

				public bool MoveNext()
				{
					return enumerator.MoveNext();
				}

				object IEnumerator.Current
				{
					get
					{
						return enumerator.Current;
					}
				}

				/// <summary>
				/// The wrapped enumerator comes from an iterator method, so Reset throws
				/// NotSupportedException.
				/// </summary>
				void IEnumerator.Reset()
				{
					enumerator.Reset();
				}
			}
#nullable disable
		}

#endregion
	}
}
