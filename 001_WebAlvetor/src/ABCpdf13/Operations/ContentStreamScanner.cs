using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// Basic parsing of content stream, with support for maintaining graphics state, and calling events.
	/// </summary>
	public class ContentStreamScanner
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool _abort;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool? _callDoGsPermitted = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _processDepth;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Stack<GraphicsState> _stack = new Stack<GraphicsState>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		TextState _text = new TextState();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		HashSet<string> _operators = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XTransform _t1 = new XTransform();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<Atom, ExtGState> _gstates = new Dictionary<Atom, ExtGState>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal HashSet<int> _softMasks = new HashSet<int>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Dictionary<int, FontEncoding> _encodings = new Dictionary<int, FontEncoding>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Resorcerer _resources = new Resorcerer();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool _doShowText = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool _doUnicode = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool _doWidths = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool _doFormXObjects = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool _doGraphicsStateSoftMasks = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Stack<IndirectObject> _owners = new Stack<IndirectObject>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		List<string> _warnings = null;

		#region ctor

		/// <summary>
		/// A simple content stream scanner, keeps track of graphics state, and allows scanning via events.
		/// </summary>
		public ContentStreamScanner()
		{
			// Process, ProcessItem and Call all Peek this stack, so it starts with a default
			// state.
			_stack.Push(new GraphicsState());
		}

		/// <summary>
		/// A simple content stream scanner, keeps track of graphics state, and allows scanning via events.
		/// If specified, will continue from an earlier ContentStreamScanner, copying Resources, _gstates, _softMasks and _encodings.
		/// <para>This allows text from different cells, or XObjects to flow from one to another in the right order.</para>
		/// </summary>
		/// <param name="sibling">An earlier ContentStreamScanner.</param>
		public ContentStreamScanner(ContentStreamScanner sibling)
			: this()
		{
			Resources = sibling.Resources;
			// These collections are shared, not copied. ExtGStates, soft masks and font encodings
			// built by one scanner are reused by the other, and a soft mask scanned by either is
			// not scanned again.
			_gstates = sibling._gstates;
			_softMasks = sibling._softMasks;
			_encodings = sibling._encodings;
		}

		#endregion

		/// <summary>
		/// The Resorcerer used to search for Resources.
		/// </summary>
		public Resorcerer Resources
		{
			get
			{
				return this._resources;
			}
			private set
			{
				this._resources = value;
			}
		}

		/// <summary>
		/// Set this hashset to be the list of operators you want to see. Leave as null to see them all.
		/// </summary>
		public HashSet<string> Operators
		{
			get
			{
				return this._operators;
			}
			set
			{
				this._operators = value;
			}
		}

		/// <summary>
		/// True (default) to do OnShowText calls.
		/// </summary>
		public bool DoShowText
		{
			get
			{
				return this._doShowText;
			}
			set
			{
				this._doShowText = value;
			}
		}

		/// <summary>
		/// True (default) to do get strings in OnShowText calls.
		/// <para>This is quite slow, so may not always be required, or may not be possible even.</para>
		/// </summary>
		public bool DoUnicode
		{
			get
			{
				return this._doUnicode;
			}
			set
			{
				this._doUnicode = value;
			}
		}

		/// <summary>
		/// True (default) for OnShowText to have character widths.
		/// <para>This is slow, so may not always be required, or may not be possible even.</para>
		/// </summary>
		public bool DoWidths
		{
			get
			{
				return this._doWidths;
			}
			set
			{
				this._doWidths = value;
			}
		}

		/// <summary>
		/// True to do Call FormXObjects that are encountered during processing.
		/// </summary>
		internal bool DoFormXObjects
		{
			get
			{
				return this._doFormXObjects;
			}
			set
			{
				this._doFormXObjects = value;
			}
		}

		/// <summary>
		/// True to do scan paths found in ExtGSStates specified in inherited Resources.
		/// <para>This can bee expensive due to the large number of possible paths.</para>
		/// </summary>
		internal bool DoGraphicsStateSoftMasks
		{
			get
			{
				return this._doGraphicsStateSoftMasks;
			}
			set
			{
				this._doGraphicsStateSoftMasks = value;
			}
		}

		/// <summary>
		/// The IndirectObject owners that preceeded this.
		/// </summary>
		internal Stack<IndirectObject> Owners
		{
			get
			{
				return this._owners;
			}
			set
			{
				this._owners = value;
			}
		}

		/// <summary>
		/// Set a list to be populated with warnings.
		/// </summary>
		public List<String> Warnings
		{
			get
			{
				return this._warnings;
			}
			set
			{
				this._warnings = value;
			}
		}

		/// <summary>
		/// Returns the current graphics state.
		/// </summary>
		public GraphicsState State
		{
			get
			{
				// Null is returned only when the stack has been replaced or emptied by a caller.
				if (this._stack.Count > 0)
				{
					return this._stack.Peek();
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Returns the current graphics state stack.
		/// </summary>
		public Stack<GraphicsState> Stack
		{
			get
			{
				return this._stack;
			}
			set
			{
				// A replacement stack must hold at least one state, since operators Peek it
				// without checking.
				this._stack = value;
			}
		}

		/// <summary>
		/// Returns the current Text scanning state.
		/// </summary>
		public TextState Text
		{
			get
			{
				return this._text;
			}
			set
			{
				this._text = value;
			}
		}

		#region state

		/// <summary>
		/// Cancel the current Process call.
		/// </summary>
		public virtual void Abort()
		{
			this._abort = true;
		}

		/// <summary>
		/// Read operators and operands from a ArrayAtom to ContentStreamScanner events.
		/// </summary>
		/// <param name="owner">What own this array, typically a page.</param>
		/// <param name="contents">The ArrayAtom with content data entries.</param>
		public virtual void Process(IndirectObject owner, ArrayAtom contents)
		{
			// A null Operators set is passed as null, which the documentation above describes as
			// returning every operator. The set is copied to an array on each call.
			this.Process(owner, contents, OpAtom.Find(contents, this.Operators != null ? this.Operators.ToArray() : null));
		}

		/// <summary>
		/// Read operators and operands from a ArrayAtom to ContentStreamScanner events.
		/// </summary>
		/// <param name="owner">What own this array, typically a page.</param>
		/// <param name="contents">The ArrayAtom with content data entries.</param>
		/// <param name="ops">An list of operators to scan for.</param>
		public virtual void Process(IndirectObject owner, ArrayAtom contents, IList<Tuple<string, int>> ops)
		{
			// Owners holds the chain of objects being processed. Meeting the same ID again means a
			// form draws itself directly or indirectly. The throw happens before the push and
			// outside the try, so Owners and _processDepth are left untouched. When this is
			// reached through Do, the exception is caught by the caller's per-item handler and
			// becomes a warning.
			foreach (var instance in this.Owners)
			{
				if (instance.ID == owner.ID)
				{
					throw new Exception("ContentStreamScanner Loop");
				}
			}
			try
			{
				this.Owners.Push(owner);
				this._processDepth++;
				for (int index = 0; index < ops.Count; index++)
				{
					// Checked before each operator. The return still runs finally, so Owners,
					// depth and stack stay consistent.
					if (this._abort)
						return;
					var op = ops[index];
					try
					{
						// An exception from one operator does not stop the scan. It is recorded
						// only when Warnings is set and is dropped otherwise. This covers missing
						// fonts, operand types that do not match, and text operators used outside
						// BT/ET.
						this.ProcessItem(owner, contents, op.Item1, op.Item2);
					}
					catch (Exception exp)
					{
						if (this.Warnings != null)
						{
							this.Warnings.Add($"ContentStreamScanner.ProcessItem {op.Item1}:{op.Item2}\r\n   {exp.ToString()}");
						}
					}
				}
			}
			finally
			{
				// Every Process call, nested ones included, leaves a single default state behind.
				// Call saves and restores its own stack around Process, so a nested reset does not
				// reach the outer stream. A subclass reading State after a top-level Process sees
				// defaults.
				this._stack = new Stack<GraphicsState>();
				this._stack.Push(new GraphicsState());
				// Abort is cleared only when the outermost Process finishes. This lets one Abort
				// unwind every nested Call before the flag is reset.
				if (--this._processDepth == 0)
					this._abort = false;
				this.Owners.Pop();
			}
		}

		/// <summary>
		/// Process a single content stream operation, updating the graphics and text state.
		/// <para>You may override this method and process the operator and its operands here.</para>
		/// </summary>
		/// <param name="owner">What own this array, typically a page.</param>
		/// <param name="contents">The ArrayAtom with content data entries.</param>
		/// <param name="op">The operation name.</param>
		/// <param name="pos">The position of the operator in the contents.</param>
		public virtual void ProcessItem(IndirectObject owner, ArrayAtom contents, string op, int pos)
		{
			GraphicsState gstate = null;

			if (op == null)
			{
				return;
			}

			switch (op)
			{
				case "q":   // q - save
					// The cloned state gets its own CTM, so cm after q does not change the saved
					// state. Colour and dash arrays are shared, but the operators below always
					// assign new arrays rather than writing into them.
					this._stack.Push(this._stack.Peek().Clone());
					return;

				case "Q":   // Q - restore
					// The bottom state is never popped. An unbalanced Q is ignored, so Peek always
					// has a state to return.
					if (this._stack.Count > 1)
					{
						this._stack.Pop();
					}
					return;

				case "cm":  // cm - concat
					var transform = new XTransform(GetOperands(contents, pos, 6));
					this._stack.Peek().CTM.PreMultiply(transform);
					return;

				case "CS":  // CS - StrokeColorSpace
					this._stack.Peek().StrokeColorSpace = GetName(contents, pos);
					return;

				case "cs":  // cs - FillColorSpace
					this._stack.Peek().FillColorSpace = GetName(contents, pos);
					return;

				case "SC":  // SC - StrokeColor
					gstate = this._stack.Peek();
					gstate.StrokeColorName = null;
					// The two-argument overload takes every number directly before the operator.
					// The operand count therefore follows the colour space without knowing it, so
					// a space with 3 components yields 3 values and one with 1 yields 1.
					gstate.StrokeColor = GetOperands(contents, pos);
					return;

				case "SCN": // SCN - StrokeColor or pattern
					gstate = this._stack.Peek();
					gstate.StrokeColorName = GetName(contents, pos);
					// When the last operand is a pattern name, the colour components end one entry
					// earlier, so counting starts at pos - 1. When GetName finds no name it
					// returns null and counting starts at pos. For example, "0.2 0.4 /P1 scn"
					// gives the name P1 and the colour [0.2, 0.4].
					gstate.StrokeColor = GetOperands(contents, gstate.StrokeColorName == null ? pos : pos - 1);
					return;

				case "sc":  // sc - FillColor
					gstate = this._stack.Peek();
					gstate.FillColorName = null;
					gstate.FillColor = GetOperands(contents, pos);
					return;

				case "scn": // scn - FillColor or pattern
					gstate = this._stack.Peek();
					gstate.FillColorName = GetName(contents, pos);
					gstate.FillColor = GetOperands(contents, gstate.FillColorName == null ? pos : pos - 1);
					return;

				case "G":   // G - StrokeColorDeviceGray
					gstate = this._stack.Peek();
					gstate.StrokeColorSpace = "DeviceGray";
					gstate.StrokeColorName = null;
					gstate.StrokeColor = GetOperands(contents, pos, 1);
					return;

				case "g":   // g - FillColorDeviceGray
					gstate = this._stack.Peek();
					gstate.FillColorSpace = "DeviceGray";
					gstate.FillColorName = null;
					gstate.FillColor = GetOperands(contents, pos, 1);
					return;

				case "RG":  // RG - StrokeColorDeviceRGB
					gstate = this._stack.Peek();
					gstate.StrokeColorSpace = "DeviceRGB";
					gstate.StrokeColorName = null;
					gstate.StrokeColor = GetOperands(contents, pos, 3);
					return;

				case "rg":  // rg - FillColorDeviceRGB
					gstate = this._stack.Peek();
					gstate.FillColorSpace = "DeviceRGB";
					gstate.FillColorName = null;
					gstate.FillColor = GetOperands(contents, pos, 3);
					return;

				case "K":   // K - StrokeColorDeviceCMYK
					gstate = this._stack.Peek();
					gstate.StrokeColorSpace = "DeviceCMYK";
					gstate.StrokeColorName = null;
					gstate.StrokeColor = GetOperands(contents, pos, 4);
					return;

				case "k":   // k - FillColorDeviceCMYK
					gstate = this._stack.Peek();
					gstate.FillColorSpace = "DeviceCMYK";
					gstate.FillColorName = null;
					gstate.FillColor = GetOperands(contents, pos, 4);
					return;

				case "w":   // w - set_line_width
					this._stack.Peek().LineWidth = GetOperand(contents, pos);
					return;

				case "J":   // J - set_line_cap_style
					this._stack.Peek().LineCap = (LineCap)GetInt32(contents, pos);
					return;

				case "j":   // j - set_line_join_style
					this._stack.Peek().LineJoin = (LineJoin)GetInt32(contents, pos);
					return;

				case "M":   // M - set_miter_limit
					this._stack.Peek().MiterLimit = GetOperand(contents, pos);
					return;

				case "d":   // d - set_dash_pattern
					gstate = this._stack.Peek();
					// The dash array is the entry two before d and the phase is the one directly
					// before it. If the entry is not an array, dash is null and the line below
					// throws, which is recorded as a warning.
					var dash = contents[pos - 2] as ArrayAtom;
					gstate.DashArray = GetOperands(dash, dash.Count);
					gstate.DashPhase = GetOperand(contents, pos);
					return;

				case "ri":  // ri - set_rendering_intent
					this._stack.Peek().RenderingIntent = ExtGState.GetRenderingIntent(GetName(contents, pos));
					return;

				case "i":   // i - set_flatness
					this._stack.Peek().Flatness = GetOperand(contents, pos);
					return;

				case "gs":  // gs - set_graphics_state
					// The resolved atom, not the name, is the cache key and the source for the
					// ExtGState.
					AtomAndObject gs = this.Resources.GetResource(owner, ResourceType.ExtGState, GetName(contents, pos));
					this.OnShowExtGState(owner, gs.Atom);
					return;

				case "Do":  // Do - show XObject
					AtomAndObject xod = this.Resources.GetResource(owner, ResourceType.XObject, GetName(contents, pos));
					this.OnShowFormXObject(xod.Object);
					return;

				case "d0":  // d0 - set_glyph_width
					this._stack.Peek().GlyphWidth = GetOperands(contents, pos, 2);
					return;

				case "d1":  // d1 - set_glyph_width_bound
					this._stack.Peek().GlyphWidthBounds = GetOperands(contents, pos, 6);
					return;

				case "Tc":  // Tc - character spacing
					this._stack.Peek().TextCharacterSpacing = GetOperand(contents, pos);
					return;

				case "Tw":  // Tw - word spacing
					this._stack.Peek().TextWordSpacing = GetOperand(contents, pos);
					return;

				case "Tz":  // Tz - horizontal scaling
					// Tz is given in percent and stored as a factor, so 50 becomes 0.5.
					this._stack.Peek().TextHorizontalScaling = GetOperand(contents, pos) / 100.0;
					return;

				case "TL":  // TL - leading
					this._stack.Peek().TextLeading = GetOperand(contents, pos);
					return;

				case "Tf":  // Tf - font
					// The font name is the operand two before Tf and the size is the one directly
					// before it.
					this._stack.Peek().TextFont = GetName(contents, pos - 1);
					this._stack.Peek().TextFontSize = GetOperand(contents, pos);
					return;

				case "Tr":  // Tr - rendering_mode
					this._stack.Peek().TextRenderingMode = (TextRenderingMode)GetInt32(contents, pos);
					return;

				case "Ts":  // Ts - rise
					this._stack.Peek().TextRise = GetOperand(contents, pos);
					return;

				case "BT":  // BT - begin_text
					// BT reuses the two preallocated matrices instead of allocating new ones, then
					// resets both to identity.
					this._text.TextMatrix = this._text._tm;
					this._text.TextLineMatrix = this._text._tlm;
					this._text.TextMatrix.Reset();
					this._text.TextLineMatrix.Reset();
					return;

				case "ET":  // ET - end_text
					// Outside BT/ET the matrices are null, so Td, TD, Tm, T*, ' and " throw there,
					// and Process records a warning. GetTextRenderingMatrix reads _tm directly and
					// still sees the last text matrix.
					this._text.TextMatrix = null;
					this._text.TextLineMatrix = null;
					return;

				case "Td":  // Td - set_start_postion
					this._t1.SetTransform(1, 0, 0, 1, GetOperand(contents, pos - 1), GetOperand(contents, pos));
					this._text.TextLineMatrix.PreMultiply(this._t1);
					this._text.TextMatrix.SetTransform(this._text.TextLineMatrix);
					return;

				case "TD":  // TD - set_start_postion_set_leading
					// TD sets the leading to minus ty before moving. A later T* then steps by the
					// same vertical amount; for example, "0 -14 TD" sets a leading of 14.
					this._stack.Peek().TextLeading = -GetOperand(contents, pos);
					this._t1.SetTransform(1, 0, 0, 1, GetOperand(contents, pos - 1), GetOperand(contents, pos));
					this._text.TextLineMatrix.PreMultiply(this._t1);
					this._text.TextMatrix.SetTransform(this._text.TextLineMatrix);
					return;

				case "Tm":  // Tm - set_text_matrix
					this._text.TextLineMatrix.Elements = GetOperands(contents, pos, 6);
					this._text.TextMatrix.SetTransform(this._text.TextLineMatrix);
					return;

				case "T*":  // T* - set_start_postion_with_leading
					// T* moves down by the leading. A leading of 14 adds a translation of (0, -14)
					// to the line matrix, and the text matrix restarts from the new line start.
					this._t1.SetTransform(1, 0, 0, 1, 0, -this._stack.Peek().TextLeading);
					this._text.TextLineMatrix.PreMultiply(this._t1);
					this._text.TextMatrix.SetTransform(this._text.TextLineMatrix);
					return;

				case "Tj":  // Tj - show_text
					if (this.DoShowText)
					{
						this.ShowText(owner, contents[pos - 1]);
					}
					return;

				case "'":   // ' - method_new_line_show_text
					this._t1.SetTransform(1, 0, 0, 1, 0, -this._stack.Peek().TextLeading);
					this._text.TextLineMatrix.PreMultiply(this._t1);
					this._text.TextMatrix.SetTransform(this._text.TextLineMatrix);
					if (this.DoShowText)
					{
						this.ShowText(owner, contents[pos - 1]);
					}
					return;

				case "\"":  // " - method_new_line_with_char_spacing_show_text
					// The operands of " are aw ac string, ending just before the operator.
					// GetOperand subtracts one more, so pos - 2 reads aw at pos - 3 and pos - 1
					// reads ac at pos - 2. The string itself is contents[pos - 1].
					this._stack.Peek().TextWordSpacing = GetOperand(contents, pos - 2);
					this._stack.Peek().TextCharacterSpacing = GetOperand(contents, pos - 1);
					this._t1.SetTransform(1, 0, 0, 1, 0, -this._stack.Peek().TextLeading);
					this._text.TextLineMatrix.PreMultiply(this._t1);
					this._text.TextMatrix.SetTransform(this._text.TextLineMatrix);
					if (this.DoShowText)
					{
						this.ShowText(owner, contents[pos - 1]);
					}
					return;

				case "TJ":  // TJ - show_text_with_positioning
					if (this.DoShowText)
					{
						this.ShowText(owner, contents[pos - 1]);
					}
					return;
			}
		}

		/// <summary>
		/// Calls the content stream in the content parameter using the scanner.
		/// <para>This can be usefull in nested Form XObjects if doing and bounding boxes and so on.</para>
		/// </summary>
		/// <param name="owner">The owner of the Atom list.</param>
		/// <param name="contents">A ArrayAtom List.</param>
		public virtual void Call(StreamObject owner, ArrayAtom contents)
		{
			// This is a one-shot flag set just before Call and cleared here. A Form XObject from
			// Do sets it to true and inherits a clone of the caller's graphics and text state. A
			// soft mask sets it to false and starts from defaults. Null comes from a direct
			// external call and behaves like true.
			bool isForm = _callDoGsPermitted ?? true;
			_callDoGsPermitted = null;

			FormXObject xo = owner as FormXObject;
			// The caller's stack and text state are swapped out and restored in finally. Nothing
			// the form does, including unbalanced q or Q or a changed CTM, reaches the caller.
			var ostack  = this._stack;
			this._stack = new Stack<GraphicsState>();
			this._stack.Push(isForm ? ostack.Peek().Clone() : new GraphicsState());

			var otransform = this._text;
			this._text = isForm ? this._text.Clone() : new TextState();

			try
			{
				if (xo != null)
				{
					XTransform formmatrix = xo.Matrix;
					// The form's Matrix is concatenated onto the cloned CTM before any operator
					// runs, so positions inside the form are in the caller's space. An identity
					// matrix is skipped.
					if (formmatrix != null && !formmatrix.IsIdentity)
						Stack.Peek().CTM.PreMultiply(formmatrix);
				}

				this.Process(owner, contents, OpAtom.Find(contents, this.Operators != null ? this.Operators.ToArray() : null));
			}
			finally
			{
				this._stack = ostack;
				this._text = otransform;
			}
		}

		#endregion

		#region internals

		/// <summary>
		/// Operands precede their operator, so the one nearest to the operator at p is at p - 1.
		/// </summary>
		static string GetName(ArrayAtom a, int p)
		{
			return a[p - 1, (Enum)null];
		}

		static int GetInt32(ArrayAtom a, int p)
		{
			return a[p - 1, 0];
		}

		static double GetOperand(ArrayAtom a, int p)
		{
			return a[p - 1, 0d];
		}

		static double[] GetOperands(ArrayAtom a, int p, int o)
		{
			double[] backing = new double[o];

			for (int i = 0; i < o; i++)
			{
				// Reads the o entries that end just before the operator. For example, cm at pos 10
				// with o = 6 reads indices 4 to 9, in stream order.
				backing[i] = a[p - o + i, 0d];
			}
			return backing;
		}

		static double[] GetOperands(ArrayAtom a, int o)
		{
			int n = o;

			for (int i = 1; i <= o; i++)
			{
				// Relies on the typed indexer returning the supplied default when an entry is not
				// a number, so double.MaxValue marks the first non-numeric entry while walking
				// back from index o-1. The loop stops there, leaving n as the count of numbers
				// directly before o. For example, with o = 10 and numbers at 7, 8 and 9 but an
				// operator atom at 6, n becomes 3 and indices 7 to 9 are read.
				if (a[o - i, double.MaxValue] == double.MaxValue)
				{
					n = i - 1;
					break;
				}
			}
			return GetOperands(a, o, n);
		}

		#endregion

		#region operators

		/// <summary>
		/// Applies parameters from extended graphics state.
		/// </summary>
		/// <param name="owner">The IndirectObject currently processing.</param>
		/// <param name="name">The ExtGState to be applied.</param>
		void OnShowExtGState(IndirectObject owner, Atom name)
		{
			ExtGState gstate = null;
			// ExtGStates are cached by their resource atom. A soft mask is scanned only when the
			// entry is first built, not each time gs applies it.
			this._gstates.TryGetValue(name, out gstate);
			if (gstate == null)
			{
				gstate = new ExtGState(owner, name, this._operators);
				this._gstates[name] = gstate;

				if (this.DoGraphicsStateSoftMasks && gstate.SoftMask != null)
				{
					this.OnShowExtGStateSoftMask(owner, gstate.SoftMask);
				}
			}

			GraphicsState istate = this._stack.Peek();

			// Only entries present in the ExtGState change the state. Absent ones keep their
			// current values.
			if (gstate.LineWidth != null)
				istate.LineWidth = gstate.LineWidth.Value;

			if (gstate.LineCap != null)
				istate.LineCap = gstate.LineCap.Value;

			if (gstate.LineJoin != null)
				istate.LineJoin = gstate.LineJoin.Value;

			if (gstate.MiterLimit != null)
				istate.MiterLimit = gstate.MiterLimit.Value;

			if (gstate.DashArray != null)
			{
				// DashPhase is applied together with DashArray, and TextFontSize together with
				// TextFont. Each pair is taken as a unit.
				istate.DashArray = gstate.DashArray;
				istate.DashPhase = gstate.DashPhase.Value;
			}

			if (gstate.RenderingIntent != null)
				istate.RenderingIntent = gstate.RenderingIntent.Value;

			if (gstate.StrokeOverprint != null)
				istate.StrokeOverprint = gstate.StrokeOverprint.Value;

			if (gstate.FillOverprint != null)
				istate.FillOverprint = gstate.FillOverprint.Value;

			if (gstate.OverprintMode != null)
				istate.OverprintMode = gstate.OverprintMode.Value;

			if (gstate.TextFont != null)
			{
				istate.TextFont = gstate.TextFont;
				istate.TextFontSize = gstate.TextFontSize.Value;
			}

			if (gstate.BlackGeneration != null)
				istate.BlackGeneration = gstate.BlackGeneration;

			if (gstate.UndercolorRemoval != null)
				istate.UndercolorRemoval = gstate.UndercolorRemoval;

			if (gstate.TransferFunction != null)
				istate.TransferFunction = gstate.TransferFunction;

			if (gstate.Halftone != null)
				istate.Halftone = gstate.Halftone;

			if (gstate.Flatness != null)
				istate.Flatness = gstate.Flatness.Value;

			if (gstate.Smoothness != null)
				istate.Smoothness = gstate.Smoothness.Value;

			if (gstate.StrokeAdjustment != null)
				istate.StrokeAdjustment = gstate.StrokeAdjustment.Value;

			if (gstate.BlendMode != null)
				istate.BlendMode = gstate.BlendMode;

			if (gstate.SoftMask != null)
				istate.SoftMask = gstate.SoftMask;

			if (gstate.StrokeAlpha != null)
				istate.StrokeAlpha = gstate.StrokeAlpha.Value;

			if (gstate.FillAlpha != null)
				istate.FillAlpha = gstate.FillAlpha.Value;

			if (gstate.AlphaIsShape != null)
				istate.AlphaIsShape = gstate.AlphaIsShape.Value;

			if (gstate.TextKnockout != null)
				istate.TextKnockout = gstate.TextKnockout.Value;
		}

		/// <summary>
		/// Handles an XObject drawn by the Do operator, calling it if it is a Form XObject and DoFormXObjects is set.
		/// </summary>
		/// <param name="owner">The XObject to be drawn.</param>
		void OnShowFormXObject(IndirectObject owner)
		{
			// A Type of Mask clears the current soft mask. This happens before the DoFormXObjects
			// check, so it happens even when forms are not scanned.
			if (Atom.GetName(owner.Resolve(Atom.GetItem(owner.Atom, "Type"))) == "Mask")
			{
				var gstate = this._stack.Peek();
				gstate.SoftMask = null;
			}

			// Without DoFormXObjects, Do affects nothing beyond the soft mask handling above.
			if (!this.DoFormXObjects)
				return;

			var xo = owner as WebAlvetor.ABCpdf13.Objects.FormXObject;
			if (xo != null)
			{
				// The first call, with a null buffer, gives the decompressed length used to size
				// the array. The second call fills it.
				var data = new byte[xo.CopyDecompressedData(null, 0, int.MaxValue)];
				xo.CopyDecompressedData(data, 0, int.MaxValue);
				var op = ArrayAtom.FromContentStream(data);
				// Set immediately before Call, which reads and clears it, so the form inherits the
				// caller's state.
				this._callDoGsPermitted = true;
				this.Call(xo, op);
			}
		}

		/// <summary>
		/// Scans the form of an ExtGState SoftMask, so that it is only scanned once.
		/// </summary>
		/// <param name="owner">The IndirectObject currently processing.</param>
		/// <param name="name">The SoftMask to be scanned.</param>
		void OnShowExtGStateSoftMask(IndirectObject owner, Atom name)
		{
			DictAtom dict = owner.Resolve(name) as DictAtom;
			if (dict != null)
			{
				WebAlvetor.ABCpdf13.Objects.FormXObject g = owner.ResolveObj(Atom.GetItem(dict, "G")) as WebAlvetor.ABCpdf13.Objects.FormXObject;
				// The /G form is recorded before it is scanned. A mask reached again while its own
				// form is being scanned, or later, is skipped.
				if (g != null && !this._softMasks.Contains(g.ID))
				{
					_softMasks.Add(g.ID);

					var data = new byte[g.CopyDecompressedData(null, 0, int.MaxValue)];
					g.CopyDecompressedData(data, 0, int.MaxValue);
					var op = ArrayAtom.FromContentStream(data);
					// A soft mask form is scanned from a default graphics state and a fresh text
					// state, not the state at the point of use.
					this._callDoGsPermitted = false;
					this.Call(g, op);
				}
			}
		}

		/// <summary>
		/// Fires ShowText for all chars in the text string.
		/// </summary>
		/// <param name="owner">The IndirectObject currently processing.</param>
		/// <param name="str">The text string or array to be shown.</param>
		void ShowText(IndirectObject owner, Atom str)
		{
			var font = this._stack.Peek().TextFont;
			// The default font is the empty string, so showing text before any Tf or gs font
			// throws here.
			if (string.IsNullOrEmpty(font))
			{
				throw new Exception("ContentStreamScanner.ShowText No Current Font");
			}

			AtomAndObject aao = Resources.GetResource(owner, ResourceType.Font, font);
			if (aao == null || aao.Object == null)
			{
				throw new Exception("ContentStreamScanner.ShowText Unknown Font");
			}

			FontObject fo = aao.Object as FontObject;
			if (fo == null)
			{
				throw new Exception($"ContentStreamScanner.ShowText Not FontObject {aao.Object.ID}");
			}

			FontEncoding enc = null;
			// Encodings are cached by font object ID and built once, with warnings from their
			// construction going to the list set at that time.
			this._encodings.TryGetValue(fo.ID, out enc);
			if (enc == null)
			{
				enc = new FontEncoding(fo, _warnings);
				this._encodings[fo.ID] = enc;
			}

			ShowText(str, enc);
		}

		/// <summary>
		/// Fires ShowText for all chars in the text string.
		/// </summary>
		/// <param name="str">The text to scan.</param>
		/// <param name="enc">The current font encoding.</param>
		void ShowText(Atom str, FontEncoding enc)
		{
			var sa = str as StringAtom;

			if (sa != null)
			{
				enc.DecodeMultibyte(sa.Data, _warnings);
				this.ShowText(enc.Codes, enc.CodeWidths, enc);
			}
			else
			{
				var aa = str as ArrayAtom;
				if (aa != null)
				{
					int c = aa.Count;
					// The size is read once for the whole array, since no operator can run between
					// its elements.
					double size = this._stack.Peek().TextFontSize;
					for (int i = 0; i < c; ++i)
					{
						// String elements come back as bytes and are decoded as text. Any other
						// element is treated as a numeric position adjustment.
						var b = aa[i, (byte[])null];
						if (b != null)
						{
							enc.DecodeMultibyte(b, _warnings);
							this.ShowText(enc.Codes, enc.CodeWidths, enc);
						}
						else
						{
							// TJ numbers are in thousandths of text space and move against the
							// writing direction. For example, 250 at size 12 with scaling 1 gives
							// a delta of -3. Horizontal scaling is left out for vertical fonts.
							double delta = -aa[i, 0d] * size / 1000 * (enc.Vertical ? 1.0 : this._stack.Peek().TextHorizontalScaling);
							this._text.Advance(delta, enc.Vertical);
						}
					}
				}
				else
				{
					// A show operand that is neither string nor array throws, and Process records
					// the warning.
					throw new Exception("ContentStreamScanner.ShowText Unhandled Type");
				}
			}
		}

		/// <summary>
		/// Move the point onwards in relation to hjow far the codes would travel with their prescribed widths.
		/// </summary>
		/// <param name="codes"></param>
		/// <param name="codeWidths"></param>
		/// <param name="enc"></param>
		void ShowText(List<int> codes, List<int> codeWidths, FontEncoding enc)
		{
			// Get widths for all codes
			var widths = this.DoWidths ? (enc.Vertical ? enc.GetHeights(codes) : enc.GetWidths(codes, codeWidths)) : null;

			// Get adjacement for all widths
			var adjustments = this.DoWidths ? enc.GetAdvances(widths) : null;

			// precalculate the adjustment scalings
			double total = 0;
			// With DoWidths false there are no adjustments, the total stays 0, and the text matrix
			// does not move for this run.
			if (adjustments != null)
			{
				var state = this._stack.Peek();
				var gspacing = state.TextCharacterSpacing;
				var gwspacing = state.TextWordSpacing;
				var gscale = state.TextFontSize;
				var gvscale = state.TextHorizontalScaling;

				for (int i = 0; i < adjustments.Count; ++i)
				{
					// Each advance is in glyph space per unit size. It is scaled by the font size,
					// then character spacing is added, then word spacing for code 32 when the
					// encoding allows it. Horizontal scaling is applied last and only when not
					// vertical. For example, advance 0.5, size 10, Tc 1, Tw 2 on a space, with Tz
					// 100, gives 8.
					var adjust = adjustments[i] * gscale + gspacing;
					if (enc.ApplyWordSpacing && codes[i] == 32)
						adjust += gwspacing;
					if (!enc.Vertical)
						adjust *= gvscale;
					adjustments[i] = adjust;
					total += adjust;
				}
			}

			// Get unicode for a string as whole for all codes
			var text = this.DoUnicode ? enc.GetText(codes) : null;
			var strings = this.DoUnicode ? enc.GetUnicode(codes) : null;

			this.ShowText(codes, codeWidths, widths, adjustments, total, text, strings, enc.Vertical);

			// The matrix moves only after the event fires, so an override of ShowText sees the
			// position at the start of the run.
			this.Text.Advance(total, enc.Vertical);
		}

		/// <summary>
		/// The classes ShowText method is called when the number of codes, widths and adjustments and related parameters are known.
		/// </summary>
		/// <param name="codes">A list of font decodings.</param>
		/// <param name="codeWidths">A list of code widths for each in collation with codes.</param>
		/// <param name="widths">A list of widths for each in collation with codes.</param>
		/// <param name="advances">A list of adjustments for each in collation with codes, with spacings and scalings applied..</param>
		/// <param name="advanceTotal">The sum total of the adjustment list.</param>
		/// <param name="text">The complete text of the glyphs not too non-compliant. May be null.</param>
		/// <param name="strings">A list of strings for each codes requiring more than one unicode point. May be null.</param>
		/// <param name="vertical">True for vertical writing modes.</param>
		internal virtual void ShowText(List<int> codes, List<int> codeWidths, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical)
		{
			// This overload drops codeWidths, so public overrides receive only the computed
			// widths.
			this.ShowText(codes, widths, advances, advanceTotal, text, strings, vertical);
		}

		/// <summary>
		/// The classes ShowText method is called when the number of codes, widths and adjustments and related parameters are known.
		/// </summary>
		/// <param name="codes">A list of font decodings.</param>
		/// <param name="widths">A list of widths for each in collation with codes.</param>
		/// <param name="advances">A list of adjustments for each in collation with codes, with spacings and scalings applied..</param>
		/// <param name="advanceTotal">The sum total of the adjustment list.</param>
		/// <param name="text">The complete text of the glyphs not too non-compliant. May be null.</param>
		/// <param name="strings">A list of strings for each codes requiring more than one unicode point. May be null.</param>
		/// <param name="vertical">True for vertical writing modes.</param>
		public virtual void ShowText(List<int> codes, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical)
		{
		}

		#endregion

		#region aux

		/// <summary>
		/// An object representing the current graphics state in a scanner.
		/// </summary>
		public class GraphicsState
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			string _cstrokespace;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			string _cfillspace;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double[] _cstroke;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			string _cstrokename;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double[] _cfill;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			string _cfillname;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _linewidth;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			LineCap _linecap;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			LineJoin _linejoin;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _miterlimit;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double[] _dasharray;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _dashphase;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			RenderingIntent _renderingintent;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _flatness;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _smoothness;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool _strokeadjust;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			BlendMode[] _blendmode;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			Atom _softmask;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool _strokeoverprint;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool _filloverprint;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _overmode;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			Atom _blackgeneration;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			Atom _undercolorremoval;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			Atom _transferfunction;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			Atom _halftone;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _strokealpha;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _fillalpha;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool _alphashape;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double[] _glyphwidth;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double[] _glyphbounds;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _charspacing;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _wordspacing;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _hscaling;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _leading;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			string _font;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _fontsize;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			TextRenderingMode _textrendermode;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			double _rise;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool _knockout;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			XTransform _ctm = new XTransform();

			#region constructor

			/// <summary>
			/// Create a state with the default state.
			/// </summary>
			public GraphicsState()
			{
				this._ctm = new XTransform();

				this.StrokeColorSpace = "DeviceGray";
				this.FillColorSpace = "DeviceGray";
				this.StrokeColor = new double[1] { 0 };
				this.StrokeColorName = null;
				this.FillColor = new double[1] { 0 };
				this.FillColorName = null;
				this.LineWidth = 1;
				this.LineCap = LineCap.Butt;
				this.LineJoin = LineJoin.Miter;
				this.MiterLimit = 10;
				this.DashArray = new double[] { 0 };
				this.DashPhase = 0;
				this.RenderingIntent = RenderingIntent.RelativeColorimetric;
				this.Flatness = 1;
				this.Smoothness = 0;
				this.StrokeAdjustment = false;
				this.BlendMode = null;
				this.SoftMask = null;
				this.StrokeOverprint = false;
				this.FillOverprint = false;
				this.OverprintMode = 0;
				this.BlackGeneration = null;
				this.UndercolorRemoval = null;
				this.TransferFunction = null;
				this.Halftone = null;
				this.StrokeAlpha = 1;
				this.FillAlpha = 1;
				this.AlphaIsShape = false;
				this.GlyphWidth = null;
				this.GlyphWidthBounds = null;
				this.TextCharacterSpacing = 0;
				this.TextWordSpacing = 0;
				this.TextHorizontalScaling = 1;
				this.TextLeading = 0;
				// Empty means no font has been selected; ShowText rejects it.
				this.TextFont = string.Empty;
				this.TextFontSize = 0;
				this.TextRenderingMode = TextRenderingMode.Fill;
				this.TextRise = 0;
				this.TextKnockout = true;
			}

			public GraphicsState Clone()
			{
				GraphicsState clone = (GraphicsState)this.MemberwiseClone();
				// MemberwiseClone would share the CTM instance, so a fresh copy of its elements is
				// made.
				clone._ctm = new XTransform(this._ctm.Elements);
				return clone;
			}

			#endregion

			/// <summary>
			/// The Current Transform Matrix.
			/// </summary>
			public XTransform CTM
			{
				get
				{
					return this._ctm;
				}
			}

			/// <summary>
			/// The current colorspace for stroke colors
			/// </summary>
			public string StrokeColorSpace
			{
				get
				{
					return this._cstrokespace;
				}
				set
				{
					this._cstrokespace = value;
				}
			}

			/// <summary>
			/// The current colorspace for fill colors
			/// </summary>
			public string FillColorSpace
			{
				get
				{
					return this._cfillspace;
				}
				set
				{
					this._cfillspace = value;
				}
			}

			/// <summary>
			/// The current stroke color, array of double.
			/// <para>This value is initialised in the constructor to [0]</para>
			/// </summary>
			public double[] StrokeColor
			{
				get
				{
					return this._cstroke;
				}
				set
				{
					this._cstroke = value;
				}
			}


			/// <summary>
			/// The current stroke color or pattern name if a pattern is used.
			/// </summary>
			public string StrokeColorName
			{
				get
				{
					return this._cstrokename;
				}
				set
				{
					this._cstrokename = value;
				}
			}

			/// <summary>
			/// The current fill color, array of double.
			/// <para>This value is initialised in the constructor to [0]</para>
			/// </summary>
			public double[] FillColor
			{
				get
				{
					return this._cfill;
				}
				set
				{
					this._cfill = value;
				}
			}

			/// <summary>
			/// The current fill color or pattern name if a pattern is used.
			/// </summary>
			public string FillColorName
			{
				get
				{
					return this._cfillname;
				}
				set
				{
					this._cfillname = value;
				}
			}

			public double LineWidth
			{
				get
				{
					return this._linewidth;
				}
				set
				{
					this._linewidth = value;
				}
			}

			public LineCap LineCap
			{
				get
				{
					return this._linecap;
				}
				set
				{
					this._linecap = value;
				}
			}

			public LineJoin LineJoin
			{
				get
				{
					return this._linejoin;
				}
				set
				{
					this._linejoin = value;
				}
			}

			public double MiterLimit
			{
				get
				{
					return this._miterlimit;
				}
				set
				{
					this._miterlimit = value;
				}
			}

			public double[] DashArray
			{
				get
				{
					return this._dasharray;
				}
				set
				{
					this._dasharray = value;
				}
			}

			public double DashPhase
			{
				get
				{
					return this._dashphase;
				}
				set
				{
					this._dashphase = value;
				}
			}

			public RenderingIntent RenderingIntent
			{
				get
				{
					return this._renderingintent;
				}
				set
				{
					this._renderingintent = value;
				}
			}

			/// <summary>
			/// The current flatness, defaults to 1
			/// </summary>
			public double Flatness
			{
				get
				{
					return this._flatness;
				}
				set
				{
					this._flatness = value;
				}
			}

			public double Smoothness
			{
				get
				{
					return this._smoothness;
				}
				set
				{
					this._smoothness = value;
				}
			}

			public bool StrokeAdjustment
			{
				get
				{
					return this._strokeadjust;
				}
				set
				{
					this._strokeadjust = value;
				}
			}

			/// <summary>
			/// The current blend mode.
			/// </summary>
			public BlendMode[] BlendMode
			{
				get
				{
					return this._blendmode;
				}
				set
				{
					this._blendmode = value;
				}
			}

			/// <summary>
			/// The current soft mask atom.
			/// </summary>
			public Atom SoftMask
			{
				get
				{
					return this._softmask;
				}
				set
				{
					this._softmask = value;
				}
			}

			public bool StrokeOverprint
			{
				get
				{
					return this._strokeoverprint;
				}
				set
				{
					this._strokeoverprint = value;
				}
			}

			public bool FillOverprint
			{
				get
				{
					return this._filloverprint;
				}
				set
				{
					this._filloverprint = value;
				}
			}

			public int OverprintMode
			{
				get
				{
					return this._overmode;
				}
				set
				{
					this._overmode = value;
				}
			}

			public Atom BlackGeneration
			{
				get
				{
					return this._blackgeneration;
				}
				set
				{
					this._blackgeneration = value;
				}
			}

			public Atom UndercolorRemoval
			{
				get
				{
					return this._undercolorremoval;
				}
				set
				{
					this._undercolorremoval = value;
				}
			}

			public Atom TransferFunction
			{
				get
				{
					return this._transferfunction;
				}
				set
				{
					this._transferfunction = value;
				}
			}

			public Atom Halftone
			{
				get
				{
					return this._halftone;
				}
				set
				{
					this._halftone = value;
				}
			}

			public double StrokeAlpha
			{
				get
				{
					return this._strokealpha;
				}
				set
				{
					this._strokealpha = value;
				}
			}

			public double FillAlpha
			{
				get
				{
					return this._fillalpha;
				}
				set
				{
					this._fillalpha = value;
				}
			}

			public bool AlphaIsShape
			{
				get
				{
					return this._alphashape;
				}
				set
				{
					this._alphashape = value;
				}
			}

			public double[] GlyphWidth
			{
				get
				{
					return this._glyphwidth;
				}
				set
				{
					this._glyphwidth = value;
				}
			}

			public double[] GlyphWidthBounds
			{
				get
				{
					return this._glyphbounds;
				}
				set
				{
					this._glyphbounds = value;
				}
			}

			/// <summary>
			/// The current text spacing, by default 0
			/// </summary>
			public double TextCharacterSpacing
			{
				get
				{
					return this._charspacing;
				}
				set
				{
					this._charspacing = value;
				}
			}

			/// <summary>
			/// The current word spacing, by default 0
			/// </summary>
			public double TextWordSpacing
			{
				get
				{
					return this._wordspacing;
				}
				set
				{
					this._wordspacing = value;
				}
			}

			/// <summary>
			/// The current horizontal scaling, by default 1
			/// </summary>
			public double TextHorizontalScaling
			{
				get
				{
					return this._hscaling;
				}
				set
				{
					this._hscaling = value;
				}
			}

			/// <summary>
			/// The current leading, by default 0
			/// </summary>
			public double TextLeading
			{
				get
				{
					return this._leading;
				}
				set
				{
					this._leading = value;
				}
			}

			/// <summary>
			/// The current font name.
			/// </summary>
			public string TextFont
			{
				get
				{
					return this._font;
				}
				set
				{
					this._font = value;
				}
			}

			/// <summary>
			/// The current font size.
			/// </summary>
			public double TextFontSize
			{
				get
				{
					return this._fontsize;
				}
				set
				{
					this._fontsize = value;
				}
			}

			public TextRenderingMode TextRenderingMode
			{
				get
				{
					return this._textrendermode;
				}
				set
				{
					this._textrendermode = value;
				}
			}

			public double TextRise
			{
				get
				{
					return this._rise;
				}
				set
				{
					this._rise = value;
				}
			}

			public bool TextKnockout
			{
				get
				{
					return this._knockout;
				}
				set
				{
					this._knockout = value;
				}
			}

		}

		/// <summary>
		/// This class contains lists of operations grouped by category. These are recommended categories in the PDF specification, but are not always used.
		/// </summary>
		public static class OperatorCategories
		{
			/// <summary>
			/// These are General Graphics State Operators.
			/// <para>w, J, j, M, d, ri, i, gs </para>
			/// </summary>
			public static readonly IList<string> GeneralGraphicsState = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"w", "J", "j", "M", "d", "ri", "i", "gs"
			});

			/// <summary>
			/// These Special Graphics State Operators.
			/// <para>q, Q, cm </para>
			/// </summary>
			public static readonly IList<string> SpecialGraphicsState = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"q", "Q", "cm"
			});

			/// <summary>
			/// Operators for path construction.
			/// <para>m, l, c, v, y, h, re </para>
			/// </summary>
			public static readonly IList<string> PathConstruction = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"m", "l", "c", "v", "y", "h", "re"
			});

			/// <summary>
			/// Operators for path painting.
			/// <para>S, s, f, F, f*, B, B*, b, b*, n </para>
			/// </summary>
			public static readonly IList<string> PathPainting = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"S", "s", "f", "F", "f*", "B", "B*", "b", "b*", "n"
			});

			/// <summary>
			/// Operators for clipping paths.
			/// <para>W, W* </para>
			/// </summary>
			public static readonly IList<string> ClippingPaths = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"W", "W*"
			});

			/// <summary>
			/// Operators for text objects.
			/// <para>BT, ET </para>
			/// </summary>
			public static readonly IList<string> TextObjects = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"BT", "ET"
			});

			/// <summary>
			/// Operators for text state.
			/// <para>Tc, Tw, Tz, TL, Tf, Tr, Ts </para>
			/// </summary>
			public static readonly IList<string> TextState = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"Tc", "Tw", "Tz", "TL", "Tf", "Tr", "Ts"
			});

			/// <summary>
			/// Operators for text positioning.
			/// <para>Td, TD, Tm, T* </para>
			/// </summary>
			public static readonly IList<string> TextPositioning = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"Td", "TD", "Tm", "T*"
			});

			/// <summary>
			/// Operators for text showing.
			/// <para>Tj, TJ, ', " </para>
			/// </summary>
			public static readonly IList<string> TextShowing = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"Tj", "TJ", "'", "\""
			});

			/// <summary>
			/// Operators for type 3 fonts.
			/// <para>d0, d1 </para>
			/// </summary>
			public static readonly IList<string> Type3Fonts = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"d0", "d1"
			});

			/// <summary>
			/// Operators for colour.
			/// <para>CS, cs, SC, SCN, sc, scn, G, g, RG, rg, K, k </para>
			/// </summary>
			public static readonly IList<string> Color = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"CS", "cs", "SC", "SCN", "sc", "scn", "G", "g", "RG", "rg", "K", "k"
			});

			/// <summary>
			/// Operators for colour in shading patterns.
			/// <para>sh </para>
			/// </summary>
			public static readonly IList<string> ShadingPatterns = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"sh"
			});

			/// <summary>
			/// Operators for inline images.
			/// <para>BI, ID, EI </para>
			/// </summary>
			public static readonly IList<string> InlineImages = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"BI", "ID", "EI"
			});

			/// <summary>
			/// Operators for XObjects.
			/// <para>Do </para>
			/// </summary>
			public static readonly IList<string> XObjects = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"Do"
			});

			/// <summary>
			/// Operators for marked content.
			/// <para>MP, DP, BMC, BDC, EMC </para>
			/// </summary>
			public static readonly IList<string> MarkedContent = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"MP", "DP", "BMC", "BDC", "EMC"
			});

			/// <summary>
			/// Operators for compatibility.
			/// <para>BX, EX </para>
			/// </summary>
			public static readonly IList<string> Compatibility = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[] {
				"BX", "EX"
			});
		}


		/// <summary>
		/// An object representing the current text state in a scanner.
		/// </summary>
		public class TextState
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal XTransform _tm;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal XTransform _tlm;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal XTransform _trm;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal XTransform _temp;

			#region constructor

			/// <summary>
			/// Create a state with the default state.
			/// </summary>
			public TextState()
			{
				// Preallocated so BT and the text operators reuse matrices instead of allocating
				// for each operator.
				this._tm = new XTransform();
				this._tlm = new XTransform();
				this._trm = new XTransform();
				this._temp = new XTransform();

				// Null means no text object is open; BT sets both.
				this.TextMatrix = null;
				this.TextLineMatrix = null;
			}

			internal TextState Clone()
			{
				// Each matrix is copied so the form or mask being called cannot move the caller's
				// text position.
				return new TextState()
				{
					_tm = this._tm != null ? this._tm.Clone() : null,
					_tlm = this._tlm != null ? this._tlm.Clone() : null,
					_trm = this._trm != null ? this._trm.Clone() : null,
					_temp = this._temp != null ? this._temp.Clone() : null,
					TextMatrix = this.TextMatrix != null ? this.TextMatrix.Clone() : null,
					TextLineMatrix = this.TextLineMatrix != null ? this.TextLineMatrix.Clone() : null,
				};
			}

			#endregion

			/// <summary>
			/// The current text matrix.
			/// </summary>
			public XTransform TextMatrix { get; set; }

			/// <summary>
			/// The current text line matrix.
			/// </summary>
			public XTransform TextLineMatrix { get; set; }

			/// <summary>
			///  Gets the current TRM
			/// </summary>
			/// <param name="state"></param>
			/// <returns></returns>
			public XTransform GetTextRenderingMatrix(GraphicsState state)
			{
				// Trm = [size*Th 0 0 size 0 rise] × Tm × CTM. With size 12, Th 1, rise 0 and
				// identity Tm and CTM, the result scales by 12. The same instance is returned each
				// time and is overwritten on the next call.
				this._trm.SetTransform(state.TextFontSize * state.TextHorizontalScaling, 0, 0, state.TextFontSize, 0, state.TextRise);
				this._trm.Multiply(this._tm);
				this._trm.Multiply(state.CTM);
				return this._trm;
			}

			public double Advance(double delta, bool vertical)
			{
				// Moves by delta along x, or by -delta along y when vertical, so vertical text
				// runs downward. The return value is the change in element 4 or 5; with an
				// identity text matrix and delta 12 it is 12.
				this._temp.SetTransform(1, 0, 0, 1, vertical ? 0 : delta, vertical ? -delta : 0);
				var previous = TextMatrix.Elements[vertical ? 5 : 4];
				TextMatrix.PreMultiply(this._temp);
				return TextMatrix.Elements[vertical ? 5 : 4] - previous;
			}
		}

		#endregion
	}
}
