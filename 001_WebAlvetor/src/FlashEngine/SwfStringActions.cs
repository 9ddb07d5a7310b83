using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// StopSounds: the renderer plays no sound, so there is nothing to stop.
	/// </summary>
	internal sealed class SwfStopSoundsAction : SwfAction
	{
		public override string ToString() { return "StopSounds"; }

		public override SwfActionType ActionType { get { return SwfActionType.StopSounds; } }

		public override SwfData Execute(SwfContext context) { return null; }
	}

	/// <summary>
	/// ToggleQuality: the render quality is not a state of the output, so nothing changes.
	/// </summary>
	internal sealed class SwfToggleQualityAction : SwfAction
	{
		public override string ToString() { return "ToggleQuality"; }

		public override SwfActionType ActionType { get { return SwfActionType.ToggleQuality; } }

		public override SwfData Execute(SwfContext context) { return null; }
	}

	/// <summary>
	/// Subtract: pops b then a and pushes a - b, both taken as numbers.
	/// </summary>
	internal sealed class SwfSubtractAction : SwfAction
	{
		public override string ToString() { return "Subtract"; }

		public override SwfActionType ActionType { get { return SwfActionType.Subtract; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.PopTwoDouble(out double value1, out double value2);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(value1 - value2);
		}
	}

	/// <summary>
	/// StrictEquals (===): true only when both values have the same type and value; objects are
	/// equal only to themselves.
	/// </summary>
	internal sealed class SwfStrictEqualsAction : SwfAction
	{
		public override string ToString() { return "StrictEquals"; }

		public override SwfActionType ActionType { get { return SwfActionType.StrictEquals; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.PopTwo(out SwfData x, out SwfData y);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			if (x == y)
				return context.Push(true);
			if (x is SwfData.Number && y is SwfData.Number)
				return context.Push(((SwfData.Primitive)x).ToDouble(context.GlobalObject) == ((SwfData.Primitive)y).ToDouble(context.GlobalObject));
			if (x is SwfData.String && y is SwfData.String)
				return context.Push(((SwfData.Primitive)x)._ToString(context.GlobalObject) == ((SwfData.Primitive)y)._ToString(context.GlobalObject));
			if (x is SwfData.Boolean && y is SwfData.Boolean)
				return context.Push(x.ToBoolean() == y.ToBoolean());
			return context.Push(false);
		}
	}

	/// <summary>
	/// StringEquals: pops two values and compares them as text.
	/// </summary>
	internal sealed class SwfStringEqualsAction : SwfAction
	{
		public override string ToString() { return "StringEquals"; }

		public override SwfActionType ActionType { get { return SwfActionType.StringEquals; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.PopTwoString(out string value1, out string value2);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(value1 == value2);
		}
	}

	/// <summary>
	/// StringLess: pops b then a and pushes whether a sorts before b by character codes.
	/// </summary>
	internal sealed class SwfStringLessAction : SwfAction
	{
		public override string ToString() { return "StringLess"; }

		public override SwfActionType ActionType { get { return SwfActionType.StringLess; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.PopTwoString(out string value1, out string value2);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(string.CompareOrdinal(value1, value2) < 0);
		}
	}

	/// <summary>
	/// StringGreater: pops b then a and pushes whether a sorts after b by character codes.
	/// </summary>
	internal sealed class SwfStringGreaterAction : SwfAction
	{
		public override string ToString() { return "StringGreater"; }

		public override SwfActionType ActionType { get { return SwfActionType.StringGreater; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.PopTwoString(out string value1, out string value2);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(string.CompareOrdinal(value1, value2) > 0);
		}
	}

	/// <summary>
	/// StringAdd: pops b then a and pushes the text a followed by b.
	/// </summary>
	internal sealed class SwfStringAddAction : SwfAction
	{
		public override string ToString() { return "StringAdd"; }

		public override SwfActionType ActionType { get { return SwfActionType.StringAdd; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.PopTwoString(out string value1, out string value2);
			if (error != null)
				return context.PushEmptyStringIfSilent(error);
			return context.Push(value1 + value2);
		}
	}

	/// <summary>
	/// StringLength: pops a value and pushes the length of its text.
	/// </summary>
	internal sealed class SwfStringLengthAction : SwfAction
	{
		public override string ToString() { return "StringLength"; }

		public override SwfActionType ActionType { get { return SwfActionType.StringLength; } }

		public override SwfData Execute(SwfContext context)
		{
			return ExecuteStatic(context);
		}

		public static SwfData ExecuteStatic(SwfContext context)
		{
			SwfData error = context.PopString(out string value);
			if (error != null)
				return context.PushZeroIfSilent(error);
			return context.Push(value.Length);
		}
	}

	/// <summary>
	/// StringExtract: pops the count, the 1-based index and the text, and pushes the part of the
	/// text that they select; an index below 1 counts as 1 and a negative count takes the rest.
	/// </summary>
	internal sealed class SwfStringExtractAction : SwfAction
	{
		public override string ToString() { return "StringExtract"; }

		public override SwfActionType ActionType { get { return SwfActionType.StringExtract; } }

		public override SwfData Execute(SwfContext context)
		{
			return ExecuteStatic(context);
		}

		public static SwfData ExecuteStatic(SwfContext context)
		{
			SwfData error = context.PopDouble(out double count);
			if (error != null)
				return context.PushEmptyStringIfSilent(error);
			if ((error = context.PopDouble(out double index)) != null)
				return context.PushEmptyStringIfSilent(error);
			if ((error = context.PopString(out string value)) != null)
				return context.PushEmptyStringIfSilent(error);
			int start = double.IsNaN(index) || index < 1 ? 0 : (int)Math.Min(Math.Truncate(index) - 1, value.Length);
			int available = value.Length - start;
			int length = double.IsNaN(count) || count < 0 ? available : (int)Math.Min(Math.Truncate(count), available);
			return context.Push(value.Substring(start, length));
		}
	}

	/// <summary>
	/// ToInteger: pops a value and pushes its number with the fraction dropped; NaN gives 0.
	/// </summary>
	internal sealed class SwfToIntegerAction : SwfAction
	{
		public override string ToString() { return "ToInteger"; }

		public override SwfActionType ActionType { get { return SwfActionType.ToInteger; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.PopDouble(out double value);
			if (error != null)
				return context.PushZeroIfSilent(error);
			return context.Push(double.IsNaN(value) ? 0.0 : Math.Truncate(value));
		}
	}

	/// <summary>
	/// ToNumber: pops a value and pushes it converted to a number.
	/// </summary>
	internal sealed class SwfToNumberAction : SwfAction
	{
		public override string ToString() { return "ToNumber"; }

		public override SwfActionType ActionType { get { return SwfActionType.ToNumber; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.PopDouble(out double value);
			if (error != null)
				return context.PushNaNIfSilent(error);
			return context.Push(value);
		}
	}

	/// <summary>
	/// ToString: pops a value and pushes it converted to text.
	/// </summary>
	internal sealed class SwfToStringAction : SwfAction
	{
		public override string ToString() { return "ToString"; }

		public override SwfActionType ActionType { get { return SwfActionType.ToString; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.PopString(out string value);
			if (error != null)
				return context.PushEmptyStringIfSilent(error);
			return context.Push(value);
		}
	}

	/// <summary>
	/// Trace: pops a value and hands its text to the context's trace.
	/// </summary>
	internal sealed class SwfTraceAction : SwfAction
	{
		public override string ToString() { return "Trace"; }

		public override SwfActionType ActionType { get { return SwfActionType.Trace; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.PopString(out string value);
			if (error != null)
				return error;
			context.Trace(value);
			return null;
		}
	}

	/// <summary>
	/// Throw: pops a value and throws it to the enclosing Try.
	/// </summary>
	internal sealed class SwfThrowAction : SwfAction
	{
		public override string ToString() { return "Throw"; }

		public override SwfActionType ActionType { get { return SwfActionType.Throw; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.Pop(out SwfData value);
			if (error != null)
				return error;
			return context.Throw(value);
		}
	}

	/// <summary>
	/// TypeOf: pops a value and pushes the name of its type.
	/// </summary>
	internal sealed class SwfTypeOfAction : SwfAction
	{
		public override string ToString() { return "TypeOf"; }

		public override SwfActionType ActionType { get { return SwfActionType.TypeOf; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.Pop(out SwfData value);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(value.TypeName);
		}
	}

	/// <summary>
	/// TargetPath: pops a value and pushes the target path of the clip it names, or undefined
	/// when it is no clip.
	/// </summary>
	internal sealed class SwfTargetPathAction : SwfAction
	{
		public override string ToString() { return "TargetPath"; }

		public override SwfActionType ActionType { get { return SwfActionType.TargetPath; } }

		public override SwfData Execute(SwfContext context)
		{
			SwfData error = context.Pop(out SwfData value);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			if (!(value is SwfData.Object) || context.ToDisplayObject(value, out SwfDisplayObject displayObject) != null || displayObject == null)
				return context.PushUndefined();
			return context.Push(displayObject.Property_Target);
		}
	}
}
