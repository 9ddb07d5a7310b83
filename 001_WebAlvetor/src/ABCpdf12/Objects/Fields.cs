/*
 * Presents the child or top-level form fields of one Field as an IList<Field> backed directly by a
 * PDF array atom, so each read or write goes to the document's object tree instead of a copy.
 * GetList looks up that array again on every call: under the Kids dictionary when one resolves,
 * otherwise in the field's own dictionary. GetOrCreateList builds the missing dictionary and array
 * on the first insert. Indexed reads wrap each referenced object in a Field that is cached by
 * object ID in mEntries, and mNames keeps a name-to-index hint that name lookups check and
 * rebuild. Insert sets or clears the child's Parent reference, and RemoveAt renumbers the name
 * hints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	///   Represents a collection of Fields.
	/// </summary>
	[Category( "Component" )]
	[Description( "A collection of Fields" )]
	public partial class Fields : IList<Field>, ICollection<Field>, IEnumerable<Field>, IList, ICollection, IEnumerable
	{
		/// <summary>
		/// The field whose child list this collection edits; every lookup resolves atoms through
		/// it.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal Field mField;
		/// <summary>
		/// When set, every mutating member throws NotSupportedException; reads still work.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal bool mReadOnly;

		/// <summary>
		/// Cache of Field wrappers keyed by indirect object ID, so repeated reads of the same slot
		/// return the same Field instance.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal Dictionary<int, Field> mEntries = new Dictionary<int, Field>();

		/// <summary>
		/// Hint from PartialName to list index. It can go stale, so GetWithName checks each hit and
		/// rebuilds the table when the hint does not match.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal Dictionary<string, int> mNames = new Dictionary<string, int>();


		/// <summary>
		/// A null field is rejected here because every other member dereferences mField without
		/// checking.
		/// </summary>
		internal Fields( Field field )
		{
			if ( field == null )
				throw new NullReferenceException();

			mField = field;
		}

		/// <summary>
		///   Whether this is the root element of the Fields tree.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Whether this is the root element of the Fields tree." )]
		public bool IsRoot
		{
			// Decides root status by whether the Kids entry is present, which also decides whether
			// Insert writes or removes a Parent reference.
			get { return Atom.GetItem( mField.Atom, MASK_Kids ) != null; }
		}

		ArrayAtom GetList()
		{
			// An object ID of 0 means the field is not in the document, so it has no list; Count
			// is then 0 and Insert throws.
			if ( mField.ID == 0 )
				return null;

			var dict = (DictAtom) mField.Atom;
			var kidsParent = mField.Resolve( dict[MASK_Kids] );
			if ( kidsParent != null )
				return mField.Resolve( Atom.GetItem( kidsParent, MASK_FormFields ) ) as ArrayAtom;
			else
				return mField.Resolve( Atom.GetItem( dict, MASK_AcroFormFields ) ) as ArrayAtom;
		}

		ArrayAtom GetOrCreateList()
		{
			if ( mField.ID == 0 )
				return null;

			var dict = (DictAtom) mField.Atom;
			// The Type name check picks the layout: a root keeps its array inside a Kids
			// dictionary, and other fields keep it directly in their own dictionary.
			var root = ( Atom.GetName( mField.Resolve( Atom.GetItem( dict, MASK_Type ) ) ) == MASK_FormField );

			if ( root )
			{
				var kidsParent = mField.Resolve( Atom.GetItem( dict, MASK_Kids ) ) as DictAtom;
				if ( kidsParent == null )
				{
					// The Kids dictionary is created on demand, so a root field with no children
					// gains the entry only on its first insert.
					kidsParent = new DictAtom();
					dict[MASK_Kids] = kidsParent;
				}
				dict = kidsParent;
			}

			var key = root ? MASK_FormFields : MASK_AcroFormFields;
			var list = mField.Resolve( Atom.GetItem( dict, key ) ) as ArrayAtom;
			if ( list == null )
			{
				list = new ArrayAtom();
				dict[key] = list;
			}
			return list;
		}

		/// <summary>
		///   The number of Fields in the collection.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The number of Fields in the collection." )]
		public int Count
		{
			get
			{
				var list = GetList();
				// A missing array counts as empty instead of throwing.
				return list == null ? 0 : list.Count;
			}
		}

		internal Field[] Items
		{
			get
			{
				var items = new Field[Count];
				CopyTo( items, 0 );
				return items;
			}
		}

		internal List<string> Names
		{
			get
			{
				var names = new List<string>();
				foreach ( var field in this )
					names.Add( field.PartialName );
				return names;
			}
		}

		/// <summary>
		///   Copies the Fields into an array.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Copies the Fields into an array." )]
		public void CopyTo( Field[] array, int index )
		{
			var list = GetList();
			if ( list == null )
				return;

			var count = list.Count;
			// Writes go through Array.SetValue with a moving destination index, so the array must
			// have room for Count items starting at index.
			for ( var i = 0 ; i < count ; i++ )
				array.SetValue( GetAtIndex( i, list ), index++ );
		}

		/// <summary>
		///   Gets or sets the Field at the specified index.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Gets or sets the Field at the specified index." )]
		public Field this[int index]
		{
			get
			{
				var list = GetList();
				if ( list == null || index < 0 || index >= list.Count )
					throw new ArgumentOutOfRangeException( "index" );

				return GetAtIndex( index, list );
			}
			set
			{
				if ( mReadOnly )
					throw new NotSupportedException();

				var list = GetList();
				if ( list == null || index < 0 || index >= list.Count )
					throw new ArgumentOutOfRangeException( "index" );

				// Assigning by index means removing and then inserting. Insert's duplicate check
				// would throw if the same Field were assigned back to its own slot. If the insert
				// is refused, the old field is put back in its slot.
				Atom old = list[ index ];
				// RemoveAt also renumbers the name hints, so the Insert that follows sees the
				// shifted list.
				RemoveAt( index );
				try
				{
					Insert( index, value );
				}
				catch
				{
					// The saved raw atom goes straight back into the array, without passing
					// through Insert's checks.
					list.Insert( index, old );
					throw;
				}
			}
		}

		Field GetAtIndex( int inIndex, ArrayAtom inList )
		{
			// Slots that do not resolve to an indirect object yield null. Callers such as IndexOf
			// and GetWithName skip those entries.
			var indirectObject = mField.ResolveObj( inList[inIndex] );
			if ( indirectObject == null )
				return null;

			Field field;
			if ( mEntries.TryGetValue( indirectObject.ID, out field ) )
				return field;

			field = Field.Create( indirectObject.ID, mField.Soup );
			mEntries[field.ID] = field;
			return field;
		}

		Field GetWithName( string name, ArrayAtom list )
		{
			var index = -1;
			if ( mNames.TryGetValue( name, out index ) )
			{
				// The cached index is trusted only if it is still in range and the field there
				// still has the requested name.
				var test = index < Count ? GetAtIndex( index, list ) : null;
				if ( test != null && test.PartialName == name )
					return test;
			}

			// entry is gone or wrong entry, rebuild name table
			mNames.Clear();
			// Rebuilding maps each name to its index. If two fields share a PartialName, the later
			// index wins because it overwrites the earlier one.
			var count = list.Count;
			for ( var i = 0 ; i < count ; i++ )
			{
				Field field = GetAtIndex( i, list );
				if ( field != null )
					mNames[field.PartialName] = i;
			}

			if ( mNames.TryGetValue( name, out index ) )
				return GetAtIndex( index, list );

			return null;
		}

		/// <summary>
		///   Gets or sets the Field of the specified name.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Gets or sets the Field of the specified name." )]
		public Field this[string name]
		{
			get
			{
				if ( name == null )
					throw new ArgumentNullException( "name" );

				var list = GetList();
				if ( list == null )
					return null;

				return GetWithName( name, list );
			}
			set
			{
				if ( mReadOnly )
					throw new NotSupportedException();

				if ( value == null )
					throw new ArgumentNullException();

				// Renames the given field and appends it. A field already stored under that name
				// is not replaced, so the list can end up with two entries of the same name.
				value.PartialName = name;
				Add( value );
			}
		}

		/// <summary>
		///   Add a Field to the end of the list.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Add a Field to the end of the list." )]
		public int Add( Field value )
		{
			if ( mReadOnly )
				throw new NotSupportedException();

			// Appending is an insert at position Count. For example, with three fields the new one
			// goes to index 3, and 3 is returned.
			var index = Count;
			Insert( index, value );
			return index;
		}

		/// <summary>
		///   Removes all Fields.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Removes all Fields." )]
		public void Clear()
		{
			if ( mReadOnly )
				throw new NotSupportedException();

			var list = GetList();
			if ( list != null )
				list.Clear();

			// Only the name hints are cleared here; the cached wrappers in mEntries stay.
			mNames.Clear();
		}

		/// <summary>
		///   Determines whether the list contains a specific Field.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determines whether the list contains a specific Field." )]
		public bool Contains( Field value )
		{
			return IndexOf( value ) >= 0;
		}

		/// <summary>
		///   Determines the index of a specific Field.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Determines the index of a specific Field." )]
		public int IndexOf( Field value )
		{
			if ( value == null )
				throw new ArgumentNullException( "value" );

			var list = GetList();
			if ( list != null )
			{
				var count = Count;
				for ( var i = 0 ; i < count ; i++ )
				{
					var test = GetAtIndex( i, list );
					// Matching uses Field.Equals on each resolved entry, and unresolvable slots
					// are skipped.
					if ( test != null && test.Equals( value ) )
						return i;
				}
			}

			return -1;
		}

		/// <summary>
		///   Inserts a Field into the list at the specified position.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Inserts a Field into the list at the specified position." )]
		public void Insert( int index, Field value )
		{
			if ( mReadOnly )
				throw new NotSupportedException();

			if ( mField.ID == 0 )
				throw new NotSupportedException();

			if ( value == null )
				throw new ArgumentNullException( "value" );

			var list = GetList();
			if ( list == null )
				list = GetOrCreateList();

			// Count itself is a valid position, which is how Add appends.
			if ( index < 0 || index > list.Count )
				throw new ArgumentOutOfRangeException( "index" );

			var parent = value.Parent;
			// The duplicate check looks in the list the value would already belong to: the
			// document's top-level form fields when it has no parent, otherwise its parent's Kids.
			// A field that is already placed must be cloned before it can be inserted again.
			if ( ( parent == null ? mField.Doc.Form.Fields : parent.Kids ).Contains( value ) )
				throw new ArgumentException( "Cannot insert the same Field twice. Try cloning the Field." );

			list.Insert( index, new RefAtom( value ) );
			// Children of a root field carry no Parent entry, while children of any other field
			// point back to mField.
			if ( !IsRoot )
				Atom.SetItem( value.Atom, MASK_Parent, new RefAtom( mField ) );
			else
				Atom.RemoveItem( value.Atom, MASK_Parent );

			mEntries[value.ID] = value;
			// Entries after the insertion point are not shifted here; GetWithName's check catches
			// the resulting stale hints.
			mNames[value.PartialName] = index;
		}

		/// <summary>
		///   Removes a Field.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Removes a Field." )]
		public bool Remove( Field value )
		{
			if ( mReadOnly )
				throw new NotSupportedException();

			var index = IndexOf( value );
			if ( index < 0 )
				return false;

			RemoveAt( index );
			return true;
		}

		/// <summary>
		///   Removes a Field at a specified position.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Removes a Field at a specified position." )]
		public void RemoveAt( int index )
		{
			if ( mReadOnly )
				throw new NotSupportedException();

			var list = GetList();
			if ( list == null || index < 0 || index >= list.Count )
				throw new ArgumentOutOfRangeException( "index" );

			var field = GetAtIndex( index, list );
			list.RemoveAt( index );

			// renumber remaining stored names
			var namesC = new Dictionary<string, int>();
			foreach ( var kvp in mNames )
			{
				if ( kvp.Value < index )
					namesC.Add( kvp.Key, kvp.Value );
				else
				if ( kvp.Value > index )
					namesC.Add( kvp.Key, kvp.Value - 1 );
			}
			mNames = namesC;
		}

		/// <summary>
		///   Gets an enumerator for the Collection.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Gets an enumerator for the Collection." )]
		public IEnumerator<Field> GetEnumerator()
		{
			return new FieldEnumerator( this );
		}

		#region interface implementations

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		bool ICollection<Field>.IsReadOnly
		{
			// A field with object ID 0 reports read-only even when mReadOnly is false, which
			// matches Insert throwing for it.
			get { return mField.ID == 0 || mReadOnly; }
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		bool IList.IsFixedSize
		{
			get { return mField.ID == 0 || mReadOnly; }
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		bool IList.IsReadOnly
		{
			get { return mField.ID == 0 || mReadOnly; }
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		object ICollection.SyncRoot
		{
			get { return this; }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (Field) value; }
		}

		void ICollection<Field>.Add( Field value )
		{
			Add( value );
		}

		int IList.Add( object value )
		{
			return Add( (Field) value );
		}

		bool IList.Contains( object value )
		{
			// Non-Field objects are simply not found. A null value falls through to IndexOf, which
			// throws ArgumentNullException.
			if ( ( value != null ) && !( value is Field ) )
				return false;

			return Contains( (Field) value );
		}

		int IList.IndexOf( object value )
		{
			if ( ( value != null ) && !( value is Field ) )
				return -1;

			return IndexOf( (Field) value );
		}

		void IList.Insert( int index, object value )
		{
			Insert( index, (Field) value );
		}

		void IList.Remove( object value )
		{
			// Objects of other types are ignored silently. A null value reaches Remove and then
			// IndexOf, which throws.
			if ( ( value == null ) || ( value is Field ) )
				Remove( (Field) value );
		}

		void ICollection.CopyTo( Array array, int index )
		{
			var count = Count;
			for ( var i = 0 ; i < count ; i++ )
			{
				// Each item goes through the bounds-checked indexer, so the backing array is
				// looked up again for every element.
				array.SetValue( this[i], index );
				index++;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
