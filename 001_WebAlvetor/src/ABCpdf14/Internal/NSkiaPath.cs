/*
 * Value-type handle to a native path object, owned through AddRef on construction and DecRef after
 * native deletion. Two nested helpers each hold a MediaPath, a reusable array of eight doubles and
 * an EmitElement delegate, which the native import functions take together with that array.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal {

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NSkiaPath : INOwnedPtr, INPtr
{
	/// <summary>
	/// Called from native code with an element by ref, its index and a context pointer; the bool
	/// result is returned to the native caller.
	/// </summary>
	private delegate bool EmitElement(ref Element element, int i, IntPtr ctx);

	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NSkia_DeleteSkPath(IntPtr in_instance, IntPtr in_path);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NSkia_DeleteSkPath", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NSkia_64_DeleteSkPath(IntPtr in_instance, IntPtr in_path);

		/// <summary>
		/// Each of these imports takes an EmitElement callback and a double array. The first
		/// returns a path pointer, and the other two return a bool.
		/// </summary>
		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr NSkia_SkPathFromMediaPath(IntPtr in_instance, EmitElement in_emit, double[] in_ctx);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NSkia_SkPathFromMediaPath", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr NSkia_64_SkPathFromMediaPath(IntPtr in_instance, EmitElement in_emit, double[] in_ctx);

		/// <summary>
		/// in_iter is an additional native pointer that this import takes and the others do not.
		/// </summary>
		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool NSkia_AppendSkPathToMediaPath(IntPtr in_instance, IntPtr in_iter, EmitElement in_emit, double[] in_ctx);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NSkia_AppendSkPathToMediaPath", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool NSkia_64_AppendSkPathToMediaPath(IntPtr in_instance, IntPtr in_iter, EmitElement in_emit, double[] in_ctx);

		[DllImport("libABCpdf14-32.so", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool NSkia_AppendConicAsQuadsToMediaPath(IntPtr in_instance, EmitElement in_emit, double[] in_ctx);

		[DllImport("libABCpdf14-64.so", EntryPoint = "NSkia_AppendConicAsQuadsToMediaPath", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool NSkia_64_AppendConicAsQuadsToMediaPath(IntPtr in_instance, EmitElement in_emit, double[] in_ctx);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntPtr mPath;

	/// <summary>
	/// Internal constructor wrapping an existing native path; its AddRef is balanced by Delete.
	/// </summary>
	internal NSkiaPath(IntPtr p)
	{
		mPath = p;
		ManagedInvoke.AddRef(mPath);
	}

	public bool IsNull => mPath == IntPtr.Zero;

	internal IntPtr P => mPath;

	public override bool Equals(object? obj)
	{
		return obj is NSkiaPath && this == (NSkiaPath)obj;
	}

	public override int GetHashCode()
	{
		return mPath.GetHashCode();
	}

	public static bool operator ==(NSkiaPath v0, NSkiaPath v1)
	{
		return v0.mPath == v1.mPath;
	}
	public static bool operator !=(NSkiaPath v0, NSkiaPath v1) { return !(v0 == v1); }

	/// <summary>
	/// Unlike the bitmap handles, deletion also passes the shared ManagedInvoke.Data instance.
	/// mPath is not cleared afterwards.
	/// </summary>
	public void Delete()
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NSkia_DeleteSkPath(ManagedInvoke.Data, mPath);
		}
		else
		{
			NativeMethods.NSkia_64_DeleteSkPath(ManagedInvoke.Data, mPath);
		}
		ManagedInvoke.DecRef(mPath);
	}

	private sealed partial class MediaPathSource
	{
		/// <summary>
		/// The path whose figures this source walks; mFigure holds the figure currently being read.
		/// </summary>
		private MediaPath mPath;

		private MediaFigure mFigure;

		/// <summary>
		/// Public flag for the rest of the class to set and read.
		/// </summary>
		public bool Done;

		public double[] Ctx;

		public EmitElement Emit;

		public MediaPathSource(MediaPath path)
		{
			mPath = path;
			// Allocated once per instance and reused rather than created for each element.
			Ctx = new double[8];
			// Holding the delegate in a field keeps it reachable as long as this object is, which
			// native callbacks into it rely on.
			Emit = new EmitElement(EmitNext);
		}
	}

	private sealed partial class MediaPathSink
	{
		private MediaPath mPath;

		private MediaFigure mFigure;

		/// <summary>
		/// These three indices record the current figure, segment and element position while
		/// elements arrive through AddElement.
		/// </summary>
		private int mFigureIndex;

		private int mSegmentIndex;

		private int mElementIndex;

		public double[] Ctx;

		public EmitElement Emit;

		public MediaPathSink(MediaPath path)
		{
			mPath = path;
			Ctx = new double[8];
			// As in the source, the field keeps the callback delegate alive for native calls.
			Emit = new EmitElement(AddElement);
		}
	}
}

}
