/*
 * Describes this assembly to native code: the marshaled sizes of the structs shared with it, the
 * assembly version and the runtime directory.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace WebAlvetor.ABCpdf14.Internal
{
	struct StructSizeList
	{
		public int StructSizeListSize;
		public int ManagedMethodListSize;
		public int FlashPlayerParamsSize;
		public int CallbackParamsSize;
		public int VersionMajor;
		public int VersionMinor;
		public int VersionBuild;
		public int VersionRevision;
		[MarshalAs (UnmanagedType.LPWStr)]
		public string RuntimeDirectory;
		public int ColorMatrixSize;

		/// <summary>
		/// The bool argument is ignored. StructSizeListSize depends on pointer size because of the
		/// string field: 40 bytes in a 32-bit process, and 48 in a 64-bit one after padding.
		/// </summary>
		public StructSizeList(bool dummy)
		{
			this.StructSizeListSize = Marshal.SizeOf (typeof(StructSizeList));
			this.ManagedMethodListSize = Marshal.SizeOf (typeof (ManagedMethodList));
			this.FlashPlayerParamsSize = 0;
			this.CallbackParamsSize = Marshal.SizeOf (typeof (OperationCallbackParams));
			Version v = Assembly.GetExecutingAssembly ().GetName ().Version;
			VersionMajor = v.Major;
			VersionMinor = v.Minor;
			VersionBuild = v.Build;
			VersionRevision = v.Revision;
			this.RuntimeDirectory = RuntimeEnvironment.GetRuntimeDirectory ();
			this.ColorMatrixSize = Marshal.SizeOf (typeof (ColorMatrixStruct));
		}
	}
}
