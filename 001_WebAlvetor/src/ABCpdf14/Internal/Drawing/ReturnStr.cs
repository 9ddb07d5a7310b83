/*
 * Receives strings back from native code through delegate callbacks. The last result is stored
 * either as a UTF-16 string in S or as bytes in NarrowS, together with the int V passed alongside.
 * A caller takes a function pointer from GetFuncPtr or GetNarrowFuncPtr, which also clears the
 * previous result, and hands it to native code. The caller then reads the result and calls
 * KeepAlive so the delegates stay reachable until after the native call.
 */
using System;
using System.Runtime.CompilerServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	internal sealed class ReturnStr
	{
		public int V;

		public string S;

		public byte[] NarrowS;

		public byte NarrowPrefix;

		/// <summary>
		/// Held in a field so the delegate lives as long as this object, not just for the call that
		/// handed out its pointer.
		/// </summary>
		private StringCallback wideCallback;

		private StringCallback narrowCallback;

		public nint GetFuncPtr()
		{
			S = null;
			NarrowS = null;
			if (wideCallback == null)
			{
				wideCallback = OnWideString;
			}
			return SafeUtils.Marshal_GetFunctionPointerForDelegate(wideCallback);
		}

		public nint GetNarrowFuncPtr()
		{
			S = null;
			NarrowS = null;
			if (narrowCallback == null)
			{
				narrowCallback = OnNarrowString;
			}
			return SafeUtils.Marshal_GetFunctionPointerForDelegate(narrowCallback);
		}

		public void KeepAlive()
		{
			GC.KeepAlive(wideCallback);
			GC.KeepAlive(narrowCallback);
		}

		private void OnWideString(nint context, int v, nint ps, int len)
		{
			NarrowS = null;
			V = v;
			S = ((ps == System.IntPtr.Zero) ? null : ((len >= 0) ? SafeUtils.Marshal_PtrToStringUni(ps, len) : SafeUtils.Marshal_PtrToStringUni(ps)));
		}

		private void OnNarrowString(nint context, int v, nint ps, int len)
		{
			S = null;
			V = v;
			if (ps == System.IntPtr.Zero)
			{
				NarrowS = null;
				return;
			}
			// A negative length means the bytes are zero-terminated. The scan counts bytes up to
			// the zero, not including it.
			if (len < 0)
			{
				len = 0;
				while (true)
				{
					if (SafeUtils.Marshal_ReadByte(ps, len) == 0)
					{
						break;
					}
					len++;
				}
			}
			// With a nonzero prefix the array is one byte longer. For example, prefix 7 and len 3
			// give 4 bytes: the prefix, then the three copied bytes.
			NarrowS = new byte[(NarrowPrefix != 0) ? len + 1 : len];
			int destinationIndex = 0;
			if (NarrowPrefix != 0)
			{
				NarrowS[0] = NarrowPrefix;
				destinationIndex = 1;
			}
			SafeUtils.Marshal_Copy(ps, NarrowS, destinationIndex, len);
		}

		private delegate void StringCallback(nint context, int v, nint ps, int len);
	}
}
