using WebAlvetor.ABCpdf14;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	abstract partial class SwfData
	{
		/// <summary>
		/// The member name of an array's first element.
		/// </summary>
		internal const string String2_zero = "0";

		/// <summary>
		/// A built-in class constructor: its "prototype" property is the class prototype, which
		/// points back at it through "constructor". Called as a plain function it gives undefined;
		/// what "new" builds is left to each class.
		/// </summary>
		internal abstract class ConstructorFunction : Function
		{
			readonly int _length;

			protected ConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype, int length) : base(info, funcPrototype, null, length)
			{
				_length = length;
				ResetProperty(am.bkj(1512682396), prototype, PropertyAttributes.Fixed);
				prototype.AddProperty(am.bkj(1512682348), this, PropertyAttributes.DontEnum);
			}

			public override int Length
			{
				get { return _length; }
			}

			public override SwfData Call(SwfContext context, ref CallArgs args)
			{
				return context.PushUndefined();
			}
		}

		/// <summary>
		/// A built-in class constructor whose "new" builds a plain object on the class prototype.
		/// </summary>
		internal abstract class BasicConstructorFunction : ConstructorFunction
		{
			protected BasicConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype, int length) : base(info, funcPrototype, prototype, length)
			{
			}

			public override SwfData New(SwfContext context, ref CallArgs args)
			{
				SwfData error = Get(context, this, am.bkj(1512682396), out SwfData value, out Object holder);
				if (!context.ErrorIsNullOrSilent(error))
					return error;
				Object prototype = value as Object;
				return context.Push(prototype == null ? new Object(context.GlobalObject) : Object.NewObjectWithPrototype(context.GlobalObject.ConstructInfo, prototype, this));
			}

			/// <summary>
			/// The constructor called through super() from a script subclass: the object being
			/// built already exists and needs nothing more from these classes, so the call gives
			/// undefined.
			/// </summary>
			public SwfData CallAsSuper(SwfContext context, ref Invocation invoke)
			{
				return context.PushUndefined();
			}

			public SwfData CallAsSuper(SwfContext context, ref CallArgs args)
			{
				return context.PushUndefined();
			}
		}
	}
}
