/*
 * Presents a tree of nodes as a dictionary keyed by string or int. Each node holds either a kids
 * array of child nodes, each carrying lower and upper key limits, or a flat keys array in which
 * keys and values alternate. Lookups, additions and removals descend from Root by testing each
 * kid's limits. Additions record the path taken as a list of NodeMatch entries, which Split then
 * walks to break up oversized nodes, and RemoveElement walks it to prune empty children and
 * refresh limits. Count, enumeration and the key and value collections all re-walk the whole tree
 * into sorted copies each time. Every walk carries its own set of seen IDs so that a reference
 * loop throws instead of recursing forever.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements {

	/// <summary>
	/// Name or number tree.
	/// </summary>
	[Serializable]
	[DebuggerTypeProxy(typeof(NameOrNumberTreeDebugView<>))]
	[DebuggerDisplay("{DebugValue,nq}")]
	public abstract class NameOrNumberTree<TKey, TVal> : IDictionary<TKey, TVal>, IDictionary where TVal : Element, new() {

		#region Construction

		/// <summary>
		/// Rejects any key type other than string or int up front, because every helper below
		/// dispatches on typeof(TKey) and throws for anything else. Root stays null here until a
		/// derived class assigns it through the protected setter.
		/// </summary>
		protected NameOrNumberTree() {

			// legality checks
			if (typeof(TKey) != typeof(string) && typeof(TKey) != typeof(int))
				throw new InvalidOperationException("Unsupported key type " + typeof(TKey).ToString() + ". Only string and int are supported.");

			// These defaults are set by both constructors.
			SplitAt = 200;
			// With these defaults a node is split once it reaches 200 entries, and 200 / 4 gives
			// new groups of 50.
			SplitInto = 4;
		}

		/// <summary>
		/// Access a name or number tree.
		/// </summary>
		/// <param name="root">root node of name or number tree</param>
		public NameOrNumberTree(TreeNodeElement root) {

			// legality checks
			if (typeof(TKey) == typeof(string) && (!root.GetType().IsGenericType || root.GetType().GetGenericTypeDefinition() != typeof(NameTreeNodeElement<>)))
				throw new InvalidOperationException("Root node is not a NameTreeNode.");
			// Only the generic definition of the root's type is compared, not its type argument.
			// The helpers later cast nodes to the closed type for TVal.
			if (typeof(TKey) == typeof(int) && (!root.GetType().IsGenericType || root.GetType().GetGenericTypeDefinition() != typeof(NumberTreeNodeElement<>)))
				throw new InvalidOperationException("Root node is not a NumberTreeNode.");

			// Every public operation starts from Root. MakeTreeNodeElement, ToVal and ToElement
			// also take Root or its host and factory when building elements.
			Root = root;
			SplitAt = 200;
			SplitInto = 4;
		}

		/// <summary>
		/// The protected setter lets a derived class supply the root after calling the
		/// parameterless constructor.
		/// </summary>
		public TreeNodeElement Root { get; protected set; }

		#endregion

		#region Tree Online Status

		/// <summary>
		/// Split threshold. Nodes holding this many entries or more are split after an addition.
		/// </summary>
		public int SplitAt { get; set; }

		/// <summary>
		/// Split divisor. Nodes are split into groups of SplitAt / SplitInto entries (at least one).
		/// </summary>
		public int SplitInto { get; set; }

		#endregion

		#region Element Support

		/// <summary>
		/// All name trees hold Element types.
		/// </summary>
		public Type ElementType
		{
			// DebugValue uses this to label the debugger display.
			get { return typeof(TVal); }
		}

		/// <summary>
		/// Compare for order.
		/// </summary>
		/// <returns>negative if first is smaller, zero if equal, positive if first is larger</returns>
		protected int Compare(TKey key1, TKey key2) {
			// The double cast through object is needed because a generic TKey cannot be cast
			// straight to string or int; the typeof test makes the unboxing cast valid. Strings
			// compare ordinally, by UTF-16 code units, with no culture rules.
			if (typeof(TKey) == typeof(string)) {
				string s1 = (string)(object)key1;
				string s2 = (string)(object)key2;
				return String.CompareOrdinal(s1, s2);
			}
			// For ints, the sign of the difference gives the order, so Compare(3, 7) is -4 and
			// reads as "smaller".
			if (typeof(TKey) == typeof(int)) {
				int i1 = (int)(object)key1;
				int i2 = (int)(object)key2;
				return i1 - i2;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// The new node has neither keys nor kids. The first AddKey or AddKid call creates the
		/// array that decides whether it is a leaf or an inner node, and until then FindElement and
		/// AddElement would throw on it.
		/// </summary>
		protected TreeNodeElement MakeTreeNodeElement() {
			if (typeof(TKey) == typeof(string))
				return new NameTreeNodeElement<TVal>(Root, CreationOptions.Default);
			if (typeof(TKey) == typeof(int))
				return new NumberTreeNodeElement<TVal>(Root, CreationOptions.Default);
			throw new ArgumentException();
		}

		/// <summary>
		/// A node is a leaf when its entries array exists, even if that array is empty. A null
		/// array is what marks the absence of keys.
		/// </summary>
		protected bool HasKeys(TreeNodeElement node) {
			if (typeof(TKey) == typeof(string))
				return ((NameTreeNodeElement<TVal>)node).EntryNames != null;
			if (typeof(TKey) == typeof(int))
				return ((NumberTreeNodeElement<TVal>)node).EntryNums != null;
			throw new ArgumentException();
		}

		/// <summary>
		/// Counts array slots, not pairs: each key and each value takes one slot, so a leaf with 3
		/// pairs reports 6. Callers must check HasKeys first, since a null array is dereferenced
		/// here.
		/// </summary>
		protected int GetKeyCount(TreeNodeElement node) {
			if (typeof(TKey) == typeof(string))
				return ((NameTreeNodeElement<TVal>)node).EntryNames.Count;
			if (typeof(TKey) == typeof(int))
				return ((NumberTreeNodeElement<TVal>)node).EntryNums.Count;
			throw new ArgumentException();
		}

		/// <summary>
		/// Even slots hold keys, and the odd slot right after each key holds its value.
		/// </summary>
		protected Element GetKey(TreeNodeElement node, int i) {
			if (typeof(TKey) == typeof(string))
				return ((NameTreeNodeElement<TVal>)node).EntryNames[i];
			if (typeof(TKey) == typeof(int))
				return ((NumberTreeNodeElement<TVal>)node).EntryNums[i];
			throw new ArgumentException();
		}

		/// <summary>
		/// Int32.MaxValue is always at least Count, so InsertKey appends.
		/// </summary>
		protected void AddKey(TreeNodeElement parent, Element key) {
			InsertKey(parent, key, Int32.MaxValue);
		}

		/// <summary>
		/// Creates the array on first use, which is how a fresh node from MakeTreeNodeElement
		/// becomes a leaf.
		/// </summary>
		protected void InsertKey(TreeNodeElement parent, Element key, int index) {
			if (typeof(TKey) == typeof(string)) {
				NameTreeNodeElement<TVal> node = (NameTreeNodeElement<TVal>)parent;
				if (node.EntryNames == null)
					node.EntryNames = new ArrayElement<Element>(node, CreationOptions.Default);
				// An index below Count inserts before the element at that slot; any larger index
				// appends.
				if (index < node.EntryNames.Count)
					node.EntryNames.Insert(index, key);
				else
					node.EntryNames.Add(key);
				return;
			}
			if (typeof(TKey) == typeof(int)) {
				NumberTreeNodeElement<TVal> node = (NumberTreeNodeElement<TVal>)parent;
				if (node.EntryNums == null)
					node.EntryNums = new ArrayElement<Element>(node, CreationOptions.Default);
				if (index < node.EntryNums.Count)
					node.EntryNums.Insert(index, key);
				else
					node.EntryNums.Add(key);
				return;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Removes one slot only. To drop a pair, RemoveElement calls this twice at the same index,
		/// because the value shifts down into the key's slot after the first call.
		/// </summary>
		protected void RemoveKey(TreeNodeElement node, int index) {
			if (typeof(TKey) == typeof(string)) {
				((NameTreeNodeElement<TVal>)node).EntryNames.RemoveAt(index);
				return;
			}
			if (typeof(TKey) == typeof(int)) {
				((NumberTreeNodeElement<TVal>)node).EntryNums.RemoveAt(index);
				return;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Sets the array to null rather than emptying it, so HasKeys turns false. Split relies on
		/// this to turn a leaf it has pushed down into a pure inner node.
		/// </summary>
		protected void DeleteKeys(TreeNodeElement node) {
			if (typeof(TKey) == typeof(string)) {
				((NameTreeNodeElement<TVal>)node).EntryNames = null;
				return;
			}
			if (typeof(TKey) == typeof(int)) {
				((NumberTreeNodeElement<TVal>)node).EntryNums = null;
				return;
			}
			throw new ArgumentException();
		}


		/// <summary>
		/// String keys come from the text of the element's string atom; int keys come from its
		/// number atom.
		/// </summary>
		protected TKey ToKey(Element element) {
			if (typeof(TKey) == typeof(string))
				return (TKey)(object)element.StringAtom.Text;
			if (typeof(TKey) == typeof(int))
				return (TKey)(object)element.NumAtom.Num;
			throw new ArgumentException();
		}

		/// <summary>
		/// Converts a value slot into TVal through Root's element factory. When the conversion
		/// yields null, the mismatch is reported to any validation context before the throw.
		/// </summary>
		protected TVal ToVal(Element element) {
			TVal result = Element.FromAtom<TVal>(Root.ElementFactory, element.RefOrAtom, element.Host, null);
			if (result is null && element != null && element.ValidationContext != null)
				element.ValidationContext.ReportIncorrectItemType(typeof(TVal).Name, null, element.RefOrAtom);
			// Because of this throw, a null from FindElement can only mean the key was not found,
			// never a bad value.
			if (result is null)
				throw new ArgumentException("Incorrect item type");
			return result;
		}

		/// <summary>
		/// Wraps a key in a new atom element on Root's host so it can be stored in a keys array.
		/// </summary>
		protected Element ToElement(TKey element) {
			if (typeof(TKey) == typeof(string))
				return new Element(new StringAtom((string)(object)element), Root.Host);
			if (typeof(TKey) == typeof(int))
				return new Element(new NumAtom((int)(object)element), Root.Host);
			throw new ArgumentException();
		}

		#endregion

		#region Node Online Status

		/// <summary>
		/// Every traversal checks HasKids before HasKeys, so a node holding both arrays is treated
		/// as an inner node and its keys are ignored.
		/// </summary>
		protected bool HasKids(TreeNodeElement node) {
			if (typeof(TKey) == typeof(string))
				return ((NameTreeNodeElement<TVal>)node).EntryKids != null;
			if (typeof(TKey) == typeof(int))
				return ((NumberTreeNodeElement<TVal>)node).EntryKids != null;
			throw new ArgumentException();
		}

		/// <summary>
		/// Unlike GetKeyCount, this returns 0 for a missing array, so Clear and RemoveElement may
		/// call it on any node.
		/// </summary>
		protected int GetKidCount(TreeNodeElement node) {
			if (typeof(TKey) == typeof(string)) {
				ArrayElement<NameTreeNodeElement<TVal>> kids = ((NameTreeNodeElement<TVal>)node).EntryKids;
				if (kids == null)
					return 0;
				return kids.Count;
			}
			if (typeof(TKey) == typeof(int)) {
				ArrayElement<NumberTreeNodeElement<TVal>> kids = ((NumberTreeNodeElement<TVal>)node).EntryKids;
				if (kids == null)
					return 0;
				return kids.Count;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// The kid is read from the typed kids array and returned as its common base type.
		/// </summary>
		protected TreeNodeElement GetKid(TreeNodeElement node, int i) {
			if (typeof(TKey) == typeof(string))
				return (TreeNodeElement)((NameTreeNodeElement<TVal>)node).EntryKids[i];
			if (typeof(TKey) == typeof(int))
				return (TreeNodeElement)((NumberTreeNodeElement<TVal>)node).EntryKids[i];
			throw new ArgumentException();
		}

		protected void AddKid(TreeNodeElement parent, TreeNodeElement key) {
			InsertKid(parent, key, Int32.MaxValue);
		}

		/// <summary>
		/// Uses the same append-or-insert rule as InsertKey. Split passes index++ so that each new
		/// sibling lands right after the previous one.
		/// </summary>
		protected void InsertKid(TreeNodeElement parent, TreeNodeElement key, int index) {
			if (typeof(TKey) == typeof(string)) {
				NameTreeNodeElement<TVal> node = (NameTreeNodeElement<TVal>)parent;
				if (node.EntryKids == null)
					node.EntryKids = new ArrayElement<NameTreeNodeElement<TVal>>(node, CreationOptions.Default);
				if (index < node.EntryKids.Count)
					node.EntryKids.Insert(index, (NameTreeNodeElement<TVal>)key);
				else
					node.EntryKids.Add((NameTreeNodeElement<TVal>)key);
				return;
			}
			if (typeof(TKey) == typeof(int)) {
				NumberTreeNodeElement<TVal> node = (NumberTreeNodeElement<TVal>)parent;
				if (node.EntryKids == null)
					node.EntryKids = new ArrayElement<NumberTreeNodeElement<TVal>>(node, CreationOptions.Default);
				if (index < node.EntryKids.Count)
					node.EntryKids.Insert(index, (NumberTreeNodeElement<TVal>)key);
				else
					node.EntryKids.Add((NumberTreeNodeElement<TVal>)key);
				return;
			}
			throw new ArgumentException();
		}

		protected void RemoveKid(TreeNodeElement node, int index) {
			if (typeof(TKey) == typeof(string)) {
				((NameTreeNodeElement<TVal>)node).EntryKids.RemoveAt(index);
				return;
			}
			if (typeof(TKey) == typeof(int)) {
				((NumberTreeNodeElement<TVal>)node).EntryKids.RemoveAt(index);
				return;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Returns null when the limits are missing or hold fewer than two entries. The result is a
		/// fresh object, so changing its fields alters nothing until SetLimits writes it back.
		/// FindElement, AddElement and Split dereference the result for kids without a null check,
		/// so every kid must carry limits; only leaves handled directly are tested for null.
		/// </summary>
		protected Limits GetLimits(TreeNodeElement node) {
			if (typeof(TKey) == typeof(string)) {
				IList<string> strs = ((NameTreeNodeElement<TVal>)node).EntryLimits;
				if (strs == null || strs.Count < 2)
					return null;
				return new Limits(strs[0], strs[1]);
			}
			if (typeof(TKey) == typeof(int)) {
				IList<int> ints = ((NumberTreeNodeElement<TVal>)node).EntryLimits;
				if (ints == null || ints.Count < 2)
					return null;
				return new Limits(ints[0], ints[1]);
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Replaces the stored limits with a new two-element array of lower and upper. It hands
		/// back the same Limits object it was given.
		/// </summary>
		protected Limits SetLimits(TreeNodeElement node, Limits limits) {
			if (typeof(TKey) == typeof(string)) {
				string lower = (string)(object)limits.Lower;
				string upper = (string)(object)limits.Upper;
				((NameTreeNodeElement<TVal>)node).EntryLimits = new string[] { lower, upper };
				return limits;
			}
			if (typeof(TKey) == typeof(int)) {
				int lower = (int)(object)limits.Lower;
				int upper = (int)(object)limits.Upper;
				((NumberTreeNodeElement<TVal>)node).EntryLimits = new int[] { lower, upper };
				return limits;
			}
			throw new ArgumentException();
		}

		#endregion

		#region Find Value

		/// <summary>
		/// Find the Value attached to a Key.
		/// </summary>
		/// <param name="key">Key at which Value so look</param>
		/// <param name="node">Parent-free Element to search (or not), will terminate automatically when key not in same node (or parent for that matter)</param>
		/// <param name="matches">index of match at each level or null</param>
		/// <param name="ids">reference ids seen so far, to control loops</param>
		/// <returns>Value found or null if key not found</returns>
		/// <exception cref="ArgumentException">problem with tree structure, probably a loop</exception>
		protected TVal FindElement(TKey key, TreeNodeElement node, List<NodeMatch> matches, HashSet<int> ids) {

			// check reference
			if (node.Ref != null) {
				// Only nodes reached through a reference have a Ref, so only those are tracked.
				// Seeing the same reference ID twice in one search means a cycle. Each public
				// caller passes a fresh set.
				if (ids.Contains(node.Ref.ID))
					throw new ArgumentException("Tree is damaged, probably a loop.");
				ids.Add(node.Ref.ID);
			}

			// look deeper
			if (HasKids(node)) {
				// Scans kids in order and descends into the first one whose limits enclose the
				// key. For kids [a..f] and [g..m], key "h" fails the first (h > f) and matches the
				// second.
				int c = GetKidCount(node);
				for (int i = 0; i < c; i++) {
					TreeNodeElement kid = GetKid(node, i);
					Limits limits = GetLimits(kid);
					bool loFlag = Compare(key, limits.Lower) >= 0;
					bool hiFlag = Compare(key, limits.Upper) <= 0;
					// The recursive result is returned even when it is null, and no later kid is
					// tried. This relies on kid ranges not overlapping.
					if (loFlag && hiFlag) {
						if (matches != null)
							matches.Add(new NodeMatch(node, i));
						return FindElement(key, kid, matches, ids);
					}
				}
			} else if (HasKeys(node)) {
				int n = GetKeyCount(node);
				// A linear scan over key slots only, stepping by two. The recorded index is the
				// key's slot, which RemoveElement later uses to delete the pair.
				for (int i = 0; i < n; i += 2) {
					if (Compare(key, ToKey(GetKey(node, i))) == 0) {
						if (matches != null)
							matches.Add(new NodeMatch(node, i));
						return ToVal(GetKey(node, i + 1));
					}
				}
			} else {
				// Reached for a node with neither array, such as a fresh root or a node just built
				// by MakeTreeNodeElement.
				throw new ArgumentException("Unexpected tree structure node is neither a kid or a key");
			}

			// got this far, not found
			return null;

		}

		#endregion

		#region Add Value

		/// <summary>
		/// Add a KeyValue.
		/// </summary>
		/// <param name="key">Key at which Value so look</param>
		/// <param name="value">Value to add, replacing but not overwriting any Value that existed before</param>
		/// <param name="node">Parent-free Element to search and maybe connect to</param>
		/// <param name="matches">index of match at each level or null</param>
		/// <param name="throwOnDuplicate">throw on detecting a value already exists at key</param>
		/// <param name="ids">reference ids seen so far, to control loops</param>
		/// <exception cref="ArgumentException">tree structure issue, probably a loop</exception>
		/// <exception cref="ArgumentException">key already exist when throwing on duplicate</exception>
		protected void AddElement(TKey key, TVal value, TreeNodeElement node, List<NodeMatch> matches, bool throwOnDuplicate, HashSet<int> ids) {

			// check reference
			if (node.Ref != null) {
				// Uses the same loop guard as FindElement, with the ID set shared across the whole
				// recursive descent.
				if (ids.Contains(node.Ref.ID))
					throw new ArgumentException("Tree is damaged, probably a loop.");
				ids.Add(node.Ref.ID);
			}

			// look deeper
			if (HasKids(node)) {
				// Each kid is tested in order against three cases: the key lies inside its limits,
				// the key lies below its lower limit, or this is the last kid and the key lies
				// above its upper limit. The first case that holds decides where the key goes, and
				// the loop stops.
				int n = GetKidCount(node);
				for (int i = 0; i < n; i++) {
					TreeNodeElement kid = GetKid(node, i);
					Limits limits = GetLimits(kid);
					bool loFlag = Compare(key, limits.Lower) >= 0;
					bool hiFlag = Compare(key, limits.Upper) <= 0;
					// When the key falls inside the kid's range, the kid's limits need no change.
					if (loFlag && hiFlag) {
						if (matches != null)
							matches.Add(new NodeMatch(node, i));
						AddElement(key, value, kid, matches, throwOnDuplicate, ids);
						break;
					}
					// Reached only after every earlier kid's range was passed, so a key falling in
					// the gap between two kids joins the later one. For kids [b..d] and [h..k],
					// key "f" goes into the second kid, whose limits become [f..k].
					if (!loFlag) {
						if (matches != null)
							matches.Add(new NodeMatch(node, i));
						AddElement(key, value, kid, matches, throwOnDuplicate, ids);
						limits.Lower = key;
						SetLimits(kid, limits);
						break;
					}
					// A key above every range joins the last kid, which stretches its upper limit.
					// With kids [b..d] and [h..k], key "z" makes the last kid [h..z].
					if (i == n - 1 && !hiFlag) {
						if (matches != null)
							matches.Add(new NodeMatch(node, i));
						AddElement(key, value, kid, matches, throwOnDuplicate, ids);
						limits.Upper = key;
						SetLimits(kid, limits);
						break;
					}
				}
				// An empty kids array gets a single new leaf holding the pair, with limits [key,
				// key]. No match is recorded for that leaf, so Split does not look at it.
				if (n == 0) {
					// for completeness, should not arise in theory
					TreeNodeElement kid = (TreeNodeElement)MakeTreeNodeElement();
					AddKid(node, kid);
					AddKey(kid, ToElement(key));
					AddKey(kid, value);
					SetLimits(kid, new Limits(key, key));
				}
			} else if (HasKeys(node)) {
				bool found = false;
				int n = GetKeyCount(node);
				// Leaves are kept sorted ascending by Compare. The scan stops at the first key
				// that is equal to or greater than the new key.
				for (int i = 0; i < n; i += 2) {
					TKey testKey = ToKey(GetKey(node, i));
					// On an equal key, the value slot is replaced by removing it and inserting the
					// new value at the same place. The old value element is left untouched apart
					// from being dropped from the array.
					if (Compare(key, testKey) == 0) {
						// redefine - no easy way to check if going backwards in performance
						if (throwOnDuplicate)
							throw new ArgumentException("Value already exists for key.");
						if (matches != null)
							matches.Add(new NodeMatch(node, i));
						RemoveKey(node, i + 1);
						InsertKey(node, value, i + 1);
						found = true;
						break;
					}
					// Inserting before the first larger key keeps the order: adding c to
					// [b,vb,d,vd] stops at d, at slot 2, and gives [b,vb,c,vc,d,vd].
					if (Compare(key, testKey) < 0) {
						if (matches != null)
							matches.Add(new NodeMatch(node, i));
						InsertKey(node, ToElement(key), i);
						InsertKey(node, value, i + 1);
						// Only a key placed at slot 0 can change the leaf's lower limit. The
						// leaf's limits are updated only if it has any.
						if (i == 0) {
							Limits limits = GetLimits(node);
							if (limits != null) {
								limits.Lower = key;
								SetLimits(node, limits);
							}
						}
						found = true;
						break;
					}
				}
				// The key is larger than every key present, so the pair is appended. The recorded
				// index is the old slot count, and the leaf's upper limit rises to the key.
				if (!found) {
					if (matches != null)
						matches.Add(new NodeMatch(node, n));
					AddKey(node, ToElement(key));
					AddKey(node, value);
					Limits limits = GetLimits(node);
					if (limits != null) {
						limits.Upper = key;
						SetLimits(node, limits);
					}
				}
			} else {
				throw new ArgumentException("Unexpected tree structure node is neither a kid or a key");
			}
		}

		#endregion

		#region Split Node Utilities

		/// <summary>
		/// Called after AddElement with the path it recorded. The last entry is normally the leaf
		/// that received the pair, and every earlier entry is an ancestor. Every split here passes
		/// a null parent, so a full node is split in place: its contents move into new children
		/// beneath it and the tree grows deeper. With the defaults, a leaf reaching 200 pairs
		/// becomes an inner node over 4 leaves of 50 pairs each.
		/// </summary>
		protected void Split(List<NodeMatch> matches) {

			// if last match has too many keys, split that node
			if (matches.Count > 0) {
				// For this deepest entry only the key pairs are counted.
				TreeNodeElement lastNode = matches[matches.Count - 1].Node;
				int lastNodeKeyPairs = HasKeys(lastNode) ? GetKeyCount(lastNode) / 2 : 0;
				if (lastNodeKeyPairs >= SplitAt)
					Split(lastNode, null, 0);
			}

			// scan backwards for nodes to split
			for (int i = matches.Count - 2; i >= 0; i--) {

				// skip if short enough
				TreeNodeElement node = matches[i].Node;
				// Ancestors are visited from the deepest up to the root, and each is checked for
				// too many pairs or too many kids.
				int keyPairs = HasKeys(node) ? GetKeyCount(node) / 2 : 0;
				int kids = HasKids(node) ? GetKidCount(node) : 0;
				// Inner nodes are split in place, the same way as the leaf above.
				if (keyPairs >= SplitAt || kids >= SplitAt)
					Split(node, null, 0);
			}

		}

		/// <summary>
		/// Split a node.
		/// </summary>
		/// <param name="node">node to split</param>
		/// <param name="parent">must not be null, since node could be trivial</param>
		/// <param name="index">where to insert new node in parent</param>
		protected void Split(TreeNodeElement node, TreeNodeElement parent, int index) {

			// base cases
			int iSplitInto = SplitAt / SplitInto;
			// The group size is SplitAt / SplitInto, raised to 1 if that comes out as 0. For
			// example, SplitAt 3 and SplitInto 4 give 0, which becomes 1.
			if (iSplitInto < 1)
				iSplitInto = 1;

			// extract kids and keys
			int kids = HasKids(node) ? GetKidCount(node) : 0;
			int keyPairs = HasKeys(node) ? GetKeyCount(node) / 2 : 0;
			// Kids take priority over pairs, matching the order the traversals use.
			int n = kids > 0 ? kids : keyPairs;

			// abort when small enough or at insertion point
			if (n <= iSplitInto)
				return;

			// is this a fake root
			// - keys and kids but not in same node
			// - parent and index not provided
			// - usual approach is to create a new user at a given index, and leave kids and key issue for later
			// - this one at 0 insists we decompose kids and keys before leaving at insertion point
			bool fakeRoot = parent == null;
			// In the in-place case the node becomes its own parent, and new siblings are put at
			// the front of its kids array starting at slot 0.
			if (parent == null) {
				parent = node;
				index = 0;
			}

			// list of kid nodes
			if (HasKids(node)) {
				TreeNodeElement sibling = null;
				NameOrNumberTree<TKey, TVal>.Limits limits = null;
				// Each kid is read before any sibling for its group is inserted. The original kid
				// i therefore sits at i plus the number of siblings inserted so far, which index
				// tracks. For i = 0 that is slot 0; after one sibling, the original kid 1 sits at
				// slot 2.
				for (int i = 0; i < n; i++) {
					// Split in place, the new siblings stand ahead of the kids still to be read.
					TreeNodeElement kid = GetKid(node, fakeRoot ? index + i : i);

					// new sibling
					if (i % iSplitInto == 0) {
						sibling = MakeTreeNodeElement();
						InsertKid(parent, sibling, index++);
						// The group's limits start as a copy of its first kid's limits. At the end
						// of the group the upper limit is replaced by the last kid's upper. With a
						// group size of 2 and kids [a..c], [d..f], [g..i], the new children get
						// [a..f] and [g..i].
						limits = GetLimits(kid);
					}

					// update limits (if present) at end of sibling
					if (i % iSplitInto == iSplitInto - 1 || i == n - 1) {
						// The last group may be short, so the i == n - 1 test closes it too.
						limits.Upper = GetLimits(kid).Upper;
						SetLimits(sibling, limits);
					}

					// update node
					AddKid(sibling, kid);
				}
			}
			// list of key pairs
			else if (HasKeys(node)) {
				TreeNodeElement sibling = null;
				NameOrNumberTree<TKey, TVal>.Limits limits = null;
				for (int i = 0; i < n; i++) {
					// Keys are read at fixed slots because the new siblings go into the kids
					// array, leaving the flat keys array unchanged until it is deleted.
					Element key = GetKey(node, 2 * i);
					Element val = GetKey(node, 2 * i + 1);

					// new sibling
					if (i % iSplitInto == 0) {
						sibling = MakeTreeNodeElement();
						InsertKid(parent, sibling, index++);
						// The upper limit is a placeholder until the group's last key is reached.
						limits = new NameOrNumberTree<TKey, TVal>.Limits(ToKey(key), default(TKey));
					}

					// update limits (if present) at end of sibling
					if (i % iSplitInto == iSplitInto - 1 || i == n - 1) {
						limits.Upper = ToKey(key);
						SetLimits(sibling, limits);
					}

					// update node
					AddKey(sibling, key);
					AddKey(sibling, val);
				}
			}

			// remove extracted kids and pairs
			if (fakeRoot) {
				// The new siblings now fill slots 0 to index - 1, and the original kids follow
				// them. Removing at index that many times leaves only the siblings. When a parent
				// is given, nothing is removed and the node keeps its contents.
				for (int i = 0; i < kids; i++)
					RemoveKid(parent, index);
				DeleteKeys(parent);
			}

		}

		#endregion

		#region Remove Value

		/// <summary>
		/// Remove a value, which is detached but still usable.
		/// </summary>
		/// <param name="key">key</param>
		/// <returns>true if found</returns>
		protected bool RemoveElement(TKey key) {

			// find node
			List<NodeMatch> matches = new List<NodeMatch>();
			// FindElement records the path to the pair. It can also throw on a damaged tree or an
			// unconvertible value.
			if (FindElement(key, Root, matches, new HashSet<int>()) == null)
				return false;

			// remove key pair
			TreeNodeElement node = matches[matches.Count - 1].Node;
			// Both flags are taken before the removal, while the slot still shows whether this was
			// the leaf's first or last pair.
			bool nodeLowerKey = matches[matches.Count - 1].Index == 0;
			bool nodeUpperKey = matches[matches.Count - 1].Index == GetKeyCount(node) - 2;
			// The second call removes the value, which has slid into the key's slot.
			RemoveKey(node, matches[matches.Count - 1].Index);
			RemoveKey(node, matches[matches.Count - 1].Index);

			// update limits
			if (GetKeyCount(node) > 0) {
				Limits limits = GetLimits(node);
				if (limits != null) {
					if (nodeLowerKey)
						limits.Lower = ToKey(GetKey(node, 0));
					if (nodeUpperKey)
						limits.Upper = ToKey(GetKey(node, GetKeyCount(node) - 2));
					if (nodeLowerKey || nodeUpperKey)
						SetLimits(node, limits);
				}
			}

			// remove from parents and update limits
			for (int i = matches.Count - 2; i >= 0; i--) {
				NodeMatch match = matches[i];
				TreeNodeElement parent = match.Node;
				bool nodeFirstKid = match.Index == 0;
				// Taken before any removal, so the flag describes the position the child held.
				bool nodeLastKid = match.Index == GetKidCount(parent) - 1;

				// remove with no keys and kids
				if ((HasKeys(node) && GetKeyCount(node) == 0) ||
					(HasKids(node) && GetKidCount(node) == 0))

					RemoveKid(parent, match.Index);

				// update limits
				if (nodeFirstKid || nodeLastKid) {
					// A child emptied of keys or kids has been removed above. The parent's limits
					// then come from its remaining first and last kids. For kids [a..c] and
					// [d..f], emptying the second leaves the parent with an upper limit of c. Root
					// is never removed and can end up with an empty kids array.
					int Kidns = GetKidCount(parent);
					if (Kidns > 0) {
						Limits limits = GetLimits(parent);
						if (limits != null) {
							if (nodeFirstKid)
								limits.Lower = GetLimits(GetKid(parent, 0)).Lower;
							if (nodeLastKid)
								limits.Upper = GetLimits(GetKid(parent, Kidns - 1)).Upper;
							SetLimits(parent, limits);
						}
					}
				}

				// ready for next pass
				node = parent;
			}

			// The removed value element is only dropped from its array.
			return true;
		}

		#endregion

		#region Copy to Dictionary

		/// <summary>
		/// Flattens the subtree into the dictionary. The loop guard here keys on each kid's object
		/// ID rather than its reference ID, and Root itself is not recorded. A key appearing in two
		/// leaves makes dictionary.Add throw, and a value that fails ToVal aborts the whole copy.
		/// </summary>
		protected void CopyTo(IDictionary<TKey, TVal> dictionary, TreeNodeElement node, HashSet<int> ids) {
			if (HasKids(node)) {
				int n = GetKidCount(node);
				for (int i = 0; i < n; i++) {
					TreeNodeElement kid = GetKid(node, i);
					// Every kid is expected to have an object here, because its ID is read without
					// a check.
					int objid = kid.Object.ID;
					if (ids.Contains(objid))
						throw new ArgumentException("Tree is damaged, probably a loop.");
					ids.Add(objid);
					CopyTo(dictionary, kid, ids);
				}
				return;
			}
			if (HasKeys(node)) {
				int n = GetKeyCount(node);
				for (int i = 0; i < n; i += 2) {
					TKey key = ToKey(GetKey(node, i));
					TVal val = ToVal(GetKey(node, i + 1));
					dictionary.Add(key, val);
				}
				return;
			}
			throw new ArgumentException("Unexpected tree structure node is neither a kid or a key");
		}

		/// <summary>
		/// Works like CopyTo but collects keys only, with no value conversion. Kids without an
		/// object skip the loop check. ISet.Add ignores a repeated key, so duplicates collapse
		/// silently instead of throwing.
		/// </summary>
		protected void CopyKeysTo(ISet<TKey> set, TreeNodeElement node, HashSet<int> ids) {
			if (HasKids(node)) {
				int n = GetKidCount(node);
				for (int i = 0; i < n; i++) {
					TreeNodeElement kid = GetKid(node, i);
					// Only kids that have an object take part in the loop check.
					if (kid.Object != null) {
						int objid = kid.Object.ID;
						if (ids.Contains(objid))
							throw new ArgumentException("Tree is damaged, probably a loop.");
						ids.Add(objid);
					}
					CopyKeysTo(set, kid, ids);
				}
				return;
			}
			if (HasKeys(node)) {
				int n = GetKeyCount(node);
				for (int i = 0; i < n; i += 2) {
					TKey key = ToKey(GetKey(node, i));
					set.Add(key);
				}
				return;
			}
			throw new ArgumentException("Unexpected tree structure node is neither a kid or a key");
		}

		/// <summary>
		/// Sums pairs over all leaves with the same loop guard as CopyTo. A root with neither array
		/// throws instead of reporting 0.
		/// </summary>
		protected int GetCount(TreeNodeElement node, HashSet<int> ids) {
			int count = 0;
			if (HasKids(node)) {
				int n = GetKidCount(node);
				for (int i = 0; i < n; i++) {
					TreeNodeElement kid = GetKid(node, i);
					int objid = kid.Object.ID;
					if (ids.Contains(objid))
						throw new ArgumentException("Tree is damaged, probably a loop.");
					ids.Add(objid);
					count += GetCount(kid, ids);
				}
			} else if (HasKeys(node)) {
				int n = GetKeyCount(node);
				// Slots count two per pair, so a leaf with 6 slots adds 3.
				count += n / 2;
			} else {
				throw new ArgumentException("Unexpected tree structure node is neither a kid or a key");
			}
			return count;
		}

		#endregion

		#region Debug Support

		/// <summary>
		/// Shows the value type's short name and the entry count, such as "[TypeName:3]". Reading
		/// it walks the whole tree through Count, so a damaged tree throws inside the debugger.
		/// </summary>
		private protected string DebugValue
		{
			get
			{
				string result = this.ElementType.ToString();
				int n = result.LastIndexOf('.');
				if (n >= 0)
					result = result.Substring(n + 1);
				return "[" + result + ":" + this.Count.ToString() + "]";
			}
		}

		#endregion

		#region Name or Number Tree

		/// <summary>
		/// A mutable copy of a node's limits. Changing it has no effect until it is passed to
		/// SetLimits.
		/// </summary>
		protected class Limits {
			public TKey Lower;
			public TKey Upper;
			/// <summary>
			/// Takes objects so the same constructor accepts raw strings and ints from GetLimits
			/// and TKey values from AddElement. The unboxing cast throws if the type does not match
			/// TKey.
			/// </summary>
			public Limits(object lower, object upper) {
				Lower = (TKey)lower;
				Upper = (TKey)upper;
			}
		}

		/// <summary>
		/// One step of a path through the tree. On an inner node, Index is the kid that was
		/// entered. On a leaf, it is the key's slot, or the slot count when the pair was appended.
		/// </summary>
		protected class NodeMatch {
			private NodeMatch() { }
			public NodeMatch(TreeNodeElement node, int index) { Node = node; Index = index; }
			public TreeNodeElement Node { get; set; }
			public int Index { get; set; }
		}

		#endregion

		#region IDictionary

		/// <summary>
		/// Created once and cached. The collection holds the tree and re-reads it on every
		/// enumeration, so it always reflects the current entries.
		/// </summary>
		public KeyCollection Keys {
			get {
				if (_keys == null)
					_keys = new KeyCollection(this);
				return _keys;
			}
		}

		public ValueCollection Values {
			get {
				if (_values == null)
					_values = new ValueCollection(this);
				return _values;
			}
		}

		/// <summary>
		/// Enumerates every value, which means a full sorted copy of the tree, and compares with
		/// the value's own Equals.
		/// </summary>
		public bool ContainsValue(TVal value) {
			foreach (TVal val in Values)
				if (value.Equals(val))
					return true;
			return false;
		}

		ICollection<TKey> IDictionary<TKey, TVal>.Keys {
			get { return Keys; }
		}

		ICollection<TVal> IDictionary<TKey, TVal>.Values {
			get { return Values; }
		}

		/// <summary>
		/// A missing key throws KeyNotFoundException, as a standard dictionary does.
		/// </summary>
		public TVal this[TKey key] {
			get {
				TVal val;
				if (!TryGetValue(key, out val))
					throw new KeyNotFoundException("The given key was not present in the dictionary.");
				return val;
			}
			// The null test matters only for string keys, since an int key is never null.
			set {
				if (key == null)
					throw new ArgumentNullException("'key' cannot be null or empty.");
				List<NodeMatch> matches = new List<NodeMatch>(); ;
				// Adds the pair or replaces the value of an existing key, then splits along the
				// recorded path. Root must already hold keys or kids, or AddElement throws.
				AddElement(key, value, Root, matches, false, new HashSet<int>());
				Split(matches);
			}
		}

		public bool ContainsKey(TKey key) {
			if (key == null)
				throw new ArgumentNullException("'key' cannot be null or empty.");
			return FindElement(key, Root, null, new HashSet<int>()) != null;
		}

		/// <summary>
		/// The out value is set before the null check so it is assigned even when the method
		/// throws. Because ToVal never yields null, a non-null result means the key was found.
		/// </summary>
		public bool TryGetValue(TKey key, out TVal value) {
			value = default;
			if (key == null)
				throw new ArgumentNullException("'key' cannot be null or empty.");
			value = FindElement(key, Root, null, new HashSet<int>());
			return value != null;
		}

		/// <summary>
		/// Walks the tree twice: once to check the key and once to insert it.
		/// </summary>
		public void Add(TKey key, TVal value) {
			if (ContainsKey(key))
				throw new ArgumentException("An element with the same key already exists in the dictionary.", "'key'");
			this[key] = value;
		}

		public bool Remove(TKey key) {
			return RemoveElement(key);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count {
			// Walks the whole tree on every read.
			get { return (int)GetCount(Root, new HashSet<int>()); }
		}

		bool ICollection<KeyValuePair<TKey, TVal>>.IsReadOnly {
			get { return false; }
		}

		/// <summary>
		/// Compares references, not Equals, so an equal but distinct value element does not count
		/// as contained.
		/// </summary>
		bool ICollection<KeyValuePair<TKey, TVal>>.Contains(KeyValuePair<TKey, TVal> item) {
			TVal val = default;
			return TryGetValue(item.Key, out val) && (object)val == (object)item.Value;
		}

		void ICollection<KeyValuePair<TKey, TVal>>.Add(KeyValuePair<TKey, TVal> item) {
			Add(item.Key, item.Value);
		}

		/// <summary>
		/// Kids are removed one at a time from the front. The arrays stay present but empty, so the
		/// root keeps its role; a later add into an emptied inner root takes AddElement's
		/// empty-kids branch. The root's limits are left as they were.
		/// </summary>
		public void Clear() {
			int kids = GetKidCount(Root);
			for (int i = 0; i < kids; i++)
				RemoveKid(Root, 0);
			// Counts slots, so every key and value slot is removed.
			int keys = HasKeys(Root) ? GetKeyCount(Root) : 0;
			for (int i = 0; i < keys; i++)
				RemoveKey(Root, 0);
		}

		/// <summary>
		/// Removes the key only when the stored value is the same reference as the one given.
		/// </summary>
		bool ICollection<KeyValuePair<TKey, TVal>>.Remove(KeyValuePair<TKey, TVal> item) {
			bool res = false;
			TVal val = default;
			if (TryGetValue(item.Key, out val))
				res = (object)val == (object)item.Value;
			if (res)
				Remove(item.Key);
			return res;
		}

		/// <summary>
		/// An index equal to the array length passes this check only when the tree is empty.
		/// </summary>
		void ICollection<KeyValuePair<TKey, TVal>>.CopyTo(KeyValuePair<TKey, TVal>[] array, int index) {
			if (array == null)
				throw new ArgumentNullException("'array' cannot be null.");
			// The space check costs one full walk through Count. Each entry's value is then
			// fetched by a separate lookup through the indexer.
			if (index < 0 || index > array.Length)
				throw new ArgumentOutOfRangeException("'index' cannot be less than 0 or greater than the length of 'array'.");
			if (index + Count > array.Length)
				throw new ArgumentException("'index' is greater than the available space from 'index' to the end of 'array'.");
			// Keys come back in the sorted order of KeyCollection.
			foreach (TKey k in Keys)
				array[index++] = new KeyValuePair<TKey, TVal>(k, this[k]);
		}

		bool IDictionary.IsFixedSize {
			get { return false; }
		}

		bool IDictionary.IsReadOnly {
			get { return false; }
		}

		ICollection IDictionary.Keys {
			get { return Keys; }
		}

		ICollection IDictionary.Values {
			get { return Values; }
		}

		/// <summary>
		/// A key of the wrong type returns null instead of throwing, and a missing key returns null
		/// because TryGetValue leaves the default.
		/// </summary>
		object IDictionary.this[object key] {
			get {
				if (key == null)
					throw new ArgumentNullException("'key' cannot be null.");
				// The key's type is checked before any lookup.
				if (!(key is TKey))
					return null;
				TVal val = default;
				TryGetValue((TKey)key, out val);
				return val;
			}
			set {
				if (key == null)
					throw new ArgumentNullException("'key' cannot be null.");
				if (!(key is TKey))
					throw new ArgumentException(String.Format("'{0}' is not of type '{1}'.", key, typeof(TKey), typeof(NameOrNumberTree<TKey, TVal>)), "'key'");
				if (!(value is TVal))
					throw new ArgumentException(String.Format("'{0}' is not of type '{1}'.", value, typeof(TVal), typeof(NameOrNumberTree<TKey, TVal>)), "'value'");
				this[(TKey)key] = (TVal)value;
			}
		}

		bool IDictionary.Contains(object key) {
			if (key == null)
				throw new ArgumentNullException("'key' cannot be null.");
			if (!(key is TKey))
				return false;
			return ContainsKey((TKey)key);
		}

		void IDictionary.Add(object key, object value) {
			if (key == null)
				throw new ArgumentNullException("'key' cannot be null.");
			if (!(key is TKey))
				throw new ArgumentException(String.Format("'{0}' is not of type '{1}'.", key, typeof(TKey), typeof(NameOrNumberTree<TKey, TVal>)), "'key'");
			if (!(value is TVal))
				throw new ArgumentException(String.Format("'{0}' is not of type '{1}'.", value, typeof(TVal), typeof(NameOrNumberTree<TKey, TVal>)), "'value'");
			Add((TKey)key, (TVal)value);
		}

		/// <summary>
		/// A key of the wrong type is silently ignored.
		/// </summary>
		void IDictionary.Remove(object key) {
			if (key == null)
				throw new ArgumentNullException("'key' cannot be null.");
			if (key is TKey)
				Remove((TKey)key);
		}

		bool ICollection.IsSynchronized {
			get { return false; }
		}

		/// <summary>
		/// The tree itself serves as the sync root, and both collections share it.
		/// </summary>
		object ICollection.SyncRoot {
			get { return this; }
		}

		/// <summary>
		/// Each entry is stored as a DictionaryEntry, so the target array's element type must
		/// accept that, or Array.SetValue throws.
		/// </summary>
		void ICollection.CopyTo(Array array, int index) {
			if (array == null)
				throw new ArgumentNullException("'array' cannot be null.");
			if (index < 0 || index > array.Length)
				throw new ArgumentOutOfRangeException("'index' cannot be less than 0 or greater than the length of 'array'.");
			if (index + Count > array.Length)
				throw new ArgumentException("'index' is greater than the available space from 'index' to the end of 'array'.");
			foreach (TKey k in Keys)
				array.SetValue(new DictionaryEntry(k, this[k]), index++);
		}

		/// <summary>
		/// Enumerates a snapshot of the tree, so later changes do not affect an enumeration already
		/// under way.
		/// </summary>
		public Enumerator GetEnumerator() {
			return new Enumerator(IEnumerate());
		}

		IEnumerator<KeyValuePair<TKey, TVal>> IEnumerable<KeyValuePair<TKey, TVal>>.GetEnumerator() {
			return GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		IDictionaryEnumerator IDictionary.GetEnumerator() {
			return GetEnumerator();
		}

		/// <summary>
		/// This is not an iterator method, so the full copy happens as soon as GetEnumerator is
		/// called. The SortedDictionary uses TKey's default comparer, which is culture-sensitive
		/// for strings, unlike the ordinal Compare used inside the tree, so string keys may
		/// enumerate in a different order than they are stored.
		/// </summary>
		private IEnumerator<KeyValuePair<TKey, TVal>> IEnumerate() {
			SortedDictionary<TKey, TVal> sd = new SortedDictionary<TKey, TVal>();
			CopyTo(sd, Root, new HashSet<int>());
			return sd.GetEnumerator();
		}

		/// <summary>
		/// Wraps the sorted copy's enumerator. Copies of this struct share that enumerator object.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct Enumerator : IEnumerator<KeyValuePair<TKey, TVal>>, IDictionaryEnumerator {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IEnumerator<KeyValuePair<TKey, TVal>> _enumerator;

			internal Enumerator(IEnumerator<KeyValuePair<TKey, TVal>> enumerator) {
				_enumerator = enumerator;
			}
			public void Dispose() {
				_enumerator.Dispose();
			}

			public KeyValuePair<TKey, TVal> Current {
				get { return _enumerator.Current; }
			}

			public bool MoveNext() {
				return _enumerator.MoveNext();
			}

			/// <summary>
			/// Non-generic callers get a boxed DictionaryEntry, as IDictionary enumeration expects,
			/// rather than a KeyValuePair.
			/// </summary>
			object IEnumerator.Current {
				get {
					KeyValuePair<TKey, TVal> kvp = _enumerator.Current;
					return new DictionaryEntry(kvp.Key, kvp.Value);
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry {
				get {
					KeyValuePair<TKey, TVal> kvp = _enumerator.Current;
					return new DictionaryEntry(kvp.Key, kvp.Value);
				}
			}

			void IEnumerator.Reset() {
				_enumerator.Reset();
			}

			object IDictionaryEnumerator.Key {
				get { return _enumerator.Current.Key; }
			}

			object IDictionaryEnumerator.Value {
				get { return _enumerator.Current.Value; }
			}
		}

		/// <summary>
		/// A read-only view of the tree's keys: Add, Remove and Clear throw NotSupportedException.
		/// </summary>
		public sealed class KeyCollection : ICollection<TKey>, ICollection {

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private NameOrNumberTree<TKey, TVal> _tree;

			public KeyCollection(NameOrNumberTree<TKey, TVal> dictionary) {
				_tree = dictionary;
			}

			/// <summary>
			/// Each read walks the whole tree.
			/// </summary>
			public int Count {
				get { return _tree.Count; }
			}

			bool ICollection<TKey>.IsReadOnly {
				get { return true; }
			}

			bool ICollection.IsSynchronized {
				get { return false; }
			}

			object ICollection.SyncRoot {
				get { return ((ICollection)_tree).SyncRoot; }
			}

			bool ICollection<TKey>.Contains(TKey item) {
				return _tree.ContainsKey(item);
			}

			void ICollection<TKey>.Clear() {
				throw new NotSupportedException("");
			}

			void ICollection<TKey>.Add(TKey item) {
				throw new NotSupportedException("");
			}

			bool ICollection<TKey>.Remove(TKey item) {
				throw new NotSupportedException("");
			}

			public void CopyTo(TKey[] array, int index) {
				if (array == null)
					throw new ArgumentNullException("'array' cannot be null.");
				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException("'index' cannot be less than 0 or greater than the length of 'array'.");
				if (index + _tree.Count > array.Length)
					throw new ArgumentException("'index' is greater than the available space from 'index' to the end of 'array'.");
				foreach (TKey item in this)
					array[index++] = item;
			}

			void ICollection.CopyTo(Array array, int index) {
				if (array == null)
					throw new ArgumentNullException("'array' cannot be null.");
				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException("'index' cannot be less than 0 or greater than the length of 'array'.");
				if (index + _tree.Count > array.Length)
					throw new ArgumentException("'index' is greater than the available space from 'index' to the end of 'array'.");
				if (_tree.Count <= 0)
					return;
				foreach (TKey item in this)
					array.SetValue(item, index++);
			}

			public Enumerator GetEnumerator() {
				return new Enumerator(IEnumerate());
			}

			IEnumerator<TKey> IEnumerable<TKey>.GetEnumerator() {
				return GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			/// <summary>
			/// This is an iterator, so the keys are copied into a sorted set only at the first
			/// MoveNext, not when GetEnumerator is called.
			/// </summary>
			private IEnumerator<TKey> IEnumerate() {
				HashSet<int> ids = new HashSet<int>();
				SortedSet<TKey> ss = new SortedSet<TKey>();
				_tree.CopyKeysTo(ss, _tree.Root, ids);
				foreach (TKey key in ss)
					yield return key;
			}

			[StructLayout(LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<TKey> {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private IEnumerator<TKey> _enumerator;
				internal Enumerator(IEnumerator<TKey> enumerator) {
					_enumerator = enumerator;
				}
				public void Dispose() {
					_enumerator.Dispose();
				}
				public TKey Current {
					get { return _enumerator.Current; }
				}
				public bool MoveNext() {
					return _enumerator.MoveNext();
				}
				object IEnumerator.Current {
					get { return _enumerator.Current; }
				}
				void IEnumerator.Reset() {
					_enumerator.Reset();
				}
			}
		}

		/// <summary>
		/// A read-only view of the values, produced by enumerating the tree. The values therefore
		/// follow the key order of the sorted copy.
		/// </summary>
		public sealed class ValueCollection : ICollection<TVal>, ICollection {

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private NameOrNumberTree<TKey, TVal> _tree;

			public ValueCollection(NameOrNumberTree<TKey, TVal> tree) {
				_tree = tree;
			}

			public int Count {
				get { return _tree.Count; }
			}

			bool ICollection<TVal>.IsReadOnly {
				get { return true; }
			}

			bool ICollection.IsSynchronized {
				get { return false; }
			}

			object ICollection.SyncRoot {
				get { return ((ICollection)_tree).SyncRoot; }
			}

			/// <summary>
			/// Matches through Equals by way of ContainsValue, while the tree's pair-level Contains
			/// compares references.
			/// </summary>
			bool ICollection<TVal>.Contains(TVal item) {
				return _tree.ContainsValue(item);
			}

			void ICollection<TVal>.Clear() {
				throw new NotSupportedException("");
			}

			void ICollection<TVal>.Add(TVal item) {
				throw new NotSupportedException("");
			}

			bool ICollection<TVal>.Remove(TVal item) {
				throw new NotSupportedException("");
			}

			public void CopyTo(TVal[] array, int index) {
				if (array == null)
					throw new ArgumentNullException("'array' cannot be null.");
				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException("'index' cannot be less than 0 or greater than the length of 'array'.");
				if (index + _tree.Count > array.Length)
					throw new ArgumentException("'index' is greater than the available space from 'index' to the end of 'array'.");
				if (_tree.Count <= 0)
					return;
				foreach (TVal item in this)
					array[index++] = item;
			}

			void ICollection.CopyTo(Array array, int index) {
				if (array == null)
					throw new ArgumentNullException("'array' cannot be null.");
				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException("'index' cannot be less than 0 or greater than the length of 'array'.");
				if (index + _tree.Count > array.Length)
					throw new ArgumentException("'index' is greater than the available space from 'index' to the end of 'array'.");
				if (_tree.Count <= 0)
					return;
				foreach (TVal item in this)
					array.SetValue(item, index++);
			}

			public Enumerator GetEnumerator() {
				return new Enumerator(IEnumerate());
			}

			IEnumerator<TVal> IEnumerable<TVal>.GetEnumerator() {
				return GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			/// <summary>
			/// Each enumeration copies the whole tree again through the tree's own enumerator.
			/// </summary>
			private IEnumerator<TVal> IEnumerate() {
				foreach (KeyValuePair<TKey, TVal> kvp in _tree)
					yield return kvp.Value;
			}

			[StructLayout(LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<TVal> {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private IEnumerator<TVal> _enumerator;
				internal Enumerator(IEnumerator<TVal> enumerator) {
					_enumerator = enumerator;
				}
				public void Dispose() {
					_enumerator.Dispose();
				}
				public TVal Current {
					get { return _enumerator.Current; }
				}
				public bool MoveNext() {
					return _enumerator.MoveNext();
				}
				object IEnumerator.Current {
					get { return _enumerator.Current; }
				}
				void IEnumerator.Reset() {
					_enumerator.Reset();
				}
			}
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Caches for the Keys and Values views, created on first access.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private KeyCollection _keys;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ValueCollection _values;

		#endregion
	}

}
