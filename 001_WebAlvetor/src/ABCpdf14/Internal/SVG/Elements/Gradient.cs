/*
 * Base class for SVG gradient elements. Read parses gradientUnits and gradientTransform and builds
 * a GradientStop for each stop child, with the gradient's attribute level pushed so the stops
 * inherit from it. ReparseStyleInternal recomputes these values under new inherited attributes and
 * keeps the stops' earlier styles so that UndoReparseStyle can restore them. SetTransform first
 * merges unset values from the gradient named by mParentGradientId, then builds the gradient
 * matrix. GetUpdatedStops returns the stops with their offsets ordered and the range closed at 0
 * and 1.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine;


namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal abstract class Gradient : SVGElement
	{
		public class ReparsedStyles : SVGElement.ReparsedStyles
		{
			public int BBoxUnits;
			public TransformAttribute GradientTransformAttr;
			public SVGElement.ReparsedStyles[] StopsStyles; // ReparsedStyle for every stop

			public ReparsedStyles()
			{ }

			public override SVGElement.ReparsedStyles Create()
			{
				return new Gradient.ReparsedStyles();
			}
		}

		const int UnitsUnset = 0;
		const int UnitsUserSpaceOnUse = 1;
		const int UnitsObjectBoundingBox = 2;

		internal List<GradientStop> mStops = new List<GradientStop>();

		protected AttributesLevel mLevel;
		protected string mParentGradientId;
		protected bool mLoaded;
		private bool mMerging;

		protected MatrixD mGradientMatrix;
		protected XRect mGradientBBox;

		public Gradient(SVGElement parent, ReparsedStyles styles)
			: base(parent, styles)
		{
		}

		public MatrixD TransformMatrix { get { return mGradientMatrix; } }
		public XRect TargetBBox { get { return mGradientBBox; } }
		/// <summary>
		/// This is true for every value except userSpaceOnUse, so both unset and
		/// objectBoundingBox take the bounding box branch in SetTransform.
		/// </summary>
		public bool UseBBoxUnits { get { return ((ReparsedStyles)mRpStyles).BBoxUnits != UnitsUserSpaceOnUse; } }


		/// <summary>
		/// Takes the href from either the prefixed attribute name or the XLink namespace and
		/// returns the text after the first ID_SIGN. If there is no ID_SIGN, IndexOf gives -1 and
		/// the whole href is returned.
		/// </summary>
		public static string GetParentId(XmlReader reader, SVGDoc doc)
		{
			string hRef = reader.GetAttribute("xlink:href");
			string xlinkNs = reader.GetAttribute("href", SVGConstants.XLINK_NAMESPACE);

			if (hRef != null || xlinkNs != null)
			{
				hRef = hRef ?? xlinkNs;
				int lIx = hRef.IndexOf(SVGConstants.ID_SIGN, StringComparison.Ordinal);
				return hRef.Substring(lIx + 1);
			}
			else
				return null;
		}


		public override void Read()
		{
			// Captured before base.Read so that the stop loop can stop at this element's own end
			// tag.
			string localName = mReader.LocalName;

			base.Read();

			ReparsedStyles rpStyles = (ReparsedStyles)mRpStyles;

			string value = GetAttribute(SVGConstants.S_GRADIENTUNITS, InheritableAttributes.GradientUnits);

			// Any value other than the two known keywords, including a missing one, becomes
			// UnitsUnset, which MergeWithParent may later fill from the parent.
			rpStyles.BBoxUnits = value == SVGConstants.UserSpaceOnUse
				? UnitsUserSpaceOnUse
				: value == SVGConstants.ObjectBoundingBox
					? UnitsObjectBoundingBox
					: UnitsUnset;

			value = GetAttribute(SVGConstants.S_GRADIENT_TRANSFORM, InheritableAttributes.GradientTransform);

			if (value != null)
				rpStyles.GradientTransformAttr = new TransformAttribute(value);

			// A self-closing gradient has no stops and leaves mLevel null.
			if (mReader.IsEmptyElement)
				return;

			mReader.MoveToElement();
			mReader.MoveToContent();
			// The pushed level lets each GradientStop read inherited attributes from this
			// gradient. It is released once the end tag is reached.
			mLevel = mDoc.Attributes.ReadLevel(mReader);

			while (mReader.Read() && (mReader.LocalName != localName || mReader.NodeType != XmlNodeType.EndElement))
				if (mReader.LocalName == SVGConstants.SVG_STOP && mReader.NodeType == XmlNodeType.Element)
					mStops.Add(new GradientStop(mDoc));

			mDoc.Attributes.ReleaseLevel();
		}


		protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
		{
			base.ReparseStyleInternal(inherited, oldStyles);

			// The current styles receive the new values. The passed-in styles supply a value
			// whenever an attribute is not found again.
			ReparsedStyles oldRpStyles = (ReparsedStyles)mRpStyles;
			ReparsedStyles rpStyles = (ReparsedStyles)oldStyles;

			//reparse gradient units value
			string value;

			if (!inherited.RefindAttribute(SVGConstants.S_GRADIENTUNITS, InheritableAttributes.GradientUnits, out value))
			{
				oldRpStyles.BBoxUnits = rpStyles.BBoxUnits;
			}
			else
			{
				oldRpStyles.BBoxUnits = value == SVGConstants.UserSpaceOnUse
					? UnitsUserSpaceOnUse
					: value == SVGConstants.ObjectBoundingBox
						? UnitsObjectBoundingBox
						: UnitsUnset;
			}

			//reparse gradient transform value
			if (!inherited.RefindAttribute(SVGConstants.S_GRADIENT_TRANSFORM, InheritableAttributes.GradientTransform, out value))
			{
				oldRpStyles.GradientTransformAttr = rpStyles.GradientTransformAttr;
			}
			else
			{
				oldRpStyles.GradientTransformAttr = value == null
					? null
					: new TransformAttribute(value);
			}

			//go through all stops and reparse them (we have to clear all cached values)
			if (mLevel != null)
				inherited.AddLevel(mLevel);

			// Only the first reparse records the stops' returned styles in oldStyles, so
			// UndoReparseStyle can hand each stop back its earlier styles.
			if (rpStyles.StopsStyles == null)
			{
				rpStyles.StopsStyles = new SVGElement.ReparsedStyles[mStops.Count];

				for (int index = 0; index < mStops.Count; index++)
					rpStyles.StopsStyles[index] = mStops[index].ReparseStyle(inherited.Attributes);
			}
			else
			{
				for (int index = 0; index < mStops.Count; index++)
					mStops[index].ReparseStyle(inherited.Attributes);
			}

			if (mLevel != null)
				inherited.ReleaseLevel();
		}


		public override void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles)
		{
			//same styles -> nothing changed -> no reparse
			if (ReferenceEquals(oldStyles, mRpStyles))
				return;

			base.UndoReparseStyle(oldStyles);

			ReparsedStyles rpStyles = (ReparsedStyles)oldStyles;

			if (rpStyles.StopsStyles != null)
			{
				// The index check guards against more stops now than styles were recorded.
				for (int index = 0; index < mStops.Count; index++)
					if (index < rpStyles.StopsStyles.Length)
						mStops[index].UndoReparseStyle(rpStyles.StopsStyles[index]);
			}
		}


		public virtual List<GradientStop> GetUpdatedStops()
		{
			List<GradientStop> resStops = new List<GradientStop>();

			if (mStops.Count == 1)
			{
				resStops.Add(mStops[0]);
			}
			else if (mStops.Count > 1)
			{
				// Example: offsets 0.2, 0.2, 0.5 give 0 (a copy of the first stop), 0.2, 0.2, 0.5
				// and a copy at 1.0. The first stop is copied at offset 0, and the loop starts
				// with that same stop compared against its copy.
				GradientStop prevStop = mStops[0];

				if (prevStop.Offset != 0.0)
					prevStop = prevStop.ShallowCopy(0.0);


				bool prevPending = true;

				for (int i = 0; i < mStops.Count; i++)
				{
					const double K = 0.0010;

					// A stop closer than K to the previous one, or behind it, replaces it with its
					// offset raised to the previous offset, so offsets never decrease.
					if (mStops[i].Offset < prevStop.Offset + K) //equal offsets
					{
						prevStop = mStops[i].Offset == prevStop.Offset
							? mStops[i]
							: mStops[i].ShallowCopy(prevStop.Offset);

						prevPending = true;
					}
					else //offsets are different
					{
						if (prevPending)
							resStops.Add(prevStop);

						prevStop = mStops[i];

						const double maxOffset = 1.0;
						
						// Offsets within K of 1 are snapped to 1, and the loop stops there.
						double offset = prevStop.Offset > maxOffset - K ? maxOffset : prevStop.Offset;

						resStops.Add(prevStop.Offset != offset ? prevStop.ShallowCopy(offset) : prevStop);

						prevPending = false;

						if (offset >= maxOffset)
							break;
					}
				}

				// If the last stop ends before 1, a copy of it at 1.0 extends its colour to the
				// end.
				if (prevStop.Offset < 1.0)
				{
					if (prevPending)
						resStops.Add(prevStop);

					resStops.Add(prevStop.ShallowCopy(1.0));
				}
			}

			return resStops;
		}


		public virtual void SetTransform(MatrixD matrix, XRect bbox)
		{
			// Merging first lets units and the transform come from the referenced gradient before
			// they are used.
			MergeWithParent();

			mGradientBBox = bbox ?? new XRect();

			if (UseBBoxUnits)
			{
				// Maps the unit square onto the box. Example: with left 10, bottom 20, width 100
				// and height 50, the point (0.5, 0.5) maps to (60, 45).
				mGradientMatrix = new MatrixD(
					mGradientBBox.Width, 0,
					0, mGradientBBox.Height,
					mGradientBBox.Left, mGradientBBox.Bottom);
			}
			else
			{
				mGradientMatrix = new MatrixD();
			}

			if (matrix != null)
				mGradientMatrix.PostMultiply(matrix);

			mGradientMatrix.PostMultiply(mDoc.SVGMatrix);

			ReparsedStyles rpStyles = (ReparsedStyles)mRpStyles;

			// gradientTransform is combined with Multiply rather than PostMultiply, so it sits on
			// the opposite side from the element and document matrices.
			if (rpStyles.GradientTransformAttr != null)
				mGradientMatrix.Multiply(rpStyles.GradientTransformAttr.Matrix);
		}


		sealed public override void ToPDF(PDFContent content, SVGParams parameters, AttributesCollection attributes)
		{
		}


		/// <summary>
		/// Euclidean distance, e.g. (0,0) to (3,4) gives 5.
		/// </summary>
		protected double Distance(double x1, double y1, double x2, double y2)
		{
			return Math.Sqrt(((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)));
		}


		protected virtual Gradient MergeWithParent()
		{
			Gradient parentGradient = null;
			SVGElement elem;

			if (mParentGradientId != null && SVGDoc.ReferencedObjects.TryGetValue(mParentGradientId, out elem))
				parentGradient = elem as Gradient;

			// While this gradient is already being merged, as in a reference loop, nothing more is
			// merged.
			if (parentGradient == null || mMerging)
				return null;

			// The flag is set only around the recursive call, and finally clears it even if that
			// call throws, so later calls can merge again.
			mMerging = true;
			try
			{
				parentGradient.MergeWithParent();
			}
			finally
			{
				mMerging = false;
			}

			ReparsedStyles rpStyles = (ReparsedStyles)mRpStyles;
			ReparsedStyles parentRpStyles = (ReparsedStyles)parentGradient.mRpStyles;

			// Only unset values are inherited. Stops are copied only when this gradient has none
			// of its own.
			if (rpStyles.BBoxUnits == UnitsUnset)
				rpStyles.BBoxUnits = parentRpStyles.BBoxUnits;

			if (rpStyles.GradientTransformAttr == null)
				rpStyles.GradientTransformAttr = parentRpStyles.GradientTransformAttr;

			if (rpStyles.StopsStyles == null)
				rpStyles.StopsStyles = parentRpStyles.StopsStyles;

			if (mStops.Count == 0)
				mStops.AddRange(parentGradient.mStops);

			return parentGradient;
		}
	}
}
