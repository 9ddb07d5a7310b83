/*
 * The native methods of Object.prototype, registered by AddMethods as non-enumerable functions.
 * AddMethods has to run after the function prototype exists, because each method is wrapped in a
 * DelegateFunction that takes it. hasOwnProperty and isPropertyEnumerable both get the member name
 * through GetName, and errors are passed to context.PushUndefinedIfSilent.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	internal abstract partial class SwfData
	{
		public partial class Object
		{
			/// <summary>
			/// Object.prototype, the end of every prototype chain. Its methods are added by AddMethods
			/// once Function.prototype exists.
			/// </summary>
			internal sealed partial class ObjectPrototype : Object
			{
				public ObjectPrototype(ConstructInfoT info) : base(info, null, null)
				{
				}

				public void AddMethods(ConstructInfoT info, Function funcPrototype)
				{
					// The last constructor argument is each function's length, which is 0 or 1
					// here.
					AddProperty("toString", new Function.DelegateFunction(info, funcPrototype, ToStringMethod, 0), PropertyAttributes.DontEnum);
					AddProperty("valueOf", new Function.DelegateFunction(info, funcPrototype, ValueOf, 0), PropertyAttributes.DontEnum);
					AddProperty("hasOwnProperty", new Function.DelegateFunction(info, funcPrototype, HasOwnPropertyMethod, 1), PropertyAttributes.DontEnum);
					AddProperty("isPropertyEnumerable", new Function.DelegateFunction(info, funcPrototype, IsPropertyEnumerable, 1), PropertyAttributes.DontEnum);
					AddProperty("isPrototypeOf", new Function.DelegateFunction(info, funcPrototype, IsPrototypeOf, 1), PropertyAttributes.DontEnum);
				}

				static SwfData ToStringMethod(SwfContext context, ref CallArgs args)
				{
					// The text is the same whatever object the method is called on.
					return context.Push("[object Object]");
				}

				static SwfData ValueOf(SwfContext context, ref CallArgs args)
				{
					// The receiver itself is pushed, not a copy or a conversion.
					return args.Object == null ? context.PushUndefined() : context.Push(args.Object);
				}

				/// <summary>
				/// The first argument as a member name, or null when there is none.
				/// </summary>
				static SwfData GetName(SwfContext context, ref CallArgs args, out string name)
				{
					// With no argument the name stays null, and both callers then push false.
					name = null;
					if (args.Length <= 0)
						return null;
					// The conversion to text runs only when reading the argument gave no error.
					return args.Get(context, 0, out SwfData value) ?? value._ToString(context, out name);
				}

				static SwfData HasOwnPropertyMethod(SwfContext context, ref CallArgs args)
				{
					SwfData error = GetName(context, ref args, out string name);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					// false when there is no name or no receiver; members that come only through
					// the prototype chain do not count.
					return context.Push(name != null && args.Object != null && args.Object.HasOwnProperty(name));
				}

				static SwfData IsPropertyEnumerable(SwfContext context, ref CallArgs args)
				{
					SwfData error = GetName(context, ref args, out string name);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					// The member must be the object's own and must also be enumerable.
					return context.Push(name != null && args.Object != null && args.Object.HasOwnProperty(name) && args.Object.CanEnumerateOwn(name));
				}

				static SwfData IsPrototypeOf(SwfContext context, ref CallArgs args)
				{
					// A call with no argument or no receiver gives false without reading anything.
					if (args.Length <= 0 || args.Object == null)
						return context.Push(false);
					SwfData error = args.Get(context, 0, out SwfData value);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					// The walk begins at the argument's prototype, so an object is never a
					// prototype of itself, and a non-object argument gives false.
					for (Object o = (value as Object)?.Prototype; o != null; o = o.Prototype)
					{
						if (o == args.Object)
							return context.Push(true);
					}
					return context.Push(false);
				}
			}
		}
	}
}
