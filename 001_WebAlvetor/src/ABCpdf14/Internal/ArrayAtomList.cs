/*
 * Presents the items of a native-backed ArrayAtom as an IList<Atom>, with a managed cache of
 * wrapper objects kept beside the native array held in arrayCache. Reads go through the indexer,
 * which builds a wrapper with Atom.CreateFromIntPtr only when the cache has none for that slot,
 * then caches it. Writes run the value through PrepareForStorage first. When that returns no
 * managed item, the native atom it hands back is deleted in a finally block once the cache has
 * stored it. Bounds checks cast to uint, so a negative index fails the same test as one that is
 * too large.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	using System;
	using System.Diagnostics;
	using System.Collections;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;

	internal sealed class ArrayAtomList : IList<Atom>, IArrayAtomList<Atom, ArrayAtom> {
		/// <summary>
		/// Hidden from the debugger view; it holds both the wrapped ArrayAtom and the per-index
		/// wrapper cache that every member reads and updates.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private ArrayAtomCache<Atom, ArrayAtom> arrayCache;

		public ArrayAtomList( ArrayAtom arr ) {
			arrayCache = new ArrayAtomCache<Atom, ArrayAtom>( arr );
		}

		ArrayAtom IArrayAtomList<Atom, ArrayAtom>.ArrayAtomForRead { get { return arrayCache.Arr; } }

		/// <summary>
		/// Returns the pair to store: Item1 is the managed atom to keep in the cache, or null;
		/// Item2 is the native atom to write. Callers delete Item2 after storing whenever Item1 is
		/// null.
		/// </summary>
		private WTuple<Atom, NAtom> PrepareForStorage( Atom a ) {
			// A null item becomes a fresh native Null atom with no wrapper, so the caller deletes
			// it after it has been stored.
			if (a == null) return new WTuple<Atom, NAtom>( null, NAtom.NewFromType( AtomType.Null ) );
			if (a.mAtom.get_PropInt32( AtomMethod.Detached, 0 ) != 0) {
				// By operator precedence this reads as: outside a content stream test for OpAtom,
				// inside one test for a NullAtom whose native type is Op; such atoms are stored
				// natively with no cached wrapper.
				if (!arrayCache.IsContentStream ? a is OpAtom : a is NullAtom && a.mAtom.Type==AtomType.Op) return new WTuple<Atom, NAtom>( null, a.mAtom );
				return new WTuple<Atom, NAtom>( a, a.mAtom );
			}
			// An atom that is not detached is copied natively, and the copy is what goes into the
			// array.
			NAtom res = a.mAtom.get_PropAtom( AtomMethod.Copy, 0 );
			// Keeps the wrapper reachable until the native copy call has returned.
			GC.KeepAlive( a );
			return new WTuple<Atom, NAtom>( null, res );
		}

		public int Count { get { return arrayCache.Count; } }
		bool ICollection<Atom>.IsReadOnly { get { return false; } }

		public Atom this[int index] {
			get {
				// Range check only; the cache may still hold no wrapper for this slot.
				if ((uint)index >= (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
				NAtom a;
				Atom res = arrayCache.GetItem( index, out a );
				// No cached wrapper, so one is built from the native atom and cached for later
				// reads.
				if (res == null) {
					if (a.IsNull) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
					res = Atom.CreateFromIntPtr( a, arrayCache.IsContentStream, arrayCache.IsContentStream );
					arrayCache.CacheItem( index, res, false );
				}
				return res;
			}
			set {
				if ((uint)index >= (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
				// Skips the store when the same reference is already cached at index, or when null
				// is assigned to a content-stream slot that already holds a NullAtom.
				if (index < arrayCache.Cache.Count && (value == null ? arrayCache.IsContentStream && arrayCache.Cache[index] is NullAtom : arrayCache.Cache[index] == value)) return;
				WTuple<Atom, NAtom> ia = PrepareForStorage( value );
				if (ia.Item1 != null) {
					arrayCache.SetItem( index, ia );
				} else {
					// The temporary native atom is deleted even if the store throws.
					try {
						arrayCache.SetItem( index, ia );
					} finally {
						ia.Item2.Delete();
					}
				}
			}
		}

		public bool Contains( Atom item ) { return IndexOf( item ) >= 0; }

		public int IndexOf( Atom item ) { return arrayCache.IndexOf( item, 0, arrayCache.Count ); }
		public int IndexOf( Atom item, int index ) {
			if ((uint)index > (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
			return arrayCache.IndexOf( item, index, arrayCache.Count );
		}
		public int IndexOf( Atom item, int index, int count ) {
			if ((uint)index > (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
			if ((uint)count > (uint)(arrayCache.Count - index)) throw new ArgumentOutOfRangeException( "count", count, "Count is too large" );
			return arrayCache.IndexOf( item, index, count );
		}

		public int LastIndexOf( Atom item ) { return arrayCache.LastIndexOf( item, arrayCache.Count - 1, arrayCache.Count ); }
		public int LastIndexOf( Atom item, int index ) {
			// An empty list accepts only -1 as start, following List<T>; with Count 0,
			// LastIndexOf(item) passes index -1 and count 0.
			if (arrayCache.Count > 0 ? (uint)index >= (uint)arrayCache.Count : index != -1) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
			return arrayCache.LastIndexOf( item, index, index + 1 );
		}
		public int LastIndexOf( Atom item, int index, int count ) {
			if (arrayCache.Count > 0 ? (uint)index >= (uint)arrayCache.Count : index != -1) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
			// count may cover at most the index+1 items from the start of the array up to index.
			if ((uint)count > (uint)(index + 1)) throw new ArgumentOutOfRangeException( "count", count, "Count is too large" );
			return arrayCache.LastIndexOf( item, index, count );
		}

		public void CopyTo( Atom[] array, int arrayIndex ) {
			if (array == null) throw new ArgumentNullException( "array" );
			// The destination must have room for every item: with Count 3 and arrayIndex 2,
			// array.Length must be at least 5.
			if (arrayIndex < 0 || array.Length - arrayIndex < arrayCache.Count) throw new ArgumentOutOfRangeException( "arrayIndex", arrayIndex, "ArrayIndex is out of range" );
			for (int j = 0; j < arrayCache.Count; j++) {
				array[arrayIndex + j] = this[j];
			}
		}

		public IEnumerator<Atom> GetEnumerator() {
			// Each item is fetched through the indexer, so wrappers are created and cached as the
			// enumeration reaches them.
			for (int j = 0; j < arrayCache.Count; j++) {
				yield return this[j];
			}
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public void Insert( int index, Atom item ) {
			if ((uint)index > (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
			WTuple<Atom, NAtom> ia = PrepareForStorage( item );
			if (ia.Item1 != null) {
				arrayCache.Insert( index, ia );
			} else {
				try {
					arrayCache.Insert( index, ia );
				} finally {
					ia.Item2.Delete();
				}
			}
		}

		public void RemoveAt( int index ) {
			if ((uint)index >= (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
			// The cache reports failure by returning an exception instead of throwing, and it is
			// rethrown here.
			Exception exc = arrayCache.RemoveAt( index );
			if (exc != null) throw exc;
		}

		public void Add( Atom item ) {
			WTuple<Atom, NAtom> ia = PrepareForStorage( item );
			if (ia.Item1 != null) {
				arrayCache.Add( ia );
			} else {
				try {
					arrayCache.Add( ia );
				} finally {
					ia.Item2.Delete();
				}
			}
		}

		public void Clear() {
			arrayCache.Clear();
		}

		public bool Remove( Atom item ) {
			int index = IndexOf( item );
			if (index >= 0) RemoveAt( index );
			return index >= 0;
		}

		public int FindIndex( Predicate<Atom> match ) { return FindIndex( 0, arrayCache.Count, match ); }
		public int FindIndex( int startIndex, Predicate<Atom> match ) { return FindIndex( startIndex, arrayCache.Count - startIndex, match ); }
		public int FindIndex( int startIndex, int count, Predicate<Atom> match ) {
			if (match == null) throw new ArgumentNullException( "match" );
			if ((uint)startIndex > (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "startIndex", startIndex, "StartIndex is out of range" );
			if ((uint)count > (uint)(arrayCache.Count - startIndex)) throw new ArgumentOutOfRangeException( "count", count, "Count is too large" );
			for (int j = startIndex, end = startIndex + count; j < end; j++) if (match( this[j] )) return j;
			return -1;
		}

		public int FindIndexByRef( Atom item ) { return arrayCache.FindIndexByRef( 0, arrayCache.Count, item ); }
		public int FindIndexByRef( int startIndex, Atom item ) {
			if ((uint)startIndex > (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "startIndex", startIndex, "StartIndex is out of range" );
			return arrayCache.FindIndexByRef( startIndex, arrayCache.Count - startIndex, item );
		}
		public int FindIndexByRef( int startIndex, int count, Atom item ) {
			if ((uint)startIndex > (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "startIndex", startIndex, "StartIndex is out of range" );
			if ((uint)count > (uint)(arrayCache.Count - startIndex)) throw new ArgumentOutOfRangeException( "count", count, "Count is too large" );
			return arrayCache.FindIndexByRef( startIndex, count, item );
		}

		public int FindLastIndex( Predicate<Atom> match ) { return FindLastIndex( arrayCache.Count - 1, arrayCache.Count, match ); }
		public int FindLastIndex( int startIndex, Predicate<Atom> match ) { return FindLastIndex( startIndex, startIndex + 1, match ); }
		public int FindLastIndex( int startIndex, int count, Predicate<Atom> match ) {
			if (match == null) throw new ArgumentNullException( "match" );
			if (arrayCache.Count > 0 ? (uint)startIndex >= (uint)arrayCache.Count : startIndex != -1) throw new ArgumentOutOfRangeException( "startIndex", startIndex, "StartIndex is out of range" );
			if ((uint)count > (uint)(startIndex + 1)) throw new ArgumentOutOfRangeException( "count", count, "Count is too large" );
			// Walks backwards from startIndex through count items: startIndex 4 with count 2 sets
			// j to 2 and tests indexes 4 and 3.
			for (int j = startIndex - count, end = startIndex; end > j; end--) if (match( this[end] )) return end;
			return -1;
		}

		public int FindLastIndexByRef( Atom item ) { return arrayCache.FindLastIndexByRef( arrayCache.Count - 1, arrayCache.Count, item ); }
		public int FindLastIndexByRef( int startIndex, Atom item ) {
			if (arrayCache.Count > 0 ? (uint)startIndex >= (uint)arrayCache.Count : startIndex != -1) throw new ArgumentOutOfRangeException( "startIndex", startIndex, "StartIndex is out of range" );
			return arrayCache.FindLastIndexByRef( startIndex, startIndex + 1, item );
		}
		public int FindLastIndexByRef( int startIndex, int count, Atom item ) {
			if (arrayCache.Count > 0 ? (uint)startIndex >= (uint)arrayCache.Count : startIndex != -1) throw new ArgumentOutOfRangeException( "startIndex", startIndex, "StartIndex is out of range" );
			if ((uint)count > (uint)(startIndex + 1)) throw new ArgumentOutOfRangeException( "count", count, "Count is too large" );
			return arrayCache.FindLastIndexByRef( startIndex, count, item );
		}

		public void InsertRange( int index, IEnumerable<Atom> collection ) {
			if (collection == null) throw new ArgumentNullException( "collection" );
			if ((uint)index > (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
			int num;
			int state = 0;
			ArrayAtomList wal = collection as ArrayAtomList;
			// Source is another native array: its items are copied natively in one call, and the
			// cache receives num empty slots to be filled lazily.
			if (wal != null || collection is ArrayAtom) {
				ArrayAtom arr = wal != null ? wal.arrayCache.Arr : (ArrayAtom)collection;
				num = wal != null ? wal.Count : arr.Count;
				if (num <= 0) return;
				arrayCache.InsertNullIntoCache( index, num );
				try {
					arrayCache.Arr.mAtom.InsertRange( index, arr.mAtom, 0, num );
					GC.KeepAlive( arrayCache.Arr );
					GC.KeepAlive( arr );
					state = 1;
				} finally {
					// state still 0 means the native insert failed, so the empty slots added to
					// the cache are removed again.
					if (state < 1) {
						if (index < arrayCache.Cache.Count) arrayCache.Cache.RemoveRange( index, num );
					}
				}
			} else {
				List<Atom> cache = arrayCache.Cache;
				// Other sources are first copied into the cache; num is the number of items that
				// were inserted there.
				num = arrayCache.InsertRangeIntoCache( index, collection );
				if (num <= 0) return;
				WTuple<Atom, NAtom> newItem = new WTuple<Atom, NAtom>();
				try {
					if (num == 1) {
						Atom oldItem = cache[index];
						newItem = PrepareForStorage( oldItem );
						// The slot keeps the wrapper returned by PrepareForStorage, or null when a
						// native copy was stored instead.
						if ((object)newItem.Item1 != (object)oldItem) cache[index] = newItem.Item1;
						arrayCache.Arr.mAtom.set_PropAtom( AtomMethod.Insert, index, newItem.Item2 );
						GC.KeepAlive( newItem.Item1 );
						// The temporary is deleted at once and replaced by an empty NAtom so the
						// finally block does not delete it a second time.
						if (newItem.Item1 == null) { newItem.Item2.Delete(); newItem.Item2 = new NAtom(); }
						state = 2;
					} else {
						// A result other than index+num means the native space was not allocated;
						// state stays 0 and OutOfMemoryException is thrown after cleanup.
						if (arrayCache.Arr.mAtom.AllocateRange( index, num ) == index + num) {
							// state 1 marks that native slots exist and must be removed if filling
							// them fails.
							state = 1;
							for (int j = 0; j < num; j++) {
								Atom oldItem = cache[index + j];
								newItem = PrepareForStorage( oldItem );
								if ((object)newItem.Item1 != (object)oldItem) cache[index + j] = newItem.Item1;
								arrayCache.Arr.mAtom.set_PropAtom( AtomMethod.Item, index + j, newItem.Item2 );
								GC.KeepAlive( newItem.Item1 );
								if (newItem.Item1 == null) { newItem.Item2.Delete(); newItem.Item2 = new NAtom(); }
							}
							state = 2;
						}
					}
				} finally {
					// Deletes a temporary left over when an exception interrupted the loop before
					// it could be released.
					if(!newItem.Item2.IsNull && newItem.Item1 == null) newItem.Item2.Delete();
					// Anything short of state 2 undoes the partial insert: native slots first (if
					// allocated), then the cached items.
					if (state < 2) {
						if (state >= 1) arrayCache.Arr.mAtom.set_PropInt32( AtomMethod.RemoveRange, index, num );
						cache.RemoveRange( index, num );
					}
				}
				GC.KeepAlive( arrayCache.Arr );
				if (state < 2) throw new OutOfMemoryException();
			}
			// Both paths finish by raising the cached count by the number of items inserted.
			arrayCache.SetCount( arrayCache.Count + num );
		}

		public void RemoveRange( int index, int count ) {
			// index may equal Count, but count must then be 0, since count is limited to
			// Count-index.
			if ((uint)index > (uint)arrayCache.Count) throw new ArgumentOutOfRangeException( "index", index, "Index is out of range" );
			if ((uint)count > (uint)(arrayCache.Count - index)) throw new ArgumentOutOfRangeException( "count", count, "Count is too large" );
			arrayCache.RemoveRange( index, count );
		}
	}
}
