/*
 * Prepares a linear gradient for painting. Read stores whichever of x1, y1, x2 and y2 the element
 * sets. MergeWithParent fills each unset coordinate from the parent gradient or from its default,
 * once. GetUpdatedStops then stretches the gradient line beyond both ends and remaps the stop
 * offsets onto the longer line, so the first and last colours extend into the added parts.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal sealed class LinearGradient : Gradient
	{
		#region Constructor

		public LinearGradient(string parentGradientId, SVGElement parentObject) : base(parentObject, new ReparsedStyles())
		{
			mParentGradientId = parentGradientId;
			Read();
		}

		#endregion Constructor

		#region Fields

		/// <summary>
		/// The computed endpoints are set only by GetUpdatedStops; until then the line reads as
		/// (0,0) to (1,0).
		/// </summary>
		private double mx1;
		private double my1;
		private double my2;
		/// <summary>
		/// These stay null until Read finds the attribute or MergeWithParent supplies a value, so
		/// null means "not set here".
		/// </summary>
		private LengthAttribute dx1;
		private LengthAttribute dy1;
		private LengthAttribute dx2;
		private LengthAttribute dy2;
		private double mx2 = 1.0;

		#endregion Fields

		#region Properties

		public double x1
		{
			get
			{
				return mx1;
			}
		}

		public double y1
		{
			get
			{
				return my1;
			}
		}

		public double x2
		{
			get
			{
				return mx2;
			}
		}

		public double y2
		{
			get
			{
				return my2;
			}
		}

		#endregion Properties

		#region Methods

		protected override Gradient MergeWithParent()
		{
			// mLoaded makes the merge run only once. Both paths return null, so callers get no
			// gradient from this override.
			if (mLoaded)
			{
				return null;
			}
			LinearGradient parent = base.MergeWithParent() as LinearGradient;
			// Attributes this gradient does not set are taken from the parent, or else get their
			// defaults.
			if (dx1 == null)
			{
				dx1 = (parent != null ? parent.dx1 : null) ?? new LengthAttribute(0);
			}
			if (dy1 == null)
			{
				dy1 = (parent != null ? parent.dy1 : null) ?? new LengthAttribute(0);
			}
			if (dx2 == null)
			{
				dx2 = (parent != null ? parent.dx2 : null) ?? new LengthAttribute(1);
			}
			if (dy2 == null)
			{
				dy2 = (parent != null ? parent.dy2 : null) ?? new LengthAttribute(0);
			}
			mLoaded = true;
			return null;
		}

		/// <summary>
		/// Only the attributes that are present are parsed; absent ones keep null so that the merge
		/// can tell them apart from explicit values.
		/// </summary>
		public override void Read()
		{
			SVGOptions options = this.SVGDoc.SVGOptions;
			string attribute = mReader.GetAttribute("x1");
			if (attribute != null)
			{
				dx1 = new LengthAttribute(attribute, options);
			}
			attribute = mReader.GetAttribute("y1");
			if (attribute != null)
			{
				dy1 = new LengthAttribute(attribute, options);
			}
			attribute = mReader.GetAttribute("x2");
			if (attribute != null)
			{
				dx2 = new LengthAttribute(attribute, options);
			}
			attribute = mReader.GetAttribute("y2");
			if (attribute != null)
			{
				dy2 = new LengthAttribute(attribute, options);
			}
			base.Read();
		}

		public override List<GradientStop> GetUpdatedStops()
		{
			// With no stops the list stays empty, and a single stop is returned unchanged, because
			// no remapping is needed.
			List<GradientStop> list = new List<GradientStop>();
			if (mStops.Count == 1)
			{
				list.Add(mStops[0]);
			}
			if (mStops.Count <= 1)
			{
				return list;
			}
			double num = 1.0;
			double num2;
			double num3;
			double num4;
			double num5;
			if (UseBBoxUnits)
			{
				num2 = dx1.ToPixels(1.0);
				num3 = dy1.ToPixels(1.0);
				num4 = dx2.ToPixels(1.0);
				num5 = dy2.ToPixels(1.0);
				// In bounding-box units the line is extended by twice its own length on each side.
				// If the four values give a length of 1, num is 2 and the new line is five times
				// as long.
				num = 2.0 / Distance(num2, num3, num4, num5);
			}
			else
			{
				num2 = dx1.ToPixels(mDoc.DocRect.Width);
				num3 = dy1.ToPixels(mDoc.DocRect.Height);
				num4 = dx2.ToPixels(mDoc.DocRect.Width);
				num5 = dy2.ToPixels(mDoc.DocRect.Height);
				XRect docRect = mDoc.DocRect;
				// In user units each side is extended by the document rectangle's diagonal,
				// measured in multiples of the line length, so the gradient spans the whole page
				// whatever its direction.
				num = Distance(docRect.Left, docRect.Bottom, docRect.Right, docRect.Top) / Distance(num2, num3, num4, num5);
			}
			// Each end moves outward along the line by num times its length, giving a total length
			// of (2*num+1) times the original.
			mx1 = num2 - (num4 - num2) * num;
			my1 = num3 - (num5 - num3) * num;
			mx2 = num4 + (num4 - num2) * num;
			my2 = num5 + (num5 - num3) * num;
			GradientStop gradientStop;
			gradientStop = mStops[0];
			if (gradientStop.Offset != 0.0)
			{
				// The output must start at offset 0, so a first stop placed later is copied to 0
				// and its colour fills the added lead-in.
				gradientStop = gradientStop.ShallowCopy(0.0);
			}
			// flag means gradientStop is pending and has not been added to the list yet.
			bool flag = true;
			for (int i = 0; i < mStops.Count; i++)
			{
				double limit = System.Math.Min(1.0, mStops[i].Offset);
				// This maps an offset from the original line onto the extended one. With num = 2,
				// offsets 0, 0.5 and 1 become 0.4, 0.5 and 0.6.
				double offset = (limit + num) / (2.0 * num + 1.0);
				// A stop that is not more than 0.001 past the previous one replaces the pending
				// stop's colour at the previous offset, so the later of two coincident stops wins.
				if (offset < gradientStop.Offset + 0.001)
				{
					gradientStop = mStops[i].ShallowCopy(gradientStop.Offset);
					flag = true;
					continue;
				}
				if (flag)
				{
					list.Add(gradientStop);
				}
				if (offset > 0.999)
				{
					offset = 1.0;
				}
				gradientStop = mStops[i].ShallowCopy(offset);
				list.Add(gradientStop);
				flag = false;
				if (offset >= 1.0)
				{
					break;
				}
				// A source offset of 1 or more ends the scan early. If stops remain, the last
				// stop's colour becomes pending at this offset.
				if (limit >= 1.0)
				{
					if (i + 1 >= mStops.Count)
					{
						break;
					}
					gradientStop = mStops[mStops.Count - 1].ShallowCopy(offset);
					flag = true;
					break;
				}
			}
			// If the output has not yet reached offset 1, the final colour is carried to 1 to fill
			// the added tail.
			if (gradientStop.Offset < 1.0)
			{
				if (flag)
				{
					list.Add(gradientStop);
				}
				list.Add(gradientStop.ShallowCopy(1.0));
			}
			return list;
		}

		#endregion Methods
	}
}
