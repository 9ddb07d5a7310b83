/*
 * Shared accessor that returns IndexRange items from a list by index; Access pairs that single
 * instance with a list inside an AccessibleIndexRange.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing {

internal sealed class DrawingAccessor : IIndexRangeAccessor<IndexRange>
{
	private static DrawingAccessor mInstance;

	private DrawingAccessor()
	{
	}

	public static DrawingAccessor Instance
	{
		get
		{
			// Created lazily without a lock; the memory barrier makes the constructed object fully
			// visible before the field publishes it.
			if (mInstance == null)
			{
				DrawingAccessor drawingAccessor = new DrawingAccessor();
				Thread.MemoryBarrier();
				mInstance = drawingAccessor;
			}
			return mInstance;
		}
	}

	public static AccessibleIndexRange<IndexRange> Access(IList<IndexRange> list)
	{
		return new AccessibleIndexRange<IndexRange>(Instance, list);
	}

	public IndexRange GetItem(IList<IndexRange> list, int i)
	{
		return list[i];
	}
}

}
