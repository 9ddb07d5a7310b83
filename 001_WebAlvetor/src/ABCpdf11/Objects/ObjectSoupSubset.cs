using System;
using System.ComponentModel;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;

// NOTES:
// This class is useful for sanitising pdfs including copying files from one to another.
// It is helpful if copied files do not contain broken links to other parts of the original file. 
// This class ensures that when an object is copied, any objects it refers to are also located during the 
// traversal process. Objects can then be remapped. Objects can then be copied to a new set with targeted remapping. 
//
// See AddOnlyOne/AddFamily
// 

namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// A set of IndirectObjects from an <see cref="ObjectSoup"/>. This may be used for selecting related objects
	///  and copying them to a new soup while maintaining the relationships between the items in the selection.
	/// </summary>
	[Category("Component")]
	[Description("A set of IndirectObjects from an ObjectSoup. This may be used for selecting related objects and copying them to a new soup while maintaining the relationships between the items in the selection.")]
	public sealed class ObjectSoupSubset
	{
		/// <summary>
		/// Caps nesting for both the family walk and the remapping pass; deeper structures throw
		/// instead of overflowing the stack.
		/// </summary>
		private const int RECURSION_DEPTH = 100;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		ObjectSoup m_objectSoup;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		CanAddObjectDelegate m_CanAddObjectDelegate = CanAddObject;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		Dictionary<string, int> m_remapTypes = new Dictionary<string, int>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		IDictionary<int, int> m_remapIDs = new SortedDictionary<int, int>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		IDictionary<int, IndirectObject> m_indirectObjects = new SortedDictionary<int, IndirectObject>();

        private ObjectSoupSubset() {}

		/// <summary>
		/// ObjectSet constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ObjectSet constructor.")]
		public ObjectSoupSubset(ObjectSoup soup) {
			m_objectSoup = soup;
		}

		/// <summary>
		/// Gets a dictionary used to redirect all objects of a specific type to a specific object ID.
		/// </summary>
		[Category("Settings")]
		[Description("Gets a dictionary used to redirect all objects of a specific type to a specific object ID.")]
		public IDictionary<string, int> RemapTypes {
			get {
				return m_remapTypes;
			}
		}

		/// <summary>
		/// Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup.
		/// Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated
		/// at the point that the CopyTo method is called.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup. Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated at the point that the CopyTo method is called.")]
		public IDictionary<int, int> RemapIDs {
			get {
				return m_remapIDs;
			}
		}

		/// <summary>
		/// Gets the collection of IndirectObjects currently contained in the subset.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the collection of IndirectObjects currently contained in the subset.")]
		public ICollection<IndirectObject> Objects {
			get {
				return m_indirectObjects.Values;
			}
		}

		/// <summary>
		/// Add a parent object along with all objects it refers to.
		/// </summary>
		[Category("Settings")]
		[Description("Add a parent object along with all objects it refers to.")]
		public int AddFamily(IndirectObject parent) {
			// The return value counts only objects newly added; objects already present or refused
			// by the type remapping are not counted.
			int initialCount = m_indirectObjects.Count;
			AddFamilyInternal(parent, RECURSION_DEPTH);
			//copy family will return how many added
			return m_indirectObjects.Count - initialCount;
		}

		/// <summary>
		/// Add all the objects this dictionary refers to.
		/// </summary>
		[Category("Settings")]
		[Description("Add all the objects this dictionary refers to.")]
		public int AddFamily(DictAtom parent) {
			int initialCount = m_indirectObjects.Count;
			// The dictionary has no owning object of its own, so the catalog is used to resolve
			// its references; the catalog itself is not added by this path.
			IndirectObject root = (m_objectSoup.Catalog);
			AddFamilyInternal(root, parent, RECURSION_DEPTH);
			//copy family will return how many added
			return m_indirectObjects.Count - initialCount;
		}

        private void AddFamilyInternal(IndirectObject io, int recursionLevel) {
            if (AddOnlyOne(io))
            {
                AddFamilyInternal(io, io.Atom, recursionLevel);
            }
        }
		/// <summary>
		/// Walks an atom tree and adds every object reached by a reference; each level of dict or
		/// array nesting, and each reference followed, costs one unit of depth.
		/// </summary>
		private void AddFamilyInternal(IndirectObject io, Atom atom, int recursionLevel) {
			// this is a fudge to stop recursion taking place
			if(recursionLevel < 0) throw new System.Exception(am.bkj(1512976687));

            if (atom is DictAtom) {
				DictAtom dict = atom as DictAtom;
                foreach (var entry in dict) {
					AddFamilyInternal(io, entry.Value, recursionLevel - 1);
				}
			}
            else if (atom is ArrayAtom)
            {
                ArrayAtom arr = atom as ArrayAtom;
                foreach (var val in arr)
                {
                    AddFamilyInternal(io, val, recursionLevel - 1);
                }
            }
			else if(atom is RefAtom) {
				RefAtom refAtom = atom as RefAtom;
				// Resolving through io means the reference is looked up from the object that holds
				// it, and the resolved object then passes through AddOnlyOne, so a null result or
				// an object from another soup is handled there.
				IndirectObject obj = io.ResolveObj(refAtom);
				AddFamilyInternal(obj, recursionLevel - 1);
			}
		}

        /// <summary>
        /// Add just this object ignoring any objects it may refer to.
        /// </summary>
        [Category("Settings")]
        [Description("Add just this object ignoring any objects it may refer to.")]
        public bool AddOnlyOne(IndirectObject io)
		{
			if (io == null)
			{
				return false;
			}
			if (io.Doc == null || io.Doc.ObjectSoup == null)
			{
				throw new System.Exception(am.bkj(1512976645));
			}
			if(io.Doc.ObjectSoup != m_objectSoup)
			{
				throw new System.Exception(am.bkj(1512978119));
			}
            // This check is what ends reference cycles: an object already in the subset is never
            // walked again, so loops between objects cost at most one visit each.
            if (m_indirectObjects.ContainsKey(io.ID))
            {
                // already seen this object - no point recursing down its family
                return false;
            }
            else
            {
                // A false result from the delegate both keeps the object out and stops the walk
                // below it, so nothing it refers to is reached through it.
                bool ok = m_CanAddObjectDelegate(this, io);

                if (ok)
                {
                    m_indirectObjects[io.ID] = io;
                }
                return ok;
            }

        }

        private static bool CanAddObject(ObjectSoupSubset set, IndirectObject io)
        {
			// Objects with no matching name, or a non-name value, fall under the empty-string
			// type, so a RemapTypes entry keyed by an empty string catches all of them.
			NameAtom mapToType = io.Resolve(Atom.GetItem(io.Atom, am.bkj(1512978064))) as NameAtom;
			string doctype = mapToType != null ? mapToType.Text : string.Empty;

            // A remapped object is left out of the subset but its ID is recorded, so references to
            // it are redirected to the given ID during CopyTo rather than being nulled.
            if (set.RemapTypes.ContainsKey(doctype))
            {
                // remap this ID (then don't add it's contents)
                set.RemapIDs[io.ID] = set.RemapTypes[doctype];
                return false;
            }
            return true;

        }

        /// <summary>
        /// Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection.
        /// </summary>
        [Category("Settings")]
        [Description("Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection.")]
        public void CopyTo(ObjectSoup soup)
        {
            // create clones - id mapping will be incomplete at this point
            List<IndirectObject> clones = new List<IndirectObject>();
            // All clones must be added first so every new ID is known before any reference is
            // rewritten; remapping inside this loop would null out refs to objects not yet added.
            foreach (var kv in m_indirectObjects)
            {
                IndirectObject clone = kv.Value.Clone();
                // RemapIDs entries written here for subset objects replace any earlier entry with
                // the same source ID.
                m_remapIDs[kv.Value.ID] = soup.Add(clone);
                clones.Add(clone);
            }
            // remap refs in the clones so that they point to the ids in the new array
            foreach (IndirectObject clone in clones)
            {
                // Remapping works on the clones, so the source soup is left unchanged.
                RemapObj(clone.Atom, m_remapIDs, RECURSION_DEPTH);
            }
        }

        /// <summary>
        /// Remap any refs in the supplied object. Set any refs to null if not in the supplied dictionary.
        /// </summary>
        /// <remarks>
        /// Two passes will be required if two separate sets have ids pointing to each other. Use CopyTo to deal with that case first and then run a set on the new soup to clean up (without need for remapping ids in this case).
        /// </remarks>
        private static bool RemapObj(Atom atom, IDictionary<int, int> newIDs, int recursionLevel)
        {
            if (atom == null)
            {
                return true;
            }
            // this is a fudge to stop recursion taking place as it is possible to create recursion loops
            if (recursionLevel < 0)
                throw new System.Exception(am.bkj(1512976687));

            if (atom is DictAtom)
            {
                DictAtom dict = atom as DictAtom;
                
                // Writing through the key while indexing by position assumes that replacing a
                // value keeps the entry at the same index.
                for (int i = 0; i < dict.Count; i++)
                {
                    if (!RemapObj(dict.EntryAt(i), newIDs, recursionLevel - 1))
                    {
                        dict[dict.KeyAt(i)] = new NullAtom();
                    }
                }
            }
            else if (atom is ArrayAtom)
            {
                ArrayAtom arr = atom as ArrayAtom;
                for (int i = 0; i < arr.Count; i++)
                {
                    if (!RemapObj(arr[i], newIDs, recursionLevel - 1))
                    {                        
                        arr[i] = new NullAtom();
                    }
                }
            }
            else if (atom is RefAtom)
            {
                RefAtom refAtom = atom as RefAtom;
                int newID=0;
                
                // A reference with no entry is set to ID 0 by TryGetValue and then replaced with a
                // null atom by the caller, so links leaving the subset are cut.
                bool rval = newIDs.TryGetValue(refAtom.ID,out newID);
                refAtom.ID = newID;
                //if match found then true else false;
                return rval;
            }

            // if not a ref then don't remap
            return true;
        }

        delegate bool CanAddObjectDelegate(ObjectSoupSubset p0, IndirectObject p1);
    }
}
