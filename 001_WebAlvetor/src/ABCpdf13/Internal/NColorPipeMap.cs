/*
 * Wraps a native color-pipe map handle that this side counts as owned: creating a wrapper
 * registers the address with ManagedInvoke, and Delete releases it both natively and in that
 * count. Calls go to the 32- or 64-bit library depending on Product.Uses32Bit, with
 * ManagedInvoke.Data always passed first. Equality and hashing use the address alone. Because the
 * struct is copied by value, every copy holds the same address, so Delete through any copy ends
 * the life of all of them.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
namespace WebAlvetor.ABCpdf13.Internal {
	// NColorPipeMap
	/* c:
	typedef struct NColorPipeMap {
		void *__ptr;
	} NColorPipeMap;
	*/
	[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
	internal partial struct NColorPipeMap: INOwnedPtr {

		#region Member Fields

		/// <summary>
		/// Owned native address; zero means no map, as IsNull reports.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr pointer;

		#endregion

		#region Constructors

		private NColorPipeMap(IntPtr a) {
			this.pointer = a;

			// Each wrapper built here adds one reference for the address, to be balanced by the
			// DecRef in Delete.
			ManagedInvoke.AddRef(this.pointer);
		}

		#endregion

		#region Properties

		public Boolean IsNull {
			get {
				return this.pointer == IntPtr.Zero;
			}
		}

		/// <summary>
		/// Formats the address through Utilities for display.
		/// </summary>
		public String AddressString {
			get {
				return Utilities.GetAddressString(this.pointer);
			}
		}

		#endregion

		#region Equals 

		public override bool Equals(object obj) {
			return (
				obj is NColorPipeMap
				&& this == (NColorPipeMap)obj
			);
		}

		public override int GetHashCode() {
			return this.pointer.GetHashCode();
		}

		public static bool operator ==(NColorPipeMap v0, NColorPipeMap v1) {
			return v0.pointer == v1.pointer;
		}

		#endregion

		#region Methods

		// Delete
		/* c:
		void ABCPDF13_API NColorPipeMap_Delete(NInvoke *thisObj, NColorPipeMap *thisOwner);
		*/
		public void Delete() {
			// The flag picks which DLL export runs; both take the invoke data and the map address.
			if (Product.Uses32Bit) {
				NativeMethods.Delete32(ManagedInvoke.Data, this.pointer);
			} else {
				NativeMethods.Delete64(ManagedInvoke.Data, this.pointer);
			}

			// Runs after the native delete, balancing the AddRef from the constructor. The pointer
			// field is not cleared, so IsNull stays false afterward.
			ManagedInvoke.DecRef(this.pointer);
		}

		#endregion
	
		#region External Calls 

		[SuppressUnmanagedCodeSecurity]
		static class NativeMethods {

			[DllImport("ABCpdf13-32.dll", EntryPoint="NColorPipeMap_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr New32(IntPtr thisObj);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NColorPipeMap_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr New64(IntPtr thisObj);
			[DllImport("ABCpdf13-32.dll", EntryPoint="NColorPipeMap_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void Delete32(IntPtr thisObj, IntPtr thisOwner);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NColorPipeMap_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void Delete64(IntPtr thisObj, IntPtr thisOwner);
			/// <summary>
			/// The blend space is marshalled as a UTF-16 string under CharSet.Unicode, with its
			/// length passed separately; border and factor are raw pointers.
			/// </summary>
			[DllImport("ABCpdf13-32.dll", EntryPoint="NColorPipeMap_GetColorPipe", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr GetColorPipe32(IntPtr thisObj, IntPtr thisOwner, String blendSpace, Int32 blendSpaceLength, IntPtr border, IntPtr factor);
			[DllImport("ABCpdf13-64.dll", EntryPoint="NColorPipeMap_GetColorPipe", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr GetColorPipe64(IntPtr thisObj, IntPtr thisOwner, String blendSpace, Int32 blendSpaceLength, IntPtr border, IntPtr factor);
		}


		#endregion
	}
}
