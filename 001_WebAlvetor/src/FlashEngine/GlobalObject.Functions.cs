using System;
using System.Globalization;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
    public sealed partial class GlobalObject : Object
    {
        #region Methods

        /// <summary>
        /// Shared by the timeout and interval forms; the interval flag goes to Machine.AddTimer
        /// unchanged. Argument 1 decides the call shape: a number, or a call with exactly two
        /// arguments, means function form; a string means object-plus-method form; any other value
        /// is tried as a number first and as a method name otherwise. The timer value returned by
        /// AddTimer is pushed, and bad input pushes undefined.
        /// </summary>
        private SwfData SetTimeout(bool interval, SwfContext context, ref CallArgs args)
        {
            // setInterval/setTimeout(function, delay, ...)
            // setInterval/setTimeout(object, methodName, delay, ...)

            var count = args.Length;
            // Fewer than two arguments cannot supply both a target and a delay or method name.
            if (count < 2)
                return context.PushUndefined();
            SwfData r;
            SwfData v;
            r = args.Get(context, 1, out v);
            if (r != null)
                return context.PushUndefinedIfSilent(r);
            var methodName = (string)null;
            double d;
            uint delay, methodDelay;
            // With exactly two arguments the second is always read as a delay, even when it is a
            // string, so setTimeout(f, "50") converts "50" to 50.
            if (count <= 2 || v is SwfData.Number || v is NumberObject)
            { // setTimeout(function, delay) or setTimeout(function, delay, ...)
                r = v.ToDouble(context, out d);
                if (r != null)
                    return context.PushUndefinedIfSilent(r);
                // The negated range test also rejects NaN, because every comparison with NaN is
                // false; -1, NaN and 5e9 all push undefined. Fractions truncate, so 12.7 becomes
                // 12.
                if (!(d >= 0 && d <= uint.MaxValue))
                    return context.PushUndefined();
                delay = (uint)d;
            }
            else if (v is SwfData.String || v is StringObject)
            { // setTimeout(object, methodName, delay, ...)
                r = v._ToString(context, out methodName);
                if (r != null)
                    return context.PushUndefinedIfSilent(r);
                delay = 0U;
            }
            else
            {
                // A value that is neither a number nor a string, such as a Boolean or an object,
                // is read as a method name only if numeric conversion fails.
                r = v.ToDouble(context, out d);
                if (r == null)
                {
                    if (!(d >= 0 && d <= uint.MaxValue))
                        return context.PushUndefined();
                    delay = (uint)d;
                }
                else
                {
                    r = v._ToString(context, out methodName);
                    if (r != null)
                        return context.PushUndefinedIfSilent(r);
                    delay = 0U;
                }
            }
            // now get method stuff
            r = args.Get(context, 0, out v);
            if (r != null)
                return context.PushUndefinedIfSilent(r);
            // No method name means function form: argument 0 must be a Function. The extra
            // arguments start at position 2, so the InternalArguments shares the original argument
            // storage with its start offset by Index + 2.
            if (methodName == null)
            {
                var callback = v as Function;
                if (callback == null)
                    return context.PushUndefined();
                return context.Push(context.Machine.AddTimer(interval, context.Sprite, callback, delay, new InternalArguments(args.Args.List, args.Args.Array, args.Args.Index + 2)));
            }
            // Object form: argument 0 must be an Object and the delay comes from argument 2.
            // Argument 2 exists because this path is only reached when there are more than two
            // arguments.
            var target = v as Object;
            if (target == null)
                return context.PushUndefined();
            d = 0;
            r = args.Get(context, 2, out v) ?? v.ToDouble(context, out d);
            if (r != null)
                return context.PushUndefinedIfSilent(r);
            if (!(d >= 0 && d <= uint.MaxValue))
                return context.PushUndefined();
            methodDelay = (uint)d;
            // Extra arguments for the method begin at position 3, after the target, the method
            // name and the delay.
            return context.Push(context.Machine.AddTimer(interval, context.Sprite, target, methodName, methodDelay, new InternalArguments(args.Args.List, args.Args.Array, args.Args.Index + 3)));
        }

        /// <summary>
        /// Looks up "_global" on this GlobalObject and expects an Object whose DisplayObject is a
        /// SwfSprite. It pushes that sprite's Movie.ByteCount; a failed lookup that is silent, a
        /// non-object or a non-sprite gives undefined. Arguments are ignored.
        /// </summary>
        private SwfData TotalByteCount(SwfContext context, ref CallArgs args)
        {
            SwfData m, o;
            Object loaderObj; SwfSprite loader;
            m = Get(context, this, "_global", out o, out _);
            if (m != null)
                return context.PushUndefinedIfSilent(m);
            loaderObj = o as Object;
            if (loaderObj == null)
                return context.PushUndefined();
            if ((loader = loaderObj.DisplayObject as SwfSprite) == null)
                return context.PushUndefined();
            return context.Push(loader.Movie.ByteCount);
        }

        /// <summary>
        /// Gives the same result as TotalByteCount; both names share one implementation.
        /// </summary>
        private SwfData TotalBytes(SwfContext context, ref CallArgs args)
        {
            return TotalByteCount(context, ref args);
        }

        /// <summary>
        /// Converts argument 0 to a double and pushes true only when the value lies between
        /// double.MinValue and double.MaxValue. A missing argument and a silent error both count as
        /// undefined converted to a number. Non-silent errors are returned unchanged.
        /// </summary>
        private SwfData UnescapeC(SwfContext context, ref CallArgs args)
        {
            double d;
            if (args.Length <= 0)
                d = Undefined.Instance.ToDouble(context.GlobalObject);
            else
            {
                var m = args.Get(context, 0, out SwfData o);
                if (m != null)
                {
                    if (!(m is SwfSilentError))
                        return m;
                    // a silent error is treated as undefined
                    d = Undefined.Instance.ToDouble(context.GlobalObject);
                }
                else
                {
                    m = o.ToDouble(context, out d);
                    if (m != null)
                    {
                        if (!(m is SwfSilentError))
                            return m;
                        // a silent error is treated as undefined
                        d = Undefined.Instance.ToDouble(context.GlobalObject);
                    }
                }
            }
            // The range test fails for NaN, because comparisons with NaN are false, and for both
            // infinities. So 1e308 gives true and 1/0 gives false.
            return context.Push(d >= double.MinValue && d <= double.MaxValue);
        }

        /// <summary>
        /// Uses the same argument handling as UnescapeC, with undefined standing in for a missing
        /// argument or a silent error. It pushes whether the converted number is NaN.
        /// </summary>
        private SwfData IsNaNC(SwfContext context, ref CallArgs args)
        {
            double d;
            if (args.Length <= 0)
                d = Undefined.Instance.ToDouble(context.GlobalObject);
            else
            {
                var m = args.Get(context, 0, out SwfData o);
                if (m != null)
                {
                    if (!(m is SwfSilentError))
                        return m;
                    // a silent error is treated as undefined
                    d = Undefined.Instance.ToDouble(context.GlobalObject);
                }
                else
                {
                    m = o.ToDouble(context, out d);
                    if (m != null)
                    {
                        if (!(m is SwfSilentError))
                            return m;
                        // a silent error is treated as undefined
                        d = Undefined.Instance.ToDouble(context.GlobalObject);
                    }
                }
            }
            return context.Push(double.IsNaN(d));
        }

        /// <summary>
        /// Parses argument 0, converted to a string, as an integer in an optional radix. The value
        /// is accumulated in a double, so long digit strings grow in magnitude instead of
        /// overflowing an int. Parsing stops at the first character that is not a digit of the
        /// radix and ignores the rest, so "12px" gives 12. It gives NaN for no argument, an empty
        /// or all-whitespace string, a bare sign, a radix outside 2..36, or no leading digit.
        /// </summary>
        private SwfData ParseIntC(SwfContext context, ref CallArgs args)
        {
            var count = args.Length;
            if (count <= 0)
                return context.PushNaN();
            SwfData m;
            m = args.Get(context, 0, out SwfData v);
            if (m != null)
                return context.PushNaNIfSilent(m);
            string s;
            m = v._ToString(context, out s);
            if (m != null)
                return context.PushNaNIfSilent(m);
            var radix = 10;
            var radixGiven = false;
            if (count > 1)
            {
                m = args.Get(context, 1, out v);
                if (m != null)
                    return context.PushNaNIfSilent(m);
                m = v.ToInt32(context, out radix);
                if (m != null)
                    return context.PushNaNIfSilent(m);
                // A radix of 0 behaves like an omitted radix: base 10 with prefix detection still
                // allowed. An explicit radix of 10 turns prefix detection off.
                radixGiven = radix != 0;
                if (radix == 0)
                    radix = 10;
                else if (radix < 2 || radix > 36)
                    return context.PushNaN();
            }
            if (s.Length <= 0)
                return context.PushNaN();
            var i = 0;
            // s is non-empty here, so index 0 is valid. Leading characters that char.IsWhiteSpace
            // accepts are skipped.
            while (char.IsWhiteSpace(s, i))
            {
                if (++i >= s.Length)
                    return context.PushNaN();
            }
            var isNeg = false;
            // At most one sign is accepted, and a sign with nothing after it gives NaN. The minus
            // is applied to the finished value at the end.
            if (s[i] == '-')
            {
                if (++i >= s.Length)
                    return context.PushNaN();
                isNeg = true;
            }
            else if (s[i] == '+')
            {
                if (++i >= s.Length)
                    return context.PushNaN();
            }
            // A leading zero is inspected unless radix 10 was given explicitly. Without a radix,
            // "0x1A" switches to hex, "017" switches to octal, and "08" or "0." give zero because
            // a zero followed by a non-octal character ends the parse. A lone "0" gives zero.
            if (s[i] == '0' && (radix != 10 || !radixGiven))
            {
                if (++i >= s.Length)
                    return context.PushZero();
                var c2 = s[i];
                if (radix == 10)
                {
                    if (c2 == 'x' || c2 == 'X')
                    {
                        // "0x" with nothing after it gives NaN.
                        if (++i >= s.Length)
                            return context.PushNaN();
                        radix = 16;
                    }
                    else if (c2 >= '0' && c2 <= '7')
                        radix = 8;
                    else
                        return context.PushZero();
                }
                else if (radix == 16)
                {
                    // With explicit radix 16, an optional x after the leading zero is skipped, so
                    // parseInt("0xff", 16) gives 255. For other explicit radixes the zero is
                    // consumed and parsing continues at the next character.
                    if ((c2 == 'x' || c2 == 'X') && ++i >= s.Length)
                        return context.PushNaN();
                }
            }
            var dv = 0d;
            var c = s[i];
            // For radix 10 or less, the first character must be a digit below '0' + radix; '8' in
            // radix 8 gives NaN. Each digit folds in as dv = digit + radix·dv, so "755" in radix 8
            // gives 7, 61, then 493.
            if (radix <= 10)
            {
                var cs_limit = (char)('0' + radix);
                if (c < '0' || c >= cs_limit)
                    return context.PushNaN();
                do
                {
                    dv = c - '0' + radix * dv;
                    if (++i >= s.Length)
                        break;
                    c = s[i];
                    // The loop ends at the end of the string or at a character outside '0' up to
                    // the limit.
                    if (c < '0')
                        break;
                } while (c < cs_limit);
            }
            else
            {
                // Letter bounds are exclusive. Radix 16 gives 'G' and 'g', so A–F and a–f are
                // digits worth 10–15. For "ff" this gives 15, then 15 + 16·15 = 255.
                var upperLimit = (char)('A' + (radix - 10));
                var lowerLimit = (char)('a' + (radix - 10));
                var anyDigit = false;
                while (true)
                {
                    int digit;
                    if (c >= '0' && c <= '9')
                        digit = c - '0';
                    else if (c >= 'A' && c < upperLimit)
                        digit = c - 'A' + 10;
                    else if (c >= 'a' && c < lowerLimit)
                        digit = c - 'a' + 10;
                    else
                        break;
                    anyDigit = true;
                    dv = digit + radix * dv;
                    if (++i >= s.Length)
                        break;
                    c = s[i];
                }
                // Catches a first character that is not a digit of the radix, such as "zz" in
                // radix 16, which gives NaN.
                if (!anyDigit)
                    return context.PushNaN();
            }
            return context.Push(isNeg ? -dv : dv);
        }

        private SwfData ParseFloatC(SwfContext context, ref CallArgs args)
        {
            if (args.Length <= 0)
                return context.PushNaN();
            SwfData m;
            m = args.Get(context, 0, out SwfData v);
            if (m != null)
                return context.PushNaNIfSilent(m);
            string s;
            m = v._ToString(context, out s);
            if (m != null)
                return context.PushNaNIfSilent(m);
            return context.Push(SwfContext.ToDouble(s));
        }

        /// <summary>
        /// Converts argument 0 to a string, using undefined's string form for a missing argument or
        /// a silent error. Uri.EscapeDataString then percent-encodes every character except ASCII
        /// letters, digits, '-', '.', '_' and '~', encoding non-ASCII characters as UTF-8 bytes; "a
        /// b" becomes "a%20b".
        /// </summary>
        private SwfData EscapeC(SwfContext context, ref CallArgs args)
        {
            string text;
            if (args.Length <= 0)
                text = Undefined.Instance._ToString(context.GlobalObject);
            else
            {
                var m = args.Get(context, 0, out SwfData o);
                if (m != null)
                {
                    if (!(m is SwfSilentError))
                        return m;
                    // a silent error is treated as undefined
                    text = Undefined.Instance._ToString(context.GlobalObject);
                }
                else
                {
                    m = o._ToString(context, out text);
                    if (m != null)
                    {
                        if (!(m is SwfSilentError))
                            return m;
                        // a silent error is treated as undefined
                        text = Undefined.Instance._ToString(context.GlobalObject);
                    }
                }
            }
            return context.Push(Uri.EscapeDataString(text));
        }

        /// <summary>
        /// Reads its argument the same way as EscapeC, then Uri.UnescapeDataString decodes %XX
        /// sequences as UTF-8 and leaves invalid sequences as they are; "a%20b" becomes "a b".
        /// </summary>
        private SwfData UnescapeD(SwfContext context, ref CallArgs args)
        {
            string text;
            if (args.Length <= 0)
                text = Undefined.Instance._ToString(context.GlobalObject);
            else
            {
                var m = args.Get(context, 0, out SwfData o);
                if (m != null)
                {
                    if (!(m is SwfSilentError))
                        return m;
                    // a silent error is treated as undefined
                    text = Undefined.Instance._ToString(context.GlobalObject);
                }
                else
                {
                    m = o._ToString(context, out text);
                    if (m != null)
                    {
                        if (!(m is SwfSilentError))
                            return m;
                        // a silent error is treated as undefined
                        text = Undefined.Instance._ToString(context.GlobalObject);
                    }
                }
            }
            return context.Push(Uri.UnescapeDataString(text));
        }

        #endregion

        #region Types

        internal sealed class BevelFilter : BasicConstructorFunction
        {
            public BevelFilter(ConstructInfoT i, Function p, Flash_Filters_BevelFilter m) : base(i, p, m, 0)
            {
            }
        }

        internal sealed class Color : ConstructorFunction
        {
            public Color(ConstructInfoT i, Function p, SwfColor m) : base(i, p, m, 1)
            {
            }

            /// <summary>
            /// Argument 0 must resolve through context.ToSprite to a sprite that has a
            /// PlaceObjectTag, and the new SwfColor is bound to that tag. A missing argument, a
            /// value that is not a sprite, or a sprite without a tag raises a TypeError. sprite is
            /// preset to null because the ?? skips ToSprite when fetching the argument fails.
            /// </summary>
            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                var count = args.Length;
                if (count <= 0)
                    return context.NewTypeErrorInNew(true, "Color");
                SwfSprite sprite = null;
                var r = args.Get(context, 0, out SwfData v) ?? context.ToSprite(v, out sprite);
                if (r != null)
                    return context.PushUndefinedIfSilent(r);
                if (sprite == null || sprite.PlaceObjectTag == null)
                    return context.NewTypeErrorInNew(true, "Color");
                return context.Push(new SwfColor(context.GlobalObject, sprite.PlaceObjectTag));
            }
        }

        internal sealed class Point : ConstructorFunction
        {
            /// <summary>
            /// Adds the static helpers distance, interpolate and polar to the constructor, with
            /// declared lengths 2, 3 and 2.
            /// </summary>
            public Point(ConstructInfoT i, Function p, Flash_Geom_Point m) : base(i, p, m, 2)
            {
                AddProperty("distance", new Function.DelegateFunction(i, p, distance, 2), PropertyAttributes.ExternalFixed);
                AddProperty("interpolate", new Function.DelegateFunction(i, p, interpolate, 3), PropertyAttributes.ExternalFixed);
                AddProperty("polar", new Function.DelegateFunction(i, p, polar, 2), PropertyAttributes.ExternalFixed);
            }

            /// <summary>
            /// x and y default to 0, and an undefined argument keeps the default, so new Point(3)
            /// gives (3, 0). y is only read when x converted without error. A silent error keeps
            /// the values read so far; any other error is returned.
            /// </summary>
            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                SwfData r, v;
                uint len;
                double x = 0, y = 0;
                len = args.Length;
                if (len > 0)
                {
                    r = args.Get(context, 0, out v);
                    if (v != SwfData.Undefined.Instance)
                        r = v.ToDouble(context, out x);
                    if (r == null && len > 1)
                    {
                        r = args.Get(context, 1, out v);
                        if (v != SwfData.Undefined.Instance)
                            r = v.ToDouble(context, out y);
                    }
                    if (!context.ErrorIsNullOrSilent(r))
                        return r;
                }
                return context.Push(new Flash_Geom_Point(context.GlobalObject, x, y));
            }
        }

        internal sealed class Date : Function
        {
            public Date(ConstructInfoT i, Function p, SwfData.Date m) : base(i, p, null, 0)
            {
                // Makes m the fixed prototype and points m's constructor back at this function.
                // UTC is attached as a static helper.
                ResetProperty("prototype", m, Object.PropertyAttributes.Fixed);
                m.AddProperty("constructor", this, Object.PropertyAttributes.External);
                AddProperty("UTC", new Function.DelegateFunction(i, p, d_utc, 2), PropertyAttributes.ExternalFixed);
            }

            public override int Length { get { return 0; } }

            /// <summary>
            /// Calling Date without new yields undefined.
            /// </summary>
            public override SwfData Call(SwfContext context, ref CallArgs args)
            {
                return context.PushUndefined();
            }

            /// <summary>
            /// With one argument, that argument is read as milliseconds from the Unix epoch in UTC.
            /// With two or more, they are read as local year, zero-based month, day, hours,
            /// minutes, seconds and milliseconds, each truncated to Int32. fin stays true only
            /// while each present argument converts, and the first failure stops reading the rest.
            /// Any failure, or any exception from DateTime, gives the current time.
            /// </summary>
            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                // fDate(year, month-0/11, md, h, m, s, ms)
                var fin = false;
                var year = 0;
                var month = 0;
                var md = 1;
                var h = 0;
                var m = 0;
                var s = 0;
                var ms = 0;
                var time = 0d;
                if (args.Length > 0)
                {
                    SwfData v;
                    if (args.Get(context, 0, out v) == null)
                    {
                        if (args.Length <= 1)
                            fin = v.ToDouble(context, out time) == null && !double.IsNaN(time) && !double.IsInfinity(time);
                        else
                            v.TryTruncateToInt32(context, out fin, out year);
                    }
                    if (fin && args.Length > 1)
                    {
                        fin = false;
                        if (args.Get(context, 1, out v) == null)
                            v.TryTruncateToInt32(context, out fin, out month);
                    }
                    if (fin && args.Length > 2)
                    {
                        fin = false;
                        if (args.Get(context, 2, out v) == null)
                            v.TryTruncateToInt32(context, out fin, out md);
                        if (!fin)
                            md = 1;
                    }
                    if (fin && args.Length > 3)
                    {
                        fin = false;
                        if (args.Get(context, 3, out v) == null)
                            v.TryTruncateToInt32(context, out fin, out h);
                    }
                    if (fin && args.Length > 4)
                    {
                        fin = false;
                        if (args.Get(context, 4, out v) == null)
                            v.TryTruncateToInt32(context, out fin, out m);
                    }
                    if (fin && args.Length > 5)
                    {
                        fin = false;
                        if (args.Get(context, 5, out v) == null)
                            v.TryTruncateToInt32(context, out fin, out s);
                    }
                    if (fin && args.Length > 6)
                    {
                        fin = false;
                        if (args.Get(context, 6, out v) == null)
                            v.TryTruncateToInt32(context, out fin, out ms);
                    }
                    if (fin)
                    {
                        try
                        {
                            System.DateTime d;
                            if (args.Length <= 1)
                                d = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(time);
                            else
                            {
                                // Years 0 to 99 map into the 1900s, so 5 becomes 1905. Other
                                // years, including negative ones, go to DateTime as given.
                                if (year >= 0 && year < 100)
                                    year += 1900;
                                // Script months run 0 to 11 and DateTime months run 1 to 12, so 11
                                // becomes 12. An out-of-range month, such as 12 becoming 13, or a
                                // day past the month's end makes DateTime throw, so there is no
                                // rollover. The catch below then falls back to the current time.
                                month = month + 1;
                                // The fields are interpreted as local time and the stored value is
                                // converted to UTC.
                                d = new System.DateTime(year, month, md, h, m, s, ms, DateTimeKind.Local).ToUniversalTime();
                            }
                            return context.Push(new SwfData.Date(context.GlobalObject, d));
                        }
                        catch
                        {
                        }
                    }
                }
                // Reached with no arguments, after a failed conversion, or after DateTime threw.
                return context.Push(new SwfData.Date(context.GlobalObject, System.DateTime.Now.ToUniversalTime()));
            }
        }

        internal sealed partial class Date_AbsoluteTime : Function
        {
            public Date_AbsoluteTime(ConstructInfoT i, Function p, SwfData.Object s) : base(i, p, null, 1)
            {
                ResetProperty("prototype", s, Object.PropertyAttributes.Fixed);
                s.AddProperty("constructor", this, Object.PropertyAttributes.External);
                AddProperty("secondsToString", new Function.DelegateFunction(i, p, secondsToString, 2), PropertyAttributes.ExternalFixed);
            }

            public override int Length { get { return 1; } }

            /// <summary>
            /// With no argument, or with null or undefined, this defers to New through a fresh
            /// CallArgs that carries no object, so a new plain Object results. Any other argument
            /// is converted with ToObject. Non-silent errors are returned; silent ones push
            /// undefined.
            /// </summary>
            public override SwfData Call(SwfContext context, ref CallArgs args)
            {
                // null or undefined creates a new object, anything else is converted to an object
                var n = new CallArgs(default, args.Args);
                if (args.Length <= 0)
                    return New(context, ref n);
                SwfData t, e;
                t = args.Get(context, 0, out e);
                if (t != null)
                    return context.PushUndefinedIfSilent(t);
                if (e == SwfData.Null.Instance || e == SwfData.Undefined.Instance)
                    return New(context, ref n);
                t = e.ToObject(context.GlobalObject, out Object obj);
                if (t != null)
                    return context.PushUndefinedIfSilent(t);
                return context.Push(obj);
            }

            /// <summary>
            /// If args.Object is set, that object is returned as it is. Otherwise argument 0 is
            /// converted with ToObject, and a new plain Object is used when there is no argument, a
            /// silent error, a failed conversion or a null result. A non-silent error from fetching
            /// the argument is returned.
            /// </summary>
            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                if (args.Object != null)
                    return context.Push(args.Object);
                if (args.Length <= 0)
                    return context.Push(new SwfData.Object(context.GlobalObject));
                SwfData t;
                var c = args.Get(context, 0, out t);
                if (c != null)
                {
                    if (!(c is SwfSilentError))
                        return c;
                    return context.Push(new SwfData.Object(context.GlobalObject));
                }
                Object d;
                c = t.ToObject(context.GlobalObject, out d);
                if (c == null && d != null)
                    return context.Push(d);
                else
                    return context.Push(new SwfData.Object(context.GlobalObject));
            }
        }

        internal sealed class StyleSheet : ConstructorFunction
        {
            public StyleSheet(ConstructInfoT i, Function p, TextField_StyleSheet m) : base(i, p, m, 0)
            {
            }

            /// <summary>
            /// Ignores all arguments and always pushes a new style sheet object.
            /// </summary>
            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                return context.Push(new TextField_StyleSheet(context.GlobalObject));
            }
        }

        internal sealed class ColorTransform : ConstructorFunction
        {
            public ColorTransform(ConstructInfoT i, Function p, Flash_Geom_ColorTransform m) : base(i, p, m, 0)
            {
            }

            /// <summary>
            /// Reads up to eight arguments in order: red, green, blue and alpha multipliers, which
            /// default to 1, then red, green, blue and alpha offsets, which default to 0. An
            /// undefined argument keeps its default. The nesting reads each argument only when the
            /// previous one converted without error, and a silent error keeps what was read so far.
            /// For example, new ColorTransform(1, 1, 1, 0.5) sets alphaMultiplier to 0.5 and leaves
            /// everything else at its default.
            /// </summary>
            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                SwfData r, v;
                Flash_Geom_ColorTransform n;
                uint len;
                double redMultiplier = 1, greenMultiplier = 1, blueMultiplier = 1, alphaMultiplier = 1;
                double redOffset = 0, greenOffset = 0, blueOffset = 0, alphaOffset = 0;
                len = args.Length;
                if (len > 0)
                {
                    r = args.Get(context, 0, out v);
                    if (v != SwfData.Undefined.Instance)
                        r = v.ToDouble(context, out redMultiplier);
                    if (r == null && len > 1)
                    {
                        r = args.Get(context, 1, out v);
                        if (v != SwfData.Undefined.Instance)
                            r = v.ToDouble(context, out greenMultiplier);
                        if (r == null && len > 2)
                        {
                            r = args.Get(context, 2, out v);
                            if (v != SwfData.Undefined.Instance)
                                r = v.ToDouble(context, out blueMultiplier);
                            if (r == null && len > 3)
                            {
                                r = args.Get(context, 3, out v);
                                if (v != SwfData.Undefined.Instance)
                                    r = v.ToDouble(context, out alphaMultiplier);
                                if (r == null && len > 4)
                                {
                                    r = args.Get(context, 4, out v);
                                    if (v != SwfData.Undefined.Instance)
                                        r = v.ToDouble(context, out redOffset);
                                    if (r == null && len > 5)
                                    {
                                        r = args.Get(context, 5, out v);
                                        if (v != SwfData.Undefined.Instance)
                                            r = v.ToDouble(context, out greenOffset);
                                        if (r == null && len > 6)
                                        {
                                            r = args.Get(context, 6, out v);
                                            if (v != SwfData.Undefined.Instance)
                                                r = v.ToDouble(context, out blueOffset);
                                            if (r == null && len > 7)
                                            {
                                                r = args.Get(context, 7, out v);
                                                if (v != SwfData.Undefined.Instance)
                                                    r = v.ToDouble(context, out alphaOffset);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (!context.ErrorIsNullOrSilent(r))
                        return r;
                }
                // Multipliers go on the diagonal M00..M33 and offsets go in row 4, M40..M43.
                n = new Flash_Geom_ColorTransform(context.GlobalObject);
                n.M00 = redMultiplier;
                n.M11 = greenMultiplier;
                n.M22 = blueMultiplier;
                n.M33 = alphaMultiplier;
                n.M40 = redOffset;
                n.M41 = greenOffset;
                n.M42 = blueOffset;
                n.M43 = alphaOffset;
                return context.Push(n);
            }
        }

        internal sealed class Array : Function
        {
            /// <summary>
            /// Besides the prototype link, the sort flag constants are distinct bits 1, 2, 4, 8 and
            /// 16, so they can be combined with OR; CASEINSENSITIVE | NUMERIC is 17.
            /// </summary>
            public Array(ConstructInfoT i, Function p, SwfData.Array m) : base(i, p, null, 0)
            {
                ResetProperty("prototype", m, Object.PropertyAttributes.Fixed);
                m.AddProperty("constructor", this, Object.PropertyAttributes.External);
                AddProperty("CASEINSENSITIVE", new Int32(1), PropertyAttributes.External);
                AddProperty("DESCENDING", new Int32(2), PropertyAttributes.External);
                AddProperty("UNIQUESORT", new Int32(4), PropertyAttributes.External);
                AddProperty("RETURNINDEXEDARRAY", new Int32(8), PropertyAttributes.External);
                AddProperty("NUMERIC", new Int32(16), PropertyAttributes.External);
            }

            public override int Length { get { return 0; } }

            /// <summary>
            /// Calling Array without new behaves like new, through a CallArgs that carries no
            /// object.
            /// </summary>
            public override SwfData Call(SwfContext context, ref CallArgs args)
            {
                var nb = new CallArgs(default, args.Args);
                return New(context, ref nb);
            }

            /// <summary>
            /// With no arguments the result is an empty array. With one argument, a number sets the
            /// length and anything else becomes the only element. With several arguments, each one
            /// becomes an element in order.
            /// </summary>
            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                // fArray(length) or fArray(x...)
                SwfData r;
                uint count;
                count = args.Length;
                if (count <= 0)
                    return context.Push(new SwfData.Array(context.GlobalObject));
                var o = new SwfData.Array(context.GlobalObject);
                SwfData v, t;
                if (count == 1)
                {
                    r = args.Get(context, 0, out v);
                    if (r != null)
                    {
                        if (!(r is SwfSilentError))
                            return r;
                        // A silent error on the single argument yields an empty array.
                        return context.Push(o);
                    }
                    // Only a primitive SwfData.Number counts as a length. Any other single value
                    // is stored under SwfData.String2_zero with length 1.
                    if (!(v is SwfData.Number n))
                    {
                        o.SetProperty(SwfData.String2_zero, v);
                        o.Length = 1;
                        return context.Push(o);
                    }
                    // The number must be an exact unsigned 32-bit integer. 3 gives length 3, while
                    // 2.5 or -1 cannot equal any uint and so raise a RangeError.
                    var i = n.ToUInt32();
                    if (i != n.ToDouble(context.GlobalObject))
                        return context.NewRangeErrorInNew(true, "Invalid array length");
                    o.Length = i;
                    return context.Push(o);
                }
                else
                {
                    // The invariant format keeps the index keys as plain decimal digits regardless
                    // of the current culture.
                    var indexEnum = System.Globalization.NumberFormatInfo.InvariantInfo;
                    uint cout = 0;
                    for (uint bout = 0; bout < count; bout++)
                    {
                        r = args.Get(context, bout, out t);
                        // A silent error does not stop the loop: the value is still stored and the
                        // index advances, so later arguments keep their positions.
                        if (!context.ErrorIsNullOrSilent(r))
                            return r;
                        o.SetProperty(cout.ToString(indexEnum), t);
                        cout++;
                    }
                    o.Length = cout;
                    return context.Push(o);
                }
            }
        }

        internal sealed class ExternalInterface : Function
        {
            /// <summary>
            /// Uses p itself as the prototype and sets p's constructor to this function. Both
            /// calling it and constructing with it yield undefined.
            /// </summary>
            public ExternalInterface(ConstructInfoT i, Function p) : base(i, p, null, 0)
            {
                ResetProperty("prototype", p, Object.PropertyAttributes.Fixed);
                p.AddProperty("constructor", this, Object.PropertyAttributes.External);
            }

            public override int Length { get { return 0; } }

            public override SwfData Call(SwfContext context, ref CallArgs args)
            {
                return context.PushUndefined();
            }

            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                return context.PushUndefined();
            }
        }

        internal sealed class SharedObject : BasicConstructorFunction
        {
            public SharedObject(ConstructInfoT i, Function p, SwfData.SwfXML m) : base(i, p, m, 1)
            {
            }
        }

        internal sealed class ColorMatrixFilter : BasicConstructorFunction
        {
            public ColorMatrixFilter(ConstructInfoT i, Function p, Flash_Filters_BlurFilter m) : base(i, p, m, 0)
            {
            }
        }

        internal sealed class BitmapData : BasicConstructorFunction
        {
            public BitmapData(ConstructInfoT i, Function p, Flash_Display_BitmapData m) : base(i, p, m, 0)
            {
            }
        }

        internal sealed class String : Function
        {
            public String(ConstructInfoT i, Function p, StringObject m) : base(i, p, null, 1)
            {
                ResetProperty("prototype", m, Object.PropertyAttributes.Fixed);
                m.AddProperty("constructor", this, Object.PropertyAttributes.External);
                AddProperty("fromCharCode", new Function.DelegateFunction(i, p, fromCharCode, 0), PropertyAttributes.External);
            }

            public override int Length { get { return 1; } }

            /// <summary>
            /// Returns a primitive string. No argument, or a silent error, gives the empty string.
            /// </summary>
            public override SwfData Call(SwfContext context, ref CallArgs args)
            {
                if (args.Length <= 0)
                    return context.PushEmptyString();
                string s = null;
                var r = args.Get(context, 0, out SwfData v) ?? v._ToString(context, out s);
                if (r != null)
                    return context.PushEmptyStringIfSilent(r);
                return context.Push(s);
            }

            /// <summary>
            /// Wraps the converted text in a StringObject. text starts empty, so no argument gives
            /// an empty string object. Non-silent errors are returned.
            /// </summary>
            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                var text = "";
                if (args.Length > 0)
                {
                    var r = args.Get(context, 0, out SwfData v) ?? v._ToString(context, out text);
                    if (!context.ErrorIsNullOrSilent(r))
                        return r;
                }
                return context.Push(new StringObject(context.GlobalObject, text));
            }
        }

        internal sealed class TextFormat : ConstructorFunction
        {
            public TextFormat(ConstructInfoT i, Function p, SwfData.TextFormat m) : base(i, p, m, 0)
            {
            }

            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                // Initialize reads the constructor arguments into the new format object before it
                // is pushed.
                var n = new SwfData.TextFormat(context.GlobalObject);
                n.Initialize(context, ref args);
                return context.Push(n);
            }
        }

        internal sealed partial class Matrix : ConstructorFunction
        {
            public Matrix(ConstructInfoT i, Function p, Flash_Geom_Matrix m) : base(i, p, m, 0)
            {
            }
        }

        #endregion
    }
}
