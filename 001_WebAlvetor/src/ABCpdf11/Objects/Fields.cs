/*
 * Presents the child fields of one field as an IList<Field>. The children are references in a
 * "Kids" array, which sits in the field's "Field" sub-dictionary when there is one and otherwise
 * in the field's own dictionary. Index lookups resolve each reference and cache one Field wrapper
 * per object ID in mEntries. Name lookups keep a partial-name-to-index map in mNames, checking
 * each hit and rebuilding the map on a miss. Every mutating member throws NotSupportedException
 * while mReadOnly is true. Insert creates the Kids array on the first write and sets or removes
 * each child's "Parent" entry.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// A collection of fields.
	/// </summary>
	[Category("Component")]
	[Description("A collection of Fields")]
	public class Fields :
		IList<Field>,
		IList
	{
		#region Construction

		/// <summary>
		/// Owning field whose dictionary holds the Kids array; the constructor rejects null, so it
		/// is never null afterwards.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Field mField;
		/// <summary>
		/// Starts true, so Add, Insert, Remove, RemoveAt, Clear and both indexer setters throw
		/// until it is set to false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mReadOnly = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<int, Field> mEntries = new Dictionary<int, Field>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<string, int> mNames = new Dictionary<string, int>();

		internal Fields(Field field)
		{
			if (field == null) throw new NullReferenceException();
			mField = field;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IsRoot
		{
			get
			{
				// Only tests whether a "Field" key is present, without resolving it; Insert uses
				// the result to decide whether children get a Parent reference.
				return Atom.GetItem(mField.Atom, "Field") != null;
			}
		}

		ArrayAtom kids()
		{
			// An object ID of 0 counts as having no children, so Count returns 0 and Insert
			// refuses.
			if (mField.ID == 0) return null;
			DictAtom atom = (DictAtom)mField.Atom;
			// If a "Field" sub-dictionary exists but has no Kids, this returns null and does not
			// fall back to the field's own Kids.
			Atom value = mField.Resolve(atom["Field"]);
			if (value != null)
			{
				return mField.Resolve(Atom.GetItem(value, "Kids")) as ArrayAtom;
			}
			return mField.Resolve(Atom.GetItem(atom, "Kids")) as ArrayAtom;
		}

		ArrayAtom kidsForWrite()
		{
			if (mField.ID == 0) return null;
			DictAtom atom = (DictAtom)mField.Atom;
			// For a widget, or a field that already has one, the children are stored under a
			// "Field" sub-dictionary rather than on the field itself, as kids reads them.
			bool widget = Atom.GetName(mField.Resolve(Atom.GetItem(atom, "Subtype"))) == "Widget"
				|| mField.Resolve(Atom.GetItem(atom, "Field")) != null;
			// A widget with no "Field" sub-dictionary gets an empty one here, so later calls to
			// kids read from the same place.
			if (widget)
			{
				DictAtom value = mField.Resolve(Atom.GetItem(atom, "Field")) as DictAtom;
				if (value == null)
				{
					value = new DictAtom();
					atom["Field"] = value;
				}
				atom = value;
			}
			string key = widget ? "Kids" : "Kids";
			ArrayAtom kids = mField.Resolve(Atom.GetItem(atom, key)) as ArrayAtom;
			// Creates an empty Kids array when none exists, so Insert always has an array to write
			// to.
			if (kids == null)
			{
				kids = new ArrayAtom();
				atom[key] = kids;
			}
			return kids;
		}

		#endregion
		#region IList<Field>

		/// <summary>
		/// The number of fields in the collection.
		/// </summary>
		[Category("Settings")]
		[Description("The number of Fields in the collection.")]
		public int Count
		{
			get
			{
				ArrayAtom field = kids();
				// Re-reads the Kids array on each call rather than caching a count.
				return field == null ? 0 : field.Count;
			}
		}

		internal Field[] Items
		{
			get
			{
				Field[] items = new Field[Count];
				CopyTo(items, 0);
				return items;
			}
		}

		internal List<string> Names
		{
			get
			{
				List<string> names = new List<string>();
				foreach (Field field in this)
				{
					names.Add(field.PartialName);
				}
				return names;
			}
		}

		/// <summary>
		/// Copies the fields into an array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the Fields into an array.")]
		public void CopyTo(Field[] array, int index)
		{
			ArrayAtom field = kids();
			if (field == null) return;
			int count = field.Count;
			for (int n = 0; n < count; n++)
			{
				// An element that does not resolve to an indirect object is copied as null.
				array.SetValue(indexToAnnot(n, field), index);
				index++;
			}
		}

		/// <summary>
		/// Gets or sets the field at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the Field at the specified index.")]
		public Field this[int index]
		{
			get
			{
				ArrayAtom field = kids();
				if (field == null || index < 0 || index >= field.Count)
					throw new ArgumentOutOfRangeException("index");
				return indexToAnnot(index, field);
			}
			set
			{
				if (mReadOnly) throw new NotSupportedException();
				ArrayAtom field = kids();
				if (field == null || index < 0 || index >= field.Count)
					throw new ArgumentOutOfRangeException("index");
				// Keeps the raw reference so that, if Insert fails, the original entry goes
				// straight back and the list keeps its length.
				Atom old = field[index];
				RemoveAt(index);
				try
				{
					Insert(index, value);
				}
				catch
				{
					field.Insert(index, old);
					throw;
				}
			}
		}

		Field indexToAnnot(int index, ArrayAtom atom)
		{
			// Returns null when the array element does not resolve to an indirect object.
			IndirectObject item = mField.ResolveObj(atom[index]);
			if (item == null) return null;
			Field field = null;
			if (mEntries.TryGetValue(item.ID, out field))
			{
				return field;
			}
			field = Field.Create(item.ID, mField.Soup);
			mEntries[field.ID] = field;
			return field;
		}

		Field indexToAnnot(string name, ArrayAtom atom)
		{
			// Tries the cached index first and accepts it only if that child still has the
			// requested PartialName.
			int index = -1;
			if (mNames.TryGetValue(name, out index))
			{
				Field test = index < Count ? indexToAnnot(index, atom) : null;
				if (test != null && test.PartialName == name)
				{
					return test;
				}
			}
			// On a miss, rescans all children; a later duplicate overwrites an earlier one, so for
			// children "a","b","a" the map holds a=2 and the lookup returns index 2.
			mNames.Clear();
			int count = atom.Count;
			for (int n = 0; n < count; n++)
			{
				Field child = indexToAnnot(n, atom);
				if (child != null) mNames[child.PartialName] = n;
			}
			if (mNames.TryGetValue(name, out index))
			{
				return indexToAnnot(index, atom);
			}
			return null;
		}

		/// <summary>
		/// Gets or sets the field of the specified name.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the Field of the specified name.")]
		public Field this[string name]
		{
			get
			{
				if (name == null) throw new ArgumentNullException("name");
				ArrayAtom field = kids();
				if (field == null) return null;
				return indexToAnnot(name, field);
			}
			set
			{
				if (mReadOnly) throw new NotSupportedException();
				if (value == null) throw new ArgumentNullException();
				// Renames the given field and appends it; any existing child with the same name
				// stays in place.
				value.PartialName = name;
				Add(value);
			}
		}

		/// <summary>
		/// Add a field to the end of the list.
		/// </summary>
		[Category("Settings")]
		[Description("Add a Field to the end of the list.")]
		public int Add(Field value)
		{
			if (mReadOnly) throw new NotSupportedException();
			// The previous count is the index of the appended field, e.g. 3 children gives index
			// 3.
			int count = Count;
			Insert(count, value);
			return count;
		}

		/// <summary>
		/// Removes all fields.
		/// </summary>
		[Category("Settings")]
		[Description("Removes all Fields.")]
		public void Clear()
		{
			if (mReadOnly) throw new NotSupportedException();
			ArrayAtom field = kids();
			// Empties the Kids array but leaves mEntries unchanged.
			if (field != null) field.Clear();
			mNames.Clear();
		}

		/// <summary>
		/// Determines whether the list contains a specific field.
		/// </summary>
		[Category("Settings")]
		[Description("Determines whether the list contains a specific Field.")]
		public bool Contains(Field value)
		{
			return IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of a specific field.
		/// </summary>
		[Category("Settings")]
		[Description("Determines the index of a specific Field.")]
		public int IndexOf(Field value)
		{
			if (value == null) throw new ArgumentNullException("value");
			ArrayAtom field = kids();
			if (field != null)
			{
				int count = Count;
				for (int n = 0; n < count; n++)
				{
					Field test = indexToAnnot(n, field);
					if (test != null && test.Equals(value))
					{
						return n;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts a field into the list at the specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Inserts a Field into the list at the specified position.")]
		public void Insert(int index, Field value)
		{
			if (mReadOnly) throw new NotSupportedException();
			// Rejected before kidsForWrite so that no Kids array is created on an object with ID
			// 0.
			if (mField.ID == 0) throw new NotSupportedException();
			if (value == null) throw new ArgumentNullException("value");
			ArrayAtom atom = kids();
			if (atom == null)
			{
				atom = kidsForWrite();
			}
			// An index equal to Count is allowed and appends.
			if (index < 0 || index > atom.Count) 
				throw new ArgumentOutOfRangeException("index");
			Field parent = value.Parent;
			// A field with no Parent is checked against the document's top-level form fields,
			// otherwise against its parent's Kids; it must be detached first or this throws.
			if ((parent == null ? mField.Doc.Form.Fields : parent.Kids).Contains(value))
			{
				throw new ArgumentException("The specified field is already in a collection.");
			}
			atom.Insert(index, new RefAtom(value));
			// Children of a non-root field point back to it, while children inserted under a root
			// field have any "Parent" entry removed.
			if (!IsRoot)
			{
				Atom.SetItem(value.Atom, "Parent", new RefAtom(mField));
			}
			else
			{
				Atom.RemoveItem(value.Atom, "Parent");
			}
			mEntries[value.ID] = value;
			// Entries at or after index are now off by one; the lookup in indexToAnnot(string,
			// ...) detects and rebuilds them.
			mNames[value.PartialName] = index;
		}

		/// <summary>
		/// Removes a field.
		/// </summary>
		[Category("Settings")]
		[Description("Removes a Field.")]
		public bool Remove(Field value)
		{
			if (mReadOnly) throw new NotSupportedException();
			int index = IndexOf(value);
			if (index < 0) return false;
			RemoveAt(index);
			return true;
		}

		/// <summary>
		/// Removes a field at a specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Removes a Field at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mReadOnly) throw new NotSupportedException();
			ArrayAtom field = kids();
			if (field == null || index < 0 || index >= field.Count)
				throw new ArgumentOutOfRangeException("index");
			indexToAnnot(index, field);
			field.RemoveAt(index);
			// Rebuilds the name map around the gap, e.g. {a:0,b:1,c:2} after RemoveAt(1) becomes
			// {a:0,c:1}.
			Dictionary<string, int> names = new Dictionary<string, int>();
			foreach (KeyValuePair<string, int> pair in mNames)
			{
				if (pair.Value < index)
				{
					names.Add(pair.Key, pair.Value);
				}
				else if (pair.Value > index)
				{
					names.Add(pair.Key, pair.Value - 1);
				}
			}
			mNames = names;
		}

		/// <summary>
		/// Gets an enumerable for the collection.
		/// </summary>
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Field> GetEnumerator()
		{
			return new FieldEnumerator(this);
		}

		#endregion
		#region ICollection<T>

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool System.Collections.Generic.ICollection<Field>.IsReadOnly
		{
			// A field with ID 0 also reports read-only, matching Insert's refusal.
			get { return mField.ID == 0 || mReadOnly; }
		}

		void System.Collections.Generic.ICollection<Field>.Add(Field value)
		{
			Add(value);
		}

		#endregion
		#region IList

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize
		{
			get { return mField.ID == 0 || mReadOnly; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly
		{
			get { return mField.ID == 0 || mReadOnly; }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (Field)value; }
		}

		int IList.Add(object item)
		{
			return Add((Field)item);
		}

		bool IList.Contains(object item)
		{
			// A non-Field object gives false instead of a cast exception, while null passes on to
			// IndexOf, which throws ArgumentNullException.
			if (item != null && !(item is Field)) return false;
			return Contains((Field)item);
		}

		int IList.IndexOf(object item)
		{
			if (item != null && !(item is Field)) return -1;
			return IndexOf((Field)item);
		}

		void IList.Insert(int index, object item)
		{
			Insert(index, (Field)item);
		}

		void IList.Remove(object item)
		{
			// A non-Field object is silently ignored, while null reaches Remove and then IndexOf,
			// which throws.
			if (item == null || item is Field) Remove((Field)item);
		}

		#endregion
		#region ICollection

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot
		{
			get { return this; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			int count = Count;
			for (int n = 0; n < count; n++)
			{
				// Goes through the bounds-checked indexer for each element, whereas the generic
				// CopyTo walks the Kids array directly.
				array.SetValue(this[n], index);
				index++;
			}
		}

		#endregion
		#region IEnumerable

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
