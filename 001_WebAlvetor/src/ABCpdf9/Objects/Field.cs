using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Objects
{
#region Field
	/// <summary>
	/// <para>Represents an input field on an AcroForm style PDF document.</para>
	/// </summary>
	[Category("Component"),
	Description("A field in a PDF form.")]
	public class Field
		: IndirectObject
	{
		/// <summary>
		/// Cached child collection. StampKids clears it because stamping deletes the children.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Fields mFields;

		/// <summary>
		/// Options are cached on first read and are not refreshed if the field changes later.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string[] mOptions;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect mRect;

		/// <summary>
		/// Wraps an existing native field object belonging to the given soup.
		/// </summary>
		internal Field(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// The value of the field.
		/// </summary>
		[Category("Settings"),
		Description("The value of the field.")]
		public string Value
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));
			}
			set
			{
				// The value is written straight to the native object. Any cached Options or Rect
				// stay as they were.
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The type of the field.
		/// </summary>
		[Category("Settings"),
		Description("The type of the field.")]
		public FieldType FieldType
		{
			get
			{
				// The local keeps the result so that GC.KeepAlive can run after the native call
				// and before the return.
				FieldType vRet = GetFieldType(mIndirectObject);
				GC.KeepAlive(this);
				return vRet;
			}
		}

		/// <summary>
		/// The possible values for this field. Note that
		/// unlike the other multiple-choice properties
		/// this one is a simple array of values. There
		/// is no need to index the options by a matching
		/// value.
		/// </summary>
		[Category("Settings"),
		Description("The possible values for this field.")]
		public string[] Options
		{
			get
			{
				if (mOptions == null)
				{
					// A lazy cache, so repeat reads return the same array instance and callers
					// share it.
					mOptions = GetOptions();
				}
				return mOptions;
			}
		}

		/// <summary>
		/// The fully qualified field name.
		/// </summary>
		[Category("Settings"),
		Description("The fully qualified field name.")]
		public string Name
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));
			}
		}

		/// <summary>
		/// The Page associated with this field.
		/// </summary>
		[Category("Settings"),
		Description("The Page on which this field is located.")]
		public Page Page
		{
			get
			{
				// With no soup, the page ID cannot be resolved and null is returned.
				if (mObjects != null)
				{
					return (mObjects[PageID] as Page);
				}
				return null;
			}
		}

		/// <summary>
		/// The ID of the Page associated with this field.
		/// </summary>
		[Category("Settings"),
		Description("The ID of the Page on which this field is located.")]
		virtual public int PageID
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
			}
		}

		/// <summary>
		/// <para>The rectangle associated with this field.</para>
		/// <para>The coordinate system used is the same for every document. Zero
		/// lies at the left edge of the document. If the document, for example, has
		/// its <see cref="Doc.Rect"/> and <see cref="Doc.MediaBox"/> identical, then
		/// zero also lies at the bottom of the document but if, perhaps, the media
		/// box has a bottom corner at -50, the same still applies.</para>
		/// </summary>
		[Category("Settings"),
		Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			get
			{
				// Without a Doc there is nothing to synchronise with, so a fresh snapshot is
				// parsed from the native string on each read.
				if (this.Doc == null)
				{
					return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
				}
				// The synchroniser rect is created once and refreshed from the document on every
				// read, so callers see current values.
				if (mRect == null)
				{
					mRect = new XRect(new DocToXRectSynchonizer(this, "Rect", null));
				}
				mRect.UpdateXRectFromDoc();
				return mRect;
			}
		}

		/// <summary>
		/// Child Fields.
		/// </summary>
		[Category("Settings"),
		Description("All the immediate children of this field.")]
		public Fields Kids
		{
			get
			{
				if (mFields == null)
				{
					int vID = ID;
					// ID 0 means the field is not in a soup, so it has no children to look up and
					// an empty collection is cached instead.
					if (vID == 0)
					{
						mFields = new Fields(new Field[0], new string[0]);
					}
					else
					{
						mFields = GetKidsAsFields(vID, mObjects);
					}
				}
				return mFields;
			}
		}

		/// <summary>
		/// Scrolls to the field.
		/// </summary>
		[Category("Settings"),
		Description("Prepare document for drawing at the field location.")]
		public bool Focus()
		{
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Focus, 0));
		}

		/// <summary>
		/// Stamps the Field.
		/// </summary>
		[Category("Settings"),
		Description("Stamp this field into the document.")]
		public void Stamp()
		{
			// Stamping starts at depth 0. Children are stamped before their parent.
			StampKids(0);
		}

		/// <summary>
		/// The partial field name.
		/// </summary>
		[Category("Settings"),
		Description("The partial field name.")]
		public String PartialName
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.PartialName, 0));
			}
		}

		/// <summary>
		/// The format.
		/// </summary>
		[Category("Settings"),
		Description("The format for this field.")]
		public String Format
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Format, 0));
			}
		}

		/// <summary>
		/// Whether this is a multiselect field.
		/// </summary>
		[Category("Settings"),
		Description("Whether the field supports multiple selections.")]
		public Boolean MultiSelect
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0));
			}
		}

		//--------------------------------------------------------------------------

		internal static Fields GetKidsAsFields(int id, ObjectSoup soup)
		{
			int vI;
			int[] vIDs = null;
			NIndirectObject vKid;
			string[] vTitles = null;
			Catalog cat = (soup != null ? soup.Catalog : null);
			// The catalog returns the children as one escaped string that is split into parallel
			// ID and title arrays; no catalog gives an empty string.
			Utilities.UnescapeStringToIntStringArray((cat != null ? cat.GetFieldString(id) : String.Empty), "00", out vIDs, out vTitles);
			Field[] vFields = new Field[vIDs.Length];
			for (vI = 0; vI < vIDs.Length; vI++)
			{
				// Each child resolves through the catalog's soup. A null pointer leaves a null
				// slot, so indexes still line up with vTitles.
				vKid = cat.mObjects.GetObjectPtr(vIDs[vI]);
				if (vKid.IsNull)
				{
					vFields[vI] = null;
				}
				else if (GetFieldType(vKid) == FieldType.Signature)
				{
					vFields[vI] = new Signature(vKid, cat.mObjects);
				}
				else
				{
					vFields[vI] = new Field(vKid, cat.mObjects);
				}
			}
			return new Fields(vFields, vTitles);
		}

		private void GetAllKids(Field inField, int depth, HashSet<int> visited, List<Field> fields)
		{
			// The depth budget bounds recursion, and visited stops cycles between fields that list
			// each other as kids.
			if (inField == null || depth <= 0)
			{
				return;
			}
            foreach (Field vField in inField.Kids)
            {
                // Null slots and fields already seen are skipped, so each ID is added at most
                // once.
                if (vField != null && !visited.Contains(vField.ID))
                {
					visited.Add(vField.ID);
					fields.Add(vField);
                    GetAllKids(vField, depth - 1, visited, fields);
                }
            }
		}

		private static void GetAllKids(IndirectObject inIObject, int depth, HashSet<int> visited, List<IndirectObject> iobjects)
		{
			// Unlike the overload above, this one records the object before walking its Kids array
			// and resolves kids from the raw atom.
			if (depth > 0 && inIObject != null && !visited.Contains(inIObject.ID)) 
			{
				visited.Add(inIObject.ID);
				// A null list allows a walk that only fills visited.
				if (iobjects != null) iobjects.Add(inIObject);
				ArrayAtom vKids = inIObject.Resolve(Atom.GetItem(inIObject.Atom, "Kids")) as ArrayAtom;
				if (vKids != null)
				{
					for (int i = 0; i < vKids.Count; ++i)
					{
						GetAllKids(inIObject.ResolveObj(vKids[i]), depth - 1, visited, iobjects);
					}
				}
			}
		}

		/// <summary>
		/// Returns the field type for a certain indirect object that is expected to embody a field.
		/// </summary>
		internal static FieldType GetFieldType(NIndirectObject inIndirectObject)
		{
			string vTemp = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
			FieldType vRetVal = FieldType.Unknown;
			if (vTemp != null)
			{
				// Dispatch on length and then on the first character. An exact comparison still
				// follows, and any other string stays Unknown.
				switch (vTemp.Length)
				{
					case 5:
						switch (vTemp[0])
						{
							case 'R':
								if (vTemp == "Radio") vRetVal = FieldType.Radio;
								break;
							case 'C':
								if (vTemp == "Combo") vRetVal = FieldType.Combo;
								break;
						}
						break;
					case 4:
						switch (vTemp[0])
						{
							case 'T':
								if (vTemp == "Text") vRetVal = FieldType.Text;
								break;
							case 'L':
								if (vTemp == "List") vRetVal = FieldType.List;
								break;
						}
						break;
					case 10:
						if (vTemp == "Pushbutton") vRetVal = FieldType.Pushbutton;
						break;
					case 8:
						if (vTemp == "Checkbox") vRetVal = FieldType.Checkbox;
						break;
					case 9:
						if (vTemp == "Signature") vRetVal = FieldType.Signature;
						break;
				}
			}
			return vRetVal;
		}

		internal void StampKids(int depth)
		{
			// Depth is capped at 100 so that a cyclic or very deep kid tree cannot overflow the
			// stack.
			if (depth > 100)
			{
				return;
			}
			int vID = ID;
			// A field outside a soup has no ID, so there is nothing to stamp or delete.
			if (vID == 0)
			{
				return;
			}
			if (mFields == null)
			{
				mFields = GetKidsAsFields(vID, mObjects);
			}
			// Children are stamped first because each stamp deletes its object, and the parent's
			// kid list is read before that happens.
			foreach (Field vf in mFields)
			{
				if (vf != null)
				{
					vf.StampKids(depth + 1);
				}
			}
			// The cached children have been deleted, so the cache is dropped rather than left
			// pointing at them.
			mFields = null;
			StampSelf();
		}

		internal void StampSelf()
		{
			// The property read performs the stamp, and its return value is ignored.
			mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			// The field object is removed from the document after its appearance has been stamped.
			mObjects.Doc.Delete(ID);
			GC.KeepAlive(this);
		}

		internal string[] GetOptions()
		{
			string vString = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			// The native options come back as one escaped string that is split into an array.
			return Utilities.UnescapeStringToStringArray(vString, "00");
		}

		/// <summary>
		/// Dispose of the Field.
		/// </summary>
		[Category("Settings"),
		Description("Dispose of the Field.")]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the synchroniser rect is owned here. A snapshot rect from the Doc-less path
				// is never cached.
				if (mRect != null)
				{
					mRect.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
	#endregion Field

	#region FieldEnumerator
	internal sealed class FieldEnumerator
		: System.Collections.Generic.IEnumerator<Field>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Fields mCollection;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Field mCurrent;

		public FieldEnumerator(Fields col)
		{
			mCollection = col;
			mIndex = -1;
			// The count is captured so that MoveNext can detect a change in size during
			// enumeration.
			mCount = mCollection.Count;
			mCurrent = null;
		}

		#region IEnumerator implementation
		void System.IDisposable.Dispose()
		{
		}

		public Field Current
		{
			get
			{
				// Current throws both before the first MoveNext and after the end. A null entry in
				// the collection is returned as null.
				if (this.mIndex < 0 || this.mIndex >= this.mCount)
				{
					throw new System.InvalidOperationException();
				}
				return this.mCurrent;
			}
		}

		object System.Collections.IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		public bool MoveNext()
		{
			mIndex++;
			mCurrent = null;
			// Only a size change is detected. Replacing an entry in place goes unnoticed.
			if (mCount != mCollection.Count)
			{
				throw new System.InvalidOperationException();
			}
			if (mIndex < 0 || mIndex >= mCount)
			{
				return false;
			}
			mCurrent = mCollection[mIndex];
			return true;
		}

		public void Reset()
		{
			mIndex = -1;
			mCurrent = null;
		}
		#endregion IEnumerator implementation
	}
	#endregion FieldEnumerator

	#region Fields
	/// <summary>
	/// <para>Represents a collection of Fields.</para>
	/// <para>Note that unlike most other collections in ABCpdf, although this one can be accessed by
	/// either name or integer index, the name is not necessarily unique. Be careful therefore when constructing this kind of
	/// collection or when trying to add or remove items since you may not necessarily be dealing with the one you think you are.</para>
	/// </summary>
	[Category("Component"),
	Description("A collection of Fields")]
	public class Fields
		: System.Collections.Generic.IList<Field>, System.Collections.IList
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Field[] mEntries;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<string, int> mNames;

		/// <summary>
		/// Both flags start true, and nothing shown clears them, so every mutator below throws
		/// NotSupportedException.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mReadOnly = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mFixedSize = true;

		internal Fields(Field[] fields, string[] names)
		{
			if (fields == null || names == null)
			{
				throw new System.NullReferenceException();
			}
			mEntries = fields;
			// When a name appears more than once, only its first index is kept, so lookup by name
			// returns the earliest field.
			mNames = new Dictionary<string, int>(fields.Length);
            for (int i = 0; i < names.Length; ++i)
            {
                // Empty or null names cannot be looked up and are skipped.
                if (!string.IsNullOrEmpty(names[i]) && !mNames.ContainsKey(names[i]))
                {
                    mNames.Add(names[i], i);
                }
            }
        }

		/// <summary>
		/// Number of Fields.
		/// </summary>
		[Category("Settings"),
		Description("The number of Fields in the collection.")]
		public int Count
		{
			get
			{
				return mEntries.Length;
			}
		}

		internal System.Collections.ObjectModel.ReadOnlyCollection<Field> Items
		{
			get
			{
				return new System.Collections.ObjectModel.ReadOnlyCollection<Field>(this);
			}
		}

		/// <summary>
		/// Copies the Fields into an array.
		/// </summary>
		[Category("Settings"),
		Description("Copies the Fields into an array.")]
		public void CopyTo(Field[] array, int index)
		{
			int vB = Count;
			for (int i = 0; i < vB; ++i)
			{
				array.SetValue(mEntries[i], index);
				index = index + 1;
			}
		}

		/// <summary>
		/// Gets or sets the Field at the specified index.
		/// </summary>
		[Category("Settings"),
		Description("Gets or sets the Field at the specified index.")]
		public Field this[int index]
		{
			get
			{
				if (index < 0 || index >= mEntries.Length)
				{
					throw new System.ArgumentOutOfRangeException("index");
				}
				return mEntries[index];
			}
			set
			{
				if (mReadOnly)
				{
					throw new NotSupportedException();
				}
				if (index < 0 || index >= mEntries.Length)
				{
					throw new System.ArgumentOutOfRangeException("index");
				}
				Insert(index, value);
			}
		}

		/// <summary>
		/// Gets the Field of the specified name.<para></para>
		/// Note that the name is not necessarily unique. To work around this you need to broaden the search for example by grabbing child fields of this collection.
		/// </summary>
		[Category("Settings"),
		Description("Gets or sets the Field of the specified name.")]
		public Field this[string name]
		{
			get
			{
				int vIndex;
				// An unknown name returns null rather than throwing. A null name makes Dictionary
				// throw ArgumentNullException.
				if (mNames.TryGetValue(name, out vIndex))
				{
					return this[vIndex];
				}
				return null;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Add a Field to the end of the list.
		/// </summary>
		[Category("Settings"),
		Description("Add a Field to the end of the list.")]
		public int Add(Field value)
		{
			if (mReadOnly || mFixedSize)
			{
				throw new System.NotSupportedException();
			}
			Insert(mEntries.Length, value);
			return mEntries.Length - 1;
		}

		/// <summary>
		/// Removes all Fields.
		/// </summary>
		[Category("Settings"),
		Description("Removes all Fields.")]
		public void Clear()
		{
			if (mReadOnly || mFixedSize)
			{
				throw new System.NotSupportedException();
			}
			int vB = mEntries.Length;
			for (int i = 0; i < vB; ++i)
			{
				RemoveAt(0);
			}
		}

		/// <summary>
		/// Whether a Field is contained in the list.
		/// </summary>
		[Category("Settings"),
		Description("Determines whether the list contains a specific Field.")]
		public bool Contains(Field value)
		{
			return (IndexOf(value) >= 0);
		}

		/// <summary>
		/// Return the index of the given Field.
		/// </summary>
		[Category("Settings"),
		Description("Determines the index of a specific Field.")]
		public int IndexOf(Field value)
		{
			if (value != null)
			{
				int vCount = Count;
				for (int i = 0; i < vCount; ++i)
				{
					// Null entries left by unresolved kids make this call throw
					// NullReferenceException.
					if (this[i].Equals(value))
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Insert a Field into the list.
		/// </summary>
		[Category("Settings"),
		Description("Inserts a Field into the list at the specified position.")]
		public void Insert(int index, Field value)
		{
			if (mReadOnly || mFixedSize)
			{
				throw new System.NotSupportedException();
			}
			if (index < 0 || index > mEntries.Length)
			{
				throw new System.ArgumentOutOfRangeException("index");
			}
			// Arrays are rebuilt on each insert, so a run of n inserts costs O(n²) copying.
			Field[] vItems = new Field[mEntries.Length + 1];
			Array.Copy(mEntries, 0, vItems, 0, index);
			vItems[index] = value;
			Array.Copy(mEntries, index, vItems, index + 1, mEntries.Length - index);
			mEntries = vItems;
		}

		/// <summary>
		/// Remove a Field.
		/// </summary>
		[Category("Settings"),
		Description("Removes a Field.")]
		public bool Remove(Field value)
		{
			if (mReadOnly || mFixedSize)
			{
				throw new System.NotSupportedException();
			}
			int vIndex = IndexOf(value);
			if (vIndex < 0)
			{
				return false;
			}
			RemoveAt(vIndex);
			return true;
		}

		/// <summary>
		/// Remove a Field at the given position.
		/// </summary>
		[Category("Settings"),
		Description("Removes a Field at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mReadOnly || mFixedSize)
			{
				throw new System.NotSupportedException();
			}
			if (index < 0 || index >= mEntries.Length)
			{
				throw new System.ArgumentOutOfRangeException("index");
			}
			Field[] vItems = new Field[mEntries.Length - 1];
			if (index > 0)
			{
				Array.Copy(mEntries, 0, vItems, 0, index);
			}
			// The elements after the index shift down by one. For 5 entries and index 2, 2
			// elements move.
			Array.Copy(mEntries, index + 1, vItems, index, mEntries.Length - index - 1);
			mEntries = vItems;
		}

		/// <summary>
		/// Returns the enumerator for the Collection.
		/// </summary>
		[Category("Settings"),
		Description("Gets an enumerator for the Collection.")]
		public System.Collections.Generic.IEnumerator<Field> GetEnumerator()
		{
			return new FieldEnumerator(this);
		}

		#region IList implementation
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool System.Collections.Generic.ICollection<Field>.IsReadOnly
		{
			get
			{
				return mReadOnly;
			}
		}

		void System.Collections.Generic.ICollection<Field>.Add(Field value)
		{
			Add(value);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool System.Collections.IList.IsFixedSize
		{
			get
			{
				return mFixedSize;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool System.Collections.IList.IsReadOnly
		{
			get
			{
				return mReadOnly;
			}
		}

		object System.Collections.IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (Field)value;
			}
		}

		int System.Collections.IList.Add(object value)
		{
			return Add((Field)value);
		}

		bool System.Collections.IList.Contains(object value)
		{
			// Objects that are not Fields are reported as absent instead of causing an
			// InvalidCastException.
			if (value != null && !(value is Field))
			{
				return false;
			}
			return Contains((Field)value);
		}

		int System.Collections.IList.IndexOf(object value)
		{
			if (value != null && !(value is Field))
			{
				return -1;
			}
			return IndexOf((Field)value);
		}

		void System.Collections.IList.Insert(int index, object value)
		{
			Insert(index, (Field)value);
		}

		void System.Collections.IList.Remove(object value)
		{
			// Objects that are not Fields are ignored, matching the behaviour of Contains.
			if (value == null || value is Field)
			{
				Remove((Field)value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object System.Collections.ICollection.SyncRoot
		{
			get
			{
				return this;
			}
		}

		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			int vB = Count;
			for (int i = 0; i < vB; ++i)
			{
				array.SetValue(this[i], index);
				index = index + 1;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion IList implementation
	}
	#endregion Fields
}
