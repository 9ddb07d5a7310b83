/*
 * Describes a radial gradient in three steps. Read takes cx, cy, fx, fy and r from the element as
 * unresolved lengths. MergeWithParent fills in the ones this element left out from a referenced
 * radial gradient. GetUpdatedStops resolves the lengths to numbers and rewrites the stop list. The
 * numeric fields are written only in GetUpdatedStops, so the cx, cy, fx, fy and r getters return 0
 * or 1 until it has run with at least two stops. When the radius falls short of the area to be
 * covered, the radius is enlarged and every stop offset is divided by the same factor, so each
 * colour stays at the same absolute distance from the centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal sealed class RadialGradient : Gradient
    {
        /// <summary>
        /// Resolved geometry, in bounding-box fractions or user-space pixels depending on
        /// UseBBoxUnits; only GetUpdatedStops sets these.
        /// </summary>
        private double mcx = 0; //cx;
        private double mcy = 0; //cy;
        private double mfx = 0; //fx;
        private double mfy = 0; //fy;
        private double mr = 1; //r;
        /// <summary>
        /// Unresolved lengths. When the focus is not given, dfx and dfy hold the same objects as
        /// dcx and dcy rather than copies.
        /// </summary>
        private LengthAttribute dcx = new LengthAttribute(0);
        private LengthAttribute dcy = new LengthAttribute(0);
        private LengthAttribute dfx = new LengthAttribute(0);
        private LengthAttribute dfy = new LengthAttribute(0);
        private LengthAttribute dr = new LengthAttribute(1);
        // Which of cx, cy, fx, fy and r the element itself gave.
        private bool hasCx, hasCy, hasFx, hasFy, hasR;

        /// <summary>
        /// Read runs at once and pulls attributes from the shared reader, so the reader must still
        /// be on this gradient's element.
        /// </summary>
        public RadialGradient(string parentGradientId, SVGElement parentObject)
            :
            base(parentObject, new ReparsedStyles())
        {
            this.mParentGradientId = parentGradientId;
            this.Read();
        }

        public double cx
        {
            get { return this.mcx; }
        }

        public double cy
        {
            get { return this.mcy; }
        }

        public double fx
        {
            get { return this.mfx; }
        }

        public double fy
        {
            get { return this.mfy; }
        }

        public double r
        {
            get { return this.mr; }
        }

        protected override Gradient MergeWithParent()
        {
            // The mLoaded flag turns a second call into a no-op, so values already taken from the
            // parent are not taken again.
            if (this.mLoaded)
            {
                return null;
            }

            // A null result or a gradient that is not radial leaves this element's own values and
            // Read's defaults in place.
            RadialGradient parent_gradient = base.MergeWithParent() as RadialGradient;
            if (parent_gradient != null)
            {
                // Only attributes this element left out take the parent's value. A fallback is
                // created when the parent lacks one too.
                if (!this.hasCx)
                {
                    this.dcx = parent_gradient.dcx != null ? parent_gradient.dcx : new LengthAttribute(0);
                }
                if (!this.hasCy)
                {
                    this.dcy = parent_gradient.dcy != null ? parent_gradient.dcy : new LengthAttribute(0);
                }
                // A focus the chain never sets follows this gradient's centre.
                if (!this.hasFx)
                {
                    // The flag is inherited too, so a gradient that later merges with this one
                    // sees the focus as given somewhere in the chain.
                    this.hasFx = parent_gradient.hasFx;
                    this.dfx = this.hasFx ? parent_gradient.dfx : this.dcx;
                }
                if (!this.hasFy)
                {
                    this.hasFy = parent_gradient.hasFy;
                    this.dfy = this.hasFy ? parent_gradient.dfy : this.dcy;
                }
                if (!this.hasR)
                {
                    this.dr = parent_gradient.dr != null ? parent_gradient.dr : new LengthAttribute(0);
                }
            }

            this.mLoaded = true;

            // Always returns null; the merge works only by changing this object's fields.
            return null;
        }

        public override void Read()
        {
            SVGOptions options = this.SVGDoc.SVGOptions;

			// A missing cx, cy or r defaults to 50%. A missing fx or fy reuses the centre length
			// read just before it, so cx and cy must be read before fx and fy.
			string strCX = this.mReader.GetAttribute("cx");
			this.hasCx = strCX != null;
			if (strCX != null)
			{				
				this.dcx = LengthAttribute.Parse(strCX, options);
			}
			else
			{
				this.dcx = new LengthAttribute("50%", options);
			}

			string strCY = this.mReader.GetAttribute("cy");
			this.hasCy = strCY != null;
			if (strCY != null)
			{				
				this.dcy = LengthAttribute.Parse(strCY, options);
			}
			else
			{
				this.dcy = new LengthAttribute("50%", options);
			}

			string strFX = this.mReader.GetAttribute("fx");
			this.hasFx = strFX != null;
			if (strFX != null)
			{				
				this.dfx = LengthAttribute.Parse(strFX, options);
			}
			else
			{
				this.dfx = this.dcx;
			}

			string strFY = this.mReader.GetAttribute("fy");
			this.hasFy = strFY != null;
			if (strFY != null)
			{				
				this.dfy = LengthAttribute.Parse(strFY, options);
			}
			else
			{
				this.dfy = this.dcy;
			}

			string strR = this.mReader.GetAttribute("r");
			this.hasR = strR != null;
			if (strR != null)
			{				
				this.dr = LengthAttribute.Parse(strR, options);
			}
			else
			{
				this.dr = new LengthAttribute("50%", options);
			}

            // The base class reads its part only after all five lengths are set.
            base.Read();
        }

        public override List<GradientStop> GetUpdatedStops()
        {
            List<GradientStop> result = new List<GradientStop>();
            // With one stop, that stop is returned alone; with none, the list is empty. In both
            // cases the geometry fields stay unresolved.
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
                // Bounding-box lengths resolve against 1, so 50% gives 0.5. The factor 2 / r
                // scales the radius up to 2: r = 0.5 gives a shrinkage of 4 and a final radius of
                // 2.
                this.mr = this.dr.ToPixels(1);

                this.mcx = this.dcx.ToPixels(1);
                this.mcy = this.dcy.ToPixels(1);
                this.mfx = this.dfx.ToPixels(1);
                this.mfy = this.dfy.ToPixels(1);

                shrinkage = 2 / this.mr;
            }
            else
            {

                // The radius resolves against the diagonal divided by √2. For a 300 by 400
                // rectangle that is 500 / 1.414 ≈ 353.6, so 50% gives about 176.8.
                this.mr = this.dr.ToPixels(Math.Sqrt(this.mDoc.DocRect.Width * this.mDoc.DocRect.Width + this.mDoc.DocRect.Height * this.mDoc.DocRect.Height) / Math.Sqrt(2.0));

                this.mcx = this.dcx.ToPixels(this.mDoc.DocRect.Width);
                this.mcy = this.dcy.ToPixels(this.mDoc.DocRect.Height);
                this.mfx = this.dfx.ToPixels(this.mDoc.DocRect.Width);
                this.mfy = this.dfy.ToPixels(this.mDoc.DocRect.Height);

                XRect doc_rect = this.mDoc.DocRect;
                // The shrinkage is the distance from the centre to the farthest corner of the
                // document rectangle, divided by r. A centre at (150, 200) in 300 by 400 is 250
                // from every corner, so with r = 176.8 the shrinkage is about 1.41.
                double max1 = Math.Max(Distance(this.mcx, this.mcy, doc_rect.Left, doc_rect.Bottom), Distance(this.mcx, this.mcy, doc_rect.Left, doc_rect.Top));
                double max2 = Math.Max(Distance(this.mcx, this.mcy, doc_rect.Right, doc_rect.Bottom), Distance(this.mcx, this.mcy, doc_rect.Right, doc_rect.Top));

                shrinkage = Math.Max(max1, max2) / this.mr;

            }

            // A factor of 1 or less means the radius already reaches far enough, so the offsets
            // are left unscaled.
            if (shrinkage > 1)
            {
                this.mr *= shrinkage;
            }
            else
            {
                shrinkage = 1;
            }

            // The first stop is pinned to offset 0, so the result always starts at 0.
            GradientStop previous = this.mStops[0];
            if (previous.Offset != 0) previous = previous.ShallowCopy(0);

            bool first_added = true;
            for (int i = 0; i < this.mStops.Count; i++)
            {
                // Offsets above 1 are clamped first. Because the shrinkage is at least 1, the
                // scaled offset never exceeds 1.
                double new_offset_orig = Math.Min(1, this.mStops[i].Offset);

                new_offset = new_offset_orig / shrinkage;

                // A stop less than 0.001 past the previous one gets no entry of its own. It
                // replaces the pending previous stop at that stop's offset, and first_added marks
                // the pending stop as not yet in the result.
                if (this.mStops[i].Offset < previous.Offset + 0.001)
                {
                    previous = (this.mStops[i].Offset == previous.Offset) ? this.mStops[i] : this.mStops[i].ShallowCopy(previous.Offset);
                    first_added = true;
                }
                else
                {
                    if (first_added)
                        result.Add(previous);

                    if (new_offset > 0.999)
                    {
                        new_offset = 1;
                    }

                    previous = (this.mStops[i].Offset == new_offset) ? this.mStops[i] : this.mStops[i].ShallowCopy(new_offset);
                    result.Add(previous);
                    first_added = false;

                    if (new_offset >= 1)
                        break;
                    // The stop reached 1 before scaling, so no later stop can be placed. When
                    // stops remain, the last one's colour is carried from this offset and the loop
                    // ends.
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

            // The result is closed at offset 1. For example, stops red 0 and blue 1 with a
            // shrinkage of 4 give red 0, blue 0.25 and blue 1.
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
