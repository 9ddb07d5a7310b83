/*
 * Walks the operators of a parsed content stream in order and keeps a model of the graphics and
 * text state they build, so that a subclass can see each run of shown text with its glyph codes,
 * widths, advances and Unicode. Process takes the operator positions found by OpAtom.Find and
 * hands each one to ProcessItem. ProcessItem reads the operands lying just before the operator and
 * updates the top GraphicsState on a stack, or the text matrices in TextState. Text showing
 * resolves the current font through Resources, decodes the bytes with a cached FontEncoding,
 * computes advances and calls the virtual ShowText hook before moving the text matrix. Call runs a
 * nested stream on its own stack and restores the outer stack afterwards, and scanners built from
 * a sibling share its resource, ExtGState and encoding caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Operations
{
	/// <summary>
	/// Subclasses extend it by overriding ProcessItem, Abort or the public ShowText hook; the hook
	/// in this class does nothing.
	/// </summary>
	public class ContentStreamScanner
	{
		/// <summary>
		/// The constructor seeds this with a default state, and the Q case never pops the last one,
		/// so every Peek in ProcessItem has a state to write to unless the Stack setter installs an
		/// empty stack.
		/// </summary>
		Stack<GraphicsState> _gstack = new Stack<GraphicsState>();
		TextState _textState = new TextState();
		/// <summary>
		/// Scratch transform reused by the text positioning cases to hold one translation before it
		/// is premultiplied into the line matrix; its contents matter only within a single case.
		/// </summary>
		XTransform _trans = new XTransform();
		/// <summary>
		/// Checked before each operator in Process; once it is true, the remaining operators of the
		/// run are skipped.
		/// </summary>
		bool _abort;
		/// <summary>
		/// ExtGState objects built by SetExtGState, keyed by the resource atom, so that repeated
		/// references to the same parameter dictionary reuse the parsed object.
		/// </summary>
		internal Dictionary<Atom, ExtGState> _gstates = new Dictionary<Atom, ExtGState>();
		/// <summary>
		/// FontEncoding per font object ID, filled lazily by ShowText the first time a font is
		/// used.
		/// </summary>
		Dictionary<int, FontEncoding> _encodings = new Dictionary<int, FontEncoding>();
		/// <summary>
		/// Passed to OpAtom.Find as an array, or as null when unset, to choose which operators are
		/// located.
		/// </summary>
		HashSet<string> _ops;
		Resorcerer _resources = new Resorcerer();
		bool _doShowText = true;
		bool _doUnicode = true;
		bool _doWidths = true;
		/// <summary>
		/// When null, per-operator exceptions in Process are dropped silently; when set, each
		/// exception adds a line, and FontEncoding receives the same list.
		/// </summary>
		List<string> _warnings;

		public ContentStreamScanner()
		{
			_gstack.Push(new GraphicsState());
		}

		/// <summary>
		/// Shares the same Resources, ExtGState cache and encoding cache objects with the sibling,
		/// but gets its own graphics stack, text state, flags and Warnings.
		/// </summary>
		public ContentStreamScanner(ContentStreamScanner sibling)
		: this()
		{
			Resources = sibling.Resources;
			_gstates = sibling._gstates;
			_encodings = sibling._encodings;
		}

		public Resorcerer Resources
		{
			get { return _resources; }
			private set { _resources = value; }
		}

		public HashSet<string> Operators
		{
			get { return _ops; }
			set { _ops = value; }
		}

		public bool DoShowText
		{
			get { return _doShowText; }
			set { _doShowText = value; }
		}

		public bool DoUnicode
		{
			get { return _doUnicode; }
			set { _doUnicode = value; }
		}

		public bool DoWidths
		{
			get { return _doWidths; }
			set { _doWidths = value; }
		}

		public List<string> Warnings
		{
			get { return _warnings; }
			set { _warnings = value; }
		}

		/// <summary>
		/// Null only when the stack is empty, which can happen only after the Stack setter installs
		/// an empty stack.
		/// </summary>
		public GraphicsState State
		{
			get { return _gstack.Count > 0 ? _gstack.Peek() : null; }
		}

		public Stack<GraphicsState> Stack
		{
			get { return _gstack; }
			set { _gstack = value; }
		}

		public TextState Text
		{
			get { return _textState; }
		}

		public virtual void Abort()
		{
			_abort = true;
		}

		public virtual void Process(IndirectObject owner, ArrayAtom contents)
		{
			Process(owner, contents, OpAtom.Find(contents, Operators != null ? Operators.ToArray() : null));
		}

		/// <summary>
		/// Each tuple holds an operator name and its index in contents; the operands are the
		/// elements just before that index. An exception from one operator becomes a warning and
		/// scanning moves on to the next operator, so one malformed operator does not stop the
		/// rest.
		/// </summary>
		public virtual void Process(IndirectObject owner, ArrayAtom contents, IList<Tuple<string, int>> ops)
		{
			for (int n = 0; n < ops.Count; n++)
			{
				if (_abort)
				{
					break;
				}
				Tuple<string, int> op = ops[n];
				try
				{
					ProcessItem(owner, contents, op.Item1, op.Item2);
				}
				catch(Exception e)
				{
					if (Warnings != null)
					{
						Warnings.Add($"{ am.bkj(1513022586) }{op.Item1}{ am.bkj(1513022534) }{op.Item2}{ am.bkj(1513022557) }{ e.ToString()}");
					}
				}
			}
			// Reset to simple state after scanning
			_gstack = new Stack<GraphicsState>();
			// This replaces _gstack, which is why Call saves the outer stack beforehand and puts
			// it back in its finally block.
			_gstack.Push(new GraphicsState());
		}

		/// <summary>
		/// Applies one operator at index pos to the current state; operators with no case fall
		/// through unchanged. The Get helpers take pos and read pos - 1, so GetString(contents, pos
		/// - 1) reads the element two places before the operator.
		/// </summary>
		public virtual void ProcessItem (IndirectObject owner, ArrayAtom contents, string op, int pos)
		{
			GraphicsState currentState = null;
			switch (op)
			{
				#region General Graphics State
				case "w": // w - setlinewidth
					_gstack.Peek().LineWidth = GetNumber(contents, pos);
					break;
				case "J": // J - setlinecap
					_gstack.Peek().LineCap = (LineCap)GetInt(contents, pos);
					break;
				case "j": // j - setlinejoin
					_gstack.Peek().LineJoin = (LineJoin)GetInt(contents, pos);
					break;
				case "M": // M - setmiterlimit
					_gstack.Peek().MiterLimit = GetNumber(contents, pos);
					break;
				case "d": // d - setdash
					currentState = _gstack.Peek();
					// The dash array sits two places before the operator and the phase directly
					// before it. If that element is not an array, arr is null and the exception
					// becomes a warning in Process. For [3 2] the result is {3, 2}.
					var arr = contents[pos - 2] as ArrayAtom;
					currentState.DashArray = GetNumbersFromArray(arr, arr.Count);
					currentState.DashPhase = GetNumber(contents, pos);
					break;
				case "i": // i - setflat
					_gstack.Peek().Flatness = GetNumber(contents, pos);
					break;
				case string s when s == am.bkj(1512966645): // ri - setrenderingintent
					// The operand is a name, which ExtGState.GetRenderingIntent maps to the enum.
					_gstack.Peek().RenderingIntent = ExtGState.GetRenderingIntent(GetString(contents, pos));
					break;
				case string s when s == am.bkj(1512966168): // gs - setextgstate
					// If the lookup yields null, reading .Atom throws and Process records a
					// warning.
					var extGState = Resources.GetResource(owner, ResourceType.ExtGState, GetString(contents, pos));
					SetExtGState(owner, extGState.Atom);
					break;
				case string s when s == am.bkj(1512966638): // paint XObject
					var xObject = Resources.GetResource(owner, ResourceType.XObject, GetString(contents, pos));
					SetXObject(xObject.Object);
					break;
				case string s when s == am.bkj(1512966504):
					// The two operands ending just before the operator, taken as a two-element
					// array; the next case takes six in the same way.
					_gstack.Peek().GlyphWidth = GetNumbers(contents, pos, 2);
					break;
				case string s when s == am.bkj(1512966432):
					_gstack.Peek().GlyphWidthBounds = GetNumbers(contents, pos, 6);
					break;
				#endregion
				#region Color
				case string s when s == am.bkj(1512966154):
					_gstack.Peek().StrokeColorSpace = GetString(contents, pos);
					break;
				case string s when s == am.bkj(1512966147):
					_gstack.Peek().FillColorSpace = GetString(contents, pos);
					break;
				case string s when s == am.bkj(1512966457):
					currentState = _gstack.Peek();
					currentState.StrokeColorName = null;
					// Takes the unbroken run of numbers ending at the operator, so the component
					// count is however many numbers precede it: 0.1 0.2 0.3 gives three.
					currentState.StrokeColor = GetNumbersFromArray(contents, pos);
					break;
				case string s when s == am.bkj(1512967913):
					currentState = _gstack.Peek();
					// When the last operand reads as a string, it is kept as the colour name and
					// the numbers come from the run ending before it; otherwise the name is null
					// and the run ends at the operator.
					currentState.StrokeColorName = GetString(contents, pos);
					currentState.StrokeColor = GetNumbersFromArray(contents, currentState.StrokeColorName == null ? pos : pos - 1);
					break;
				case string s when s == am.bkj(1512966608):
					currentState = _gstack.Peek();
					currentState.FillColorName = null;
					currentState.FillColor = GetNumbersFromArray(contents, pos);
					break;
				case string s when s == am.bkj(1512967911):
					currentState = _gstack.Peek();
					currentState.FillColorName = GetString(contents, pos);
					currentState.FillColor = GetNumbersFromArray(contents, currentState.FillColorName == null ? pos : pos - 1);
					break;
				// The device colour operators also set the colour space, clear any colour name and
				// store a fixed number of components: 1 for gray, 3 or 4 for the others.
				case "G": // G - gray stroke
					currentState = _gstack.Peek();
					currentState.StrokeColorSpace = am.bkj(1512979277);
					currentState.StrokeColorName = null;
					currentState.StrokeColor = GetNumbers(contents, pos, 1);
					break;
				case "g": // g - gray fill
					currentState = _gstack.Peek();
					currentState.FillColorSpace = am.bkj(1512979277);
					currentState.FillColorName = null;
					currentState.FillColor = GetNumbers(contents, pos, 1);
					break;
				case string s when s == am.bkj(1512966519): // RGB stroke
					currentState = _gstack.Peek();
					currentState.StrokeColorSpace = am.bkj(1512979282);
					currentState.StrokeColorName = null;
					currentState.StrokeColor = GetNumbers(contents, pos, 3);
					break;
				case string s when s == am.bkj(1512966476): // RGB fill
					currentState = _gstack.Peek();
					currentState.FillColorSpace = am.bkj(1512979282);
					currentState.FillColorName = null;
					currentState.FillColor = GetNumbers(contents, pos, 3);
					break;
				case "K": // CMYK stroke
					currentState = _gstack.Peek();
					currentState.StrokeColorSpace = am.bkj(1512979234);
					currentState.StrokeColorName = null;
					currentState.StrokeColor = GetNumbers(contents, pos, 4);
					break;
				case "k": // CMYK fill
					currentState = _gstack.Peek();
					currentState.FillColorSpace = am.bkj(1512979234);
					currentState.FillColorName = null;
					currentState.FillColor = GetNumbers(contents, pos, 4);
					break;
				#endregion
				#region Text State
				case string s when s == am.bkj(1512966566): // Tr
					_gstack.Peek().TextRenderingMode = (TextRenderingMode)GetInt(contents, pos);
					break;
				case string s when s == am.bkj(1512966161): // Ts
					_gstack.Peek().TextRise = GetNumber(contents, pos);
					break;
				case string s when s == am.bkj(1512966547): // Tf
					// The font name is two places before the operator and the size directly before
					// it; ShowText later looks up the name as a Font resource.
					_gstack.Peek().TextFont = GetString(contents, pos - 1);
					_gstack.Peek().TextFontSize = GetNumber(contents, pos);
					break;
				case string s when s == am.bkj(1512966569): // TL
					_gstack.Peek().TextLeading = GetNumber(contents, pos);
					break;
				case string s when s == am.bkj(1512966580): // Tz
					// Stored as a fraction: an operand of 80 becomes 0.8, which ShowText
					// multiplies into horizontal advances and TJ adjustments.
					_gstack.Peek().TextHorizontalScaling = GetNumber(contents, pos) / 100.0;
					break;
				case string s when s == am.bkj(1512966591): // Tw
					_gstack.Peek().TextWordSpacing = GetNumber(contents, pos);
					break;
				case string s when s == am.bkj(1512966619): // Tc
					_gstack.Peek().TextCharacterSpacing = GetNumber(contents, pos);
					break;
				#endregion
				#region Text Graphics State
				case string s when s == am.bkj(1512966230): // BT
					// Points the public matrices at the internal _tm and _tlm objects and resets
					// both to identity; GetTextRenderingMatrix reads _tm directly, so it sees
					// these same objects.
					_textState.TextMatrix = _textState._tm;
					_textState.TextLineMatrix = _textState._tlm;
					_textState.TextMatrix.Reset();
					_textState.TextLineMatrix.Reset();
					break;
				case string s when s == am.bkj(1512966191): // ET
					// Only the public references are cleared, and _tm and _tlm keep their values.
					// Positioning or showing text before the next opening case dereferences null,
					// which Process records as a warning.
					_textState.TextMatrix = null;
					_textState.TextLineMatrix = null;
					break;
				case string s when s == am.bkj(1512966497): // Td
					// Translates the line matrix by the two operands and copies it into the text
					// matrix, so a new line starts from the line origin, not from where the last
					// glyph ended.
					_trans.SetTransform(1, 0, 0, 1, GetNumber(contents, pos - 1), GetNumber(contents, pos));
					_textState.TextLineMatrix.PreMultiply(_trans);
					_textState.TextMatrix.SetTransform(_textState.TextLineMatrix);
					break;
				case string s when s == am.bkj(1512966526): // TD - move text pos
					// Also sets the leading to minus the vertical offset: operands 0 -14 give a
					// leading of 14 for later next-line moves.
					_gstack.Peek().TextLeading = -GetNumber(contents, pos);
					_trans.SetTransform(1, 0, 0, 1, GetNumber(contents, pos - 1), GetNumber(contents, pos));
					_textState.TextLineMatrix.PreMultiply(_trans);
					_textState.TextMatrix.SetTransform(_textState.TextLineMatrix);
					break;
				case string s when s == am.bkj(1512966443): // Tm - move text pos
					// Replaces the line matrix outright with the six operands instead of combining
					// them with it.
					_textState.TextLineMatrix.Elements = GetNumbers(contents, pos, 6);
					_textState.TextMatrix.SetTransform(_textState.TextLineMatrix);
					break;
				case string s when s == am.bkj(1512966208): // T* - cr
					// Moves down by the current leading; with a leading of 14 the translation is
					// (0, -14).
					_trans.SetTransform(1, 0, 0, 1, 0, -_gstack.Peek().TextLeading);
					_textState.TextLineMatrix.PreMultiply(_trans);
					_textState.TextMatrix.SetTransform(_textState.TextLineMatrix);
					break;
				case string s when s == am.bkj(1512966541): // Tj text out
					// With DoShowText off, nothing is decoded and the text matrix does not advance
					// for this operator either.
					if (DoShowText)
						ShowText(owner, contents[pos - 1]);
					break;
				case string s when s == am.bkj(1512966554): // TJ array out
					if (DoShowText)
						ShowText(owner, contents[pos - 1]);
					break;
				case "'": // ' move to next line and show text
					_trans.SetTransform(1, 0, 0, 1, 0, -_gstack.Peek().TextLeading);
					_textState.TextLineMatrix.PreMultiply(_trans);
					_textState.TextMatrix.SetTransform(_textState.TextLineMatrix);
					if (DoShowText)
						ShowText(owner, contents[pos - 1]);
					break;
				case "\"": // " move to next line, set spacing and show text
					_gstack.Peek().TextWordSpacing = GetNumber(contents, pos - 2);
					_gstack.Peek().TextCharacterSpacing = GetNumber(contents, pos - 1);
					_trans.SetTransform(1, 0, 0, 1, 0, -_gstack.Peek().TextLeading);
					_textState.TextLineMatrix.PreMultiply(_trans);
					_textState.TextMatrix.SetTransform(_textState.TextLineMatrix);
					if (DoShowText)
						ShowText(owner, contents[pos - 1]);
					break;
				#endregion
				#region Special Graphics State
				case "q": // q - save current graphics state
					// Pushes a copy so that changes after this point land on the copy, and the
					// saved state comes back unchanged when it is popped.
					_gstack.Push(_gstack.Peek().Clone());
					break;
				case "Q": // Q - restore current graphics state
					// The base state is never popped, so more Q than q leaves it in place.
					if (_gstack.Count > 1)
						_gstack.Pop();
					break;
				case string s when s == am.bkj(1512966482): // cm - modify current transformation matrix
					// The six operands form a matrix that is premultiplied into the top state's
					// CTM, so it composes with the transform already in force.
					XTransform matrix = new XTransform(GetNumbers(contents, pos, 6));
					_gstack.Peek().CTM.PreMultiply(matrix);
					break;
				#endregion
			}
		}

		/// <summary>
		/// Runs a nested stream against a fresh stack seeded with a clone of the current top state,
		/// so state changes inside it do not leak out. A FormXObject's Matrix, when present and not
		/// identity, is premultiplied into that clone first. The text state, the caches and the
		/// abort flag are shared with the outer scan.
		/// </summary>
		internal void Call(StreamObject owner, ArrayAtom contents)
		{
			FormXObject form = owner as FormXObject;
			Stack<GraphicsState> oldStack = _gstack;
			_gstack = new Stack<GraphicsState>();
			_gstack.Push(oldStack.Peek().Clone());
			try
			{
				if (form != null)
				{
					XTransform trans = form.Matrix;
					if (trans != null && !trans.IsIdentity)
					{
						Stack.Peek().CTM.PreMultiply(trans);
					}
				}
				Process(owner, contents, OpAtom.Find(contents, Operators != null ? Operators.ToArray() : null));
			}
			finally
			{
				// Restored in finally so that an exception, or the stack reset at the end of
				// Process, leaves the caller's stack in place.
				_gstack = oldStack;
			}
		}

		/// <summary>
		/// Each of these helpers reads the element just before index b, passing a default of the
		/// requested type to the ArrayAtom indexer.
		/// </summary>
		static string GetString(ArrayAtom a, int b)
		{
			return a[b - 1, (string)null];
		}

		static int GetInt(ArrayAtom a, int b)
		{
			return a[b - 1, 0];
		}

		static double GetNumber(ArrayAtom a, int b)
		{
			return a[b - 1, 0.0];
		}

		/// <summary>
		/// Reads the count elements ending just before b, in forward order: with b = 10 and count =
		/// 6 it reads indices 4 to 9.
		/// </summary>
		static double[] GetNumbers(ArrayAtom a, int b, int count)
		{
			double[] col = new double[count];
			for (int n = 0; n < count; n++)
			{
				col[n] = a[b - count + n, 0.0];
			}
			return col;
		}

		/// <summary>
		/// Walks back from b - 1 until an element reads as double.MaxValue, the fallback given to
		/// the indexer, and returns that run in forward order. Example: with b = 4, a name at a[0]
		/// and numbers at a[1..3], the walk stops at n = 4, count becomes 3 and indices 1 to 3 are
		/// returned. A b of zero or less gives an empty array.
		/// </summary>
		static double[] GetNumbersFromArray(ArrayAtom a, int b)
		{
			int count = b > 0 ? b : 0;
			for (int n = 1; n <= b; n++)
			{
				if (a[b - n, double.MaxValue] == double.MaxValue)
				{
					count = n - 1;
					break;
				}
			}
			return GetNumbers(a, b, count);
		}

		/// <summary>
		/// Copies onto the top state only the entries that the parsed dictionary sets (non-null)
		/// and leaves the rest as they were. When DashArray or TextFont is set, it reads DashPhase
		/// or TextFontSize with .Value, so it expects each pair to be present together.
		/// </summary>
		void SetExtGState(IndirectObject owner, Atom atom)
		{
			ExtGState gstate = null;
			_gstates.TryGetValue(atom, out gstate);
			if (gstate == null)
			{
				// Built on first use with the current Operators filter and then cached for this
				// scanner and its siblings.
				gstate = new ExtGState(owner, atom, Operators);
				_gstates[atom] = gstate;
			}
			GraphicsState target = _gstack.Peek();
			if (gstate.LineWidth != null)
				target.LineWidth = gstate.LineWidth.Value;
			if (gstate.LineCap != null)
				target.LineCap = gstate.LineCap.Value;
			if (gstate.LineJoin != null)
				target.LineJoin = gstate.LineJoin.Value;
			if (gstate.MiterLimit != null)
				target.MiterLimit = gstate.MiterLimit.Value;
			if (gstate.DashArray != null)
			{
				target.DashArray = gstate.DashArray;
				target.DashPhase = gstate.DashPhase.Value;
			}
			if (gstate.RenderingIntent != null)
				target.RenderingIntent = gstate.RenderingIntent.Value;
			if (gstate.StrokeOverprint != null)
				target.StrokeOverprint = gstate.StrokeOverprint.Value;
			if (gstate.FillOverprint != null)
				target.FillOverprint = gstate.FillOverprint.Value;
			if (gstate.OverprintMode != null)
				target.OverprintMode = gstate.OverprintMode.Value;
			if (gstate.TextFont != null)
			{
				target.TextFont = gstate.TextFont;
				target.TextFontSize = gstate.TextFontSize.Value;
			}
			if (gstate.BlackGeneration != null)
				target.BlackGeneration = gstate.BlackGeneration;
			if (gstate.UndercolorRemoval != null)
				target.UndercolorRemoval = gstate.UndercolorRemoval;
			if (gstate.TransferFunction !=null)
				target.TransferFunction = gstate.TransferFunction;
			if (gstate.Halftone != null)
				target.Halftone = gstate.Halftone;
			if (gstate.Flatness != null)
				target.Flatness = gstate.Flatness.Value;
			if (gstate.Smoothness != null)
				target.Smoothness = gstate.Smoothness.Value;
			if (gstate.StrokeAdjustment != null)
				target.StrokeAdjustment = gstate.StrokeAdjustment.Value;
			if (gstate.BlendMode != null)
				target.BlendMode = gstate.BlendMode;
			if (gstate.SoftMask != null)
				target.SoftMask = gstate.SoftMask;
			if (gstate.StrokeAlpha != null)
				target.StrokeAlpha = gstate.StrokeAlpha.Value;
			if (gstate.FillAlpha != null)
				target.FillAlpha = gstate.FillAlpha.Value;
			if (gstate.AlphaIsShape != null)
				target.AlphaIsShape = gstate.AlphaIsShape.Value;
			if (gstate.TextKnockout != null)
				target.TextKnockout = gstate.TextKnockout.Value;
		}

		void SetXObject(IndirectObject target)
		{
			// Clears the soft mask in the current state only when a named entry of the XObject's
			// dictionary resolves to one particular name; otherwise the state is left as it is.
			if (Atom.GetName(target.Resolve(Atom.GetItem(target.Atom, am.bkj(1512978064)))) == am.bkj(1513012268))
			{
				_gstack.Peek().SoftMask = null;
			}
		}

		void ShowText(IndirectObject owner, Atom contents)
		{
			// The font is looked up by the top state's TextFont name. The exceptions below are
			// caught per operator in Process and turned into warnings.
			AtomAndObject resource = Resources.GetResource(owner, ResourceType.Font, _gstack.Peek().TextFont);

			if (resource == null || resource.Object == null)
			{
				throw new Exception(am.bkj(1513022497));
			}

			if (!(resource.Object is FontObject))
			{
				throw new Exception($"{am.bkj(1513022468)}{resource.Object.ID}{am.bkj(1513022970)}");
			}

			FontObject font = (FontObject)resource.Object;
			FontEncoding encoding = null;
			// One FontEncoding per font ID, shared with sibling scanners through _encodings.
			_encodings.TryGetValue(font.ID, out encoding);

			if (encoding == null)
			{
				encoding = new FontEncoding(font, Warnings);
				_encodings[font.ID] = encoding;
			}

			ShowText(contents, encoding);
		}

		/// <summary>
		/// A string operand is decoded as one run, an array is handled element by element, and any
		/// other atom throws.
		/// </summary>
		void ShowText(Atom contents, FontEncoding encoding)
		{
			StringAtom sa;
			ArrayAtom aa;
			sa = contents as StringAtom;
			if (sa != null)
			{
				ShowText(encoding.DecodeMultibyte(sa.Data, Warnings), encoding);
			}
			else
			{
				aa = contents as ArrayAtom;
				if (aa != null)
				{
					for (int n = 0, nn = aa.Count; n < nn; n++)
					{
						// Elements that read as bytes are strings to show; anything else is
						// treated as a number, with 0.0 as the fallback, which advances by
						// nothing.
						byte[] sd = aa[n, (byte[])null];
						if (sd != null)
						{
							ShowText(encoding.DecodeMultibyte(sd, Warnings), encoding);
						}
						else
						{
							// Adjustments are in thousandths of the font size and are subtracted:
							// -120 with size 10 and scaling 1.0 moves forward by 1.2. Vertical
							// runs ignore horizontal scaling.
							Text.Advance(-aa[n, 0.0] / 1000.0 * _gstack.Peek().TextFontSize * (encoding.Vertical ? 1.0 : _gstack.Peek().TextHorizontalScaling), encoding.Vertical);
						}
					}
				}
				else
				{
					throw new Exception(am.bkj(1513022918));
				}
			}
		}

		/// <summary>
		/// Turns glyph widths into text-space advances, gives the finished run to the public hook
		/// and then moves the text matrix by the total. The advances list is indexed alongside
		/// codes, so both are expected to have the same length.
		/// </summary>
		void ShowText(List<int> codes, FontEncoding encoding)
		{
			var gstate = _gstack.Peek();

			// With DoWidths off, widths and advances are null and advanceTotal stays 0, so the
			// text matrix does not move for this run.
			List<int> widths = DoWidths ? encoding.Vertical ? encoding.GetHeights(codes) : encoding.GetWidths(codes) : null;
			List<double> advances = DoWidths ? encoding.GetAdvances(widths) : null;
			double advanceTotal = 0;

			if (advances != null)
			{
				for (int n = 0; n < advances.Count; n++)
				{
					// Example: an advance of 0.5 at size 12 with character spacing 1, plus word
					// spacing 2 for code 32, under scaling 0.9, gives (6 + 1 + 2) * 0.9 = 8.1.
					double width = advances[n] * gstate.TextFontSize + gstate.TextCharacterSpacing;
					if (encoding.ApplyWordSpacing && codes[n] == 32)
					{
						width += gstate.TextWordSpacing;
					}
					if (!encoding.Vertical)
					{
						width *= gstate.TextHorizontalScaling;
					}
					advances[n] = width;
					advanceTotal += width;
				}
			}

			// Both are null when DoUnicode is off, so the hook receives nulls for them.
			StringBuilder text = DoUnicode ? encoding.GetText(codes) : null;
			List<string> strings = DoUnicode ? encoding.GetUnicode(codes) : null;

			// The hook runs before Text.Advance, so during it TextMatrix still holds the position
			// where the run starts.
			ShowText(codes, widths, advances, advanceTotal, text, strings, encoding.Vertical);

			Text.Advance(advanceTotal, encoding.Vertical);
		}

		/// <summary>
		/// Extension point that receives each decoded run; widths, advances, text and strings may
		/// be null depending on DoWidths and DoUnicode.
		/// </summary>
		public virtual void ShowText(List<int> codes, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical)
		{
		}

		/// <summary>
		/// Mutable snapshot of the graphics parameters; q pushes a Clone of it, and Call seeds its
		/// nested stack with a Clone as well.
		/// </summary>
		public class GraphicsState
		{
			public GraphicsState()
			{
				_ctm = new XTransform();
				StrokeColorSpace = am.bkj(1512979277);
				FillColorSpace = am.bkj(1512979277);
				StrokeColor = new double[1];
				StrokeColorName = null;
				FillColor = new double[1];
				FillColorName = null;
				LineWidth = 1.0;
				LineCap = LineCap.Butt;
				LineJoin = LineJoin.Miter;
				MiterLimit = 10.0;
				DashArray = new double[1];
				DashPhase = 0;
				RenderingIntent = RenderingIntent.RelativeColorimetric;
				Flatness = 1.0;
				Smoothness = 0.0;
				StrokeAdjustment = false;
				BlendMode = null;
				SoftMask = null;
				StrokeOverprint = false;
				FillOverprint = false;
				OverprintMode = 0;
				BlackGeneration = null;
				UndercolorRemoval = null;
				TransferFunction = null;
				Halftone = null;
				StrokeAlpha = 1.0;
				FillAlpha = 1.0;
				AlphaIsShape = false;
				GlyphWidth = null;
				GlyphWidthBounds = null;
				TextCharacterSpacing = 0.0;
				TextWordSpacing = 0.0;
				TextHorizontalScaling = 1.0;
				TextLeading = 0.0;
				// With an empty font name and a size of 0, glyph advances contribute nothing until
				// a font is set, and ShowText's font lookup uses this empty name.
				TextFont = string.Empty;
				TextFontSize = 0.0;
				TextRenderingMode = TextRenderingMode.Fill;
				TextRise = 0.0;
				TextKnockout = true;
			}

			public GraphicsState Clone()
			{
				// MemberwiseClone shares the arrays and atoms, but the CTM gets its own
				// XTransform, so a cm after q does not change the saved state. ProcessItem assigns
				// arrays whole instead of writing into them.
				GraphicsState result = (GraphicsState)this.MemberwiseClone();
				result._ctm = new XTransform(_ctm.Elements);
				return result;
			}

			public XTransform CTM
			{
				get { return _ctm; }
			}

			public string StrokeColorSpace { get; set; }
			public string FillColorSpace { get; set; }
			public double[] StrokeColor { get; set; }
			public string StrokeColorName { get; set; }
			public double[] FillColor { get; set; }
			public string FillColorName { get; set; }
			public double LineWidth { get; set; }
			public LineCap LineCap { get; set; }
			public LineJoin LineJoin { get; set; }
			public double MiterLimit { get; set; }
			public double[] DashArray { get; set; }
			public double DashPhase { get; set; }
			public RenderingIntent RenderingIntent { get; set; }
			public double Flatness { get; set; }
			public double Smoothness { get; set; }
			public bool StrokeAdjustment { get; set; }
			public BlendMode[] BlendMode { get; set; }
			public Atom SoftMask { get; set; }
			public bool StrokeOverprint { get; set; }
			public bool FillOverprint { get; set; }
			public int OverprintMode { get; set; }
			public Atom BlackGeneration { get; set; }
			public Atom UndercolorRemoval { get; set; }
			public Atom TransferFunction { get; set; }
			public Atom Halftone{ get; set; }
			public double StrokeAlpha { get; set; }
			public double FillAlpha { get; set; }
			public bool AlphaIsShape { get; set; }
			public double[] GlyphWidth { get; set; }
			public double[] GlyphWidthBounds { get; set; }
			public double TextCharacterSpacing { get; set; }
			public double TextWordSpacing { get; set; }
			public double TextHorizontalScaling { get; set; }
			public double TextLeading { get; set; }
			public string TextFont { get; set; }
			public double TextFontSize { get; set; }
			public TextRenderingMode TextRenderingMode { get; set; }
			public double TextRise { get; set; }
			public bool TextKnockout { get; set; }

			XTransform _ctm = new XTransform();
		}

		/// <summary>
		/// Read-only groups of operator names, held in ReadOnlyCollection wrappers so the shared
		/// static lists cannot be edited through IList.
		/// </summary>
		public static class OperatorCategories
		{

			public static readonly IList<string> GeneralGraphicsState = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1513022645),am.bkj(1513022605),am.bkj(1513022597),am.bkj(1512994750),am.bkj(1512984223),am.bkj(1512966645),am.bkj(1513022621),am.bkj(1512966168)
			});

			public static readonly IList<string> SpecialGraphicsState = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1513022613),am.bkj(1513010179),am.bkj(1512966482)
			});

			public static readonly IList<string> PathConstruction = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512983335),am.bkj(1512983359),am.bkj(1512983351),am.bkj(1512983311),am.bkj(1512983303),am.bkj(1512983327),am.bkj(1512966469)
			});

			public static readonly IList<string> PathPainting = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512988249),am.bkj(1512982703),am.bkj(1512982743),am.bkj(1512980394),am.bkj(1512966219),am.bkj(1512982751),am.bkj(1512966258),am.bkj(1512982727),am.bkj(1512966245),am.bkj(1512982695)
			});

			public static readonly IList<string> ClippingPaths = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512983319),am.bkj(1512966233)
			});

			/// <summary>
			/// The two entries come from the same am.bkj calls as the two ProcessItem cases that
			/// open and close the text matrices.
			/// </summary>
			public static readonly IList<string> TextObjects = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966230),am.bkj(1512966191)
			});

			public static readonly IList<string> TextState = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966619),am.bkj(1512966591),am.bkj(1512966580),am.bkj(1512966569),am.bkj(1512966547),am.bkj(1512966566),am.bkj(1512966161)
			});

			/// <summary>
			/// These four entries match the ProcessItem cases that move the line matrix; TextState
			/// and Type3Fonts above and below likewise match their ProcessItem cases by the same
			/// calls.
			/// </summary>
			public static readonly IList<string> TextPositioning = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966497),am.bkj(1512966526),am.bkj(1512966443),am.bkj(1512966208)
			});

			public static readonly IList<string> TextShowing = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966541),am.bkj(1512966554),am.bkj(1512982711),am.bkj(1512982719)
			});

			public static readonly IList<string> Type3Fonts = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966504),am.bkj(1512966432)
			});

			public static readonly IList<string> Color = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966154),am.bkj(1512966147),am.bkj(1512966457),am.bkj(1512967913),am.bkj(1512966608),am.bkj(1512967911),am.bkj(1512973970),am.bkj(1512984139),am.bkj(1512966519),am.bkj(1512966476),am.bkj(1512981740),am.bkj(1512982481)
			});

			public static readonly IList<string> ShadingPatterns = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966594)
			});

			public static readonly IList<string> InlineImages = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966454),am.bkj(1512997238),am.bkj(1513022573)
			});

			public static readonly IList<string> XObjects = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966638)
			});

			public static readonly IList<string> MarkedContent = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966631),am.bkj(1512966652),am.bkj(1512966405),am.bkj(1512966419),am.bkj(1512966415)
			});

			public static readonly IList<string> Compatibility = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]{
				am.bkj(1512966180),am.bkj(1512966205)
			});

		}

		/// <summary>
		/// Holds the text and line matrices that exist only between the opening and closing text
		/// cases, plus scratch transforms reused on each call.
		/// </summary>
		public class TextState
		{
			public TextState()
			{
				_tm = new XTransform();
				_tlm = new XTransform();
				_trm = new XTransform();
				_temp = new XTransform();
				TextMatrix = null;
				TextLineMatrix = null;
			}

			public XTransform TextMatrix { get; set; }
			public XTransform TextLineMatrix { get; set; }

			/// <summary>
			/// Combines the font size scaled horizontally, the text rise, _tm and the state's CTM
			/// into the reused _trm, so the returned object is overwritten by the next call.
			/// </summary>
			public XTransform GetTextRenderingMatrix(GraphicsState state)
			{
				_trm.SetTransform (state.TextFontSize * state.TextHorizontalScaling, 0, 0, state.TextFontSize, 0, state.TextRise);
				_trm.Multiply (this._tm);
				_trm.Multiply (state.CTM);
				return _trm;
			}

			/// <summary>
			/// Translates the text matrix by delta along x, or by -delta along y for vertical text,
			/// and returns how much the matching translation element actually changed. It throws
			/// when called outside an opening and closing text pair, because TextMatrix is null
			/// there.
			/// </summary>
			public double Advance(double delta, bool vertical)
			{
				_temp.SetTransform(1, 0, 0, 1, vertical ? 0 : delta, vertical ? -delta : 0);
				double oldPos = TextMatrix.Elements[vertical ? 5 : 4];
				TextMatrix.PreMultiply(_temp);
				return TextMatrix.Elements[vertical ? 5 : 4] - oldPos;
			}

			/// <summary>
			/// Backing objects that the opening case assigns to TextMatrix and TextLineMatrix; they
			/// persist across text objects and are reset each time one opens.
			/// </summary>
			internal XTransform _tm;
			internal XTransform _tlm;
			internal XTransform _trm;
			internal XTransform _temp;
		}
	}
}
