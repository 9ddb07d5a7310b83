using System.Collections.Generic;
using System;
using System.Diagnostics;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Wraps an existing generic dictionary with read only semantics.
	/// </summary>
	/// <typeparam name="TKey">Key type.</typeparam>
	/// <typeparam name="TValue">Value type.</typeparam>
	internal sealed class ReadOnlyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
	{
		/// <summary>
		/// A wrapped dictionary is not copied, so changes made through the original reference show
		/// through this view.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IDictionary<TKey, TValue> items;

		/// <summary>
		/// Initialize with an empty dictionary.
		/// </summary>
		public ReadOnlyDictionary()
		{
			this.items = new Dictionary<TKey, TValue>();
		}

		/// <summary>
		/// Initialize with given dictionary.
		/// </summary>
		/// <param name="items">The items.</param>
		public ReadOnlyDictionary( IDictionary<TKey, TValue> items )
		{
			// The dictionary is stored as passed in, with no null check.
			this.items = items;
		}

		/// <summary>
		/// Mutating members are implemented explicitly and always throw NotSupportedException.
		/// </summary>
		void IDictionary<TKey, TValue>.Add( TKey key, TValue value ) { throw CreateNotSupportedException(); }

		/// <summary>
        /// Queries whether the dictionary contains an element
        /// with the given key.
        /// </summary>
        /// <param name="key">The key to look for.</param>
        /// <returns>True if the key is found.</returns>
		public bool ContainsKey( TKey key ) { return items.ContainsKey( key ); }
		/// <summary>
        /// Returns the collection of keys.  Can be used to iterate the dictionary.
        /// </summary>
        /// <returns>Collection of keys.</returns>
		public ICollection<TKey> Keys { get { return items.Keys; } }

		bool IDictionary<TKey, TValue>.Remove( TKey key ) { throw CreateNotSupportedException(); }

		/// <summary>
        /// Attempts to find a value for the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if a value is found.</returns>
		public bool TryGetValue( TKey key, out TValue value )
		{
			return items.TryGetValue( key, out value );
		}
		/// <summary>
        /// Returns the collection of values.  Can be used to iterate the dictionary.
        /// </summary>
        /// <returns>Collection of values.</returns>
		public ICollection<TValue> Values { get { return items.Values; } }
		/// <summary>
        /// Gets the value with the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value with the given key.</returns>
		public TValue this[TKey key] { get { return items[key]; } }
		/// <summary>
		/// The interface indexer reads via the public one; only its setter throws.
		/// </summary>
		TValue IDictionary<TKey, TValue>.this[TKey key] { get { return this[key]; } set { throw CreateNotSupportedException(); } }

		void ICollection<KeyValuePair<TKey, TValue>>.Add( KeyValuePair<TKey, TValue> item ) { throw CreateNotSupportedException(); }

		void ICollection<KeyValuePair<TKey, TValue>>.Clear() { throw CreateNotSupportedException(); }

		public bool Contains( KeyValuePair<TKey, TValue> item )
		{
			return items.Contains( item );
		}

		public void CopyTo( KeyValuePair<TKey, TValue>[] array, int arrayIndex )
		{
			items.CopyTo( array, arrayIndex );
		}

		public int Count { get { return items.Count; } }
		/// <summary>
		/// Always true, matching the throwing mutators.
		/// </summary>
		public bool IsReadOnly { get { return true; } }

		bool ICollection<KeyValuePair<TKey, TValue>>.Remove( KeyValuePair<TKey, TValue> item ) { throw CreateNotSupportedException(); }

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private static Exception CreateNotSupportedException()
		{
			return new NotSupportedException( FESR.AeY );
		}
	}
}
