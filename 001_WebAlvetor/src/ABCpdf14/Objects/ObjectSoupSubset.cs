/*
 * Collects indirect objects from one source soup and copies them into another soup, rewriting
 * their cross-references to the new IDs. The AddFamily overloads walk dictionaries, arrays and
 * references depth-first, and each object they reach goes through AddOnlyOne. AddOnlyOne rejects
 * objects from another soup, ignores objects it already holds and runs the add filter. The default
 * filter does not add objects whose name entry matches a RemapTypes key; it records that key's ID
 * in RemapIDs instead, so RemapTypes must be filled before objects are added. CopyTo then clones
 * the held objects into the target soup, records old-to-new IDs in RemapIDs and rewrites the
 * references inside the clones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A set of IndirectObjects from an ObjectSoup.
    /// </summary>
    [Category("Component"), Description("A set of IndirectObjects from an ObjectSoup. This may be used for selecting related objects and copying them to a new soup while maintaining the relationships between the items in the selection.")]
    public sealed class ObjectSoupSubset
    {
        /// <summary>
        /// Limits how deep the add and remap recursions go; each step into a dictionary entry, an
        /// array item or a referenced object costs one level, and going below zero throws.
        /// </summary>
        private const int MaxDepth = 100;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectSoup _soup;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AddFilter _addFilter = new AddFilter(ObjectSoupSubset.IncludeUnlessRemapped);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, int> _remapTypes = new Dictionary<string, int>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<int, int> _remapIDs = new SortedDictionary<int, int>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<int, IndirectObject> _objects = new SortedDictionary<int, IndirectObject>();

        private ObjectSoupSubset() { }

        /// <summary>
        /// ObjectSet constructor.
        /// </summary>
        [Category("Settings"), Description("ObjectSet constructor.")]
        public ObjectSoupSubset(ObjectSoup soup)
        {
            // Only objects whose document's ObjectSoup is this same instance can be added later.
            _soup = soup;
        }

        /// <summary>
        /// Gets a dictionary used to redirect all objects of a specific type to a specific object ID.
        /// </summary>
        [Category("Settings"), Description("Gets a dictionary used to redirect all objects of a specific type to a specific object ID.")]
        public IDictionary<string, int> RemapTypes
        {
            get { return _remapTypes; }
        }

        /// <summary>
        /// Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup.
        /// </summary>
        [Category("Settings"), Description("Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup. Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated at the point that the CopyTo method is called.")]
        public IDictionary<int, int> RemapIDs
        {
            get { return _remapIDs; }
        }

        /// <summary>
        /// Gets the collection of IndirectObjects currently contained in the subset.
        /// </summary>
        [Category("Settings"), Description("Gets the collection of IndirectObjects currently contained in the subset.")]
        public ICollection<IndirectObject> Objects
        {
            get { return _objects.Values; }
        }

        /// <summary>
        /// Add a parent object along with all objects it refers to.
        /// </summary>
        [Category("Settings"), Description("Add a parent object along with all objects it refers to.")]
        public int AddFamily(IndirectObject parent)
        {
            return AddFamily(parent, (Func<IndirectObject, DictAtom, string, bool>)null);
        }

        /// <summary>
        /// Returns how many objects this call added, found by comparing the held count before and
        /// after the walk. skip is first asked with (object, null, null) whether to drop a whole
        /// object, then with (owner, dict, key) whether to drop single dictionary entries; a null
        /// skip drops nothing.
        /// </summary>
        internal int AddFamily(IndirectObject parent, Func<IndirectObject, DictAtom, string, bool> skip)
        {
            int countBefore = _objects.Count;
            AddObjectRecursive(parent, MaxDepth, skip);
            return _objects.Count - countBefore;
        }

        /// <summary>
        /// Add all the objects this dictionary refers to.
        /// </summary>
        [Category("Settings"), Description("Add all the objects this dictionary refers to.")]
        public int AddFamily(DictAtom parent)
        {
            return AddFamily(parent, (Func<IndirectObject, DictAtom, string, bool>)null);
        }

        internal int AddFamily(DictAtom parent, Func<IndirectObject, DictAtom, string, bool> skip)
        {
            int countBefore = _objects.Count;
            // The dictionary is not itself an indirect object, so the soup catalog serves as the
            // owner used to resolve its references.
            IndirectObject owner = _soup.Catalog;
            AddAtomRecursive(owner, parent, MaxDepth, skip);
            return _objects.Count - countBefore;
        }

        private void AddObjectRecursive(IndirectObject io, int depth, Func<IndirectObject, DictAtom, string, bool> skip)
        {
            if (skip != null && skip(io, null, null))
                return;
            // The walk only goes into an object's content when AddOnlyOne has just added it. This
            // stops reference cycles and keeps an object shared by several parents from being
            // walked twice; objects diverted by RemapTypes are not walked.
            if (AddOnlyOne(io))
                AddAtomRecursive(io, io.Atom, depth, skip);
        }

        private void AddAtomRecursive(IndirectObject owner, Atom atom, int depth, Func<IndirectObject, DictAtom, string, bool> skip)
        {
            // The walk starts at depth 100, so an atom 101 steps below the start has depth -1 and
            // throws instead of recursing further.
            if (depth < 0)
                throw new Exception(am.bkj(1512976687));
            if (atom is DictAtom)
            {
                DictAtom dict = atom as DictAtom;
                foreach (KeyValuePair<string, Atom> entry in dict)
                {
                    // A dictionary entry that skip rejects is not followed, but the object it
                    // points to can still be added through another path.
                    if (skip == null || !skip(owner, dict, entry.Key))
                        AddAtomRecursive(owner, entry.Value, depth - 1, skip);
                }
            }
            else if (atom is ArrayAtom)
            {
                foreach (Atom item in atom as ArrayAtom)
                    AddAtomRecursive(owner, item, depth - 1, skip);
            }
            else if (atom is RefAtom)
            {
                RefAtom reference = atom as RefAtom;
                // The reference is resolved through the owner object; a null result reaches
                // AddOnlyOne, which returns false for it.
                IndirectObject target = owner.ResolveObj(reference);
                AddObjectRecursive(target, depth - 1, skip);
            }
        }

        /// <summary>
        /// Add just this object ignoring any objects it may refer to.
        /// </summary>
        [Category("Settings"), Description("Add just this object ignoring any objects it may refer to.")]
        public bool AddOnlyOne(IndirectObject io)
        {
            // A null object counts as not added rather than raising an error.
            if (io == null)
                return false;
            if (io.Doc == null || io.Doc.ObjectSoup == null)
                throw new Exception(am.bkj(1512976645));
            if ((object)io.Doc.ObjectSoup != (object)_soup)
                throw new Exception(am.bkj(1512978119));
            // An object already held returns false without running the filter again, so true means
            // the object was added by this call.
            if (_objects.ContainsKey(io.ID))
                return false;
            bool include = _addFilter(this, io);
            if (include)
                _objects[io.ID] = io;
            return include;
        }

        private static bool IncludeUnlessRemapped(ObjectSoupSubset subset, IndirectObject io)
        {
            // Reads a name entry from the object's dictionary, resolving it if it is indirect;
            // when the entry is missing or is not a name, the type is the empty string, which is
            // still looked up in RemapTypes.
            NameAtom typeName = io.Resolve(Atom.GetItem(io.Atom, am.bkj(1512978064))) as NameAtom;
            string type = typeName != null ? typeName.Text : string.Empty;
            if (subset.RemapTypes.ContainsKey(type))
            {
                // For example, if RemapTypes maps type T to 3, an object 8 of type T is not added
                // and RemapIDs gets 8 to 3, so references to 8 in the copies later point at 3.
                subset.RemapIDs[io.ID] = subset.RemapTypes[type];
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection.
        /// </summary>
        [Category("Settings"), Description("Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection.")]
        public void CopyTo(ObjectSoup soup)
        {
            // Every clone must be added and have its new ID recorded before any references are
            // rewritten, because a clone may refer to one added after it.
            List<IndirectObject> copies = new List<IndirectObject>();
            foreach (KeyValuePair<int, IndirectObject> pair in _objects)
            {
                IndirectObject copy = pair.Value.Clone();
                // For example, held objects 5 and 9 added to the target as IDs 12 and 13 give
                // RemapIDs 5 to 12 and 9 to 13, next to any entries already made from RemapTypes.
                _remapIDs[pair.Value.ID] = soup.Add(copy);
                copies.Add(copy);
            }
            foreach (IndirectObject copy in copies)
                RemapReferences(copy.Atom, _remapIDs, MaxDepth);
        }

        /// <summary>
        /// Returns false only for a reference whose ID has no mapping, and true for dictionaries,
        /// arrays, null and every other atom.
        /// </summary>
        private static bool RemapReferences(Atom atom, IDictionary<int, int> map, int depth)
        {
            if (atom == null)
                return true;
            if (depth < 0)
                throw new Exception(am.bkj(1512976687));
            if (atom is DictAtom)
            {
                DictAtom dict = atom as DictAtom;
                int count = dict.Count;
                for (int i = 0; i < count; i++)
                {
                    // An entry whose reference has no mapping is overwritten with a null atom
                    // under the same key, which drops links to objects outside the subset.
                    if (!RemapReferences(dict.EntryAt(i), map, depth - 1))
                        dict[dict.KeyAt(i)] = new NullAtom();
                }
            }
            else if (atom is ArrayAtom)
            {
                ArrayAtom array = atom as ArrayAtom;
                int count = array.Count;
                for (int i = 0; i < count; i++)
                {
                    if (!RemapReferences(array[i], map, depth - 1))
                        array[i] = new NullAtom();
                }
            }
            else if (atom is RefAtom)
            {
                RefAtom reference = atom as RefAtom;
                int newID = 0;
                bool found = map.TryGetValue(reference.ID, out newID);
                // A missing mapping leaves ID 0 here until the caller replaces the reference with
                // a null atom.
                reference.ID = newID;
                return found;
            }
            return true;
        }

        private delegate bool AddFilter(ObjectSoupSubset subset, IndirectObject io);
    }
}
