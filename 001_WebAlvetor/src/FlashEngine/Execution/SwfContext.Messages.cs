using System;

namespace WebAlvetor.FlashEngine.Execution {
	/// <summary>
	/// The texts that the context builds its errors and number conversions from.
	/// </summary>
	internal sealed partial class SwfContext {
		/// <summary>
		/// The digits of number conversions to a radix up to 36.
		/// </summary>
		private const String TO_INT32_MAPPING = "0123456789abcdefghijklmnopqrstuvwxyz";

		/// <summary>
		/// Numbers convert to text with 15 significant digits, as the player writes them.
		/// </summary>
		private const String TO_STRING = "G15";

		private const String TYPE_ERROR_IN = "Type error in ";
		private const String TYPE_ERROR_IN_NEW = "Type error in new ";
		private const String TYPE_ERROR_IN2 = ".";
		private const String RANGE_ERROR_IN_NEW = "Range error in new ";
		private const String RANGE_ERROR_IN_INIT = "Range error (";
		private const String RUNTIME_ERROR_IN = "Run-time error in ";
		private const String STACK_UNDERFLOW = "Stack underflow.";
	}
}
