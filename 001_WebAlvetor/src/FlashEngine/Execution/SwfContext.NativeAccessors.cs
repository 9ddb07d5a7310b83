using System;

namespace WebAlvetor.FlashEngine.Execution {
	internal sealed partial class SwfContext {
		/// <summary>
		/// The arguments of the native member being run in the context-only form.
		/// </summary>
		public SwfData.CallArgs Args;

		public SwfData PushDouble(Double v) { return Push(v); }

		public SwfData PushBool(Boolean v) { return Push(v); }

		public SwfData PushString(String v) { return Push(v); }

		public SwfData PushUInt32(UInt32 v) { return Push(v); }
	}
}
