/*
 * Builds the script-side prototype objects for style sheets, text fields and text formats, and
 * holds the TextFormat state that stores optional formatting settings. Each prototype constructor
 * registers named entries on itself through AddProperty, wiring getter/setter delegates or
 * function delegates, and passes null as its own constructor. TextFormat keeps every setting
 * nullable so a partial format can be read from script arguments by Initialize and layered over
 * another format by Assign, which copies only the settings that are set. The file also defines the
 * Undefined singleton primitive and small enums for stage scaling and stage alignment.
 */
using am = WebAlvetor.ABCpdf14.am;
#pragma warning disable 1591

namespace WebAlvetor.FlashEngine;

using aw = System.IO.Compression;
using Execution;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Versioning;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Runtime.ExceptionServices;

internal abstract partial class SwfData : SwfFreeData
{

#region TextField_StyleSheet

	public partial class TextField_StyleSheet : Object
	{
		/// <summary>
		/// Lets derived prototype types pass their own prototype and constructor objects;
		/// StyleSheetPrototype passes null for the constructor.
		/// </summary>
		protected TextField_StyleSheet(ConstructInfoT info, Object prototype, Function constructor) : base(info, prototype, constructor) { }

		/// <summary>
		/// Normal script-side instance, taking its prototype and constructor from the GlobalObject
		/// as they are when this runs.
		/// </summary>
		public TextField_StyleSheet(GlobalObject global) : base(global.ConstructInfo, global.TextField_StyleSheetPrototype, global.TextField_StyleSheetConstructor) { }
		/// <summary>
		/// Factory that returns the prototype subtype typed as the base class; funcPrototype goes
		/// to the function entry registered on it, and objectPrototype becomes the new object's
		/// prototype.
		/// </summary>
		public static TextField_StyleSheet NewStyleSheetPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new StyleSheetPrototype(info, funcPrototype, objectPrototype);
		}

		internal sealed partial class StyleSheetPrototype : TextField_StyleSheet
		{
			public StyleSheetPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) : base(info,objectPrototype,null)
			{
				// Registers a single read-only entry whose value is a DelegateFunction calling
				// rhk, built on funcPrototype so it behaves as a script function.
				AddProperty(am.bkj(1512692537), new Function.DelegateFunction(info,funcPrototype,new Function.CallMethod(rhk),2), PropertyAttributes.ReadOnly);
			}
		}

	}

#endregion

#region TextField

	public partial class TextField : Object
	{
		internal sealed partial class TextFieldPrototype : TextField
		{
			/// <summary>
			/// Order matters for the resulting object: shared display properties first, then
			/// accessor pairs, then method entries, all sharing the same funcPrototype.
			/// </summary>
			public TextFieldPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) : base(info,objectPrototype,null)
			{
				// Display-object properties common to display types are added before the
				// text-field specific entries below.
				DisplayProperties.AddPropertiesTo(info, funcPrototype, this);

				// Each Property pairs a getter delegate with a setter delegate; ReadWrite lets
				// script assignment reach the setter.
				AddProperty(am.bkj(1512692383), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rfw), new Function.CallMethod(rfx)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692334), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rfy), new Function.CallMethod(rfz)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692351), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rga), new Function.CallMethod(rgc)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692289), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgd), new Function.CallMethod(rge)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692306), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgf), new Function.CallMethod(rgg)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692256), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgh), new Function.CallMethod(rgi)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512878574), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgj), new Function.CallMethod(rgk)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692273), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgl), new Function.CallMethod(rgm)), PropertyAttributes.ReadWrite);
				// Getter-only entry marked ReadOnly, so there is no setter for script to call.
				AddProperty(am.bkj(1512684888), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgo), null), PropertyAttributes.ReadOnly);
				AddProperty(am.bkj(1512692224), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgp), new Function.CallMethod(rgq)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692243), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgr), new Function.CallMethod(rgs)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692707), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgt), new Function.CallMethod(rgu)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692722), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgv), new Function.CallMethod(rgw)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512982837), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgx), new Function.CallMethod(rgy)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692675), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rgz), new Function.CallMethod(rha)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692690), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rhb), new Function.CallMethod(rhc)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692653), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rhd), new Function.CallMethod(rhe)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692658), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rhf), null), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692610), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rhg), null), PropertyAttributes.ReadWrite);
				// Method entries: each is a DelegateFunction stored ReadOnly, with the trailing
				// number (1, 1, 0) passed to DelegateFunction.
				AddProperty(am.bkj(1512692627), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(rhh), 1), PropertyAttributes.ReadOnly);
				AddProperty(am.bkj(1512692602), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(rhi), 1), PropertyAttributes.ReadOnly);
				AddProperty(am.bkj(1512692558), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(rhj), 0), PropertyAttributes.ReadOnly);
			}
		}
	}

#endregion

#region TextFormat

	public partial class TextFormat : Object
	{
		/// <summary>
		/// Used by TextFormatPrototype to supply explicit prototype and constructor objects instead
		/// of the global ones.
		/// </summary>
		protected TextFormat(ConstructInfoT info, Object prototype, Function constructor) : base(info, prototype, constructor) { }
		/// <summary>
		/// Script-side instance wired to the TextFormat prototype and constructor held by the
		/// global object.
		/// </summary>
		public TextFormat(GlobalObject global) : base(global.ConstructInfo, global.TextFormatPrototype, global.TextFormatConstructor) { }
		public TextFormat(bool empty) : base(empty) { }

		internal sealed class TextFormatPrototype : TextFormat
		{
			/// <summary>
			/// Registers an accessor pair for each formatting attribute plus one read-only function
			/// entry backed by rjq.
			/// </summary>
			public TextFormatPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) : base(info,objectPrototype,null)
			{
				AddProperty(am.bkj(1513045052), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rig), new Function.CallMethod(rih)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512866238), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rii), new Function.CallMethod(rij)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512866229), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rik), new Function.CallMethod(ril)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512866182), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rim), new Function.CallMethod(rin)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692488), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rio), new Function.CallMethod(rip)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512867566), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(riq), new Function.CallMethod(rir)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512583875), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(ris), new Function.CallMethod(rit)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512790349), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(riu), new Function.CallMethod(riv)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512692506), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(riw), new Function.CallMethod(rix)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512691947), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(riy), new Function.CallMethod(riz)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512691961), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rja), new Function.CallMethod(rjb)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512691914), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rjc), new Function.CallMethod(rjd)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512691928), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rje), new Function.CallMethod(rjf)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512691882), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rjg), new Function.CallMethod(rjh)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512691902), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rji), new Function.CallMethod(rjj)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1513050878), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rjk), new Function.CallMethod(rjl)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512831498), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rjm), new Function.CallMethod(rjn)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512788104), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(rjo), new Function.CallMethod(rjp)), PropertyAttributes.ReadWrite);
				AddProperty(am.bkj(1512691849), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(rjq), 1), PropertyAttributes.ReadOnly);
			}
		}

		/// <summary>
		/// Factory for the TextFormat prototype object, returned typed as TextFormat.
		/// </summary>
		public static TextFormat NewTextFormatPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new TextFormatPrototype(info, funcPrototype, objectPrototype);
		}

		/// <summary>
		/// Plain accessors over the fields; a null value, string or array means the attribute is
		/// unset, which Assign relies on to skip it.
		/// </summary>
		public string FontName { get { return m_fontName; } set { m_fontName = value; } }
		public bool? Bold { get { return m_bold; } set { m_bold = value; } }
		public bool? Italic { get { return m_italic; } set { m_italic = value; } }
		public bool? Underline { get { return m_underline; } set { m_underline = value; } }
		public bool? Kerning { get { return m_kerning; } set { m_kerning = value; } }
		/// <summary>
		/// Holds the stored units, which Initialize produces by multiplying points by 20; use
		/// EffectiveFontHeight when a usable size is needed.
		/// </summary>
		public double? FontHeight { get { return m_fontHeightTW; } set { m_fontHeightTW = value; } }
		public Argb? Color { get { return m_color; } set { m_color = value; } }
		public SwfStringAlignment? Alignment { get { return m_alignment; } set { m_alignment = value; } }
		public double? LeftMargin { get { return m_leftMarginTW; } set { m_leftMarginTW = value; } }
		public double? RightMargin { get { return m_rightMarginTW; } set { m_rightMarginTW = value; } }
		public double? Indent { get { return m_indentTW; } set { m_indentTW = value; } }
		public double? BlockIndent { get { return m_blockIndentTW; } set { m_blockIndentTW = value; } }
		public double? Leading { get { return m_leadingTW; } set { m_leadingTW = value; } }
		public double? LetterSpacing { get { return m_letterSpacingTW; } set { m_letterSpacingTW = value; } }
		/// <summary>
		/// The array is stored and returned by reference, so callers share it with this format.
		/// </summary>
		public int[] TabStops { get { return m_tabStopsTW; } set { m_tabStopsTW = value; } }
		public bool? Bullet { get { return m_bullet; } set { m_bullet = value; } }
		public string Target { get { return m_target; } set { m_target = value; } }
		public string Url { get { return m_url; } set { m_url = value; } }

		/// <summary>
		/// Stored font height with a fallback of 240 when unset or not positive; 240 is what a 12
		/// point size becomes after the 20x scaling in Initialize.
		/// </summary>
		public double EffectiveFontHeight
		{
			get
			{
				if (!m_fontHeightTW.HasValue) {
					return 240d;
				}

				double v = m_fontHeightTW.Value;

				// Written as !(v <= 0) so NaN takes the return-v branch and comes back as NaN; 0
				// or -20 give 240, while 200 gives 200.
				if (!(v <= 0)) {
					return v;
				}

				return 240d;
			}
		}

		/// <summary>
		/// Reads positional script arguments in a fixed order: font name, height, color, bold,
		/// italic, underline, url, target, alignment, left margin, right margin, indent, leading.
		/// It stops and returns at the first non-null result from a read, or once the arguments run
		/// out; clearIfUndefined is false throughout, so null or undefined arguments leave fields
		/// as they were.
		/// </summary>
		public SwfData Initialize(SwfContext context, ref CallArgs args)
		{
			uint length = args.Length;

			// length is unsigned, so this is the no-argument case: nothing is read and the result
			// is null.
			if (length <= 0) {
				return null;
			}

			SwfData r;

			r = ReadArg(context, ref args, 0, ref m_fontName, false);

			if (r != null || length <= 1) {
				return r;
			}

			// Size arguments are scaled by 20 on the way in, so a height of 12 stores 240 here.
			r = ReadArg(context, ref args, 1, ref m_fontHeightTW, 20 /* TW/pt */, false);

			if (r != null || length <= 2) {
				return r;
			}

			// ReadColor writes m_color itself rather than taking a ref parameter.
			r = ReadColor(context, ref args, 2, false);

			if (r != null || length <= 3) {
				return r;
			}

			r = ReadArg(context, ref args, 3, ref m_bold, false);

			if (r != null || length <= 4) {
				return r;
			}

			r = ReadArg(context, ref args, 4, ref m_italic, false);

			if (r != null || length <= 5) {
				return r;
			}

			r = ReadArg(context, ref args, 5, ref m_underline, false);

			if (r != null || length <= 6) {
				return r;
			}

			r = ReadArg(context, ref args, 6, ref m_url, false);

			if (r != null || length <= 7) {
				return r;
			}

			r = ReadArg(context, ref args, 7, ref m_target, false);

			if (r != null || length <= 8) {
				return r;
			}

			// Alignment is read as a string; an unrecognized string clears m_alignment even though
			// clearIfUndefined is false.
			r = ReadAlignment(context, ref args, 8, false);

			if (r != null || length <= 9) {
				return r;
			}

			// Margins, indent and leading use the same 20x scaling as the font height, e.g. a
			// margin of 5 stores 100.
			r = ReadArg(context, ref args, 9, ref m_leftMarginTW, 20, false);

			if (r != null || length <= 10) {
				return r;
			}

			r = ReadArg(context, ref args, 10, ref m_rightMarginTW, 20, false);

			if (r != null || length <= 11) {
				return r;
			}

			r = ReadArg(context, ref args, 11, ref m_indentTW, 20, false);

			if (r != null || length <= 12) {
				return r;
			}

			r = ReadArg(context, ref args, 12, ref m_leadingTW, 20, false);

			// Leading is the last argument read; any further arguments are ignored.
			return r;
		}

		/// <summary>
		/// Each field set in v (non-null) replaces this format's value and unset fields are kept; v
		/// must not be null, since its fields are read directly.
		/// </summary>
		public void Assign(TextFormat v)
		{
			if (v.m_fontName != null) {
				m_fontName = v.m_fontName;
			}

			if (v.m_bold.HasValue) {
				m_bold = v.m_bold;
			}

			if (v.m_italic.HasValue) {
				m_italic = v.m_italic;
			}

			if (v.m_underline.HasValue) {
				m_underline = v.m_underline;
			}

			if (v.m_kerning.HasValue) {
				m_kerning = v.m_kerning;
			}

			if (v.m_fontHeightTW.HasValue) {
				m_fontHeightTW = v.m_fontHeightTW;
			}

			if (v.m_color.HasValue) {
				m_color = v.m_color;
			}

			if (v.m_alignment.HasValue) {
				m_alignment = v.m_alignment;
			}

			if (v.m_leftMarginTW.HasValue) {
				m_leftMarginTW = v.m_leftMarginTW;
			}

			if (v.m_rightMarginTW.HasValue) {
				m_rightMarginTW = v.m_rightMarginTW;
			}

			if (v.m_indentTW.HasValue) {
				m_indentTW = v.m_indentTW;
			}

			if (v.m_blockIndentTW.HasValue) {
				m_blockIndentTW = v.m_blockIndentTW;
			}

			if (v.m_leadingTW.HasValue) {
				m_leadingTW = v.m_leadingTW;
			}

			if (v.m_letterSpacingTW.HasValue) {
				m_letterSpacingTW = v.m_letterSpacingTW;
			}

			// Tab stops are copied by reference, so both formats then share one array.
			if (v.m_tabStopsTW != null) {
				m_tabStopsTW = v.m_tabStopsTW;
			}

			if (v.m_bullet.HasValue) {
				m_bullet = v.m_bullet;
			}

			if (v.m_target != null) {
				m_target = v.m_target;
			}

			if (v.m_url != null) {
				m_url = v.m_url;
			}
		}

		/// <summary>
		/// String reader: null or undefined leaves value alone unless clearIfUndefined is true,
		/// otherwise value becomes the _ToString result. A non-null SwfData from args.Get or the
		/// conversion is returned unchanged and value is left untouched.
		/// </summary>
		static SwfData ReadArg(SwfContext context, ref CallArgs args, uint index, ref string value, bool clearIfUndefined)
		{
			SwfData r, v;

			if ((r = args.Get(context, index, out v)) != null) {
				return r;
			}

			// Undefined has a private constructor and a single Instance, so a reference comparison
			// matches every undefined value; Null is compared the same way.
			if (v == Undefined.Instance || v == Null.Instance) {
				if (clearIfUndefined) {
					value = null;
				}

				return null;
			}

			if ((r = v._ToString(context, out string s)) != null) {
				return r;
			}

			value = s;

			return null;
		}

		static SwfData ReadArg(SwfContext context, ref CallArgs args, uint index, ref bool? value, bool clearIfUndefined)
		{
			SwfData r, v;

			if ((r = args.Get(context, index, out v)) != null) {
				return r;
			}

			if (v == Undefined.Instance || v == Null.Instance) {
				if (clearIfUndefined) {
					value = null;
				}

				return null;
			}

			// ToBoolean returns no failure result, so this reader always returns null once
			// args.Get has succeeded.
			value = v.ToBoolean();

			return null;
		}

		/// <summary>
		/// Number reader that multiplies the converted value by scale before storing it, e.g. 14
		/// with scale 20 stores 280.
		/// </summary>
		static SwfData ReadArg(SwfContext context, ref CallArgs args, uint index, ref double? value, int scale, bool clearIfUndefined)
		{
			SwfData r, v;

			if ((r = args.Get(context, index, out v)) != null) {
				return r;
			}

			if (v == Undefined.Instance || v == Null.Instance) {
				if (clearIfUndefined) {
					value = null;
				}

				return null;
			}

			if ((r = v.ToDouble(context, out double n)) != null) {
				return r;
			}

			value = n * (double)scale;

			return null;
		}

		/// <summary>
		/// Same undefined, null and failure handling as the ReadArg overloads, but the target is
		/// m_color.
		/// </summary>
		SwfData ReadColor(SwfContext context, ref CallArgs args, uint index, bool clearIfUndefined)
		{
			SwfData r, v;

			if ((r = args.Get(context, index, out v)) != null) {
				return r;
			}

			if (v == Undefined.Instance || v == Null.Instance) {
				if (clearIfUndefined) {
					m_color = null;
				}

				return null;
			}

			if ((r = v.ToInt32(context, out int i)) != null) {
				return r;
			}

			// The top byte is forced to 0xff by the OR: 0xFF0000 becomes 0xFFFF0000, and any bits
			// the script put in the top byte are overwritten with ones.
			m_color = Argb.FromArgb(i | unchecked((int)0xff000000));

			return null;
		}

		/// <summary>
		/// Maps a string onto SwfStringAlignment: exact match first, then one retry on the
		/// lower-cased string if it has at most 7 characters; anything else sets m_alignment to
		/// null.
		/// </summary>
		SwfData ReadAlignment(SwfContext context, ref CallArgs args, uint index, bool clearIfUndefined)
		{
			SwfData r, v;

			if ((r = args.Get(context, index, out v)) != null) {
				return r;
			}

			if (v == Undefined.Instance || v == Null.Instance) {
				if (clearIfUndefined) {
					m_alignment = null;
				}

				return null;
			}

			if ((r = v._ToString(context, out string s)) != null) {
				return r;
			}

			// Ensures lower-casing happens once, so the loop runs at most twice.
			bool lowered = false;

			for(;;) {

				if (s == am.bkj(1512802296)) {
					m_alignment = SwfStringAlignment.Left;
				} else if (s == am.bkj(1512790361)) {
					m_alignment = SwfStringAlignment.Right;
				} else if (s == am.bkj(1512802111)) {
					m_alignment = SwfStringAlignment.Center;
				} else if (s == am.bkj(1512691835)) {
					m_alignment = SwfStringAlignment.Justify;
				} else {

					// Strings longer than 7 characters are never lowered and count as unrecognized
					// straight away.
					if (lowered || s.Length > 7) {
						m_alignment = null;
						break;
					}

					lowered = true;

					s = s.ToLowerInvariant();

					continue;
				}

				break;
			}

			return null;
		}

		/// <summary>
		/// Null means unset so Assign can skip the field; fields with the TW suffix hold input
		/// values multiplied by 20, as done in Initialize.
		/// </summary>
		string m_fontName;
		bool? m_bold;
		bool? m_italic;
		bool? m_underline;
		bool? m_kerning;
		double? m_fontHeightTW;
		Argb? m_color;
		SwfStringAlignment? m_alignment;
		double? m_leftMarginTW;
		double? m_rightMarginTW;
		double? m_indentTW;
		/// <summary>
		/// m_blockIndentTW, m_letterSpacingTW, m_kerning, m_bullet and m_tabStopsTW are not touched
		/// by Initialize; they change only through their properties or Assign.
		/// </summary>
		double? m_blockIndentTW;
		double? m_leadingTW;
		double? m_letterSpacingTW;
		int[]  m_tabStopsTW;
		bool? m_bullet;
		string m_target;
		string m_url;
	}

#endregion

#region Undefined

	/// <summary>
	/// The private constructor makes Instance the only object of this type, which lets callers test
	/// for undefined by reference.
	/// </summary>
	public sealed class Undefined : Primitive
	{
		Undefined() { }

		public static readonly Undefined Instance = new Undefined();

		public override string ToString() { return am.bkj(1512681364); }

		public override SwfDataType DataType { get { return SwfDataType.Undefined; } }
		public override SwfData.String TypeName { get { return new SwfData.String(am.bkj(1512681364)); } }
		/// <summary>
		/// Converts to false, to 0 for the integer forms, and to the global object's
		/// UndefinedString and UndefinedDouble for string and double.
		/// </summary>
		public override bool ToBoolean() { return false; }
		public override string _ToString(GlobalObject global) { return global.UndefinedString; }
		public override double ToDouble(GlobalObject global) { return global.UndefinedDouble; }
		public override uint ToUInt32() { return 0; }
		public override ushort ToUInt16() { return 0; }
		public override int ToInt32() { return 0; }
		public override bool TryToInteger(out int outV) { outV = 0; return true; }
		public override bool TryTruncateToInt32(out int outV) { outV = 0; return false; }

		public override SwfData _ToString(SwfContext context, out string outV) { outV = context.GlobalObject.UndefinedString; return null; }
		public override SwfData ToDouble(SwfContext context, out double outV) { outV = context.GlobalObject.UndefinedDouble; return null; }
		public override SwfData ToInt32(SwfContext context, out int outV) { outV = 0; return null; }
		public override SwfData TryToInteger(SwfContext context, out bool outSuccessful, out int outV) { outV = 0; outSuccessful = true; return null; }
		/// <summary>
		/// The overload without a context reports failure, while this one succeeds only when the
		/// global UndefinedDouble equals 0; outV is 0 in both.
		/// </summary>
		public override SwfData TryTruncateToInt32(SwfContext context, out bool outSuccessful, out int outV) { outV = 0; outSuccessful = context.GlobalObject.UndefinedDouble == 0; return null; }
		/// <summary>
		/// Undefined cannot become an object: outV is null and the returned value is a TypeError
		/// built by the global object.
		/// </summary>
		public override SwfData ToObject(GlobalObject global, out Object outV) { outV = null; return global.NewTypeError(null, am.bkj(1512678355)); }
	}

#endregion

#region XML Helpers

	/// <summary>
	/// A script object that wraps a System.Xml node (XML documents and XML nodes).
	/// </summary>
	private interface IXmlNodeSource
	{ System.Xml.XmlNode GetXmlNode(); }

	#endregion

#region Misc/Common

	/// <summary>
	/// Values are fixed at 0 to 3 explicitly, so any numeric storage or comparison of these modes
	/// depends on them.
	/// </summary>
	public enum ScaleMode { ShowAll = 0, NoBorder = 1, ExactFit = 2, NoScale = 3 }

	/// <summary>
	/// Center is 0, meaning no bit set, so centering on an axis is the absence of Left/Right or
	/// Top/Bottom.
	/// </summary>
	[Flags] public enum StageAlign
	{ Center = 0, Left = 1 << 0, Right = 1 << 1, Top = 1 << 2, Bottom = 1 << 3,
	  /// <summary>
	  /// Masks split the flags by axis: Left|Top is 5, 5 &amp; HorizontalMask gives Left (1) and 5
	  /// &amp; VerticalMask gives Top (4).
	  /// </summary>
	  HorizontalMask = 0x3, VerticalMask = 0xc }

	#endregion
}
