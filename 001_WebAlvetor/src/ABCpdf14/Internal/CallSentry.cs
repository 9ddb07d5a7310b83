/*
 * Holds a delegate so it can be formatted through Utilities, and KeepAlive keeps it reachable by
 * the garbage collector up to that call.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal {
	[StructLayout(LayoutKind.Auto)]
	internal struct CallSentry {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ManagedDelegate mCallback;

		public CallSentry(ManagedDelegate callback) {
			mCallback = callback;
		}

		public string GetCallbackDataString() {
			return Utilities.GetFuncPtrString(mCallback);
		}
		public void KeepAlive() {
			System.GC.KeepAlive(mCallback);
		}
	}
}
