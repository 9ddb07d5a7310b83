/*
 * Implements NewMethod: pops an object value and a method name, finds the constructor function and
 * calls New on it. An undefined or empty name means the object value itself must be the function;
 * otherwise the named property of the object must be one. Every error path returns errors that are
 * not silent as they are; for silent ones it runs DiscardArguments and pushes undefined when that
 * returns null.
 */
using System;
using Settings = WebAlvetor.FlashEngine.Properties.Settings;
using SwfData = WebAlvetor.FlashEngine.SwfData;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfNewMethodAction : SwfAction
    {
        public SwfNewMethodAction()
        {
        }

        public override String ToString()
        {
            return Settings.Default.NewMethod;
        }

        public override SwfActionType ActionType
        {
            get
            {
                return SwfActionType.NewMethod;
            }
        }

        public override SwfData Execute(Execution.SwfContext context)
        {
            SwfData r,x,y;
            var ex = context.PopTwo(out x, out y);
            if (ex != null)
            {
                return ex is SwfData.SwfSilentError ? SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() :  ex;
            }

            SwfData.Object h;
            ex = x.ToObject(context.GlobalObject, out h);
            if (null != ex)
            {
                return ex is SwfData.SwfSilentError ? SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() : ex;
            }

            string methodName = null;
            // Undefined counts as no name without any conversion; a name that converts to "" is
            // also treated as none.
            if (!ReferenceEquals(y, SwfData.Undefined.Instance))
            {
                ex = y._ToString(context, out methodName);
                if (null != ex)
                {
                    return ex is SwfData.SwfSilentError ? SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() : ex;
                }

                if (methodName == string.Empty)
                {
                    methodName = null;
                }
            }

            SwfData.Invocation a = default;

            // With no name, the popped value x itself is checked, not h from ToObject, so a
            // function value is used directly.
            if (null == methodName)
            {
                if (!(x is SwfData.Function f))
                {
                    ex = context.NewTypeErrorIn(false, Settings.Default.NewMethod);
                    return ex is SwfData.SwfSilentError ? SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() : ex;
                }

                return f.New(context, ref a);

            }

            // The property is looked up on h with h as the receiver; any result that is not a
            // function gives a type error below.
            ex = h.Get(context, h, methodName, out r, out var holder);
            if (null != ex)
            {
                return ex is SwfData.SwfSilentError ? SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() : ex;
            }

            if (!(r is SwfData.Function f2))
            {
                ex = context.NewTypeErrorIn(true, Settings.Default.NewMethod);
                return ex is SwfData.SwfSilentError ? SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() : ex;
            }

            return f2.New(context, ref a);
        }
    }
}
