/*
 * Presents a dictionary keyed by Char over a dictionary keyed by RuneT, using an
 * IRuneConvert<RuneT> to turn each Char into a RuneT for lookups and each stored RuneT back into a
 * Char for listing. Surrogate chars are turned away before any conversion, so lookups by them
 * miss. Listing (enumeration, CopyTo, the key collection) walks the wrapped map and keeps only
 * entries whose key RuneToChar accepts, while Count subtracts the keys RuneIsChar rejects, counted
 * once and cached. Every mutating member throws NotSupportedException. The nested KeyCollection
 * reads the outer object's fields directly, and Enumerator adapts the generic iterator to
 * IDictionaryEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using cont = WebAlvetor.ABCpdf14;
using cond = System.Diagnostics.ConditionalAttribute;
using disc = System.Diagnostics.CodeAnalysis;
using athr = WebAlvetor.ABCpdf14.Internal;
using objs = WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>
	/// MapT must implement both the generic and the non-generic IDictionary: the generic side
	/// serves lookups and enumeration, and the non-generic side is cast to for IDictionary.Values
	/// and SyncRoot. The wrapped map is held by reference, not copied.
	/// </summary>
	internal sealed class MapFromCharRune<MapT, RuneT, ValueT> : IDictionary<Char, ValueT>,IDictionary where MapT : class, IDictionary<RuneT, ValueT>, IDictionary {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IDictionary<RuneT,ValueT> map;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IRuneConvert<RuneT> runeConvert;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int count;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private KeyCollection keys;

		public MapFromCharRune(MapT map,IRuneConvert<RuneT> runeConvert) {
			this.map=map;
			// -1 marks the rejected-key count as unknown, so the first read of Count walks the
			// map.
			this.count=-1;
			this.runeConvert=runeConvert;
		}

		public bool IsReadOnly {
			get { return true; }
		}

		public int Count {
			get { 
				// Only the first call walks the whole map; later calls reuse the cached figure.
				// Example: a map with 10 keys, 3 of which RuneIsChar rejects, caches 3 and reports
				// 7.
				if (count<0) {
					int runeCount=0;
					foreach (var kvp in map) {
						if (!runeConvert.RuneIsChar(kvp.Key)) {
							runeCount++;
						}
					}
					count=runeCount;
				}
				return map.Count-count; 
			}
		}

		public ValueT this[Char key] {
			get { 
				// A lone surrogate half is refused before ToRune sees it, so it reads as a missing
				// key instead of reaching the converter.
				if (Char.IsSurrogate(key)) {
					throw new KeyNotFoundException("Specified key is not a letter ("+key.ToString()+").");
				}
				// A key that converts but is absent fails with whatever the wrapped map's indexer
				// throws.
				return map[runeConvert.ToRune(key)]; 
			}
			set { 
				throw new NotSupportedException("Map is read-only.");
			}
		}

		public ICollection<Char> Keys {
			get { 
				return keys??(keys=new KeyCollection(this));
			}
		}

		public ICollection<ValueT> Values {
			// Values come straight from the wrapped map, with no filtering by key.
			get { return map.Values; }
		}

		public void Clear() {
			throw new NotSupportedException("Map is read-only.");
		}

		public bool Contains(KeyValuePair<char,ValueT> item) {
			// Pair matching is left to the wrapped map's Contains, on the converted key and the
			// same value.
			return !Char.IsSurrogate(item.Key)&&map.Contains(new KeyValuePair<RuneT,ValueT>(runeConvert.ToRune(item.Key),item.Value));
		}

		public bool ContainsKey(Char key) {
			return !Char.IsSurrogate(key)&&map.ContainsKey(runeConvert.ToRune(key));
		}

		/// <summary>
		/// Linear scan of every stored value, so cost grows with map size. A null probe matches
		/// only stored nulls; otherwise EqualityComparer&lt;ValueT&gt;.Default decides equality.
		/// </summary>
		public bool ContainsValue(ValueT value) {
			if (value==null) {
				foreach (var kvp in map) {
					if (kvp.Value==null) {
						return true;
					}
				}
			} else if (typeof(ValueT).IsValueType) {
				foreach (var kvp in map) {
					if (EqualityComparer<ValueT>.Default.Equals (kvp.Value, value)) {
						return true;
					}
				}
			} else {
				var comp=EqualityComparer<ValueT>.Default;
				foreach (var kvp in map) {
					if (comp.Equals (kvp.Value, value)) {
						return true;
					}
				}
			}
			return false;
		}

		public bool TryGetValue(Char key, out ValueT value) {
			if (Char.IsSurrogate(key)) {
				// Surrogate keys give false with the value set to default, in line with
				// ContainsKey.
				value=default(ValueT);
				return false;
			}
			return map.TryGetValue(runeConvert.ToRune(key),out value);
		}

		public void Add(char key, ValueT value) {
			throw new NotSupportedException("Map is read-only.");
		}

		public void Add(KeyValuePair<char,ValueT> item) {
			throw new NotSupportedException("Map is read-only.");
		}

		public bool Remove(char key) {
			throw new NotSupportedException("Map is read-only.");
		}

		public bool Remove(KeyValuePair<char,ValueT> item) {
			throw new NotSupportedException("Map is read-only.");
		}

		public void CopyTo(KeyValuePair<char, ValueT>[] array, int index) {
			if (array==null) {
				throw new ArgumentNullException("Array is null.");
			}
			// Space is checked against Count, the number of entries the loop below is expected to
			// write. Example: array length 10 and index 4 allow a Count of at most 6.
			if (index<0||array.Length-index<Count) {
				throw new ArgumentOutOfRangeException("index",index,"Array length minus specified index is too small.");
			}
			var idx=index;
			foreach (var kvp in map) {
				Char ch;
				// Entries whose key RuneToChar cannot turn into a Char are skipped, so idx
				// advances only for written pairs.
				if (runeConvert.RuneToChar(kvp.Key,out ch)) {
					array[idx++]=new KeyValuePair<Char,ValueT>(ch,kvp.Value);
				}
			}
		}

		/// <summary>
		/// Lazy iterator: the map is walked as the caller advances, and the same RuneToChar filter
		/// as CopyTo decides which pairs appear.
		/// </summary>
		public IEnumerator<KeyValuePair<Char,ValueT>> GetEnumerator() {
			foreach (var kvp in map) {
				Char ch;
				if (runeConvert.RuneToChar(kvp.Key,out ch)) {
					yield return new KeyValuePair<Char,ValueT>(ch,kvp.Value);
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		bool IDictionary.IsFixedSize {
			get { return true; }
		}

		ICollection IDictionary.Keys {
			// Same lazily built KeyCollection instance as the generic Keys property.
			get { return keys??(keys=new KeyCollection(this)); }
		}

		ICollection IDictionary.Values {
			get { return ((IDictionary)map).Values; }
		}

		bool ICollection.IsSynchronized {
			get { return false; }
		}

		object ICollection.SyncRoot {
			get { return ((ICollection)map).SyncRoot; }
		}

		object IDictionary.this[object key] {
			// Unlike the generic indexer, this one returns null for a missing key, a surrogate or
			// a non-Char key; only a null key throws.
			get {
				if (key is Char) {
					var ch=(Char)key;
					if (!Char.IsSurrogate(ch)) {
						ValueT valueOfKey;
						if (map.TryGetValue(runeConvert.ToRune(ch),out valueOfKey)) {
							return valueOfKey;
						}
					}
				} else if (key==null) {
					throw new ArgumentNullException("Key is null.");
				}
				return null;
			}
			set {
				throw new NotSupportedException("Map is read-only.");
			}
		}

		bool IDictionary.Contains(object key) {
			// Keys of any other type give false, and only a null key throws.
			if (key is Char) {
				var ch=(Char)key;
				return ContainsKey(ch);
			}
			if (key==null) {
				throw new ArgumentNullException("Key is null.");
			}
			return false;
		}

		void IDictionary.Add(object key, object value) {
			throw new NotSupportedException("Map is read-only.");
		}

		void IDictionary.Remove(object key) {
			throw new NotSupportedException("Map is read-only.");
		}

		void ICollection.CopyTo(Array array, int index) {
			if (array==null) {
				throw new ArgumentNullException("Array is null.");
			}
			if (array.Rank!=1) {
				throw new ArgumentException("Array is multidimensional.");
			}
			if (array.GetLowerBound(0)!=0) {
				throw new ArgumentException("Array is non-zero bound.");
			}
			if (index<0||array.Length-index<Count) {
				throw new ArgumentOutOfRangeException("index",index,"Array length minus specified index is too small.");
			}
			var idx=index;
			// A DictionaryEntry[] target gets entries written directly; any other one-dimensional
			// array receives boxed KeyValuePair values through SetValue.
			var entryArray=array as DictionaryEntry[];
			if (entryArray!=null) {
				foreach (var kvp in map) {
					Char ch;
					if (runeConvert.RuneToChar(kvp.Key,out ch)) {
						entryArray[idx++]=new DictionaryEntry(ch,kvp.Value);
					}
				}
			} else {
				try {
					foreach (var kvp in map) {
						Char ch;
						if (runeConvert.RuneToChar(kvp.Key,out ch)) {
							array.SetValue(new KeyValuePair<Char,ValueT>(ch,kvp.Value),idx++);
						}
					}
				} catch(ArrayTypeMismatchException) {
					throw new ArgumentException("Source array cannot be cast to an array of the same type.");
				}
			}
		}

		IDictionaryEnumerator IDictionary.GetEnumerator() {
			return new Enumerator(GetEnumerator());
		}

		/// <summary>
		/// Adapts the generic pair enumerator to IDictionaryEnumerator; Key, Value and Entry all
		/// read the pair the wrapped enumerator is currently on, so MoveNext has to be called
		/// first.
		/// </summary>
		private sealed class Enumerator : IDictionaryEnumerator {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IEnumerator<KeyValuePair<Char,ValueT>> enumerator;

			public Enumerator(IEnumerator<KeyValuePair<Char,ValueT>> enumerator) {
				this.enumerator=enumerator;
			}

			public object Current {
				get { return enumerator.Current; }
			}

			public object Key {
				get { return enumerator.Current.Key; }
			}

			public object Value {
				get { return enumerator.Current.Value; }
			}

			public DictionaryEntry Entry {
				get {
					var kvp=enumerator.Current;
					return new DictionaryEntry(kvp.Key,kvp.Value);
				}
			}

			public bool MoveNext() {
				return enumerator.MoveNext();
			}

			public void Reset() {
				enumerator.Reset();
			}
		}

		[SuppressMessage("Microsoft.Design","CA1034:NestedTypesShouldNotBeVisible")]
		public sealed class KeyCollection : ICollection<Char>,ICollection {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private MapFromCharRune<MapT,RuneT,ValueT> map;

			public KeyCollection(MapFromCharRune<MapT,RuneT,ValueT> map) {
				this.map=map;
			}

			public bool IsReadOnly {
				get { return true; }
			}

			public int Count {
				get { return map.Count; }
			}

			public void Clear() {
				throw new NotSupportedException("Collection is read-only.");
			}

			public bool Contains(char item) {
				return map.ContainsKey(item);
			}

			public void Add(char item) {
				throw new NotSupportedException("Collection is read-only.");
			}

			public bool Remove(char item) {
				throw new NotSupportedException("Collection is read-only.");
			}

			public void CopyTo(char[] array, int index) {
				if (array==null) {
					throw new ArgumentNullException("Array is null.");
				}
				if (index<0||array.Length-index<Count) {
					throw new ArgumentOutOfRangeException("index",index,"Array length minus specified index is too small.");
				}
				var idx=index;
				// Walks the wrapped map rather than the outer enumerator, writing only the Chars
				// that RuneToChar yields.
				foreach (var kvp in map.map) {
					Char ch;
					if (map.runeConvert.RuneToChar(kvp.Key,out ch)) {
						array[idx++]=ch;
					}
				}
			}

			public IEnumerator<char> GetEnumerator() {
				foreach (var kvp in map.map) {
					Char ch;
					if (map.runeConvert.RuneToChar(kvp.Key,out ch)) {
						yield return ch;
					}
				}
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			bool ICollection.IsSynchronized {
				get { return false; }
			}

			object ICollection.SyncRoot {
				get { return ((ICollection)map.map).SyncRoot; }
			}

			void ICollection.CopyTo(Array array, int index) {
				var charArray=array as char[];
				if (charArray!=null) {
					CopyTo(charArray,index);
				}
				if (array==null) {
					throw new ArgumentNullException("Array is null.");
				}
				if (array.Rank!=1) {
					throw new ArgumentException("Array is multidimensional.");
				}
				if (array.GetLowerBound(0)!=0) {
					throw new ArgumentException("Array is non-zero bound.");
				}
				if (index<0||array.Length-index<Count) {
					throw new ArgumentOutOfRangeException("index",index,"Array length minus specified index is too small.");
				}
				var idx=index;
				// Each Char is boxed into the target through SetValue; an incompatible element
				// type surfaces as ArgumentException.
				try {
					foreach (var kvp in map.map) {
						Char ch;
						if (map.runeConvert.RuneToChar(kvp.Key,out ch)) {
							array.SetValue(ch,idx++);
						}
					}
				} catch(ArrayTypeMismatchException) {
					throw new ArgumentException("Source array cannot be cast to an array of the same type.");
				}
			}
		}
	}
}
