using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    /// <summary>
    /// Radial gradient element. Lengths are read as unresolved attributes, and the resolved pixel
    /// values are worked out only when the stops are rebuilt.
    /// </summary>
    internal sealed class RadialGradient : Gradient
    {
        private double lwr = 0; //cx;
        private double lws = 0; //cy;
        private double lwt = 0; //fx;
        private double lwu = 0; //fy;
        private double lww = 1; //r;
        /// <summary>
        /// Unresolved forms of centre, focus and radius. They are resolved against the bounding box
        /// or the document rect in GetUpdatedStops.
        /// </summary>
        private LengthAttribute lwn = new LengthAttribute(0);
        private LengthAttribute lwo = new LengthAttribute(0);
        private LengthAttribute lwp = new LengthAttribute(0);
        private LengthAttribute lwq = new LengthAttribute(0);
        private LengthAttribute lwv = new LengthAttribute(1);
        // Which of cx, cy, fx, fy and r the element itself gave.
        private bool hasCx, hasCy, hasFx, hasFy, hasR;

        public RadialGradient(string parentGradientId, SVGElement parentObject)
            :
            base(parentObject, new ReparsedStyles())
        {
            this.mParentGradientId = parentGradientId;
            this.Read();
        }

        public double cx
        {
            get { return this.lwr; }
        }

        public double cy
        {
            get { return this.lws; }
        }

        public double fx
        {
            get { return this.lwt; }
        }

        public double fy
        {
            get { return this.lwu; }
        }

        public double r
        {
            get { return this.lww; }
        }

        protected override Gradient MergeWithParent()
        {
            // Merging happens once per element. Later calls leave the inherited values unchanged.
            if (this.mLoaded)
            {
                return null;
            }

            RadialGradient parent_gradient = base.MergeWithParent() as RadialGradient;
            if (parent_gradient != null)
            {
                // Only attributes this element left out take the parent's value. A fallback is
                // created when the parent lacks one too.
                if (!this.hasCx)
                {
                    this.lwn = parent_gradient.lwn != null ? parent_gradient.lwn : new LengthAttribute(0);
                }
                if (!this.hasCy)
                {
                    this.lwo = parent_gradient.lwo != null ? parent_gradient.lwo : new LengthAttribute(0);
                }
                // A focus the chain never sets follows this gradient's centre.
                if (!this.hasFx)
                {
                    this.hasFx = parent_gradient.hasFx;
                    this.lwp = this.hasFx ? parent_gradient.lwp : this.lwn;
                }
                if (!this.hasFy)
                {
                    this.hasFy = parent_gradient.hasFy;
                    this.lwq = this.hasFy ? parent_gradient.lwq : this.lwo;
                }
                if (!this.hasR)
                {
                    this.lwv = parent_gradient.lwv != null ? parent_gradient.lwv : new LengthAttribute(0);
                }
            }

            this.mLoaded = true;

            return null;
        }

        public override void Read()
        {
            SVGOptions options = this.SVGDoc.SVGOptions;

			string strCX = this.mReader.GetAttribute("cx");
			this.hasCx = strCX != null;
			if (strCX != null)
			{				
				this.lwn = LengthAttribute.Parse(strCX, options);
			}
			else
			{
				// With no cx, the centre defaults to half of the reference length.
				this.lwn = new LengthAttribute("50%", options);
			}

			string strCY = this.mReader.GetAttribute("cy");
			this.hasCy = strCY != null;
			if (strCY != null)
			{				
				this.lwo = LengthAttribute.Parse(strCY, options);
			}
			else
			{
				this.lwo = new LengthAttribute("50%", options);
			}

			string strFX = this.mReader.GetAttribute("fx");
			this.hasFx = strFX != null;
			if (strFX != null)
			{				
				this.lwp = LengthAttribute.Parse(strFX, options);
			}
			else
			{
				// A missing focus shares the centre's attribute object, so fx follows cx.
				this.lwp = this.lwn;
			}

			string strFY = this.mReader.GetAttribute("fy");
			this.hasFy = strFY != null;
			if (strFY != null)
			{				
				this.lwq = LengthAttribute.Parse(strFY, options);
			}
			else
			{
				this.lwq = this.lwo;
			}

			string strR = this.mReader.GetAttribute("r");
			this.hasR = strR != null;
			if (strR != null)
			{				
				this.lwv = LengthAttribute.Parse(strR, options);
			}
			else
			{
				this.lwv = new LengthAttribute("50%", options);
			}

            // The base read runs last, after the local attributes are set.
            base.Read();
        }

        public override List<GradientStop> GetUpdatedStops()
        {
            List<GradientStop> result = new List<GradientStop>();
            // A single stop is returned unchanged, and an empty list yields an empty result.
            // Either way no geometry is resolved.
            if (this.mStops.Count == 1)
            {
                result.Add(this.mStops[0]);
            }
            if (this.mStops.Count <= 1)
            {
                return result;
            }

            double new_offset;
            double shrinkage = 1;
            if (this.UseBBoxUnits)
            {
                // In bounding-box units lengths resolve against 1. For example, r "50%" gives 0.5,
                // so shrinkage = 2 / 0.5 = 4.
                this.lww = this.lwv.ToPixels(1);

                this.lwr = this.lwn.ToPixels(1);
                this.lws = this.lwo.ToPixels(1);
                this.lwt = this.lwp.ToPixels(1);
                this.lwu = this.lwq.ToPixels(1);

                shrinkage = 2 / this.lww;
            }
            else
            {

                // User-space radius percentages resolve against the diagonal divided by sqrt 2.
                // For a 300x400 rect that is 500 / 1.414 ≈ 353.6.
                this.lww = this.lwv.ToPixels(Math.Sqrt(this.mDoc.DocRect.Width * this.mDoc.DocRect.Width + this.mDoc.DocRect.Height * this.mDoc.DocRect.Height) / Math.Sqrt(2.0));

                this.lwr = this.lwn.ToPixels(this.mDoc.DocRect.Width);
                this.lws = this.lwo.ToPixels(this.mDoc.DocRect.Height);
                this.lwt = this.lwp.ToPixels(this.mDoc.DocRect.Width);
                this.lwu = this.lwq.ToPixels(this.mDoc.DocRect.Height);

                XRect doc_rect = this.mDoc.DocRect;
                // This finds the farthest document corner from the centre, so the gradient circle
                // can be grown to cover the whole rect.
                double max1 = Math.Max(Distance(this.lwr, this.lws, doc_rect.Left, doc_rect.Bottom), Distance(this.lwr, this.lws, doc_rect.Left, doc_rect.Top));
                double max2 = Math.Max(Distance(this.lwr, this.lws, doc_rect.Right, doc_rect.Bottom), Distance(this.lwr, this.lws, doc_rect.Right, doc_rect.Top));

                shrinkage = Math.Max(max1, max2) / this.lww;

            }

            // Only growth is applied. If the radius already reaches the far corner, offsets stay
            // unscaled.
            if (shrinkage > 1)
            {
                this.lww *= shrinkage;
            }
            else
            {
                shrinkage = 1;
            }

            GradientStop previous = this.mStops[0];
            // The list is anchored at offset 0 by copying the first stop's colour there.
            if (previous.Offset != 0) previous = previous.ShallowCopy(0);

            bool first_added = true;
            for (int i = 0; i < this.mStops.Count; i++)
            {
                // Offsets above 1 are clamped before scaling. For example, with shrinkage 2,
                // offset 0.6 maps to 0.3.
                double new_offset_orig = Math.Min(1, this.mStops[i].Offset);

                new_offset = new_offset_orig / shrinkage;

                // A stop within 0.001 of the previous one replaces it at the previous offset,
                // which keeps offsets strictly rising.
                if (this.mStops[i].Offset < previous.Offset + 0.001)
                {
                    previous = (this.mStops[i].Offset == previous.Offset) ? this.mStops[i] : this.mStops[i].ShallowCopy(previous.Offset);
                    first_added = true;
                }
                else
                {
                    if (first_added)
                        result.Add(previous);

                    // A value snaps to 1 when it is within 0.001 of the end.
                    if (new_offset > 0.999)
                    {
                        new_offset = 1;
                    }

                    previous = (this.mStops[i].Offset == new_offset) ? this.mStops[i] : this.mStops[i].ShallowCopy(new_offset);
                    result.Add(previous);
                    first_added = false;

                    if (new_offset >= 1)
                        break;
                    // Once a stop reaches the original end, the last stop's colour is copied to
                    // the scaled end. The tail is then padded out to 1 below.
                    if (new_offset_orig >= 1)
                    {
                        if (i + 1 < this.mStops.Count)
                        {
                            previous = this.mStops[this.mStops.Count - 1];
                            if (previous.Offset == new_offset)
                                break;

                            previous = previous.ShallowCopy(new_offset);
                        }
                        break;
                    }
                }
            }

            // Past the last stop, the final colour is held flat out to offset 1.
            if (previous.Offset < 1)
            {
                if (first_added)
                    result.Add(previous);

                result.Add(previous.ShallowCopy(1));
            }

            return result;
        }
    }
}
