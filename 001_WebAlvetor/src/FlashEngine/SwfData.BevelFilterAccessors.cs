/*
 * Script accessors and clone methods of the bevel filter. Each accessor first looks up the native
 * filter behind args.Object with GetNativeObject; if there is none, getters and setters give
 * undefined and nothing is written. Getters push the native value, widening the uint colours and
 * the int quality to double, and pass the filter type through BitmapFilter's GetTypeReturn.
 * Setters all follow one pattern: they copy the current native value into a local and pass it by
 * ref, with the call's arguments, to the matching BitmapFilter Set*Return helper. Then they store
 * the local back and return the helper's result. The base filter's clone is defined here as well.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal abstract partial class SwfData
    {
        public partial class Flash_Filters_BevelFilter
        {
            // The accessors of the script properties: each works on the native filter behind the
            // object it is called on; an object without one reads as undefined and ignores writes.

            private static SwfData GetAngle(SwfContext context, ref CallArgs args)
            {
                // A null result means the object has no native filter behind it, and the getter
                // pushes undefined instead of a number.
                var filter = GetNativeObject(args.Object);
                return filter == null ? context.PushUndefined() : context.Push(filter.Angle);
            }

            private static SwfData SetAngle(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                // The local starts as the current angle, so if SetDoubleReturn leaves it
                // untouched, the store below writes the same angle back.
                double value = filter.Angle;
                SwfData result = Flash_Filters_BitmapFilter.SetDoubleReturn(context, ref args, ref value);
                // The store runs whatever the helper returned, so the filter ends up holding the
                // local's final value; the helper's result, error or not, goes straight to the
                // caller.
                filter.Angle = value;
                return result;
            }

            private static SwfData GetBlurX(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                return filter == null ? context.PushUndefined() : context.Push(filter.BlurX);
            }

            private static SwfData SetBlurX(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                // BlurX and BlurY are separate native fields, so this setter leaves BlurY
                // unchanged.
                double value = filter.BlurX;
                SwfData result = Flash_Filters_BitmapFilter.SetDoubleReturn(context, ref args, ref value);
                filter.BlurX = value;
                return result;
            }

            private static SwfData GetBlurY(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                return filter == null ? context.PushUndefined() : context.Push(filter.BlurY);
            }

            private static SwfData SetBlurY(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                double value = filter.BlurY;
                SwfData result = Flash_Filters_BitmapFilter.SetDoubleReturn(context, ref args, ref value);
                filter.BlurY = value;
                return result;
            }

            private static SwfData GetDistance(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                return filter == null ? context.PushUndefined() : context.Push(filter.Distance);
            }

            private static SwfData SetDistance(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                double value = filter.Distance;
                SwfData result = Flash_Filters_BitmapFilter.SetDoubleReturn(context, ref args, ref value);
                filter.Distance = value;
                return result;
            }

            private static SwfData GetHighlightAlpha(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                // The alpha is pushed as stored, with no scaling or clamping in this accessor.
                return filter == null ? context.PushUndefined() : context.Push(filter.HighlightAlpha);
            }

            private static SwfData SetHighlightAlpha(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                double value = filter.HighlightAlpha;
                SwfData result = Flash_Filters_BitmapFilter.SetDoubleReturn(context, ref args, ref value);
                filter.HighlightAlpha = value;
                return result;
            }

            private static SwfData GetHighlightColor(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                // The native colour is a uint; the cast pushes it as a script number, so 0xFFFFFF
                // reads as 16777215.
                return filter == null ? context.PushUndefined() : context.Push((double)filter.HighlightColor);
            }

            private static SwfData SetHighlightColor(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                uint value = filter.HighlightColor;
                // Colours go through the uint helper rather than the double one, so the native
                // field only ever receives a uint, and converting the argument is left to
                // SetUInt32Return.
                SwfData result = Flash_Filters_BitmapFilter.SetUInt32Return(context, ref args, ref value);
                filter.HighlightColor = value;
                return result;
            }

            private static SwfData GetShadowAlpha(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                return filter == null ? context.PushUndefined() : context.Push(filter.ShadowAlpha);
            }

            private static SwfData SetShadowAlpha(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                double value = filter.ShadowAlpha;
                SwfData result = Flash_Filters_BitmapFilter.SetDoubleReturn(context, ref args, ref value);
                filter.ShadowAlpha = value;
                return result;
            }

            private static SwfData GetShadowColor(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                // The shadow colour mirrors the highlight colour: a uint widened to double when
                // read and written through SetUInt32Return.
                return filter == null ? context.PushUndefined() : context.Push((double)filter.ShadowColor);
            }

            private static SwfData SetShadowColor(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                uint value = filter.ShadowColor;
                SwfData result = Flash_Filters_BitmapFilter.SetUInt32Return(context, ref args, ref value);
                filter.ShadowColor = value;
                return result;
            }

            private static SwfData GetKnockout(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                // Knockout is a bool and is pushed as a script boolean, not as a number.
                return filter == null ? context.PushUndefined() : context.Push(filter.Knockout);
            }

            private static SwfData SetKnockout(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                bool value = filter.Knockout;
                // SetBoolReturn works on a bool local, so the native Knockout field never receives
                // a number.
                SwfData result = Flash_Filters_BitmapFilter.SetBoolReturn(context, ref args, ref value);
                filter.Knockout = value;
                return result;
            }

            private static SwfData GetQuality(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                // Quality is an int, cast to double for the push like the colours.
                return filter == null ? context.PushUndefined() : context.Push((double)filter.Quality);
            }

            private static SwfData SetQuality(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                int value = filter.Quality;
                // The int helper writes into an int local, so Quality can only receive a whole
                // number.
                SwfData result = Flash_Filters_BitmapFilter.SetInt32Return(context, ref args, ref value);
                filter.Quality = value;
                return result;
            }

            private static SwfData GetStrength(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                return filter == null ? context.PushUndefined() : context.Push(filter.Strength);
            }

            private static SwfData SetStrength(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                double value = filter.Strength;
                SwfData result = Flash_Filters_BitmapFilter.SetDoubleReturn(context, ref args, ref value);
                filter.Strength = value;
                return result;
            }

            private static SwfData GetFilterType(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                // The type is not pushed directly: GetTypeReturn gets the call's arguments and the
                // native SwfBitmapFilterType and produces the script value.
                return filter == null ? context.PushUndefined() : Flash_Filters_BitmapFilter.GetTypeReturn(context, ref args, filter.Type);
            }

            private static SwfData SetFilterType(SwfContext context, ref CallArgs args)
            {
                var filter = GetNativeObject(args.Object);
                if (filter == null) return context.PushUndefined();
                SwfBitmapFilterType value = filter.Type;
                // The current type seeds the local, and SetTypeReturn may replace it before it is
                // stored back.
                SwfData result = Flash_Filters_BitmapFilter.SetTypeReturn(context, ref args, ref value);
                filter.Type = value;
                return result;
            }

            private static SwfData CloneBevelFilter(SwfContext context, ref CallArgs args)
            {
                // Delegates to the shared Clone with the class name "BevelFilter"; this method
                // does no copying of its own.
                return Clone(context, ref args, "BevelFilter");
            }
        }

        public partial class Flash_Filters_BitmapFilter
        {
            /// <summary>
            /// The base filter carries no state: its clone is a new base filter.
            /// </summary>
            private static SwfData CloneBitmapFilter(SwfContext context, ref CallArgs args)
            {
                // The base filter has no fields to copy, so the receiver is not read and the clone
                // is a new base filter on the same global object.
                return context.Push(new Flash_Filters_BitmapFilter(context.GlobalObject));
            }
        }
    }
}
