/*
 * Collects objects from one source soup, keyed by their source ID, optionally following every
 * reference reachable through dictionaries, arrays and references. A filter runs on each new
 * object; by default, objects whose Type is listed in RemapTypes are not added but mapped to a
 * fixed ID in RemapIDs. CopyTo then clones each collected object into a target soup, records
 * old-to-new IDs in the same map, and rewrites every reference inside the clones through it.
 * RemapTypes must therefore be filled before objects are added.
 */
namespace WebAlvetor.ABCpdf9.Objects
{
	using System;
	using System.Collections.Generic;
	
	using WebAlvetor.ABCpdf9.Atoms;
	using WebAlvetor.ABCpdf14.Internal.ManagedResource;
	
	using ComponentModel = System.ComponentModel;
	using Diagnostics = System.Diagnostics;
	
	[ComponentModel.Category("Component")]
	[ComponentModel.Description("A set of IndirectObjects from an ObjectSoup. This may be used for selecting related objects and copying them to a new soup while maintaining the relationships between the items in the selection.")]
	public sealed class ObjectSoupSubset
	{
		/// <summary>
		/// Bounds nesting levels plus reference hops. Tracing AddFamily: the root's entries run at
		/// 99 and a referenced child's atom at 98, so each hop held in a dictionary costs 2 and a
		/// chain of about 50 such hops throws.
		/// </summary>
		const int MaxDepth = 100;

		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		ObjectSoup mSoup; // source soup
		private delegate bool FilterDelegate(ObjectSoupSubset obss, IndirectObject io);
		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		FilterDelegate mFilter = new FilterDelegate(DefaultFilter);

		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		Dictionary<string, int> mRemapTypes = new Dictionary<string, int>();
		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		IDictionary<int, int> mRemapIDs = new SortedDictionary<int, int>();
		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		IDictionary<int, IndirectObject> mObjects = new SortedDictionary<int, IndirectObject>();

		private ObjectSoupSubset() {}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("ObjectSet constructor.")]
		public ObjectSoupSubset(ObjectSoup soup)
		{
			mSoup = soup;
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Gets a dictionary used to redirect all objects of a specific type to a specific object ID.")]
		public IDictionary<string, int> RemapTypes {get {return mRemapTypes;}}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup. Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated at the point that the CopyTo method is called.")]
		public IDictionary<int, int> RemapIDs {get {return mRemapIDs;}}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Gets the collection of IndirectObjects currently contained in the subset.")]
		public ICollection<IndirectObject> Objects {get {return mObjects.Values;}}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Add a parent object along with all objects it refers to.")]
		public int AddFamily(IndirectObject parent)
		{
			// Returns how many objects were newly added, not the total.
			int x = mObjects.Count;
			AddFamilyItems(parent, MaxDepth);
			return mObjects.Count - x;
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Add all the objects this dictionary refers to.")]
		public int AddFamily(DictAtom parent)
		{
			int x = mObjects.Count;
			// The Catalog only serves as the context for resolving references in the dictionary;
			// the dictionary itself is not added.
			IndirectObject obj = mSoup.Catalog;
			AddFamilyItems(obj, parent, MaxDepth);
			return mObjects.Count - x;
		}
		
		void AddFamilyItems(IndirectObject io, int depth)
		{
			// Recursion stops at objects already present or rejected by the filter, which also
			// ends reference cycles.
			if(AddOnlyOne(io))
			{
				AddFamilyItems(io, io.Atom, depth);
			}
		}

		void AddFamilyItems(IndirectObject io, Atom atom, int depth)
		{
			if(depth < 0)
			{
				throw new Exception("object nesting? (NIB20160732)");
			}
			if(atom is DictAtom)
			{
				foreach(KeyValuePair<string, Atom> kvp in atom as DictAtom)
				{
					AddFamilyItems(io, kvp.Value, depth - 1);
				}
			}
			else if(atom is ArrayAtom)
			{
				foreach(Atom val in atom as ArrayAtom)
				{
					AddFamilyItems(io, val, depth - 1);
				}
			}
			else if(atom is RefAtom)
			{
				RefAtom ra = atom as RefAtom;
				// References are resolved through the object that holds them.
				IndirectObject child = io.ResolveObj(ra);
				AddFamilyItems(child, depth - 1);
			}
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Add just this object ignoring any objects it may refer to.")]
		public bool AddOnlyOne(IndirectObject io)
		{
			if(io == null)
			{
				return false;
			}
			// The object must belong to a Doc whose soup is this subset's source.
			if(io.Doc == null || io.Doc.ObjectSoup == null)
			{
				throw new Exception("tucked away IndirectObject in ObjectSoupSubset.AddOnlyOne (NIB20150351)");
			}
			if(io.Doc.ObjectSoup != mSoup)
			{
				throw new Exception("cannot persue 'foreign' objects in ObjectSoupSubset.AddOnlyOne (NIB20160500)");
			}
			if(mObjects.ContainsKey(io.ID))
			{
				return false;
			}
			// The filter runs only for IDs not yet in the subset.
			bool ok = mFilter(this, io);
			if(ok)
			{
				mObjects[io.ID] = io;
			}
			return ok;
		}

		static bool DefaultFilter(ObjectSoupSubset obss, IndirectObject io)
		{
			// Type may be an indirect value, so it is resolved first; a missing or non-name Type
			// gives string.Empty as the key.
			NameAtom na = io.Resolve(Atom.GetItem(io.Atom, "Type")) as NameAtom;
			string typ = na != null ? na.Text : string.Empty;
			if(obss.RemapTypes.ContainsKey(typ))
			{
				// The object is redirected instead of added, so references to it are rewritten to
				// the mapped ID and its own references are not followed.
				obss.RemapIDs[io.ID] = obss.RemapTypes[typ];
				return false;
			}
			return true;
		}
		
		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection.")]
		public void CopyTo(ObjectSoup soup)
		{
			// Two passes are needed: a reference can point to an object added later, and new IDs
			// are only known once every clone is in the target soup.
			List<IndirectObject> list = new List<IndirectObject>();
			foreach(KeyValuePair<int, IndirectObject> kvp in mObjects)
			{
				IndirectObject val = kvp.Value.Clone();
				// Overwrites any existing entry for this source ID.
				mRemapIDs[kvp.Value.ID] = soup.Add(val);
				list.Add(val);
			}
			foreach(IndirectObject val in list)
			{
				RemapRefs(val.Atom, mRemapIDs, MaxDepth);
			}
		}

		static void RemapRefs(Atom atom, IDictionary<int, int> map, int depth)
		{
			if(atom == null)
			{
				return;
			}
			if(depth < 0)
			{
				throw new Exception("object nesting? (NIB20160732)");
			}
			if(atom is DictAtom)
			{
				foreach(KeyValuePair<string, Atom> kvp in atom as DictAtom)
				{
					RemapRefs(kvp.Value, map, depth - 1);
				}
			}
			else if(atom is ArrayAtom)
			{
				foreach(Atom val in atom as ArrayAtom)
				{
					RemapRefs(val, map, depth - 1);
				}
			}
			else if(atom is RefAtom)
			{
				RefAtom ra = atom as RefAtom;
				// Each referenced ID must have a map entry, from copying or RemapTypes, or the
				// dictionary indexer throws KeyNotFoundException; the RefAtom in the clone is
				// changed in place.
				ra.ID = map[ra.ID];
			}
		}
	}
}
