using System;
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
    
        /// <summary>
        /// String.fromCharCode(code, ...): the text of the given character codes.
        /// </summary>
        private static SwfData fromCharCode(SwfContext context, ref CallArgs args)
        {
            var text = new System.Text.StringBuilder((int)args.Length);
            for (uint i = 0; i < args.Length; i++)
            {
                int code = 0;
                SwfData error = args.Get(context, i, out SwfData value) ?? value.ToInt32(context, out code);
                if (error != null)
                    return context.PushEmptyStringIfSilent(error);
                text.Append((char)(ushort)code);
            }
            return context.Push(text.ToString());
        }

        /// <summary>
        /// Date.UTC(year, month[, date, hours, minutes, seconds, ms]): the milliseconds from
        /// 1970-01-01 UTC to that time; years 0 to 99 mean 1900 to 1999, and each field may run
        /// over into the next.
        /// </summary>
        private static SwfData d_utc(SwfContext context, ref CallArgs args)
        {
            double[] fields = { double.NaN, double.NaN, 1, 0, 0, 0, 0 };
            for (uint i = 0; i < args.Length && i < fields.Length; i++)
            {
                SwfData error = args.Get(context, i, out SwfData value) ?? value.ToDouble(context, out fields[i]);
                if (error != null)
                    return context.PushNaNIfSilent(error);
            }
            foreach (double field in fields)
            {
                if (double.IsNaN(field) || double.IsInfinity(field))
                    return context.PushNaN();
            }
            double year = Math.Truncate(fields[0]);
            if (year >= 0 && year <= 99)
                year += 1900;
            double month = Math.Truncate(fields[1]);
            year += Math.Floor(month / 12);
            month -= 12 * Math.Floor(month / 12);
            if (year < 1 || year > 9999)
                return context.PushNaN();
            DateTime start = new DateTime((int)year, (int)month + 1, 1, 0, 0, 0, DateTimeKind.Utc);
            double days = (start - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalDays + Math.Truncate(fields[2]) - 1;
            return context.Push(days * 86400000.0 + Math.Truncate(fields[3]) * 3600000.0 + Math.Truncate(fields[4]) * 60000.0 + Math.Truncate(fields[5]) * 1000.0 + Math.Truncate(fields[6]));
        }
    }
}
