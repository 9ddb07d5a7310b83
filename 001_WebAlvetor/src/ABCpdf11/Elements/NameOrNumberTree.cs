using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf11.Elements
{
    #region NameOrNumberTree
    /// <summary>
    /// A name or number tree object.
    /// </summary>
    [Serializable]
    [DebuggerTypeProxy(typeof(NameOrNumberTreeDebugView<>))]
    [DebuggerDisplay("{DebugValue,nq}")]
    public abstract class NameOrNumberTree<TKey, TVal> : IDictionary<TKey, TVal>, IDictionary where TVal : Element, new()
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private KeyCollection _keys;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ValueCollection _values;

        /// <summary>
        /// Creates a name or number tree.
        /// </summary>
        protected NameOrNumberTree()
        {
            // Only string keys (name trees) and int keys (number trees) are supported. Every
            // overridable below switches on these two types and throws for anything else.
            if (typeof(TKey) != typeof(string) && typeof(TKey) != typeof(int))
                throw new InvalidOperationException(am.bkj(1513005120) + typeof(TKey).ToString() + am.bkj(1512971238));

            // These are the defaults: a node is split once it reaches 200 pairs or 200 kids, and
            // each piece then holds 200 / 4 = 50 items.
            SplitAt = 200;
            SplitInto = 4;
        }
        /// <summary>
        /// Creates a name or number tree with the supplied root.
        /// </summary>
        /// <param name="root">The root node.</param>
        public NameOrNumberTree(TreeNodeElement root)
        {
            // The root's generic node type has to match the key type, because the helpers below
            // cast the root to NameTreeNodeElement or NumberTreeNodeElement according to TKey.
            if (typeof(TKey) == typeof(string) && (!root.GetType().IsGenericType || root.GetType().GetGenericTypeDefinition() != typeof(NameTreeNodeElement<>)))
                throw new InvalidOperationException(am.bkj(1513005106));
            if (typeof(TKey) == typeof(int) && (!root.GetType().IsGenericType || root.GetType().GetGenericTypeDefinition() != typeof(NumberTreeNodeElement<>)))
                throw new InvalidOperationException(am.bkj(1513005535));
            Root = root;
            SplitAt = 200;
            SplitInto = 4;
        }
        /// <summary>
        /// The root node of the tree.
        /// </summary>
        public TreeNodeElement Root { get; protected set; }
        /// <summary>
        /// The threshold at which a node is split..
        /// </summary>
        public int SplitAt { get; set; }
        /// <summary>
        /// The number of nodes that a 'too large' node is split into.
        /// </summary>
        public int SplitInto { get; set; }
        /// <summary>
        /// The element type of the tree.
        /// </summary>
        public Type ElementType { get { return typeof(TVal); } }

        #region Tree Format Overridables
        /// <summary>
        /// Compares two of the collections keys.
        /// </summary>
        /// <param name="key1">The first key.</param>
        /// <param name="key2">The second key.</param>
        /// <returns>An indication of whether the first key is less than, equal to or greater than the second.</returns>
        protected int Compare(TKey key1, TKey key2)
        {
            if (typeof(TKey) == typeof(string))
            {
                var string1 = (string)(object)key1;
                var string2 = (string)(object)key2;
                // Ordinal comparison keeps the order in byte/char order, independent of culture.
                return String.CompareOrdinal(string1, string2);
            }
            if (typeof(TKey) == typeof(int))
            {
                var i1 = (int)(object)key1;
                var i2 = (int)(object)key2;
                return i1 - i2;
            }
            throw new ArgumentException();
        }
        /// <summary>
        /// Make a new tree node of the relevant type.
        /// </summary>
        /// <returns>The new tree node.</returns>
        protected TreeNodeElement MakeTreeNodeElement()
        {
            if (typeof(TKey) == typeof(string))
                return new NameTreeNodeElement<TVal>(Root, CreationOptions.Default);
            if (typeof(TKey) == typeof(int))
                return new NumberTreeNodeElement<TVal>(Root, CreationOptions.Default);
            throw new ArgumentException();
        }
        /// <summary>
        /// Returns true if the node has key/value pairs.
        /// </summary>
        /// <param name="node">The tree node.</param>
        /// <returns>True if the node has key/value pairs.</returns>
        protected bool HasKeys(TreeNodeElement node)
        {
            if (typeof(TKey) == typeof(string))
                return ((NameTreeNodeElement<TVal>)(object)node).EntryNames != null;
            if (typeof(TKey) == typeof(int))
                return ((NumberTreeNodeElement<TVal>)(object)node).EntryNums != null;
            throw new ArgumentException();
        }
        /// <summary>
        /// Returns the number of keys in the node.
        /// </summary>
        /// <param name="node">The tree node.</param>
        /// <returns>The number of keys in the node.</returns>
        protected int GetKeyCount(TreeNodeElement node)
        {
            if (typeof(TKey) == typeof(string))
                return ((NameTreeNodeElement<TVal>)(object)node).EntryNames.Count;
            if (typeof(TKey) == typeof(int))
                return ((NumberTreeNodeElement<TVal>)(object)node).EntryNums.Count;
            throw new ArgumentException();
        }
        /// <summary>
        /// Returns element i in the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="i">The element to return.</param>
        /// <returns>Element i.</returns>
        protected Element GetKey(TreeNodeElement node, int i)
        {
            if (typeof(TKey) == typeof(string))
                return ((NameTreeNodeElement<TVal>)(object)node).EntryNames[i];
            if (typeof(TKey) == typeof(int))
                return ((NumberTreeNodeElement<TVal>)(object)node).EntryNums[i];
            throw new ArgumentException();
        }
        /// <summary>
        /// Add a key to the node.
        /// </summary>
        /// <param name="parent">The node.</param>
        /// <param name="key">The key to add.</param>
        protected void AddKey(TreeNodeElement parent, Element key)
        {
            // int.MaxValue is greater than any count, so InsertKey falls through to Add and the
            // key is appended.
            InsertKey(parent, key, int.MaxValue);
        }
        /// <summary>
        /// Insert a key at the given index in the node.
        /// </summary>
        /// <param name="parent">The node.</param>
        /// <param name="key">The key to insert.</param>
        /// <param name="index">The index at which to insert.</param>
        protected void InsertKey(TreeNodeElement parent, Element key, int index)
        {
            if (typeof(TKey) == typeof(string))
            {
                var node = (NameTreeNodeElement<TVal>)(object)parent;
                if (node.EntryNames == null)
                    node.EntryNames = new ArrayElement<Element>(node, CreationOptions.Default);
                // The key array is created on first use, so a node without keys can receive them.
                // An index at or past the end appends the key.
                if (index < node.EntryNames.Count)
                    node.EntryNames.Insert(index, key);
                else
                    node.EntryNames.Add(key);
            }
            else if (typeof(TKey) == typeof(int))
            {
                var node = (NumberTreeNodeElement<TVal>)(object)parent;
                if (node.EntryNums == null)
                    node.EntryNums = new ArrayElement<Element>(node, CreationOptions.Default);
                if (index < node.EntryNums.Count)
                    node.EntryNums.Insert(index, key);
                else
                    node.EntryNums.Add(key);
            }
            else
                throw new ArgumentException();
        }
        /// <summary>
        /// Remove the key at the given index in the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="index">The index at which to remove a key.</param>
        protected void RemoveKey(TreeNodeElement node, int index)
        {
            if (typeof(TKey) == typeof(string))
                ((NameTreeNodeElement<TVal>)(object)node).EntryNames.RemoveAt(index);
            else if (typeof(TKey) == typeof(int))
                ((NumberTreeNodeElement<TVal>)(object)node).EntryNums.RemoveAt(index);
            else
                throw new ArgumentException();
        }
        /// <summary>
        /// Delete the node's keys.
        /// </summary>
        /// <param name="node">The node.</param>
        protected void DeleteKeys(TreeNodeElement node)
        {
            if (typeof(TKey) == typeof(string))
                ((NameTreeNodeElement<TVal>)(object)node).EntryNames = null;
            else if (typeof(TKey) == typeof(int))
                ((NumberTreeNodeElement<TVal>)(object)node).EntryNums = null;
            else
                throw new ArgumentException();
        }
        /// <summary>
        /// Convert an element to a key.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The converted key.</returns>
        protected TKey ToKey(Element element)
        {
            if (typeof(TKey) == typeof(string))
                return (TKey)(object)element.StringAtom.Text;
            if (typeof(TKey) == typeof(int))
                return (TKey)(object)element.NumAtom.Num;
            throw new ArgumentException();
        }
        /// <summary>
        /// Convert an element to a value.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The converted value.</returns>
        protected TVal ToVal(Element element)
        {
            // Values are resolved through the root's element factory, so an indirect reference is
            // followed to the object of type TVal. A wrong type is reported to the validation
            // context, when there is one, before throwing.
            var item = Element.FromAtom<TVal>(Root.ElementFactory, element.RefOrAtom, element.Host, null);
            if (item == null && element != null && element.ValidationContext != null)
                element.ValidationContext.ReportIncorrectItemType(typeof(TVal).Name, null, element.RefOrAtom);
            if (item == null)
                throw new ArgumentException(am.bkj(1512992882));
            return item;
        }
        /// <summary>
        /// Convert a key to an element.
        /// </summary>
        /// <param name="element">The key.</param>
        /// <returns>The converted key.</returns>
        protected Element ToElement(TKey element)
        {
            if (typeof(TKey) == typeof(string))
                return new Element(new Atoms.StringAtom((string)(object)element), Root.Host);
            if (typeof(TKey) == typeof(int))
                return new Element(new Atoms.NumAtom((int)(object)element), Root.Host);
            throw new ArgumentException();
        }
        /// <summary>
        /// Returns true if the node has kids.
        /// </summary>
        /// <param name="node">The tree node.</param>
        /// <returns>True if the node has kids.</returns>
        protected bool HasKids(TreeNodeElement node)
        {
            if (typeof(TKey) == typeof(string))
                return ((NameTreeNodeElement<TVal>)(object)node).EntryKids != null;
            if (typeof(TKey) == typeof(int))
                return ((NumberTreeNodeElement<TVal>)(object)node).EntryKids != null;
            throw new ArgumentException();
        }
        /// <summary>
        /// Gets the number of kids in the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The number of kids in the node.</returns>
        protected int GetKidCount(TreeNodeElement node)
        {
            if (typeof(TKey) == typeof(string))
                return ((NameTreeNodeElement<TVal>)(object)node).EntryKids.Count;
            if (typeof(TKey) == typeof(int))
                return ((NumberTreeNodeElement<TVal>)(object)node).EntryKids.Count;
            throw new ArgumentException();
        }
        /// <summary>
        /// Returns kid i in the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="i">The kid to return.</param>
        /// <returns>kid i.</returns>
        protected TreeNodeElement GetKid(TreeNodeElement node, int i)
        {
            if (typeof(TKey) == typeof(string))
                return ((NameTreeNodeElement<TVal>)(object)node).EntryKids[i];
            if (typeof(TKey) == typeof(int))
                return ((NumberTreeNodeElement<TVal>)(object)node).EntryKids[i];
            throw new ArgumentException();
        }
        /// <summary>
        /// Adds a kid to a node.
        /// </summary>
        /// <param name="parent">The node.</param>
        /// <param name="key">The kid to add.</param>
        protected void AddKid(TreeNodeElement parent, TreeNodeElement key)
        {
            InsertKid(parent, key, int.MaxValue);
        }
        /// <summary>
        /// Insert a kid at the given index in the node.
        /// </summary>
        /// <param name="parent">The node.</param>
        /// <param name="key">The kid to insert.</param>
        /// <param name="index">The index at which to insert.</param>
        protected void InsertKid(TreeNodeElement parent, TreeNodeElement key, int index)
        {
            if (typeof(TKey) == typeof(string))
            {
                var node = (NameTreeNodeElement<TVal>)(object)parent;
                if (node.EntryKids == null)
                    node.EntryKids = new ArrayElement<NameTreeNodeElement<TVal>>(node, CreationOptions.Default);
                if (index < node.EntryKids.Count)
                    node.EntryKids.Insert(index, (NameTreeNodeElement<TVal>)(object)key);
                else
                    node.EntryKids.Add((NameTreeNodeElement<TVal>)(object)key);
            }
            else if (typeof(TKey) == typeof(int))
            {
                var node = (NumberTreeNodeElement<TVal>)(object)parent;
                if (node.EntryKids == null)
                    node.EntryKids = new ArrayElement<NumberTreeNodeElement<TVal>>(node, CreationOptions.Default);
                if (index < node.EntryKids.Count)
                    node.EntryKids.Insert(index, (NumberTreeNodeElement<TVal>)(object)key);
                else
                    node.EntryKids.Add((NumberTreeNodeElement<TVal>)(object)key);
            }
            else
                throw new ArgumentException();
        }
        /// <summary>
        /// Remove the kid at the given index in the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="index">The index at which to remove a key.</param>
        protected void RemoveKid(TreeNodeElement node, int index)
        {
            if (typeof(TKey) == typeof(string))
                ((NameTreeNodeElement<TVal>)(object)node).EntryKids.RemoveAt(index);
            else if (typeof(TKey) == typeof(int))
                ((NumberTreeNodeElement<TVal>)(object)node).EntryKids.RemoveAt(index);
            else
                throw new ArgumentException();
        }
        /// <summary>
        /// Returns a node's key limits.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The node's key limits.</returns>
        protected Limits GetLimits(TreeNodeElement node)
        {
            if (typeof(TKey) == typeof(string))
            {
                var stringArray = ((NameTreeNodeElement<TVal>)(object)node).EntryLimits;
                // Fewer than two entries is treated as "no limits", and callers check for null.
                // The root of a tree normally has no limits.
                return stringArray == null || stringArray.Count < 2 ? null : new Limits(stringArray[0], stringArray[1]);
            }
            if (typeof(TKey) == typeof(int))
            {
                var iArray = ((NumberTreeNodeElement<TVal>)(object)node).EntryLimits;
                return iArray == null || iArray.Count < 2 ? null : new Limits(iArray[0], iArray[1]);
            }
            throw new ArgumentException();
        }
        /// <summary>
        /// Sets a node's key limits.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="limits">The limits.</param>
        protected Limits SetLimits(TreeNodeElement node, Limits limits)
        {
            if (typeof(TKey) == typeof(string))
            {
                var lower = (string)(object)limits.Lower;
                var upper = (string)(object)limits.Upper;
                ((NameTreeNodeElement<TVal>)(object)node).EntryLimits = new String[] { lower, upper };
                return limits;
            }
            if (typeof(TKey) == typeof(int))
            {
                var lower = (int)(object)limits.Lower;
                var upper = (int)(object)limits.Upper;
                ((NumberTreeNodeElement<TVal>)(object)node).EntryLimits = new int[] { lower, upper };
                return limits;
            }
            throw new ArgumentException();
        }
        #endregion

        #region Add, Delete and Retrieve
        /// <summary>
        /// Find the value associated with the supplied key, optionally tracking match nodes.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="node">The node.</param>
        /// <param name="matches">Optionally tracked tree nodes.</param>
        /// <param name="ids">Object ids of nodes visited.</param>
        /// <returns>The associated value.</returns>
        protected TVal FindElement(TKey key, TreeNodeElement node, List<NodeMatch> matches, HashSet<int> ids)
        {
            // Node object ids are collected for each lookup, so a kid array that points back to an
            // ancestor throws instead of recursing forever.
            if (ids.Contains(node.Ref.ID))
                throw new ArgumentException(am.bkj(1513005432));
            ids.Add(node.Ref.ID);
            if (HasKids(node))
            {
                var c = GetKidCount(node);
                for (var i = 0; i < c; i++)
                {
                    var kid = GetKid(node, i);
                    var limits = GetLimits(kid);
                    // Kids are tested in order against their inclusive limits, and the first kid
                    // whose range contains the key is searched. If no kid covers the key, null is
                    // returned, meaning the key is absent.
                    var inLower = Compare(key, limits.Lower) >= 0;
                    var inUpper = Compare(key, limits.Upper) <= 0;
                    if (inLower && inUpper)
                    {
                        if (matches != null)
                            matches.Add(new NodeMatch(node, i));
                        return FindElement(key, kid, matches, ids);
                    }
                }
            }
            else if (HasKeys(node))
            {
                var c = GetKeyCount(node);
                // Leaf arrays alternate key and value, so only even indexes are compared, and the
                // value is read from the next slot.
                for (var i = 0; i < c; i += 2)
                    if (Compare(key, ToKey(GetKey(node, i))) == 0)
                    {
                        if (matches != null)
                            matches.Add(new NodeMatch(node, i));
                        return ToVal(GetKey(node, i + 1));
                    }
            }
            else
                throw new ArgumentException(am.bkj(1513005404));
            // Null means "not found" to every caller, which is why TVal must be a reference type,
            // as the Element constraint ensures.
            return null;
        }
        /// <summary>
        /// Adds a key-value pair to the tree.
        /// </summary>
        /// Setting throwOnDuplicate to false makes Add a bit heavier weight but means
        /// that we don't risk having duplicates with the same key. 
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="node">The node.</param>
        /// <param name="matches">Optionally tracked tree nodes.</param>
        /// <param name="throwOnDuplicate">Whether to throw on a duplicate key.</param>
        /// <param name="ids">Object ids of nodes visited.</param>
        protected void AddElement(TKey key, TVal value, TreeNodeElement node, List<NodeMatch> matches, bool throwOnDuplicate, HashSet<int> ids)
        {
            if (ids.Contains(node.Ref.ID))
                throw new ArgumentException(am.bkj(1513005432));
            ids.Add(node.Ref.ID);
            if (HasKids(node))
            {
                var count = GetKidCount(node);
                int i;
                for (i = 0; i < count; i++)
                {
                    var kid = GetKid(node, i);
                    // The limits of each kid decide where the key goes. If the key falls inside a
                    // kid's range, descend into that kid. If the key is below the range, it lies
                    // between this kid and the previous one (or before the first), so it is added
                    // to this kid and the kid's lower limit is stretched down to it.
                    var limits = GetLimits(kid);
                    var inLower = Compare(key, limits.Lower) >= 0;
                    var inUpper = Compare(key, limits.Upper) <= 0;
                    if (inLower && inUpper)
                    {
                        if (matches != null)
                            matches.Add(new NodeMatch(node, i));
                        AddElement(key, value, kid, matches, throwOnDuplicate, ids);
                        break;
                    }
                    if (!inLower)
                    {
                        if (matches != null)
                            matches.Add(new NodeMatch(node, i));
                        AddElement(key, value, kid, matches, throwOnDuplicate, ids);
                        // The recursive call has to finish first, because the limits object was
                        // read before it and is written back afterwards with the stretched bound.
                        limits.Lower = key;
                        SetLimits(kid, limits);
                        break;
                    }
                    // The key is greater than every range, so it is appended to the last kid and
                    // that kid's upper limit is stretched up to the key. Because of the break
                    // statements, at most one of these three branches ever runs per call.
                    if (i == count - 1 && !inUpper)
                    {
                        if (matches != null)
                            matches.Add(new NodeMatch(node, i));
                        AddElement(key, value, kid, matches, throwOnDuplicate, ids);
                        limits.Upper = key;
                        SetLimits(kid, limits);
                        break;
                    }
                }
                // An intermediate node with an empty kid array gets a fresh leaf that holds just
                // this one pair, with limits equal to the key at both ends.
                if (count == 0)
                {
                    var kid = MakeTreeNodeElement();
                    AddKid(node, kid);
                    AddKey(kid, ToElement(key));
                    AddKey(kid, value);
                    SetLimits(kid, new Limits(key, key));
                }
            }
            else if (HasKeys(node))
            {
                var added = false;
                var count = GetKeyCount(node);
                for (var i = 0; i < count; i += 2)
                {
                    var kkey = ToKey(GetKey(node, i));
                    // Keys in a leaf are kept in ascending order. The first key equal to or
                    // greater than the new one decides the outcome: an equal key either throws or
                    // has its value replaced in place, and a greater key means the new pair is
                    // inserted just before it.
                    if (Compare(key, kkey) == 0)
                    {
                        if (throwOnDuplicate)
                            throw new ArgumentException(am.bkj(1513005327));
                        if (matches != null)
                            matches.Add(new NodeMatch(node, i));
                        // Only the value slot at i+1 is swapped, so the key and the node limits
                        // stay unchanged on replacement.
                        RemoveKey(node, i + 1);
                        InsertKey(node, value, i + 1);
                        added = true;
                        break;
                    }
                    if (Compare(key, kkey) < 0)
                    {
                        if (matches != null)
                            matches.Add(new NodeMatch(node, i));
                        InsertKey(node, ToElement(key), i);
                        InsertKey(node, value, i + 1);
                        // Inserting at position 0 gives the node a new smallest key, so the lower
                        // limit is lowered. A leaf with no limits, such as a root leaf, is left
                        // without them.
                        if (i == 0)
                        {
                            var limits = GetLimits(node);
                            if (limits != null)
                            {
                                limits.Lower = key;
                                SetLimits(node, limits);
                            }
                        }
                        added = true;
                        break;
                    }
                }
                // The key is larger than every key in the leaf, or the leaf is empty, so the pair
                // is appended and the upper limit is raised. The match index recorded is count,
                // which is the slot the new key lands in.
                if (!added)
                {
                    if (matches != null)
                        matches.Add(new NodeMatch(node, count));
                    AddKey(node, ToElement(key));
                    AddKey(node, value);
                    var limits = GetLimits(node);
                    if (limits != null)
                    {
                        limits.Upper = key;
                        SetLimits(node, limits);
                    }
                }
            }
            else
                throw new ArgumentException(am.bkj(1513005404));
        }
        /// <summary>
        /// Splits any 'too large' nodes visited on the supplied match list.
        /// </summary>
        /// <param name="matches">The path of visited nodes to examine.</param>
        protected void Split(List<NodeMatch> matches)
        {
            if (matches.Count > 0)
            {
                var r1 = matches[matches.Count - 1].Node;
                var r = HasKeys(r1) ? GetKeyCount(r1) : 0;
                // Only the last node on the path can hold key/value pairs, so only its pair count
                // is tested here; kid counts are tested for the ancestors in the loop below. Keys
                // are stored flat as key, value, key, value, so a node with 400 entries holds 200
                // pairs, which reaches the default SplitAt of 200.
                var k = r / 2;
                if (k >= SplitAt)
                    Split(r1, null, 0);
            }
            // Walk the path from the deepest ancestor up to the root. Inner nodes are split in
            // place, the same way as the last node above.
            for (var i = matches.Count - 2; i >= 0; i--)
            {
                var node = matches[i].Node;
                var r = HasKeys(node) ? GetKeyCount(node) : 0;
                var j = HasKids(node) ? GetKidCount(node) : 0;
                var k = r / 2;
                if (k >= SplitAt || j >= SplitAt)
                    Split(node, null, 0);
            }
        }
        /// <summary>
        /// Splits a 'too large' node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parent">The node's parent.</param>
        /// <param name="index">The index within the parent to split.</param>
        protected void Split(TreeNodeElement node, TreeNodeElement parent, int index)
        {
            // The size of each piece comes from SplitAt divided by SplitInto. With the defaults of
            // 200 and 4 each new node takes 50 kids or 50 pairs, so a node with 200 pairs becomes
            // four nodes. The result is clamped to 1 so a SplitInto larger than SplitAt still
            // makes progress.
            var splitInto = SplitAt / SplitInto;
            if (splitInto < 1)
                splitInto = 1;
            if (HasKids(node))
            {
                var c = GetKidCount(node);
                if (c > splitInto)
                {
                    // A root has no parent to receive the pieces, so the root itself becomes the
                    // parent. New kid nodes are inserted at the front of its kid list, ahead of
                    // the old kids.
                    var isRoot = parent == null;
                    if (parent == null)
                    {
                        parent = node;
                        index = 0;
                    }
                    TreeNodeElement inode = null;
                    Limits im = null;
                    // Every splitInto-th item starts a new node, which is inserted into the parent
                    // at the running index so the pieces keep their key order. For example, 7 kids
                    // with splitInto 3 give pieces of 3, 3 and 1 kids.
                    for (var i = 0; i < c; i++)
                    {
                        // Split in place, the new nodes stand ahead of the kids still to be read.
                        var kid = GetKid(node, isRoot ? index + i : i);
                        if (i % splitInto == 0)
                        {
                            inode = MakeTreeNodeElement();
                            InsertKid(parent, inode, index++);
                            im = GetLimits(kid);
                        }
                        // The upper limit is written on the last item of each piece, or on the
                        // final item if the last piece is short. The lower limit was already taken
                        // from the piece's first kid when the piece was started.
                        if (i % splitInto == splitInto - 1 || i == c - 1)
                        {
                            im.Upper = GetLimits(kid).Upper;
                            SetLimits(inode, im);
                        }
                        AddKid(inode, kid);
                    }
                    // When the root was split, its original kids now sit after the inserted
                    // pieces, starting at index. They are removed c times at that same index,
                    // which leaves only the new intermediate nodes.
                    if (isRoot)
                    {
                        for (var i = 0; i < c; i++)
                            RemoveKid(parent, index);
                        DeleteKeys(parent);
                    }
                }
            }
            else if (HasKeys(node))
            {
                // The count here is in pairs, and each pair is read as two consecutive array
                // slots: the key at i*2 and the value at i*2+1.
                var c = GetKeyCount(node) / 2;
                if (c > splitInto)
                {
                    var isRoot = parent == null;
                    if (parent == null)
                    {
                        parent = node;
                        index = 0;
                    }
                    TreeNodeElement inode = null;
                    Limits im = null;
                    for (var i = 0; i < c; i++)
                    {
                        var kkey = GetKey(node, i * 2);
                        var kval = GetKey(node, i * 2 + 1);
                        if (i % splitInto == 0)
                        {
                            inode = MakeTreeNodeElement();
                            InsertKid(parent, inode, index++);
                            // The upper limit is only a placeholder until the last pair of this
                            // piece is reached, where it is overwritten.
                            im = new Limits(ToKey(kkey), default(TKey));
                        }
                        if (i % splitInto == splitInto - 1 || i == c - 1)
                        {
                            im.Upper = ToKey(kkey);
                            SetLimits(inode, im);
                        }
                        AddKey(inode, kkey);
                        AddKey(inode, kval);
                    }
                    // A split root keeps its new kids and loses its flat key array, so it changes
                    // from a leaf into an intermediate node. A split non-root leaf is left
                    // untouched here and still holds its pairs.
                    if (isRoot)
                        DeleteKeys(parent);
                }
            }
        }
        /// <summary>
        /// Removes the element corresponding to the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if the element was removed.</returns>
        protected bool RemoveElement(TKey key)
        {
            TreeNodeElement node, pnode;
            var matches = new List<NodeMatch>();
            var item = FindElement(key, Root, matches, new HashSet<int>());
            if (item == null)
                return false;
            var match = matches[matches.Count - 1];
            node = match.Node;
            // The match index points at the key slot in the leaf. Both slots are removed at the
            // same index, because removing the key shifts the value down into that slot. isLast is
            // computed before the removal, while the count still includes the pair; for example,
            // with 6 slots the last key is at index 4.
            var isFirst = match.Index == 0;
            var isLast = match.Index == GetKeyCount(node) - 2;
            RemoveKey(node, match.Index);
            RemoveKey(node, match.Index);
            // If pairs remain, the limits of the leaf are tightened to its new first or last key.
            // When the leaf is now empty, its limits are left alone and the parent loop below
            // handles it.
            if (GetKeyCount(node) > 0)
            {
                var limits = GetLimits(node);
                if (limits != null)
                {
                    if (isFirst)
                        limits.Lower = ToKey(GetKey(node, 0));
                    if (isLast)
                        limits.Upper = ToKey(GetKey(node, GetKeyCount(node) - 2));
                    if (isFirst | isLast)
                        SetLimits(node, limits);
                }
            }
            // Walk back up the recorded path. A child that has become empty is removed from its
            // parent, and the parent's limits are updated from its first or last remaining kid
            // when the removed or changed child sat at either end. The first/last test uses the
            // kid count from before any removal.
            for (var i = matches.Count - 2; i >= 0; i--)
            {
                var m = matches[i];
                pnode = m.Node;
                var mIsFirst = m.Index == 0;
                var mIsLast = m.Index == GetKidCount(pnode) - 1;
                // node always refers to the child one level below pnode, which is reassigned at
                // the end of each pass. This means an emptied node propagates upward only as far
                // as each ancestor also becomes empty.
                if ((HasKeys(node) && GetKeyCount(node) == 0) || (HasKids(node) && GetKidCount(node) == 0))
                    RemoveKid(pnode, m.Index);
                if (mIsFirst | mIsLast)
                {
                    var kidCount = GetKidCount(pnode);
                    // A parent with no kids left keeps its stale limits. The next pass then sees
                    // it as empty and removes it from its own parent.
                    if (kidCount > 0)
                    {
                        var limits = GetLimits(pnode);
                        if (limits != null)
                        {
                            if (mIsFirst)
                                limits.Lower = GetLimits(GetKid(pnode, 0)).Lower;
                            if (mIsLast)
                                limits.Upper = GetLimits(GetKid(pnode, kidCount - 1)).Upper;
                            SetLimits(pnode, limits);
                        }
                    }
                }
                node = pnode;
            }
            return true;
        }
        #endregion

        #region Useful Mixins
        /// <summary>
        /// Copies the tree's keys and values into an unsorted dictionary.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="node">The tree or subtree to copy info from.</param>
        /// <param name="ids">Object ids of nodes visited.</param>
        protected void CopyTo(IDictionary<TKey, TVal> dictionary, TreeNodeElement node, HashSet<Int32> ids)
        {
            if (HasKids(node))
            {
                for (var i = 0; i < GetKidCount(node); i++)
                {
                    var kid = GetKid(node, i);
                    // Unlike FindElement, these walks record only kid ids and not the starting
                    // node itself.
                    var id = kid.Object.ID;
                    if (ids.Contains(id))
                        throw new ArgumentException(am.bkj(1513005432));
                    ids.Add(id);
                    CopyTo(dictionary, kid, ids);
                }
            }
            else if (HasKeys(node))
            {
                var c = GetKeyCount(node);
                for (var i = 0; i < c; i += 2)
                {
                    var k = ToKey(GetKey(node, i));
                    var v = ToVal(GetKey(node, i + 1));
                    // Dictionary.Add throws on a key that appears in more than one leaf, so
                    // duplicated keys in the document surface here.
                    dictionary.Add(k, v);
                }
            }
            else
                throw new ArgumentException(am.bkj(1513005404));
        }
        /// <summary>
        /// Copies the tree's keys into an unsorted set.
        /// </summary>
        /// <param name="set">The set.</param>
        /// <param name="node">The tree or subtree to copy from.</param>
        /// <param name="ids">Object ids of nodes visited.</param>
        protected void CopyKeysTo(ISet<TKey> set, TreeNodeElement node, HashSet<Int32> ids)
        {
            if (HasKids(node))
            {
                for (var i = 0; i < GetKidCount(node); i++)
                {
                    var kid = GetKid(node, i);
                    var id = kid.Object.ID;
                    if (ids.Contains(id))
                        throw new ArgumentException(am.bkj(1513005432));
                    ids.Add(id);
                    CopyKeysTo(set, kid, ids);
                }
            }
            else if (HasKeys(node))
            {
                var c = GetKeyCount(node);
                for (var i = 0; i < c; i += 2)
                {
                    var k = ToKey(GetKey(node, i));
                    set.Add(k);
                }
            }
            else
                throw new ArgumentException(am.bkj(1513005404));
        }
        /// <summary>
        /// Returns the number of key-value pairs.
        /// </summary>
        /// <param name="node">The tree or subtree to count.</param>
        /// <param name="ids">Object ids of nodes visited.</param>
        /// <returns>The number of key-value pairs.</returns>
        protected int GetCount(TreeNodeElement node, HashSet<Int32> ids)
        {
            var count = 0;
            if (HasKids(node))
            {
                for (var i = 0; i < GetKidCount(node); i++)
                {
                    var kid = GetKid(node, i);
                    var id = kid.Object.ID;
                    if (ids.Contains(id))
                        throw new ArgumentException(am.bkj(1513005432));
                    ids.Add(id);
                    count += GetCount(kid, ids);
                }
            }
            else if (HasKeys(node))
            {
                var c = GetKeyCount(node);
                // Each pair takes two slots, so 10 slots count as 5 entries.
                count += c / 2;
            }
            else
                throw new ArgumentException(am.bkj(1513005404));
            return count;
        }
        #endregion
        #region DebugView
        private protected string DebugValue
        {
            get
            {
                var elementType = ElementType.ToString();
                var lastDotPos = elementType.LastIndexOf('.');
                if (lastDotPos >= 0)
                    elementType = elementType.Substring(lastDotPos + 1);
                // Count walks the whole tree, so showing this in the debugger costs a full
                // traversal.
                return am.bkj(1512993793) + elementType + am.bkj(1512969525) + Count.ToString() + am.bkj(1512993817);
            }
        }
        #endregion


        #region IDictionary<TKey, TValue> Members
        #region Keys
        /// <summary>
        /// The keys of the tree.
        /// </summary>
        public KeyCollection Keys
        {
            get
            {
                // Key and value views are created lazily and cached. They are live views over the
                // tree, not snapshots.
                if (_keys == null)
                    _keys = new KeyCollection(this);
                return _keys;
            }
        }
        #endregion
        #region Values
        /// <summary>
        /// The values of the tree.
        /// </summary>
        public ValueCollection Values
        {
            get
            {
                if (_values == null)
                    _values = new ValueCollection(this);
                return _values;
            }
        }
        /// <summary>
        /// Tests whether a dictionary contains a specific value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>True if the dictionary contains the value.</returns>
        public bool ContainsValue(TVal value)
        {
            // Compares with Equals and enumerates every value, so each call resolves all values in
            // the tree.
            foreach (var v in Values)
                if (value.Equals(v))
                    return true;
            return false;
        }
        #endregion
        #region this[]
        ICollection<TKey> IDictionary<TKey, TVal>.Keys { get { return Keys; } }
        ICollection<TVal> IDictionary<TKey, TVal>.Values { get { return Values; } }
        /// <summary>
        /// Indexer.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value associated with the supplied key.</returns>
        /// <exception cref="KeyNotFoundException">Thrown if the requested key is not in the dictionary.</exception>
        public TVal this[TKey key]
        {
            get
            {
                TVal value;
                if (!TryGetValue(key, out value))
                    throw new KeyNotFoundException(am.bkj(1512966322));
                return value;
            }
            set
            {
                // Setting a value never throws on an existing key: AddElement replaces it. The
                // visited path is then used to split any node that has grown too large.
                if (key == null)
                    throw new ArgumentNullException(am.bkj(1513006798));

                var matches = new List<NodeMatch>();
                AddElement(key, value, Root, matches, false, new HashSet<Int32>());
                Split(matches);
            }
        }
        #endregion
        #region ContainsKey()
        /// <summary>
        /// Tests whether a given key is in a dictionary.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if the given key is in the dictionary.</returns>
        public bool ContainsKey(TKey key)
        {
            if (key == null)
                throw new ArgumentNullException(am.bkj(1513006789));
            return FindElement(key, Root, null, new HashSet<Int32>()) != null;
        }
        #endregion
        #region TryGetValue()
        /// <summary>
        /// Returns the value of the given key if it exists in the dictionary.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the supplied key is in the dictionary.</returns>
        public bool TryGetValue(TKey key, out TVal value)
        {
            value = default(TVal);
            if (key == null)
                throw new ArgumentNullException(am.bkj(1513006800));
            value = FindElement(key, Root, null, new HashSet<Int32>());
            return value != null;
        }
        #endregion
        #region Add()
        /// <summary>
        /// Adds a value to the collection with the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(TKey key, TVal value)
        {
            // The tree is searched twice here, once for the duplicate check and once to insert.
            if (ContainsKey(key))
                throw new ArgumentException(am.bkj(1512967486), am.bkj(1513006767));
            this[key] = value;
        }
        #endregion
        #region Remove()
        /// <summary>
        /// Removes a key-value pair from the collection corresponding to the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if the key-value pair was removed.</returns>
        public bool Remove(TKey key)
        {
            return RemoveElement(key);
        }
        #endregion
        #endregion
        #region ICollection Members
        #region Count
        /// <summary>
        /// Number of items in the tree.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Count
        {
            get
            {
                return GetCount(Root, new HashSet<Int32>());
            }
        }
        #endregion
        #region IsReadOnly
        bool ICollection<KeyValuePair<TKey, TVal>>.IsReadOnly { get { return false; } }
        #endregion
        #region Contains()
#pragma warning disable 472
        bool ICollection<KeyValuePair<TKey, TVal>>.Contains(KeyValuePair<TKey, TVal> item)
        {
            TVal val;
            // Values are freshly resolved elements, so reference equality succeeds only when the
            // resolved element is the same instance as the one passed in.
            return TryGetValue(item.Key, out val) && ReferenceEquals(val, item.Value);
        }
#pragma warning restore 472
        #endregion
        #region Add()
        /// <summary>
        /// Adds a key-value pair to the collection.
        /// </summary>
        /// <param name="item">The key-value pair.</param>
        void ICollection<KeyValuePair<TKey, TVal>>.Add(KeyValuePair<TKey, TVal> item)
        {
            Add(item.Key, item.Value);
        }
        #endregion
        #region Clear()
        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            // Only the root's kid and key arrays are emptied; a missing array counts as empty.
            var outerCount = HasKids(Root) ? GetKidCount(Root) : 0;
            for (var i = 0; i < outerCount; i++)
                RemoveKid(Root, 0);
            var innerCount = HasKeys(Root) ? GetKeyCount(Root) : 0;
            for (var i = 0; i < innerCount; i++)
                RemoveKey(Root, 0);
        }
        #endregion
        #region Remove()
#pragma warning disable 472
        bool ICollection<KeyValuePair<TKey, TVal>>.Remove(KeyValuePair<TKey, TVal> item)
        {
            var removed = false;
            TVal val;
            if (TryGetValue(item.Key, out val))
                removed = ReferenceEquals(val, item.Value);
            if (removed)
                Remove(item.Key);
            return removed;
        }
#pragma warning restore 472
        #endregion
        #region CopyTo()
        /// <summary>
        /// Copies all key-value pairs to the supplied array.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="index">The starting index.</param>
        void ICollection<KeyValuePair<TKey, TVal>>.CopyTo(KeyValuePair<TKey, TVal>[] array, int index)
        {
            if (array == null)
                throw new ArgumentNullException(am.bkj(1513006778));
            if (index < 0 || index > array.Length)
                throw new ArgumentOutOfRangeException(am.bkj(1513006769));
            // Count and every this[k] lookup each traverse the tree, so copying costs one lookup
            // per key on top of a full pass.
            if (index + Count > array.Length)
                throw new ArgumentException(am.bkj(1512966684));
            foreach (var k in Keys)
                array[index++] = new KeyValuePair<TKey, TVal>(k, this[k]);
        }
        #endregion
        #endregion

        #region IDictionary Members
        bool IDictionary.IsFixedSize { get { return false; } }
        bool IDictionary.IsReadOnly { get { return false; } }
        ICollection IDictionary.Keys { get { return Keys; } }
        ICollection IDictionary.Values { get { return Values; } }
        #region this[object key]
        object IDictionary.this[object key]
        {
            get
            {
                if (key == null)
                    throw new ArgumentNullException(am.bkj(1513006732));
                // A key of the wrong type is reported as absent rather than raising an error.
                if (!(key is TKey))
                    return null;
                TVal value = null;
                TryGetValue((TKey)key, out value);
                return value;
            }
            set
            {
                if (key == null)
                    throw new ArgumentNullException(am.bkj(1513006747));
                if (!(key is TKey))
                    throw new ArgumentException(String.Format(am.bkj(1512964777), key, typeof(TKey), typeof(NameOrNumberTree<TKey, TVal>)), am.bkj(1513006742));
                if (!(value is TVal))
                    throw new ArgumentException(String.Format(am.bkj(1512964777), value, typeof(TVal), typeof(NameOrNumberTree<TKey, TVal>)), am.bkj(1513006701));
                this[(TKey)key] = (TVal)value;
            }
        }
        #endregion
        #region Contains()
        /// <summary>
        /// Tests whether a dictionary contains a certain key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if the dictionary contains the key.</returns>
        bool IDictionary.Contains(object key)
        {
            if (key == null)
                throw new ArgumentNullException(am.bkj(1513006712));
            if (!(key is TKey))
                return false;
            return ContainsKey((TKey)key);
        }
        #endregion
        #region Add()
        void IDictionary.Add(object key, object value)
        {
            if (key == null)
                throw new ArgumentNullException(am.bkj(1513006711));
            if (!(key is TKey))
                throw new ArgumentException(String.Format(am.bkj(1512964777), key, typeof(TKey), typeof(NameOrNumberTree<TKey, TVal>)), am.bkj(1513006658));
            if (!(value is TVal))
                throw new ArgumentException(String.Format(am.bkj(1512964777), value, typeof(TVal), typeof(NameOrNumberTree<TKey, TVal>)), am.bkj(1513006681));
            Add((TKey)key, (TVal)value);
        }
        #endregion
        #region Remove()
        void IDictionary.Remove(object key)
        {
            if (key == null)
                throw new ArgumentNullException(am.bkj(1513006676));
            // Keys of the wrong type are ignored silently, as IDictionary.Remove allows.
            if (key is TKey)
                Remove((TKey)key);
        }
        #endregion
        #endregion

        #region ICollection Members
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        #region CopyTo()
        void ICollection.CopyTo(Array array, int index)
        {
            if (array == null)
                throw new ArgumentNullException(am.bkj(1513006627));
            if (index < 0 || index > array.Length)
                throw new ArgumentOutOfRangeException(am.bkj(1513006654));
            if (index + Count > array.Length)
                throw new ArgumentException(am.bkj(1512966684));
            foreach (var k in Keys)
                array.SetValue(new DictionaryEntry(k, this[k]), index++);
        }
        #endregion
        #endregion

        #region IEnumerable Members
        #region GetEnumerator()

        /// <summary>
        /// Returns an enumerator of tree items.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public Enumerator GetEnumerator()
        {
            return new Enumerator(GetInnerEnumerator());
        }
        #endregion
        #endregion
        #region IEnumerable<KeyValuePair<TKey,TVal>> Members
        IEnumerator<KeyValuePair<TKey, TVal>> IEnumerable<KeyValuePair<TKey, TVal>>.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
        #region IDictionaryEnumerator Members
        System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
        #region GetInnerEnumerator()
        private IEnumerator<KeyValuePair<TKey, TVal>> GetInnerEnumerator()
        {
            // Enumeration copies the whole tree into a SortedDictionary first, so the items come
            // out in key order and later changes to the tree do not affect an enumeration that is
            // already running. A duplicated key throws while this copy is being built.
            var sorted = new SortedDictionary<TKey, TVal>();
            CopyTo(sorted, Root, new HashSet<Int32>());
            return sorted.GetEnumerator();
        }

        #endregion

        #region Enumerator
        /// <summary>
        /// An enumerator of tree items.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        public struct Enumerator : IEnumerator<KeyValuePair<TKey, TVal>>, IDictionaryEnumerator
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IEnumerator<KeyValuePair<TKey, TVal>> enumerator;

            internal Enumerator(IEnumerator<KeyValuePair<TKey, TVal>> enumerator)
            {
                this.enumerator = enumerator;
            }

            #region IEnumerator<KeyValuePair<TKey,TValue>> Members
            #region Current
            /// <summary>
            /// The current key-value pair.
            /// </summary>
            public KeyValuePair<TKey, TVal> Current
            {
                get
                {
                    return enumerator.Current;
                }
            }
            #endregion
            #endregion

            #region IDisposable Members
            /// <summary>
            /// Disposes of the enumerator's resources.
            /// </summary>
            public void Dispose()
            {
                enumerator.Dispose();
            }
            #endregion

            #region IEnumerator Members
            /// <summary>
            /// Move to the next item in the enumeration.
            /// </summary>
            /// <returns>True if there are more items available.</returns>
            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }
            #region Current
            object System.Collections.IEnumerator.Current
            {
                get
                {
                    var entry = enumerator.Current;
                    return new DictionaryEntry(entry.Key, entry.Value);
                }
            }
            #endregion
            #endregion

            #region IDictionaryEnumerator Members
            #region Entry
            DictionaryEntry IDictionaryEnumerator.Entry
            {
                get
                {
                    var entry = enumerator.Current;
                    return new DictionaryEntry(entry.Key, entry.Value);
                }
            }
            #endregion
            void System.Collections.IEnumerator.Reset()
            {
                enumerator.Reset();
            }
            #region Key
            object System.Collections.IDictionaryEnumerator.Key
            {
                get { return enumerator.Current.Key; }
            }
            #endregion
            #region Value
            object System.Collections.IDictionaryEnumerator.Value
            {
                get { return enumerator.Current.Value; }
            }
            #endregion
            #endregion
        }
        #endregion

        #region KeyCollection
        /// <summary>
        /// A key collection.
        /// </summary>
        public sealed class KeyCollection : ICollection<TKey>, ICollection
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private NameOrNumberTree<TKey, TVal> dictionary;

            /// <summary>
            /// Creates a key collection.
            /// </summary>
            /// <param name="dictionary">The dictionary to create the key collection from.</param>
            public KeyCollection(NameOrNumberTree<TKey, TVal> dictionary)
            {
                this.dictionary = dictionary;
            }

            /// <summary>
            /// The number of items in the collection.
            /// </summary>
            public int Count { get { return dictionary.Count; } }
            bool ICollection<TKey>.IsReadOnly { get { return true; } }
            bool ICollection.IsSynchronized { get { return false; } }
            object ICollection.SyncRoot { get { return ((ICollection)dictionary).SyncRoot; } }

            bool ICollection<TKey>.Contains(TKey item)
            {
                return dictionary.ContainsKey(item);
            }
            void ICollection<TKey>.Clear()
            {
                throw new NotSupportedException(am.bkj(1512966780));
            }
            void ICollection<TKey>.Add(TKey item)
            {
                throw new NotSupportedException(am.bkj(1512966780));
            }
            bool ICollection<TKey>.Remove(TKey item)
            {
                throw new NotSupportedException(am.bkj(1512966780));
            }
            /// <summary>
            /// Copies the keys to the supplied array.
            /// </summary>
            /// <param name="array">The array.</param>
            /// <param name="index">The index at which to start copying.</param>
            public void CopyTo(TKey[] array, int index)
            {
                if (array == null)
                    throw new ArgumentNullException(am.bkj(1513005240));
                if (index < 0 || index > array.Length)
                    throw new ArgumentOutOfRangeException(am.bkj(1513005239));
                if ((index + dictionary.Count) > array.Length)
                    throw new ArgumentException(am.bkj(1512966684));
                foreach (var k in this)
                    array[index++] = k;
            }
            void ICollection.CopyTo(Array array, int index)
            {
                if (array == null)
                    throw new ArgumentNullException(am.bkj(1513005186));
                if (index < 0 || index > array.Length)
                    throw new ArgumentOutOfRangeException(am.bkj(1513005209));
                if ((index + dictionary.Count) > array.Length)
                    throw new ArgumentException(am.bkj(1512966684));
                if (dictionary.Count > 0)
                    foreach (var k in this)
                        array.SetValue(k, index++);
            }
            #region GetEnumerator()
            /// <summary>
            /// Returns an enumerator that iterates through the key collection.
            /// </summary>
            /// <returns>An enumerator.</returns>
            public Enumerator GetEnumerator()
            {
                return new Enumerator(GetInnerEnumerator());
            }
            #region IEnumerable<TKey> Members
            IEnumerator<TKey> IEnumerable<TKey>.GetEnumerator()
            {
                return GetEnumerator();
            }
            #endregion
            #region IEnumerable Members
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
            #endregion
            private IEnumerator<TKey> GetInnerEnumerator()
            {
                // Keys are collected into a SortedSet, so they come out ordered and any repeated
                // key appears only once.
                var keyset = new SortedSet<TKey>();
                dictionary.CopyKeysTo(keyset, dictionary.Root, new HashSet<Int32>());
                foreach (var key in keyset)
                    yield return key;
            }
            #endregion
            #region Enumerator
            /// <summary>
            /// An enumerator.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            public struct Enumerator : IEnumerator<TKey>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IEnumerator<TKey> enumerator;

                internal Enumerator(IEnumerator<TKey> enumerator)
                {
                    this.enumerator = enumerator;
                }

                #region IEnumerator<KeyValuePair<TKey,TValue>> Members
                #region Current
                /// <summary>
                /// The enumerator's current key.
                /// </summary>
                public TKey Current { get { return enumerator.Current; } }
                #endregion
                #endregion
                #region IDisposable Members
                /// <summary>
                /// Disposes of the enumerator's resources.
                /// </summary>
                public void Dispose()
                {
                    enumerator.Dispose();
                }
                #endregion
                #region IEnumerator Members
                /// <summary>
                /// Move to the next item in the enumeration.
                /// </summary>
                /// <returns>True if there are more items available.</returns>
                public bool MoveNext()
                {
                    return enumerator.MoveNext();
                }
                #region Current
                object System.Collections.IEnumerator.Current
                {
                    get
                    {
                        return enumerator.Current;
                    }
                }
                void System.Collections.IEnumerator.Reset()
                {
                    enumerator.Reset();
                }
                #endregion
                #endregion
            }
            #endregion
        }
        #endregion

        #region Limits
        /// <summary>
        /// Key limit definitions.
        /// </summary>
        protected class Limits
        {
            /// <summary>
            /// The lower key limit.
            /// </summary>
            public TKey Lower; // limit

            /// <summary>
            /// The upper key limit.
            /// </summary>
            public TKey Upper; // limit

            /// <summary>
            /// Builds a key limit definition.
            /// </summary>
            /// <param name="lower">The lower limit.</param>
            /// <param name="upper">The upper limit.</param>
            public Limits(object lower, object upper)
            {
                // The constructor takes object parameters so that raw array entries and TKey
                // values can both be passed in. They are unboxed or cast to TKey here and throw if
                // the type does not match.
                Lower = (TKey)lower;
                Upper = (TKey)upper;
            }
        }
        #endregion

        #region NodeMatch
        /// <summary>
        /// Useful class for tracking visited tree nodes.
        /// </summary>
        protected class NodeMatch
        {
            /// <summary>
            /// Node is the tree node that was visited. Index is the kid position within it, or the
            /// key slot for a leaf.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private TreeNodeElement node;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int index;

            #region Constructors
            private NodeMatch()
            {
            }
            /// <summary>
            /// Sets up node match with a node.
            /// </summary>
            /// <param name="node">The node.</param>
            /// <param name="index">The index.</param>
            public NodeMatch(TreeNodeElement node, int index)
            {
                Node = node;
                Index = index;
            }
            #endregion
            #region Node
            /// <summary>
            /// The current node.
            /// </summary>
            public TreeNodeElement Node { get { return node; } set { node = value; } }
            #endregion
            #region Index
            /// <summary>
            /// The current index.
            /// </summary>
            public int Index { get { return index; } set { index = value; } }
            #endregion
        }
        #endregion

        #region ValueCollection
        /// <summary>
        /// A value collection.
        /// </summary>
        public sealed class ValueCollection : ICollection<TVal>, ICollection
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private NameOrNumberTree<TKey, TVal> tree;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="tree">The tree.</param>
            public ValueCollection(NameOrNumberTree<TKey, TVal> tree)
            {
                this.tree = tree;
            }

            /// <summary>
            /// Number of items in the collection.
            /// </summary>
            public int Count { get { return tree.Count; } }
            bool ICollection<TVal>.IsReadOnly { get { return true; } }
            bool ICollection.IsSynchronized { get { return false; } }
            object ICollection.SyncRoot { get { return ((ICollection)tree).SyncRoot; } }

            bool ICollection<TVal>.Contains(TVal item)
            {
                return tree.ContainsValue(item);
            }
            void ICollection<TVal>.Clear()
            {
                throw new NotSupportedException(am.bkj(1512967060));
            }
            void ICollection<TVal>.Add(TVal item)
            {
                throw new NotSupportedException(am.bkj(1512967060));
            }
            bool ICollection<TVal>.Remove(TVal item)
            {
                throw new NotSupportedException(am.bkj(1512967060));
            }
            /// <summary>
            /// Copies all the values in the collection to an array.
            /// </summary>
            /// <param name="array">The array.</param>
            /// <param name="index">The starting index in the array.</param>
            public void CopyTo(TVal[] array, int index)
            {
                if (array == null)
                    throw new ArgumentNullException(am.bkj(1513005204));
                if (index < 0 || index > array.Length)
                    throw new ArgumentOutOfRangeException(am.bkj(1513005155));
                if ((index + tree.Count) > array.Length)
                    throw new ArgumentException(am.bkj(1512966684));
                if (tree.Count > 0)
                    foreach (var k in this)
                        array[index++] = k;
            }
            void ICollection.CopyTo(Array array, int index)
            {
                if (array == null)
                    throw new ArgumentNullException(am.bkj(1513005182));
                if (index < 0 || index > array.Length)
                    throw new ArgumentOutOfRangeException(am.bkj(1513005173));
                if ((index + tree.Count) > array.Length)
                    throw new ArgumentException(am.bkj(1512966684));
                if (tree.Count > 0)
                    foreach (var k in this)
                        array.SetValue(k, index++);
            }
            #region GetEnumerator()
            /// <summary>
            /// Returns an enumerator that iterates through the key collection.
            /// </summary>
            /// <returns>An enumerator.</returns>
            public Enumerator GetEnumerator()
            {
                return new Enumerator(GetInnerEnumerator());
            }
            #region IEnumerable<TVal> Members
            IEnumerator<TVal> IEnumerable<TVal>.GetEnumerator()
            {
                return GetEnumerator();
            }
            #endregion
            #region System.Collections.IEnumerable Members
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
            #endregion
            private IEnumerator<TVal> GetInnerEnumerator()
            {
                // Values come from the dictionary enumerator, so they are in key order.
                foreach (var entry in tree)
                    yield return entry.Value;
            }
            #endregion
            #region Enumerator
            /// <summary>
            /// An enumerator.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            public struct Enumerator : IEnumerator<TVal>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IEnumerator<TVal> enumerator;

                internal Enumerator(IEnumerator<TVal> enumerator)
                {
                    this.enumerator = enumerator;
                }

                #region IEnumerator<TVal> Members
                #region Current
                /// <summary>
                /// The enumerator's current value.
                /// </summary>
                public TVal Current { get { return enumerator.Current; } }
                #endregion
                #endregion
                #region IDisposable Members
                /// <summary>
                /// Disposes of the enumerator's resources.
                /// </summary>
                public void Dispose()
                {
                    enumerator.Dispose();
                }
                #endregion
                #region IEnumerator Members
                /// <summary>
                /// Move to the next item in the enumeration.
                /// </summary>
                /// <returns>True if there are more items available.</returns>
                public bool MoveNext()
                {
                    return enumerator.MoveNext();
                }
                #region Current
                object System.Collections.IEnumerator.Current
                {
                    get
                    {
                        return enumerator.Current;
                    }
                }
                #endregion
                void System.Collections.IEnumerator.Reset()
                {
                    enumerator.Reset();
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
