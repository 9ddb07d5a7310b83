/*
 * Holds a string value and passes strings to native code through a ManagedCallback. Set pins the
 * string, writes its address into the callback's memory slot and runs the OutputString callback,
 * then records the string as the new Info.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	sealed class SerializableString
	{
		string _Info = null;
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		ManagedCallback _callbackObj;

		internal SerializableString(ManagedCallback callbackObj, string str)
		{
			this._callbackObj = callbackObj;
			this.SetInfo(str);
		}

		public void Set()
		{
			Set(Info);
		}

		/// <summary>
		/// The lock stops other threads from replacing the slot before the native call reads it;
		/// the finally releases the pin even when the call throws, and skips Free when Alloc never
		/// succeeded.
		/// </summary>
		public void Set(string hash)
		{
			GCHandle handlerObj = new GCHandle();
			try
			{
				lock (_callbackObj.SyncRoot)
				{
					handlerObj = SafeUtils.GCHandle_Alloc(hash, GCHandleType.Pinned);
					SafeUtils.Marshal_WriteIntPtr (_callbackObj.MemoryPoolPtr, SafeUtils.GCHandle_AddrOfPinnedObject(ref handlerObj));
					_callbackObj.ExecuteNativeFunc((CallbackHandlerEnum.OutputString));
				}
			}
			finally 
			{
				if (handlerObj.IsAllocated)
					SafeUtils.GCHandle_Free(ref handlerObj);
			}
			if (hash != Info)
				SetInfo(hash);
		}

		public string Info
		{
			get { return _Info; }
		}

		void SetInfo(string info)
		{
			_Info=info;
		}
	}
}
