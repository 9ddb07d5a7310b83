/*
 * Builds a PDF content stream as text operators: each path, color, state and resource call becomes
 * one or more PDF operators, handed to the ContentWriter struct held in writer, which is emitted
 * through WriteTo or emptied through Clear. Numbers pass through ClampToInt or ClampToIntRange
 * first, so out-of-range values become int.MinValue or int.MaxValue and NaN becomes 0. DrawCount
 * counts painting operators (fill, stroke, XObject) since the last Clear, and FlushCount counts
 * Clear calls. ConcatMatrix splits matrices with very large or finely fractional components into
 * several cm operators.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Runtime.CompilerServices;
namespace WebAlvetor.ABCpdf13.Internal.Drawing {
	internal sealed partial class Content : IColorSystem {
		/// <summary>
		/// Lower bound used by AlphaIsVisible: an alpha at or above it counts as visible without
		/// quantizing.
		/// </summary>
		public const double Epsilon = .00001;
		/// <summary>
		/// Mutable struct field: calls such as writer.Clear() change it in place, so it must stay
		/// non-readonly, or each call would act on a defensive copy.
		/// </summary>
		private ContentWriter writer;
		public readonly PathAdorner DefaultAdorner;
		private int flushCount;
		private int drawCount;
		public Content() {
			DefaultAdorner = new PathAdorner(this);
		}
		public int FlushCount { get { return flushCount; } }
		private void SetFlushCount(int value) { flushCount = value; }
		public int DrawCount { get { return drawCount; } }
		private void SetDrawCount(int value) { drawCount = value; }
		/// <summary>
		/// Empties the writer and resets DrawCount to 0 while FlushCount goes up by one.
		/// </summary>
		public void Clear() {
			writer.Clear();
			SetDrawCount(0);
			int d = FlushCount;
			SetFlushCount(d + 1);
		}
		public void WriteTo(Canvas canvas) { writer.WriteTo(canvas); }
		/// <summary>
		/// Lets callers that paint through raw WriteOperator calls, which never count, add to
		/// DrawCount.
		/// </summary>
		public void IncDrawCount(int v) { SetDrawCount(DrawCount + v); }
		/// <summary>
		/// PDF q and Q push and pop the graphics state; nothing here tracks the depth, so callers
		/// must keep them balanced.
		/// </summary>
		public void SaveState() { WriteOperator("q"); }
		public void RestoreState() { WriteOperator("Q"); }
		/// <summary>
		/// Writes the matrix as cm operands a b c d e f = M00 M01 M10 M11 M20 M21, working on the
		/// copy t so the caller's matrix is unchanged.
		/// </summary>
		public void ConcatMatrix([In] ref MatrixV matrix) {
			//replace non-finite components
			MatrixV t = matrix;
			ClampNonFinite(ref t.M00);
			ClampNonFinite(ref t.M01);
			ClampNonFinite(ref t.M10);
			ClampNonFinite(ref t.M11);
			ClampNonFinite(ref t.M20);
			ClampNonFinite(ref t.M21);
			//check for overflow and factor out larger powers of two
			int z0 = 0, z1 = 0;
			// A translation beyond int range is divided by a power of two taken from the exponent
			// ExMath.FrExpUnit reports, less 30; M00, M10 and M20 are divided together so their
			// ratio holds, and z0 drives the extra cm operators written below.
			if (Math.Abs(t.M20) > 2147483647.0) {
				double an;
				an = ExMath.FrExpUnit(t.M20, out z0);
				z0 -= 30;
				// Up to 30 the divisor fits an int shift, since 1 << 30 is the largest positive
				// power of two in int; above that Math.Pow is used.
				if (z0 <= 30) {
					int n0 = 1 << z0;
					t.M20 /= n0;
					t.M10 /= n0;
					t.M00 /= n0;
				} else {
					var n0 = Math.Pow(2.0, z0);
					t.M20 /= n0;
					t.M10 /= n0;
					t.M00 /= n0;
				}
			}
			// Same step for the y translation M21, dividing M01, M11 and M21 and recording z1.
			if (Math.Abs(t.M21) > 2147483647.0) {
				double an;
				an = ExMath.FrExpUnit(t.M21, out z1);
				z1 -= 30;
				if (z1 <= 30) {
					int n1 = 1 << z1;
					t.M21 /= n1;
					t.M11 /= n1;
					t.M01 /= n1;
				} else {
					var n1 = Math.Pow(2.0, z1);
					t.M21 /= n1;
					t.M11 /= n1;
					t.M01 /= n1;
				}
			}
			//check for overflow of matrix components, scaling by 32 and keeping track of number of steps
			int r = 0, p = 0;
			int sr = 1, sp = 1;
			// The ref locals let one loop body serve both rows: for i 0 and 1 (M00, M01) count and
			// scale refer to r and sr, for i 2 and 3 (M10, M11) they are rebound to p and sp and
			// current becomes that row's larger magnitude.
			ref int count = ref r;
			ref int scale = ref sr;
			ref double k = ref t.M00;
			double current = Math.Max(Math.Abs(t.M00), Math.Abs(t.M01));
			double original = matrix.M00;
			for (int i = 0; i < 4; i++) {
				switch (i) {
				case 1:
					k = ref t.M01;
					original = matrix.M01;
					break;
				case 2:
					count = ref p;
					scale = ref sp;
					current = Math.Max(Math.Abs(t.M10), Math.Abs(t.M11));
					k = ref t.M10;
					original = matrix.M10;
					break;
				case 3:
					k = ref t.M11;
					original = matrix.M11;
					break;
				}
				ClampNonFinite(ref original);
				// The test reads the caller's value, not the scaled t, so only components whose
				// QuantizeError magnitude exceeds the threshold enter the loop.
				double n2 = Math.Abs(QuantizeError(original));
				if (n2 > .00000011920929f) {
					// A second component in the same row first takes the scale the first one built
					// up, keeping the row on one scale.
					if (scale != 1) k *= scale;
					//grow to the required size using integer powers, and only marking the steps actually added
					double n3 = Math.Abs(QuantizeError(k));
					// Each pass multiplies the component, the row maximum and the row scale by 32
					// and adds one to the count, until 20 times the remaining error is no more
					// than the row maximum; two passes leave count 2 and scale 1024.
					while (n3 * 20 > current) {
						count = count + 1;
						scale *= 32;
						current *= 32;
						k *= 32;
						n3 = Math.Abs(QuantizeError(k));
					}
				}
			}
			//write required extra shifts
			if (z0 > 0 || z1 > 0) {
				int s0 = z0 % 30;
				int s1 = z1 % 30;
				if (s0 > 0 || s1 > 0) {
					WriteOperatorFormat("{0} 0 0 {1} 0 0 cm", 1 << s0, 1 << s1);
				}
				int r0 = z0 / 30;
				int p0 = z1 / 30;
				if (p0 > r0) {
					while (--p0 > r0)
						WriteOperator("64 0 0 64 0 0 cm");
					WriteOperator("64 0 0 1 0 0 cm");
				}
				if (r0 > p0) {
					while (--r0 > p0)
						WriteOperator("1 0 0 64 0 0 cm");
					WriteOperator("64 0 0 64 0 0 cm");
				}
				if (r0 > 0) {
					while (--r0 > 0)
						WriteOperator("64 0 0 1 0 0 cm");
					WriteOperator("1 0 0 1 0 0 cm");
				}
			}
			//clamp matrix components to the integer range
			ClampToIntRange(ref t.M00);
			ClampToIntRange(ref t.M01);
			ClampToIntRange(ref t.M10);
			ClampToIntRange(ref t.M11);
			ClampToIntRange(ref t.M20);
			ClampToIntRange(ref t.M21);
			// IsOne and IsZero compare after quantizing, so a result that is identity after
			// quantizing writes no main cm; the format keeps at most five decimals.
			if (!IsOne(t.M00) || !IsZero(t.M01) || !IsZero(t.M10) || !IsOne(t.M11) || !IsZero(t.M20) || !IsZero(t.M21)) WriteOperatorFormat("{0:0.#####} {1:0.#####} {2:0.#####} {3:0.#####} {4:0.#####} {5:0.#####} cm", t.M00, t.M01, t.M10, t.M11, t.M20, t.M21);
			// Trailing cm operators follow for the row counts. The non-short-circuit & decrements
			// r and p on every test: with r = 2 and p = 1 the loop exits at once and writes 4 0 0
			// 4, leaving r = 1 and p = 0, and the r block then writes 2 0 0 2.
			if (r > 0 && p > 0) {
				while (--r > 0 & --p > 0) WriteOperator("2 0 0 2 0 0 cm");
				WriteOperator("4 0 0 4 0 0 cm");
			}
			if (r > 0) {
				while (--r > 0) WriteOperator("1 0 0 2 0 0 cm");
				WriteOperator("2 0 0 2 0 0 cm");
			}
			if (p > 0) {
				while (--p > 0) WriteOperator("2 0 0 1 0 0 cm");
				WriteOperator("2 0 0 2 0 0 cm");
			}
		}
		/// <summary>
		/// Gray uses G/g, RGB uses RG/rg, and CMYK or any other color space falls through to K/k,
		/// uppercase for stroking and lowercase for filling. The invariant format keeps a dot as
		/// decimal separator in any culture; components are range-clamped, not rounded.
		/// </summary>
		public static string GetStrokeOrFillColor(ColorV color, bool stroke) {
			color.Clamp();
			switch (color.ColorSpace) {
			case BasicColorSpace.DeviceGray: return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0} {1}", ClampToInt(color.ScK), stroke ? "G" : "g");
			case BasicColorSpace.DeviceRgb: return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0} {1} {2} {3}", ClampToInt(color.ScR), ClampToInt(color.ScG), ClampToInt(color.ScB), stroke ? "RG" : "rg");
			case BasicColorSpace.DeviceCmyk: default: return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0} {1} {2} {3} {4}", ClampToInt(color.ScC), ClampToInt(color.ScM), ClampToInt(color.ScY), ClampToInt(color.ScK), stroke ? "K" : "k");
			}
		}
		/// <summary>
		/// CS/cs selects the Pattern color space and SCN/scn then selects the named pattern; name
		/// is written after the slash as given.
		/// </summary>
		public static string GetStrokeOrFillPattern(string name, bool stroke) {
			return "/Pattern " + (stroke ? "CS" : "cs") + " /" + name + " " + (stroke ? "SCN" : "scn");
		}
		/// <summary>
		/// These overloads only set the color; the parameterless Stroke and Fill paint the path and
		/// count a draw.
		/// </summary>
		public void Stroke(ColorV color) { Stroke(GetStrokeOrFillColor(color, true)); }
		public void Fill(ColorV color) { Fill(GetStrokeOrFillColor(color, false)); }
		public void Stroke(string color) { WriteOperator(color); }
		public void Fill(string color) { WriteOperator(color); }
		/// <summary>
		/// W or W* marks the path as clip (nonzero or even-odd rule) and n ends it without
		/// painting, so DrawCount is unchanged.
		/// </summary>
		public void ClipAndEndPath() { WriteOperator("W n"); }
		public void ClipOddAndEndPath() { WriteOperator("W* n"); }
		public void ClosePath() { WriteOperator("h"); }
		public void Fill() { WriteOperator("f"); SetDrawCount(DrawCount + 1); }
		public void FillOdd() { WriteOperator("f*"); SetDrawCount(DrawCount + 1); }
		public void Stroke() { WriteOperator("S"); SetDrawCount(DrawCount + 1); }
		public void Rect(double x, double y, double w, double h) { WriteOperatorFormat("{0} {1} {2} {3} re", ClampToInt(x), ClampToInt(y), ClampToInt(w), ClampToInt(h)); }
		public void MoveTo(double x, double y) { WriteOperatorFormat("{0} {1} m", ClampToInt(x), ClampToInt(y)); }
		public void LineTo(double x, double y) { WriteOperatorFormat("{0} {1} l", ClampToInt(x), ClampToInt(y)); }
		/// <summary>
		/// The equality test is exact, so a control point that only nearly matches the end point
		/// still takes the c form.
		/// </summary>
		public void BezierTo(double ctrl0x, double ctrl0y, double ctrl1x, double ctrl1y, double x, double y) {
			// When the second control point equals the end point, the shorter "y" form is used.
			// Otherwise the full "c" form is written.
			if (ctrl1x == x && ctrl1y == y) WriteOperatorFormat("{0} {1} {2} {3} y", ClampToInt(ctrl0x), ClampToInt(ctrl0y), ClampToInt(x), ClampToInt(y));
			else WriteOperatorFormat("{0} {1} {2} {3} {4} {5} c", ClampToInt(ctrl0x), ClampToInt(ctrl0y), ClampToInt(ctrl1x), ClampToInt(ctrl1y), ClampToInt(x), ClampToInt(y));
		}
		/// <summary>
		/// PDF v takes the current point as first control point, so only the second control point
		/// and end point are written.
		/// </summary>
		public void BezierToUsingCurrent(double ctrl1x, double ctrl1y, double x, double y) { WriteOperatorFormat("{0} {1} {2} {3} v", ClampToInt(ctrl1x), ClampToInt(ctrl1y), ClampToInt(x), ClampToInt(y)); }
		public void SetLineWidth(double width) { WriteOperatorFormat("{0} w", ClampToInt(width)); }
		/// <summary>
		/// The enum's integer value is written directly, so its values must match the PDF J and j
		/// codes.
		/// </summary>
		public void SetLineCap(PdfLineCap lineCap) { WriteOperatorFormat("{0} J", (int)lineCap); }
		public void SetLineJoin(PdfLineJoin lineJoin) { WriteOperatorFormat("{0} j", (int)lineJoin); }
		public void SetMiterLimit(double limit) { WriteOperatorFormat("{0} M", ClampToInt(limit)); }
		/// <summary>
		/// Builds one d operator from several writes; a null or empty array writes [], a solid line
		/// in PDF.
		/// </summary>
		public void SetDash(double[] arr, double phase) {
			if (arr == null || arr.Length == 0) { WriteOperatorFormat("[] {0} d", ClampToInt(phase)); return; }
			WriteOperatorFormat("[{0}", ClampToInt(arr[0]));
			for (int i = 1; i < arr.Length; i++) WriteOperatorFormat(" {0}", ClampToInt(arr[i]));
			WriteOperatorFormat("] {0} d", ClampToInt(phase));
		}
		public void SetGStateFillAlpha(Canvas.AlphaConstruct construct) { WriteFillAlphaName(construct); WriteOperator("gs"); }
		public void SetGStateStrokeAlpha(Canvas.AlphaConstruct construct) { WriteStrokeAlphaName(construct); WriteOperator("gs"); }
		public void SetTextRenderMode(int v) { WriteOperatorFormat("{0} Tr", v); }
		/// <summary>
		/// Do paints the XObject named through its resource id and counts as one draw.
		/// </summary>
		public void DoXObject(int id) { WriteXObjectName(id); WriteOperator("Do"); SetDrawCount(DrawCount + 1); }
		public void DoXObject(string name) { WriteOperator("/"); WriteOperator(name); WriteOperator("Do"); SetDrawCount(DrawCount + 1); }
		public void WriteFontResName(Canvas.FontConstruct construct) { writer.WriteFontResName(construct); }
		public void WriteStream(nint data, long len) { writer.WriteStream(data, len); }
		/// <summary>
		/// Adds a document object holding an ExtGState dictionary with /ca, the nonstroking alpha,
		/// and returns the id from AddObject; the next method writes /CA, the stroking alpha.
		/// </summary>
		public static int NewGStateFillAlpha(Canvas canvas, Canvas.AlphaConstruct construct) { return canvas._doc.AddObject(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "<</ca {0}>>", construct.Alpha)); }
		public static int NewGStateStrokeAlpha(Canvas canvas, Canvas.AlphaConstruct construct) { return canvas._doc.AddObject(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "<</CA {0}>>", construct.Alpha)); }
		/// <summary>
		/// Values at or above Epsilon are visible at once; smaller ones count only if positive and
		/// still positive after QuantizeNum.
		/// </summary>
		public bool AlphaIsVisible(double v) { return v >= Epsilon || ExMath.DoubleIsPositive(v) && ExMath.DoubleIsPositive(QuantizeNum(v)); }
		public bool AlphaIsOpaque(double v) { return ExMath.DoubleIsOneOrAbove(v) || ExMath.DoubleIsOneOrAbove(QuantizeNum(v)); }
		public double QuantizeAlpha(double v) { return QuantizeNum(v); }
		public double QuantizeColorComp(double v) { return QuantizeNum(v); }
		public double QuantizeLen(double v) { return QuantizeNum(v); }
		/// <summary>
		/// 0, 1 and -1 return unchanged; other values have the QuantizeError result subtracted.
		/// </summary>
		public static double QuantizeNum(double v) {
			if (v == 0 || v == 1 || v == -1) return v;
			return v - QuantizeError(v);
		}
		private static double QuantizeError(double value) { return ExMath.IEEERemainderReciprocal(value, 100000); }
		private bool IsZero(double value) { return value == 0 || ExMath.DoubleIsZero(QuantizeNum(value)); }
		private bool IsOne(double value) { return value == 1 || ExMath.DoubleIsZeroRelativeToOne(QuantizeNum(value) - 1); }
		static double ClampToInt(double value) { ClampToIntRange(ref value); return value; }
		/// <summary>
		/// The negated tests also catch NaN, which fails every comparison: NaN becomes 0, values
		/// below int.MinValue become int.MinValue, and values above int.MaxValue, positive infinity
		/// included, become int.MaxValue.
		/// </summary>
		static void ClampToIntRange(ref double value) {
			if (!(value >= int.MinValue)) value = double.IsNaN(value) ? 0 : int.MinValue;
			else if (!(value <= int.MaxValue)) value = int.MaxValue;
		}
		/// <summary>
		/// Positive infinity becomes double.MaxValue, negative infinity double.MinValue and NaN 0,
		/// so later arithmetic stays finite.
		/// </summary>
		static void ClampNonFinite(ref double value) {
			if (!ExMath.DoubleIsFinite(value)) value = double.IsPositiveInfinity(value) ? double.MaxValue : double.IsNegativeInfinity(value) ? double.MinValue : 0;
		}
		public void WriteOperator(string v) { writer.WriteOperator(v); }
		public void WriteOperatorFormat(string format, params object[] args) { writer.WriteOperatorFormat(format, args); }
		private void WriteXObjectName(int id) { writer.WriteResourceName(ResourceKind.XObject, id); }
		private void WriteFillAlphaName(Canvas.AlphaConstruct construct) { writer.WriteFillAlphaName(construct); }
		private void WriteStrokeAlphaName(Canvas.AlphaConstruct construct) { writer.WriteStrokeAlphaName(construct); }
		[StructLayout(LayoutKind.Auto)]
		private partial struct ContentWriter {
			/// <summary>
			/// Writer state: byte chunks plus a working buffer and its used length, patch entries,
			/// and the alpha and font constructs it has been given.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<byte[]> chunks;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<PatchEntry> patches;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private byte[] buffer;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int length;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<Canvas.AlphaConstruct> fillAlphas;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<Canvas.AlphaConstruct> strokeAlphas;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<Canvas.FontConstruct> fonts;
			/// <summary>
			/// Read-only view pairing each PatchEntry with a T value: values is sized from
			/// entries.Count once in the constructor, SetValue fills it by index, and the indexer
			/// and enumerator build Patch&lt;T&gt; from that value and the entry's Offset and
			/// Length. Every mutating member throws NotSupportedException.
			/// </summary>
			internal sealed class PatchList<T> : IList<Patch<T>>, ICollection<Patch<T>>, IEnumerable<Patch<T>>, System.Collections.IEnumerable {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private List<PatchEntry> entries;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private T[] values;
				public PatchList(List<PatchEntry> entries) {
					this.entries = entries;
					this.values = new T[this.entries.Count];
				}
				public int Count { get { return entries.Count; } }
				public bool IsReadOnly { get { return true; } }
				public Patch<T> this[int index] { get { PatchEntry entry = entries[index]; return new Patch<T>(values[index], entry.Offset, entry.Length); } set { throw new NotSupportedException(); } }
				public void SetValue(int index, T value) { values[index] = value; }
				System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
				public IEnumerator<Patch<T>> GetEnumerator() {
					for (int i = 0; i < values.Length; i++) {
						PatchEntry entry = entries[i];
						yield return new Patch<T>(values[i], entry.Offset, entry.Length);
					}
				}
				void ICollection<Patch<T>>.Clear() { throw new NotSupportedException(); }
				bool ICollection<Patch<T>>.Contains(Patch<T> item) { throw new NotSupportedException(); }
				void ICollection<Patch<T>>.Add(Patch<T> item) { throw new NotSupportedException(); }
				bool ICollection<Patch<T>>.Remove(Patch<T> item) { throw new NotSupportedException(); }
				void ICollection<Patch<T>>.CopyTo(Patch<T>[] array, int arrayIndex) { throw new NotSupportedException(); }
				int IList<Patch<T>>.IndexOf(Patch<T> item) { throw new NotSupportedException(); }
				void IList<Patch<T>>.Insert(int index, Patch<T> item) { throw new NotSupportedException(); }
				void IList<Patch<T>>.RemoveAt(int index) { throw new NotSupportedException(); }
			}
			/// <summary>
			/// Kind and Id identify a resource; Offset and Length give the span PatchList reports
			/// with each value.
			/// </summary>
			[StructLayout(LayoutKind.Auto)]
			internal struct PatchEntry {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public ResourceKind Kind;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int Id;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int Offset;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				public int Length;
			}
		}
	}
}
