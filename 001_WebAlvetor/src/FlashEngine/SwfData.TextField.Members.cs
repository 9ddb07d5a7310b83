using am = WebAlvetor.ABCpdf14.am;

namespace WebAlvetor.FlashEngine;

using Execution;
using System.Collections.Generic;
using System.Globalization;

internal abstract partial class SwfData
{
	public partial class TextField_StyleSheet
	{
		internal sealed partial class StyleSheetPrototype
		{
			SwfData rhk(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
		}
	}

	public partial class TextField
	{
		/// <summary>
		/// The values that scripts set on the text field's own accessors, under their keys.
		/// </summary>
		readonly Dictionary<string, SwfData> m_values = new Dictionary<string, SwfData>();

		internal sealed partial class TextFieldPrototype
		{
			/// <summary>
			/// Reads the value stored under key on the text field called on (undefined when none).
			/// </summary>
			static SwfData GetValue(SwfContext context, ref CallArgs args, string key)
			{
				TextField field = GetNativeObject(args.Object);
				// A receiver that is not a text field, or a key never set, reads undefined rather
				// than null.
				return field != null && field.m_values.TryGetValue(key, out SwfData v) ? context.Push(v) : context.PushUndefined();
			}

			/// <summary>
			/// Stores the first argument under key on the text field called on.
			/// </summary>
			static SwfData SetValue(SwfContext context, ref CallArgs args, string key)
			{
				TextField field = GetNativeObject(args.Object);
				// When the receiver is not a text field, the argument is never read and nothing is
				// stored.
				if (field == null)
					return context.PushUndefined();
				SwfData error = args.Get(context, 0, out SwfData v);
				if (error == null)
					field.m_values[key] = v;
				return context.PushUndefinedIfSilent(error);
			}

			/// <summary>
			/// The edit text that the text field called on shows, or null.
			/// </summary>
			static SwfEditText GetEditText(ref CallArgs args)
			{
				// The display object is taken from the object itself first, then from its native
				// super object, so a script object wrapping a field still reaches its edit text.
				return (args.Object?.DisplayObject ?? args.Object?.NativeSuperObject?.DisplayObject) as SwfEditText;
			}

			SwfData rfw(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692383)); }
			SwfData rfx(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692383)); }
			SwfData rfy(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692334)); }
			SwfData rfz(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692334)); }
			SwfData rga(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692351)); }
			SwfData rgc(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692351)); }
			SwfData rgd(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692289)); }
			SwfData rge(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692289)); }
			SwfData rgf(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692306)); }
			SwfData rgg(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692306)); }
			SwfData rgh(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692256)); }
			SwfData rgi(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692256)); }

			// The html flag of the edit text shown.
			SwfData rgj(SwfContext context, ref CallArgs args)
			{
				SwfEditText text = GetEditText(ref args);
				// Without an edit text the flag falls back to the value stored under the same key
				// that the setter below uses; both keys must stay equal or a write won't read
				// back.
				return text != null ? context.Push(text.InHtml) : GetValue(context, ref args, am.bkj(1512878574));
			}

			SwfData rgk(SwfContext context, ref CallArgs args)
			{
				SwfEditText text = GetEditText(ref args);
				if (text == null)
					return SetValue(context, ref args, am.bkj(1512878574));
				SwfData error = args.Get(context, 0, out SwfData v);
				if (error == null)
					text.InHtml = v.ToBoolean();
				return context.PushUndefinedIfSilent(error);
			}

			SwfData rgl(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692273)); }
			SwfData rgm(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692273)); }
			SwfData rgo(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512684888)); }
			SwfData rgp(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692224)); }
			SwfData rgq(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692224)); }
			SwfData rgr(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692243)); }
			SwfData rgs(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692243)); }
			SwfData rgt(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692707)); }
			SwfData rgu(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692707)); }
			SwfData rgv(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692722)); }
			SwfData rgw(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692722)); }

			// The text of the edit text shown.
			SwfData rgx(SwfContext context, ref CallArgs args)
			{
				SwfEditText text = GetEditText(ref args);
				// A null text reads as the empty string, never null, while an edit text is
				// present.
				return text != null ? context.Push(text.Text ?? string.Empty) : GetValue(context, ref args, am.bkj(1512982837));
			}

			SwfData rgy(SwfContext context, ref CallArgs args)
			{
				SwfEditText text = GetEditText(ref args);
				if (text == null)
					return SetValue(context, ref args, am.bkj(1512982837));
				SwfData error = args.Get(context, 0, out SwfData v);
				// Text changes only when both the argument read and the string conversion succeed;
				// a failing conversion leaves the old text in place and its error is passed on.
				string s = null;
				if (error == null && (error = v._ToString(context, out s)) == null)
					text.Text = s;
				return context.PushUndefinedIfSilent(error);
			}

			SwfData rgz(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692675)); }
			SwfData rha(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692675)); }
			SwfData rhb(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692690)); }
			SwfData rhc(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692690)); }
			SwfData rhd(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692653)); }
			SwfData rhe(SwfContext context, ref CallArgs args) { return SetValue(context, ref args, am.bkj(1512692653)); }
			SwfData rhf(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692658)); }
			SwfData rhg(SwfContext context, ref CallArgs args) { return GetValue(context, ref args, am.bkj(1512692610)); }
			/// <summary>
			/// Always yields undefined and reads no arguments.
			/// </summary>
			SwfData rhh(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData rhi(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData rhj(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
		}
	}

	public partial class TextFormat
	{
		// The accessors of the prototype, in the order of the fields; each works on the format it
		// is called on. Assigning undefined or null clears a field, and a cleared field reads null.
		static SwfData Format(SwfContext context, ref CallArgs args, System.Func<TextFormat, SwfData> get)
		{
			// A receiver that is not a TextFormat yields undefined, which scripts can tell apart
			// from the null of a cleared field.
			return args.Object is TextFormat f ? get(f) : context.PushUndefined();
		}

		static SwfData Push(SwfContext context, string v) { return v == null ? context.PushNull() : context.Push(v); }
		static SwfData Push(SwfContext context, bool? v) { return v.HasValue ? context.Push(v.Value) : context.PushNull(); }
		/// <summary>
		/// Fields are kept in twips, 20 to a point, so 240 twips reads as 12.
		/// </summary>
		static SwfData PushTW(SwfContext context, double? v) { return v.HasValue ? context.Push(v.Value / 20) : context.PushNull(); }

		SwfData rig(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => Push(context, f.m_fontName)); }
		SwfData rih(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_fontName, true)) : context.PushUndefined(); }
		SwfData rii(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => Push(context, f.m_bold)); }
		SwfData rij(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_bold, true)) : context.PushUndefined(); }
		SwfData rik(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => Push(context, f.m_italic)); }
		SwfData ril(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_italic, true)) : context.PushUndefined(); }
		SwfData rim(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => Push(context, f.m_underline)); }
		SwfData rin(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_underline, true)) : context.PushUndefined(); }
		SwfData rio(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => Push(context, f.m_kerning)); }
		SwfData rip(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_kerning, true)) : context.PushUndefined(); }
		SwfData riq(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => PushTW(context, f.m_fontHeightTW)); }
		/// <summary>
		/// The 20 is the same scale PushTW divides by, so a size written in points reads back
		/// unchanged: 12 is stored as 240.
		/// </summary>
		SwfData rir(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_fontHeightTW, 20, true)) : context.PushUndefined(); }
		/// <summary>
		/// The alpha byte is masked off, so a stored 0xFF336699 reads as 0x336699.
		/// </summary>
		SwfData ris(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => f.m_color.HasValue ? context.Push(f.m_color.Value.ToArgb() & 0xffffff) : context.PushNull()); }
		SwfData rit(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(f.ReadColor(context, ref args, 0, true)) : context.PushUndefined(); }

		SwfData riu(SwfContext context, ref CallArgs args)
		{
			// An alignment other than the four named ones reads null, the same as a cleared field.
			return Format(context, ref args, f => {
				switch (f.m_alignment) {
					case SwfStringAlignment.Left: return context.Push(am.bkj(1512802296));
					case SwfStringAlignment.Right: return context.Push(am.bkj(1512790361));
					case SwfStringAlignment.Center: return context.Push(am.bkj(1512802111));
					case SwfStringAlignment.Justify: return context.Push(am.bkj(1512691835));
					default: return context.PushNull();
				}
			});
		}

		SwfData riv(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(f.ReadAlignment(context, ref args, 0, true)) : context.PushUndefined(); }
		SwfData riw(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => PushTW(context, f.m_leftMarginTW)); }
		SwfData rix(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_leftMarginTW, 20, true)) : context.PushUndefined(); }
		SwfData riy(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => PushTW(context, f.m_rightMarginTW)); }
		SwfData riz(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_rightMarginTW, 20, true)) : context.PushUndefined(); }
		SwfData rja(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => PushTW(context, f.m_indentTW)); }
		SwfData rjb(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_indentTW, 20, true)) : context.PushUndefined(); }
		SwfData rjc(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => PushTW(context, f.m_blockIndentTW)); }
		SwfData rjd(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_blockIndentTW, 20, true)) : context.PushUndefined(); }
		SwfData rje(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => PushTW(context, f.m_leadingTW)); }
		SwfData rjf(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_leadingTW, 20, true)) : context.PushUndefined(); }
		SwfData rjg(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => PushTW(context, f.m_letterSpacingTW)); }
		SwfData rjh(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_letterSpacingTW, 20, true)) : context.PushUndefined(); }

		// Tab stops read and written as an array of numbers in points.
		SwfData rji(SwfContext context, ref CallArgs args)
		{
			return Format(context, ref args, f => {
				if (f.m_tabStopsTW == null)
					return context.PushNull();
				var array = new Array(context.GlobalObject);
				for (uint i = 0; i < f.m_tabStopsTW.Length; i++)
					array.Put(context, i, new Double(f.m_tabStopsTW[i] / 20.0));
				return context.Push(array);
			});
		}

		SwfData rjj(SwfContext context, ref CallArgs args)
		{
			if (!(args.Object is TextFormat f))
				return context.PushUndefined();
			SwfData error = args.Get(context, 0, out SwfData v);
			// A value that is not an array clears the tab stops, but a failed argument read leaves
			// them as they were.
			if (error != null || !(v is Array array)) {
				if (error == null)
					f.m_tabStopsTW = null;
				return context.PushUndefinedIfSilent(error);
			}
			// Stops are built in a new array and assigned only once every element has converted,
			// so an error partway through keeps the previous stops whole.
			var stops = new int[array.Length];
			for (uint i = 0; i < array.Length && error == null; i++) {
				// Elements are fetched by their index as an invariant string key, "0", "1" and on,
				// so the lookup never depends on the current culture.
				error = array.Get(context, array, i.ToString(NumberFormatInfo.InvariantInfo), out SwfData item, out Object _);
				if (error == null && (error = item.ToDouble(context, out double points)) == null)
					stops[i] = (int)(points * 20);
			}
			if (error == null)
				f.m_tabStopsTW = stops;
			return context.PushUndefinedIfSilent(error);
		}

		SwfData rjk(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => Push(context, f.m_bullet)); }
		SwfData rjl(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_bullet, true)) : context.PushUndefined(); }
		SwfData rjm(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => Push(context, f.m_target)); }
		SwfData rjn(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_target, true)) : context.PushUndefined(); }
		SwfData rjo(SwfContext context, ref CallArgs args) { return Format(context, ref args, f => Push(context, f.m_url)); }
		SwfData rjp(SwfContext context, ref CallArgs args) { return args.Object is TextFormat f ? context.PushUndefinedIfSilent(ReadArg(context, ref args, 0, ref f.m_url, true)) : context.PushUndefined(); }
		SwfData rjq(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
	}
}
