/*
 * Reads one graphics-state parameter dictionary into nullable, read-only fields, one per
 * recognised key. The constructor resolves the dictionary through an IndirectObject, walks its
 * entries and converts each matched value; unmatched keys are ignored and their fields stay null.
 * An optional set of operator names limits which values are read. The static helpers turn names
 * into RenderingIntent and BlendMode values and throw on names the enums lack.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Operations {
	internal class ExtGState {
		public readonly double? LineWidth;
		public readonly LineCap? LineCap;
		public readonly LineJoin? LineJoin;
		public readonly double? MiterLimit;
		public readonly double[] DashArray;
		public readonly double? DashPhase;
		public readonly RenderingIntent? RenderingIntent;
		public readonly bool? StrokeOverprint;
		public readonly bool? FillOverprint;
		public readonly int? OverprintMode;
		public readonly string TextFont;
		public readonly double? TextFontSize;
		public readonly Atom BlackGeneration;
		public readonly Atom UndercolorRemoval;
		public readonly Atom TransferFunction;
		public readonly Atom Halftone;
		public readonly double? Flatness;
		public readonly double? Smoothness;
		public readonly bool? StrokeAdjustment;
		public readonly BlendMode[] BlendMode;
		public readonly Atom SoftMask;
		public readonly double? StrokeAlpha;
		public readonly double? FillAlpha;
		public readonly bool? AlphaIsShape;
		public readonly bool? TextKnockout;

		private ExtGState() {
		}

		/// <summary>
		/// With ops null, every matched key is read. Otherwise each guarded key is read only when
		/// ops holds the operator name it checks, and is set to null or skipped when it does not.
		/// Keys without a guard, such as the overprint and alpha entries, are read whatever ops
		/// holds.
		/// </summary>
		public ExtGState(IndirectObject io, Atom gstate, HashSet<string> ops) {
			DictAtom d = io.Resolve(gstate) as DictAtom;
			foreach (KeyValuePair<string, Atom> kv in d) {
				switch (kv.Key) {
					case string k when k == am.bkj(1513007469): LineWidth = ops == null || ops.Contains(am.bkj(1513022645)) ? (double?)Atom.GetDouble(io.Resolve(kv.Value)) : null; break;
					case string k when k == am.bkj(1513007482): LineCap = ops == null || ops.Contains(am.bkj(1513022605)) ? (LineCap?)Atom.GetInt(io.Resolve(kv.Value)) : null; break;
					case string k when k == am.bkj(1513007475): LineJoin = ops == null || ops.Contains(am.bkj(1513022597)) ? (LineJoin?)Atom.GetInt(io.Resolve(kv.Value)) : null; break;
					case string k when k == am.bkj(1513007432): MiterLimit = ops == null || ops.Contains(am.bkj(1512994750)) ? (double?)Atom.GetDouble(io.Resolve(kv.Value)) : null; break;
					case string k when k == am.bkj(1512994389): {
							// continue moves on to the next dictionary entry, so DashArray and
							// DashPhase stay null when the operator is filtered out.
							if (ops != null && !ops.Contains(am.bkj(1512984223))) {
								continue;
							}
							// The value must resolve to a two-element array holding a number array
							// and a number. For [[3 2] 0] this yields DashArray {3, 2} and
							// DashPhase 0; any other shape fails a cast.
							ArrayAtom arr = (ArrayAtom)io.Resolve(kv.Value);
							ArrayAtom dashes = (ArrayAtom)io.Resolve(arr[0]);
							NumAtom phase = (NumAtom)io.Resolve(arr[1]);
							DashArray = new double[dashes.Count];
							DashPhase = phase.Real;
							for (int ii = 0; ii < DashArray.Length; ii++) {
								DashArray[ii] = ((NumAtom)io.Resolve(dashes[ii])).Real;
							}
							break;
						}
					case string k when k == am.bkj(1512993862): RenderingIntent = ops == null || ops.Contains(am.bkj(1512994750)) ? (RenderingIntent?)GetRenderingIntent(Atom.GetName(io.Resolve(kv.Value))) : null; break;
					case string k when k == am.bkj(1513007454): StrokeOverprint = Atom.GetBool(io.Resolve(kv.Value)); break;
					case string k when k == am.bkj(1513007447): FillOverprint = Atom.GetBool(io.Resolve(kv.Value)); break;
					case string k when k == am.bkj(1513007360): OverprintMode = Atom.GetInt(io.Resolve(kv.Value)); break;
					case string k when k == am.bkj(1512967825): {
							if (ops != null && !ops.Contains(am.bkj(1512966547))) {
								continue;
							}
							ArrayAtom ary = (ArrayAtom)io.Resolve(kv.Value);
							// The value is read as an array whose first element is a font name and
							// whose second is the size.
							TextFont = ((NameAtom)io.Resolve(ary[0])).Text;
							TextFontSize = ((NumAtom)io.Resolve(ary[1])).Real;
							break;
						}
					// In each pair of cases below, the second key takes priority: the first key
					// fills the field only when the dictionary lacks the second, so the result
					// does not depend on entry order. These Atom fields keep the entry as stored,
					// without resolving it.
					case string k when k == am.bkj(1512993865): if (!d.Contains(am.bkj(1513007390))) BlackGeneration = kv.Value; break;
					case string k when k == am.bkj(1513007390): BlackGeneration = kv.Value; break;
					case string k when k == am.bkj(1513007380): if (!d.Contains(am.bkj(1513007510))) UndercolorRemoval = kv.Value; break;
					case string k when k == am.bkj(1513007510): UndercolorRemoval = kv.Value; break;
					case string k when k == am.bkj(1513007404): if (!d.Contains(am.bkj(1513008866))) TransferFunction = kv.Value; break;
					case string k when k == am.bkj(1513008866): TransferFunction = kv.Value; break;
					case string k when k == am.bkj(1513007397): Halftone = kv.Value; break;
					case string k when k == am.bkj(1513007425): Flatness = ops == null || ops.Contains(am.bkj(1512994750)) ? (double?)Atom.GetDouble(io.Resolve(kv.Value)) : null; break;
					case string k when k == am.bkj(1513007410): Smoothness = Atom.GetDouble(io.Resolve(kv.Value)); break;
					case string k when k == am.bkj(1513011857): StrokeAdjustment = Atom.GetBool(io.Resolve(kv.Value)); break;
					// kv.Value is resolved before it is passed.
					case string k when k == am.bkj(1512994766): BlendMode = GetBlendMode(io.Resolve(kv.Value)); break;
					case string k when k == am.bkj(1512975174): SoftMask = kv.Value; break;
					case string k when k == am.bkj(1512994773): StrokeAlpha = Atom.GetDouble(io.Resolve(kv.Value)); break;
					case string k when k == am.bkj(1512994780): FillAlpha = Atom.GetDouble(io.Resolve(kv.Value)); break;
					case string k when k == am.bkj(1512998513): AlphaIsShape = Atom.GetBool(io.Resolve(kv.Value)); break;
					case string k when k == am.bkj(1513007371): TextKnockout = Atom.GetBool(io.Resolve(kv.Value)); break;
				}
			}
		}

		/// <summary>
		/// Enum.TryParse is case-sensitive here and also accepts numeric strings. A name must
		/// therefore match a RenderingIntent member exactly; other text throws an Exception whose
		/// message starts with the name.
		/// </summary>
		public static RenderingIntent GetRenderingIntent(string v) {
			if (!System.Enum.TryParse<RenderingIntent>(v, out RenderingIntent r)) {
				throw new System.Exception(v + am.bkj(1513022863));
			}
			return r;
		}

		/// <summary>
		/// A single name gives a one-element array. Otherwise the value is cast to an array, and
		/// each element is cast to a name as it stands and parsed in order.
		/// </summary>
		public static BlendMode[] GetBlendMode(Atom v) {
			if (v is NameAtom) {
				return new BlendMode[] { GetBlendMode(((NameAtom)v).Text) };
			}
			ArrayAtom ary = (ArrayAtom)v;
			BlendMode[] modes = new BlendMode[ary.Count];
			for (int ii = 0; ii < modes.Length; ii++) {
				modes[ii] = GetBlendMode(((NameAtom)ary[ii]).Text);
			}
			return modes;
		}

		/// <summary>
		/// One name maps to Normal before parsing; every other name goes through Enum.TryParse and
		/// throws as GetRenderingIntent does.
		/// </summary>
		public static BlendMode GetBlendMode(string v) {
			if (v == am.bkj(1512994657)) return Operations.BlendMode.Normal;
			if (!System.Enum.TryParse<BlendMode>(v, out BlendMode m)) {
				throw new System.Exception(v + am.bkj(1513022840));
			}
			return m;
		}
	}
}
