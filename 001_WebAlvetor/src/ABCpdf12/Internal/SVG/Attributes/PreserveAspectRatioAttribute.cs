/*
 * Holds one alignment keyword taken from a fixed table and builds a matrix that maps a view
 * rectangle into a canvas rectangle. The first table entry scales x and y independently. Every
 * other entry scales both axes uniformly by the smaller of the two ratios, then offsets each axis
 * to align the low edges, the middles or the high edges.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Attributes {
	/// <summary>
	/// preserveAspectRatio
	/// </summary>
	internal class PreserveAspectRatioAttribute {
        // Member Variables
        private string mValueStr = ae.amy(-1438730920);
		/// <summary>
		/// ParseValue keeps the first entry that occurs anywhere in its input, so the order of this
		/// table decides the result when entries overlap as substrings.
		/// </summary>
		protected static readonly string[] mValues = {
													  ae.amy(-1438757574),
													  ae.amy(-1438730933),
													  ae.amy(-1438730886),
													  ae.amy(-1438730899),
													  ae.amy(-1438731108),
													  ae.amy(-1438731121),
													  ae.amy(-1438731074),
													  ae.amy(-1438730920),
													  ae.amy(-1438731103),
													  ae.amy(-1438731056)
												  };

		/// <summary>
		/// preserveAspectRatio
		/// </summary>
		public PreserveAspectRatioAttribute() {
		}

		/// <summary>
		/// parse value
		/// </summary>
		/// <param name="value"></param>
		public void ParseValue(string value) {
			// Input that contains no entry leaves the previous keyword in place, which is the
			// initial one on a first call.
			for (int i = 0; i < mValues.Length; i++) {
                if (value.IndexOf(mValues[i], StringComparison.Ordinal) >= 0) {
                    mValueStr = mValues[i];
                    break;
                }
            }
        }

		/// <summary>
		/// transform based on aspect
		/// </summary>
		/// <param name="canvasRect"></param>
		/// <param name="viewRect"></param>
		/// <returns></returns>
		public WebAlvetor.FlashEngine.MatrixD GetTransform(XRect canvasRect, XRect viewRect) {
			WebAlvetor.FlashEngine.MatrixD transform = null;
			// Canvas 200×100 with view (0,0,100,100) gives scales 2 and 1, and the translation
			// moves the view's left and bottom edges to the origin.
			if (mValueStr == ae.amy(-1438757574)) {
				// set the x factor and y factor
				// no uniform scale
				transform = new WebAlvetor.FlashEngine.MatrixD(canvasRect.Width / viewRect.Width, 0, 0, canvasRect.Height / viewRect.Height, -viewRect.Left * (canvasRect.Width / viewRect.Width), -viewRect.Bottom * (canvasRect.Height / viewRect.Height));
			} else {
				// find the min factor
				double minScale = Math.Min(canvasRect.Width / viewRect.Width, canvasRect.Height / viewRect.Height);
				string value = mValueStr;
				// Each uniform case scales by minScale and offsets each axis by one of three
				// amounts: -Left·s (or -Bottom·s) to align the low edge, plus (canvas − view·s)/2
				// to center, or plus canvas − view·s to align the high edge. For example, canvas
				// 200×100 and view 100×100 give s = 1 and a centered x offset of 50.
				switch (ay.ComputeStringHash(value)) {

					case 492693232 when value == ae.amy(-1438731074):
						transform = new WebAlvetor.FlashEngine.MatrixD(minScale, 0, 0, minScale, -viewRect.Left * minScale + (-viewRect.Width * minScale + canvasRect.Width) / 2, -viewRect.Bottom * minScale - viewRect.Height * minScale + canvasRect.Height);
						break;
					// This entry is the initial keyword, so an attribute that was never parsed, or
					// had no recognized entry, centers the view in both axes.
					case 692744732 when value == ae.amy(-1438730920):
						transform = new WebAlvetor.FlashEngine.MatrixD(minScale, 0, 0, minScale, -viewRect.Left * minScale + (-viewRect.Width * minScale + canvasRect.Width) / 2, -viewRect.Bottom * minScale + (-viewRect.Height * minScale + canvasRect.Height) / 2);
						break;
					case 860520922 when value == ae.amy(-1438730886):
						transform = new WebAlvetor.FlashEngine.MatrixD(minScale, 0, 0, minScale, -viewRect.Left * minScale + (-viewRect.Width * minScale + canvasRect.Width) / 2, -viewRect.Bottom * minScale);
						break;
					case 1502587922 when value == ae.amy(-1438731056):
						transform = new WebAlvetor.FlashEngine.MatrixD(minScale, 0, 0, minScale, -viewRect.Left * minScale, -viewRect.Bottom * minScale + (-viewRect.Height * minScale + canvasRect.Height) / 2);
						break;
					case 1603253636 when value == ae.amy(-1438730933):
						transform = new WebAlvetor.FlashEngine.MatrixD(minScale, 0, 0, minScale, -viewRect.Left * minScale, -viewRect.Bottom * minScale);
						break;
					case 1839420230 when value == ae.amy(-1438731103):
						transform = new WebAlvetor.FlashEngine.MatrixD(minScale, 0, 0, minScale, -viewRect.Left * minScale, -viewRect.Bottom * minScale - viewRect.Height * minScale + canvasRect.Height);
						break;
					case 3805251044 when value == ae.amy(-1438731108):
						transform = new WebAlvetor.FlashEngine.MatrixD(minScale, 0, 0, minScale, -viewRect.Left * minScale - viewRect.Width * minScale + canvasRect.Width, -viewRect.Bottom * minScale - viewRect.Height * minScale + canvasRect.Height);
						break;
					case 4038857782 when value == ae.amy(-1438730899):
						transform = new WebAlvetor.FlashEngine.MatrixD(minScale, 0, 0, minScale, -viewRect.Left * minScale - viewRect.Width * minScale + canvasRect.Width, -viewRect.Bottom * minScale);
						break;
					case 4139523496 when value == ae.amy(-1438731121):
						transform = new WebAlvetor.FlashEngine.MatrixD(minScale, 0, 0, minScale, -viewRect.Left * minScale - viewRect.Width * minScale + canvasRect.Width, -viewRect.Bottom * minScale + (-viewRect.Height * minScale + canvasRect.Height) / 2);
						break;
				}
			}
			return transform ?? new WebAlvetor.FlashEngine.MatrixD();
		}
	}


}
