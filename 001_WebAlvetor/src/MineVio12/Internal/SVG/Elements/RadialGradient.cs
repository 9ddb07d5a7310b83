/*
 * Resolves an SVG radial gradient's centre, focus and radius, and rewrites its stops for painting.
 * Read parses cx, cy, fx, fy and r with their defaults and records which were given.
 * MergeWithParent fills in the missing ones from a referenced parent gradient, once.
 * GetUpdatedStops resolves the lengths and enlarges the radius so the circle reaches the farthest
 * corner. It then rescales the stop offsets so colours keep their distance from the centre, and
 * pads out to offset 1 with the last colour.
 */
namespace WebAlvetor.MineVio12.Internal.SVG.Elements {

	using System;
	using System.Collections.Generic;
	using WebAlvetor.MineVio12;
	using WebAlvetor.MineVio12.Internal.SVG;
	using WebAlvetor.MineVio12.Internal.SVG.Attributes;

	internal sealed class RadialGradient : Gradient {
		/// <summary>
		/// Placeholders that Read replaces; the mHas flags record which values the element set
		/// itself.
		/// </summary>
		private LengthAttribute mExCx = (LengthAttribute)(0);
		private LengthAttribute mExCy = (LengthAttribute)(0);
		private LengthAttribute mExFx = (LengthAttribute)(0);
		private LengthAttribute mExFy = (LengthAttribute)(0);
		private LengthAttribute mR = (LengthAttribute)(1);
		private double mCx;
		private double mCy;
		private double mFx;
		private double mFy;
		private double mRTotal = 1.0;
		private bool mHasCx, mHasCy, mHasFx, mHasFy, mHasR;

		public RadialGradient(string parentGradientId, SVGElement parent) : base(parent, new ReparsedStyles()) {
			mParentGradientId = parentGradientId;
			Read();
		}

		public double cx { get { return mCx; } }
		public double cy { get { return mCy; } }
		public double fx { get { return mFx; } }
		public double fy { get { return mFy; } }
		public double r { get { return mRTotal; } }

		protected override Gradient MergeWithParent() {
			// Merging runs once; later calls return at once, and the method returns null in every
			// case.
			if (mLoaded) {
				return null;
			}
			RadialGradient parentGradient = base.MergeWithParent() as RadialGradient;
			if (parentGradient != null) {

				if (!mHasCx) {
					mExCx = parentGradient.mExCx ?? new LengthAttribute(0);
				}
				if (!mHasCy) {
					mExCy = parentGradient.mExCy ?? new LengthAttribute(0);
				}
				// A focus the chain never sets follows this gradient's centre.
				if (!mHasFx) {
					mHasFx = parentGradient.mHasFx;
					// mExCx may already hold the parent's centre here, so an inherited centre also
					// moves an unset focus.
					mExFx = mHasFx ? parentGradient.mExFx : mExCx;
				}
				if (!mHasFy) {
					mHasFy = parentGradient.mHasFy;
					mExFy = mHasFy ? parentGradient.mExFy : mExCy;
				}
				if (!mHasR) {
					mR = parentGradient.mR ?? new LengthAttribute(0);
				}
			}
			mLoaded = true;
			return null;
		}

		public override void Read() {
			SVGOptions options = SVGDoc.SVGOptions;
			// cx, cy and r default to 50%, and fx and fy to the centre, which is why they are read
			// after cx and cy.
			string val = mReader.GetAttribute("cx");
			mHasCx = val != null;
			if (val != null) {
				mExCx = LengthAttribute.Parse(val, options);
			} else {
				mExCx = new LengthAttribute("50%", options);
			}

			val = mReader.GetAttribute("cy");
			mHasCy = val != null;
			if (val != null) {
				mExCy = LengthAttribute.Parse(val, options);
			} else {
				mExCy = new LengthAttribute("50%", options);
			}

			val = mReader.GetAttribute("fx");
			mHasFx = val != null;
			if (val != null) {
				mExFx = LengthAttribute.Parse(val, options);
			} else {
				mExFx = mExCx;
			}

			val = mReader.GetAttribute("fy");
			mHasFy = val != null;
			if (val != null) {
				mExFy = LengthAttribute.Parse(val, options);
			} else {
				mExFy = mExCy;
			}

			val = mReader.GetAttribute("r");
			mHasR = val != null;
			if (val != null) {
				mR = LengthAttribute.Parse(val, options);
			} else {
				mR = new LengthAttribute("50%", options);
			}
			base.Read();
		}


		public override List<GradientStop> GetUpdatedStops() {
			List<GradientStop> stops2 = new List<GradientStop>();
			// No stops give an empty list, and a single stop is passed through unchanged.
			if (mStops.Count == 1) {
				stops2.Add(mStops[0]);
			}
			if (mStops.Count <= 1) {
				return stops2;
			}

			double mult = 1;
			// In bounding-box units lengths resolve against 1 and mult is 2 / r; an r of 0.5 gives
			// mult 4 and a radius of 2.
			if (UseBBoxUnits) {
				mRTotal = mR.ToPixels(1);
				mCx = mExCx.ToPixels(1);
				mCy = mExCy.ToPixels(1);
				mFx = mExFx.ToPixels(1);
				mFy = mExFy.ToPixels(1);
				mult = 2 / mRTotal;
			} else {
				// In user space r resolves against the document diagonal divided by sqrt 2, x
				// values against the width and y values against the height.
				mRTotal = mR.ToPixels(Math.Sqrt(mDoc.DocRect.Width * mDoc.DocRect.Width + mDoc.DocRect.Height * mDoc.DocRect.Height) / Math.Sqrt(2));
				mCx = mExCx.ToPixels(mDoc.DocRect.Width);
				mCy = mExCy.ToPixels(mDoc.DocRect.Height);
				mFx = mExFx.ToPixels(mDoc.DocRect.Width);
				mFy = mExFy.ToPixels(mDoc.DocRect.Height);
				XRect docRect = mDoc.DocRect;
				double max = Math.Max(Distance(mCx, mCy, docRect.Left, docRect.Bottom), Distance(mCx, mCy, docRect.Left, docRect.Top));
				double max2 = Math.Max(Distance(mCx, mCy, docRect.Right, docRect.Bottom), Distance(mCx, mCy, docRect.Right, docRect.Top));
				// mult is the largest Distance from the centre to a document corner, divided by
				// the radius; a mult of 1 or less is reset to 1, so the radius never shrinks.
				mult = Math.Max(max, max2) / mRTotal;
			}
			if (mult > 1) {
				mRTotal *= mult;
			} else {
				mult = 1;
			}
			GradientStop prev = mStops[0];
			if (prev.Offset != 0) {
				prev = prev.ShallowCopy(0);
			}
			bool clone = true;
			for (int i = 0; i < mStops.Count; i++) {
				double gOffset = Math.Min(1, mStops[i].Offset);
				double stopOffset = gOffset / mult;
				// A stop that does not pass the pending one by at least 0.001 replaces it, copied
				// at the pending offset, and is held back.
				if (mStops[i].Offset < prev.Offset + 0.001) {
					prev = mStops[i].Offset == prev.Offset ? mStops[i] : mStops[i].ShallowCopy(prev.Offset);
					clone = true;
					continue;
				}
				if (clone) {
					stops2.Add(prev);
				}

				// Offsets within 0.001 of 1 snap to 1, after which the scan stops.
				if (stopOffset > 0.999) {
					stopOffset = 1;
				}
				prev = mStops[i].Offset == stopOffset ? mStops[i] : mStops[i].ShallowCopy(stopOffset);
				stops2.Add(prev);
				clone = false;
				if (stopOffset >= 1) { 
					break;
				}

				// A stop at or past 1 ends the scan; the list's last stop, placed at this scaled
				// offset, becomes the padding colour.
				if (gOffset >= 1) {
					if (i + 1 >= mStops.Count) {
						break;
					}
					prev = mStops[mStops.Count - 1];
					if (prev.Offset == stopOffset) { 
						break;
					}
					prev = prev.ShallowCopy(stopOffset);
					break;
				}
			}
			// For stops red at 0 and blue at 1 with mult 2, the result is red at 0, blue at 0.5
			// and this padding copy of blue at 1.
			if (prev.Offset < 1) {
				if (clone) {
					stops2.Add(prev);
				}
				stops2.Add(prev.ShallowCopy(1));
			}

			return stops2;
		}
	}
}
