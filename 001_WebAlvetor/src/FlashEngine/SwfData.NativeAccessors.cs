using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// The form that the geometry and filter classes write their native members in: accessors
	/// and methods that take the context alone and read their arguments through context.Args,
	/// members added under a hidden-string key.
	/// </summary>
	abstract partial class SwfData
	{
		/// <summary>
		/// Runs a native member written in the context-only form with the call's arguments as
		/// context.Args; the arguments of an outer call are restored afterwards.
		/// </summary>
		internal static Function.CallMethod ToCallMethod(Func<SwfContext, SwfData> method)
		{
			if (method == null)
				return null;
			return (SwfContext context, ref CallArgs args) =>
			{
				CallArgs outer = context.Args;
				context.Args = args;
				try
				{
					return method(context);
				}
				finally
				{
					context.Args = outer;
				}
			};
		}

		/// <summary>
		/// The value converted to a number (an error when it cannot be).
		/// </summary>
		public SwfData ToDoubleA(SwfContext context, out double outV)
		{
			return ToDouble(context, out outV);
		}

		/// <summary>
		/// The value converted to a boolean, which cannot fail.
		/// </summary>
		public SwfData ToBool(SwfContext context, out bool outV)
		{
			outV = ToBoolean();
			return null;
		}

		public partial struct CallArgs
		{
			/// <summary>
			/// The argument at i + offset, undefined when there is none or it cannot be read.
			/// </summary>
			public SwfData Get(SwfContext context, uint i, out SwfData outV, int offset)
			{
				uint index = (uint)(i + offset);
				if (index >= Length || Get(context, index, out outV) != null)
					outV = Undefined.Instance;
				return outV;
			}

			public SwfData GetOffset(SwfContext context, uint i, out SwfData outV, int offset)
			{
				return Get(context, i, out outV, offset);
			}

			public SwfData Get(SwfContext context, uint i)
			{
				return Get(context, i, out SwfData value, 0);
			}
		}

		public partial class Object
		{
			/// <summary>
			/// Adds a member under a hidden-string key.
			/// </summary>
			internal void AddProperty(uint key, SwfMemberData value, SwfData.Object.PropertyAttributes attr)
			{
				AddProperty(WebAlvetor.ABCpdf14.am.bkj(unchecked((int)key)), value, attr);
			}
		}

		public abstract partial class Function
		{
			public sealed partial class DelegateFunction
			{
				public DelegateFunction(ConstructInfoT info, Object prototype, Func<SwfContext, SwfData> method, int length) : this(info, prototype, ToCallMethod(method), length)
				{
				}
			}
		}
	}

	internal abstract partial class SwfMemberData
	{
		public sealed partial class Property
		{
			public Property(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, Func<SwfContext, SwfData> getter, Func<SwfContext, SwfData> setter) : this(info, funcPrototype, SwfData.ToCallMethod(getter), SwfData.ToCallMethod(setter))
			{
			}
		}
	}

	internal static class StringBuilderHex
	{
		/// <summary>
		/// Appends the value as hexadecimal digits, at least the given number of them.
		/// </summary>
		public static System.Text.StringBuilder AppendX(this System.Text.StringBuilder builder, uint value, int digits)
		{
			return builder.Append(value.ToString("X" + digits, System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}
