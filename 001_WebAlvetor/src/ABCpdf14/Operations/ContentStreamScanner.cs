/*
 * Walks the operators of a PDF content stream and keeps a model of the graphics state and text
 * state as each operator runs; decoded shown text is handed to ShowText. Process or ProcessEx
 * takes the (operator, index) pairs found in a tokenised stream and calls ProcessItemEx for each
 * one. That method reads the operands just before the operator's index through VariantAtomList and
 * updates the top GraphicsState on _stack or the TextState in _text. The gs and Do operators
 * resolve resources through FindResource, and they can recurse into soft-mask and form XObject
 * content through CallEx, which swaps in its own stack and text state and restores the outer ones
 * afterwards. Text-showing operators end in the Show methods, which decode codes with a cached
 * FontEncoding, compute advances and move the text matrix.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Operations
{
	public class ContentStreamScanner
	{
		/// <summary>
		/// Holds one level of the graphics state. q pushes a Clone of the top level and Q pops it,
		/// so every setter call in ProcessItemEx and SetGraphicsState changes only the top entry of
		/// the scanner's stack.
		/// </summary>
		public class GraphicsState
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _strokeColorSpace;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _fillColorSpace;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double[] _strokeColor;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _strokeColorName;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double[] _fillColor;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _fillColorName;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _lineWidth;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private LineCap _lineCap;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private LineJoin _lineJoin;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _miterLimit;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double[] _dashArray;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _dashPhase;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private RenderingIntent _renderingIntent;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _flatness;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _smoothness;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _strokeAdjustment;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private BlendMode[] _blendMode;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Atom _softMask;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _strokeOverprint;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _fillOverprint;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _overprintMode;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Atom _blackGeneration;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Atom _undercolorRemoval;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Atom _transferFunction;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Atom _halftone;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _strokeAlpha;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _fillAlpha;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _alphaIsShape;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double[] _glyphWidth;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double[] _glyphWidthBounds;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _textCharacterSpacing;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _textWordSpacing;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _textHorizontalScaling;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _textLeading;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _textFont;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _textFontSize;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private TextRenderingMode _textRenderingMode;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _textRise;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _textKnockout;

			/// <summary>
			/// Read-only from outside, so cm and form matrices change the CTM in place through
			/// PreMultiply rather than replacing it.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XTransform _ctm = new XTransform();

			public XTransform CTM => _ctm;
			public string StrokeColorSpace
			{
				get
				{
					return _strokeColorSpace;
				}
				set
				{
					_strokeColorSpace = value;
				}
			}
			public string FillColorSpace
			{
				get
				{
					return _fillColorSpace;
				}
				set
				{
					_fillColorSpace = value;
				}
			}
			public double[] StrokeColor
			{
				get
				{
					return _strokeColor;
				}
				set
				{
					_strokeColor = value;
				}
			}
			public string StrokeColorName
			{
				get
				{
					return _strokeColorName;
				}
				set
				{
					_strokeColorName = value;
				}
			}
			public double[] FillColor
			{
				get
				{
					return _fillColor;
				}
				set
				{
					_fillColor = value;
				}
			}
			public string FillColorName
			{
				get
				{
					return _fillColorName;
				}
				set
				{
					_fillColorName = value;
				}
			}
			public double LineWidth
			{
				get
				{
					return _lineWidth;
				}
				set
				{
					_lineWidth = value;
				}
			}
			public LineCap LineCap
			{
				get
				{
					return _lineCap;
				}
				set
				{
					_lineCap = value;
				}
			}
			public LineJoin LineJoin
			{
				get
				{
					return _lineJoin;
				}
				set
				{
					_lineJoin = value;
				}
			}
			public double MiterLimit
			{
				get
				{
					return _miterLimit;
				}
				set
				{
					_miterLimit = value;
				}
			}
			public double[] DashArray
			{
				get
				{
					return _dashArray;
				}
				set
				{
					_dashArray = value;
				}
			}
			public double DashPhase
			{
				get
				{
					return _dashPhase;
				}
				set
				{
					_dashPhase = value;
				}
			}
			public RenderingIntent RenderingIntent
			{
				get
				{
					return _renderingIntent;
				}
				set
				{
					_renderingIntent = value;
				}
			}
			public double Flatness
			{
				get
				{
					return _flatness;
				}
				set
				{
					_flatness = value;
				}
			}
			public double Smoothness
			{
				get
				{
					return _smoothness;
				}
				set
				{
					_smoothness = value;
				}
			}
			public bool StrokeAdjustment
			{
				get
				{
					return _strokeAdjustment;
				}
				set
				{
					_strokeAdjustment = value;
				}
			}
			public BlendMode[] BlendMode
			{
				get
				{
					return _blendMode;
				}
				set
				{
					_blendMode = value;
				}
			}
			public Atom SoftMask
			{
				get
				{
					return _softMask;
				}
				set
				{
					_softMask = value;
				}
			}
			public bool StrokeOverprint
			{
				get
				{
					return _strokeOverprint;
				}
				set
				{
					_strokeOverprint = value;
				}
			}
			public bool FillOverprint
			{
				get
				{
					return _fillOverprint;
				}
				set
				{
					_fillOverprint = value;
				}
			}
			public int OverprintMode
			{
				get
				{
					return _overprintMode;
				}
				set
				{
					_overprintMode = value;
				}
			}
			public Atom BlackGeneration
			{
				get
				{
					return _blackGeneration;
				}
				set
				{
					_blackGeneration = value;
				}
			}
			public Atom UndercolorRemoval
			{
				get
				{
					return _undercolorRemoval;
				}
				set
				{
					_undercolorRemoval = value;
				}
			}
			public Atom TransferFunction
			{
				get
				{
					return _transferFunction;
				}
				set
				{
					_transferFunction = value;
				}
			}
			public Atom Halftone
			{
				get
				{
					return _halftone;
				}
				set
				{
					_halftone = value;
				}
			}
			public double StrokeAlpha
			{
				get
				{
					return _strokeAlpha;
				}
				set
				{
					_strokeAlpha = value;
				}
			}
			public double FillAlpha
			{
				get
				{
					return _fillAlpha;
				}
				set
				{
					_fillAlpha = value;
				}
			}
			public bool AlphaIsShape
			{
				get
				{
					return _alphaIsShape;
				}
				set
				{
					_alphaIsShape = value;
				}
			}
			public double[] GlyphWidth
			{
				get
				{
					return _glyphWidth;
				}
				set
				{
					_glyphWidth = value;
				}
			}
			public double[] GlyphWidthBounds
			{
				get
				{
					return _glyphWidthBounds;
				}
				set
				{
					_glyphWidthBounds = value;
				}
			}
			public double TextCharacterSpacing
			{
				get
				{
					return _textCharacterSpacing;
				}
				set
				{
					_textCharacterSpacing = value;
				}
			}
			public double TextWordSpacing
			{
				get
				{
					return _textWordSpacing;
				}
				set
				{
					_textWordSpacing = value;
				}
			}
			public double TextHorizontalScaling
			{
				get
				{
					return _textHorizontalScaling;
				}
				set
				{
					_textHorizontalScaling = value;
				}
			}
			public double TextLeading
			{
				get
				{
					return _textLeading;
				}
				set
				{
					_textLeading = value;
				}
			}
			public string TextFont
			{
				get
				{
					return _textFont;
				}
				set
				{
					_textFont = value;
				}
			}
			public double TextFontSize
			{
				get
				{
					return _textFontSize;
				}
				set
				{
					_textFontSize = value;
				}
			}
			public TextRenderingMode TextRenderingMode
			{
				get
				{
					return _textRenderingMode;
				}
				set
				{
					_textRenderingMode = value;
				}
			}
			public double TextRise
			{
				get
				{
					return _textRise;
				}
				set
				{
					_textRise = value;
				}
			}
			public bool TextKnockout
			{
				get
				{
					return _textKnockout;
				}
				set
				{
					_textKnockout = value;
				}
			}
			/// <summary>
			/// Starts from gray colour spaces with one zero component, line width 1, miter limit
			/// 10, full alpha, horizontal scaling 1.0 (Tz stores 100 as 1.0), an empty font name
			/// and knockout on. The Atom-valued members stay null until a gs dictionary supplies
			/// them.
			/// </summary>
			public GraphicsState()
			{
				_ctm = new XTransform();
				StrokeColorSpace = "DeviceGray";
				FillColorSpace = "DeviceGray";
				StrokeColor = new double[1];
				StrokeColorName = null;
				FillColor = new double[1];
				FillColorName = null;
				LineWidth = 1.0;
				LineCap = LineCap.Butt;
				LineJoin = LineJoin.Miter;
				MiterLimit = 10.0;
				DashArray = new double[1];
				DashPhase = 0.0;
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
				TextFont = string.Empty;
				TextFontSize = 0.0;
				TextRenderingMode = TextRenderingMode.Fill;
				TextRise = 0.0;
				TextKnockout = true;
			}

			/// <summary>
			/// MemberwiseClone shares the colour, dash, glyph-width and blend arrays and the Atom
			/// references with the source; this holds up because the scanner replaces those arrays
			/// instead of writing into them. Only the CTM is copied, because cm mutates it in place
			/// and Q must be able to return to the earlier matrix.
			/// </summary>
			public GraphicsState Clone()
			{
				GraphicsState graphicsState = (GraphicsState)MemberwiseClone();
				graphicsState._ctm = new XTransform(_ctm.Elements);
				return graphicsState;
			}
		}
		/// <summary>
		/// Tracks the text matrix and text line matrix between BT and ET. _tm and _tlm are reusable
		/// instances that BT binds to TextMatrix and TextLineMatrix; _trm and _temp are scratch
		/// matrices for GetTextRenderingMatrix and Advance.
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

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XTransform _textMatrix;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XTransform _textLineMatrix;

			public XTransform TextMatrix
			{
				get
				{
					return _textMatrix;
				}
				set
				{
					_textMatrix = value;
				}
			}
			public XTransform TextLineMatrix
			{
				get
				{
					return _textLineMatrix;
				}
				set
				{
					_textLineMatrix = value;
				}
			}

			/// <summary>
			/// TextMatrix and TextLineMatrix start null, so positioning and showing operators
			/// before the first BT throw a NullReferenceException, which Process records as a
			/// warning.
			/// </summary>
			public TextState()
			{
				_tm = new XTransform();
				_tlm = new XTransform();
				_trm = new XTransform();
				_temp = new XTransform();
				TextMatrix = null;
				TextLineMatrix = null;
			}

			/// <summary>
			/// Each matrix is cloned separately, so the copy and the source move their pens
			/// independently; CallEx relies on this when a form inherits the caller's text state.
			/// </summary>
			public TextState Clone()
			{
				return new TextState
				{
					_tm = _tm?.Clone(),
					_tlm = _tlm?.Clone(),
					_trm = _trm?.Clone(),
					_temp = _temp?.Clone(),
					TextMatrix = TextMatrix?.Clone(),
					TextLineMatrix = TextLineMatrix?.Clone()
				};
			}

			/// <summary>
			/// Builds the rendering matrix as [size×Th, 0, 0, size, 0, rise] × _tm × CTM. Example:
			/// Tf size 12 with Tz 50 gives Th 0.5, so the first row starts 6, 0. The result is the
			/// shared _trm, which the next call overwrites, so a caller that keeps it must copy it.
			/// </summary>
			public XTransform GetTextRenderingMatrix(GraphicsState state)
			{
				_trm.SetTransform(state.TextFontSize * state.TextHorizontalScaling, 0.0, 0.0, state.TextFontSize, 0.0, state.TextRise);
				_trm.Multiply(_tm);
				_trm.Multiply(state.CTM);
				return _trm;
			}

			/// <summary>
			/// Moves the pen by delta in text space by pre-multiplying a translation into
			/// TextMatrix: along x for horizontal text, and down y by delta for vertical text. It
			/// returns how far element 4 or 5 of the matrix moved, which can differ from delta when
			/// the matrix scales or rotates. It needs an open BT block, because TextMatrix is null
			/// otherwise.
			/// </summary>
			public double Advance(double delta, bool vertical)
			{
				_temp.SetTransform(1.0, 0.0, 0.0, 1.0, vertical ? 0.0 : delta, vertical ? (0.0 - delta) : 0.0);
				double start = TextMatrix.Elements[vertical ? 5 : 4];
				TextMatrix.PreMultiply(_temp);
				return TextMatrix.Elements[vertical ? 5 : 4] - start;
			}
		}

		/// <summary>
		/// Views the operand sequence either as an ArrayAtom or as a plain list of atoms; when List
		/// is set it takes precedence over Arr in every accessor. The GetOperand methods take the
		/// operator's own index and read backwards from the item just before it, so
		/// GetOperandDouble(pos) gives the last operand and pos - 1 gives the one before it.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct VariantAtomList
		{
			public ArrayAtom Arr;

			public IList<Atom> List;

			/// <summary>
			/// Gives operator-finding code a single IList&lt;Atom&gt; whichever form the operands
			/// are held in.
			/// </summary>
			public IList<Atom> OneList => (List != null) ? List : Arr;

			public VariantAtomList(ArrayAtom arr)
				: this()
			{
				Arr = arr;
				List = null;
			}

			public VariantAtomList(IList<Atom> list)
				: this()
			{
				Arr = null;
				List = list;
			}

			public Atom GetItem(int index)
			{
				if (List != null)
				{
					return List[index];
				}
				return Arr[index];
			}

			public Atom GetOperandAtom(int index)
			{
				if (List != null)
				{
					return List[index - 1];
				}
				return Arr[index - 1];
			}

			/// <summary>
			/// The list branch returns null when the operand is not a name; the array branch passes
			/// a null Enum to the ArrayAtom indexer instead.
			/// </summary>
			public string GetOperandName(int index)
			{
				if (List != null)
				{
					return (List[index - 1] as NameAtom)?.Text;
				}
				return Arr[index - 1, (Enum)null];
			}

			/// <summary>
			/// In the list branch, a non-number operand yields int.MinValue; the array branch
			/// passes 0 to the ArrayAtom indexer instead. Callers cast the result straight to
			/// enums.
			/// </summary>
			public int GetOperandInt(int index)
			{
				if (List != null)
				{
					return (List[index - 1] as NumAtom)?.Num ?? int.MinValue;
				}
				return Arr[index - 1, 0];
			}

			public double GetOperandDouble(int index)
			{
				if (List != null)
				{
					return (List[index - 1] as NumAtom)?.Real ?? 0.0;
				}
				return Arr[index - 1, 0.0];
			}

			/// <summary>
			/// Reads exactly n operands ending just before index; the loop covers index-n through
			/// index-1. Example: for '1 0 0 1 50 60 cm' with cm at index 6, n = 6 reads items 0 to
			/// 5. In the list branch a non-number item becomes 0.0.
			/// </summary>
			public double[] GetOperandDoubles(int index, int n)
			{
				double[] array = new double[n];
				index -= n;
				for (int i = 0; i < n; i++)
				{
					double[] obj = array;
					int num = i;
					double real;
					if (List != null)
					{
						NumAtom obj2 = List[index + i] as NumAtom;
						real = ((obj2 != null) ? obj2.Real : 0.0);
					}
					else
					{
						real = Arr[index + i, 0.0];
					}
					obj[num] = real;
				}
				return array;
			}

			/// <summary>
			/// Counts the run of consecutive numbers just before index, then reads that many. The
			/// count stops at the first non-NumAtom in the list branch, or at an item for which the
			/// ArrayAtom indexer returns double.MaxValue in the array branch. Example: for '/Cs1 cs
			/// 0.2 0.5 0.7 sc' with sc at index 5, the cs operator at index 1 stops the count at 3,
			/// which gives [0.2, 0.5, 0.7]. If every item back to the start is numeric, all index
			/// items are read.
			/// </summary>
			public double[] GetOperandDoubles(int index)
			{
				int num = index;
				for (int i = 1; i <= index; i++)
				{
					if (List != null)
					{
						if (!(List[index - i] is NumAtom))
						{
							num = i - 1;
							break;
						}
					}
					else if (Arr[index - i, double.MaxValue] == double.MaxValue)
					{
						num = i - 1;
						break;
					}
				}
				return GetOperandDoubles(index, num);
			}
		}

		/// <summary>
		/// Groups operator names by the kind of content-stream operation they perform. Each list is
		/// a ReadOnlyCollection, so callers cannot change the shared static instances.
		/// </summary>
		public static class OperatorCategories
		{
			public static readonly IList<string> GeneralGraphicsState = new ReadOnlyCollection<string>(new string[8]
			{
				"w",
				"J",
				"j",
				"M",
				"d",
				"ri",
				"i",
				"gs"
			});

			public static readonly IList<string> SpecialGraphicsState = new ReadOnlyCollection<string>(new string[3]
			{
				"q",
				"Q",
				"cm"
			});

			public static readonly IList<string> PathConstruction = new ReadOnlyCollection<string>(new string[7]
			{
				"m",
				"l",
				"c",
				"v",
				"y",
				"h",
				"re"
			});

			public static readonly IList<string> PathPainting = new ReadOnlyCollection<string>(new string[10]
			{
				"S",
				"s",
				"f",
				"F",
				"f*",
				"B",
				"B*",
				"b",
				"b*",
				"n"
			});

			public static readonly IList<string> ClippingPaths = new ReadOnlyCollection<string>(new string[2] { "W", "W*" });

			public static readonly IList<string> TextObjects = new ReadOnlyCollection<string>(new string[2] { "BT", "ET" });

			public static readonly IList<string> TextState = new ReadOnlyCollection<string>(new string[7]
			{
				"Tc",
				"Tw",
				"Tz",
				"TL",
				"Tf",
				"Tr",
				"Ts"
			});

			public static readonly IList<string> TextPositioning = new ReadOnlyCollection<string>(new string[4] { "Td", "TD", "Tm", "T*" });

			public static readonly IList<string> TextShowing = new ReadOnlyCollection<string>(new string[4] { "Tj", "TJ", "'", "\"" });

			public static readonly IList<string> Type3Fonts = new ReadOnlyCollection<string>(new string[2] { "d0", "d1" });

			public static readonly IList<string> Color = new ReadOnlyCollection<string>(new string[12]
			{
				"CS",
				"cs",
				"SC",
				"SCN",
				"sc",
				"scn",
				"G",
				"g",
				"RG",
				"rg",
				"K",
				"k"
			});

			public static readonly IList<string> ShadingPatterns = new ReadOnlyCollection<string>(new string[1] { "sh" });

			public static readonly IList<string> InlineImages = new ReadOnlyCollection<string>(new string[3] { "BI", "ID", "EI" });

			public static readonly IList<string> XObjects = new ReadOnlyCollection<string>(new string[1] { "Do" });

			public static readonly IList<string> MarkedContent = new ReadOnlyCollection<string>(new string[5] { "MP", "DP", "BMC", "BDC", "EMC" });

			public static readonly IList<string> Compatibility = new ReadOnlyCollection<string>(new string[2] { "BX", "EX" });
		}

		/// <summary>
		/// Set by Abort and checked before each operator. It therefore stops the current loop and
		/// every enclosing one, and it is cleared only when the outermost run finishes.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _aborted;

		/// <summary>
		/// Nesting count of Process and ProcessEx calls; it goes up on entry and down in their
		/// finally blocks.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _processDepth;

		/// <summary>
		/// One-shot flag that CallEx reads and clears. Null or true makes the nested pass start
		/// from the caller's state; false makes it start from defaults.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool? _inheritState;

		/// <summary>
		/// Operator-name filter. It is passed to OpAtom.Find as an array, to FindOpAtomsW, and to
		/// each new ExtGState.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HashSet<string> _operators;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _doShowText = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _doUnicode = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _doWidths = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _doFormXObjects;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _doGraphicsStateSoftMasks;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<string> _warnings;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Stack<GraphicsState> _stack = new Stack<GraphicsState>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TextState _text = new TextState();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XTransform _transform = new XTransform();

		/// <summary>
		/// ExtGState built for each gs dictionary atom, keyed by that atom. A scanner built from a
		/// sibling shares this same dictionary instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<Atom, ExtGState> _gstates = new Dictionary<Atom, ExtGState>();

		/// <summary>
		/// IDs of soft-mask group forms already scanned, so each one runs only once across scanners
		/// that share this set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal HashSet<int> _softMasks = new HashSet<int>();

		/// <summary>
		/// FontEncoding for each font object ID, built on the first show with that font and shared
		/// with sibling scanners.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<int, FontEncoding> _fontEncodings = new Dictionary<int, FontEncoding>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Resorcerer _resources = new Resorcerer();

		/// <summary>
		/// Chain of objects whose content is being processed, innermost on top. It is used for
		/// cycle detection and for resource lookup.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Stack<IndirectObject> _owners = new Stack<IndirectObject>();

		public Resorcerer Resources => _resources;

		public HashSet<string> Operators
		{
			get
			{
				return _operators;
			}
			set
			{
				_operators = value;
			}
		}

		public bool DoShowText
		{
			get
			{
				return _doShowText;
			}
			set
			{
				_doShowText = value;
			}
		}

		public bool DoUnicode
		{
			get
			{
				return _doUnicode;
			}
			set
			{
				_doUnicode = value;
			}
		}

		public bool DoWidths
		{
			get
			{
				return _doWidths;
			}
			set
			{
				_doWidths = value;
			}
		}

		public bool DoFormXObjects
		{
			get
			{
				return _doFormXObjects;
			}
			set
			{
				_doFormXObjects = value;
			}
		}

		public bool DoGraphicsStateSoftMasks
		{
			get
			{
				return _doGraphicsStateSoftMasks;
			}
			set
			{
				_doGraphicsStateSoftMasks = value;
			}
		}

		public Stack<IndirectObject> Owners
		{
			get
			{
				return _owners;
			}
			set
			{
				_owners = value;
			}
		}

		public List<string> Warnings
		{
			get
			{
				return _warnings;
			}
			set
			{
				_warnings = value;
			}
		}

		/// <summary>
		/// Returns the top of the graphics state stack, or null if the stack is empty. The
		/// constructor and the end of every Process run leave one default state on it.
		/// </summary>
		public GraphicsState State
		{
			get
			{
				if (_stack.Count <= 0)
				{
					return null;
				}
				return _stack.Peek();
			}
		}

		public Stack<GraphicsState> Stack
		{
			get
			{
				return _stack;
			}
			set
			{
				_stack = value;
			}
		}

		public TextState Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		/// <summary>
		/// Pushes the base state, which Q never pops.
		/// </summary>
		public ContentStreamScanner()
		{
			_stack.Push(new GraphicsState());
		}

		/// <summary>
		/// Shares the sibling's resource resolver and its ExtGState, soft-mask and font-encoding
		/// caches by reference, so work cached by either scanner is reused by the other. The
		/// graphics state and text state start fresh.
		/// </summary>
		public ContentStreamScanner(ContentStreamScanner sibling)
			: this()
		{
			SetResources(sibling.Resources);
			_gstates = sibling._gstates;
			_softMasks = sibling._softMasks;
			_fontEncodings = sibling._fontEncodings;
		}

		private void SetResources(Resorcerer resources)
		{
			_resources = resources;
		}

		/// <summary>
		/// When owner is the object currently on top of Owners, GetResource receives the whole
		/// chain of enclosing owners. For any other owner, only that object is passed.
		/// </summary>
		internal AtomAndObject FindResource(IndirectObject owner, ResourceType type, string name)
		{
			if (Owners.Count > 0 && Owners.Peek().ID == owner.ID)
			{
				return Resources.GetResource(Owners, type, name);
			}
			return Resources.GetResource(owner, type, name);
		}

		/// <summary>
		/// Only sets a flag: scanning stops before the next operator, not in the middle of the
		/// current one.
		/// </summary>
		public virtual void Abort()
		{
			_aborted = true;
		}

		/// <summary>
		/// Finds the operators in contents, limited to Operators when it is set, and then runs
		/// them.
		/// </summary>
		public virtual void Process(IndirectObject owner, ArrayAtom contents)
		{
			Process(owner, contents, OpAtom.Find(contents, (Operators != null) ? Operators.ToArray() : null));
		}

		/// <summary>
		/// Runs each (operator, index) pair in order. An exception from one operator is added to
		/// Warnings when that list exists and is dropped otherwise, so one bad operator never stops
		/// the rest of the stream.
		/// </summary>
		public virtual void Process(IndirectObject owner, ArrayAtom contents, IList<Tuple<string, int>> ops)
		{
			// An owner already on the Owners stack means a form draws itself, directly or
			// through other forms; this throws before anything is pushed or popped.
			foreach (IndirectObject owner2 in Owners)
			{
				if (owner2.ID == owner.ID)
				{
					throw new Exception("Circular reference while processing form XObject");
				}
			}
			try
			{
				// The push happens inside try, so the matching Pop in finally runs on every exit
				// path, including abort.
				Owners.Push(owner);
				_processDepth++;
				for (int i = 0; i < ops.Count; i++)
				{
					if (_aborted)
					{
						break;
					}
					Tuple<string, int> tuple = ops[i];
					try
					{
						ProcessItem(owner, contents, tuple.Item1, tuple.Item2);
					}
					catch (Exception ex)
					{
						if (Warnings != null)
						{
							Warnings.Add($"Error processing op '{tuple.Item1}' at index {tuple.Item2}: {ex}");
						}
					}
				}
			}
			finally
			{
				// After every run the stack is reset to one default state, and the abort flag is
				// cleared when the outermost run ends, so a later Process starts clean even if q
				// and Q were unbalanced.
				_stack = new Stack<GraphicsState>();
				_stack.Push(new GraphicsState());
				if (--_processDepth == 0)
					_aborted = false;
				Owners.Pop();
			}
		}

		/// <summary>
		/// Follows the same flow as Process for a VariantAtomList. When ops is null, the operator
		/// pairs are found in whichever list form the contents hold.
		/// </summary>
		internal virtual void ProcessEx(IndirectObject owner, in VariantAtomList contents, IList<WTuple<string, int>> ops = null)
		{
			if (ops == null)
			{
				ops = ObjectUtils.FindOpAtomsW<Atom, ArrayAtom>(contents.OneList, Operators);
			}
			foreach (IndirectObject owner2 in Owners)
			{
				if (owner2.ID == owner.ID)
				{
					throw new Exception("Circular reference while processing form XObject");
				}
			}
			try
			{
				Owners.Push(owner);
				_processDepth++;
				for (int i = 0; i < ops.Count; i++)
				{
					if (_aborted)
					{
						break;
					}
					WTuple<string, int> wTuple = ops[i];
					try
					{
						ProcessItemEx(owner, in contents, wTuple.Item1, wTuple.Item2);
					}
					catch (Exception ex)
					{
						if (Warnings != null)
						{
							Warnings.Add($"Error processing op '{wTuple.Item1}' at index {wTuple.Item2}: {ex}");
						}
					}
				}
			}
			finally
			{
				_stack = new Stack<GraphicsState>();
				_stack.Push(new GraphicsState());
				if (--_processDepth == 0)
					_aborted = false;
				Owners.Pop();
			}
		}

		/// <summary>
		/// Wraps the ArrayAtom so that both entry points share ProcessItemEx.
		/// </summary>
		public virtual void ProcessItem(IndirectObject owner, ArrayAtom contents, string op, int pos)
		{
			ContentStreamScanner contentStreamScanner = this;
			IndirectObject owner2 = owner;
			VariantAtomList A_ = new VariantAtomList(contents);
			contentStreamScanner.ProcessItemEx(owner2, in A_, op, pos);
		}

		/// <summary>
		/// Handles one operator at index pos, reading its operands at lower indices. Operators
		/// without a case here, such as path construction and painting, change nothing.
		/// </summary>
		internal virtual void ProcessItemEx(IndirectObject owner, in VariantAtomList contents0, string op, int pos)
		{
			GraphicsState graphicsState = null;
			switch (op)
			{
			// The pushed copy takes the changes that follow, so Q can return to the state as it
			// was at q.
			case "q":
				_stack.Push(_stack.Peek().Clone());
				break;
			case "Q":
				// The base state is never popped, so more Q than q leaves it in place.
				if (_stack.Count > 1)
				{
					_stack.Pop();
				}
				break;
			// Reads six numbers a b c d e f and pre-multiplies them into the CTM, so the new
			// transform applies inside the existing one.
			case "cm":
			{
				XTransform transform = new XTransform(contents0.GetOperandDoubles(pos, 6));
				_stack.Peek().CTM.PreMultiply(transform);
				break;
			}
			// Choosing a colour space resets the colour to that space's initial value and drops
			// any pattern name. If GetInitialColor throws for an unknown space, the space has
			// already been stored but the colour keeps its old value, and the error becomes a
			// warning.
			case "CS":
			{
				string name = contents0.GetOperandName(pos);
				graphicsState = _stack.Peek();
				graphicsState.StrokeColorSpace = name;
				graphicsState.StrokeColorName = null;
				graphicsState.StrokeColor = GetInitialColor(owner, name);
				break;
			}
			case "cs":
			{
				string name = contents0.GetOperandName(pos);
				graphicsState = _stack.Peek();
				graphicsState.FillColorSpace = name;
				graphicsState.FillColorName = null;
				graphicsState.FillColor = GetInitialColor(owner, name);
				break;
			}
			case "SC":
				graphicsState = _stack.Peek();
				graphicsState.StrokeColorName = null;
				graphicsState.StrokeColor = contents0.GetOperandDoubles(pos);
				break;
			// SCN may end with a pattern name. For '0.5 /P1 SCN' the name is read first and the
			// numbers are then collected ending before the name, which gives [0.5]; without a
			// name, the numbers end just before the operator.
			case "SCN":
				graphicsState = _stack.Peek();
				graphicsState.StrokeColorName = contents0.GetOperandName(pos);
				graphicsState.StrokeColor = contents0.GetOperandDoubles((graphicsState.StrokeColorName == null) ? pos : (pos - 1));
				break;
			case "sc":
				graphicsState = _stack.Peek();
				graphicsState.FillColorName = null;
				graphicsState.FillColor = contents0.GetOperandDoubles(pos);
				break;
			case "scn":
				graphicsState = _stack.Peek();
				graphicsState.FillColorName = contents0.GetOperandName(pos);
				graphicsState.FillColor = contents0.GetOperandDoubles((graphicsState.FillColorName == null) ? pos : (pos - 1));
				break;
			// The device-colour operators set the space and read a fixed count of components: 1
			// for G and g, 3 for RG and rg, 4 for K and k.
			case "G":
				graphicsState = _stack.Peek();
				graphicsState.StrokeColorSpace = "DeviceGray";
				graphicsState.StrokeColorName = null;
				graphicsState.StrokeColor = contents0.GetOperandDoubles(pos, 1);
				break;
			case "g":
				graphicsState = _stack.Peek();
				graphicsState.FillColorSpace = "DeviceGray";
				graphicsState.FillColorName = null;
				graphicsState.FillColor = contents0.GetOperandDoubles(pos, 1);
				break;
			case "RG":
				graphicsState = _stack.Peek();
				graphicsState.StrokeColorSpace = "DeviceRGB";
				graphicsState.StrokeColorName = null;
				graphicsState.StrokeColor = contents0.GetOperandDoubles(pos, 3);
				break;
			case "rg":
				graphicsState = _stack.Peek();
				graphicsState.FillColorSpace = "DeviceRGB";
				graphicsState.FillColorName = null;
				graphicsState.FillColor = contents0.GetOperandDoubles(pos, 3);
				break;
			case "K":
				graphicsState = _stack.Peek();
				graphicsState.StrokeColorSpace = "DeviceCMYK";
				graphicsState.StrokeColorName = null;
				graphicsState.StrokeColor = contents0.GetOperandDoubles(pos, 4);
				break;
			case "k":
				graphicsState = _stack.Peek();
				graphicsState.FillColorSpace = "DeviceCMYK";
				graphicsState.FillColorName = null;
				graphicsState.FillColor = contents0.GetOperandDoubles(pos, 4);
				break;
			case "w":
				_stack.Peek().LineWidth = contents0.GetOperandDouble(pos);
				break;
			// The integer is cast to the enum without a range check, so any value read is stored
			// as it is.
			case "J":
				_stack.Peek().LineCap = (LineCap)contents0.GetOperandInt(pos);
				break;
			case "j":
				_stack.Peek().LineJoin = (LineJoin)contents0.GetOperandInt(pos);
				break;
			case "M":
				_stack.Peek().MiterLimit = contents0.GetOperandDouble(pos);
				break;
			// In '[3 2] 0 d' the array sits two items before d and the phase sits just before it.
			// The array's elements are read by counting numbers back from its end. A non-array
			// operand leaves arrayAtom null, so the Count access throws and the error becomes a
			// warning.
			case "d":
			{
				graphicsState = _stack.Peek();
				ArrayAtom arrayAtom = contents0.GetOperandAtom(pos - 1) as ArrayAtom;
				graphicsState.DashArray = new VariantAtomList(arrayAtom).GetOperandDoubles(arrayAtom.Count);
				graphicsState.DashPhase = contents0.GetOperandDouble(pos);
				break;
			}
			case "ri":
				_stack.Peek().RenderingIntent = ExtGState.GetRenderingIntent(contents0.GetOperandName(pos));
				break;
			case "i":
				_stack.Peek().Flatness = contents0.GetOperandDouble(pos);
				break;
			// Looks the name up among ExtGState resources and copies the entries that dictionary
			// defines into the top state.
			case "gs":
			{
				AtomAndObject atomAndObject = FindResource(owner, ResourceType.ExtGState, contents0.GetOperandName(pos));
				SetGraphicsState(owner, atomAndObject.Atom);
				break;
			}
			// Resolves the XObject and passes the resolved object on; for a form, that can run its
			// content in a nested pass.
			case "Do":
			{
				AtomAndObject atomAndObject = FindResource(owner, ResourceType.XObject, contents0.GetOperandName(pos));
				SetGraphicsState(atomAndObject.Object);
				break;
			}
			// d0 takes two numbers and d1 takes six, each ending just before the operator.
			case "d0":
				_stack.Peek().GlyphWidth = contents0.GetOperandDoubles(pos, 2);
				break;
			case "d1":
				_stack.Peek().GlyphWidthBounds = contents0.GetOperandDoubles(pos, 6);
				break;
			case "Tc":
				_stack.Peek().TextCharacterSpacing = contents0.GetOperandDouble(pos);
				break;
			case "Tw":
				_stack.Peek().TextWordSpacing = contents0.GetOperandDouble(pos);
				break;
			// Stored as a fraction: 'Tz 80' gives 0.8, the factor later used to scale horizontal
			// advances.
			case "Tz":
				_stack.Peek().TextHorizontalScaling = contents0.GetOperandDouble(pos) / 100.0;
				break;
			case "TL":
				_stack.Peek().TextLeading = contents0.GetOperandDouble(pos);
				break;
			// In '/F1 12 Tf' the font name sits two items before the operator and the size sits
			// just before it.
			case "Tf":
				_stack.Peek().TextFont = contents0.GetOperandName(pos - 1);
				_stack.Peek().TextFontSize = contents0.GetOperandDouble(pos);
				break;
			case "Tr":
				_stack.Peek().TextRenderingMode = (TextRenderingMode)contents0.GetOperandInt(pos);
				break;
			case "Ts":
				_stack.Peek().TextRise = contents0.GetOperandDouble(pos);
				break;
			// Binds TextMatrix and TextLineMatrix to the reusable _tm and _tlm and resets both, so
			// each text object starts fresh without allocating new matrices.
			case "BT":
				_text.TextMatrix = _text._tm;
				_text.TextLineMatrix = _text._tlm;
				_text.TextMatrix.Reset();
				_text.TextLineMatrix.Reset();
				break;
			// Clears both references. _tm and _tlm keep their last values, but positioning and
			// showing fail until the next BT.
			case "ET":
				_text.TextMatrix = null;
				_text.TextLineMatrix = null;
				break;
			// Translates the line matrix by (tx, ty) and copies it into the text matrix, so both
			// start the new line at the same place.
			case "Td":
				_transform.SetTransform(1.0, 0.0, 0.0, 1.0, contents0.GetOperandDouble(pos - 1), contents0.GetOperandDouble(pos));
				_text.TextLineMatrix.PreMultiply(_transform);
				_text.TextMatrix.SetTransform(_text.TextLineMatrix);
				break;
			// TD also sets the leading to -ty: '0 -14 TD' sets the leading to 14 and then moves
			// down 14.
			case "TD":
				_stack.Peek().TextLeading = 0.0 - contents0.GetOperandDouble(pos);
				_transform.SetTransform(1.0, 0.0, 0.0, 1.0, contents0.GetOperandDouble(pos - 1), contents0.GetOperandDouble(pos));
				_text.TextLineMatrix.PreMultiply(_transform);
				_text.TextMatrix.SetTransform(_text.TextLineMatrix);
				break;
			// Replaces the line matrix elements outright instead of combining them, then copies
			// the line matrix into the text matrix.
			case "Tm":
				_text.TextLineMatrix.Elements = contents0.GetOperandDoubles(pos, 6);
				_text.TextMatrix.SetTransform(_text.TextLineMatrix);
				break;
			// Moves to the next line by translating down by the current leading.
			case "T*":
				_transform.SetTransform(1.0, 0.0, 0.0, 1.0, 0.0, 0.0 - _stack.Peek().TextLeading);
				_text.TextLineMatrix.PreMultiply(_transform);
				_text.TextMatrix.SetTransform(_text.TextLineMatrix);
				break;
			// Both take their single operand just before the operator; Show tells a string from an
			// array.
			case "Tj":
			case "TJ":
				if (DoShowText)
				{
					Show(owner, contents0.GetOperandAtom(pos));
				}
				break;
			// Acts as T* followed by Tj, so the line move happens even when DoShowText is off.
			case "'":
				_transform.SetTransform(1.0, 0.0, 0.0, 1.0, 0.0, 0.0 - _stack.Peek().TextLeading);
				_text.TextLineMatrix.PreMultiply(_transform);
				_text.TextMatrix.SetTransform(_text.TextLineMatrix);
				if (DoShowText)
				{
					Show(owner, contents0.GetOperandAtom(pos));
				}
				break;
			// For '2 1 (Hi) "' this sets word spacing 2 from three items back and character
			// spacing 1 from two items back, moves to the next line, and then shows the string.
			case "\"":
				_stack.Peek().TextWordSpacing = contents0.GetOperandDouble(pos - 2);
				_stack.Peek().TextCharacterSpacing = contents0.GetOperandDouble(pos - 1);
				_transform.SetTransform(1.0, 0.0, 0.0, 1.0, 0.0, 0.0 - _stack.Peek().TextLeading);
				_text.TextLineMatrix.PreMultiply(_transform);
				_text.TextMatrix.SetTransform(_text.TextLineMatrix);
				if (DoShowText)
				{
					Show(owner, contents0.GetOperandAtom(pos));
				}
				break;
			}
		}

		/// <summary>
		/// Runs a stream's contents in a nested pass and restores the caller's state afterwards.
		/// </summary>
		public virtual void Call(StreamObject owner, ArrayAtom contents)
		{
			ContentStreamScanner contentStreamScanner = this;
			StreamObject owner2 = owner;
			VariantAtomList A_ = new VariantAtomList(contents);
			contentStreamScanner.CallEx(owner2, in A_, null);
		}

		/// <summary>
		/// Runs the owner's content in a nested pass with its own stack and text state. The pass
		/// starts from a copy of the caller's top state and text state unless _inheritState was set
		/// to false, in which case it starts from defaults. The inner Process replaces _stack in
		/// its finally block, so saving and restoring both fields here is what keeps the outer
		/// scan's state intact.
		/// </summary>
		internal virtual void CallEx(StreamObject owner, in VariantAtomList contents, object contentInfo)
		{
			// Reads and clears the one-shot flag, so it affects this call only and not forms
			// reached from inside it.
			bool inherit = _inheritState.GetValueOrDefault(true);
			_inheritState = null;
			FormXObject formXObject = owner as FormXObject;
			Stack<GraphicsState> savedStack = _stack;
			_stack = new Stack<GraphicsState>();
			_stack.Push(inherit ? savedStack.Peek().Clone() : new GraphicsState());
			TextState savedText = _text;
			_text = inherit ? _text.Clone() : new TextState();
			try
			{
				if (formXObject != null)
				{
					// A form's own matrix is applied on top of the starting CTM before its
					// operators run.
					XTransform matrix = formXObject.Matrix;
					if (matrix != null && !matrix.IsIdentity)
					{
						Stack.Peek().CTM.PreMultiply(matrix);
					}
				}
				if (contents.List == null)
				{
					Process(owner, contents.Arr, OpAtom.Find(contents.Arr, (Operators != null) ? Operators.ToArray() : null));
					return;
				}
				ProcessEx(owner, in contents, ObjectUtils.FindOpAtomsW<Atom, ArrayAtom>(contents.List, Operators));
			}
			finally
			{
				_stack = savedStack;
				_text = savedText;
			}
		}

		/// <summary>
		/// Sizes the buffer from a first CopyDecompressedData call made with a null buffer, then
		/// copies the data and tokenises it. contentInfo is always null here.
		/// </summary>
		internal virtual VariantAtomList GetContents(ref StreamObject obj, out object contentInfo)
		{
			contentInfo = null;
			byte[] array = new byte[obj.CopyDecompressedData(null, 0, int.MaxValue)];
			obj.CopyDecompressedData(array, 0, int.MaxValue);
			return new VariantAtomList(ArrayAtom.FromContentStream(array));
		}

		/// <summary>
		/// Gives the starting colour for a colour space name: zero components for gray and RGB,
		/// black (0, 0, 0, 1) for CMYK, no components for Pattern, and 1.0 per component for
		/// Separation and DeviceN. Other names are looked up as ColorSpace resources, and a name
		/// with no resource throws.
		/// </summary>
		internal double[] GetInitialColor(IndirectObject owner, string colorSpace)
		{
			switch (colorSpace)
			{
			case "DeviceGray":
				return new double[1];
			case "DeviceRGB":
				return new double[3];
			case "DeviceCMYK":
				return new double[4] { 0.0, 0.0, 0.0, 1.0 };
			case "Pattern":
				return new double[0];
			default:
			{
				AtomAndObject atomAndObject = FindResource(owner, ResourceType.ColorSpace, colorSpace);
				if (atomAndObject == null)
				{
					throw new Exception("Missing resource");
				}
				// Uses the resolved object's atom when the resource points at an indirect object,
				// and the direct atom otherwise.
				Atom atom = ((atomAndObject.Object != null) ? atomAndObject.Object.Atom : atomAndObject.Atom);
				switch (ColorSpace.GetColorSpaceType(owner, atom))
				{
				case ColorSpaceType.DeviceGray:
				case ColorSpaceType.CalGray:
					return new double[1];
				case ColorSpaceType.DeviceRGB:
				case ColorSpaceType.CalRGB:
					return new double[3];
				case ColorSpaceType.Lab:
					return ColorSpace.GetLabOrIccInitialColor(owner, atom, 3);
				case ColorSpaceType.DeviceCMYK:
					return new double[4] { 0.0, 0.0, 0.0, 1.0 };
				case ColorSpaceType.ICCBased:
					// ICC-based spaces get their component count from GetIccComponentCount before
					// the initial colour is built.
					return ColorSpace.GetLabOrIccInitialColor(owner, atom, ColorSpace.GetIccComponentCount(owner, atom));
				case ColorSpaceType.Indexed:
					return new double[1];
				case ColorSpaceType.Pattern:
					return new double[0];
				case ColorSpaceType.Separation:
					return new double[1] { 1.0 };
				case ColorSpaceType.DeviceN:
				{
					double[] array = new double[ColorSpace.GetDeviceNComponentCount(owner, atom)];
					for (int i = 0; i < array.Length; i++)
					{
						array[i] = 1.0;
					}
					return array;
				}
				// Any other space type gets an empty colour.
				default:
					return new double[0];
				}
			}
			}
		}

		/// <summary>
		/// Builds the ExtGState for this dictionary atom once and caches it in _gstates. Its
		/// soft-mask form is scanned only at that first build, and only when
		/// DoGraphicsStateSoftMasks is on. Each entry the dictionary defines is then copied onto
		/// the top state; entries it leaves out keep their current values.
		/// </summary>
		private void SetGraphicsState(IndirectObject owner, Atom atom)
		{
			if (!_gstates.TryGetValue(atom, out var value) || value == null)
			{
				value = new ExtGState(owner, atom, Operators);
				_gstates[atom] = value;
				if (DoGraphicsStateSoftMasks && value.SoftMask != null)
				{
					SetSoftMask(owner, value.SoftMask);
				}
			}
			GraphicsState graphicsState = _stack.Peek();
			double? lineWidth = value.LineWidth;
			if (lineWidth.HasValue)
			{
				GraphicsState graphicsState2 = graphicsState;
				lineWidth = value.LineWidth;
				graphicsState2.LineWidth = lineWidth.Value;
			}
			LineCap? lineCap = value.LineCap;
			if (lineCap.HasValue)
			{
				GraphicsState graphicsState3 = graphicsState;
				lineCap = value.LineCap;
				graphicsState3.LineCap = lineCap.Value;
			}
			LineJoin? lineJoin = value.LineJoin;
			if (lineJoin.HasValue)
			{
				GraphicsState graphicsState4 = graphicsState;
				lineJoin = value.LineJoin;
				graphicsState4.LineJoin = lineJoin.Value;
			}
			lineWidth = value.MiterLimit;
			if (lineWidth.HasValue)
			{
				GraphicsState graphicsState5 = graphicsState;
				lineWidth = value.MiterLimit;
				graphicsState5.MiterLimit = lineWidth.Value;
			}
			// DashPhase is read with .Value together with the array, so a dash entry without a
			// phase throws, and that error becomes a warning.
			if (value.DashArray != null)
			{
				graphicsState.DashArray = value.DashArray;
				GraphicsState graphicsState6 = graphicsState;
				lineWidth = value.DashPhase;
				graphicsState6.DashPhase = lineWidth.Value;
			}
			RenderingIntent? renderingIntent = value.RenderingIntent;
			if (renderingIntent.HasValue)
			{
				GraphicsState graphicsState7 = graphicsState;
				renderingIntent = value.RenderingIntent;
				graphicsState7.RenderingIntent = renderingIntent.Value;
			}
			bool? strokeOverprint = value.StrokeOverprint;
			if (strokeOverprint.HasValue)
			{
				GraphicsState graphicsState8 = graphicsState;
				strokeOverprint = value.StrokeOverprint;
				graphicsState8.StrokeOverprint = strokeOverprint.Value;
			}
			strokeOverprint = value.FillOverprint;
			if (strokeOverprint.HasValue)
			{
				GraphicsState graphicsState9 = graphicsState;
				strokeOverprint = value.FillOverprint;
				graphicsState9.FillOverprint = strokeOverprint.Value;
			}
			int? overprintMode = value.OverprintMode;
			if (overprintMode.HasValue)
			{
				GraphicsState graphicsState10 = graphicsState;
				overprintMode = value.OverprintMode;
				graphicsState10.OverprintMode = overprintMode.Value;
			}
			// Font size is taken together with the font name, through .Value in the same way as
			// the dash phase.
			if (value.TextFont != null)
			{
				graphicsState.TextFont = value.TextFont;
				GraphicsState graphicsState11 = graphicsState;
				lineWidth = value.TextFontSize;
				graphicsState11.TextFontSize = lineWidth.Value;
			}
			if (value.BlackGeneration != null)
			{
				graphicsState.BlackGeneration = value.BlackGeneration;
			}
			if (value.UndercolorRemoval != null)
			{
				graphicsState.UndercolorRemoval = value.UndercolorRemoval;
			}
			if (value.TransferFunction != null)
			{
				graphicsState.TransferFunction = value.TransferFunction;
			}
			if (value.Halftone != null)
			{
				graphicsState.Halftone = value.Halftone;
			}
			lineWidth = value.Flatness;
			if (lineWidth.HasValue)
			{
				GraphicsState graphicsState12 = graphicsState;
				lineWidth = value.Flatness;
				graphicsState12.Flatness = lineWidth.Value;
			}
			lineWidth = value.Smoothness;
			if (lineWidth.HasValue)
			{
				GraphicsState graphicsState13 = graphicsState;
				lineWidth = value.Smoothness;
				graphicsState13.Smoothness = lineWidth.Value;
			}
			strokeOverprint = value.StrokeAdjustment;
			if (strokeOverprint.HasValue)
			{
				GraphicsState graphicsState14 = graphicsState;
				strokeOverprint = value.StrokeAdjustment;
				graphicsState14.StrokeAdjustment = strokeOverprint.Value;
			}
			if (value.BlendMode != null)
			{
				graphicsState.BlendMode = value.BlendMode;
			}
			if (value.SoftMask != null)
			{
				graphicsState.SoftMask = value.SoftMask;
			}
			lineWidth = value.StrokeAlpha;
			if (lineWidth.HasValue)
			{
				GraphicsState graphicsState15 = graphicsState;
				lineWidth = value.StrokeAlpha;
				graphicsState15.StrokeAlpha = lineWidth.Value;
			}
			lineWidth = value.FillAlpha;
			if (lineWidth.HasValue)
			{
				GraphicsState graphicsState16 = graphicsState;
				lineWidth = value.FillAlpha;
				graphicsState16.FillAlpha = lineWidth.Value;
			}
			strokeOverprint = value.AlphaIsShape;
			if (strokeOverprint.HasValue)
			{
				GraphicsState graphicsState17 = graphicsState;
				strokeOverprint = value.AlphaIsShape;
				graphicsState17.AlphaIsShape = strokeOverprint.Value;
			}
			strokeOverprint = value.TextKnockout;
			if (strokeOverprint.HasValue)
			{
				GraphicsState graphicsState18 = graphicsState;
				strokeOverprint = value.TextKnockout;
				graphicsState18.TextKnockout = strokeOverprint.Value;
			}
		}

		/// <summary>
		/// Handles Do for a resolved XObject. A Group subtype clears the top state's soft mask.
		/// With DoFormXObjects on, a form's content is decoded and run in a nested pass that
		/// inherits the caller's state and text position.
		/// </summary>
		private void SetGraphicsState(IndirectObject owner)
		{
			if (Atom.GetName(owner.Resolve(Atom.GetItem(owner.Atom, "Subtype"))) == "Group")
			{
				_stack.Peek().SoftMask = null;
			}
			if (DoFormXObjects && owner is FormXObject formXObject)
			{
				StreamObject obj = formXObject;
				VariantAtomList variantAtomList = GetContents(ref obj, out var contentInfo);
				_inheritState = true;
				CallEx(obj, in variantAtomList, contentInfo);
			}
		}

		/// <summary>
		/// Runs the group form named by the soft-mask dictionary's G entry at most once per form
		/// ID. It starts from default state, so the caller's colours and CTM do not carry into the
		/// mask. A mask that is not a dictionary, or whose G entry is missing or not a form, is
		/// skipped.
		/// </summary>
		private void SetSoftMask(IndirectObject owner, Atom atom)
		{
			if (!(owner.Resolve(atom) is DictAtom dictAtom))
			{
				return;
			}
			FormXObject formXObject = owner.ResolveObj(Atom.GetItem(dictAtom, "G")) as FormXObject;
			if (formXObject != null && !_softMasks.Contains(formXObject.ID))
			{
				_softMasks.Add(formXObject.ID);
				StreamObject obj = formXObject;
				VariantAtomList variantAtomList = GetContents(ref obj, out var contentInfo);
				_inheritState = false;
				CallEx(obj, in variantAtomList, contentInfo);
			}
		}

		/// <summary>
		/// Finds the font named by the current Tf, caches its FontEncoding by object ID, and shows
		/// the operand with it. A missing name, a missing resource, or an object that is not a font
		/// throws, and Process turns the error into a warning.
		/// </summary>
		private void Show(IndirectObject owner, Atom atom)
		{
			string text = _stack.Peek().TextFont;
			if (string.IsNullOrEmpty(text))
			{
				throw new Exception("Missing TextFont");
			}
			AtomAndObject atomAndObject = FindResource(owner, ResourceType.Font, text);
			if (atomAndObject == null || atomAndObject.Object == null)
			{
				throw new Exception("Missing Font");
			}
			if (!(atomAndObject.Object is FontObject fontObject))
			{
				throw new Exception("Not a font: " + atomAndObject.Object.ID);
			}
			FontEncoding value = null;
			_fontEncodings.TryGetValue(fontObject.ID, out value);
			if (value == null)
			{
				value = new FontEncoding(fontObject, Warnings);
				_fontEncodings[fontObject.ID] = value;
			}
			Show(atom, value);
		}

		/// <summary>
		/// A string is decoded in one pass. An array mixes strings, which are decoded and shown one
		/// at a time, with numeric position adjustments.
		/// </summary>
		private void Show(Atom atom, FontEncoding fontEncoding)
		{
			if (atom is StringAtom stringAtom)
			{
				fontEncoding.DecodeMultibyte(stringAtom.Data, Warnings);
				Show(fontEncoding.Codes, fontEncoding.CodeWidths, fontEncoding);
				return;
			}
			if (!(atom is ArrayAtom arrayAtom))
			{
				throw new Exception("Not string or array");
			}
			int count = arrayAtom.Count;
			double fontSize = _stack.Peek().TextFontSize;
			for (int i = 0; i < count; i++)
			{
				// Items that yield bytes are treated as strings; anything else is read as a
				// number.
				byte[] directStringBytes = arrayAtom[i, (byte[])null];
				if (directStringBytes != null)
				{
					fontEncoding.DecodeMultibyte(directStringBytes, Warnings);
					Show(fontEncoding.Codes, fontEncoding.CodeWidths, fontEncoding);
				}
				else
				{
					// A number inside a TJ array moves the pen backwards in thousandths of text
					// space. Example: -250 at size 12 moves 3 units forward; horizontal text is then
					// scaled by Tz. In vertical fonts Advance turns the same delta into a downward move.
					Text.Advance((0.0 - arrayAtom[i, 0.0]) * fontSize / 1000.0 * (fontEncoding.Vertical ? 1.0 : _stack.Peek().TextHorizontalScaling), fontEncoding.Vertical);
				}
			}
		}

		/// <summary>
		/// Computes each code's advance and the total, passes them with the decoded text to
		/// ShowText, then moves the pen by the total. Each advance is the GetAdvances value × font
		/// size + Tc, plus Tw for code 32 when the encoding applies word spacing, all times Tz for
		/// horizontal text. Example: a space with advance 0.5, size 10, Tc 1, Tw 2 and Tz 0.8 gives
		/// (5 + 1 + 2) × 0.8 = 6.4. With DoWidths off, the lists stay null and the pen does not
		/// move.
		/// </summary>
		private void Show(List<int> codes, List<int> codeWidths, FontEncoding fontEncoding)
		{
			List<int> list = (DoWidths ? ((!fontEncoding.Vertical) ? fontEncoding.GetWidths(codes, codeWidths) : fontEncoding.GetHeights(codes)) : null);
			List<double> list2 = (DoWidths ? fontEncoding.GetAdvances(list) : null);
			double num = 0.0;
			if (list2 != null)
			{
				GraphicsState graphicsState = _stack.Peek();
				for (int i = 0; i < list2.Count; i++)
				{
					double num2 = list2[i] * graphicsState.TextFontSize + graphicsState.TextCharacterSpacing;
					if (fontEncoding.ApplyWordSpacing && codes[i] == 32)
					{
						num2 += graphicsState.TextWordSpacing;
					}
					if (!fontEncoding.Vertical)
					{
						num2 *= graphicsState.TextHorizontalScaling;
					}
					list2[i] = num2;
					num += num2;
				}
			}
			// Text and per-code strings are built only when DoUnicode is on; otherwise ShowText
			// receives nulls.
			StringBuilder text = (DoUnicode ? fontEncoding.GetText(codes) : null);
			List<string> strings = (DoUnicode ? fontEncoding.GetUnicode(codes) : null);
			ShowText(codes, codeWidths, list, list2, num, text, strings, fontEncoding.Vertical);
			// Advance runs after ShowText, so ShowText sees the pen at the start of the run.
			Text.Advance(num, fontEncoding.Vertical);
		}

		/// <summary>
		/// Drops codeWidths and forwards everything else to the public overload.
		/// </summary>
		internal virtual void ShowText(List<int> codes, List<int> codeWidths, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical)
		{
			ShowText(codes, widths, advances, advanceTotal, text, strings, vertical);
		}

		/// <summary>
		/// The body is empty, so this class only tracks state; override this method to receive each
		/// shown run with its codes, widths, advances, total advance and text.
		/// </summary>
		public virtual void ShowText(List<int> codes, List<int> widths, List<double> advances, double advanceTotal, StringBuilder text, List<string> strings, bool vertical)
		{
		}
	}
}
