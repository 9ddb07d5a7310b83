/*
 * Draws the text found by a cloud OCR request onto one PDF page. AddContent waits for the result,
 * then walks its pages, blocks, paragraphs and words while holding a lock on the shared Doc. For
 * each element it can frame the element in a configured color, add the word text sized and spaced
 * to fill its box, and shade a bar for low word confidence. SetTrans maps each image-space
 * bounding box into page space through scale, dx, dy and height, using a rotate-then-translate
 * transform. The Doc's color, rect, font, size, spacing and transform are saved first and restored
 * afterwards, even if an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Operations {
	internal class OcrTask : CloudTask {
		//***************************************************************************************************************
		//***** This class needs to be thread-safe. Only use local variables, and variables doc'd as being thread-safe **
		//***************************************************************************************************************
		public int page, wordCount;
		/// <summary>
		/// scale divides image coordinates into page units, and dx and dy then offset them. height
		/// is subtracted from image Y to flip the vertical axis. width becomes the right edge of
		/// the text rect.
		/// </summary>
		public double width, height, scale, dx, dy;

		public OcrTask(OcrOp parent) : base(parent) {
		}

		public override void AddContent() {
			Doc doc = this.Parent.Parent._doc;
			string s;
			// Blocks until the request finishes. When it yields no text annotations, nothing is
			// added to the page.
			CloudVisionRequest.Result result = Request.Wait();
			if (result == null || result.textAnnotations == null || result.textAnnotations.Count == 0) {
				return;
			}
			// The Doc is shared, and its current page, rect, color and transform are all mutated
			// here, so the whole update runs under one lock.
			lock (doc) {
				StringBuilder sb;
				double confidence;
				string topColor = doc.Color.String;
				string topRect = doc.Rect.String;
				int topFont = doc.TextStyle.Font;
				double topSize = doc.TextStyle.Size;
				double topSpacing = doc.TextStyle.CharSpacing;
				string topTrans = doc.Transform.String;
				try {
					doc.PageNumber = page;
					foreach (CloudVisionRequest.Page fullTextAnnotationPage in result.fullTextAnnotation.pages) {
						foreach (CloudVisionRequest.Block block in fullTextAnnotationPage.blocks) {
							if (Parent.Parent.BlockColor != null) {
								SetTrans(doc, CloudVisionRequest.GetRect(block.boundingBox, Parent.Parent.AngleRounding));
								doc.Color.String = Parent.Parent.BlockColor.String;
								doc.FrameRect();
							}
							foreach (CloudVisionRequest.Paragraph paragrap in block.paragraphs) {
								if (Parent.Parent.ParaColor != null) {
									SetTrans(doc, CloudVisionRequest.GetRect(paragrap.boundingBox, Parent.Parent.AngleRounding));
									doc.Color.String = Parent.Parent.ParaColor.String;
									doc.FrameRect();
								}
								foreach (CloudVisionRequest.Word word in paragrap.words) {
									sb = new StringBuilder();
									foreach (CloudVisionRequest.Symbol symbol in word.symbols) {
										sb.Append(symbol.text);
									}
									s = sb.ToString();
									SetTrans(doc, CloudVisionRequest.GetRect(word.boundingBox, Parent.Parent.AngleRounding));
									string wRect = doc.Rect.String;
									if (Parent.Parent.WordColor != null) {
										doc.Color.String = Parent.Parent.WordColor.String;
										doc.FrameRect();
									}
									if (Parent.Parent.AddWords) {
										// The font size equals the box height, and character
										// spacing spreads the leftover width between the
										// characters. For example, a 100-wide box holding "hello"
										// measured at 80 gives (100 - 80) / 4 = 5. A single
										// character gets 0, which avoids dividing by zero.
										doc.TextStyle.Size = doc.Rect.Height;
										doc.Font = Parent.Fonts.GetFont(s).ID;
										double tWidth = doc.MeasureText(s, doc.TextStyle.Size, 0, 0, false, false, 0.0);
										doc.TextStyle.CharSpacing = s.Length > 1 ? ((doc.Rect.Width - tWidth) / (s.Length - 1)) : 0;
										doc.Rect.Right = width;
										doc.Rect.Bottom = 0;
										 // With no word color, the word is added as a transparent
										 // styled span, so it is present as text but not visible.
										 // HtmlEncode keeps characters like < and & literal.
										 if (Parent.Parent.WordColor == null) {
											doc.AddTextStyled("<lib-span style='color:transparent;background-color:transparent;'>" + System.Net.WebUtility.HtmlEncode(s) + "</lib-span>");
										 } else {
											doc.AddText(s);
										 }
										wordCount++;
									}
									if (Parent.Parent.ConfidenceColor != null) {
										// Restores the word box, because the text step changed the
										// rect. A missing confidence counts as 1 and so draws
										// nothing. A confidence of 0.75 gives 0.25, so the filled
										// bar is a quarter of the box height.
										doc.Rect.String = wRect;
										confidence = 1.0 - word.confidence.GetValueOrDefault(1);
										if (confidence > PDFLimits.Epsilon) {
											doc.Rect.Height *= confidence;
											doc.Color.String = Parent.Parent.ConfidenceColor.String;
											doc.FillRect();
										}
									}
								}
							}
						}
					}
				} catch (Exception) {
				} finally {
					// Runs after success or a swallowed exception alike, putting the Doc back as
					// the caller had it.
					doc.Color.String = topColor;
					doc.Rect.String = topRect;
					doc.TextStyle.Font = topFont;
					doc.TextStyle.Size = topSize;
					doc.TextStyle.CharSpacing = topSpacing;
					doc.Transform.String = topTrans;
				}
			}
		}

		/// <summary>
		/// The rect is set at the origin with the mapped size, so the transform alone positions it.
		/// The angle is negated, the box is rotated about the origin, and then it is translated to
		/// the mapped location.
		/// </summary>
		void SetTrans(Doc doc, Tuple<PointV, SizeV, int> data) {
			PointV loc = TransformLoc(data.Item1);
			SizeV siz = TransformSiz(data.Item2);
			double rot = -data.Item3;

			doc.Rect.SetRect(0, 0, siz.Width, siz.Height);
			doc.Transform.Reset();
			doc.Transform.Rotate(rot, 0, 0);
			doc.Transform.Translate(loc.X, loc.Y);
		}

		PointV TransformLoc(PointV loc) {
			// Example: with scale 2, dx 10, dy 20, height 1000 and loc (100, 200), x = 100 / 2 +
			// 10 = 60 and y = (1000 - 200) / 2 + 20 = 420.
			double x = loc.X / this.scale + this.dx;
			double y = (height - loc.Y) / this.scale + this.dy;
			return new PointV((float)x, (float)y);
		}
		SizeV TransformSiz(SizeV siz) {
			return new SizeV(siz.Width / (float)this.scale, siz.Height / (float)this.scale);
		}

		void SetFont(Doc doc, string str) {
			doc.Font = doc.AddFont("WqXQ9C4XOb2BLvX0zY9vtEWU_6Wp6MWV5qA");
		}
	}
}
