/*
 * Reads a gradient's units, transform and child stops, resolves them again under inherited
 * attributes, and turns them into a matrix when a shape is painted. Read collects stops as
 * GradientStop objects while the document's attribute level is pushed. ReparseStyleInternal and
 * UndoReparseStyle apply and roll back inherited styles for the gradient and its stops together.
 * At paint time SetTransform first calls MergeWithParent, which fills unset values from a
 * referenced gradient, and then builds the matrix from the target box. GetUpdatedStops yields a
 * stop list that runs from 0 to 1.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

#nullable disable
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements {
	internal abstract class Gradient : SVGElement {
		/// <summary>
		/// Attribute level captured in Read around the stop children; ReparseStyleInternal pushes
		/// it again so the stops resolve against the same attributes.
		/// </summary>
		protected AttributesLevel mLevel;
		protected string mParentGradientId;
		protected bool mLoaded;
		/// <summary>
		/// True while the referenced chain is being merged, so a chain that loops back to this
		/// gradient ends instead of recursing.
		/// </summary>
		private bool mMerging;
		protected MatrixD mGradientMatrix;
		protected XRect mGradientBBox;
		/// <summary>
		/// Stops in document order, unsorted; GetUpdatedStops produces the normalized list.
		/// </summary>
		internal List<GradientStop> mStops = new List<GradientStop>();

		public class ReparsedStyles : SVGElement.ReparsedStyles {
			/// <summary>
			/// 0 when the units attribute is missing or unrecognized, otherwise 1 or 2 for the two
			/// values Read recognizes.
			/// </summary>
			public int BBoxUnits;
			public TransformAttribute GradientTransformAttr;
			/// <summary>
			/// Styles each stop had before its first reparse, kept so UndoReparseStyle can put them
			/// back.
			/// </summary>
			public SVGElement.ReparsedStyles[] StopsStyles;
			public ReparsedStyles() { }
			public override SVGElement.ReparsedStyles Create() { return new Gradient.ReparsedStyles(); }
		}

		public Gradient(SVGElement parent, Gradient.ReparsedStyles style) : base(parent, style) { }

		public MatrixD TransformMatrix => mGradientMatrix;

		public XRect TargetBBox => mGradientBBox;

		/// <summary>
		/// Any value other than 2, including the unset 0, means gradient coordinates are fractions
		/// of the target box.
		/// </summary>
		public bool UseBBoxUnits => ((Gradient.ReparsedStyles)mRpStyles).BBoxUnits != 2;

		/// <summary>
		/// Returns the text after the first separator in the first attribute, and only when both
		/// attributes are present; without a separator, IndexOf gives -1 and the whole value is
		/// returned.
		/// </summary>
		public static string GetParentId(XmlReader reader, SVGDoc doc) {
			string href1 = reader.GetAttribute(ae.amy(-1438732021));
			string href2 = reader.GetAttribute(ae.amy(-1438965690));
			if (href1 != null && href2 != null) {
				int index = href1.IndexOf(ae.amy(-1438673426), StringComparison.Ordinal);
				return href1.Substring(index + 1);
			}
			return null;
		}

		public override void Read() {
			// The name is saved before base.Read so the loop below can recognize this element's
			// own end tag.
			string localName = mReader.LocalName;
			base.Read();
			var styles = (Gradient.ReparsedStyles)mRpStyles;
			string gradientAttr = GetAttribute(ae.amy(-1438731976), InheritableAttributes.GradientUnits);
			styles.BBoxUnits = (gradientAttr == ae.amy(-1438731948) ? 1 : (gradientAttr == ae.amy(-1438731956) ? 2 : 0));
			string transformAttr = GetAttribute(ae.amy(-1438731911), InheritableAttributes.GradientTransform);
			if (transformAttr != null)
				styles.GradientTransformAttr = new TransformAttribute(transformAttr);
			if (mReader.IsEmptyElement)
				return;
			mReader.MoveToElement();
			mReader.MoveToContent();
			mLevel = mDoc.Attributes.ReadLevel(mReader);
			// Consumes the reader up to this element's end tag; each matching start element
			// becomes a stop, whose constructor reads it from the shared reader.
			while (mReader.Read() && (mReader.LocalName != localName || mReader.NodeType != XmlNodeType.EndElement)) {
				if (mReader.LocalName == ae.amy(-1438732143) && mReader.NodeType == XmlNodeType.Element)
					mStops.Add(new GradientStop(mDoc));
			}
			mDoc.Attributes.ReleaseLevel();
		}

		protected override void ReparseStyleInternal(InheritedAttributes attr, SVGElement.ReparsedStyles rpStyle) {
			base.ReparseStyleInternal(attr, rpStyle);
			var styles = (Gradient.ReparsedStyles)mRpStyles;
			var parentStyles = (Gradient.ReparsedStyles)rpStyle;
			if (!attr.RefindAttribute(ae.amy(-1438731976), InheritableAttributes.GradientUnits, out string gradientAttr))
				styles.BBoxUnits = parentStyles.BBoxUnits;
			else
				styles.BBoxUnits = gradientAttr == ae.amy(-1438731948) ? 1 : (gradientAttr == ae.amy(-1438731956) ? 2 : 0);

			if (!attr.RefindAttribute(ae.amy(-1438731911), InheritableAttributes.GradientTransform, out string transformAttr))
				styles.GradientTransformAttr = parentStyles.GradientTransformAttr;
			else
				styles.GradientTransformAttr = transformAttr == null ? null : new TransformAttribute(transformAttr);

			if (mLevel != null)
				attr.AddLevel(mLevel);
			// The first reparse records each stop's previous styles in the parent style object for
			// UndoReparseStyle; later reparses reuse that record and discard the return values.
			if (parentStyles.StopsStyles == null) {
				parentStyles.StopsStyles = new SVGElement.ReparsedStyles[mStops.Count];
				for (int i = 0; i < mStops.Count; i++)
					parentStyles.StopsStyles[i] = mStops[i].ReparseStyle(attr.Attributes);
			} else {
				for (int i = 0; i < mStops.Count; i++)
					mStops[i].ReparseStyle(attr.Attributes);
			}

			if (mLevel != null)
				attr.ReleaseLevel();
		}

		public override void UndoReparseStyle(SVGElement.ReparsedStyles rpStyle) {
			if (rpStyle == mRpStyles)
				return;
			base.UndoReparseStyle(rpStyle);
			var parentStyles = (Gradient.ReparsedStyles)rpStyle;
			if (parentStyles.StopsStyles != null) {
				for (int i = 0; i < mStops.Count; i++) {
					// Stops beyond the saved array's length are left as they are.
					if (i < parentStyles.StopsStyles.Length)
						mStops[i].UndoReparseStyle(parentStyles.StopsStyles[i]);
				}
			}
		}

		/// <summary>
		/// Offsets start at 0, never decrease and end at 1; a single stop is returned unchanged and
		/// no stops give an empty list. Example: offsets 0.2, 0.5, 0.5, 1.2 give 0 and 0.2 in the
		/// first color, 0.5 in the second, 0.5 in the third and 1.0 in the fourth.
		/// </summary>
		public virtual List<GradientStop> GetUpdatedStops() {
			var result = new List<GradientStop>();
			if (mStops.Count == 1)
				result.Add(mStops[0]);
			else if (mStops.Count > 1) {
				GradientStop prevStop = mStops[0];
				if (prevStop.Offset != 0.0)
					prevStop = prevStop.ShallowCopy(0.0);
				bool needPrev = true;
				for (int i = 0; i < mStops.Count; i++) {
					const double eps = 0.001;
					// An offset within 0.001 of the last one, or below it, is pulled up to it and
					// replaces the pending stop; needPrev makes it emitted before the next larger
					// offset, giving a hard color step.
					if (mStops[i].Offset < prevStop.Offset + eps) {
						prevStop = mStops[i].Offset == prevStop.Offset ? mStops[i] : mStops[i].ShallowCopy(prevStop.Offset);
						needPrev = true;
					} else {
						if (needPrev)
							result.Add(prevStop);
						prevStop = mStops[i];
						// Offsets above 0.999 snap to 1.0 and end the scan.
						double offset = prevStop.Offset > (1.0 - eps) ? 1.0 : prevStop.Offset;
						result.Add(prevStop.Offset != offset ? prevStop.ShallowCopy(offset) : prevStop);
						needPrev = false;
						if (offset >= 1.0)
							break;
					}
				}

				// Add an extra stop to cover the tail.

				if (prevStop.Offset < 1.0) {
					// Repeats the last color at 1.0 to cover the tail; e.g. offsets 0.5 then 0.3
					// give 0 and 0.5 in the first color, then 0.5 and 1.0 in the second.
					if (needPrev)
						result.Add(prevStop);
					result.Add(prevStop.ShallowCopy(1.0));
				}
			}
			return result;
		}

		/// <summary>
		/// With bounding-box units, the matrix scales by the box's width and height and moves to
		/// its Left and Bottom, so for a 200 by 100 box at (10, 20) the point (1, 1) lands at (210,
		/// 120). User-space units start from the identity.
		/// </summary>
		public virtual void SetTransform(MatrixD transform, XRect bBox) {
			MergeWithParent();
			mGradientBBox = bBox ?? new XRect();
			if (UseBBoxUnits)
				mGradientMatrix = new MatrixD(mGradientBBox.Width, 0.0, 0.0, mGradientBBox.Height, mGradientBBox.Left, mGradientBBox.Bottom);
			else
				mGradientMatrix = new MatrixD();
			// The element transform and then the document's SVG matrix are post-multiplied; the
			// gradient's own transform is combined last, through Multiply.
			if (transform != null)
				mGradientMatrix.PostMultiply(transform);
			mGradientMatrix.PostMultiply(mDoc.SVGMatrix);
			var styles = (Gradient.ReparsedStyles)mRpStyles;
			if (styles.GradientTransformAttr != null)
				mGradientMatrix.Multiply(styles.GradientTransformAttr.Matrix);
		}

		/// <summary>
		/// Gradients emit nothing when walked as elements; they take effect only when a shape's
		/// fill or stroke passes them to SetShading.
		/// </summary>
		public sealed override void ToPDF(PDFContent cont, SVGParams p, AttributesCollection c) { }

		/// <summary>
		/// Euclidean distance, e.g. (0, 0) to (3, 4) gives 5.
		/// </summary>
		protected double Distance(double x1, double y1, double x2, double y2) {
			return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
		}

		/// <summary>
		/// Fills units, transform, stop styles and stops from the referenced gradient only where
		/// this gradient has none, after that gradient has merged with its own reference, so values
		/// flow down a chain.
		/// </summary>
		protected virtual Gradient MergeWithParent() {
			Gradient parent = null;
			if (mParentGradientId != null && SVGDoc.ReferencedObjects.TryGetValue(mParentGradientId, out SVGElement pe))
				parent = pe as Gradient;
			// Without a resolvable referenced gradient, or while this gradient is already being
			// merged, nothing is merged and null is returned.
			if (parent == null || mMerging)
				return null;
			mMerging = true;
			try {
				parent.MergeWithParent();
			} finally {
				// Cleared in finally so an exception in the parent's merge does not leave this
				// gradient refusing every later merge.
				mMerging = false;
			}

			var styles = (Gradient.ReparsedStyles)mRpStyles;
			var parentStyles = (Gradient.ReparsedStyles)parent.mRpStyles;
			if (styles.BBoxUnits == 0)
				styles.BBoxUnits = parentStyles.BBoxUnits;
			if (styles.GradientTransformAttr == null)
				styles.GradientTransformAttr = parentStyles.GradientTransformAttr;
			if (styles.StopsStyles == null)
				styles.StopsStyles = parentStyles.StopsStyles;
			// Inherited stops are the same GradientStop objects, added by reference.
			if (mStops.Count <= 0)
				mStops.AddRange(parent.mStops);
			return parent;
		}
	}
}
