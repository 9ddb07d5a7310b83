/*
 * Keeps up to 16 slots, each pairing a string handle with an output file path. Callers choose the
 * slot number. The array is created on the first AddApp, and until then every reader treats all
 * slots as empty. Closing a slot only clears its two strings. The static CloseApp(string) passes
 * the handle to XUtils.CloseXpsPrintApp.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.Internal
{
	#region MSOfficeRunningApps

	[StructLayout(LayoutKind.Auto)]
	internal partial struct MSOfficeRunningApps
	{
		[StructLayout(LayoutKind.Auto)]
		partial struct MyApp
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string ptr;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string outputFile;

			/// <summary>
			/// Releases the slot; false when it held no application.
			/// </summary>
			public bool CloseApp()
			{
				bool held = ptr != null;
				ptr = null;
				outputFile = null;
				return held;
			}
		}

		/// <summary>
		/// Null until the first AddApp. Because this is a reference held in a struct, copies made
		/// after allocation share the same slots.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		MyApp[] my;

		public void Close()
		{
			if (my == null)
			{
				return;
			}

			for (int i = 0; i < my.Length; i++)
			{
				my[i].CloseApp();
			}
		}

		public bool AppIsRunning(int i)
		{
			return my != null && i < my.Length && my[i].ptr != null;
		}

		public string GetApp(int i, out string outOutputFile)
		{
			if (my == null || i >= my.Length)
			{
				outOutputFile = null;
				return null;
			}

			outOutputFile = my[i].outputFile;

			return my[i].ptr;
		}

		public void AddApp(int i, string ptr, string outputFile)
		{
			if (my == null)
			{
				my = new MyApp[16];
			}

			my[i].ptr = ptr;
			my[i].outputFile = outputFile;
		}

		public bool CloseApp(int i)
		{
			// Returns true only when the slot existed and held a handle before it was cleared.
			return my != null && i < my.Length && my[i].CloseApp();
		}

		public static void CloseApp(string ptr)
		{
			XUtils.CloseXpsPrintApp(ptr);
		}
	}

	#endregion
}
