/*
 * Wraps two native handles in value types whose calls go to the 32-bit or 64-bit native library,
 * chosen at each call by Product.Uses32Bit. A map is made with New, which registers a reference
 * through ManagedInvoke.AddRef, and is released with Delete, which frees it natively and then
 * drops that reference. GetColorPipe asks a map for a pipe from an indirect object, a name and a
 * source and destination atom. ConvertColor on the returned pipe passes double arrays straight to
 * native code. Equality for both types compares only the wrapped pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
namespace WebAlvetor.ABCpdf12.Internal
{
	[StructLayout(LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal partial struct NColorPipe : INPtr
	{
		/// <summary>
		/// Unlike NColorPipeMap, this constructor registers no reference, so a pipe is only a view
		/// of the pointer it was given.
		/// </summary>
		internal NColorPipe(IntPtr pointer)
		{
			this.ptr = pointer;
		}
		/// <summary>
		/// True when the native call that produced this pipe returned a zero pointer.
		/// </summary>
		public bool IsNull
		{
			get
			{
				return this.ptr == IntPtr.Zero;
			}
		}
		internal IntPtr P
		{
			get
			{
				return this.ptr;
			}
		}
		public override bool Equals(object obj)
		{
			// A boxed value of any other type, including NColorPipeMap with the same pointer,
			// compares unequal.
			return obj is NColorPipe && this == (NColorPipe)obj;
		}
		public override int GetHashCode()
		{
			return this.ptr.GetHashCode();
		}
		public static bool operator ==(NColorPipe left, NColorPipe right)
		{
			return left.ptr == right.ptr;
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr ptr;
	}
}
namespace WebAlvetor.ABCpdf12.Internal
{
	internal partial struct NColorPipe
	{
		/// <summary>
		/// Uses the whole of both arrays; a null array throws at Length before any native call.
		/// </summary>
		public int ConvertColor(double[] input, double[] output)
		{
			return this.ConvertColor(input, input.Length, output, output.Length);
		}
		/// <summary>
		/// The counts are passed through unchanged, so a caller can convert a prefix of larger
		/// buffers, for example 3 inputs out of a 4-element array.
		/// </summary>
		public int ConvertColor(double[] input, int inputLength, double[] output, int outputLength)
		{
			// Each bitness has its own import because the DLL file name differs while the entry
			// point is the same.
			if (!Product.Uses32Bit)
			{
				return NColorPipe.Native.ConvertColor64(ManagedInvoke.Data, this.ptr, input, inputLength, output, outputLength);
			}
			return NColorPipe.Native.ConvertColor32(ManagedInvoke.Data, this.ptr, input, inputLength, output, outputLength);
		}
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static class Native
		{
			[DllImport("ABCpdf12-32.dll", EntryPoint="NColorPipe_ConvertColor", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int ConvertColor32(IntPtr data, IntPtr ptr, double[] input, int inputLength, double[] output, int outputLength);
			[DllImport("ABCpdf12-64.dll", EntryPoint="NColorPipe_ConvertColor", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int ConvertColor64(IntPtr data, IntPtr ptr, double[] input, int inputLength, double[] output, int outputLength);
		}
	}
}
namespace WebAlvetor.ABCpdf12.Internal
{
	[StructLayout(LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal partial struct NColorPipeMap : INOwnedPtr, INPtr
	{
		/// <summary>
		/// Private, so New is the only way to obtain a counted map; the AddRef here is balanced by
		/// the DecRef in Delete.
		/// </summary>
		private NColorPipeMap(IntPtr pointer)
		{
			this.ptr = pointer;
			ManagedInvoke.AddRef(this.ptr);
		}
		public bool IsNull
		{
			get
			{
				return this.ptr == IntPtr.Zero;
			}
		}
		/// <summary>
		/// Formats the raw pointer through Utilities.GetAddressString.
		/// </summary>
		public string AddressString
		{
			get
			{
				return Utilities.GetAddressString(this.ptr);
			}
		}
		public override bool Equals(object obj)
		{
			return obj is NColorPipeMap && this == (NColorPipeMap)obj;
		}
		public override int GetHashCode()
		{
			return this.ptr.GetHashCode();
		}
		public static bool operator ==(NColorPipeMap left, NColorPipeMap right)
		{
			return left.ptr == right.ptr;
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr ptr;
	}
}
namespace WebAlvetor.ABCpdf12.Internal
{
	internal partial struct NColorPipeMap
	{
		/// <summary>
		/// The native library returns the new pointer, which the constructor then registers.
		/// </summary>
		public static NColorPipeMap New()
		{
			return new NColorPipeMap(Product.Uses32Bit ? NColorPipeMap.Native.New32(ManagedInvoke.Data) : NColorPipeMap.Native.New64(ManagedInvoke.Data));
		}
		/// <summary>
		/// Frees the native map first, then releases the reference taken at construction; the
		/// struct keeps its pointer afterwards, so copies still hold the old address.
		/// </summary>
		public void Delete()
		{
			if (Product.Uses32Bit)
			{
				NColorPipeMap.Native.Delete32(ManagedInvoke.Data, this.ptr);
			}
			else
			{
				NColorPipeMap.Native.Delete64(ManagedInvoke.Data, this.ptr);
			}
			ManagedInvoke.DecRef(this.ptr);
		}
		public NColorPipe GetColorPipe(NIndirectObject obj, string name, NAtom source, NAtom destination)
		{
			// The first native argument is the object's pointer rather than ManagedInvoke.Data; a
			// null name is sent with length 0, and other lengths count UTF-16 chars because the
			// imports use CharSet.Unicode.
			return new NColorPipe(Product.Uses32Bit ? NColorPipeMap.Native.GetColorPipe32(obj.P, this.ptr, name, (name == null) ? 0 : name.Length, source.P, destination.P) : NColorPipeMap.Native.GetColorPipe64(obj.P, this.ptr, name, (name == null) ? 0 : name.Length, source.P, destination.P));
		}
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static class Native
		{
			/// <summary>
			/// Every import here uses Cdecl and the same entry point for both DLLs.
			/// </summary>
			[DllImport("ABCpdf12-32.dll", EntryPoint="NColorPipeMap_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr New32(IntPtr data);
			[DllImport("ABCpdf12-64.dll", EntryPoint="NColorPipeMap_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr New64(IntPtr data);
			[DllImport("ABCpdf12-32.dll", EntryPoint="NColorPipeMap_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void Delete32(IntPtr data, IntPtr ptr);
			[DllImport("ABCpdf12-64.dll", EntryPoint="NColorPipeMap_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void Delete64(IntPtr data, IntPtr ptr);
			[DllImport("ABCpdf12-32.dll", EntryPoint="NColorPipeMap_GetColorPipe", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr GetColorPipe32(IntPtr obj, IntPtr ptr, string name, int nameLength, IntPtr source, IntPtr destination);
			[DllImport("ABCpdf12-64.dll", EntryPoint="NColorPipeMap_GetColorPipe", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr GetColorPipe64(IntPtr obj, IntPtr ptr, string name, int nameLength, IntPtr source, IntPtr destination);
		}
	}
}
