/*
 * Presents base arrays as a read-only list of ArraySpanV, plus an optional last array of which
 * only lastItemLength elements count, and each patch inserts its own array at base item Index,
 * element Pos. A base item split by a patch yields its leading piece, then the patch array, then
 * the rest. The constructor precomputes the element count, and the enumerator walks the patches in
 * list order, ending with a sentinel. The indexer serves the same or the next index from a cached
 * position, and any other index through a lazily built position table and binary search. The last
 * array counts as base index baseItems.Count, and patches are expected in ascending position
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing;

internal sealed class ArrayPatchingList<T> : IList<ArraySpanV<T>> {
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IList<T[]> baseItems;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private T[] lastItem;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private int lastItemLength;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private IList<Patch<T[]>> patches;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private int count;
	/// <summary>
	/// Indexer cache: cachedPatchIndex is k for patch k's own array or ~k for a base piece just
	/// before patch k, and cachedBaseIndex is the base item of that piece.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private int cachedIndex;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private int cachedPatchIndex;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private int cachedBaseIndex;
	/// <summary>
	/// Built on the first read that is not the same or the next index: entry k is the list index of
	/// patch k's array, strictly ascending, as Array.BinarySearch requires.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private int[] cumulativeAddedCount;

	public ArrayPatchingList( IList<T[]> list, T[] last, int lastLen, IList<Patch<T[]>> patchList ) {
		baseItems = list;
		lastItem = last;
		lastItemLength = lastLen;
		patches = patchList;

		// The count starts at one element per base item and one per patch, then adds the remainder
		// pieces counted below and the last array.
		if ( baseItems != null ) {
			count += baseItems.Count;
		}

		if ( patches != null ) {
			count += patches.Count;

			// Additional count for
			// - new items added by work in reverse order (in-fill between last overlap and next start)
			// - new items appended at the end

			int prevIndex = 0;
			int prevPos = 0;

			// Example: one base item of length 10 and a patch at Index 0, Pos 4 give 1 + 1 + 1
			// (elements 4..9 as a remainder) = 3 elements.
			for ( int i = 0; i < patches.Count; i++ ) {
				Patch<T[]> patch = patches[i];

				// check for item added, indicated by Pos != 0
				if ( patch.Pos > 0 ) {
					// check for a continuation (adjacent an existing patched item)
					// not strictly sufficient, but should be enough.
					if ( patch.Index != prevIndex || patch.Pos != prevPos ) {
						// if the patch splits the last item or a base item...
						if ( patch.Index >= ( baseItems == null ? 0 : baseItems.Count )
							? ( patch.Pos < lastItemLength )
							: ( baseItems != null && ( patch.Index < baseItems.Count - 1 || patch.Pos < baseItems[baseItems.Count - 1].Length ) )
						) {
							// need a virtual item
							count++;
						}
					}
				}

				prevIndex = patch.Index;
				prevPos = patch.Pos;
			}
		}

		if ( last != null ) {
			count++;
		}
	}

	public int Count {
		get => count;
	}

	public bool IsReadOnly {
		get => true;
	}

	public ArraySpanV<T> this[ int index ] {
		get {
			if ( patches == null || patches.Count <= 0 ) {
				if ( baseItems != null && index < baseItems.Count ) {
					return new ArraySpanV<T>( baseItems[index] );
				}

				if ( lastItem != null && index == ( baseItems == null ? 0 : baseItems.Count ) ) {
					return new ArraySpanV<T>( lastItem, 0, lastItemLength );
				}
				throw new IndexOutOfRangeException();
			} else if ( lastItem != null || ( baseItems != null && baseItems.Count > 0 ) ) {
				int patchIndex, i;
				Patch<T[]> patch, patch2;

				if ( index == cachedIndex || index == cachedIndex + 1 ) {
					// continuation derived from ascending order
					if ( cachedPatchIndex == 0 && cachedIndex == 0 ) {
						// means cachedPatchIndex has still never been established
						patch = patches[0];
						// When patch 0 lies after element 0 of base item 0, list index 0 is a base
						// piece, encoded as ~0.
						if ( patch.Index > 0 || patch.Pos > 0 ) {
							// need a virtual item imagined to precede base
							cachedPatchIndex = -1;
						}
					}

					patchIndex = cachedPatchIndex;
					i = cachedBaseIndex;

					if ( index == cachedIndex + 1 ) {
						if ( patchIndex < 0 ) {
							// was a virtual item
							if ( ~patchIndex < patches.Count ) {
								// check whether patch is now at this pos
								patch = patches[~patchIndex];
								// The next element is the patch when the current piece already
								// sits in the patch's item, or when the next item begins with the
								// patch (Pos 0); otherwise it is base item i + 1.
								if ( i + 1 >= patch.Index ) {
									// check whether patch is now beyond virtual item
									if ( i >= patch.Index || patch.Pos <= 0 ) {
										// switch to existing patch
										patchIndex = ~patchIndex;
									}
								}
							}
							i = cachedBaseIndex + 1;
						} else {
							// next nonvirtual patch pos is now relevant
							patch = patches[patchIndex];

							// check for next actual patch
							if ( patchIndex + 1 < patches.Count ) {
								patch2 = patches[patchIndex + 1];
								// With ascending patches this test passes only when the next patch
								// shares this one's position, so its array follows directly.
								if ( patch.Index >= patch2.Index && patch.Pos >= patch2.Pos ) {
									// next patch index takes us to a new patch item
									patchIndex++;
								} else {
									// next patch index takes us to a patch tail portion
									patchIndex = ~( patchIndex + 1 );
								}
							} else {
								// implicit patch tail portion at end
								patchIndex = ~( patchIndex + 1 );
							}

							i = patch.Index;
						}
					}
					cachedIndex = index;
					cachedPatchIndex = patchIndex;
					if ( patchIndex >= 0 ) {
						return new ArraySpanV<T>( patches[patchIndex].List );
					} else {
						// The slot is decoded, and the preceding patch is kept to trim the piece's
						// start; before the first patch a default one is used.
						patchIndex = ~patchIndex;
						patch = ( patchIndex > 0 ? patches[patchIndex - 1] : default );
					}
				} else {
					if ( cumulativeAddedCount == null ) {
						cumulativeAddedCount = new int[patches.Count];

						int prevIndex = 0;
						int prevPos = 0;

						patchIndex = 0;
						i = 0;

						// because patches have to lie adjacently, any discontinuity is an addition.
						for ( ; patchIndex < patches.Count; patchIndex++ ) {
							patch = patches[patchIndex];

							// Each base item passed over between two patch positions takes one
							// list index.
							if ( patch.Index > prevIndex ) {
								i += patch.Index - prevIndex;
								prevIndex = patch.Index;
								prevPos = 0;
							}
							// A position past the previous one leaves a leading base piece before
							// this patch's array, which takes one more index.
							if ( patch.Pos > prevPos ) {
								prevPos = patch.Pos;
								i++;
							}

							cumulativeAddedCount[patchIndex] = i;
							i++;
						}
					}

					// A miss returns the complement of the next larger entry. Example: with
					// entries {1}, index 2 gives ~1, patch = patches[0] and i = 0 + (2 - 1 - 1) =
					// 0, trimmed below to elements 4..9.
					patchIndex = Array.BinarySearch( cumulativeAddedCount, index );
					cachedIndex = index;
					cachedPatchIndex = patchIndex;

					if ( patchIndex >= 0 ) {
						return new ArraySpanV<T>( patches[patchIndex].List );
					} else {
						patchIndex = ~patchIndex;
						patch = ( patchIndex > 0 ? patches[patchIndex - 1] : default );
						i = ( patchIndex <= 0 ? index : patch.Index + ( index - cumulativeAddedCount[patchIndex - 1] - 1 ) );
					}
				}

				cachedBaseIndex = i;

				ArraySpanV<T> span;
				if ( baseItems != null && i < baseItems.Count ) {
					span = new ArraySpanV<T>( baseItems[i] );
				} else {
					if ( lastItem != null && i == ( baseItems == null ? 0 : baseItems.Count ) ) {
						span = new ArraySpanV<T>( lastItem, 0, lastItemLength );
					} else {
						throw new IndexOutOfRangeException();
					}
				}

				// When i does not exceed the preceding patch's Index, the piece starts at that
				// patch's Pos.
				if ( i <= patch.Index && patch.Pos > 0 ) {
					span.I = patch.Pos;
					span.Count -= patch.Pos;
				}

				// The following patch, if any, ends the piece at its Pos once the piece reaches
				// its item.
				if ( patchIndex < patches.Count ) {
					patch = patches[patchIndex];

					if ( i >= patch.Index ) {
						// only bits up to end patch pos are relevant
						span.Count = patch.Pos - span.I;
					}
				}

				return span;
			} else {
				// With no base content, the list is just the patch arrays in order.
				return new ArraySpanV<T>( patches[index].List );
			}
		}

		set {
			throw new NotSupportedException();
		}
	}

	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

	public IEnumerator<ArraySpanV<T>> GetEnumerator() {
		if ( patches == null || patches.Count <= 0 ) {
			if ( baseItems != null ) {
				for ( int i = 0; i < baseItems.Count; i++ ) {
					yield return new ArraySpanV<T>( baseItems[i] );
				}
			}

			if ( lastItem != null ) {
				yield return new ArraySpanV<T>( lastItem, 0, lastItemLength );
			}
		} else if ( lastItem != null || ( baseItems != null && baseItems.Count > 0) ) {
			int baseIndex = 0;
			int baseSkipCount = 0;

			int i;
			for ( i = 0; i <= patches.Count; i++ ) {
				// The final pass uses a sentinel patch just past all base content and has no
				// array, so any trailing base pieces are flushed.
				Patch<T[]> patch = ( i < patches.Count ? patches[i] : new Patch<T[]>( null, ( baseItems == null ? 0 : baseItems.Count ) + ( lastItem == null ? 0 : 1 ), 0 ) );

				// Base content remains before this patch's position: either whole items before its
				// Index, or elements short of its Pos.
				if ( baseIndex <= patch.Index && ( baseIndex < patch.Index || baseSkipCount < patch.Pos ) ) {
					// yield leading portion of the base item
					if ( baseItems != null ) {
						for ( ; baseIndex < baseItems.Count; baseIndex++ ) {
							if ( baseIndex >= patch.Index && baseSkipCount >= patch.Pos ) {
								break;
							}

							T[] baseItem = baseItems[baseIndex];
							// In the patch's own item the piece stops at Pos; earlier items run to
							// their full length, and both start at baseSkipCount.
							yield return new ArraySpanV<T>( baseItem, baseSkipCount, ( baseIndex >= patch.Index ? patch.Pos : baseItem.Length ) - baseSkipCount );
							if ( baseIndex >= patch.Index ) {
								baseSkipCount = 0;
								break;
							}

							baseSkipCount = 0;
						}
					}

					// The last array is base index baseItems.Count and is cut at lastItemLength or
					// at the patch's Pos.
					if ( lastItem != null && baseIndex == ( baseItems == null ? 0 : baseItems.Count ) && ( baseIndex < patch.Index || baseSkipCount < patch.Pos ) ) {
						yield return new ArraySpanV<T>( lastItem, baseSkipCount, ( baseIndex >= patch.Index ? patch.Pos : lastItemLength ) - baseSkipCount );
						if ( baseIndex < patch.Index ) {
							baseIndex++;
						}
					}

					// The next base piece resumes at this patch's Pos.
					baseSkipCount = patch.Pos;
				}

				if ( i < patches.Count ) {
					yield return new ArraySpanV<T>( patch.List );
				}
			}
		} else {
			for ( int i = 0; i < patches.Count; i++ ) {
				yield return new ArraySpanV<T>( patches[i].List );
			}
		}
	}

	/// <summary>
	/// The collection is read-only, and each of these members throws.
	/// </summary>
	void ICollection<ArraySpanV<T>>.Clear() { throw new NotSupportedException(); }

	bool ICollection<ArraySpanV<T>>.Contains( ArraySpanV<T> a ) { throw new NotSupportedException(); }

	void ICollection<ArraySpanV<T>>.Add( ArraySpanV<T> a ) { throw new NotSupportedException(); }

	bool ICollection<ArraySpanV<T>>.Remove( ArraySpanV<T> a ) { throw new NotSupportedException(); }

	void ICollection<ArraySpanV<T>>.CopyTo( ArraySpanV<T>[] a, int b ) { throw new NotSupportedException(); }

	int IList<ArraySpanV<T>>.IndexOf( ArraySpanV<T> a ) { throw new NotSupportedException(); }

	void IList<ArraySpanV<T>>.Insert( int a, ArraySpanV<T> b ) { throw new NotSupportedException(); }

	void IList<ArraySpanV<T>>.RemoveAt( int a ) { throw new NotSupportedException(); }

}
