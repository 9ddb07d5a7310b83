/*
 * Keeps a page's transform, bounding box and margins in step with native code through a shared
 * ManagedCallback, and holds the page object until it is disposed or handed off. Update writes the
 * three values as raw 64-bit doubles into the callback's memory pool and runs native function 1,
 * all under SyncRoot. The overload taking a MatrixD first replaces each held value, disposing the
 * old one. Dispose releases the box, margins and matrix, and also the page unless DetachPage took
 * it.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Exporters
{
	internal sealed class PageInfo : IDisposable
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ManagedCallback mCallback;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XTransform mMatrix;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XRect mBox;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XRect mMargins;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf12.Objects.Page mPage;

		internal PageInfo(ManagedCallback callback, XTransform matrix, WebAlvetor.ABCpdf12.Objects.Page page)
		{
			mCallback = callback;
			setMatrix(matrix);
			setBox(new XRect());
			setMargins(new XRect());
			mPage = page;
			// The page's finalizer is switched off, so its cleanup rests on Dispose here or on the
			// caller of DetachPage.
			GC.SuppressFinalize(mPage);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				if (Box != null)
				{
					Box.Dispose();
					setBox(null);
				}

				if (Margins != null)
				{
					Margins.Dispose();
					setMargins(null);
				}

				if (Matrix != null)
				{
					Matrix.Dispose();
					setMatrix(null);
				}

				// Cleanup page soup
				if (mPage != null)
				{
					// The page gets a fresh NIndirectObject before its own Dispose runs, so that
					// Dispose works on the new object rather than the one the page held.
					mPage.mIndirectObject = new NIndirectObject();
					mPage.Dispose();
				}
			}
			GC.KeepAlive(this);
		}

		internal void Update(MatrixD matrix, XRect box, XRect margins)
		{
			Matrix.Dispose();
			// Entries are passed in the order 00, 01, 10, 11, 20, 21.
			setMatrix(new XTransform(matrix.Matrix00, matrix.Matrix01, matrix.Matrix10, matrix.Matrix11, matrix.Matrix20, matrix.Matrix21));
			Box.Dispose();
			// The stored rectangles come from Clone() rather than being the caller's instances.
			setBox((XRect)box.Clone());
			Margins.Dispose();
			setMargins((XRect)margins.Clone());
			Update();
		}

		public void Update()
		{
			lock (mCallback.SyncRoot)
			{
				// A zero pool pointer means there is nowhere to write, so this throws
				// InvalidOperationException instead.
				if (mCallback.MemoryPoolPtr == IntPtr.Zero)
				{
					throw new InvalidOperationException(AsDynamicFunctions.CUDDF("_ABCpdf.exceptionClosedPageInfo"));
				}
				// Values are written before the native call so that it runs with the pool holding
				// the current matrix, box and margins.
				WriteToMemoryPool();
				mCallback.ExecuteNativeFunc(1);
			}
		}

		/// <summary>
		/// The layout is fixed: six transform elements at byte offsets 0 to 40, then Box at 48 to
		/// 72, then Margins at 80 to 104, 112 bytes in all. The final offset is not used.
		/// </summary>
		private void WriteToMemoryPool()
		{
			Int32 offset = 0;
			offset = WriteTransform(Matrix, offset);
			offset = WriteRect(Box, offset);
			offset = WriteRect(Margins, offset);
		}

		private Int32 WriteTransform(XTransform transform, Int32 offset)
		{
			// Each double is stored by its exact bit pattern as an Int64, eight bytes apart.
			Int32 sizeoflong = Marshal.SizeOf(typeof(Int64));
			Double[] elements = transform.Elements;
			Int32 currentOffset = offset;
			SafeUtils.Marshal_WriteInt64(mCallback.MemoryPoolPtr, currentOffset, BitConverter.DoubleToInt64Bits(elements[0]));
			currentOffset += sizeoflong;
			SafeUtils.Marshal_WriteInt64(mCallback.MemoryPoolPtr, currentOffset, BitConverter.DoubleToInt64Bits(elements[1]));
			currentOffset += sizeoflong;
			SafeUtils.Marshal_WriteInt64(mCallback.MemoryPoolPtr, currentOffset, BitConverter.DoubleToInt64Bits(elements[2]));
			currentOffset += sizeoflong;
			SafeUtils.Marshal_WriteInt64(mCallback.MemoryPoolPtr, currentOffset, BitConverter.DoubleToInt64Bits(elements[3]));
			currentOffset += sizeoflong;
			SafeUtils.Marshal_WriteInt64(mCallback.MemoryPoolPtr, currentOffset, BitConverter.DoubleToInt64Bits(elements[4]));
			currentOffset += sizeoflong;
			SafeUtils.Marshal_WriteInt64(mCallback.MemoryPoolPtr, currentOffset, BitConverter.DoubleToInt64Bits(elements[5]));
			currentOffset += sizeoflong;
			return currentOffset;
		}

		private Int32 WriteRect(XRect rect, Int32 offset)
		{
			Int32 sizeoflong = Marshal.SizeOf(typeof(Int64));
			Int32 currentOffset = offset;
			// Edges are written in the order Left, Bottom, Right, Top.
			SafeUtils.Marshal_WriteInt64(mCallback.MemoryPoolPtr, currentOffset, BitConverter.DoubleToInt64Bits(rect.Left));
			currentOffset += sizeoflong;
			SafeUtils.Marshal_WriteInt64(mCallback.MemoryPoolPtr, currentOffset, BitConverter.DoubleToInt64Bits(rect.Bottom));
			currentOffset += sizeoflong;
			SafeUtils.Marshal_WriteInt64(mCallback.MemoryPoolPtr, currentOffset, BitConverter.DoubleToInt64Bits(rect.Right));
			currentOffset += sizeoflong;
			SafeUtils.Marshal_WriteInt64(mCallback.MemoryPoolPtr, currentOffset, BitConverter.DoubleToInt64Bits(rect.Top));
			currentOffset += sizeoflong;
			return currentOffset;
		}

		public XTransform Matrix
		{
			get
			{
				return mMatrix;
			}
		}

		private void setMatrix(XTransform value)
		{
			mMatrix = value;
		}

		public XRect Box
		{
			get
			{
				return mBox;
			}
		}

		private void setBox(XRect value)
		{
			mBox = value;
		}

		public XRect Margins
		{
			get
			{
				return mMargins;
			}
		}

		private void setMargins(XRect value)
		{
			mMargins = value;
		}

		public WebAlvetor.ABCpdf12.Objects.Page Page
		{
			get
			{
				return mPage;
			}
		}

		/// <summary>
		/// Readies the page with NSoup.ReadyObjectSoup and clears mPage, so Dispose here no longer
		/// touches it and the caller takes over its cleanup.
		/// </summary>
		public WebAlvetor.ABCpdf12.Objects.Page DetachPage()
		{
			WebAlvetor.ABCpdf12.Objects.Page page = mPage;
			NSoup.ReadyObjectSoup(page);
			mPage = null;
			return page;
		}
	}
}
