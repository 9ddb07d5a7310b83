using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Messages of the errors that the flash package raises. Their texts are hidden: each gives
	/// its own name as a placeholder.
	/// </summary>
	static class ErrorConstants
	{
		internal const string kInvalidBlend = nameof(kInvalidBlend);
	}

	abstract partial class SwfData
	{
		/// <summary>
		/// Raises a script TypeError with the given message.
		/// </summary>
		internal static class TypeError
		{
			internal static SwfData Throw(SwfContext context, string message)
			{
				return context.NewTypeError(false, message);
			}
		}

		public partial class Flash_Geom_Matrix
		{
			internal static class Get
			{
				/// <summary>
				/// The value rounded to the nearest half-precision number.
				/// </summary>
				internal static float floatToHalf(float value, int mode)
				{
					return (float)(Half)value;
				}
			}
		}
	}
}
