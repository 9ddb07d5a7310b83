/*
 * Stores a set of integral values as a sorted array of inclusive [Min, Max] runs that neither
 * overlap nor touch, so a long consecutive stretch costs one slot. Include and Remove find a value
 * by binary search over the runs, then extend, merge, shrink or split the neighbouring runs to
 * keep that rule. count holds the number of values and intervalCount the number of used slots. The
 * comparer's CompareAdjacent results decide whether two values are equal, neighbours or apart, and
 * Add steps through a run when it is expanded back into single values.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	sealed class CyclicSet< T > : ICollection< T > where T : struct, IConvertible
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		ICyclicComparer< T > comparer;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		IComparer< Interval< T > > minComparer;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		int count;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		int intervalCount;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		Interval< T >[] intervals;

		public CyclicSet() :
		this( CyclicComparer< T >.Default )
		{
		}

		public CyclicSet( ICyclicComparer< T > comparer )
		{
			this.comparer = comparer;
			this.minComparer = new Interval< T >.MinComparer( comparer );
		}

		public CyclicSet( int intervalCapacity ) :
		this( CyclicComparer< T >.Default, intervalCapacity )
		{
		}

		public CyclicSet( ICyclicComparer< T > comparer, int intervalCapacity )
		{
			if ( intervalCapacity < 0 )
				throw new ArgumentOutOfRangeException( am.bkj( 1512868635 ), intervalCapacity, am.bkj( 1512868630 ) );

			this.comparer = comparer;
			this.minComparer = new Interval< T >.MinComparer( comparer );

			// A capacity of zero leaves intervals null, and Include then allocates four slots on
			// first use.
			if ( intervalCapacity > 0 )
				this.intervals = new Interval< T >[intervalCapacity];
		}

		public ICyclicComparer< T > Comparer
		{
			get
			{
				return this.comparer;
			}
		}

		public int Count
		{
			get
			{
				return this.count;
			}
		}

		bool ICollection< T >.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public int IntervalCount
		{
			get
			{
				return this.intervalCount;
			}
		}

		public int IntervalCapacity
		{
			get
			{
				if ( this.intervals != null )
					return this.intervals.Length;

				return 0;
			}
			set
			{
				if ( this.intervals != null && this.intervals.Length == value )
					return;

				// Shrinking below the used slot count would drop runs, so it is rejected. When
				// there are no runs, the array is simply replaced, or released for a capacity of
				// zero.
				if ( value < this.intervalCount )
					throw new ArgumentOutOfRangeException( am.bkj( 1512868045 ), value, am.bkj( 1512868056 ) );
				
				if ( this.intervalCount <= 0 )
					this.intervals = value <= 0 ? null : new Interval< T >[value];
				else
				{
					var list = new Interval< T >[value];

					Array.Copy( this.intervals, list, this.intervalCount );
					this.intervals = list;
				}
			}
		}

		public T GetInterval( int index, out T outMax )
		{
			if ( index >= this.intervalCount )
				throw new ArgumentOutOfRangeException( am.bkj( 1512867980 ), index, am.bkj( 1512967264 ) );

 			outMax = this.intervals[index].Max;
			return this.intervals[index].Min;
		}

		public void Clear()
		{
			// The array is kept so its capacity is reused, and only the used slots are reset.
			if ( this.intervalCount <= 0 )
				return;
			
			Array.Clear( this.intervals, 0, this.intervalCount );
			this.intervalCount = 0;
			this.count = 0;
		}

		public void CopyTo( T[] array, int index )
		{
			if ( array == null )
				throw new ArgumentNullException( am.bkj( 1512867995 ) );

			// The destination needs room for count values, one per member rather than one per run.
			if ( index < 0 || array.Length - index < this.count )
				throw new ArgumentOutOfRangeException( am.bkj( 1512867990 ), index, am.bkj( 1512967264 ) );

			for ( int i = 0 ; i < this.intervalCount ; ++i )
			{
				var interval = this.intervals[i];
				int value;

				array[index] = interval.Min;
				// A result below -1 means a gap remains, so Min is stepped with Add(..., 1) and
				// written until it is the value just before Max, which is written last. A
				// one-value run (result 0) writes only Min. For example, the run [3,6] writes 3,
				// 4, 5, 6.
				value = this.comparer.CompareAdjacent( interval.Min, interval.Max );

				if ( value < 0 )
				{
					while ( value < -1 )
					{
						interval.Min = this.comparer.Add( interval.Min, 1 );
						array[++index] = interval.Min;
						value = this.comparer.CompareAdjacent( interval.Min, interval.Max );
					}

					array[++index] = interval.Max;
				}
				++index;
			}
		}

		public void CopyIntervalsTo( T[] list, int index )
		{
			// Each run is written as a Min, Max pair, so two slots are needed per run.
			if ( index < 0 || list.Length - index < 2 * this.intervalCount )
				throw new ArgumentOutOfRangeException( am.bkj( 1512867949 ), index, am.bkj( 1512967264 ) );

			for ( int i = 0 ; i < this.intervalCount ; ++i )
			{
				list[index] = this.intervals[i].Min;
				list[++index] = this.intervals[i].Max;
				++index;
			}
		}

		public void Add( T item )
		{
			// The collection's Add treats a value that is already present as an error, while
			// Include returns false.
			if ( !this.Include( item ) )
				throw new ArgumentException( am.bkj( 1512867960 ), am.bkj( 1512867928 ) );
		}

		/// <summary>
		/// Returns false and leaves the set unchanged when item is already present; otherwise it
		/// adds item and returns true.
		/// </summary>
		public bool Include( T item )
		{
			// The first value becomes a one-value run.
			if ( this.intervalCount <= 0 )
			{
				if ( this.intervals == null )
					this.intervals = new Interval< T >[4];

				this.intervals[0].Assign( item, item );
				this.intervalCount = 1;
				this.count = 1;

				return true;
			}

			int value;
			int index = Array.BinarySearch( this.intervals, 0, this.intervalCount, new Interval< T >( item, item ), this.minComparer );
			
			if ( index >= 0 )
				return false;

			// The value 2 stands for "not next to a preceding run" when index is 0, so later tests
			// treat that side as a gap.
			value = 2;
			index = ~index;

			// Against the preceding run, a result of 0 or below means item already lies inside it,
			// and 1 means item comes right after its Max.
			if ( index > 0 )
			{
				value = this.comparer.CompareAdjacent( item, this.intervals[index - 1].Max );
				
				if ( value <= 0 )
					return false;
			}

			// A result of -1 means item comes right before the next run's Min, and past the last
			// run -2 forces the non-adjacent path. For example, with runs [1,3] and [5,7],
			// including 4 gives 1 here and -1 there, so the two runs merge into [1,7] and one slot
			// is freed.
			if ( ( index >= this.intervalCount ? -2 : this.comparer.CompareAdjacent( item, this.intervals[index].Min ) ) >= -1 )
			{
				// When item touches only the next run, that run grows downward to start at item.
				if ( value > 1 )
					this.intervals[index].Min = item;
				else
				{
					this.intervals[index - 1].Max = this.intervals[index].Max;

					Array.Copy( this.intervals, index + 1, this.intervals, index, this.intervalCount - ( index + 1 ) );
					this.intervalCount--;
					this.intervals[this.intervalCount].Clear();
				}
			}
			else
			{
				// When item touches only the preceding run, that run's Max is extended. When it
				// touches neither, a one-value run is inserted, and the array doubles if it is
				// full.
				if ( value <= 1 )
					this.intervals[index - 1].Max = item;
				else
				{
					if ( this.intervalCount < this.intervals.Length )
					{
						Array.Copy( this.intervals, index, this.intervals, index + 1, this.intervalCount - index );
						this.intervals[index].Assign( item, item );
					}
					else
					{
						var list = new Interval< T >[2 * this.intervalCount];

						Array.Copy( this.intervals, list, index );
						list[index].Assign( item, item );
						Array.Copy( this.intervals, index, list, index + 1, this.intervalCount - index );

						this.intervals = list;
					}

					this.intervalCount++;
				}
			}

			this.count++;

			return true;
		}

		/// <summary>
		/// Removing a value can trim the end of a run, delete a one-value run, or split a run in
		/// two; only the split uses an extra slot.
		/// </summary>
		public bool Remove( T item )
		{
			if ( this.intervalCount <= 0 )
				return false;

			int value;
			int index = Array.BinarySearch( this.intervals, 0, this.intervalCount, new Interval< T >( item, item ), this.minComparer );
			
			if ( index >= 0 )
			{
				// Here item is a run's Min. If values follow it, the run starts one later, or at
				// Max when only Max remains; a one-value run is deleted and the later runs shift
				// left.
				value = this.comparer.CompareAdjacent( item, this.intervals[index].Max );

				if ( value < 0 )
					this.intervals[index].Min = value < -1 ? this.comparer.Add( item, 1 ) : this.intervals[index].Max;
				else
				{
					Array.Copy( this.intervals, index + 1, this.intervals, index, this.intervalCount - ( index + 1 ) );
					this.intervalCount--;
					this.intervals[this.intervalCount].Clear();
				}

				this.count--;

				return true;
			}

			index = ~index;

			// No run starts at or before item, so item is not in the set.
			if ( index <= 0 )
				return false;

			value = this.comparer.CompareAdjacent( item, this.intervals[index - 1].Max );

			if ( value > 0 )
				return false;

			// When item equals the preceding run's Max, that Max moves down by one.
			if ( value >= 0 )
				this.intervals[index - 1].Max = this.comparer.Add( item, -1 );
			else
			{
				// When item lies strictly inside the run, the run splits into [Min, item-1] and
				// [item+1, Max], where item+1 is Max when the two are neighbours. For example,
				// removing 4 from [1,9] leaves [1,3] and [5,9].
				var x1 = value < -1 ? this.comparer.Add( item, 1 ) : this.intervals[index - 1].Max;
				var x2 = this.comparer.Add( item, -1 );

				if ( this.intervalCount < this.intervals.Length )
				{
					Array.Copy( this.intervals, index, this.intervals, index + 1, this.intervalCount - index );
					this.intervals[index].Assign( x1, this.intervals[index - 1].Max );
					this.intervals[index - 1].Max = x2;
				}
				else
				{
					var list = new Interval< T >[2 * this.intervalCount];

					Array.Copy( this.intervals, list, index - 1 );
					list[index - 1].Assign( this.intervals[index - 1].Min, x2 );
					list[index].Assign( x1, this.intervals[index - 1].Max );
					Array.Copy( this.intervals, index, list, index + 1, this.intervalCount - index );

					this.intervals = list;
				}

				this.intervalCount++;
			}

			this.count--;

			return true;	
		}

		public bool Contains( T item )
		{
			if ( this.intervalCount <= 0 )
				return false;

			int index = Array.BinarySearch( this.intervals, 0, this.intervalCount, new Interval< T >( item, item ), this.minComparer );

			if ( index >= 0 )
				return true;

			index = ~index;

			// After a miss, item is a member exactly when it is not above the preceding run's Max.
			return index > 0 && this.comparer.Compare( item, this.intervals[index - 1].Max ) <= 0;
		}

		/// <summary>
		/// Yields the values lazily in ascending run order, expanding each run the same way CopyTo
		/// does and reading the set live at each step.
		/// </summary>
		public IEnumerator< T > GetEnumerator()
		{
			for ( int i = 0 ; i < this.intervalCount ; ++i )
			{
				var interval = this.intervals[i];
				int value;

				yield return interval.Min;

				value = this.comparer.CompareAdjacent( interval.Min, interval.Max );

				if ( value < 0 )
				{
					while ( value < -1 )
					{
						interval.Min = this.comparer.Add( interval.Min, 1 );
						yield return interval.Min;
						value = this.comparer.CompareAdjacent( interval.Min, interval.Max );
					}

					yield return interval.Max;
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
