/*
 * Native methods of the Boolean, String, Error and Color prototypes. The String methods read their
 * receiver's text with ThisString and their arguments with Number and Text. Each of these returns
 * an error value, chained with ?? so that later reads run only after earlier ones succeeded. An
 * error is pushed through the *IfSilent variant that matches the method's normal empty result:
 * empty string, NaN or undefined. Color methods read and replace the colour transform of the
 * placement tag the Color was made for, so they do nothing without one.
 */
using System;
using System.Globalization;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	internal abstract partial class SwfData
	{
		public abstract partial class BooleanObject
		{
			internal sealed partial class BooleanPrototype
			{
				static SwfData ToStringMethod(SwfContext context, ref CallArgs args)
				{
					// A receiver that is not a Boolean object gives undefined.
					return args.Object is BooleanObject b ? context.Push(b.Value ? "true" : "false") : context.PushUndefined();
				}

				static SwfData ValueOfMethod(SwfContext context, ref CallArgs args)
				{
					return args.Object is BooleanObject b ? context.Push(b.Value) : context.PushUndefined();
				}
			}
		}

		public partial class StringObject
		{
			// The String prototype's methods work on the text of the object they are called on.

			static SwfData ThisString(SwfContext context, ref CallArgs args, out string s)
			{
				// A String object's text is used directly, and any other receiver is converted;
				// with no receiver the text is empty.
				if (args.Object is StringObject so)
				{
					s = so.Value;
					return null;
				}
				s = string.Empty;
				return args.Object == null ? null : args.Object._ToString(context, out s);
			}

			static SwfData Number(SwfContext context, ref CallArgs args, uint i, double missing, out double d)
			{
				// A missing or undefined argument gives the caller's default; for example,
				// substring with one argument keeps b at double.MaxValue, which Clamp turns into
				// the text's length.
				d = missing;
				if (args.Length <= i)
					return null;
				SwfData error = args.Get(context, i, out SwfData value);
				if (error != null || value == Undefined.Instance)
					return error;
				return value.ToDouble(context, out d);
			}

			static SwfData Text(SwfContext context, ref CallArgs args, uint i, out string s)
			{
				// A missing or undefined argument leaves s null, which callers treat as no search
				// text or no separator.
				s = null;
				if (args.Length <= i)
					return null;
				SwfData error = args.Get(context, i, out SwfData value);
				if (error != null || value == Undefined.Instance)
					return error;
				return value._ToString(context, out s);
			}

			static int Clamp(double d, int length)
			{
				// Truncates toward zero and bounds to 0..length, with NaN giving 0; for length 5,
				// 2.7 gives 2, -3 gives 0 and 9 gives 5.
				return double.IsNaN(d) ? 0 : (int)Math.Max(0, Math.Min(Math.Truncate(d), length));
			}

			static int FromEnd(double d, int length)
			{
				// Negative positions count back from the end; for length 5, -2 gives 3, -9 gives 0
				// and 7 gives 5.
				if (double.IsNaN(d))
					return 0;
				d = Math.Truncate(d);
				return (int)(d < 0 ? Math.Max(0, length + d) : Math.Min(d, length));
			}

			static SwfData CharAtMethod(SwfContext context, ref CallArgs args)
			{
				double index = 0;
				SwfData error = ThisString(context, ref args, out string s) ?? Number(context, ref args, 0, 0, out index);
				if (error != null)
					return context.PushEmptyStringIfSilent(error);
				// A fractional index such as 1.5 passes the range check and is truncated to 1; an
				// out-of-range index gives the empty string.
				return index >= 0 && index < s.Length ? context.Push(s[(int)index].ToString()) : context.PushEmptyString();
			}

			static SwfData CharCodeAtMethod(SwfContext context, ref CallArgs args)
			{
				double index = 0;
				SwfData error = ThisString(context, ref args, out string s) ?? Number(context, ref args, 0, 0, out index);
				if (error != null)
					return context.PushNaNIfSilent(error);
				// The pushed value is the UTF-16 code unit, and an index out of range gives NaN.
				return index >= 0 && index < s.Length ? context.Push((int)s[(int)index]) : context.PushNaN();
			}

			static SwfData IndexOfMethod(SwfContext context, ref CallArgs args)
			{
				string sub = null;
				double from = 0;
				SwfData error = ThisString(context, ref args, out string s) ?? Text(context, ref args, 0, out sub) ?? Number(context, ref args, 1, 0, out from);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// With no search text the result is -1.
				if (sub == null)
					return context.Push(-1);
				// The comparison is ordinal, and the start position is clamped into the text.
				return context.Push(s.IndexOf(sub, Clamp(from, s.Length), StringComparison.Ordinal));
			}

			static SwfData LastIndexOfMethod(SwfContext context, ref CallArgs args)
			{
				string sub = null;
				// The default start is the largest double, so the search begins at the end.
				double from = double.MaxValue;
				SwfData error = ThisString(context, ref args, out string s) ?? Text(context, ref args, 0, out sub) ?? Number(context, ref args, 1, double.MaxValue, out from);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				if (sub == null)
					return context.Push(-1);
				// The start is kept at or before the last place where sub still fits; for "abcabc"
				// and "bc" it becomes min(6, 4) = 4, and the match there gives 4.
				int start = Math.Min(Clamp(from, s.Length), Math.Max(0, s.Length - sub.Length));
				// The search runs backwards, so the first match found is the last one at or before
				// start.
				for (int i = start; i >= 0; i--)
				{
					if (string.CompareOrdinal(s, i, sub, 0, sub.Length) == 0)
						return context.Push(i);
				}
				return context.Push(-1);
			}

			static SwfData ToLowerCaseMethod(SwfContext context, ref CallArgs args)
			{
				SwfData error = ThisString(context, ref args, out string s);
				// Case is changed with the invariant culture, so the result does not depend on the
				// machine's culture.
				return error != null ? context.PushEmptyStringIfSilent(error) : context.Push(s.ToLowerInvariant());
			}

			static SwfData ToUpperCaseMethod(SwfContext context, ref CallArgs args)
			{
				SwfData error = ThisString(context, ref args, out string s);
				return error != null ? context.PushEmptyStringIfSilent(error) : context.Push(s.ToUpperInvariant());
			}

			static SwfData ToStringMethod(SwfContext context, ref CallArgs args)
			{
				SwfData error = ThisString(context, ref args, out string s);
				return error != null ? context.PushEmptyStringIfSilent(error) : context.Push(s);
			}

			static SwfData ValueOfMethod(SwfContext context, ref CallArgs args)
			{
				// valueOf gives the same text as toString.
				return ToStringMethod(context, ref args);
			}

			/// <summary>
			/// substring(a, b): the text between the two positions, in either order.
			/// </summary>
			static SwfData SubstringMethod(SwfContext context, ref CallArgs args)
			{
				double a = 0, b = double.MaxValue;
				SwfData error = ThisString(context, ref args, out string s) ?? Number(context, ref args, 0, 0, out a) ?? Number(context, ref args, 1, double.MaxValue, out b);
				if (error != null)
					return context.PushEmptyStringIfSilent(error);
				// Both positions are clamped and swapped when out of order; for example,
				// "hello".substring(4, 1) uses 1..4 and gives "ell".
				int start = Clamp(a, s.Length), end = Clamp(b, s.Length);
				if (start > end)
				{
					int t = start;
					start = end;
					end = t;
				}
				return context.Push(s.Substring(start, end - start));
			}

			/// <summary>
			/// substr(start, length): a negative start counts from the end.
			/// </summary>
			static SwfData SubstrMethod(SwfContext context, ref CallArgs args)
			{
				double a = 0, n = double.MaxValue;
				SwfData error = ThisString(context, ref args, out string s) ?? Number(context, ref args, 0, 0, out a) ?? Number(context, ref args, 1, double.MaxValue, out n);
				if (error != null)
					return context.PushEmptyStringIfSilent(error);
				// For example, "hello".substr(-3, 2) starts at 2 and takes 2 characters, giving
				// "ll".
				int start = FromEnd(a, s.Length);
				// The length is bounded by the characters left after start, so Substring never
				// runs past the end.
				int length = Clamp(n, s.Length - start);
				return context.Push(s.Substring(start, length));
			}

			/// <summary>
			/// slice(a, b): negative positions count from the end.
			/// </summary>
			static SwfData SliceMethod(SwfContext context, ref CallArgs args)
			{
				double a = 0, b = double.MaxValue;
				SwfData error = ThisString(context, ref args, out string s) ?? Number(context, ref args, 0, 0, out a) ?? Number(context, ref args, 1, double.MaxValue, out b);
				if (error != null)
					return context.PushEmptyStringIfSilent(error);
				// For example, "hello".slice(1, -1) uses 1..4 and gives "ell"; when end is at or
				// before start the result is empty.
				int start = FromEnd(a, s.Length), end = FromEnd(b, s.Length);
				return context.Push(end > start ? s.Substring(start, end - start) : string.Empty);
			}

			/// <summary>
			/// split(separator, limit): the pieces of the text as an array; no separator gives the
			/// whole text, an empty one each character.
			/// </summary>
			static SwfData SplitMethod(SwfContext context, ref CallArgs args)
			{
				string separator = null;
				double limit = double.MaxValue;
				SwfData error = ThisString(context, ref args, out string s) ?? Text(context, ref args, 0, out separator) ?? Number(context, ref args, 1, double.MaxValue, out limit);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// A non-empty separator splits with ordinal comparison and keeps empty pieces, so
				// "a,,b" gives three pieces.
				string[] pieces = separator == null ? new[] { s } : separator.Length == 0 ? System.Array.ConvertAll(s.ToCharArray(), c => c.ToString()) : s.Split(new[] { separator }, StringSplitOptions.None);
				var array = new SwfData.Array(context.GlobalObject);
				// The limit is bounded to 0..int.MaxValue and then to the number of pieces; for
				// example, "a,b,c" split by "," with limit 2 gives 2 elements, and a negative
				// limit gives none.
				uint count = (uint)Math.Min(pieces.Length, Math.Max(0, Math.Min(limit, int.MaxValue)));
				for (uint i = 0; i < count; i++)
					array.SetProperty(i.ToString(NumberFormatInfo.InvariantInfo), new String(pieces[i]));
				array.Length = count;
				return context.Push(array);
			}

			static SwfData ConcatMethod(SwfContext context, ref CallArgs args)
			{
				SwfData error = ThisString(context, ref args, out string s);
				var text = new System.Text.StringBuilder(s);
				// The receiver's text comes first, followed by each argument's text; the loop
				// stops at the first error.
				for (uint i = 0; error == null && i < args.Length; i++)
				{
					string piece = null;
					error = args.Get(context, i, out SwfData value) ?? value._ToString(context, out piece);
					text.Append(piece);
				}
				return error != null ? context.PushEmptyStringIfSilent(error) : context.Push(text.ToString());
			}
		}

		public partial class SwfError
		{
			/// <summary>
			/// An error's text is its message property, or "Error" without one.
			/// </summary>
			static SwfData ToStringMethod(SwfContext context, ref CallArgs args)
			{
				// With no receiver the result is undefined.
				if (args.Object == null)
					return context.PushUndefined();
				SwfData error = args.Object.Get(context, args.Object, "message", out SwfData message, out Object holder);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// An undefined message gives the text "Error".
				if (message == Undefined.Instance)
					return context.Push("Error");
				error = message._ToString(context, out string text);
				return error != null ? context.PushUndefinedIfSilent(error) : context.Push(text);
			}
		}

		public partial class SwfColor
		{
			// Color works on the colour transform of the placement it was made for.

			static AlphaColorTransformD Transform(SwfColor color)
			{
				// Null when the Color has no placement tag or the tag has no such transform.
				return color._placeTag?.GetAlphaColorTransformD();
			}

			/// <summary>
			/// setRGB(0xRRGGBB): the placement shows that colour, keeping its alpha.
			/// </summary>
			static SwfData SetRGBMethod(SwfContext context, ref CallArgs args)
			{
				// With no Color receiver, no placement or no argument, nothing changes and
				// undefined is pushed.
				if (!(args.Object is SwfColor color) || color._placeTag == null || args.Length <= 0)
					return context.PushUndefined();
				int rgb = 0;
				SwfData error = args.Get(context, 0, out SwfData value) ?? value.ToInt32(context, out rgb);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// The current transform is copied when it is an RgbaTransformD, otherwise a new
				// one is used; the copy then replaces the tag's transform.
				var transform = new RgbaTransformD(Transform(color) as RgbaTransformD ?? new RgbaTransformD());
				// The colour multipliers are zeroed so that only the offsets give the colour,
				// while alpha is left as it was; for example, 0xFF8000 sets the offsets to 1,
				// 128/255 and 0.
				transform.Matrix00 = transform.Matrix11 = transform.Matrix22 = 0.0;
				transform.Matrix40 = ((rgb >> 16) & 0xff) / 255.0;
				transform.Matrix41 = ((rgb >> 8) & 0xff) / 255.0;
				transform.Matrix42 = (rgb & 0xff) / 255.0;
				color._placeTag.ColorTransform = transform;
				return context.PushUndefined();
			}

			/// <summary>
			/// getRGB(): the colour offsets of the placement's transform as 0xRRGGBB.
			/// </summary>
			static SwfData GetRGBMethod(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is SwfColor color) || color._placeTag == null)
					return context.PushUndefined();
				ISwfColorTransform t = color._placeTag.ColorTransform;
				// A placement without a colour transform gives 0.
				if (t == null)
					return context.Push(0);
				// Only the red, green and blue offsets are kept.
				t.GetColorMatrix(out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out double r, out double g, out double b, out _);
				// For example, offsets 1, 0 and 1 give 0xFF00FF.
				return context.Push((StaticMath.ClampToByte(r * 255.0) << 16) | (StaticMath.ClampToByte(g * 255.0) << 8) | StaticMath.ClampToByte(b * 255.0));
			}

			/// <summary>
			/// The order matches the m arrays below: four multipliers, then four offsets.
			/// </summary>
			static readonly string[] TransformKeys = { "ra", "ga", "ba", "aa", "rb", "gb", "bb", "ab" };

			/// <summary>
			/// getTransform(): the multipliers (ra, ga, ba, aa, in percent) and offsets (rb, gb,
			/// bb, ab, from -255 to 255) of the placement's transform.
			/// </summary>
			static SwfData GetTransformMethod(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is SwfColor color) || color._placeTag == null)
					return context.PushUndefined();
				ISwfColorTransform t = color._placeTag.ColorTransform;
				// Without a transform the defaults are multipliers 1 and offsets 0, which become
				// 100 and 0.
				double[] m = { 1, 1, 1, 1, 0, 0, 0, 0 };
				if (t != null)
					t.GetColorMatrix(out m[0], out _, out _, out _, out _, out m[1], out _, out _, out _, out _, out m[2], out _, out _, out _, out _, out m[3], out m[4], out m[5], out m[6], out m[7]);
				var result = new Object(context.GlobalObject);
				for (int i = 0; i < 8; i++)
					result.SetProperty(TransformKeys[i], new Double(i < 4 ? m[i] * 100.0 : m[i] * 255.0));
				return context.Push(result);
			}

			/// <summary>
			/// setTransform(object): sets the multipliers and offsets that the object has; the
			/// others keep their values.
			/// </summary>
			static SwfData SetTransformMethod(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is SwfColor color) || color._placeTag == null || args.Length <= 0)
					return context.PushUndefined();
				SwfData error = args.Get(context, 0, out SwfData value);
				// A non-object argument changes nothing and pushes undefined.
				if (error != null || !(value is Object source))
					return context.PushUndefinedIfSilent(error) ?? context.PushUndefined();
				var t = new RgbaTransformD(Transform(color) as RgbaTransformD ?? new RgbaTransformD());
				double[] m = { t.Matrix00, t.Matrix11, t.Matrix22, t.Matrix33, t.Matrix40, t.Matrix41, t.Matrix42, t.Matrix43 };
				for (int i = 0; i < 8; i++)
				{
					error = source.Get(context, source, TransformKeys[i], out SwfData v, out Object holder);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					// Keys that the object lacks keep the current values.
					if (v == Undefined.Instance)
						continue;
					if ((error = v.ToDouble(context, out double d)) != null)
						return context.PushUndefinedIfSilent(error);
					// The percent and offset ranges are scaled back; for example, ra 50 becomes
					// 0.5 and rb 255 becomes 1.
					m[i] = i < 4 ? d / 100.0 : d / 255.0;
				}
				t.Matrix00 = m[0]; t.Matrix11 = m[1]; t.Matrix22 = m[2]; t.Matrix33 = m[3];
				t.Matrix40 = m[4]; t.Matrix41 = m[5]; t.Matrix42 = m[6]; t.Matrix43 = m[7];
				// The transform is applied only after all eight keys were read, so an error part
				// way leaves the placement unchanged.
				color._placeTag.ColorTransform = t;
				return context.PushUndefined();
			}
		}
	}
}
