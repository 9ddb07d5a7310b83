/*
 * Implements part of the script runtime for this Flash engine: the Stage scale-mode, aspect-ratio
 * and listener members, the primitive string value and its StringObject wrapper, prototype objects
 * for strings, colors and errors, the Math object, and a base class for native errors. Native
 * handlers share one pattern: each takes the SwfContext and CallArgs, fetches arguments with
 * args.Get, converts them, and either returns a non-null error object or pushes a result through
 * the context. Errors travel as returned SwfData values rather than exceptions, so every step
 * checks for a non-null result before continuing. Each prototype is built once by a static factory
 * that creates a private sealed subclass, and that subclass registers DelegateFunction properties
 * bound to handler methods. A primitive String becomes an object through ToObject, which builds a
 * StringObject linked to the global string prototype and constructor.
 */
namespace WebAlvetor.FlashEngine
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using WebAlvetor.FlashEngine.Execution;

    abstract partial class SwfData : SwfFreeData
    {
        public sealed partial class Stage : Function
        {
            /// <summary>
            /// Setter for the stage scale mode. With no arguments it changes nothing and pushes
            /// undefined; otherwise it converts the first argument to a string and maps it onto a
            /// ScaleMode value.
            /// </summary>
            private SwfData ScaleMode_set(SwfContext context, ref CallArgs args)
            {
                if (args.Length <= 0) return context.PushUndefined();

                string newValue = null;
                SwfData arg0;
                SwfData err;
                // The ?? chain runs the string conversion only when fetching the argument
                // succeeded, so err holds whichever step failed first and newValue stays null in
                // that case.
                err = args.Get(context, 0, out arg0)
                    ?? arg0._ToString(context, out newValue);
                // On any error scaleMode is left unchanged and the error goes to
                // PushUndefinedIfSilent.
                if (err != null) return context.PushUndefinedIfSilent(err);

                // Exact-case names are matched first. Any other text falls through to the
                // case-insensitive matching below, and text that matches nothing selects ShowAll.
                switch (newValue)
                {
                    case "showAll": scaleMode = ScaleMode.ShowAll; break;
                    case "noBorder": scaleMode = ScaleMode.NoBorder; break;
                    case "exactFit": scaleMode = ScaleMode.ExactFit; break;
                    case "noScale": scaleMode = ScaleMode.NoScale; break;
                    default:
                        // The longest mode names in lowercase, "noborder" and "exactfit", have 8
                        // characters, so longer text cannot match and skips lowercasing. For
                        // example, "NOSCALE" has 7 characters, lowercases to "noscale" and selects
                        // NoScale, while "no-border" has 9 and selects ShowAll.
                        if (newValue.Length <= 8)
                        {
                            switch (newValue.ToLowerInvariant())
                            {
                                case "noborder": scaleMode = ScaleMode.NoBorder; break;
                                case "exactfit": scaleMode = ScaleMode.ExactFit; break;
                                case "noscale": scaleMode = ScaleMode.NoScale; break;
                                // "showall" in any casing also ends here, so it still selects
                                // ShowAll.
                                default: scaleMode = ScaleMode.ShowAll; break;
                            }
                        }
                        else
                        {
                            scaleMode = ScaleMode.ShowAll;
                        }
                        break;
                }
                return context.PushUndefined();
            }

            /// <summary>
            /// Pushes the stored rbd flag without reading any arguments.
            /// </summary>
            private SwfData MaintainAspectRatio_get(SwfContext context, ref CallArgs args)
            {
                return context.Push(rbd);
            }

            /// <summary>
            /// Setter for rbd. A missing argument is treated as undefined and stores undefined's
            /// boolean conversion, while a supplied argument stores its own ToBoolean result.
            /// </summary>
            private SwfData MaintainAspectRatio_set(SwfContext context, ref CallArgs args)
            {
                if (args.Length <= 0)
                {
                    rbd = Undefined.Instance.ToBoolean();
                    return context.PushUndefined();
                }

                SwfData arg0;
                SwfData err = args.Get(context, 0, out arg0);
                // If the argument cannot be fetched, rbd keeps its previous value.
                if (err != null) return context.PushUndefinedIfSilent(err);

                rbd = arg0.ToBoolean();
                return context.PushUndefined();
            }

            /// <summary>
            /// Registers the first argument as a stage listener and pushes undefined in every
            /// outcome. Values that are not Object instances are ignored without an error.
            /// </summary>
            private SwfData AddListener(SwfContext context, ref CallArgs args)
            {
                if (args.Length <= 0) return context.PushUndefined();

                SwfData arg0;
                SwfData err = args.Get(context, 0, out arg0);
                if (err != null) return context.PushUndefinedIfSilent(err);

                Object listener = arg0 as Object;
                if (listener == null) return context.PushUndefined();

                if (listeners == null)
                {
                    // The list is created on the first registration, so listeners stays null until
                    // an object has been added.
                    listeners = new List<Object>(1);
                }

                // List.Add does not check for duplicates, so adding the same object twice gives
                // two entries, and one RemoveListener call removes only one of them.
                listeners.Add(listener);
                return context.PushUndefined();
            }

            /// <summary>
            /// Removes a listener and pushes true only if an entry was removed. A missing argument,
            /// a non-object argument or an empty or never-created list pushes false.
            /// </summary>
            private SwfData RemoveListener(SwfContext context, ref CallArgs args)
            {
                if (args.Length <= 0) return context.Push(false);

                SwfData arg0;
                SwfData err = args.Get(context, 0, out arg0);
                if (err != null)
                {
                    // A silent error becomes a pushed false, the same result as a failed removal;
                    // any other error is returned to the caller unchanged.
                    return (err is SwfSilentError ? context.Push(false) : err);
                }

                Object listener = arg0 as Object;
                if (listener == null || listeners == null || listeners.Count <= 0)
                {
                    return context.Push(false);
                }

                // List.Remove removes only the first matching entry and reports whether it found
                // one, which becomes the pushed boolean.
                return context.Push(listeners.Remove(listener));
            }
        }

        /// <summary>
        /// Primitive string value. Its conversions read Value directly, and the context-taking
        /// overloads always return null, which callers treat as no error.
        /// </summary>
        public sealed class String : Primitive
        {
            /// <summary>
            /// Public and mutable. Every conversion below reads it at call time.
            /// </summary>
            public string Value;
            
            public String() { }
            
            public String(string v) { Value = v; }

            /// <summary>
            /// One shared instance, returned to every caller that uses it.
            /// </summary>
            public static readonly String Empty = new String(string.Empty);

            /// <summary>
            /// Builds a new String on every access, so callers never share the instance.
            /// </summary>
            public static String Version { get { return new String("Version SyvoZo ActionScript 10.0 r179"); } }

            /// <summary>
            /// Produces a quoted, escaped form of Value for display. For example, the text a"b
            /// followed by a newline becomes "a\"b\n" with the surrounding quotes included, and an
            /// empty Value becomes "".
            /// </summary>
            public override string ToString()
            {
                StringBuilder builder = new StringBuilder("\"");
                int startIndex = 0;
                char[] charsToEscape = { '\a', '\b', '\t', '\r', '\v', '\f', '\n', '\0', '"', '\\' };
                // Each pass copies the run of plain characters up to the next escapable character,
                // writes that character's escape sequence, and resumes one position after it. The
                // loop exits only through the return when no escapable character remains.
                while (true)
                {
                    int index = Value.IndexOfAny(charsToEscape, startIndex);
                    if (index < 0)
                    {
                        // Copies the tail after the last escape, if there is one, before the
                        // closing quote is added.
                        if (Value.Length > startIndex)
                        {
                            builder.Append(Value, startIndex, Value.Length - startIndex);
                        }
                        builder.Append('"');
                        return builder.ToString();
                    }
                    if (index > startIndex)
                    {
                        builder.Append(Value, startIndex, index - startIndex);
                    }
                    // Every character in charsToEscape has a case here, so each match writes
                    // exactly one escape sequence.
                    switch (Value[index])
                    {
                        case '\a': builder.Append("\\a"); break;
                        case '\b': builder.Append("\\b"); break;
                        case '\t': builder.Append("\\t"); break;
                        case '\r': builder.Append("\\r"); break;
                        case '\v': builder.Append("\\v"); break;
                        case '\f': builder.Append("\\f"); break;
                        case '\n': builder.Append("\\n"); break;
                        case '\0': builder.Append("\\0"); break;
                        case '"': builder.Append("\\\""); break;
                        case '\\': builder.Append("\\\\"); break;
                    }
                    startIndex = index + 1;
                }
            }

            public override SwfDataType DataType { get { return SwfDataType.String; } }

            /// <summary>
            /// Builds a new String on every access.
            /// </summary>
            public override String TypeName { get { return new String("string"); } }
            
            /// <summary>
            /// Only the empty string is false, so "0" and "false" both convert to true.
            /// </summary>
            public override bool ToBoolean()
            {
                return (Value.Length > 0);
            }
            
            public override string _ToString(GlobalObject global)
            {
                return Value;
            }
            
            public override double ToDouble(GlobalObject global)
            {
                return SwfContext.ToDouble(Value);
            }
            
            /// <summary>
            /// Converts through int and then casts. In the default unchecked context a negative
            /// result wraps around, so "-1" gives 4294967295.
            /// </summary>
            public override uint ToUInt32()
            {
                return (uint)SwfContext.ToInt32(Value);
            }
            
            /// <summary>
            /// The cast keeps only the low 16 bits of the int, so "65537" gives 1 and "-1" gives
            /// 65535.
            /// </summary>
            public override ushort ToUInt16()
            {
                return (ushort)SwfContext.ToInt32(Value);
            }
            
            public override int ToInt32()
            {
                return SwfContext.ToInt32(Value);
            }
           
            public override bool TryToInteger(out int outV)
            {
                return SwfContext.TryToInteger(Value, out outV);
            }

            public override bool TryTruncateToInt32(out int outV)
            {
                return SwfContext.TryTruncateToInt32(Value, out outV);
            }

            /// <summary>
            /// String conversion cannot fail, so this returns null and passes Value out unchanged.
            /// </summary>
            public override SwfData _ToString(SwfContext context, out string outV)
            {
                outV = Value;
                return null;
            }

            public override SwfData ToDouble(SwfContext context, out double outV)
            {
                outV = SwfContext.ToDouble(Value);
                return null;
            }

            public override SwfData ToInt32(SwfContext context, out int outV)
            {
                outV = SwfContext.ToInt32(Value);
                return null;
            }

            /// <summary>
            /// The context overloads delegate to the same SwfContext helpers as the global-only
            /// versions, so both forms give the same numbers.
            /// </summary>
            public override SwfData TryToInteger(SwfContext context, out bool outSuccessful, out int outV)
            {
                outSuccessful = SwfContext.TryToInteger(Value, out outV);
                return null;
            }

            public override SwfData TryTruncateToInt32(SwfContext context, out bool outSuccessful, out int outV)
            {
                outSuccessful = SwfContext.TryTruncateToInt32(Value, out outV);
                return null;
            }

            /// <summary>
            /// Creates a new wrapper on each call, so wrapping the same primitive twice gives two
            /// distinct objects with the same Value.
            /// </summary>
            public override SwfData ToObject(GlobalObject global, out Object outV)
            {
                outV = new StringObject(global, Value);
                return null;
            }
        }

        public partial class StringObject : Object
        {
            /// <summary>
            /// Wrapped text. The length property is set from it once in the constructor.
            /// </summary>
            public string Value;

            /// <summary>
            /// Used for prototype objects: Value starts empty and length starts at zero.
            /// </summary>
            protected StringObject(ConstructInfoT info, Object prototype, Function constructor)
                : base(info, prototype, constructor)
            {
                Value = string.Empty;
				// length cannot be enumerated, deleted or written from script. Because it is fixed
				// when the object is constructed, assigning the Value field later does not update
				// it.
				AddProperty("length", Int32.Zero, PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
            }

            /// <summary>
            /// Links the wrapper to the global string prototype and constructor, so instances find
            /// the methods registered by NewStringPrototypeT.
            /// </summary>
            public StringObject(GlobalObject global, string v)
                : base(global.ConstructInfo, global.StringPrototype, global.StringConstructor)
            {
                Value = v;
                AddProperty("length", new Int32(v.Length), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
            }

            public static StringObject NewStringPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
            {
                // Builds the one prototype object that holds the string methods. It needs the
                // function prototype for the method objects and the object prototype as its own
                // parent.
                StringObject prototype = new NewStringPrototypeT(info, funcPrototype, objectPrototype);
                return prototype;
            }
            sealed class NewStringPrototypeT : StringObject
            {
                /// <summary>
                /// Passes null as the constructor, because the prototype is created before a string
                /// constructor exists to link.
                /// </summary>
                public NewStringPrototypeT(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
                    : base(info, objectPrototype, null)
                {
                    // The string methods carry only DontEnum, so unlike the Math and color members
                    // a script can overwrite or delete them.
                    AddProperty("charAt", new Function.DelegateFunction(info, funcPrototype, CharAtMethod, 0), PropertyAttributes.DontEnum);
                    AddProperty("charCodeAt", new Function.DelegateFunction(info, funcPrototype, CharCodeAtMethod, 0), PropertyAttributes.DontEnum);
                    AddProperty("lastIndexOf", new Function.DelegateFunction(info, funcPrototype, LastIndexOfMethod, 0), PropertyAttributes.DontEnum);
                    AddProperty("toLowerCase", new Function.DelegateFunction(info, funcPrototype, ToLowerCaseMethod, 0), PropertyAttributes.DontEnum);
                    AddProperty("toString", new Function.DelegateFunction(info, funcPrototype, ToStringMethod, 0), PropertyAttributes.DontEnum);
                    AddProperty("substring", new Function.DelegateFunction(info, funcPrototype, SubstringMethod, 2), PropertyAttributes.DontEnum);
                    AddProperty("substr", new Function.DelegateFunction(info, funcPrototype, SubstrMethod, 2), PropertyAttributes.DontEnum);
                    AddProperty("slice", new Function.DelegateFunction(info, funcPrototype, SliceMethod, 2), PropertyAttributes.DontEnum);
                    AddProperty("indexOf", new Function.DelegateFunction(info, funcPrototype, IndexOfMethod, 2), PropertyAttributes.DontEnum);
                    AddProperty("split", new Function.DelegateFunction(info, funcPrototype, SplitMethod, 2), PropertyAttributes.DontEnum);
                    // The splice entry is added only when IdentifierComparer treats the two names
                    // as different. When it treats them as equal, a second AddProperty call for
                    // the same name is skipped.
                    if (!IdentifierComparer.Equals("split", "splice"))
                    {
                        AddProperty("splice", new Function.DelegateFunction(info, funcPrototype, SplitMethod, 2), PropertyAttributes.DontEnum);
                    }
                    AddProperty("toUpperCase", new Function.DelegateFunction(info, funcPrototype, ToUpperCaseMethod, 2), PropertyAttributes.DontEnum);
                    AddProperty("concat", new Function.DelegateFunction(info, funcPrototype, ConcatMethod, 0), PropertyAttributes.DontEnum);
                    AddProperty("valueOf", new Function.DelegateFunction(info, funcPrototype, ValueOfMethod, 0), PropertyAttributes.DontEnum);
                }
            }

            public override string Class { get { return "String"; } }
        }

        public partial class SwfColor : Object
        {
            /// <summary>
            /// Placement tag this color object was created for, kept for the handlers on the color
            /// prototype.
            /// </summary>
            SwfPlaceObjectBaseTag _placeTag;

            protected SwfColor(ConstructInfoT info, Object prototype, Function constructor) : base(info, prototype, constructor)
            {
            }

            /// <summary>
            /// Instance constructor, linked to the global color prototype and constructor.
            /// </summary>
            public SwfColor(GlobalObject global, SwfPlaceObjectBaseTag placeTag)
                : base(global.ConstructInfo, global.SwfColorPrototype, global.SwfColorConstructor)
            {
                _placeTag = placeTag;
            }

            public static SwfColor NewSwfColorPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
            {
                SwfColor prototype = new NewSwfColorT(info, funcPrototype, objectPrototype);
                return prototype;
            }

            sealed class NewSwfColorT : SwfColor
            {
                /// <summary>
                /// The four color methods are read-only, non-deletable and hidden from enumeration,
                /// so script cannot replace them on the prototype.
                /// </summary>
                public NewSwfColorT(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
                    : base(info, objectPrototype, null)
                {
                    AddProperty("setRGB", new Function.DelegateFunction(info, funcPrototype, SetRGBMethod, 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                    AddProperty("getRGB", new Function.DelegateFunction(info, funcPrototype, GetRGBMethod, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                    AddProperty("getTransform", new Function.DelegateFunction(info, funcPrototype, GetTransformMethod, 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                    AddProperty("setTransform", new Function.DelegateFunction(info, funcPrototype, SetTransformMethod, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                }
            }
        }

        public partial class SwfError : Object
        {
            protected SwfError(ConstructInfoT info, Object prototype, Function constructor)
                : base(info, prototype, constructor)
            {
            }

            /// <summary>
            /// Instance constructor. It adds no own name or message, so instances read both from
            /// the error prototype until properties are added to them.
            /// </summary>
            public SwfError(GlobalObject global)
                : base(global.ConstructInfo, global.SwfErrorPrototype, global.SwfErrorConstructor)
            {
            }

            public static SwfError NewSwfErrorPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
            {
                SwfError prototype = new NewSwfErrorT(info, funcPrototype, objectPrototype);
                return prototype;
            }

            sealed class NewSwfErrorT : SwfError
            {
                public NewSwfErrorT(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
                    : base(info, objectPrototype, null)
                {
                    // Defaults used by every error instance that has no own name or message.
                    AddProperty("name", new String("Error"), PropertyAttributes.DontEnum);
                    AddProperty("message", new String("Error"), PropertyAttributes.DontEnum);
                    AddProperty("toString", new Function.DelegateFunction(info, funcPrototype, ToStringMethod, 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                }
            }

            public override string Class { get { return "Error"; } }
        }

        /// <summary>
        /// The Math object, modelled as a Function whose constants and methods are all read-only,
        /// non-deletable and non-enumerable properties. Every handler converts its arguments to
        /// double and pushes a double result, or on failure passes the error to PushNaNIfSilent.
        /// </summary>
        public sealed class SwfMath : SwfData.Function
        {
            public SwfMath(GlobalObject global) : base(global, 0)
            {
                // Both e and its logarithms use the same literal, so E, LOG2E and LOG10E are
                // computed from one value.
                AddProperty("E", new Double(2.718281828459045), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("LN10", new Double(Math.Log(10)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("LN2", new Double(Math.Log(2)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("LOG2E", new Double(Math.Log(2.718281828459045, 2)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("LOG10E", new Double(Math.Log10(2.718281828459045)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("PI", new Double(Math.PI), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("SQRT1_2", new Double(Math.Sqrt(0.5)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("SQRT2", new Double(Math.Sqrt(2)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                // The shared construction info and function prototype are read once and reused for
                // every method object below.
                CallMethod function = Abs;
                ConstructInfoT constructInfo = global.ConstructInfo;
                var functionPrototype = global.FunctionPrototype;
                AddProperty("abs", new DelegateFunction(constructInfo, functionPrototype, function, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("acos", new DelegateFunction(constructInfo, functionPrototype, Acos, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("asin", new DelegateFunction(constructInfo, functionPrototype, Asin, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("atan", new DelegateFunction(constructInfo, functionPrototype, Atan, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("atan2", new DelegateFunction(constructInfo, functionPrototype, Atan2, 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("ceil", new DelegateFunction(constructInfo, functionPrototype, Ceil, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("cos", new DelegateFunction(constructInfo, functionPrototype, Cos, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("exp", new DelegateFunction(constructInfo, functionPrototype, Exp, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("floor", new DelegateFunction(constructInfo, functionPrototype, Floor, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("log", new DelegateFunction(constructInfo, functionPrototype, Log, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("max", new DelegateFunction(constructInfo, functionPrototype, Max, 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("min", new DelegateFunction(constructInfo, functionPrototype, Min, 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("pow", new DelegateFunction(constructInfo, functionPrototype, Pow, 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("random", new DelegateFunction(constructInfo, functionPrototype, NextRandom, 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("round", new DelegateFunction(constructInfo, functionPrototype, Round, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("sin", new DelegateFunction(constructInfo, functionPrototype, Sin, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("sqrt", new DelegateFunction(constructInfo, functionPrototype, Sqrt, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
                AddProperty("tan", new DelegateFunction(constructInfo, functionPrototype, Tan, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
            }

            public override string Class { get { return "Math"; } }
            public override int Length { get { return 0; } }
            
            /// <summary>
            /// Calling Math as a function always yields a TypeError and does not run any method.
            /// </summary>
            public override SwfData Call(SwfContext context, ref CallArgs args)
            {
                return context.NewTypeErrorIn(true, "Math");
            }

            /// <summary>
            /// Using Math with new also yields a TypeError, so Math is only a holder for its
            /// properties.
            /// </summary>
            public override SwfData New(SwfContext context, ref CallArgs args)
            {
                return context.NewTypeErrorInNew(true, "Math");
            }

            /// <summary>
            /// Reads the first argument as a double. A missing argument counts as undefined and
            /// uses undefined's numeric conversion, and extra arguments are ignored.
            /// </summary>
            private SwfData GetArgument(SwfContext context, ref CallArgs args, out double outV)
            {
                if (args.Length <= 0)
                {
                    outV = Undefined.Instance.ToDouble(context.GlobalObject);
                    return null;
                }
                SwfData value;
                SwfData swfData = args.Get(context, 0, out value);
                if (swfData != null)
                {
                    // outV must be assigned before returning, so failures set 0, which callers
                    // ignore because they check the returned error first.
                    outV = 0d;
                    return swfData;
                }
                return value.ToDouble(context, out outV);
            }

            /// <summary>
            /// Reads the first two arguments as doubles in order. Each missing argument counts as
            /// undefined, and the second is not fetched when the first fails.
            /// </summary>
            private SwfData GetArguments(SwfContext context, ref CallArgs args, out double outX, out double outY)
            {
                uint length = args.Length;
                if (length <= 0)
                {
                    // With no arguments both outputs get undefined's numeric conversion.
                    outY = outX = Undefined.Instance.ToDouble(context.GlobalObject);
                    return null;
                }
                SwfData value;
                SwfData swfData = args.Get(context, 0, out value);
                if (swfData != null)
                {
                    outX = 0d;
                    outY = 0d;
                    return swfData;
                }
                swfData = value.ToDouble(context, out outX);
                if (swfData != null)
                {
                    outY = 0d;
                    return swfData;
                }
                // With exactly one argument, only the second output falls back to undefined's
                // conversion.
                if (length <= 1)
                {
                    outY = Undefined.Instance.ToDouble(context.GlobalObject);
                    return null;
                }
                swfData = args.Get(context, 1, out value);
                if (swfData != null)
                {
                    outY = 0d;
                    return swfData;
                }
                return value.ToDouble(context, out outY);
            }

            SwfData Abs(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Abs(value));
            }

            SwfData Acos(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Acos(value));
            }

            SwfData Asin(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Asin(value));
            }

            SwfData Atan(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Atan(value));
            }

            SwfData Atan2(SwfContext context, ref CallArgs args)
            {
                double x, y;
                SwfData err = GetArguments(context, ref args, out x, out y);
                if (err != null) return context.PushNaNIfSilent(err);

                // Passes the first script argument as Math.Atan2's first parameter and the second
                // as its second.
                return context.Push(Math.Atan2(x, y));
            }

            SwfData Ceil(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Ceiling(value));
            }

            SwfData Cos(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Cos(value));
            }

            SwfData Exp(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Exp(value));
            }

            SwfData Floor(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Floor(value));
            }

            SwfData Log(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                // The branches spell out each case: a positive number uses Math.Log, zero
                // (including negative zero, which compares equal) gives negative infinity, and
                // negative numbers or NaN fail both comparisons and give NaN.
                return context.Push(value > 0 ? Math.Log(value) : value == 0 ? double.NegativeInfinity : double.NaN);
            }

            /// <summary>
            /// Pushes the largest converted argument. With no arguments the result is negative
            /// infinity, the same value used as the starting point.
            /// </summary>
            SwfData Max(SwfContext context, ref CallArgs args)
            {
                SwfData arg;
                uint length = args.Length;
                if (length <= 0) return context.Push(Double.NegativeInfinity);

                double result = double.NegativeInfinity;
                uint index = 0;
                // Arguments are read and converted strictly left to right, and the first failure
                // stops the loop, so later arguments are never converted.
                do
                {
                    double value;
                    SwfData err = args.Get(context, index, out arg);
                    if (err != null) return context.PushNaNIfSilent(err);

                    err = arg.ToDouble(context, out value);
                    if (err != null) return context.PushNaNIfSilent(err);

                    // Math.Max returns NaN when either input is NaN, and the result then stays NaN
                    // for the rest of the loop. For example, (3, "7") gives 7, while (3, "x")
                    // gives NaN if "x" converts to NaN.
                    result = Math.Max(result, value);
                    index++;
                } while (index < length);
                return context.Push(result);
            }

            /// <summary>
            /// Mirror image of Max: positive infinity is both the empty-call result and the
            /// starting value, and each argument lowers the result through Math.Min.
            /// </summary>
            SwfData Min(SwfContext context, ref CallArgs args)
            {
                SwfData arg;
                uint length = args.Length;
                if (length <= 0) return context.Push(Double.PositiveInfinity);

                double result = double.PositiveInfinity;
                uint index = 0;
                do
                {
                    double value;
                    SwfData err = args.Get(context, index, out arg);
                    if (err != null) return context.PushNaNIfSilent(err);

                    err = arg.ToDouble(context, out value);
                    if (err != null) return context.PushNaNIfSilent(err);

                    result = Math.Min(result, value);
                    index++;
                } while (index < length);
                return context.Push(result);
            }

            SwfData Pow(SwfContext context, ref CallArgs args)
            {
                double x, y;
                SwfData err = GetArguments(context, ref args, out x, out y);
                if (err != null) return context.PushNaNIfSilent(err);

                // Math.Pow receives the first script argument as the base and the second as the
                // exponent.
                return context.Push(Math.Pow(x, y));
            }

            /// <summary>
            /// Ignores every argument. The value comes from the Random instance held by the
            /// context, so each context keeps its own sequence, and Random.NextDouble always
            /// returns a number from 0 up to, but not including, 1.
            /// </summary>
            SwfData NextRandom(SwfContext context, ref CallArgs args)
            {
                return context.Push(context.Random.NextDouble());
            }

            SwfData Round(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                // Halves round upward, toward positive infinity. For example, 2.5 becomes 3 and
                // -2.5 becomes -2.
                return context.Push(Math.Floor(value + 0.5));
            }

            SwfData Sin(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Sin(value));
            }

            SwfData Sqrt(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Sqrt(value));
            }

            SwfData Tan(SwfContext context, ref CallArgs args)
            {
                double value;
                SwfData err = GetArgument(context, ref args, out value);
                if (err != null) return context.PushNaNIfSilent(err);

                return context.Push(Math.Tan(value));
            }
        }

        /// <summary>
        /// Base for built-in error kinds. The name and message are stored twice: once as fields for
        /// the C# ToString and once as own properties that hide the defaults on the error
        /// prototype.
        /// </summary>
        public abstract class SwfNativeError : SwfError
        {
            string _message;
            string _name;

            public SwfNativeError(GlobalObject global, string message, string name)
                : base(global)
            {
                _message = message;
                _name = name;
                // These own properties carry only DontEnum, so a script can change or delete them,
                // and deleting one exposes the prototype's default again.
                AddProperty("name", new String(name), PropertyAttributes.DontEnum);
                AddProperty("message", new String(message), PropertyAttributes.DontEnum);
            }

            /// <summary>
            /// Uses the constructor-time fields, so changing name or message from script does not
            /// change this output. For example, name "TypeError" with message "x" gives "TypeError:
            /// x".
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}: {1}", _name, _message);
            }
        }
    }
}
