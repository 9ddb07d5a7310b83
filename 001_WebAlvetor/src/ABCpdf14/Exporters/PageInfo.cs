/*
 * Pairs a Page with the transform, box and margins used for it, and pushes those values to native
 * code. Update writes the six transform elements, then the box, then the margins, as 8-byte double
 * bit patterns at the start of the callback's memory pool. It then runs the native Update
 * function, all under the callback lock. Dispose releases the transform and both rectangles, and
 * disposes the page unless DetachPage has handed it out.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.FlashEngine;
using SafeUtils = WebAlvetor.ABCpdf14.Internal.SafeUtils;
namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class PageInfo: IDisposable
	{
		internal PageInfo(ManagedCallback cb, XTransform mtx, Page page)
		{
			this.cb = cb;
			Matrix = mtx;
			Box = new XRect();
			Margins = new XRect();
			this.page = page;
			// The page's finalizer is turned off, so its cleanup depends on an explicit Dispose.
			GC.SuppressFinalize(this.page);
		}
		
		// IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		private void Dispose(bool disposing)
		{
			if (disposing)// clean up all managed and unmanaged resources here
			{
				if (Box != null)
				{
					Box.Dispose();
					Box = null;
				}
				if (Margins != null)
				{
					Margins.Dispose();
					Margins = null;
				}
				if (Matrix != null)
				{
					Matrix.Dispose();
					Matrix = null;
				}

				if (page != null)// make sure dispose doesn't clean up anything native
				{
					page.mIndirectObject = new NIndirectObject();
					page.Dispose();
				}
			}
			GC.KeepAlive(this);
		}

		//Internal methods
		internal void Update(MatrixD inMatrix, XRect inBox, XRect inMargins)
		{
			// Each old value is disposed before its replacement is stored; the box and margins
			// kept are the Clone results, not the caller's objects.
			Matrix.Dispose();
			Matrix = new XTransform(inMatrix.Matrix00, inMatrix.Matrix01, inMatrix.Matrix10, inMatrix.Matrix11, inMatrix.Matrix20, inMatrix.Matrix21);
			Box.Dispose();
			Box = inBox.Clone();
			Margins.Dispose();
			Margins = inMargins.Clone();
			Update();
		}

		public void Update()
		{
			lock (cb.SyncRoot)
			{
				// A zero pool pointer leaves nowhere to write the arguments, so the call stops
				// with an exception before anything is written.
				if (cb.MemoryPoolPtr == (IntPtr)0)
				{
					throw new InvalidOperationException(Message.Get(Msg.UpdateSafetyMsg));
				}
				WriteArgsToMemoryPool();
				cb.ExecuteNativeFunc((int)PageInfoFuncs.Update);
			}
		}

		private void WriteArgsToMemoryPool()
		{
			// Offsets: transform at 0 to 40, box at 48 to 72, margins at 80 to 104, 112 bytes in
			// all.
			int pos = 0;
			pos = WriteXTransform(Matrix, pos);
			pos = WriteXRect(Box, pos);
			pos = WriteXRect(Margins, pos);
		}

		private int WriteXTransform(XTransform a, int s)
		{
			// n is 8, so starting at s = 0 the six elements occupy offsets 0 to 40 and 48 is
			// returned as the next free offset.
			int n = Marshal.SizeOf(typeof(long));
			double[] e = a.Elements;
			int i = s;
			SafeUtils.Marshal_WriteInt64(cb.MemoryPoolPtr, i, BitConverter.DoubleToInt64Bits(e[0]));
			i += n;
			SafeUtils.Marshal_WriteInt64(cb.MemoryPoolPtr, i, BitConverter.DoubleToInt64Bits(e[1]));
			i += n;
			SafeUtils.Marshal_WriteInt64(cb.MemoryPoolPtr, i, BitConverter.DoubleToInt64Bits(e[2]));
			i += n;
			SafeUtils.Marshal_WriteInt64(cb.MemoryPoolPtr, i, BitConverter.DoubleToInt64Bits(e[3]));
			i += n;
			SafeUtils.Marshal_WriteInt64(cb.MemoryPoolPtr, i, BitConverter.DoubleToInt64Bits(e[4]));
			i += n;
			SafeUtils.Marshal_WriteInt64(cb.MemoryPoolPtr, i, BitConverter.DoubleToInt64Bits(e[5]));
			i += n;
			return i;
		}
		private int WriteXRect(XRect r, int s)
		{
			int n = Marshal.SizeOf(typeof(long));
			int i = s;
			// Sides go in Left, Bottom, Right, Top order; from s = 48 this returns 80.
			SafeUtils.Marshal_WriteInt64(cb.MemoryPoolPtr, i, BitConverter.DoubleToInt64Bits(r.Left));
			i += n;
			SafeUtils.Marshal_WriteInt64(cb.MemoryPoolPtr, i, BitConverter.DoubleToInt64Bits(r.Bottom));
			i += n;
			SafeUtils.Marshal_WriteInt64(cb.MemoryPoolPtr, i, BitConverter.DoubleToInt64Bits(r.Right));
			i += n;
			SafeUtils.Marshal_WriteInt64(cb.MemoryPoolPtr, i, BitConverter.DoubleToInt64Bits(r.Top));
			i += n;
			return i;
		}

		//Public properties
		public XTransform Matrix
		{
			get
			{
				return matrix;
			}
			private set
			{
				matrix = value;
			}
		}

		public XRect Box
		{
			get
			{
				return box;
			}
			private set
			{
				box = value;
			}
		}

		public XRect Margins
		{
			get
			{
				return margins;
			}
			private set
			{
				margins = value;
			}
		}
		public Page Page => page;
		public Page DetachPage()
		{
			// Clearing page means a later Dispose of this object leaves the returned page alone,
			// and Page then returns null.
			Page p = page;
			NSoup.ReadyObjectSoup(p);
			page = null;
			return p;
		}

		//Private variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ManagedCallback cb;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XTransform matrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect box;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect margins;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Page page;
	}
}
