/*
 * Builds a PDF page content stream as a list of operations and renders them as text through
 * ToString. Each operation is an array of operands followed by an operator token taken from the
 * shared cache. Callers must emit operations in drawing order, because nothing here checks
 * pairing. Each Save needs a later Restore and each BeginText needs an EndText. Path building with
 * Move, AddLine, AddBezier or AddRectangle must come before a clip, fill or stroke.
 */
using System;
using System.Text;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.FlashEngine {
	internal sealed class PdfContentStream {
		/// <summary>
		/// Supplies the shared operator tokens and the pattern color space name used by the
		/// emitters below.
		/// </summary>
		public readonly PdfGraphicsCache		Cache;
		public readonly PdfGraphicsOptions	Options;

		/// <summary>
		/// Holds one array per emitted operation, written out from element 0 onward so operands
		/// precede the operator; for example, Move(1, 2) stores {1, 2, m}.
		/// </summary>
		private List<PdfContent[]> operations;

		public PdfContentStream(PdfGraphicsCache cache, PdfGraphicsOptions options) {
			Cache        = cache;
			Options      = options;
			operations = new List<PdfContent[]>();
		}

		public int OperationCount {
			get { return operations.Count; }
		}

		public override string ToString() {
			var builder = new StringBuilder();

			for (int idx = 0; idx < operations.Count; idx++) {
				PdfContent[] operation = operations[idx];

				// A newline goes between operations but not after the last one, so an empty stream
				// renders as an empty string.
				if (builder.Length > 0) builder.Append('\x0a');
				builder.Append(operation[0]);
				for (int parmIdx = 1; parmIdx < operation.Length; parmIdx++)
					builder.Append(' ').Append(operation[parmIdx]);
			}

			return builder.ToString();
		}

		public void Clear() {
			operations.Clear();
		}

		public void Append(PdfContentStream v) {
			// Copies references to the other stream's operation arrays onto the end of this list
			// and leaves v itself unchanged.
			operations.AddRange(v.operations);
		}

		public void Append(string content) {
			// Remove trailing whitespace, keeping at least the first character
			int len = content.Length;
			// For "q  \n" the loop stops at index 0 and keeps "q". An all-whitespace string keeps
			// its first character, and an empty string is stored unchanged.
			if (len > 0) {
				do {
					len--;
				} while (Char.IsWhiteSpace(content, len) && len > 0);
				content = content.Substring(0, len + 1);
			}

			// The text becomes a one-element operation that ToString writes out verbatim, with no
			// operator token after it.
			PdfContent[] operation = new PdfContent[] { 
				new PdfDirectContent(content)
			};
			operations.Add(operation);
		}

		public void Save() {
			PdfContent[] operation = new PdfContent[] { 
				Cache.Op_q
			};
			operations.Add(operation);
		}

		public void Restore() {
			PdfContent[] operation = new PdfContent[] { 
				Cache.Op_Q
			};
			operations.Add(operation);
		}

		/// <summary>
		/// Writes the matrix as a b c d e f in the order cm expects, so Matrix20 and Matrix21 land
		/// in the translation slots.
		/// </summary>
		public void ConcatenateMatrix(MatrixD matrix) {
			PdfContent[] operation = new PdfContent[] { 
				new PdfNumber(matrix.Matrix00), new PdfNumber(matrix.Matrix01),
				new PdfNumber(matrix.Matrix10), new PdfNumber(matrix.Matrix11), 
				new PdfNumber(matrix.Matrix20), new PdfNumber(matrix.Matrix21), 
				Cache.Op_cm
			};
			operations.Add(operation);
		}

		public void SetExtGState(PdfName name) {
			PdfContent[] operation = new PdfContent[] { 
				name, 
				Cache.Op_gs
			};
			operations.Add(operation);
		}

		public void DoXObject(PdfName name) {
			PdfContent[] operation = new PdfContent[] { 
				name, 
				Cache.Op_Do
			};
			operations.Add(operation);
		}

		public void ClosePath() {
			PdfContent[] operation = new PdfContent[] { 
				Cache.Op_h
			};
			operations.Add(operation);
		}

		public void Move(double x, double y) {
			PdfContent[] operation = new PdfContent[] { 
				new PdfNumber(x), 
				new PdfNumber(y), 
				Cache.Op_m
			};
			operations.Add(operation);
		}

		public void AddLine(double x, double y) {
			PdfContent[] operation = new PdfContent[] { 
				new PdfNumber(x), 
				new PdfNumber(y), 
				Cache.Op_l
				};
			operations.Add(operation);
		}

		public void AddBezier(double controlX0, double controlY0, double controlX1, double controlY1, double endX, double endY) {
			var operation = new PdfContent[] { 
				new PdfNumber(controlX0), new PdfNumber(controlY0), 
				new PdfNumber(controlX1), new PdfNumber(controlY1), 
				new PdfNumber(endX), new PdfNumber(endY), 
				Cache.Op_c
				};
			operations.Add(operation);
		}

		public void AddRectangle(RefRectD rect) {
			var operation = new PdfContent[] { 
				new PdfNumber(rect.X), 
				new PdfNumber(rect.Y), 
				new PdfNumber(rect.Width), 
				new PdfNumber(rect.Height), 
				Cache.Op_re
				};
			operations.Add(operation);
		}

		/// <summary>
		/// Emits W and then n as one operation, which makes the current path a nonzero-winding clip
		/// and ends it without painting; ClipAlternate does the same with the even-odd W*.
		/// </summary>
		public void ClipWinding() {
			PdfContent[] operation = new PdfContent[] { 
				Cache.Op_W, 
				Cache.Op_n
				};
			operations.Add(operation);
		}

		public void ClipAlternate() {
			PdfContent[] operation = new PdfContent[] { 
				Cache.Op_WAsterisk, 
				Cache.Op_n
				};
			operations.Add(operation);
		}

		public void FillWinding() {
			PdfContent[] operation = new PdfContent[] { 
				Cache.Op_f
			};
			operations.Add(operation);
		}

		public void FillAlternate() {
			PdfContent[] operation = new PdfContent[] { 
				Cache.Op_fAsterisk
			};
			operations.Add(operation);
		}

		public void Stroke() {
			PdfContent[] operation = new PdfContent[] { 
				Cache.Op_S
			};
			operations.Add(operation);
		}

		/// <summary>
		/// s closes the current subpath before stroking, unlike Stroke's S.
		/// </summary>
		public void CloseAndStroke() {
			PdfContent[] operation = new PdfContent[] { 
				Cache.Op_s
			};
			operations.Add(operation);
		}

		public void SetFillGrayColor(double color) {
			PdfContent[] operation = new PdfContent[] { 
				new PdfNumber(color), 
				Cache.Op_g
			};
			operations.Add(operation);
		}

		public void SetStrokeGrayColor(double color) {
			PdfContent[] operation = new PdfContent[] { 
				new PdfNumber(color), 
				Cache.Op_G
			};
			operations.Add(operation);
		}

		/// <summary>
		/// Scales each channel byte to the 0..1 range, so R = 128 becomes about 0.502; the alpha
		/// channel is not written.
		/// </summary>
		public void SetFillRgbColor(Argb color) {
			PdfContent[] operation = new PdfContent[] { 
				new PdfNumber(color.R / 255.0), 
				new PdfNumber(color.G / 255.0), 
				new PdfNumber(color.B / 255.0), 
				Cache.Op_rg
			};
			operations.Add(operation);
		}

		public void SetStrokeRgbColor(Argb color) {
			PdfContent[] operation = new PdfContent[] { 
				new PdfNumber(color.R / 255.0), 
				new PdfNumber(color.G / 255.0), 
				new PdfNumber(color.B / 255.0), 
				Cache.Op_RG
			};
			operations.Add(operation);
		}

		/// <summary>
		/// Selects the cache's pattern color space with cs and then the named pattern with scn, in
		/// one operation. The Only variants below emit just the scn part and rely on the pattern
		/// space already being selected.
		/// </summary>
		public void SetFillPatternColor(PdfName name) {
			PdfContent[] operation = new PdfContent[] { 
				Cache.PatternColorSpace,
				Cache.Op_cs,
				name, 
				Cache.Op_scn
			};
			operations.Add(operation);
		}

		public void SetStrokePatternColor(PdfName name) {
			PdfContent[] operation = new PdfContent[] { 
				Cache.PatternColorSpace,
				Cache.Op_CS,
				name, 
				Cache.Op_SCN
			};
			operations.Add(operation);
		}

		public void SetFillPatternColorOnly(PdfName name) {
			PdfContent[] operation = new PdfContent[] { 
				name, 
				Cache.Op_scn
			};
			operations.Add(operation);
		}

		public void SetStrokePatternColorOnly(PdfName name) {
			PdfContent[] operation = new PdfContent[] { 
				name, 
				Cache.Op_SCN
			};
			operations.Add(operation);
		}

		/// <summary>
		/// Clamps negative widths to 0, which PDF draws as the thinnest line the device can show.
		/// </summary>
		public void SetLineWidth(double width) {
			PdfContent[] operation = new PdfContent[] { 
				new PdfNumber(width >= 0 ? width : 0.0), 
				Cache.Op_w
			};
			operations.Add(operation);
		}

		public void SetMiterLimit(double miterLimit) {
			// Raises any value below 0.0001, including zero and negatives, to 0.0001.
			if (miterLimit < 0.0001) miterLimit = 0.0001;
			PdfContent[] operation = new PdfContent[] { 
				new PdfNumber(miterLimit), 
				Cache.Op_M
			};
			operations.Add(operation);
		}

		public void SetLineJoin(MediaLineJoin lineJoin) {
			// Maps to the PDF join codes 0 miter, 1 round and 2 bevel; any other value falls back
			// to 0.
			int v = lineJoin == MediaLineJoin.Bevel ? 2 : (lineJoin == MediaLineJoin.Round ? 1 : 0);
			PdfContent[] operation = new PdfContent[] {
				new PdfNumber(v), 
				Cache.Op_j
			};
			operations.Add(operation);
		}

		public void SetLineCap(MediaLineCap lineCap) {
			// Maps to the PDF cap codes 0 butt, 1 round and 2 projecting square; any other value
			// gives 0.
			int v = lineCap == MediaLineCap.Square ? 2 : (lineCap == MediaLineCap.Round ? 1 : 0);
			PdfContent[] operation = new PdfContent[] {
				new PdfNumber(v), 
				Cache.Op_J
			};
			operations.Add(operation);
		}

		/// <summary>
		/// Adds BT and then font size Tf as two separate operations, so text operators can follow
		/// directly.
		/// </summary>
		public void BeginText(PdfName font, double fontSize) {
			PdfContent[] beginTextOperation = new PdfContent[] { 
				Cache.Op_BT
			};
			PdfContent[] setTextFontOperation = new PdfContent[] { 
				font,
				new PdfNumber(fontSize), 
				Cache.Op_Tf
			};
			operations.Add(beginTextOperation);
			operations.Add(setTextFontOperation);
		}

		public void EndText() {
			PdfContent[] operation = new PdfContent[] { 
				Cache.Op_ET
			};
			operations.Add(operation);
		}
	}
}
