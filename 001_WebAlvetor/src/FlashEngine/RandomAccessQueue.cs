using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// A first-in first-out queue held in a ring buffer, whose items can be read by their position
	/// from the front; BinarySearch works when the items are enqueued in ascending order.
	/// </summary>
	internal sealed class RandomAccessQueue<T>
	{
		T[] _items = new T[16];
		int _head;
		int _count;

		public int Count
		{
			get { return _count; }
		}

		public T this[int index]
		{
			get
			{
				if ((uint)index >= (uint)_count)
					throw new ArgumentOutOfRangeException(nameof(index));
				return _items[(_head + index) % _items.Length];
			}
		}

		/// <summary>
		/// Adds the item at the back; the buffer grows up to maxCapacity items.
		/// </summary>
		public void Enqueue(T item, int maxCapacity)
		{
			if (_count == _items.Length)
			{
				var items = new T[Math.Max(_count + 1, Math.Min(_items.Length * 2, maxCapacity))];
				for (int i = 0; i < _count; i++)
					items[i] = _items[(_head + i) % _items.Length];
				_items = items;
				_head = 0;
			}
			_items[(_head + _count) % _items.Length] = item;
			_count++;
		}

		/// <summary>
		/// Drops the front item and adds the given one at the back, keeping the count.
		/// </summary>
		public void DequeueAndEnqueue(T item)
		{
			if (_count == 0)
				throw new InvalidOperationException();
			_items[_head] = item;
			_head = (_head + 1) % _items.Length;
		}

		/// <summary>
		/// The position of the item from the front, or the complement of the position where it
		/// would stand, as List.BinarySearch gives.
		/// </summary>
		public int BinarySearch(T item)
		{
			var comparer = Comparer<T>.Default;
			int low = 0, high = _count - 1;
			while (low <= high)
			{
				int mid = low + ((high - low) >> 1);
				int c = comparer.Compare(this[mid], item);
				if (c == 0)
					return mid;
				if (c < 0)
					low = mid + 1;
				else
					high = mid - 1;
			}
			return ~low;
		}
	}
}
