/*
 * Wraps a native color-pipe handle as a value type that compares and hashes by address and
 * forwards color conversion to the native library. It takes no reference and has no Delete, so its
 * lifetime rests with whatever native object handed out the address. ConvertColor takes the array
 * lengths from the managed arrays. The native entry points come in 32- and 64-bit variants, both
 * using Cdecl calling.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
namespace WebAlvetor.ABCpdf13.Internal {
	// NColorPipe
	/* c:
	typedef struct NColorPipe {
		void *__ptr;
	} NColorPipe;
	*/
	[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
	internal partial struct NColorPipe: INPtr {

		#region Member Fields

		/// <summary>
		/// The raw native address. A default-constructed struct leaves it zero, which IsNull
		/// reports as null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr pointer;

		#endregion

		#region Constructors

		/// <summary>
		/// Stores the address as is, with no reference counting.
		/// </summary>
		internal NColorPipe(IntPtr p) {
			this.pointer = p;
		}

		#endregion

		#region Properties

		public Boolean IsNull {
			get {
				return this.pointer == IntPtr.Zero;
			}
		}

		internal IntPtr P {
			get {
				return this.pointer;
			}
		}

		#endregion

		#region Equals 

		public override bool Equals(object obj) {
			return (
				obj is NColorPipe
				&& this == (NColorPipe)obj
			);
		}

		public override int GetHashCode() {
			return this.pointer.GetHashCode();
		}

		/// <summary>
		/// Two values are equal when they hold the same address, so copies of one handle compare
		/// equal.
		/// </summary>
		public static bool operator ==(NColorPipe v0, NColorPipe v1) {
			return v0.pointer == v1.pointer;
		}

		#endregion

		#region Methods

		// ConvertColor
		/* c:
		int ABCPDF13_API NColorPipe_ConvertColor(NColorPipe *thisObj, double* color, int colorSize, double* colorOut, int colorOutSize);
		int ABCPDF13_API NColorPipe_ConvertColorLit(NColorPipe *thisObj, double* color, int colorSize, double* colorOut, int colorOutSize);
		*/
		public int ConvertColor(Double[] color, Double[] outColor) {
			// Lengths come from the arrays themselves, so a null color or outColor throws before
			// any native call; the result is passed back unchanged.
			return (
				this.ConvertColor(color, color.Length, outColor, outColor.Length)
			);
		}

		#endregion
	
		#region External Calls 

		[SuppressUnmanagedCodeSecurity]
		static class NativeMethods {

			/// <summary>
			/// Both imports bind the same export, and each passes a leading invoke pointer ahead of
			/// the handle.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NColorPipe_ConvertColor", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern Int32 ConvertColor32(IntPtr invoke, IntPtr thisObj, Double[] color, Int32 colorSize, Double[] colorOut, Int32 colorOutSize);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NColorPipe_ConvertColor", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern Int32 ConvertColor64(IntPtr invoke, IntPtr thisObj, Double[] color, Int32 colorSize, Double[] colorOut, Int32 colorOutSize);
		}


		#endregion
	}
}
