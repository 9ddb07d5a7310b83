/*
 * Builds a PDF content stream as text: each drawing call appends its operands, its operator and a
 * newline to one buffer. AddToDoc hands the whole buffer to the page the Doc has selected at that
 * moment. Alpha and gradient calls add objects to the Doc at once and register them as named
 * resources of the page selected then, so that page must stay selected until AddToDoc.
 * Sub-contents share the Doc and can be appended into their parent.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Internal.SVG.Elements;

namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	/// <summary>
	/// A PDF content stream being built for the current page of a document: the SVG elements write their
	/// paths, colours and states into it as PDF operators, and AddToDoc adds it to the page as a layer.
	/// Transparency and gradients become ExtGState and shading pattern resources of that page.
	/// </summary>
	internal sealed class PDFContent
	{
		private readonly Doc mDoc;
		/// <summary>
		/// Holds operators in postfix form, one per line, for example "10 20 m\n". The text leaves
		/// only through ToString or AddToDoc.
		/// </summary>
		private readonly StringBuilder mContent = new StringBuilder();

		public PDFContent(Doc doc)
		{
			mDoc = doc;
		}

		public Doc Doc { get { return mDoc; } }

		public override string ToString() { return mContent.ToString(); }

		public PDFContent CreateSubContent() { return new PDFContent(mDoc); }

		/// <summary>
		/// Appends the other buffer as it is, with no separator, because its operators already end
		/// in newlines.
		/// </summary>
		public void AddContent(PDFContent content) { mContent.Append(content.mContent); }

		public void AddContent(string content) { mContent.Append(content).Append('\n'); }

		/// <summary>
		/// Reads the current page at call time, so content built while another page was selected
		/// lands on the page selected now, while its resources stay with the earlier page.
		/// </summary>
		public void AddToDoc() { CurrentPage.AddLayer(mContent.ToString()); }

		public void SaveState() { Operator("q"); }
		public void RestoreState() { Operator("Q"); }
		public void Transform(MatrixD m) { Transform(m.Matrix00, m.Matrix01, m.Matrix10, m.Matrix11, m.Matrix20, m.Matrix21); }
		public void Transform(double a, double b, double c, double d, double e, double f) { Operator("cm", a, b, c, d, e, f); }
		public void Move(double x, double y) { Operator("m", x, y); }
		public void Line(double x, double y) { Operator("l", x, y); }
		public void Bezier(double x1, double y1, double x2, double y2, double x3, double y3) { Operator("c", x1, y1, x2, y2, x3, y3); }
		public void Rect(double x, double y, double width, double height) { Operator("re", x, y, width, height); }
		public void Close() { Operator("h"); }
		public void Fill() { Operator("f"); }
		public void FillEvenOddRule() { Operator("f*"); }
		public void FillThenStroke() { Operator("B"); }
		public void FillThenStrokeEvenOddRule() { Operator("B*"); }
		public void Stroke() { Operator("S"); }
		public void PaintNoOp() { Operator("n"); }
		/// <summary>
		/// W sets the clip from the current path using the nonzero rule, and n ends the path
		/// without painting it.
		/// </summary>
		public void Clip() { Operator("W n"); }
		public void SetLineWidth(double width) { Operator("w", width); }
		public void SetMiterLimit(double limit) { Operator("M", limit); }

		/// <summary>
		/// The SVG stroke-linecap names: butt, round, square.
		/// </summary>
		public void SetLineCap(string cap)
		{
			// The array index equals the PDF cap style: butt 0, round 1, square 2. An unknown or
			// null name writes nothing, leaving the previous cap in force.
			int index = System.Array.IndexOf(new[] { "butt", "round", "square" }, cap);
			if (index >= 0) Operator("J", index);
		}

		/// <summary>
		/// The SVG stroke-linejoin names: miter, round, bevel.
		/// </summary>
		public void SetLineJoin(string join)
		{
			// The same mapping applies to the j operator: miter 0, round 1, bevel 2.
			int index = System.Array.IndexOf(new[] { "miter", "round", "bevel" }, join);
			if (index >= 0) Operator("j", index);
		}

		/// <summary>
		/// Writes the dash array and then the phase. For example, dashes of 5 and 3 pixels with
		/// offset 2 give "[5 3 ] 2 d". An empty array gives a solid line.
		/// </summary>
		public void LineDash(LengthAttribute[] dashes, LengthAttribute offset)
		{
			mContent.Append('[');
			foreach (LengthAttribute dash in dashes)
				Number(dash.ToPixels());
			mContent.Append("] ");
			Operator("d", offset.ToPixels());
		}

		/// <summary>
		/// One component is gray, three RGB and four CMYK.
		/// </summary>
		public void SetNonStrokeColor(double[] components) { Operator(ColorOperator(components, "g", "rg", "k"), components); }
		/// <summary>
		/// For example, {0.5} writes "0.5 G" and {1, 0, 0} writes "1 0 0 RG".
		/// </summary>
		public void SetStrokeColor(double[] components) { Operator(ColorOperator(components, "G", "RG", "K"), components); }

		public void SetNonStrokeAlpha(double alpha) { SetAlpha("ca", alpha); }
		public void SetStrokeAlpha(double alpha) { SetAlpha("CA", alpha); }

		/// <summary>
		/// Paints with the gradient as a shading pattern. A gradient with a single stop is a plain colour:
		/// that colour and its opacity are handed back and no pattern is set. Returns whether a pattern was set.
		/// </summary>
		public bool SetShading(Gradient gradient, bool stroke, ref bool useAlpha, out ColorAttribute color, out double alpha)
		{
			// With zero stops the method returns false, leaving color null and alpha 1.
			List<GradientStop> stops = gradient.GetUpdatedStops();
			color = null;
			alpha = 1.0;
			if (stops.Count == 1)
			{
				color = stops[0].Color;
				alpha = stops[0].Opacity;
			}
			if (stops.Count < 2)
				return false;
			double[] first = stops[0].Color.Components;
			StringBuilder functions = new StringBuilder();
			StringBuilder bounds = new StringBuilder();
			StringBuilder encode = new StringBuilder();
			// Each adjacent pair of stops becomes one exponential function. With offsets 0, 0.4
			// and 1 this builds two functions, Bounds [0.4] and Encode [0 1 0 1]; the single bound
			// is taken at i = 2 from the middle stop.
			for (int i = 1; i < stops.Count; i++)
			{
				functions.Append(mDoc.AddObject("<</FunctionType 2 /Domain[0 1] /C0[" + Numbers(stops[i - 1].Color.Components) + "] /C1[" + Numbers(stops[i].Color.Components) + "] /N 1>>")).Append(" 0 R ");
				if (i > 1) bounds.Append(Numbers(stops[i - 1].Offset)).Append(' ');
				encode.Append("0 1 ");
			}
			int function = mDoc.AddObject("<</FunctionType 3 /Domain[0 1] /Functions[" + functions + "] /Bounds[" + bounds + "] /Encode[" + encode + "]>>");
			// A radial shading runs from a zero-radius circle at the focal point (fx, fy) to the
			// circle (cx, cy, r). A linear shading runs from (x1, y1) to (x2, y2).
			string coords = gradient is RadialGradient radial
				? "/ShadingType 3 /Coords[" + Numbers(radial.fx, radial.fy, 0, radial.cx, radial.cy, radial.r) + "]"
				: "/ShadingType 2 /Coords[" + Numbers(((LinearGradient)gradient).x1, ((LinearGradient)gradient).y1, ((LinearGradient)gradient).x2, ((LinearGradient)gradient).y2) + "]";
			// The colour space follows the first stop's component count: 1 gives gray, 4 gives
			// CMYK, and any other count gives RGB.
			string space = first.Length == 1 ? "/DeviceGray" : first.Length == 4 ? "/DeviceCMYK" : "/DeviceRGB";
			MatrixD m = gradient.TransformMatrix;
			// Extend true on both ends continues the end colours beyond the axis, and the pattern
			// matrix carries the gradient's transform.
			int pattern = mDoc.AddObject("<</PatternType 2 /Matrix[" + Numbers(m.Matrix00, m.Matrix01, m.Matrix10, m.Matrix11, m.Matrix20, m.Matrix21) + "] /Shading<<" + coords + " /ColorSpace" + space + " /Function " + function + " 0 R /Extend[true true]>>>>");
			string name = CurrentPage.AddResource(mDoc.ObjectSoup[pattern], "Pattern", "Pa");
			mContent.Append(stroke ? "/Pattern CS /" : "/Pattern cs /").Append(name).Append(stroke ? " SCN\n" : " scn\n");
			return true;
		}

		private Page CurrentPage { get { return (Page)mDoc.ObjectSoup[mDoc.Page]; } }

		private void SetAlpha(string key, double alpha)
		{
			// Each call adds a new ExtGState object and resource, even when the same alpha value
			// was already set.
			int state = mDoc.AddObject("<</Type /ExtGState /" + key + " " + Numbers(alpha) + ">>");
			string name = CurrentPage.AddResource(mDoc.ObjectSoup[state], "ExtGState", "Gs");
			mContent.Append('/').Append(name).Append(" gs\n");
		}

		private static string ColorOperator(double[] components, string gray, string rgb, string cmyk)
		{
			return components.Length == 1 ? gray : components.Length == 4 ? cmyk : rgb;
		}

		/// <summary>
		/// Operands come before the operator, so Move(10, 20.5) writes "10 20.5 m".
		/// </summary>
		private void Operator(string op, params double[] operands)
		{
			foreach (double v in operands)
				Number(v);
			mContent.Append(op).Append('\n');
		}

		private void Number(double v)
		{
			mContent.Append(Numbers(v)).Append(' ');
		}

		private static string Numbers(params double[] values)
		{
			string[] s = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
				s[i] = System.Math.Round(values[i], 5).ToString("0.#####", CultureInfo.InvariantCulture);
			return string.Join(" ", s);
		}
	}
}
