using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal
{
	/// <summary>
	/// Holds a managed delegate so it stays reachable while native code can still call it.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct CallSentry
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ManagedDelegate mCallback; // keep alive for native as long as we're in this call	    

	    public CallSentry(ManagedDelegate callback)
		{
		    mCallback = callback;
		}

	    public string GetCallbackDataString()
	    {
	        return Utilities.GetFuncPtrString(mCallback);
	    }

		/// <summary>
		/// Call after the native call returns, so the delegate cannot be collected before then.
		/// </summary>
		public void KeepAlive()
		{
		    GC.KeepAlive(mCallback);
		}
	}

}
