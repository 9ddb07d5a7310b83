/*
 * Accessor abstraction in which GetData reads a member value and SetData writes one through the
 * script context. Property implements it with getter and setter functions whose results travel on
 * the context stack.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	internal abstract partial class SwfMemberData
	{
		protected SwfMemberData() { }

		public abstract SwfData GetData(SwfContext context, ref SwfData.Invocation invoke, out SwfData outV);

		public abstract SwfData SetData(SwfContext context, ref SwfData.Invocation invoke, string key, SwfData v);

		public sealed partial class Property : SwfMemberData
		{
			public Property(SwfData.Function getter, SwfData.Function setter)
			{
				this._getter = getter;
				this._setter = setter;
			}

			/// <summary>
			/// Wraps native getter and setter delegates as script functions that share the same
			/// construct info and prototype.
			/// </summary>
			public Property(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Function.CallMethod getter, SwfData.Function.CallMethod setter) : this(new SwfData.Function.DelegateFunction(info, funcPrototype, getter, 0), new SwfData.Function.DelegateFunction(info, funcPrototype, setter, 1)) { }

			/// <summary>
			/// Calls the getter with no arguments. A non-null result from Call is returned as-is
			/// with outV set to Undefined; otherwise the getter's value is popped from the stack
			/// into outV.
			/// </summary>
			public override SwfData GetData(SwfContext context, ref SwfData.Invocation invoke, out SwfData outV)
			{
				SwfData.CallArgs args = new SwfData.CallArgs(ref invoke, null);
				SwfData swfData = this._getter.Call(context, ref args);
				if (swfData != null)
				{
					outV = SwfData.Undefined.Instance;
					return swfData;
				}
				return context.Pop(out outV);
			}

			/// <summary>
			/// Without a setter the write is ignored and null is returned. Otherwise the setter
			/// receives v as its only argument; a non-silent error is returned at once, else the
			/// setter's pushed value is discarded and any error from that pop takes precedence.
			/// </summary>
			public override SwfData SetData(SwfContext context, ref SwfData.Invocation invoke, string key, SwfData v)
			{
				if (this._setter == null)
				{
					return null;
				}
				SwfData.CallArgs args = new SwfData.CallArgs(ref invoke, new SwfData.InternalArguments(new SwfData[]
					{
						v
					}, 0U));
				SwfData swfData = this._setter.Call(context, ref args);
				if (!context.ErrorIsNullOrSilent(swfData))
				{
					return swfData;
				}
				SwfData swfData2 = context.PopDiscard();
				if (swfData2 != null)
				{
					return swfData2;
				}
				return swfData;
			}

			private SwfData.Function _getter;

			private SwfData.Function _setter;
		}
	}
}
