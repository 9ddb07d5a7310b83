using System;
using System.Runtime.InteropServices;

#if DEBUG
#endif

namespace WebAlvetor.ABCpdf12.Internal
{
	sealed class ManagedCallback
	{
		IntPtr fUserObject;
		IntPtr fCallbackPtr;
		Delegate fCallback;
		IntPtr fMemoryPoolPtr;
		IntPtr fErrorPtr;
		public ManagedCallback(IntPtr aUserObject, IntPtr aCallbackPtr, IntPtr aMemoryPoolPtr, IntPtr aErrorPtr)
		{
			fUserObject = aUserObject;
			fCallbackPtr = aCallbackPtr; fCallback = null;
			fMemoryPoolPtr = aMemoryPoolPtr;
			fErrorPtr = aErrorPtr;
		}
		public void ExecuteNativeFunc(int aType)
		{
			// Initialize Callback
			if (fCallback == null)
				fCallback = SafeUtils.Marshal_GetDelegateForFunctionPointer(fCallbackPtr, typeof(NativeFuncDelegate));

			// Fire Native Function
			((NativeFuncDelegate) fCallback)(ManagedInvoke.Data, fUserObject, aType);

			// Always execute after NFunc calls; throws on error
			ThrowNativeException();
		}
		public IntPtr MemoryPoolPtr
		{
			get { return SafeUtils.Marshal_ReadIntPtr(SafeUtils.Marshal_ReadIntPtr(fMemoryPoolPtr)); }
		}
		public Object SyncRoot
		{
			get { return this; }
		}
		void ThrowNativeException()
		{
			string Message = ReadNativeException();
			if (Message != ae.amy(-1438745885))
				throw new InvalidOperationException(Message);
		}
		string ReadNativeException()
		{
			return SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(fErrorPtr));
		}
		[UnmanagedFunctionPointer(CallingConvention.Winapi)]
		delegate void NativeFuncDelegate(IntPtr ManagedCallback, IntPtr UserObject, int aType);
	}
}
