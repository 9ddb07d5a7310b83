/*
 * Content collects drawing operators for one content stream in a private Buf. Public methods
 * format their numeric arguments with the invariant culture, clamping coordinates to the int
 * range, and append them through WriteOperator or WriteOperatorFormat. Resource uses (XObjects,
 * alpha states, fonts) are registered in the same buffer, and WriteTo hands everything to a
 * Canvas. DrawCount counts painting operations since the last Clear, and FlushCount counts how
 * many times Clear has run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	internal sealed partial class Content : IColorSystem
	{
		/// <summary>
		/// Threshold in AlphaIsVisible: any alpha at or above it counts as visible without
		/// quantizing.
		/// </summary>
		public const double Epsilon = 0.00001;
		/// <summary>
		/// Buf is a mutable struct held by value, so every call on _buf changes this field in
		/// place; making the field readonly or copying it to a local would send the changes to a
		/// copy.
		/// </summary>
		private Buf _buf;
		public readonly PathAdorner DefaultAdorner;
		/// <summary>
		/// Incremented once per Clear and never reset, so callers can compare it to tell whether
		/// the buffer has been flushed since they last looked.
		/// </summary>
		private int _flushCount;
		private int _drawCount;

		public Content()
			=> DefaultAdorner = new PathAdorner(this);

		public int FlushCount => _flushCount;
		private void SetFlushCount(int a) => _flushCount = a;

		public int DrawCount => _drawCount;
		private void SetDrawCount(int a) => _drawCount = a;

		/// <summary>
		/// Empties the buffer, resets the painting count to zero and bumps the flush generation.
		/// </summary>
		public void Clear() {
			_buf.Clear();
			SetDrawCount(0);
			SetFlushCount(FlushCount + 1);
		}

		public void WriteTo(Canvas canvas)
			=> _buf.WriteTo(canvas);

		public void IncDrawCount(int v)
			=> SetDrawCount(DrawCount + v);

		public void SaveState()
			=> WriteOperator(am.bkk(-916361102));

		public void RestoreState()
			=> WriteOperator(am.bkk(-916361092));

		/// <summary>
		/// Writes a matrix operator with int-range entries. Huge translations and entries with fine
		/// fractional parts are first rescaled, and the scale factors are emitted as separate
		/// operators around the matrix.
		/// </summary>
		public void ConcatMatrix(in MatrixV matrix)
		{
			// Scaling works on the copy m, while the original matrix entries are kept to decide
			// below whether a row needs refinement.
			var m = matrix;
			MakeFinite(ref m.M00);
			MakeFinite(ref m.M01);
			MakeFinite(ref m.M10);
			MakeFinite(ref m.M11);
			MakeFinite(ref m.M20);
			MakeFinite(ref m.M21);
			int sc0 = 0, sc1 = 0;
			const int maxShift = 30;
			// Column scaling: when the x translation exceeds the int range, the binary exponent
			// reported by FrExpUnit minus 30 gives sc0, and M00, M10 and M20 are all divided by
			// 2^sc0 so the column stays consistent.
			if (Math.Abs(m.M20) > int.MaxValue) {
				ExMath.FrExpUnit(m.M20, out sc0);
				sc0 -= maxShift;
				// A shift is used only up to 30 to stay inside int; larger exponents use Math.Pow.
				// For example, if FrExpUnit reports 41, sc0 is 11 and the column is divided by
				// 2048.
				if (sc0 <= maxShift) {
					var d = (1 << sc0);
					m.M20 /= d; m.M10 /= d; m.M00 /= d;
				} else {
					var d = Math.Pow(2, sc0);
					m.M20 /= d; m.M10 /= d; m.M00 /= d;
				}
			}
			if (Math.Abs(m.M21) > int.MaxValue) {
				ExMath.FrExpUnit(m.M21, out sc1);
				sc1 -= maxShift;
				if (sc1 <= maxShift) {
					var d = (1 << sc1);
					m.M21 /= d; m.M11 /= d; m.M01 /= d;
				} else {
					var d = Math.Pow(2, sc1);
					m.M21 /= d; m.M11 /= d; m.M01 /= d;
				}
			}
			// i and j count how many times row 0 (M00, M01) and row 1 (M10, M11) were multiplied
			// by 32.
			int i = 0, j = 0;
			{
				int sc, i0, j0;
				double m0;
				i0 = 1; j0 = 1;
				// These refs point at row 0's counter, multiplier, current entry and first entry.
				// At step 2 they are re-pointed to row 1.
				ref var outerLoopC = ref i;
				ref var innerLoopC = ref i0;
				ref var innerLoopV = ref m.M00;
				ref var rowFirstV = ref m.M00;
				double innerLoopLim = Math.Max(Math.Abs(m.M00), Math.Abs(m.M01));
				double matrixV = matrix.M00;
				// Steps 0 to 3 visit M00, M01, M10 and M11 in that order.
				for (sc = 0; sc < 4; sc++) {
					switch (sc) {
						case 1:
							innerLoopV = ref m.M01;
							matrixV = matrix.M01;
							break;
						case 2:
							outerLoopC = ref j;
							innerLoopC = ref j0;
							innerLoopLim = Math.Max(Math.Abs(m.M10), Math.Abs(m.M11));
							innerLoopV = ref m.M10;
							rowFirstV = ref m.M10;
							matrixV = matrix.M10;
							break;
						case 3:
							innerLoopV = ref m.M11;
							matrixV = matrix.M11;
							break;
					}
					MakeFinite(ref matrixV);
					// Brings the second entry of a row up to the multiplier already applied to the
					// first entry, so both share one scale.
					if (innerLoopC != 1)
						innerLoopV *= innerLoopC;
					m0 = Math.Abs(QuantizeRemainder(matrixV));
					// Only entries whose original value leaves a quantization remainder above
					// 2^-23 are refined. Whole-grid values skip the loop.
					if (m0 > 0.00000011920928955078125) {
						m0 = Math.Abs(QuantizeRemainder(innerLoopV));
						// Multiplies by 32 until the leftover remainder, times 20, no longer
						// exceeds the row's largest magnitude. The limit is scaled too, so the
						// comparison stays relative to the row.
						while (m0 * 20 > innerLoopLim) {
							outerLoopC++;
							innerLoopC *= 32;
							innerLoopLim *= 32;
							innerLoopV *= 32;
							// When scaling the second entry, the first entry of the same row is
							// scaled as well, keeping the row's ratio intact.
							if ((sc & 1) != 0)
								rowFirstV *= 32;
							m0 = Math.Abs(QuantizeRemainder(innerLoopV));
						}
					}
				}
			}
			// Column-scale operators come before the matrix. For example, sc0 = 35 gives a
			// remainder factor of 1 << 5 = 32 and s = 1, so after the factor operator the s > t
			// branch writes exactly one operator.
			if (sc0 > 0 || sc1 > 0) {
				var ls0 = sc0 % maxShift;
				var ls1 = sc1 % maxShift;
				if (ls0 > 0 || ls1 > 0)
					WriteOperatorFormat(am.bkk(-916361114), (1 << ls0), (1 << ls1));
				int s = sc0 / maxShift;
				int t = sc1 / maxShift;
				if (t > s) {
					while (--t > s)
						WriteOperator(am.bkk(-916361165));
					WriteOperator(am.bkk(-916361200));
				}
				if (s > t) {
					while (--s > t)
						WriteOperator(am.bkk(-916360976));
					WriteOperator(am.bkk(-916361007));
				}
				if (s > 0) {
					while (--s > 0)
						WriteOperator(am.bkk(-916361039));
					WriteOperator(am.bkk(-916361063));
				}
			}
			// Clamping happens after scaling, so only values that are still out of range are
			// clipped.
			ClampToInt(ref m.M00);
			ClampToInt(ref m.M01);
			ClampToInt(ref m.M10);
			ClampToInt(ref m.M11);
			ClampToInt(ref m.M20);
			ClampToInt(ref m.M21);
			// The matrix operator is omitted when every entry quantizes to identity.
			if (!IsOne(m.M00) || !IsZero(m.M01) || !IsZero(m.M10)
				 || !IsOne(m.M11) || !IsZero(m.M20) || !IsZero(m.M21))
				WriteOperatorFormat(am.bkk(-916360352), m.M00, m.M01, m.M10, m.M11, m.M20, m.M21);
			// Row-scale operators follow the matrix. The non-short-circuit & decrements both
			// counters each pass, so min(i, j) paired operators are written, then the excess of i,
			// then of j. For example, i = 3 and j = 1 gives one paired operator and two for i
			// alone.
			if (i > 0 && j > 0) {
				while (--i > 0 & --j > 0)
					WriteOperator(am.bkk(-916360427));
				WriteOperator(am.bkk(-916360201));
			}
			if (i > 0) {
				while (--i > 0)
					WriteOperator(am.bkk(-916360232));
				WriteOperator(am.bkk(-916360268));
			}
			if (j > 0) {
				while (--j > 0)
					WriteOperator(am.bkk(-916360301));
				WriteOperator(am.bkk(-916360305));
			}
		}

		/// <summary>
		/// Builds the color-setting operator text for gray, RGB or CMYK after clamping the
		/// components. The stroke flag only picks the operator suffix.
		/// </summary>
		public static string GetStrokeOrFillColor(ColorV color, bool stroke)
		{
			color.Clamp();
			switch (color.ColorSpace) {
				case BasicColorSpace.DeviceGray:
					return string.Format(NumberFormatInfo.InvariantInfo, am.bkk(-916360598), Coord(color.ScK), stroke ? am.bkk(-916198132) : am.bkk(-916222552));
				case BasicColorSpace.DeviceRgb:
					return string.Format(NumberFormatInfo.InvariantInfo, am.bkk(-916360638), Coord(color.ScR), Coord(color.ScG), Coord(color.ScB), stroke ? am.bkk(-916208966) : am.bkk(-916208987));
				case BasicColorSpace.DeviceCmyk:
				// Any color space that is not gray or RGB is written as CMYK.
				default:
					return string.Format(NumberFormatInfo.InvariantInfo, am.bkk(-916360686), Coord(color.ScC), Coord(color.ScM), Coord(color.ScY), Coord(color.ScK), stroke ? am.bkk(-916222755) : am.bkk(-916222576));
			}
		}

		/// <summary>
		/// Builds the pattern-selection text around the given resource name, using a stroke or fill
		/// variant.
		/// </summary>
		public static string GetStrokeOrFillPattern(string name, bool stroke)
			=> am.bkk(-916360466) + name + am.bkk(-916221220) + (stroke ? am.bkk(-916208320) : am.bkk(-916208310)) + am.bkk(-916225101);

		public void Stroke(ColorV color)
			=> Stroke(GetStrokeOrFillColor(color, true));

		public void Fill(ColorV color)
			=> Fill(GetStrokeOrFillColor(color, false));

		public void Stroke(string color)
			=> WriteOperator(color);

		public void Fill(string color)
			=> WriteOperator(color);

		public void ClipAndEndPath()
			=> WriteOperator(am.bkk(-916360510));

		public void ClipOddAndEndPath()
			=> WriteOperator(am.bkk(-916360498));

		public void ClosePath()
			=> WriteOperator(am.bkk(-916360515));

		/// <summary>
		/// Fill, FillOdd, Stroke and both DoXObject overloads are the calls that raise DrawCount.
		/// </summary>
		public void Fill()
		{
			WriteOperator(am.bkk(-916360537));
			SetDrawCount(DrawCount + 1);
		}

		public void FillOdd()
		{
			WriteOperator(am.bkk(-916360559));
			SetDrawCount(DrawCount + 1);
		}

		public void Stroke()
		{
			WriteOperator(am.bkk(-916360550));
			SetDrawCount(DrawCount + 1);
		}

		public void Rect(double x, double y, double w, double h)
			=> WriteOperatorFormat(am.bkk(-916360572), Coord(x), Coord(y), Coord(w), Coord(h));

		public void MoveTo(double x, double y)
			=> WriteOperatorFormat(am.bkk(-916359871), Coord(x), Coord(y));

		public void LineTo(double x, double y)
			=> WriteOperatorFormat(am.bkk(-916359901), Coord(x), Coord(y));

		public void BezierTo(double ctrl0x, double ctrl0y, double ctrl1x, double ctrl1y, double x, double y)
		{
			// When the second control point equals the end point, the shorter four-argument form
			// is written instead of the six-argument one.
			if (ctrl1x == x && ctrl1y == y)
				WriteOperatorFormat(am.bkk(-916359931), Coord(ctrl0x), Coord(ctrl0y), Coord(x), Coord(y));
			else
				WriteOperatorFormat(am.bkk(-916359713), Coord(ctrl0x), Coord(ctrl0y), Coord(ctrl1x), Coord(ctrl1y), Coord(x), Coord(y));
		}

		public void BezierToUsingCurrent(double ctrl1x, double ctrl1y, double x, double y)
			=> WriteOperatorFormat(am.bkk(-916360079), Coord(ctrl1x), Coord(ctrl1y), Coord(x), Coord(y));

		public void SetLineWidth(double width)
			=> WriteOperatorFormat(am.bkk(-916360117), Coord(width));

		public void SetLineCap(PdfLineCap lineCap)
			=> WriteOperatorFormat(am.bkk(-916360159), (int)lineCap);

		public void SetLineJoin(PdfLineJoin lineJoin)
			=> WriteOperatorFormat(am.bkk(-916360145), (int)lineJoin);

		public void SetMiterLimit(double limit)
			=> WriteOperatorFormat(am.bkk(-916360163), Coord(limit));

		/// <summary>
		/// A null or empty array writes a single operator with just the phase. Otherwise the first
		/// element, each further element and the closing phase each use their own format, so the
		/// array is written across several operator calls.
		/// </summary>
		public void SetDash(double[] arr, double phase)
		{
			if (arr == null || arr.Length == 0)
				WriteOperatorFormat(am.bkk(-916359949), Coord(phase));
			else {
				WriteOperatorFormat(am.bkk(-916359958), Coord(arr[0]));
				for (var i = 1; i < arr.Length; i++)
					WriteOperatorFormat(am.bkk(-916359969), Coord(arr[i]));
				WriteOperatorFormat(am.bkk(-916360016), Coord(phase));
			}
		}

		public void SetGStateFillAlpha(Canvas.AlphaConstruct construct)
		{
			// The alpha construct is recorded in the buffer before its operator is written, so the
			// buffer can later tie a resource to that operator.
			_buf.AddGStateFillAlpha(construct);
			WriteOperator(am.bkk(-916265258));
		}

		public void SetGStateStrokeAlpha(Canvas.AlphaConstruct construct)
		{
			_buf.AddGStateStrokeAlpha(construct);
			WriteOperator(am.bkk(-916265258));
		}

		public void SetTextRenderMode(int v)
			=> WriteOperatorFormat(am.bkk(-916360024), v);

		/// <summary>
		/// The id is registered as an XObject resource in the buffer, whereas the string overload
		/// below writes the name directly and registers nothing.
		/// </summary>
		public void DoXObject(int id)
		{
			AddXObject(id);
			WriteOperator(am.bkk(-916360039));
			SetDrawCount(DrawCount + 1);
		}

		public void DoXObject(string name)
		{
			WriteOperator(am.bkk(-916202925));
			WriteOperator(name);
			WriteOperator(am.bkk(-916360039));
			SetDrawCount(DrawCount + 1);
		}

		public void WriteFontResName(Canvas.FontConstruct construct)
			=> _buf.AddFontRef(construct);

		public void WriteStream(IntPtr data, long len)
			=> _buf.AddStream(data, len);

		/// <summary>
		/// Adds a new document object holding the formatted alpha and returns the object id from
		/// AddObject.
		/// </summary>
		public static int NewGStateFillAlpha(Canvas canvas, Canvas.AlphaConstruct construct)
			=> canvas._doc.AddObject(string.Format(NumberFormatInfo.InvariantInfo, am.bkk(-916360059), construct.Alpha));

		public static int NewGStateStrokeAlpha(Canvas canvas, Canvas.AlphaConstruct construct)
			=> canvas._doc.AddObject(string.Format(NumberFormatInfo.InvariantInfo, am.bkk(-916359314), construct.Alpha));

		/// <summary>
		/// Values below Epsilon still count as visible if both the value and its quantized form are
		/// positive.
		/// </summary>
		public bool AlphaIsVisible(double v)
			=> v >= Epsilon || ExMath.DoubleIsPositive(v) && ExMath.DoubleIsPositive(QuantizeAlpha(v));

		/// <summary>
		/// Opaque when the value, or its quantized form, reaches one.
		/// </summary>
		public bool AlphaIsOpaque(double v)
			=> ExMath.DoubleIsOneOrAbove(v) || ExMath.DoubleIsOneOrAbove(QuantizeAlpha(v));

		public double QuantizeAlpha(double v)
			=> QuantizeNum(v);

		public double QuantizeColorComp(double v)
			=> QuantizeNum(v);

		public double QuantizeLen(double v)
			=> QuantizeNum(v);

		/// <summary>
		/// Exactly 0, 1 and -1 pass through unchanged. Other values have the remainder from
		/// QuantizeRemainder subtracted.
		/// </summary>
		public static double QuantizeNum(double v)
			=> (v == 0 || v == 1 || v == -1) ? v : v - QuantizeRemainder(v);

		private static double QuantizeRemainder(double a)
			=> ExMath.IEEERemainderReciprocal(a, 100000);

		/// <summary>
		/// IsZero and IsOne compare after quantization, so tiny deviations count as exact.
		/// </summary>
		private bool IsZero(double a)
			=> a == 0 || ExMath.DoubleIsZero(QuantizeNum(a));

		private bool IsOne(double a)
			=> a == 1 || ExMath.DoubleIsZeroRelativeToOne(QuantizeNum(a) - 1);

		private static double Coord(double a)
		{
			ClampToInt(ref a);
			return a;
		}

		/// <summary>
		/// NaN fails the first comparison and becomes 0. Values below int.MinValue, including
		/// negative infinity, become int.MinValue, and values above int.MaxValue become
		/// int.MaxValue.
		/// </summary>
		private static void ClampToInt(ref double a)
		{
			if (!(a >= int.MinValue))
				a = double.IsNaN(a) ? 0 : int.MinValue;
			else if (!(a <= int.MaxValue))
				a = int.MaxValue;
		}

		/// <summary>
		/// Positive infinity becomes double.MaxValue, negative infinity double.MinValue (the most
		/// negative double) and NaN 0, so later arithmetic stays finite.
		/// </summary>
		private static void MakeFinite(ref double a)
		{
			if (!ExMath.DoubleIsFinite(a))
				a = double.IsPositiveInfinity(a) ? double.MaxValue : double.IsNegativeInfinity(a) ? double.MinValue : 0;
		}

		public void WriteOperator(string v)
			=> _buf.AddOperator(v);

		public void WriteOperatorFormat(string format, params object[] args)
			=> _buf.AddOperatorFormat(format, args);

		private void AddXObject(int id)
			=> _buf.AddResource(ResourceKind.XObject, id);

		private void AddGStateFillAlpha(Canvas.AlphaConstruct a)
			=> _buf.AddGStateFillAlpha(a);

		private void AddGStateStrokeAlpha(Canvas.AlphaConstruct a)
			=> _buf.AddGStateStrokeAlpha(a);

		[StructLayout(LayoutKind.Auto)]
		private partial struct Buf
		{
			/// <summary>
			/// Buf keeps byte-array streams, a list of Op records locating resource uses, an
			/// encoding scratch buffer with its used length, and the alpha and font constructs
			/// referenced by the content.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<byte[]> _streams;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<Op> _ops;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private byte[] _encodingBuf;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _used;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<Canvas.AlphaConstruct> _gStateFillAlpha;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<Canvas.AlphaConstruct> _gStateStrokeAlpha;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<Canvas.FontConstruct> _fontRef;

			/// <summary>
			/// A read-only list view that pairs one resource value with each Op's stream offset and
			/// operator offset.
			/// </summary>
			internal sealed class ListPatch<T0> : IList<Patch<T0>>
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private List<Op> _tmpBase;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private T0[] _tmp;

				/// <summary>
				/// The resource array is sized from the op count at construction, and SetResource
				/// fills it by index.
				/// </summary>
				public ListPatch(List<Op> baseCollection)
				{
					_tmpBase = baseCollection;
					_tmp = new T0[_tmpBase.Count];
				}

				public int Count => _tmpBase.Count;
				public bool IsReadOnly => true;

				/// <summary>
				/// Each read builds a new Patch from the stored resource and the op's offsets.
				/// Writing through the indexer throws.
				/// </summary>
				public Patch<T0> this[int index] {
					get {
						var op = _tmpBase[index];
						return new Patch<T0>(_tmp[index], op.StreamOffset, op.OpOffset);
					}
					set => throw new NotSupportedException();
				}

				public void SetResource(int i, T0 a)
					=> _tmp[i] = a;

				System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
					=> GetEnumerator();

				/// <summary>
				/// Iterates over the resource array's length, yielding the same pairs the indexer
				/// returns.
				/// </summary>
				public IEnumerator<Patch<T0>> GetEnumerator()
				{
					for (var i = 0; i < _tmp.Length; i++) {
						var op = _tmpBase[i];
						yield return new Patch<T0>(_tmp[i], op.StreamOffset, op.OpOffset);
					}
				}

				/// <summary>
				/// Every mutating or searching member throws NotSupportedException.
				/// </summary>
				void ICollection<Patch<T0>>.Clear()
					=> throw new NotSupportedException();

				bool ICollection<Patch<T0>>.Contains(Patch<T0> a)
					=> throw new NotSupportedException();

				void ICollection<Patch<T0>>.Add(Patch<T0> a)
					=> throw new NotSupportedException();

				bool ICollection<Patch<T0>>.Remove(Patch<T0> a)
					=> throw new NotSupportedException();

				void ICollection<Patch<T0>>.CopyTo(Patch<T0>[] a, int b)
					=> throw new NotSupportedException();

				int IList<Patch<T0>>.IndexOf(Patch<T0> a)
					=> throw new NotSupportedException();

				void IList<Patch<T0>>.Insert(int a, Patch<T0> b)
					=> throw new NotSupportedException();

				void IList<Patch<T0>>.RemoveAt(int a)
					=> throw new NotSupportedException();
			}

			/// <summary>
			/// Locates one resource use: its kind, the stream index, the offset within that stream
			/// and the operator offset.
			/// </summary>
			[StructLayout(LayoutKind.Auto)]
			internal struct Op
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public ResourceKind Kind;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int Stream;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int StreamOffset;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int OpOffset;
			}
		}
	}
}
