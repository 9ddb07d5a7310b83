/*
 * Handles an svg element, whether outermost or nested. Read pushes its attribute level and reads
 * the size, viewBox, aspect, background and opacity against the default document rect. It sets the
 * document rect if none is set yet, parses the children and pops the level. ToPDF pushes the same
 * level onto the collection and paints the optional background. It then clips to the viewport and
 * applies the viewBox transform before the first drawn child, and unwinds in reverse order.
 */
namespace WebAlvetor.MineVio12.Internal.SVG.Elements {
	using WebAlvetor.MineVio12;
	using WebAlvetor.MineVio12.Internal.SVG;
	using WebAlvetor.MineVio12.Internal.SVG.Attributes;

	internal sealed class SVGRoot : Container {
		private AttributesLevel mLvl;
		private LengthAttribute mWidth;
		private LengthAttribute mHeight;
		private XRect mViewBox;
		private PreserveAspectRatioAttribute mPreserveAspectRatio = new PreserveAspectRatioAttribute();
		private ColorAttribute mBackground;
		/// <summary>
		/// Starts at the unset marker; only a value of 0 or more is applied to the background fill.
		/// </summary>
		private double mOpacity = ReparsedStyles.DefaultOpacity;
			
		public SVGRoot(SVGElement parent) : base(parent, new ReparsedStyles()) {
			Read();
		}

		public SVGRoot(SVGDoc doc) : base(doc, new ReparsedStyles()) {
			Read();
		}
				
		public LengthAttribute Width {
			get { return mWidth; }
		}
		public LengthAttribute Height {
			get { return mHeight; }
		}

		public XRect ViewBox {
			get { return mViewBox; }
		}

		private void ReadDimensions(double w, double h) {
			SVGOptions options = SVGDoc.SVGOptions;
			string val = mReader.GetAttribute("preserveAspectRatio");
			if (val != null) {
				mPreserveAspectRatio.ParseValue(val);
			}
			val = mReader.GetAttribute("width");
			if (val != null) {
				mWidth = LengthAttribute.Parse(val, options);
			}
			val = mReader.GetAttribute("height");
			if (val != null) {
				mHeight = LengthAttribute.Parse(val, options);
			}
			bool gotViewbox = false;
			val = mReader.GetAttribute("viewBox");
			if (val != null) {
				LengthAttribute[] values = SVGUtils.ReadLengthArray(val, options);
				mViewBox = new XRect();
				// A viewBox without exactly four values is ignored, and the fallback below is used
				// instead.
				if (values.Length == 4) {
					mViewBox.SetRect(values[0].ToPixels(w), values[1].ToPixels(h), values[2].ToPixels(w), values[3].ToPixels(h));
					gotViewbox = true;
				}
			}
			if (!gotViewbox) {
				mViewBox = new XRect();
				// Without a viewBox, the box spans the width and height, or the defaults, so
				// mViewBox is always set once this method returns.
				mViewBox.SetRect(0, 0, mWidth != null ? mWidth.ToPixels(w) : w, mHeight != null ? mHeight.ToPixels(h) : h);
			}

			val = mReader.GetAttribute("background");
			if (val != null) {
				mBackground = new ColorAttribute(this, null, val, "background");
			}

			val = mReader.GetAttribute("opacity");
			if (val != null) {
				mOpacity = SVGUtils.ReadOpacityValue(val);
			}
		}

		//================================================================================
		public override void Read() {
			mLvl = mDoc.Attributes.ReadLevel(mReader);
			double dfltW = mDoc.SVGOptions.DefaultDocumentRect.Width;
			double dfltH = mDoc.SVGOptions.DefaultDocumentRect.Height;
			ReadDimensions(dfltW, dfltH);
			// With shrink-to-fit and neither width nor height given, the document takes the
			// viewBox rectangle, copied through its string form.
			if (mDoc.DocRect == null && mDoc.SVGOptions.ShrinkToFit && mWidth == null && mHeight == null && ViewBox != null) {
				mDoc.DocRect = new XRect(ViewBox.ToString());
			}
			if (mDoc.DocRect == null) { 
				// Otherwise width and height resolve against the viewBox size, and each missing
				// one takes the default.
				mDoc.DocRect = new XRect() { Width = Width == null ? dfltW : Width.ToPixels(ViewBox == null ? dfltW : ViewBox.Width), Height = Height == null ? dfltH : Height.ToPixels(ViewBox == null ? dfltH : ViewBox.Height) };
			}
			// Children are parsed while this level is on the stack, so they see its attributes;
			// the release that follows must mirror the push.
			mDoc.ParseContent("svg", this, mElements);
			mDoc.Attributes.ReleaseLevel();
		}

		//================================================================================
		protected override void ReparseStyleInternal(InheritedAttributes attrs, SVGElement.ReparsedStyles styles) {
			if (mLvl != null) {
				attrs.AddLevel(mLvl);
			}
			ReparseStyleInternal(attrs, styles, false);
			if (mLvl != null) {
				attrs.ReleaseLevel();
			}
		}

		public override void UndoReparseStyle(SVGElement.ReparsedStyles styles) {
			UndoReparseStyle(styles, false);
		}

		public sealed override void ToPDF(PDFContent pdf, SVGParams param, AttributesCollection attrColl) {
			if (attrColl != null && mLvl != null) {
				attrColl.AddLevel(mLvl);
			}
			SVGElement.ReparsedStyles rpStyle = attrColl == null ? null : ReparseStyle(attrColl);
			// A missing size takes the caller's box and is stored in the field, so later renders
			// keep this first size.
			if (mWidth == null) {
				mWidth = new LengthAttribute(param.BBox.Width);
			}
			if (mHeight == null) {
				mHeight = new LengthAttribute(param.BBox.Height);
			}
			SVGParams svgParams = new SVGParams();
			svgParams.BBox.Width = mWidth.ToPixels(mViewBox != null ? mViewBox.Width : param.BBox.Width);
			svgParams.BBox.Height = mHeight.ToPixels(mViewBox != null ? mViewBox.Height : param.BBox.Height);
			if (mBackground != null) {
				pdf.SaveState();
				pdf.SetRGBNonStrokeColor(mBackground.Red, mBackground.Green, mBackground.Blue);
				if (mOpacity >= 0) {
					pdf.SetNonStrokeAlpha(mOpacity);
				}
				pdf.Rect(0, 0, svgParams.BBox.Width, svgParams.BBox.Height);
				pdf.Fill();
				pdf.RestoreState();
			}
			bool clipped = false;
			for (int i = 0; i < mElements.Count; i++) {
				SVGElement elem = mElements[i];
				// Non-graphic children always render; graphic ones render only when visible or
				// when the options ask for invisible ones.
				if (!(elem is Internal.SVG.Elements.Graphics) || elem.Visible || mDoc.SVGOptions.DrawInvisible) {
					// Clipping and the viewBox transform are set up lazily, so with no drawable
					// child no state is saved or restored.
					if (!clipped) {
						clipped = true;
						pdf.SaveState();
						pdf.Rect(0, 0, svgParams.BBox.Width, svgParams.BBox.Height);
						pdf.Clip();
						if (mViewBox != null) {
							MatrixD fixMatrix = mPreserveAspectRatio.GetTransform(svgParams.BBox, mViewBox);
							pdf.Transform(fixMatrix);
						}
						// The miter limit of 4 is set only for the element with no parent.
						if (mParent == null) {
							pdf.SetMiterLimit(4);
						}
					}
					elem.ToPDF(pdf, svgParams, attrColl);
				}
			}
			if (clipped) {
				pdf.RestoreState();
			}

			// The undo comes before the level is released, the reverse of the setup order.
			if (rpStyle != null) {
				UndoReparseStyle(rpStyle);
			}
			if (attrColl != null && mLvl != null) {
				attrColl.ReleaseLevel();
			}

		}
	}
}
