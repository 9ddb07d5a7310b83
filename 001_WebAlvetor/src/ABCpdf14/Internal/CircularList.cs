/*
 * Keeps the most recent values up to a fixed size and overwrites the oldest once it is full, so
 * index 0 is always the newest value.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal
{
	sealed class CircularList<T>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
#pragma warning disable IDE0044 // Add readonly modifier
#pragma warning disable IDE1006 // Naming Styles
		T[] _items;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _added;
#pragma warning restore IDE1006
#pragma warning restore IDE0044

		private CircularList()
		{
		}

		public CircularList(int size)
		{
			_items = new T[size];
			_added = 0;
		}

		public void Clear()
		{
			_added = 0;
		}
		public void Add(T value)
		{
			// _added counts every Add, and the modulo picks the slot: with size 3, the fifth Add
			// writes slot 4 % 3 = 1.
			_items[_added++ % _items.Length] = value;
		}
		public int Count
		{
			get { return _added < _items.Length ? _added : _items.Length; }
		}
		public T this[int index]
		{
			get
			{
				if (index < 0 || index >= Count) { throw new ArgumentOutOfRangeException(); }
				// Indexes count back from the newest: with _added 5 and size 3, index 0 reads slot
				// 1 and index 2 reads slot 2.
				return _items[(_added - index - 1) % _items.Length];
			}
			set
			{
				if (index < 0 || index >= Count) { throw new ArgumentOutOfRangeException(); }
				_items[(_added - index - 1) % _items.Length]= value;
			}
		}
		internal T[] Items
		{
			get
			{
				T[] output = new T[Count];
				for (int j = 0; j < output.Length; j++)
				{
					output[j] = this[j];
				}
				return output;
			}
		}
	}
}
