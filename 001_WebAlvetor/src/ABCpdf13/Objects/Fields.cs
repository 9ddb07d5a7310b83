/*
 * Presents the child fields of one Field as a list, reading and writing the reference array stored
 * in that field's object dictionary instead of keeping its own copy. GetKids finds that array, and
 * CreateKids builds it on the first insert. Every read resolves a reference through GetKid, which
 * caches Field wrappers by object ID in mEntries. Lookups by name go through mNames, a cache from
 * name to index that is checked against the live array and rebuilt on a miss. Insert rejects a
 * field still held by its current parent's collection, and it writes or removes the child's link
 * back to this field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Objects {
	/// <summary>
	/// A collection of Fields
	/// </summary>
	[Category("Component"),
	Description("A collection of Fields"),
	]
	public class Fields : IList<Field>, IList {
		#region Fields
		/// <summary>
		/// The field whose dictionary holds the child array; every lookup resolves through it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Field mField;
		/// <summary>
		/// When true, Add, Insert, Remove, RemoveAt, Clear and both indexer setters throw
		/// NotSupportedException.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mReadOnly;
		/// <summary>
		/// Wrappers keyed by object ID, so repeated reads of one child return the same Field
		/// instance; RemoveAt and Clear leave entries here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<int, Field> mEntries = new Dictionary<int, Field>();
		/// <summary>
		/// Partial name to array index; it may lag behind the array, which GetKid(string) tolerates
		/// by verifying each hit.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<string, int> mNames = new Dictionary<string, int>();
		internal Fields(Field field) {
			if (field == null) throw new NullReferenceException();
			mField = field;
		}
		[Category("Settings"),
		Description("Whether this is the root element of the Fields tree."),
		]
		public bool IsRoot {
			get {
				// Tests only that the entry exists, without resolving it; the same key decides
				// where GetKids and CreateKids place the child array.
				return (Atom.GetItem(mField.Atom, AmFixes.bkj(1512990822)) != null);
			}
		}
		#endregion
		#region Common
		private ArrayAtom GetKids() {
			// A field with ID 0 has no child array, so Count is 0, Insert throws and the interface
			// IsReadOnly and IsFixedSize report true.
			if (mField.ID == 0) return null;
			DictAtom field = (DictAtom)mField.Atom;
			// If this entry resolves to an object, the array is read from that object under one
			// key; otherwise it is read from the field's own dictionary under another key. Either
			// way the result is null if the entry is absent or is not an array.
			Atom parent = mField.Resolve(field[AmFixes.bkj(1512990822)]);
			if (parent != null) {
				return mField.Resolve(Atom.GetItem(parent, AmFixes.bkj(1513011008))) as ArrayAtom;
			} else {
				return mField.Resolve(Atom.GetItem(field, AmFixes.bkj(1512965796))) as ArrayAtom;
			}
		}
		private ArrayAtom CreateKids() {
			if (mField.ID == 0) return null;
			DictAtom field = (DictAtom)mField.Atom;
			// Either test sends the field down the branch below, which attaches the dictionary
			// GetKids later resolves, so the created array is found where GetKids looks.
			bool widget = Atom.GetName(mField.Resolve(Atom.GetItem(field, AmFixes.bkj(1512978064)))) == AmFixes.bkj(1512991152)
				|| mField.Resolve(Atom.GetItem(field, AmFixes.bkj(1512990822))) != null;
			// A widget, or a field that already has the parent entry, keeps its kids under a
			// parent dictionary, which is created and attached here if absent before the array
			// is made inside it.
			if (widget) {
				DictAtom parentRef = mField.Resolve(Atom.GetItem(field, AmFixes.bkj(1512990822))) as DictAtom;
				if (parentRef == null) {
					parentRef = new DictAtom();
					field[AmFixes.bkj(1512990822)] = parentRef;
				}
				field = parentRef;
			}
			// Each key matches the one GetKids reads in the same case.
			string key = widget ? AmFixes.bkj(1513011008) : AmFixes.bkj(1512965796);
			ArrayAtom kids = mField.Resolve(Atom.GetItem(field, key)) as ArrayAtom;
			if (kids == null) {
				kids = new ArrayAtom();
				field[key] = kids;
			}
			return kids;
		}
		#endregion
		#region Get
		/// <summary>
		/// The number of Fields in the collection.
		/// </summary>
		[Category("Settings"),
		Description("The number of Fields in the collection."),
		]
		public int Count {
			get {
				// Read live on every call, so it reflects edits made through any other Fields over
				// the same field.
				ArrayAtom kids = GetKids();
				return kids == null ? 0 : kids.Count;
			}
		}
		internal Field[] Items {
			get {
				Field[] fields = new Field[Count];
				CopyTo(fields, 0);
				return fields;
			}
		}
		internal List<string> Names {
			get {
				List<string> names = new List<string>();
				foreach (Field field in this) {
					names.Add(field.PartialName);
				}
				return names;
			}
		}
		/// <summary>
		/// Copies the Fields into an array.
		/// </summary>
		[Category("Settings"),
		Description("Copies the Fields into an array."),
		]
		public void CopyTo(Field[] array, int index) {
			ArrayAtom kids = GetKids();
			if (kids == null) return;
			// A reference that does not resolve is written as a null slot, so positions stay
			// aligned with the array.
			for (int n = kids.Count, i = 0; i < n; i++) {
				array.SetValue(GetKid(i, kids), index);
				index++;
			}
		}
		/// <summary>
		/// Gets or sets the Field at the specified index.
		/// </summary>
		[Category("Settings"),
		Description("Gets or sets the Field at the specified index."),
		]
		public Field this[int index] {
			get {
				ArrayAtom kids = GetKids();
				// With three kids the valid indexes are 0 to 2; index 3 throws.
				if (kids == null || index < 0 || index >= kids.Count) {
					throw new ArgumentOutOfRangeException(AmFixes.bkj(1513034880));
				}
				return GetKid(index, kids);
			}
			set {
				if (mReadOnly) throw new NotSupportedException();
				ArrayAtom kids = GetKids();
				if (kids == null || index < 0 || index >= kids.Count) {
					throw new ArgumentOutOfRangeException(AmFixes.bkj(1513034911));
				}
				// Replacing is a remove followed by an insert, so the new field goes through the
				// same duplicate and parent-link checks as Insert. If the insert is refused, the old
				// field is put back in its slot.
				Atom old = kids[index];
				this.RemoveAt(index);
				try {
					Insert(index, value);
				}
				catch {
					// kids is the same array RemoveAt edited, so the saved atom goes back in
					// place; mNames is not restored and is corrected by the next name lookup that
					// misses.
					kids.Insert(index, old);
					throw;
				}
			}
		}
		#endregion
		#region Internal Object Creation
		private Field GetKid(int i, ArrayAtom kids) {
			// Returns null when the reference does not resolve to an indirect object.
			IndirectObject obj = mField.ResolveObj(kids[i]);
			if (obj == null) return null;
			Field child = null;
			if (mEntries.TryGetValue(obj.ID, out child)) {
				return child;
			}
			child = Field.Create(obj.ID, mField.Soup);
			mEntries[child.ID] = child;
			return child;
		}
		private Field GetKid(string name, ArrayAtom kids) {
			int index = -1;
			// Example: mNames holds a at 0 and b at 1, and a is then removed from the array by
			// other code. Looking up b gives index 1, which is no longer below Count, so the cache
			// is rebuilt as b at 0 and that entry is returned.
			if (mNames.TryGetValue(name, out index)) {
				Field field = (index < Count) ? GetKid(index, kids) : null;
				if (field != null && field.PartialName == name) {
					return field;
				}
			}
			// When two children share a partial name, the later index overwrites the earlier one,
			// so the last of them is returned.
			mNames.Clear();
			{	int n = kids.Count;
				for (int i = 0; i < n; i++) {
					Field kid = GetKid(i, kids);
					if (kid != null) mNames[kid.PartialName] = i;
				}
			}
			if (mNames.TryGetValue(name, out index)) {
				return GetKid(index, kids);
			}
			return null;
		}
		/// <summary>
		/// Gets or sets the Field of the specified name.
		/// </summary>
		[Category("Settings"),
		Description("Gets or sets the Field of the specified name."),
		]
		public Field this[string name] {
			get {
				if (name == null) {
					throw new ArgumentNullException(AmFixes.bkj(1513034858));
				}
				ArrayAtom kids = GetKids();
				// A missing child array or an unknown name gives null rather than an exception.
				if (kids == null) return null;
				return GetKid(name, kids);
			}
			set {
				if (mReadOnly) throw new NotSupportedException();
				if (value == null) throw new ArgumentNullException();
				// Renames value and appends it, so an existing child with this name is never
				// replaced. Insert still throws if value is held by its current parent's
				// collection.
				value.PartialName = name;
				Add(value);
			}
		}
		#endregion
		#region Set
		#region Add
		/// <summary>
		/// Add a Field to the end of the list.
		/// </summary>
		[Category("Settings"),
		Description("Add a Field to the end of the list."),
		]
		public int Add(Field value) {
			if (mReadOnly) throw new NotSupportedException();
			// Appends at the current count and returns it; with two kids the new field lands at
			// index 2.
			int index = Count;
			Insert(index, value);
			return index;
		}
		#endregion
		#region Clear
		/// <summary>
		/// Removes all Fields.
		/// </summary>
		[Category("Settings"),
		Description("Removes all Fields."),
		]
		public void Clear() {
			if (mReadOnly) throw new NotSupportedException();
			ArrayAtom kids = GetKids();
			if (kids != null) {
				// Empties the array but leaves it in the dictionary, so the next Insert reuses it.
				kids.Clear();
			}
			mNames.Clear();
		}
		#endregion
		#region Contains
		/// <summary>
		/// Determines whether the list contains a specific Field.
		/// </summary>
		[Category("Settings"),
		Description("Determines whether the list contains a specific Field."),
		]
		public bool Contains(Field value) {
			// A null value throws ArgumentNullException from IndexOf.
			return IndexOf(value) >= 0;
		}
		#endregion
		#region IndexOf
		/// <summary>
		/// Determines the index of a specific Field.
		/// </summary>
		[Category("Settings"),
		Description("Determines the index of a specific Field."),
		]
		public int IndexOf(Field value) {
			if (value == null) {
				throw new ArgumentNullException(AmFixes.bkj(1513034849));
			}
			ArrayAtom kids = GetKids();
			if (kids != null) {
				// Linear scan using Field.Equals; unresolvable slots are skipped.
				for (int n = Count, i = 0; i < n; i++) {
					Field field = GetKid(i, kids);
					if (field != null && field.Equals(value)) {
						return i;
					}
				}
			}
			return -1;
		}
		#endregion
		#region Insert
		/// <summary>
		/// Inserts a Field into the list at the specified position.
		/// </summary>
		[Category("Settings"),
		Description("Inserts a Field into the list at the specified position."),
		]
		public void Insert(int index, Field value) {
			if (mReadOnly) throw new NotSupportedException();
			if (mField.ID == 0) throw new NotSupportedException();
			if (value == null) throw new ArgumentNullException(AmFixes.bkj(1513034876));
			ArrayAtom kids = GetKids();
			// An empty collection gets its storage only at the first insert.
			if (kids == null) {
				// create kids
				kids = CreateKids();
			}
			// index equal to Count is allowed and appends.
			if (index < 0 || index > kids.Count) {
				throw new ArgumentOutOfRangeException(AmFixes.bkj(1513034827));
			}
			Field parent = value.Parent;
			// A field without a parent is checked against the document's top-level form fields,
			// otherwise against its parent's kids, so a field must be removed from that collection
			// before it can be inserted here.
			Fields existing = parent == null
				? mField.Doc.Form.Fields
				: parent.Kids;
			if (existing.Contains(value)) {
				throw new ArgumentException(AmFixes.bkj(1513013740));
			}
			kids.Insert(index, new RefAtom(value));
			// A non-root collection writes a link from the child back to this field; a root
			// collection removes that entry.
			if (!IsRoot) {
				Atom.SetItem(value.Atom, AmFixes.bkj(1512976456), new RefAtom(mField));
			} else {
				Atom.RemoveItem(value.Atom, AmFixes.bkj(1512976456));
			}
			mEntries[value.ID] = value;
			// Names stored for later children keep their old indexes; the next lookup that misses
			// rebuilds them.
			mNames[value.PartialName] = index;
		}
		#endregion
		#region Remove
		/// <summary>
		/// Removes a Field.
		/// </summary>
		[Category("Settings"),
		Description("Removes a Field."),
		]
		public bool Remove(Field value) {
			if (mReadOnly) throw new NotSupportedException();
			int index = IndexOf(value);
			if (index < 0) {
				return false;
			}
			RemoveAt(index);
			return true;
		}
		/// <summary>
		/// Removes a Field at a specified position.
		/// </summary>
		[Category("Settings"),
		Description("Removes a Field at a specified position."),
		]
		public void RemoveAt(int index) {
			if (mReadOnly) throw new NotSupportedException();
			ArrayAtom kids = GetKids();
			if (kids == null || index < 0 || index >= kids.Count) {
				throw new ArgumentOutOfRangeException(AmFixes.bkj(1513034822));
			}
			Field field = GetKid(index, kids);
			// Only the reference is removed; the child's back-link entry and its mEntries wrapper
			// stay.
			kids.RemoveAt(index);
			// Example: a at 0, b at 1, c at 2; RemoveAt(1) drops b and leaves a at 0 and c at 1.
			Dictionary<string, int> lookup = new Dictionary<string, int>();
			foreach (KeyValuePair<string, int> current in mNames) {
				if (current.Value < index) {
					lookup.Add(current.Key, current.Value);
				} else if (current.Value > index) {
					lookup.Add(current.Key, current.Value - 1);
				}
			}
			mNames = lookup;
		}
		#endregion
		#endregion
		#region Enumerator
		#region GetEnumerator
		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings"),
		Description("Gets an enumerator for the Collection."),
		]
		public IEnumerator<Field> GetEnumerator() {
			return new FieldEnumerator(this);
		}
		#endregion
		#endregion
		#region Interfaces
		#region ICollection<Field> Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<Field>.IsReadOnly {
			get {
				// Matches the conditions under which Insert refuses to run.
				return mField.ID == 0 || mReadOnly;
			}
		}
		void ICollection<Field>.Add(Field value) {
			Add(value);
		}
		#endregion
		#region IList Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize {
			get {
				return mField.ID == 0 || mReadOnly;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly {
			get {
				return mField.ID == 0 || mReadOnly;
			}
		}
		object IList.this[int index] {
			get {
				return this[index];
			}
			set {
				this[index] = (Field)value;
			}
		}
		int IList.Add(object value) {
			return Add((Field)value);
		}
		bool IList.Contains(object value) {
			// A non-Field value counts as absent without a cast; null goes on to Contains, which
			// throws.
			if (value != null && !(value is Field)) return false; //ignore value so that null can be checked
			return Contains((Field)value);
		}
		int IList.IndexOf(object value) {
			if (value != null && !(value is Field)) return -1; //ignore value so that null can be checked
			return IndexOf((Field)value);
		}
		void IList.Insert(int index, object value) {
			Insert(index, (Field)value);
		}
		void IList.Remove(object value) {
			// A non-Field value is ignored, and null reaches IndexOf, which throws.
			if (value == null || value is Field) {
				Remove((Field)value);
			}
		}
		#endregion
		#region ICollection Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized {
			get {
				return false;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot {
			get {
				return this;
			}
		}
		void ICollection.CopyTo(Array array, int index) {
			// Calls the int indexer, which fetches the child array again for each element.
			for (int n = Count, i = 0; i < n; i++) {
				array.SetValue(this[i], index);
				index++;
			}
		}
		#endregion
		#region IEnumerable implementation
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		#endregion
		#endregion
	}
}
