/*
 * Fixed-size ring buffer. Add overwrites the oldest slot once full, and index 0 is always the
 * newest item. With size 3 and adds a, b, c, d, Count is 3, [0] is d and [2] is b. Clear only
 * resets the counter.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class CircularList<T>
	{
		T[] mData;
		int mSize;

		CircularList()
		{
		}

		public CircularList(int size)
		{
			mData = new T[size];
			mSize = 0;
		}

		public void Clear()
		{
			mSize = 0;
		}

		public void Add(T data)
		{
			mData[mSize++ % mData.Length] = data;
		}

		public int Count
		{
			get
			{
				if (mSize >= mData.Length)
				{
					return mData.Length;
				}
				return mSize;
			}
		}

		public T this[int index]
		{
			get
			{
				if (index < 0 || index >= Count) throw new ArgumentOutOfRangeException();
				return mData[(mSize - index - 1) % mData.Length];
			}
			set
			{
				if (index < 0 || index >= Count) throw new ArgumentOutOfRangeException();
				mData[(mSize - index - 1) % mData.Length] = value;
			}
		}

		internal T[] Items
		{
			get
			{
				T[] ret = new T[Count];
				for (int i = 0; i < ret.Length; i++)
				{
					ret[i] = this[i];
				}
				return ret;
			}
		}
	}
}
