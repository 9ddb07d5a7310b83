/*
 * Reads a PDF extended graphics state dictionary into read-only nullable fields, where null means
 * the key was absent or its setting was filtered out. The optional ops set filters the keys for
 * line width, cap, join, miter limit, dash, rendering intent, font and flatness by the
 * content-stream operator that sets the same parameter (w, J, j, M, d, ri, Tf, i); a null set
 * keeps them all. Black generation, undercolor removal, transfer, halftone and soft mask values
 * are stored as the raw atoms, without resolving them. Unknown keys are ignored.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Operations
{
	internal class ExtGState
	{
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
		public readonly String TextFont;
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

		private ExtGState()
		{
		}

		/// <summary>
		/// gstate may be an indirect reference and is resolved first; it must resolve to a
		/// dictionary.
		/// </summary>
		public ExtGState(IndirectObject io, Atom gstate, HashSet<String> ops)
		{
			DictAtom gstateDict = io.Resolve(gstate) as DictAtom;
			foreach (KeyValuePair<String, Atom> en in gstateDict)
			{
				String n = en.Key;
				Atom v = en.Value;
				switch (n)
				{
					case "LW": LineWidth = (ops == null || ops.Contains("w")) ? Atom.GetDouble(io.Resolve(en.Value)) : (double?)null; break;
					case "LC": LineCap = (ops == null || ops.Contains("J")) ? (LineCap?)Atom.GetInt(io.Resolve(en.Value)) : null; break;
					case "LJ": LineJoin = (ops == null || ops.Contains("j")) ? (LineJoin?)Atom.GetInt(io.Resolve(en.Value)) : null; break;
					case "ML": MiterLimit = (ops == null || ops.Contains("M")) ? Atom.GetDouble(io.Resolve(en.Value)) : (double?)null; break;
					// D holds [dashArray phase], so [[3 2] 0] gives DashArray {3, 2} and DashPhase
					// 0. Every element is resolved, so indirect numbers are accepted.
					case "D": if (ops == null || ops.Contains("d")) { ArrayAtom arr1 = (ArrayAtom)io.Resolve(en.Value), arr2 = (ArrayAtom)io.Resolve(arr1[0]); NumAtom num1 = (NumAtom)io.Resolve(arr1[1]); DashArray = new double[arr2.Count]; DashPhase = num1.Real; for (int i = 0; i < DashArray.Length; ++i) DashArray[i] = ((NumAtom)io.Resolve(arr2[i])).Real; } break;
					case "RI": RenderingIntent = (ops == null || ops.Contains("ri")) ? GetRenderingIntent(Atom.GetName(io.Resolve(en.Value))) : (RenderingIntent?)null; break;
					// Overprint, overprint mode, smoothness, stroke adjustment, blend, alpha and
					// knockout entries are read whatever ops contains.
					case "OP": StrokeOverprint = Atom.GetBool(io.Resolve(en.Value)); break;
					case "op": FillOverprint = Atom.GetBool(io.Resolve(en.Value)); break;
					case "OPM": OverprintMode = Atom.GetInt(io.Resolve(en.Value)); break;
					case "Font": if (ops == null || ops.Contains("Tf")) { ArrayAtom arr = (ArrayAtom)io.Resolve(en.Value); TextFont = ((NameAtom)io.Resolve(arr[0])).Text; TextFontSize = ((NumAtom)io.Resolve(arr[1])).Real; } break;
					// When a base key and its "2" variant are both present, the variant wins in
					// any enumeration order, because the base key checks for its sibling and steps
					// aside.
					case "BG": if (!gstateDict.Contains("BG2")) BlackGeneration = en.Value; break;
					case "BG2": BlackGeneration = en.Value; break;
					case "UCR": if (!gstateDict.Contains("UCR2")) UndercolorRemoval = en.Value; break;
					case "UCR2": UndercolorRemoval = en.Value; break;
					case "TR": if (!gstateDict.Contains("TR2")) TransferFunction = en.Value; break;
					case "TR2": TransferFunction = en.Value; break;
					case "HT": Halftone = en.Value; break;
					case "FL": Flatness = (ops == null || ops.Contains("i")) ? Atom.GetDouble(io.Resolve(en.Value)) : (double?)null; break;
					case "SM": Smoothness = Atom.GetDouble(io.Resolve(en.Value)); break;
					case "SA": StrokeAdjustment = Atom.GetBool(io.Resolve(en.Value)); break;
					// BM may be a single name or an array of names. Both yield an array, and an
					// unknown name throws.
					case "BM": BlendMode = GetBlendMode(io.Resolve(v)); break;
					case "SMask": SoftMask = en.Value; break;
					case "CA": StrokeAlpha = Atom.GetDouble(io.Resolve(en.Value)); break;
					case "ca": FillAlpha = Atom.GetDouble(io.Resolve(en.Value)); break;
					case "AIS": AlphaIsShape = Atom.GetBool(io.Resolve(en.Value)); break;
					case "TK": TextKnockout = Atom.GetBool(io.Resolve(en.Value)); break;
				}
			}
		}

		public static RenderingIntent GetRenderingIntent(String v)
		{
			RenderingIntent t;
			// Enum.TryParse here is case-sensitive and also accepts numeric strings, so "1" parses
			// as the member with that value.
			if (!Enum.TryParse(v, out t))
				throw new Exception(v + " is not a known rendering intent");
			return t;
		}

		public static BlendMode[] GetBlendMode(Atom v)
		{
			if (v is NameAtom)
				return new BlendMode[] { GetBlendMode(((NameAtom)v).Text) };
			ArrayAtom arr = (ArrayAtom)v;
			BlendMode[] ret = new BlendMode[arr.Count];
			for (int i = 0; i < ret.Length; ++i)
				ret[i] = GetBlendMode(((NameAtom)arr[i]).Text);
			return ret;
		}

		public static BlendMode GetBlendMode(String v)
		{
			// Normal is returned directly. Other names must match an enum member name exactly, or
			// an exception naming the value is thrown.
			if (v == "Normal")
				return Operations.BlendMode.Normal;
			BlendMode t;
			if (!Enum.TryParse(v, out t))
				throw new Exception(v + " is not a known blend mode");
			return t;
		}
	}
}
