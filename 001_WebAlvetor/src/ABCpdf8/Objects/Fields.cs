/*
 * Holds an array of Field wrappers plus a name-to-position index, exposed through both the generic
 * and the non-generic list interfaces. Lookup by name goes through mNames to the positional
 * indexer. Insert and RemoveAt rebuild the array one slot larger or smaller, then call ShiftNames
 * so the recorded positions still match. mReadOnly and mFixedSize both start true, and while they
 * are set every mutating call throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// Walks a Fields collection by position, reading each entry through the collection's indexer.
	/// </summary>
	internal sealed class FieldEnumerator : IEnumerator<Field>
	{
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private Fields col;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private int index;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private int endIndex;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private Field curObj;

		public FieldEnumerator( Fields col )
		{
			this.col = col;
			this.index = -1;
			// Snapshot of Count that MoveNext uses to detect a collection that grew or shrank
			// during enumeration.
			this.endIndex = col.Count;
			this.curObj = null;
		}
		void IDisposable.Dispose()
		{
		}
		public Field Current
		{
			get
			{
				// Reading Current before the first MoveNext, or after the end, throws. A null
				// entry in the collection is returned as null.
				if ( index < 0 || index >= endIndex )
				{
					throw new InvalidOperationException();
				}
				return curObj;
			}
		}
		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}
		public bool MoveNext()
		{
			index++;
			curObj = null;
			// An insert or removal since construction changes Count, so enumeration fails rather
			// than skipping or repeating items.
			if ( endIndex != col.Count )
			{
				throw new InvalidOperationException();
			}
			if ( index < 0 || index >= endIndex )
			{
				return false;
			}
			curObj = col[ index ];
			return true;
		}
		public void Reset()
		{
			// Reset keeps the endIndex captured at construction, so a changed collection still
			// throws on the next MoveNext.
			index = -1;
			curObj = null;
		}
	}
	/// <summary>Component</summary>
	[ Category( "Component" ),
	Description( "A collection of Fields" )]
	public class Fields : IList<Field>, IList
	{
		/// <summary>
		/// Backing array. It is replaced wholesale on each insert or removal rather than resized.
		/// </summary>
		internal Field[] mEntries;
		/// <summary>
		/// Maps each non-empty field name to its position in mEntries.
		/// </summary>
		internal Dictionary<string, int> mNames;
		/// <summary>
		/// Both flags default to true, and every mutating member checks them before touching
		/// mEntries.
		/// </summary>
		internal bool mReadOnly = true;
		internal bool mFixedSize = true;

		internal Fields( Field[] fields, string[] names )
		{
			if ( fields == null || names == null )
			{
				throw new NullReferenceException();
			}
			mEntries = fields;
			// Only the first position of a name is kept, and empty names are skipped, so
			// this[name] returns the first field with that name.
			mNames = new Dictionary<string, int>( fields.Length );
			for ( int i = 0; i < names.Length; i++ )
			{
				if ( !String.IsNullOrEmpty( names[ i ] ) && !mNames.ContainsKey( names[ i ] ) )
				{
					mNames.Add( names[ i ], i );
				}
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "The number of Fields in the collection." )]
		public int Count
		{
			get
			{
				return mEntries.Length;
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Copies the Fields into an array." )]
		public void CopyTo( Field[] array, int index )
		{
			// No capacity check is made here. array.SetValue throws if the destination runs out of
			// room.
			for ( int i = Count, j = 0; j < i; j++ )
			{
				array.SetValue( mEntries[ j ], index );
				index++;
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Gets or sets the Field at the specified index." )]
		public Field this[ int index ]
		{
			get
			{
				if ( index < 0 || index >= mEntries.Length )
				{
					throw new ArgumentOutOfRangeException( "index" );
				}
				return mEntries[ index ];
			}
			set
			{
				if ( mReadOnly )
				{
					throw new NotSupportedException();
				}
				if ( index < 0 || index >= mEntries.Length )
				{
					throw new ArgumentOutOfRangeException( "index" );
				}
				// Assignment through the indexer replaces the existing entry at the position.
				mEntries[ index ] = value;
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Gets or sets the Field of the specified name." )]
		public Field this[ string name ]
		{
			get
			{
				int index;
				// The name index records positions from construction. Later inserts and
				// removals keep it in step.
				if ( mNames.TryGetValue( name, out index ) )
				{
					// A name missing from the index returns null instead of throwing.
					return this[ index ];
				}
				return null;
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Add a Field to the end of the list." )]
		public int Add( Field value )
		{
			if ( mReadOnly || mFixedSize )
			{
				throw new NotSupportedException();
			}
			// Appends by inserting at the current length, so the returned position is the new
			// length minus one.
			Insert( mEntries.Length, value );
			return mEntries.Length - 1;
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Removes all Fields." )]
		public void Clear()
		{
			if ( mReadOnly || mFixedSize )
			{
				throw new NotSupportedException();
			}
			// The count is captured first because each RemoveAt shrinks the array. Removing
			// position 0 that many times empties it.
			for ( int i = mEntries.Length, j = 0; j < i; j++ )
			{
				RemoveAt( 0 );
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Determines whether the list contains a specific Field." )]
		public bool Contains( Field value )
		{
			return IndexOf( value ) >= 0;
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Determines the index of a specific Field." )]
		public int IndexOf( Field value )
		{
			// A null value is never searched for and gives -1. Otherwise each stored entry's
			// Equals is called against the value.
			if ( value != null )
			{
				for ( int i = Count, j = 0; j < i; j++ )
				{
					if ( this[ j ].Equals( value ) )
					{
						return j;
					}
				}
			}
			return -1;
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Inserts a Field into the list at the specified position." )]
		public void Insert( int index, Field value )
		{
			if ( mReadOnly || mFixedSize )
			{
				throw new NotSupportedException();
			}
			if ( index < 0 || index > mEntries.Length )
			{
				throw new ArgumentOutOfRangeException( "index" );
			}
			// Example: with entries [a,b,c], Insert(1,x) copies a, places x, then copies b and c
			// after it, giving [a,x,b,c]. ShiftNames then moves the recorded positions of b and c
			// from 1 and 2 to 2 and 3.
			Field[] newEntries = new Field[ mEntries.Length + 1 ];
			Array.Copy( mEntries, 0, newEntries, 0, index );
			newEntries[ index ] = value;
			Array.Copy( mEntries, index, newEntries, index + 1, mEntries.Length - index );
			mEntries = newEntries;
			ShiftNames( index, 1 );
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Removes a Field." )]
		public bool Remove( Field value )
		{
			if ( mReadOnly || mFixedSize )
			{
				throw new NotSupportedException();
			}
			int a = IndexOf( value );
			if ( a < 0 )
			{
				return false;
			}
			RemoveAt( a );
			return true;
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Removes a Field at a specified position." )]
		public void RemoveAt( int index )
		{
			if ( mReadOnly || mFixedSize )
			{
				throw new NotSupportedException();
			}
			if ( index < 0 || index >= mEntries.Length )
			{
				throw new ArgumentOutOfRangeException( "index" );
			}
			// Example: RemoveAt(1) on [a,b,c] copies a, then copies c into slot 1, giving [a,c].
			Field[] newEntries = new Field[ mEntries.Length - 1 ];
			if ( index > 0 )
			{
				Array.Copy( mEntries, 0, newEntries, 0, index );
			}
			Array.Copy( mEntries, index + 1, newEntries, index, mEntries.Length - index - 1 );
			mEntries = newEntries;
			ShiftNames( index, -1 );
		}
		/// <summary>
		/// When delta is -1, the name recorded at the removed position is dropped and names after
		/// it move down one. When delta is +1, every name at or after the insert point moves up
		/// one. Example: {a:0,b:1,c:2} after RemoveAt(1) becomes {a:0,c:1}.
		/// </summary>
		private void ShiftNames( int index, int delta )
		{
			// The keys are copied first so that entries can be removed and reassigned inside the
			// loop.
			List<string> keys = new List<string>( mNames.Keys );
			foreach ( string key in keys )
			{
				int pos = mNames[ key ];
				if ( delta < 0 && pos == index )
				{
					mNames.Remove( key );
				}
				else if ( pos >= index )
				{
					mNames[ key ] = pos + delta;
				}
			}
		}
		/// <summary>Settings</summary>
		[ Category( "Settings" ),
		Description( "Gets an enumerator for the Collection." )]
		public IEnumerator<Field> GetEnumerator()
		{
			return new FieldEnumerator( this );
		}

		bool ICollection<Field>.IsReadOnly
		{
			get
			{
				return mReadOnly;
			}
		}
		void ICollection<Field>.Add( Field value )
		{
			Add( value );
		}
		bool IList.IsFixedSize
		{
			get
			{
				return mFixedSize;
			}
		}
		bool IList.IsReadOnly
		{
			get
			{
				return mReadOnly;
			}
		}
		object IList.this[ int index ]
		{
			get
			{
				return this[ index ];
			}
			set
			{
				// The cast throws InvalidCastException for a non-Field value, while null passes
				// through.
				this[ index ] = (Field)value;
			}
		}
		int IList.Add( object value )
		{
			return Add( (Field)value );
		}
		bool IList.Contains( object value )
		{
			// A non-Field object is reported as absent instead of throwing. Null falls through to
			// the typed search, which gives -1.
			if ( value != null && !( value is Field ) )
			{
				return false;
			}
			return Contains( (Field)value );
		}
		int IList.IndexOf( object value )
		{
			if ( value != null && !( value is Field ) )
			{
				return -1;
			}
			return IndexOf( (Field)value );
		}
		void IList.Insert( int index, object value )
		{
			Insert( index, (Field)value );
		}
		void IList.Remove( object value )
		{
			// A non-Field object is ignored silently rather than cast.
			if ( value == null || value is Field )
			{
				Remove( (Field)value );
			}
		}
		bool ICollection.IsSynchronized
		{
			get
			{
				// No locking is done here. SyncRoot returns the collection itself for callers that
				// lock externally.
				return false;
			}
		}
		object ICollection.SyncRoot
		{
			get
			{
				return this;
			}
		}
		void ICollection.CopyTo( Array array, int index )
		{
			for ( int i = Count, j = 0; j < i; j++ )
			{
				array.SetValue( this[ j ], index );
				index++;
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
