using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
    public sealed partial class GlobalObject : Object
    {
        /// <summary>
        /// getTimer(): the milliseconds the movie has played.
        /// </summary>
        private SwfData __GetTimer(SwfContext context, ref CallArgs callArgs)
        {
            return context.Push(System.Math.Floor(context.Machine.ElapsedMilliseconds));
        }

        /// <summary>
        /// updateAfterEvent(): frames are drawn when they are rendered, so there is nothing to
        /// redraw early.
        /// </summary>
        private SwfData __UpdateAfterEvent(SwfContext context, ref CallArgs callArgs)
        {
            return context.PushUndefined();
        }

        /// <summary>
        /// trace(value): hands the value's text to the context's trace.
        /// </summary>
        private SwfData __Trace(SwfContext context, ref CallArgs callArgs)
        {
            string text = Undefined.Instance._ToString(context.GlobalObject);
            if (callArgs.Length > 0)
            {
                SwfData error = callArgs.Get(context, 0, out SwfData value) ?? value._ToString(context, out text);
                if (!context.ErrorIsNullOrSilent(error))
                    return error;
            }
            context.Trace(text);
            return context.PushUndefined();
        }
    }
}
