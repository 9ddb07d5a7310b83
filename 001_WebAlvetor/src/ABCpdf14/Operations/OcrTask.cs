/*
 * Overlays Cloud Vision OCR results on one PDF page. Once the request finishes, AddContent walks
 * the pages, blocks, paragraphs and words of the full text annotation. Depending on the parent
 * operation's settings, it frames each box in a color, writes each word's text sized and spaced to
 * fill its box, and shades part of the box for low confidence. setTransform and the two convert
 * overloads map each image-space box to page space using scale, dx, dy and height, which must be
 * set before AddContent runs. The Doc is locked for the whole pass, and its drawing state is
 * restored afterwards.
 */
#region Using directives
using System;
using System.Text;
using System.Net;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal.Drawing;
#endregion

namespace WebAlvetor.ABCpdf14.Operations {
internal class OcrTask : CloudTask {
	#region Public Fields
	/// <summary>
	/// Page to draw on, plus the mapping used by convert: coordinates are divided by scale and
	/// offset by dx and dy, and height is subtracted from Y first to flip it.
	/// </summary>
	public int page;
	public double width;
	public double height;
	public double scale;
	public double dx, dy;

	/// <summary>
	/// Incremented once per word written; never reset here, so it sums over every AddContent call
	/// on this task.
	/// </summary>
	public int wordCount;
	#endregion

	#region Constructor
	public OcrTask(OcrOp parent)
	: base(parent) {
	}
	#endregion

	#region Public Methods
	public override void AddContent() {
		Doc theDoc;
		CloudVisionOperation cvop;

		cvop = Parent.Parent;
		theDoc = Parent.Parent._doc;

		string requiredLanguage;
		// Blocks until the cloud request returns; no result or no text annotations means there is
		// nothing to draw.
		CloudVisionRequest.Result result = Request.Wait();
		if (result == null || result.textAnnotations == null || result.textAnnotations.Count == 0)
			return;
		// The Doc is reached through the parent operation, so the lock keeps these state changes
		// from interleaving with other users; the values saved here are put back in finally even
		// if drawing throws.
		lock (theDoc) {
			string oldColor = theDoc.Color.String;
			string oldRect = theDoc.Rect.String;
			int oldFont = theDoc.TextStyle.Font;
			double oldTextStyleSize = theDoc.TextStyle.Size;
			double oldTextStyleCharSpacing = theDoc.TextStyle.CharSpacing;
			string oldTransform = theDoc.Transform.String;
			try {
				theDoc.PageNumber = page;
				foreach (var p in result.fullTextAnnotation.pages) {
					foreach (var b in p.blocks) {
						if (cvop.BlockColor != null) {
							setTransform(theDoc, CloudVisionRequest.GetRect(b.boundingBox, cvop.AngleRounding));
							theDoc.Color.String = cvop.BlockColor.String;
							theDoc.FrameRect();
						}
						foreach (var para in b.paragraphs) {
							if (cvop.ParaColor != null) {
								setTransform(theDoc, CloudVisionRequest.GetRect(para.boundingBox, cvop.AngleRounding));
								theDoc.Color.String = cvop.ParaColor.String;
								theDoc.FrameRect();
							}
							foreach (var w in para.words) {
								var wt = new StringBuilder();
								foreach (var c in w.symbols) wt.Append(c.text);
								requiredLanguage = wt.ToString();
								setTransform(theDoc, CloudVisionRequest.GetRect(w.boundingBox, cvop.AngleRounding));
								// Remembers the unwidened word box so the confidence shading below
								// is drawn inside the original box.
								var oldRectString = theDoc.Rect.String;
								if (cvop.WordColor != null) {
									theDoc.Color.String = cvop.WordColor.String;
									theDoc.FrameRect();
								}
								if (cvop.AddWords) {
									// Font size equals box height, and char spacing spreads the
									// leftover width over the gaps between characters: box width
									// 100, measured width 80 and five characters give (100 - 80) /
									// 4 = 5. A single character gets zero.
									theDoc.TextStyle.Size = theDoc.Rect.Height;
									theDoc.Font = Parent.Fonts.GetFont(requiredLanguage).ID;
									double w1 = theDoc.MeasureText(requiredLanguage, theDoc.TextStyle.Size);
									theDoc.TextStyle.CharSpacing = requiredLanguage.Length > 1 ? ((theDoc.Rect.Width - w1) / (requiredLanguage.Length - 1)) : 0;
									theDoc.Rect.Right = width;
									theDoc.Rect.Bottom = 0;
									// Without a word color the text is drawn fully transparent, so
									// it is not visible on the page; HtmlEncode keeps characters
									// in the word from being read as markup.
									if (cvop.WordColor == null) {
										theDoc.AddTextStyled("<span style=\"color:rgba(0,0,0,0)\"> " + WebUtility.HtmlEncode(requiredLanguage) + "</span>");
									} else {
										theDoc.AddText(requiredLanguage);
									}
									wordCount++;
								}
								if (cvop.ConfidenceColor != null) {
									theDoc.Rect.String = oldRectString;
									// A missing confidence counts as 1, so nothing is shaded;
									// confidence 0.8 on a box 10 high gives h1 = 0.2 and a filled
									// rect 2 high.
									var h1 = 1.0 - (w.confidence ?? 1);
									if (h1 > PDFLimits.Epsilon) {
										theDoc.Rect.Height *= h1;
										theDoc.Color.String = cvop.ConfidenceColor.String;
										theDoc.FillRect();
									}
								}
							}
						}
					}
				}
			} catch (Exception) {
				// Any exception stops drawing for the rest of this page; finally still restores
				// the saved state.
				return;
			} finally {
				theDoc.Color.String = oldColor;
				theDoc.Rect.String = oldRect;
				theDoc.TextStyle.Font = oldFont;
				theDoc.TextStyle.Size = oldTextStyleSize;
				theDoc.TextStyle.CharSpacing = oldTextStyleCharSpacing;
				theDoc.Transform.String = oldTransform;
			}
		}
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Rect is placed at the origin with the converted size, then the transform rotates by the
	/// negated angle about the origin and moves to the converted corner, so later drawing into Rect
	/// lands on the rotated box.
	/// </summary>
	void setTransform(Doc doc, System.Tuple<PointV, SizeV, int> rot) {
		PointV where = convert(rot.Item1);
		SizeV size = convert(rot.Item2);
		int angle = -rot.Item3;

		doc.Rect.SetRect(0, 0, size.Width, size.Height);
		doc.Transform.Reset();
		doc.Transform.Rotate(angle, 0, 0);
		doc.Transform.Translate(where.X, where.Y);
	}

	/// <summary>
	/// Flips Y against height before scaling: with height 1000, scale 2 and dx = dy = 0, point
	/// (200, 100) maps to (100, 450).
	/// </summary>
	PointV convert(PointV p) {
		double cpageX = p.X / scale + dx;
		double cpageY = (height - p.Y) / scale + dy;
		return new PointV((float)cpageX, (float)cpageY);
	}

	/// <summary>
	/// Lengths are only scaled; offsets and the Y flip apply to points alone.
	/// </summary>
	SizeV convert(SizeV p) {
		return new SizeV(p.Width / (float)scale, p.Height / (float)scale);
	}

	void setFont(Doc doc, string requiredLanguage) {
		doc.Font = doc.AddFont("Arimo Regular");
	}
	#endregion
}
}
