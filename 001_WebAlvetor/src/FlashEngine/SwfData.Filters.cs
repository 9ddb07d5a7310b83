/*
 * Connects script-visible state to native engine objects: the property of a display clip, the
 * number value and a family of bitmap-filter objects. Each display accessor resolves the clip from
 * args.Object, reads and converts the first argument, writes the clip property and pushes
 * undefined; a non-null SwfData from any step is returned at once as the call's outcome. Filter
 * lists move between script arrays and native ISwfFilter arrays through
 * Flash_Filters_BitmapFilter.ToObject and ToFilter. Filter classes derive from FilterBase, whose
 * Clone builds a fresh instance through the object's own constructor and fills it with Assign.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    #region class SwfData
    abstract partial class SwfData : SwfFreeData
    {
        #region class DisplayProperties
        public static partial class DisplayProperties
        {
            /// <summary>
            /// Resolves the display clip from the call's this-object and writes the property only
            /// when the argument reader reports a value through hasValue. A missing value leaves
            /// the current setting untouched. When the argument reader returns a non-null SwfData,
            /// that value goes through PushUndefinedIfSilent and nothing is written. A non-display
            /// this-object yields a type error before any argument is read.
            /// </summary>
            private static SwfData SetHighQuality(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                bool hasValue;
                int intV;
                var returnV = GetArgument(context, ref args, out hasValue, out intV);
                if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                if (hasValue) displayObject.Property_HighQuality = intV;
                return context.PushUndefined();
            }
            /// <summary>
            /// Pushes undefined rather than a default when the clip reports that it lacks the
            /// focus-rect property, so scripts can tell "not present" from false.
            /// </summary>
            private static SwfData GetFocusRect(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                if (!displayObject.HasProperty_FocusRect) return context.PushUndefined();
                return context.Push(displayObject.Property_FocusRect);
            }
            /// <summary>
            /// Unlike SetHighQuality, this setter has no hasValue flag: whatever boolean the
            /// argument reader leaves in boolV is assigned whenever the reader returns null.
            /// </summary>
            private static SwfData SetFocusRect(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                bool boolV;
                var returnV = GetArgument(context, ref args, out boolV);
                if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                displayObject.Property_FocusRect = boolV;
                return context.PushUndefined();
            }
            /// <summary>
            /// Pushes undefined when the clip does not carry a sound buffer time; otherwise it
            /// pushes the stored double.
            /// </summary>
            private static SwfData GetSoundBufTime(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                if (!displayObject.HasProperty_SoundBufTime) return context.PushUndefined();
                return context.Push(displayObject.Property_SoundBufTime);
            }
            /// <summary>
            /// Converts the first argument to double and assigns it unconditionally once conversion
            /// succeeds; a conversion result other than null aborts before the clip is touched.
            /// </summary>
            private static SwfData SetSoundBufTime(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                double doubleV;
                var returnV = GetArgument(context, ref args, out doubleV);
                if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                displayObject.Property_SoundBufTime = doubleV;
                return context.PushUndefined();
            }
            /// <summary>
            /// Quality is pushed with no HasProperty check, so every display clip answers with its
            /// stored string.
            /// </summary>
            private static SwfData GetQuality(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                return context.Push(displayObject.Property_Quality);
            }
            /// <summary>
            /// Stores whatever string the argument reader produced; no validation against a list of
            /// quality names happens here.
            /// </summary>
            private static SwfData SetQuality(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                string stringV;
                var returnV = GetArgument(context, ref args, out stringV);
                if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                displayObject.Property_Quality = stringV;
                return context.PushUndefined();
            }
            /// <summary>
            /// The mouse X coordinate is pushed with no presence check, like Quality.
            /// </summary>
            private static SwfData GetXMouse(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                return context.Push(displayObject.Property_XMouse);
            }
            /// <summary>
            /// Assigns the converted double to the clip's mouse X property after a successful
            /// argument read; on a failed read the property stays as it was.
            /// </summary>
            private static SwfData SetXMouse(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                double doubleV;
                var returnV = GetArgument(context, ref args, out doubleV);
                if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                displayObject.Property_XMouse = doubleV;
                return context.PushUndefined();
            }
            /// <summary>
            /// Mirrors GetXMouse for the vertical coordinate.
            /// </summary>
            private static SwfData GetYMouse(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                return context.Push(displayObject.Property_YMouse);
            }
            /// <summary>
            /// Mirrors SetXMouse for the vertical coordinate.
            /// </summary>
            private static SwfData SetYMouse(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                double doubleV;
                var returnV = GetArgument(context, ref args, out doubleV);
                if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                displayObject.Property_YMouse = doubleV;
                return context.PushUndefined();
            }
            /// <summary>
            /// Pushes undefined when the clip has no blend mode set; otherwise it pushes the stored
            /// string.
            /// </summary>
            private static SwfData GetBlendMode(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                if (!displayObject.HasProperty_BlendMode) return context.PushUndefined();
                return context.Push(displayObject.Property_BlendMode);
            }
            /// <summary>
            /// The blend mode string is stored as given; this method makes no check of its value.
            /// </summary>
            private static SwfData SetBlendMode(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                string stringV;
                var returnV = GetArgument(context, ref args, out stringV);
                if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                displayObject.Property_BlendMode = stringV;
                return context.PushUndefined();
            }
            /// <summary>
            /// Builds a new script Array from the clip's native filter list. Each element is stored
            /// under its decimal index name formatted with the invariant culture, so the keys are
            /// "0", "1", ... regardless of the current culture. Each element is wrapped by
            /// ToObject, which returns the same script object when the native filter already is
            /// one. A null native list yields an empty array; a clip without the property yields
            /// undefined.
            /// </summary>
            private static SwfData GetFilters(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                if (!displayObject.HasProperty_Filters) return context.PushUndefined();
                var array = new Array(context.GlobalObject);
                var filters = displayObject.Property_Filters;
                if (filters != null)
                {
                    var count = (uint)filters.Length;
                    for (var index = 0u; index < count; index++)
                    {
                        array.SetProperty(index.ToString(NumberFormatInfo.InvariantInfo), Flash_Filters_BitmapFilter.ToObject(context.GlobalObject, filters[(int)index]));
                    }
                    // Length is set once after the loop to the element count, e.g. 3 for three
                    // filters.
                    array.Length = count;
                }
                return context.Push((SwfData)array);
            }
            /// <summary>
            /// Reads an array-like script object and replaces the clip's filter list with the
            /// native filters found in it. Calling it with no arguments, or with a value that is
            /// not an Object, leaves the clip unchanged and pushes undefined. Elements that
            /// ToFilter cannot convert are dropped, so [blur, 5, glow] stores two filters. A failed
            /// read at any index returns early, before Property_Filters is assigned, so a partial
            /// list is never stored.
            /// </summary>
            private static SwfData SetFilters(SwfContext context, ref CallArgs args)
            {
                var displayObject = GetDisplayClip(args.Object);
                if (displayObject == null) return context.NewTypeErrorInMember(true, "", "");
                if (args.Length <= 0) return context.PushUndefined();
                SwfData value;
                var returnV = args.Get(context, 0, out value);
                if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                var arrayObject = value as Object;
                if (arrayObject != null)
                {
                    var length = 0u;
                    Object owner;
                    // The element count comes from the value that Get returns for the name passed
                    // here, converted with ToUInt32; the ?? chain runs the conversion only when
                    // Get succeeded.
                    returnV = arrayObject.Get(context, arrayObject, "", out value, out owner) ?? value.ToUInt32(context, out length);
                    if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                    // A null list marks a clip that does not support filters; the elements are
                    // still read below, so a failing read still ends the call.
                    System.Collections.Generic.List<ISwfFilter> filters = displayObject.SupportsProperty_Filters ? new System.Collections.Generic.List<ISwfFilter>() : null;
                    for (var index = 0u; index < length; index++)
                    {
                        returnV = arrayObject.Get(context, arrayObject, index.ToString(NumberFormatInfo.InvariantInfo), out value, out owner);
                        if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                        if (filters != null)
                        {
                            var filter = Flash_Filters_BitmapFilter.ToFilter(value as Object);
                            if (filter != null) filters.Add(filter);
                        }
                    }
                    if (filters != null)
                    {
                        // The list is copied to a fresh array, so later changes to the script
                        // array do not reach the clip.
                        displayObject.Property_Filters = filters.ToArray();
                    }
                }
                return context.PushUndefined();
            }

            /// <summary>
            /// One display property of the getProperty/setProperty tables: its name, getter and
            /// setter.
            /// Auto layout lets the runtime order the fields. The struct is not meant for interop
            /// or a fixed memory layout.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            internal struct PropertyEntry
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public string Name;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public SwfData.Function.CallMethod Getter;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public SwfData.Function.CallMethod Setter;

                /// <summary>
                /// Fills all three fields; any of them may be null, since no check is made here.
                /// </summary>
                public PropertyEntry(string name, SwfData.Function.CallMethod getter, SwfData.Function.CallMethod setter)
                {
                    Name = name;
                    Getter = getter;
                    Setter = setter;
                }
            }
        }
        #endregion
        #region class Double
        /// <summary>
        /// Script number backed by a mutable double field, with the conversions the interpreter
        /// needs for arithmetic, comparison and string building.
        /// </summary>
        public sealed class Double : Number
        {
            public Double() { }
            public Double(double v) { Value = v; }

            /// <summary>
            /// Formats with .NET's default culture-sensitive formatting, unlike _ToString, which
            /// goes through SwfContext._ToString for script-visible text.
            /// </summary>
            public override string ToString()
            {
                return Value.ToString();
            }

            #region static readonly SwfData.Double _
            /// <summary>
            /// Shared instances for the special values; since Value is a public field, these
            /// objects are shared by every user of them.
            /// </summary>
            public static readonly Double NaN = new Double(System.Double.NaN);
            public static readonly Double PositiveInfinity = new Double(System.Double.PositiveInfinity);
            public static readonly Double NegativeInfinity = new Double(System.Double.NegativeInfinity);
            #endregion

            #region Value
            public double Value;
            #endregion
            #region object overrides
            public override SwfDataType DataType { get { return SwfDataType.Double; } }
            #endregion
            #region SwfData.Number overrides
            /// <summary>
            /// Zero and NaN are false; -0.0 is also false because it compares equal to 0.
            /// </summary>
            public override bool ToBoolean() { return (Value != 0 && !System.Double.IsNaN(Value)); }
            public override string _ToString(SwfData.GlobalObject global) { return SwfContext._ToString(Value); }
            public override double ToDouble(SwfData.GlobalObject global) { return Value; }
            /// <summary>
            /// Goes through SwfContext.ToInt32 and reinterprets the int's bits as unsigned, so an
            /// int result of -1 becomes 4294967295.
            /// </summary>
            public override uint ToUInt32() { return (uint)SwfContext.ToInt32(Value); }
            /// <summary>
            /// Keeps only the low 16 bits of the ToInt32 result, so an int of 65537 becomes 1.
            /// </summary>
            public override ushort ToUInt16() { return (ushort)SwfContext.ToInt32(Value); }
            public override int ToInt32() { return SwfContext.ToInt32(Value); }
            public override bool TryToInteger(out int outV) { return SwfContext.TryToInteger(Value, out outV); }
            public override bool TryTruncateToInt32(out int outV) { return SwfContext.TryTruncateToInt32(Value, out outV); }

            /// <summary>
            /// The context overloads never fail for a double: each writes its out value and returns
            /// null, which callers read as success.
            /// </summary>
            public override SwfData _ToString(SwfContext context, out string outV) { outV = SwfContext._ToString(Value); return null; }
            public override SwfData ToDouble(SwfContext context, out double outV) { outV = Value; return null; }
            public override SwfData ToInt32(SwfContext context, out int outV) { outV = SwfContext.ToInt32(Value); return null; }
            public override SwfData TryToInteger(SwfContext context, out bool outSuccessful, out int outV) { outSuccessful = SwfContext.TryToInteger(Value, out outV); return null; }
            public override SwfData TryTruncateToInt32(SwfContext context, out bool outSuccessful, out int outV) { outSuccessful = SwfContext.TryTruncateToInt32(Value, out outV); return null; }

            /// <summary>
            /// Boxes the value into a new NumberObject each time, so two calls produce two distinct
            /// wrapper objects.
            /// </summary>
            public override SwfData ToObject(SwfData.GlobalObject global, out SwfData.Object outV) { outV = new NumberObject(global, Value); return null; }
            #endregion
        }
        #endregion
        #region class FilterBase
        /// <summary>
        /// Base for script filter classes; FilterT names the concrete subclass itself, which lets
        /// Assign and Clone work with the exact type without casts.
        /// </summary>
        public abstract class FilterBase<FilterT> : Object where FilterT : FilterBase<FilterT>
        {
            /// <summary>
            /// Copies every filter setting from v into this instance; Clone calls it on the freshly
            /// constructed object.
            /// </summary>
            protected abstract void Assign(FilterT v);

            protected FilterBase(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor)
                : base(info, prototype, constructor)
            { }

            /// <summary>
            /// Implements clone() for a filter class. It checks that the this-object wraps a native
            /// FilterT and calls the object's own constructor with no arguments, which leaves the
            /// new object on the context stack. Peek rather than pop keeps that object there as the
            /// call's result. If the new object is not a FilterT, it is popped and a type error
            /// follows unless PopDiscard itself returns a value. On success the source's settings
            /// are copied in and null is returned.
            /// </summary>
            protected static SwfData Clone(SwfContext context, ref CallArgs args, string className)
            {
                var source = Object.GetNativeObject<FilterT>(args.Object);
                if (source == null) return context.NewTypeErrorInMember(true, "", className, "clone");
                var noArgs = default(CallArgs);
                var returnV = args.Object.Constructor.New(context, ref noArgs);
                if (returnV != null) return returnV;
                SwfData created;
                returnV = context.Peek(out created);
                if (returnV != null) return returnV;
                var target = Object.GetNativeObject<FilterT>(created as Object);
                if (target == null) return context.PopDiscard() ?? context.NewTypeErrorInMember(true, "", className, "clone");
                target.Assign(source);
                return null;
            }
        }
        #endregion
        #region class Flash_Display_BitmapData
        /// <summary>
        /// Script-side BitmapData object bound to the global BitmapData prototype and constructor.
        /// </summary>
        public class Flash_Display_BitmapData : Object
        {
            protected Flash_Display_BitmapData(ConstructInfoT info, Object prototype, Function constructor) : base(info, prototype, constructor) { }
            public Flash_Display_BitmapData(SwfData.GlobalObject global) : base(global.ConstructInfo, global.Flash_Display_BitmapDataPrototype, global.Flash_Display_BitmapDataConstructor) { }

            /// <summary>
            /// Creates the shared prototype object, whose own prototype is objectPrototype and
            /// whose constructor is null.
            /// </summary>
            public static Flash_Display_BitmapData NewBitmapDataPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype)
            {
                return new BitmapDataPrototype(info, funcPrototype, objectPrototype);
            }
            internal sealed class BitmapDataPrototype : SwfData.Flash_Display_BitmapData
            {
                public BitmapDataPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype) : base(info, objectPrototype, null) { }
            }
        }
        #endregion
        #region class Flash_Filters_BevelFilter
        public partial class Flash_Filters_BevelFilter : SwfData.FilterBase<Flash_Filters_BevelFilter>, ISwfBevelFilter, ISwfBorderFilter, ISwfColoredFilter, ISwfFilter
        {
            /// <summary>
            /// Used for the prototype instance, where the constructor is passed as null.
            /// </summary>
            protected Flash_Filters_BevelFilter(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor)
                : base(info, prototype, constructor)
            { }

            /// <summary>
            /// Script-facing defaults: 4-pixel blur in both directions, strength 1, quality 1, a
            /// 45-degree angle, distance 4 and inner type. The highlight is white and both alphas
            /// are fully opaque. ShadowColor and Knockout keep their type defaults of 0 and false.
            /// </summary>
            public Flash_Filters_BevelFilter(SwfData.GlobalObject global)
                : base(global.ConstructInfo, global.Flash_Filters_BevelFilterPrototype, global.Flash_Filters_BevelFilterConstructor)
            {
                BlurX = 4;
                BlurY = 4;
                Strength = 1;
                Quality = 1;
                Angle = 45;
                Distance = 4;
                Type = SwfBitmapFilterType.Inner;
                ShadowAlpha = 1;
                HighlightColor = 0xffffff;
                HighlightAlpha = 1;
            }
            /// <summary>
            /// Wraps a native SwfBevelFilter by copying its settings into script units. The angle
            /// goes from fixed-point radians to degrees, and each colour is split into a 24-bit RGB
            /// number plus an alpha fraction.
            /// </summary>
            public Flash_Filters_BevelFilter(SwfData.GlobalObject global, SwfBevelFilter v)
                : base(global.ConstructInfo, global.Flash_Filters_BevelFilterPrototype, global.Flash_Filters_BevelFilterConstructor)
            {
                var i = (ISwfBevelFilter)v;
                BlurX = i.BlurX;
                BlurY = i.BlurY;
                Strength = i.Strength;
                Quality = i.Quality;
                Knockout = i.Knockout;
                // Divides the raw fixed-point value by the raw value of one and by pi, then
                // multiplies by 180. A raw angle equal to Fixed32.One.RawInt32, which is 1 radian,
                // becomes 180 / pi, about 57.3 degrees.
                Angle = (v.Angle.RawInt32 * 180) / (Fixed32.One.RawInt32 * Math.PI);
                Distance = i.Distance;
                Type = i.Type;
                // Masking with 0xffffff keeps only red, green and blue; the alpha byte is handled
                // separately on the next line.
                ShadowColor = (uint)(v.ShadowColor.ToArgb() & 0xffffff);
                // Alpha byte to fraction: 255 gives 1.0 and 128 gives about 0.502.
                ShadowAlpha = v.ShadowColor.A / 255d;
                HighlightColor = (uint)(v.HighlightColor.ToArgb() & 0xffffff);
                HighlightAlpha = v.HighlightColor.A / 255d;
            }

            /// <summary>
            /// Builds the bevel prototype that carries the script accessors and clone().
            /// </summary>
            public static Flash_Filters_BevelFilter NewBevelFilterPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype)
            {
                return new BevelFilterPrototype(info, funcPrototype, objectPrototype);
            }
            internal sealed partial class BevelFilterPrototype : SwfData.Flash_Filters_BevelFilter
            {
                /// <summary>
                /// Registers one accessor pair per filter setting with HideExternal, plus clone as
                /// a zero-argument native function with NoMask. These members live on the
                /// prototype, so instances reach them through the prototype chain.
                /// </summary>
                public BevelFilterPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype) : base(info, objectPrototype, null)
                {
                    AddProperty("angle", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetAngle), new SwfData.Function.CallMethod(SetAngle)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("blurX", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetBlurX), new SwfData.Function.CallMethod(SetBlurX)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("blurY", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetBlurY), new SwfData.Function.CallMethod(SetBlurY)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("distance", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetDistance), new SwfData.Function.CallMethod(SetDistance)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("highlightAlpha", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetHighlightAlpha), new SwfData.Function.CallMethod(SetHighlightAlpha)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("highlightColor", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetHighlightColor), new SwfData.Function.CallMethod(SetHighlightColor)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("shadowAlpha", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetShadowAlpha), new SwfData.Function.CallMethod(SetShadowAlpha)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("shadowColor", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetShadowColor), new SwfData.Function.CallMethod(SetShadowColor)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("knockout", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetKnockout), new SwfData.Function.CallMethod(SetKnockout)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("quality", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetQuality), new SwfData.Function.CallMethod(SetQuality)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("strength", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetStrength), new SwfData.Function.CallMethod(SetStrength)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("type", new SwfMemberData.Property(info, funcPrototype, new SwfData.Function.CallMethod(GetFilterType), new SwfData.Function.CallMethod(SetFilterType)), SwfData.Object.PropertyAttributes.HideExternal);
                    AddProperty("clone", new SwfData.Function.DelegateFunction(info, funcPrototype, new SwfData.Function.CallMethod(CloneBevelFilter), 0), SwfData.Object.PropertyAttributes.NoMask);
                }
            }

            /// <summary>
            /// Returns the native bevel filter behind a script object, using the generic lookup in
            /// Object.
            /// </summary>
            public static Flash_Filters_BevelFilter GetNativeObject(SwfData.Object obj)
            {
                return Object.GetNativeObject<Flash_Filters_BevelFilter>(obj);
            }

            SwfFilterType ISwfFilter.FilterType { get { return SwfFilterType.Bevel; } }
            public double BlurX { get; set; }
            public double BlurY { get; set; }
            public double Strength { get; set; }
            public int Quality { get; set; }
            public bool Knockout { get; set; }
            public double Angle { get; set; }
            /// <summary>
            /// Stored in degrees for scripts and exposed in radians to the renderer: 45 becomes pi
            /// / 4, about 0.785.
            /// </summary>
            double ISwfBorderFilter.Angle { get { return (Angle * Math.PI) / 180; } }
            public double Distance { get; set; }
            public SwfBitmapFilterType Type { get; set; }
            public uint ShadowColor { get; set; }
            /// <summary>
            /// Passes the stored number as-is; the renderer reads opacity from ShadowAlpha255
            /// rather than from this colour.
            /// </summary>
            Argb ISwfBevelFilter.ShadowColor { get { return Argb.FromArgb((int)ShadowColor); } }
            public double ShadowAlpha { get; set; }
            /// <summary>
            /// Scales the 0-to-1 fraction back to the 0-to-255 range, so 0.5 gives 127.5 with no
            /// rounding.
            /// </summary>
            double ISwfBevelFilter.ShadowAlpha255 { get { return (ShadowAlpha * 255); } }
            public uint HighlightColor { get; set; }
            Argb ISwfBevelFilter.HighlightColor { get { return Argb.FromArgb((int)HighlightColor); } }
            public double HighlightAlpha { get; set; }
            double ISwfBevelFilter.HighlightAlpha255 { get { return (HighlightAlpha * 255); } }

            /// <summary>
            /// Copies every settable bevel field, so a clone matches its source in all twelve
            /// properties.
            /// </summary>
            protected override void Assign(Flash_Filters_BevelFilter v)
            {
                BlurX = v.BlurX;
                BlurY = v.BlurY;
                Strength = v.Strength;
                Quality = v.Quality;
                Knockout = v.Knockout;
                Angle = v.Angle;
                Distance = v.Distance;
                Type = v.Type;
                ShadowColor = v.ShadowColor;
                ShadowAlpha = v.ShadowAlpha;
                HighlightColor = v.HighlightColor;
                HighlightAlpha = v.HighlightAlpha;
            }
        }
        #endregion
        #region class Flash_Filters_BitmapFilter
        public partial class Flash_Filters_BitmapFilter : Object
        {
            protected Flash_Filters_BitmapFilter(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor)
                : base(info, prototype, constructor)
            { }

            /// <summary>
            /// Plain BitmapFilter object bound to the global prototype and constructor; ToObject
            /// also uses it to wrap native filters that have no dedicated class.
            /// </summary>
            public Flash_Filters_BitmapFilter(SwfData.GlobalObject global)
                : base(global.ConstructInfo, global.Flash_Filters_BitmapFilterPrototype, global.Flash_Filters_BitmapFilterContructor)
            { }

            /// <summary>
            /// Shared setter helper that converts the first argument to double and stores it in
            /// outV only after conversion succeeds. A failed read leaves outV untouched and hands
            /// the result to PushUndefinedIfSilent. With no arguments, outV gets undefined's double
            /// conversion.
            /// </summary>
            internal static SwfData SetDoubleReturn(SwfContext context, ref CallArgs args, ref double outV)
            {
                if (args.Length > 0)
                {
                    var tmpV = 0d;
                    SwfData result;
                    var returnV = args.Get(context, 0, out result) ?? result.ToDouble(context, out tmpV);
                    if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                    outV = tmpV;
                    return context.PushUndefined();
                }
                else { outV = Undefined.Instance.ToDouble(context.GlobalObject); return context.PushUndefined(); }
            }
            /// <summary>
            /// Same flow as SetDoubleReturn with an Int32 conversion; with no arguments, outV gets
            /// undefined's Int32 conversion.
            /// </summary>
            internal static SwfData SetInt32Return(SwfContext context, ref CallArgs args, ref int outV)
            {
                if (args.Length > 0)
                {
                    var tmpV = 0; 
                    SwfData result;
                    var returnV = args.Get(context, 0, out result) ?? result.ToInt32(context, out tmpV);
                    if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                    outV = tmpV;
                    return context.PushUndefined();
                }
                else { outV = Undefined.Instance.ToInt32(); return context.PushUndefined(); }
            }
            /// <summary>
            /// Same flow with a UInt32 conversion; a missing argument stores undefined's UInt32
            /// conversion.
            /// </summary>
            internal static SwfData SetUInt32Return(SwfContext context, ref CallArgs args, ref uint outV)
            {
                if (args.Length > 0)
                {
                    var tmpV = 0u;
                    SwfData result;
                    var returnV = args.Get(context, 0, out result) ?? result.ToUInt32(context, out tmpV);
                    if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                    outV = tmpV;
                    return context.PushUndefined();
                }
                else { outV = Undefined.Instance.ToUInt32(); return context.PushUndefined(); }
            }
            /// <summary>
            /// Boolean conversion cannot fail here, so the only early exit is a failed argument
            /// read; a missing argument stores undefined's boolean value.
            /// </summary>
            internal static SwfData SetBoolReturn(SwfContext context, ref CallArgs args, ref bool outV)
            {
                if (args.Length > 0)
                {
                    SwfData result;
                    var returnV = args.Get(context, 0, out result);
                    if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                    outV = result.ToBoolean();
                    return context.PushUndefined();
                }
                else { outV = Undefined.Instance.ToBoolean(); return context.PushUndefined(); }
            }

            /// <summary>
            /// Maps the enum back to its script string; any value outside the three known names
            /// yields undefined.
            /// </summary>
            internal static SwfData GetTypeReturn(SwfContext context, ref CallArgs args, SwfBitmapFilterType type)
            {
                switch (type)
                {
                case SwfBitmapFilterType.Inner: return context.Push("inner");
                case SwfBitmapFilterType.Outer: return context.Push("outer");
                case SwfBitmapFilterType.Full: return context.Push("full");
                default: return context.PushUndefined();
                }
            }
            /// <summary>
            /// Matches the exact string first; on a miss it lower-cases once and tries again, then
            /// gives up. "INNER" matches on the second pass, while "Outside" is longer than five
            /// characters and fails without lowering. Returns false with outV unchanged when
            /// nothing matches.
            /// </summary>
            internal static bool SetType(string stringV, ref SwfBitmapFilterType outV)
            {
                for(var wasLowered = false; ;wasLowered = true)
                {
                    switch (stringV)
                    {
                    case "inner": { outV = SwfBitmapFilterType.Inner; break; }
                    case "outer": outV = SwfBitmapFilterType.Outer; break;
                    case "full": outV = SwfBitmapFilterType.Full; break;
                    default: { if (!wasLowered && stringV.Length <= 5 /* "inner".Length: lower case cannot be longer than anything else */) { wasLowered = true; stringV = stringV.ToLowerInvariant(); continue; } return false; }
                    }
                    break;
                }
                return true;
            }

            /// <summary>
            /// Converts the first argument to a string and feeds it to SetType. An unrecognised
            /// name leaves the filter's type as it was, because SetType's result is ignored.
            /// Calling with no arguments also changes nothing.
            /// </summary>
            internal static SwfData SetTypeReturn(SwfContext context, ref CallArgs args, ref SwfBitmapFilterType outV)
            {
                if (args.Length <= 0) return context.PushUndefined();
                SwfData tmpValue;
                string stringV = null;
                var returnV = args.Get(context, 0, out tmpValue) ?? tmpValue._ToString(context, out stringV);
                if (returnV != null) return context.PushUndefinedIfSilent(returnV);
                SetType(stringV, ref outV);
                return context.PushUndefined();
            }

            internal sealed partial class BitmapFilterPrototype : SwfData.Flash_Filters_BitmapFilter
            {
                /// <summary>
                /// The BitmapFilter prototype exposes only clone, registered as a zero-argument
                /// native function.
                /// </summary>
                public BitmapFilterPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype) : base(info, objectPrototype, null)
                {
                    AddProperty("clone", new SwfData.Function.DelegateFunction(info, funcPrototype, new SwfData.Function.CallMethod(CloneBitmapFilter), 0), SwfData.Object.PropertyAttributes.NoMask);
                }
            }

            public static Flash_Filters_BitmapFilter NewBitmapFilterPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype)
            {
                return new BitmapFilterPrototype(info, funcPrototype, objectPrototype);
            }
            /// <summary>
            /// Returns the same script object when the native filter already is one, so identity is
            /// preserved across get/set round trips. Other filters are wrapped in the class
            /// matching FilterType; each cast assumes the filter's FilterType matches its concrete
            /// type. Unknown kinds go into a plain BitmapFilter that keeps the native filter in
            /// Filter.
            /// </summary>
            public static Object ToObject(SwfData.GlobalObject global, ISwfFilter filter)
            {
                var objectV = filter as Object;
                if (objectV != null) return objectV;
                switch (filter.FilterType)
                {
                case SwfFilterType.DropShadow: return new Flash_Filters_DropShadowFilter(global, (SwfDropShadowFilter)filter);
                case SwfFilterType.Blur: return new Flash_Filters_BlurFilter(global, (SwfBlurFilter)filter);
                case SwfFilterType.Glow: return new Flash_Filters_GlowFilter(global, (SwfGlowFilter)filter);
                case SwfFilterType.Bevel: return new Flash_Filters_BevelFilter(global, (SwfBevelFilter)filter);
                default: return new Flash_Filters_BitmapFilter(global) { Filter = filter };
                }
            }
            /// <summary>
            /// Inverse of ToObject: prefers a native ISwfFilter behind the object, then the Filter
            /// field of a plain wrapper. Returns null for anything else, which SetFilters treats as
            /// "skip".
            /// </summary>
            public static ISwfFilter ToFilter(Object obj)
            {
                var nativeInterface = Object.GetNativeInterface<ISwfFilter>(obj);
                if (nativeInterface != null) return nativeInterface;
                var bitmapObj = obj as Flash_Filters_BitmapFilter;
                if (bitmapObj != null) return bitmapObj.Filter;
                return null;
            }
            /// <summary>
            /// Native filter carried by a plain BitmapFilter wrapper; ToFilter returns it as is.
            /// </summary>
            public ISwfFilter Filter;
        }
        #endregion
        #region class Flash_Filters_BlurFilter
        public partial class Flash_Filters_BlurFilter : SwfData.FilterBase<Flash_Filters_BlurFilter>, ISwfBlurFilter, ISwfFilter
        {
            /// <summary>
            /// Backing fields for the blur settings.
            /// </summary>
            private double blurX;
            private double blurY;
            private int quality;

            protected Flash_Filters_BlurFilter(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor)
                : base(info, prototype, constructor)
            { }

            /// <summary>
            /// Script defaults: a 4-pixel blur in both directions at quality 1.
            /// </summary>
            public Flash_Filters_BlurFilter(SwfData.GlobalObject global)
                : base(global.ConstructInfo, global.Flash_Filters_BlurFilterPrototype, global.Flash_Filters_BlurFilterConstructor)
            {
                blurX = 4;
                blurY = 4;
                quality = 1;
            }
            /// <summary>
            /// Copies the native blur settings through the ISwfBlurFilter view, with no unit
            /// changes.
            /// </summary>
            public Flash_Filters_BlurFilter(SwfData.GlobalObject global, SwfBlurFilter v)
                : base(global.ConstructInfo, global.Flash_Filters_BlurFilterPrototype, global.Flash_Filters_BlurFilterConstructor)
            {
                var i = (ISwfBlurFilter)v;
                blurX = i.BlurX;
                blurY = i.BlurY;
                quality = i.Quality;
            }
        }
        #endregion
    }
    #endregion
}
