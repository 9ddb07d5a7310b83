/*
 * Holds one shared instance of each content-stream operator, the two boolean values, the /Pattern
 * colour-space name and an empty rectangle, so drawing code can reuse them instead of allocating
 * them each time. A single cache goes to PdfGraphicsPath, which passes it, with the options, into
 * its PdfContentStream. Every field is set once in the constructor and is readonly after that.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine {
	class PdfGraphicsCache {
		public readonly PdfBoolean TrueData;
		public readonly PdfBoolean FalseData;

		/// <summary>
		/// These save and restore the graphics state, concatenate a matrix, apply an ExtGState,
		/// paint an XObject and end a path without painting it.
		/// </summary>
		public readonly PdfOperator Op_q;
		public readonly PdfOperator Op_Q;
		public readonly PdfOperator Op_cm;
		public readonly PdfOperator Op_gs;
		public readonly PdfOperator Op_Do;
		public readonly PdfOperator Op_n;
		/// <summary>
		/// These build paths (close subpath, move, line, cubic Bezier, rectangle) and set the
		/// nonzero and even-odd clips.
		/// </summary>
		public readonly PdfOperator Op_h;
		public readonly PdfOperator Op_m;
		public readonly PdfOperator Op_l;
		public readonly PdfOperator Op_c;
		public readonly PdfOperator Op_re;
		public readonly PdfOperator Op_W;
		public readonly PdfOperator Op_WAsterisk;
		/// <summary>
		/// These fill (nonzero or even-odd), stroke, and close and stroke; gray, RGB and
		/// colour-space colours use lower case for fill and upper case for stroke.
		/// </summary>
		public readonly PdfOperator Op_f;
		public readonly PdfOperator Op_fAsterisk;
		public readonly PdfOperator Op_S;
		public readonly PdfOperator Op_s;
		public readonly PdfOperator Op_g;
		public readonly PdfOperator Op_G;
		public readonly PdfOperator Op_rg;
		public readonly PdfOperator Op_RG;
		public readonly PdfOperator Op_cs;
		public readonly PdfOperator Op_CS;
		public readonly PdfOperator Op_scn;
		public readonly PdfOperator Op_SCN;
		/// <summary>
		/// These set line width, miter limit, join and cap, then begin text, end text and select a
		/// font.
		/// </summary>
		public readonly PdfOperator Op_w;
		public readonly PdfOperator Op_M;
		public readonly PdfOperator Op_j;
		public readonly PdfOperator Op_J;
		public readonly PdfOperator Op_BT;
		public readonly PdfOperator Op_ET;
		public readonly PdfOperator Op_Tf;

		public readonly PdfName PatternColorSpace;

		public readonly RefRectD EmptyRect;

		public PdfGraphicsCache() {
			TrueData = PdfBoolean.NewTrue();
			FalseData = PdfBoolean.NewFalse();

			Op_q = new PdfOperator("q");
			Op_Q = new PdfOperator("Q");
			Op_cm = new PdfOperator("cm");
			Op_gs = new PdfOperator("gs");
			Op_Do = new PdfOperator("Do");
			Op_n = new PdfOperator("n");
			Op_h = new PdfOperator("h");
			Op_m = new PdfOperator("m");
			Op_l = new PdfOperator("l");
			Op_c = new PdfOperator("c");
			Op_re = new PdfOperator("re");
			Op_W = new PdfOperator("W");
			Op_WAsterisk = new PdfOperator("W*");
			Op_f = new PdfOperator("f");
			Op_fAsterisk = new PdfOperator("f*");
			Op_S = new PdfOperator("S");
			Op_s = new PdfOperator("s");
			Op_g = new PdfOperator("g");
			Op_G = new PdfOperator("G");
			Op_rg = new PdfOperator("rg");
			Op_RG = new PdfOperator("RG");
			Op_cs = new PdfOperator("cs");
			Op_CS = new PdfOperator("CS");
			Op_scn = new PdfOperator("scn");
			Op_SCN = new PdfOperator("SCN");
			Op_w = new PdfOperator("w");
			Op_M = new PdfOperator("M");
			Op_j = new PdfOperator("j");
			Op_J = new PdfOperator("J");
			Op_BT = new PdfOperator("BT");
			Op_ET = new PdfOperator("ET");
			Op_Tf = new PdfOperator("Tf");

			// The name is stored with its slash; PdfName.AtomKey drops the first character when it
			// becomes a NameAtom.
			PatternColorSpace = new PdfName("/Pattern");

			EmptyRect = new RefRectD();
		}
	}
}
