namespace WebAlvetor.ABCpdf13.Objects {
    /// <summary>
    /// A set of IndirectObjects from an ObjectSoup. This may be used for selecting related objects and copying them to a new soup while maintaining the relationships between the items in the selection.
    /// </summary>
	[System.ComponentModel.CategoryAttribute("Component")]
	[System.ComponentModel.DescriptionAttribute("A set of IndirectObjects from an ObjectSoup. This may be used for selecting related objects and copying them to a new soup while maintaining the relationships between the items in the selection.")]
 	public sealed class ObjectSoupSubset {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ObjectSoup _soup = null;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ObjectFilter _filter = new ObjectFilter(ObjectSoupSubset.DefaultFilter);

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<string, System.Int32> _remapTypes = new System.Collections.Generic.Dictionary<string, System.Int32>();
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.IDictionary<System.Int32, System.Int32> _remapIDs = new System.Collections.Generic.SortedDictionary<System.Int32, System.Int32>();
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.IDictionary<System.Int32, WebAlvetor.ABCpdf13.Objects.IndirectObject> _objects = new System.Collections.Generic.SortedDictionary<System.Int32, WebAlvetor.ABCpdf13.Objects.IndirectObject>();

		/// <summary>
		/// Private so a subset is always bound to a source soup; AddOnlyOne compares every added
		/// object against it.
		/// </summary>
		private ObjectSoupSubset() {
			//never gets instantiated without parameters
		}

		/// <summary>
		/// ObjectSet constructor.
		/// </summary>
		/// <param name="soup">ObjectSoup</param>
		[System.ComponentModel.CategoryAttribute("Settings")]
		[System.ComponentModel.DescriptionAttribute("ObjectSet constructor.")]
		public ObjectSoupSubset(WebAlvetor.ABCpdf13.Objects.ObjectSoup soup) {
			_soup = soup;
		}

		/// <summary>
		/// Gets a dictionary used to redirect all objects of a specific type to a specific object ID.
		/// </summary>
		[System.ComponentModel.CategoryAttribute("Settings")]
		[System.ComponentModel.DescriptionAttribute("Gets a dictionary used to redirect all objects of a specific type to a specific object ID.")]
		public System.Collections.Generic.IDictionary<System.String, System.Int32> RemapTypes { get {
				return _remapTypes;
			} }
		/// <summary>
		/// Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup. Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated at the point that the CopyTo method is called.
		/// </summary>
		[System.ComponentModel.CategoryAttribute("Settings")]
		[System.ComponentModel.DescriptionAttribute("Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup. Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated at the point that the CopyTo method is called.")]
		public System.Collections.Generic.IDictionary<System.Int32, System.Int32> RemapIDs { get {
				return _remapIDs;
			} }
		/// <summary>
		/// Gets the collection of IndirectObjects currently contained in the subset.
		/// </summary>
		[System.ComponentModel.CategoryAttribute("Settings")]
		[System.ComponentModel.DescriptionAttribute("Gets the collection of IndirectObjects currently contained in the subset.")]
 		public System.Collections.Generic.ICollection<IndirectObject> Objects { get {
				return _objects.Values;
			} }

		/// <summary>
		/// Add a parent object along with all objects it refers to.
		/// </summary>
		/// <param name="parent">IndirectObject</param>
		[System.ComponentModel.CategoryAttribute("Settings")]
		[System.ComponentModel.DescriptionAttribute("Add a parent object along with all objects it refers to.")]
		public System.Int32 AddFamily(IndirectObject parent) {
			return AddFamily(parent, null);
		}

		/// <summary>
		/// Returns only the number of objects newly added by this call, so a parent already in the
		/// subset gives 0.
		/// </summary>
		internal System.Int32 AddFamily(IndirectObject parent, System.Func<IndirectObject, WebAlvetor.ABCpdf13.Atoms.DictAtom, System.String, System.Boolean> skip) {
			var sizeOld = _objects.Count;
			// Each level of nesting uses one unit of the limit, so a graph nested deeper than
			// about 100 atoms throws instead of overflowing the stack.
			AddRecursive(parent, 100, skip);
			return _objects.Count - sizeOld;
		}

		/// <summary>
		/// Add all the objects this dictionary refers to.
		/// </summary>
		/// <param name="parent">Atom Parent</param>
		[System.ComponentModel.CategoryAttribute("Settings")]
		[System.ComponentModel.DescriptionAttribute("Add all the objects this dictionary refers to.")]
		public System.Int32 AddFamily(WebAlvetor.ABCpdf13.Atoms.DictAtom parent) {
			return AddFamily(parent, null);
		}

		internal System.Int32 AddFamily(WebAlvetor.ABCpdf13.Atoms.DictAtom parent, System.Func<IndirectObject, WebAlvetor.ABCpdf13.Atoms.DictAtom, System.String, System.Boolean> skip) {
			var sizeOld = _objects.Count;
			// References found in a loose dictionary are resolved through the catalog object,
			// since the dictionary has no owning object of its own.
			IndirectObject cat = _soup.Catalog;
			AddRecursive(cat, (WebAlvetor.ABCpdf13.Atoms.Atom)parent, 100, skip);
			return _objects.Count - sizeOld;
		}

		// skip causes a single IndirectObject to be skipped, including all
		// of its children, and can be used to prevent duplicating fonts.
		private void AddRecursive(WebAlvetor.ABCpdf13.Objects.IndirectObject parent, System.Int32 recurseLimit, System.Func<IndirectObject, WebAlvetor.ABCpdf13.Atoms.DictAtom, System.String, System.Boolean> skip) {
			// Called with a null dictionary and key to ask whether to drop the whole object; a
			// skipped object's children are never visited through it.
			if (skip != null && skip(parent, null, null))
				return;
			// Children are walked only when the object is newly accepted, which stops cycles and
			// repeat visits. A filtered-out object is also not descended into.
			if (AddOnlyOne(parent)) {
				AddRecursive(parent, parent.Atom, recurseLimit, skip);
			}
		}

		private void AddRecursive(WebAlvetor.ABCpdf13.Objects.IndirectObject parent, WebAlvetor.ABCpdf13.Atoms.Atom atom, System.Int32 recurseLimit, System.Func<IndirectObject, WebAlvetor.ABCpdf13.Atoms.DictAtom, System.String, System.Boolean> skip) {
			if (recurseLimit < 0)
				throw new System.Exception(am.bkj(1512976687));
			if (atom is WebAlvetor.ABCpdf13.Atoms.DictAtom) {
				var dict = atom as WebAlvetor.ABCpdf13.Atoms.DictAtom;
				foreach (var item in dict) {
					// Per-key skip lets a caller prune a single entry of a dictionary while
					// keeping the rest.
					if (skip == null || !skip(parent, dict, item.Key))
						AddRecursive(parent, item.Value, recurseLimit - 1, skip);
				}
			} else if (atom is WebAlvetor.ABCpdf13.Atoms.ArrayAtom) {
				foreach (var item in atom as WebAlvetor.ABCpdf13.Atoms.ArrayAtom)
					AddRecursive(parent, item, recurseLimit - 1, skip);
			} else if (atom is WebAlvetor.ABCpdf13.Atoms.RefAtom) {
				var refAtom = atom as WebAlvetor.ABCpdf13.Atoms.RefAtom;
				// A reference that cannot be resolved yields null, which AddOnlyOne ignores.
				var io = parent.ResolveObj(refAtom);
				AddRecursive(io, recurseLimit - 1, skip);
			}
		}

		/// <summary>
		/// Add just this object ignoring any objects it may refer to.
		/// </summary>
		/// <param name="io">IndirectObject</param>
		[System.ComponentModel.CategoryAttribute("Settings")]
		[System.ComponentModel.DescriptionAttribute("Add just this object ignoring any objects it may refer to.")]
		public System.Boolean AddOnlyOne(WebAlvetor.ABCpdf13.Objects.IndirectObject io) {
			if (io == null)
				return false;
			// An object must belong to this subset's source soup; mixing soups would make the
			// stored IDs meaningless.
			if (io.Doc == null || io.Doc.ObjectSoup == null)
				throw new System.Exception(am.bkj(1512976645));
			if (io.Doc.ObjectSoup != _soup)
				throw new System.Exception(am.bkj(1512978119));
			// Keyed by source ID, so adding the same object twice returns false and leaves the set
			// unchanged.
			if (_objects.ContainsKey(io.ID))
				return false;
			//check to see if fails test
			System.Boolean passTest = _filter(this, io);
			if (passTest)
				_objects[io.ID] = io;
			return passTest;
		}

		/// <summary>
		/// An object whose type name is listed in RemapTypes is kept out of the subset and every
		/// reference to it is later pointed at the fixed ID. Objects with no name type use an empty
		/// string as the key.
		/// </summary>
		private static System.Boolean DefaultFilter(ObjectSoupSubset subset, IndirectObject io) {
			// Default handler
			var obj = io.Resolve(WebAlvetor.ABCpdf13.Atoms.Atom.GetItem(io.Atom, am.bkj(1512978064))) as WebAlvetor.ABCpdf13.Atoms.NameAtom;
			var t = obj != null ? obj.Text : System.String.Empty;
			// Simple remappings to fixed IDs.
			if (subset.RemapTypes.ContainsKey(t)) {
				// Later matches overwrite earlier ones for the same ID; the mapping survives to
				// CopyTo, where it is applied as is.
				subset.RemapIDs[io.ID] = subset.RemapTypes[t];
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection.
		/// </summary>
		/// <param name="soup"></param>
		[System.ComponentModel.CategoryAttribute("Settings")]
		[System.ComponentModel.DescriptionAttribute("Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection.")]
		public void CopyTo(ObjectSoup soup) {
			// Add all the objects to the new soup.
			System.Collections.Generic.List<WebAlvetor.ABCpdf13.Objects.IndirectObject> newObjects = new System.Collections.Generic.List<WebAlvetor.ABCpdf13.Objects.IndirectObject>();
			// All clones are added before any reference is rewritten, because a reference may
			// point to an object that appears later in the loop.
			foreach (var item in _objects) {
				var io = item.Value.Clone();
				// Source ID to new ID; this also overwrites any type-based mapping for an object
				// that is itself in the subset.
				RemapIDs[item.Value.ID] = soup.Add(io);
				newObjects.Add(io);
			}
			// Update the references to IDs.
			foreach (var item in newObjects)
				UpdateReferences(item.Atom, RemapIDs, 100);
		}

		/// <summary>
		/// Returns false for a reference with no mapping, so the caller replaces it with a null
		/// atom. Dropping such links keeps the copy from pointing at unrelated objects in the
		/// target soup.
		/// </summary>
		private static System.Boolean UpdateReferences(WebAlvetor.ABCpdf13.Atoms.Atom atom, System.Collections.Generic.IDictionary<System.Int32, System.Int32> newIDs, System.Int32 recurseLimit) {
			if (atom == null)
				return true;
			if (recurseLimit < 0)
				throw new System.Exception(am.bkj(1512976687));
			if (atom is WebAlvetor.ABCpdf13.Atoms.DictAtom) {
				var dict = atom as WebAlvetor.ABCpdf13.Atoms.DictAtom;
				// Count is read once; replacing an entry by key keeps the count the same, so the
				// indexes stay valid.
				int count = dict.Count;
				for (int i = 0; i < count; i++)
					if (!UpdateReferences(dict.EntryAt(i), newIDs, recurseLimit - 1))
						dict[dict.KeyAt(i)] = new WebAlvetor.ABCpdf13.Atoms.NullAtom();
			} else if (atom is WebAlvetor.ABCpdf13.Atoms.ArrayAtom) {
				var arr = atom as WebAlvetor.ABCpdf13.Atoms.ArrayAtom;
				int count = arr.Count;
				for (int i = 0; i < count; i++)
					if (!UpdateReferences(arr[i], newIDs, recurseLimit - 1))
						arr[i] = new WebAlvetor.ABCpdf13.Atoms.NullAtom();
			} else if (atom is WebAlvetor.ABCpdf13.Atoms.RefAtom) {
				var refAtom = atom as WebAlvetor.ABCpdf13.Atoms.RefAtom;
				System.Int32 newID = 0;
				var dontDelete = newIDs.TryGetValue(refAtom.ID, out newID);
				// An unmapped reference is set to ID 0 here, but the caller then replaces it with
				// a null atom.
				refAtom.ID = newID;
				return dontDelete;
			}
			// Any other atom has no references and is left as it is.
			return true;
		}

		private delegate System.Boolean ObjectFilter(ObjectSoupSubset subset, IndirectObject io);
	}
}
