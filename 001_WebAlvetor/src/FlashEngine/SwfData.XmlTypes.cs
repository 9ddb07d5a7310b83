using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// The XML.status codes of the SWF player: 0 when the last parse succeeded, a negative code
	/// when it failed.
	/// </summary>
	internal enum XmlStatus
	{
		Success = 0,
		ParseFailed = -6,
		OutOfMemory = -7
	}

	abstract partial class SwfData
	{
		public static partial class DisplayProperties
		{
			/// <summary>
			/// The first argument as an integer; hasValue is false when there is none or it is
			/// undefined, and the setting is then kept.
			/// </summary>
			private static SwfData GetArgument(SwfContext context, ref CallArgs args, out bool hasValue, out int intV)
			{
				hasValue = false;
				intV = 0;
				if (args.Length <= 0)
					return null;
				SwfData error = args.Get(context, 0, out SwfData value);
				if (error != null || value == Undefined.Instance)
					return error;
				hasValue = true;
				return value.ToInt32(context, out intV);
			}

			/// <summary>
			/// The first argument as a boolean; a missing one reads as undefined does.
			/// </summary>
			private static SwfData GetArgument(SwfContext context, ref CallArgs args, out bool boolV)
			{
				SwfData value = Undefined.Instance;
				SwfData error = args.Length > 0 ? args.Get(context, 0, out value) : null;
				boolV = value != null && value.ToBoolean();
				return error;
			}

			/// <summary>
			/// The first argument as text; a missing one reads as undefined does.
			/// </summary>
			private static SwfData GetArgument(SwfContext context, ref CallArgs args, out string stringV)
			{
				SwfData value = Undefined.Instance;
				SwfData error = args.Length > 0 ? args.Get(context, 0, out value) : null;
				if (error != null)
				{
					stringV = null;
					return error;
				}
				return value._ToString(context, out stringV);
			}

			/// <summary>
			/// The first argument as a number; a missing one reads as undefined does.
			/// </summary>
			private static SwfData GetArgument(SwfContext context, ref CallArgs args, out double doubleV)
			{
				SwfData value = Undefined.Instance;
				SwfData error = args.Length > 0 ? args.Get(context, 0, out value) : null;
				if (error != null)
				{
					doubleV = double.NaN;
					return error;
				}
				return value.ToDouble(context, out doubleV);
			}
		}
	}
}
