using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed partial class SwfMachine
    {
        /// <summary>
        /// A repeating timer: it falls due every interval milliseconds from its start.
        /// </summary>
        private partial class Entry
        {
            private long _fireCount;

            /// <summary>
            /// How many milliseconds after the time elapsedMs into the given frame the entry is due
            /// next (zero or less when overdue); frames last milliseconds each.
            /// </summary>
            public double CheckTime(double milliseconds, long frame, double elapsedMs)
            {
                double due = this._startFrame * milliseconds + this._startMs + (double)this._interval * (this._fireCount + 1);
                return due - (frame * milliseconds + elapsedMs);
            }

            public virtual SwfData ExecuteEntry(SwfContext context)
            {
                this._fireCount++;
                return this._entry.Invoke(context);
            }
        }

        /// <summary>
        /// A one-shot timer (setTimeout) takes itself out of the timers before it runs.
        /// </summary>
        private sealed partial class Once
        {
            public void SetIndex(int index)
            {
                this._index = index;
            }

            public override SwfData ExecuteEntry(SwfContext context)
            {
                context.Machine.RemoveTimerEntry(this._index, this, true);
                return base.ExecuteEntry(context);
            }
        }

        /// <summary>
        /// setInterval(object, methodName, ...): the method is looked up on each call, so a
        /// method replaced later is the one called.
        /// </summary>
        private sealed partial class MethodNameEntry
        {
            public override SwfData Invoke(SwfContext context)
            {
                SwfData error = this._obj.Get(context, this._obj, this._methodName, out SwfData value, out SwfData.Object holder);
                if (error != null)
                {
                    return error;
                }
                if (!(value is SwfData.Function method))
                {
                    return null;
                }
                var args = new SwfData.CallArgs(new SwfData.Invocation(holder == null ? null : holder.Prototype, this._obj), this.Args);
                error = method.Call(context, ref args);
                if (!context.ErrorIsNullOrSilent(error))
                {
                    return error;
                }
                return context.PopDiscard() ?? error;
            }
        }

        /// <summary>
        /// setInterval(function, ...): the function is called with the timer's arguments.
        /// </summary>
        private sealed partial class FunctionEntry
        {
            public override SwfData Invoke(SwfContext context)
            {
                SwfData error = this._func.Call(context, this.Args);
                if (!context.ErrorIsNullOrSilent(error))
                {
                    return error;
                }
                return context.PopDiscard() ?? error;
            }
        }
    }
}
