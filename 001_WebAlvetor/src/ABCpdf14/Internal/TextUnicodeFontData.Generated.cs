/*
 * Presents a key-to-rune map as a read-only dictionary of chars, hiding each entry whose rune the
 * IRuneConvert cannot turn into a single char. The indexers, TryGetValue, enumeration, copying and
 * the Values view filter through RuneToChar, while char queries go the other way through ToRune.
 * Count is derived from a tally of non-char entries taken on first use and cached. Every mutating
 * member throws NotSupportedException. The nested ValueCollection reads the owner's private map
 * and converter directly, and DictionaryEnumerator adapts the generic enumerator to the
 * non-generic interface.
 */
#pragma warning disable CS1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal {
/// <summary>
/// MapT must implement both the generic and the non-generic IDictionary; the map is held through
/// the generic interface and cast to the non-generic one for IDictionary.Keys and SyncRoot, casts
/// the constraint guarantees.
/// </summary>
internal sealed class MapToCharRune<MapT, KeyT, RuneT> :
	IDictionary<KeyT, char>,
	IDictionary
	where MapT : class, IDictionary<KeyT, RuneT>, IDictionary
{
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	readonly IDictionary<KeyT, RuneT> m_Map;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	readonly IRuneConvert<RuneT> m_RuneConvert;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	int m_NonCharCount;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	ValueCollection m_Values;

	public MapToCharRune( MapT map, IRuneConvert<RuneT> runeConvert )
	{
		m_Map = map;
		m_NonCharCount = -1;
		m_RuneConvert = runeConvert;
	}

	public bool IsReadOnly => true;

	public int Count
	{
		get
		{
			// For example, a map of 5 entries with 2 runes that RuneIsChar rejects stores a tally
			// of 2 and returns 3; later reads reuse the tally.
			if ( m_NonCharCount < 0 ) {
				int nNonChars = 0;
				foreach ( var kvpair in m_Map ) {
					if ( !m_RuneConvert.RuneIsChar( kvpair.Value ) ) nNonChars++;
				}
				m_NonCharCount = nNonChars;
			}
			return m_Map.Count - m_NonCharCount;
		}
	}

	public char this[ KeyT key ]
	{
		get
		{
			RuneT rune = m_Map[ key ];
			char ch;
			// A key that is present but whose rune has no char form is reported as
			// KeyNotFoundException, so it looks absent to callers.
			if ( !m_RuneConvert.RuneToChar( rune, out ch ) ) throw new KeyNotFoundException( "key " + key + " does not contain a character value" );
			return ch;
		}
		set
		{
			throw new NotSupportedException( "ReadOnlyCollection" );
		}
	}

	/// <summary>
	/// Keys come straight from the map, so they include keys whose rune has no char form, even
	/// though Count and enumeration skip those entries.
	/// </summary>
	public ICollection<KeyT> Keys => m_Map.Keys;

	public ICollection<char> Values => m_Values ?? (m_Values = new ValueCollection( this ));

	public void Clear()
	{
		throw new NotSupportedException( "ReadOnlyCollection" );
	}

	public bool Contains( KeyValuePair<KeyT, char> item )
	{
		// A surrogate char is answered false before conversion, so ToRune only receives
		// non-surrogate chars; ContainsValue applies the same check.
		if ( char.IsSurrogate( item.Value ) ) return false;
		return m_Map.Contains( new KeyValuePair<KeyT, RuneT>( item.Key, m_RuneConvert.ToRune( item.Value ) ) );
	}

	public bool ContainsKey( KeyT key )
	{
		// Scans every entry with the default key comparer rather than a keyed lookup, so the cost
		// grows with the map size.
		foreach ( var kvpair in m_Map ) {
			if ( EqualityComparer<KeyT>.Default.Equals( kvpair.Key, key ) ) return true;
		}
		return false;
	}

	public bool ContainsValue( char value )
	{
		if ( char.IsSurrogate( value ) ) return false;
		RuneT rune = m_RuneConvert.ToRune( value );
		foreach ( var kvpair in m_Map ) {
			if ( EqualityComparer<RuneT>.Default.Equals( kvpair.Value, rune ) ) return true;
		}
		return false;
	}

	public bool TryGetValue( KeyT key, out char value )
	{
		RuneT rune;
		if ( !m_Map.TryGetValue( key, out rune ) ) {
			// A missing key yields '\0' and false; a present key whose rune does not convert also
			// yields false, with the value left to RuneToChar.
			value = '\0';
			return false;
		}
		return m_RuneConvert.RuneToChar( rune, out value );
	}

	public void Add( KeyT key, char value )
	{
		throw new NotSupportedException( "ReadOnlyCollection" );
	}

	public void Add( KeyValuePair<KeyT, char> item )
	{
		throw new NotSupportedException( "ReadOnlyCollection" );
	}

	public bool Remove( KeyT key )
	{
		throw new NotSupportedException( "ReadOnlyCollection" );
	}

	public bool Remove( KeyValuePair<KeyT, char> item )
	{
		throw new NotSupportedException( "ReadOnlyCollection" );
	}

	public void CopyTo( KeyValuePair<KeyT, char>[] array, int index )
	{
		if ( array == null ) throw new ArgumentNullException( "array" );
		// The uint cast makes a negative index fail the first test, as -1 becomes 4294967295. The
		// second test reserves room only for convertible entries: length 10, index 7 and Count 3
		// passes because 10 - 7 = 3.
		if ( ( (uint) index > (uint) array.Length ) || ( array.Length - index < Count ) ) throw new ArgumentOutOfRangeException( "index", index, "Value has to be >= 0 and <= Count" );
		int i = index;
		foreach ( var kvpair in m_Map ) {
			char ch;
			// i advances only when an entry converts, so skipped entries leave no gaps in the
			// array.
			if ( m_RuneConvert.RuneToChar( kvpair.Value, out ch ) ) {
				array[ i++ ] = new KeyValuePair<KeyT, char>( kvpair.Key, ch );
			}
		}
	}

	public IEnumerator<KeyValuePair<KeyT, char>> GetEnumerator()
	{
		foreach ( var kvpair in m_Map ) {
			char ch;
			if ( m_RuneConvert.RuneToChar( kvpair.Value, out ch ) ) {
				yield return new KeyValuePair<KeyT, char>( kvpair.Key, ch );
			}
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	bool IDictionary.IsFixedSize => true;

	ICollection IDictionary.Keys => ( (IDictionary) m_Map ).Keys;

	ICollection IDictionary.Values => m_Values ?? ( m_Values = new ValueCollection( this ) );

	bool ICollection.IsSynchronized => false;

	object ICollection.SyncRoot => ( (ICollection) m_Map ).SyncRoot;

	object IDictionary.this[ object key ]
	{
		get
		{
			// Returns null, not an exception, for a missing key, a key of another type or a rune
			// with no char form; a null key fails the is test and reaches the throw below.
			if ( key is KeyT ) {
				KeyT k = (KeyT) key;
				RuneT rune;
				char ch;
				if ( m_Map.TryGetValue( k, out rune ) && m_RuneConvert.RuneToChar( rune, out ch ) ) {
					return ch;
				}
			}
			else if ( key == null ) {
				throw new ArgumentNullException( "key" );
			}
			return null;
		}
		set
		{
			throw new NotSupportedException( "ReadOnlyCollection" );
		}
	}

	bool IDictionary.Contains( object key )
	{
		if ( key is KeyT ) {
			KeyT k = (KeyT) key;
			return ContainsKey( k );
		}
		else if ( key == null ) {
			throw new ArgumentNullException( "key" );
		}
		return false;
	}

	void IDictionary.Add( object key, object value )
	{
		throw new NotSupportedException( "ReadOnlyCollection" );
	}

	void IDictionary.Remove( object key )
	{
		throw new NotSupportedException( "ReadOnlyCollection" );
	}

	void ICollection.CopyTo( Array array, int index )
	{
		if ( array == null ) throw new ArgumentNullException( "array" );
		if ( array.Rank != 1 ) throw new ArgumentException( "Only one-dimensional arrays are supported" );
		if ( array.GetLowerBound( 0 ) != 0 ) throw new ArgumentException( "The lower bound of the array is non zero" );
		if ( ( (uint) index > (uint) array.Length ) || ( array.Length - index < Count ) ) throw new ArgumentOutOfRangeException( "index", index, "Value has to be >= 0 and <= Count" );
		int i = index;
		// A DictionaryEntry[] target is filled directly; any other one-dimensional array receives
		// boxed KeyValuePair items through SetValue.
		DictionaryEntry[] pointers = array as DictionaryEntry[];
		if ( pointers != null ) {
			foreach ( var kvpair in m_Map ) {
				char ch;
				if ( m_RuneConvert.RuneToChar( kvpair.Value, out ch ) ) {
					pointers[ i++ ] = new DictionaryEntry( kvpair.Key, ch );
				}
			}
		}
		else {
			try {
				foreach ( var kvpair in m_Map ) {
					char ch;
					if ( m_RuneConvert.RuneToChar( kvpair.Value, out ch ) ) {
						array.SetValue( new KeyValuePair<KeyT, char>( kvpair.Key, ch ), i++ );
					}
				}
			}
			catch ( ArrayTypeMismatchException ) {
				throw new ArgumentException( "Array type handling logic is invalid" );
			}
		}
	}

	IDictionaryEnumerator IDictionary.GetEnumerator()
	{
		return new DictionaryEnumerator( GetEnumerator() );
	}

	/// <summary>
	/// Wraps the generic KeyValuePair enumerator so IDictionary.GetEnumerator can hand out
	/// DictionaryEntry items; Key, Value and Entry all read the wrapped Current, so they follow its
	/// position.
	/// </summary>
	private sealed class DictionaryEnumerator : IDictionaryEnumerator
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		readonly IEnumerator<KeyValuePair<KeyT, char>> m_Enumerator;

		public DictionaryEnumerator( IEnumerator<KeyValuePair<KeyT, char>> enumerator )
		{
			m_Enumerator = enumerator;
		}

		public object Current => Entry;

		public object Key => m_Enumerator.Current.Key;

		public object Value => m_Enumerator.Current.Value;

		public DictionaryEntry Entry
		{
			get
			{
				var current = m_Enumerator.Current;
				return new DictionaryEntry( current.Key, current.Value );
			}
		}

		public bool MoveNext() => m_Enumerator.MoveNext();

		public void Reset() => m_Enumerator.Reset();
	}

	/// <summary>
	/// Created on first access to either Values property and then reused; it yields only chars
	/// RuneToChar produces, in map order.
	/// </summary>
	public sealed class ValueCollection : ICollection<char>, ICollection
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		readonly MapToCharRune<MapT, KeyT, RuneT> m_Owner;

		public ValueCollection( MapToCharRune<MapT, KeyT, RuneT> map )
		{
			m_Owner = map;
		}

		public bool IsReadOnly => true;

		/// <summary>
		/// Shares the owner's cached tally, so it matches the owner's Count.
		/// </summary>
		public int Count => m_Owner.Count;

		public void Clear()
		{
			throw new NotSupportedException( "ReadOnlyCollection" );
		}

		public bool Contains( char item )
		{
			return m_Owner.ContainsValue( item );
		}

		public void Add( char item )
		{
			throw new NotSupportedException( "ReadOnlyCollection" );
		}

		public bool Remove( char item )
		{
			throw new NotSupportedException( "ReadOnlyCollection" );
		}

		public void CopyTo( char[] array, int index )
		{
			if ( array == null ) throw new ArgumentNullException( "array" );
			if ( ( (uint) index > (uint) array.Length ) || ( array.Length - index < Count ) ) throw new ArgumentOutOfRangeException( "index", index, "Value has to be >= 0 and <= Count" );
			int i = index;
			// Same filtering as the owner's CopyTo: only converted chars are written, packed from
			// index onwards.
			foreach ( var kvpair in m_Owner.m_Map ) {
				char ch;
				if ( m_Owner.m_RuneConvert.RuneToChar( kvpair.Value, out ch ) ) {
					array[ i++ ] = ch;
				}
			}
		}

		public IEnumerator<char> GetEnumerator()
		{
			foreach ( var kvpair in m_Owner.m_Map ) {
				char ch;
				if ( m_Owner.m_RuneConvert.RuneToChar( kvpair.Value, out ch ) ) {
					yield return ch;
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		bool ICollection.IsSynchronized => false;

		object ICollection.SyncRoot => ( (ICollection) m_Owner.m_Map ).SyncRoot;

		void ICollection.CopyTo( Array array, int index )
		{
			char[] items = array as char[];
			if ( items != null ) CopyTo( items, index );
			if ( array == null ) throw new ArgumentNullException( "array" );
			if ( array.Rank != 1 ) throw new ArgumentException( "Only one-dimensional arrays are supported" );
			if ( array.GetLowerBound( 0 ) != 0 ) throw new ArgumentException( "The lower bound of the array is non zero" );
			if ( ( (uint) index > (uint) array.Length ) || ( array.Length - index < Count ) ) throw new ArgumentOutOfRangeException( "index", index, "Value has to be >= 0 and <= Count" );
			int i = index;
			try {
				foreach ( var kvpair in m_Owner.m_Map ) {
					char ch;
					if ( m_Owner.m_RuneConvert.RuneToChar( kvpair.Value, out ch ) ) {
						array.SetValue( ch, i++ );
					}
				}
			}
			catch ( ArrayTypeMismatchException ) {
				throw new ArgumentException( "Array type handling logic is invalid" );
			}
		}
	}
}
}
