/*
 * Holds the endpoints of an SVG linear gradient and rewrites its color stops for a lengthened
 * gradient axis. Read stores whichever of x1, y1, x2 and y2 are present. MergeWithParent fills in
 * the rest from the parent gradient or from defaults. GetUpdatedStops extends the axis past both
 * ends, remaps the stop offsets onto it and exposes the extended endpoints through the x1 to y2
 * properties. The remapped list repeats the first and last colors, so the extra parts of the axis
 * show flat color.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
    /// <summary>
    /// Summary description for LinearGradient.
    /// </summary>
    internal sealed class LinearGradient : Gradient
    {
        /// <summary>
        /// Raw lengths as read. Null means the attribute was absent, which MergeWithParent relies
        /// on to inherit a value.
        /// </summary>
        private LengthAttribute mX1;
        private LengthAttribute mY1;
        private LengthAttribute mX2;
        private LengthAttribute mY2;
        /// <summary>
        /// Extended axis endpoints, written by GetUpdatedStops. Until that runs they describe a
        /// unit vector from 0 to 1 along x.
        /// </summary>
        private double mX_2 = 1;
        private double mY_1;
        private double mX_1;
        private double mY_2;

        public LinearGradient(string id, SVGElement parent) : base(parent, new ReparsedStyles())
        {
            mParentGradientId = id;
            Read();
        }

        public double x1
        {
            get { return mX_1; }
        }

        public double y1
        {
            get { return mY_1; }
        }

        public double x2
        {
            get { return mX_2; }
        }

        public double y2
        {
            get { return mY_2; }
        }

        protected override Gradient MergeWithParent()
        {
            // mLoaded makes the merge run only once, and this override returns null on every path.
            if (mLoaded)
                return null;

            LinearGradient parent = base.MergeWithParent() as LinearGradient;
            // Each coordinate keeps its own value, else the parent's, else a default: 0 for x1, y1
            // and y2, and 1 for x2.
            if (mX1 == null)
                mX1 = (parent != null ? parent.mX1 : null) ?? new LengthAttribute(0);
            if (mY1 == null)
                mY1 = (parent != null ? parent.mY1 : null) ?? new LengthAttribute(0);
            if (mX2 == null)
                mX2 = (parent != null ? parent.mX2 : null) ?? new LengthAttribute(1);
            if (mY2 == null)
                mY2 = (parent != null ? parent.mY2 : null) ?? new LengthAttribute(0);
            mLoaded = true;
            return null;
        }

        public override void Read()
        {
            SVGOptions options = SVGDoc.SVGOptions;
            string attribValue = mReader.GetAttribute("x1");
            if (attribValue != null)
                mX1 = new LengthAttribute(attribValue, options);
            attribValue = mReader.GetAttribute("y1");
            if (attribValue != null)
                mY1 = new LengthAttribute(attribValue, options);
            attribValue = mReader.GetAttribute("x2");
            if (attribValue != null)
                mX2 = new LengthAttribute(attribValue, options);
            attribValue = mReader.GetAttribute("y2");
            if (attribValue != null)
                mY2 = new LengthAttribute(attribValue, options);
            base.Read();
        }

        public override List<GradientStop> GetUpdatedStops()
        {
            GradientStop lastStop;
            double extension;

            List<GradientStop> newStops = new List<GradientStop>();

            // A single stop means a single color, and that stop is returned as it is. With no
            // stops an empty list comes back.
            if (mStops.Count == 1)
                newStops.Add(mStops[0]);
            
            if (mStops.Count <= 1)
                return newStops;

            extension = 1;

            double xx1, yy1, xx2, yy2;

            // first calculate an extended gradient vector
            if (UseBBoxUnits)
            {
                xx1 = mX1.ToPixels(1);
                yy1 = mY1.ToPixels(1);
                xx2 = mX2.ToPixels(1);
                yy2 = mY2.ToPixels(1);

                // In bounding-box units each end moves out by two units along the axis. With x1 =
                // 0 and x2 = 1, the extension is 2 and the axis becomes -2 to 3.
                extension = 2 / Distance(xx1, yy1, xx2, yy2);
            }
            else
            {
                xx1 = mX1.ToPixels(mDoc.DocRect.Width);
                yy1 = mY1.ToPixels(mDoc.DocRect.Height);
                xx2 = mX2.ToPixels(mDoc.DocRect.Width);
                yy2 = mY2.ToPixels(mDoc.DocRect.Height);

                XRect rc = mDoc.DocRect;
                // In user units each end moves out along the axis by the length of the document
                // rectangle's diagonal.
                extension = Distance(rc.Left, rc.Bottom, rc.Right, rc.Top) / Distance(xx1, yy1, xx2, yy2);
            }

            mX_1 = xx1 - (xx2 - xx1) * extension;
            mY_1 = yy1 - (yy2 - yy1) * extension;
            mX_2 = xx2 + (xx2 - xx1) * extension;
            mY_2 = yy2 + (yy2 - yy1) * extension;

            // add the first color of the gradient
            lastStop = mStops[0];
            if (lastStop.Offset != 0)
                lastStop = lastStop.ShallowCopy(0);

            bool bBefore = true;
            for (int i = 0; i < mStops.Count; i++)
            {
                // truncate the positions to the visible region..
                double off = Math.Min(1, mStops[i].Offset);
                // Maps an offset, clamped to at most 1, onto the extended axis, which is
                // 2*extension+1 original lengths long. With an extension of 2, offset 0 lands at
                // 0.4 and offset 1 at 0.6.
                double position = (off + extension) / (2 * extension + 1);
                // A stop that is not at least 0.001 past the previous one only replaces the
                // pending color at the previous offset. bBefore then asks for that color to be
                // emitted before the next stop that does advance.
                if (position < lastStop.Offset + 0.001)
                {
                    lastStop = mStops[i].ShallowCopy(lastStop.Offset); 
                    bBefore = true;
                    continue;
                }

                if (bBefore)
                    newStops.Add(lastStop);

                // Positions close to 1 snap to 1, so the loop ends there.
                if (position > 0.999)
                    position = 1;
                lastStop = mStops[i].ShallowCopy(position);
                newStops.Add(lastStop);
                bBefore = false;

                if (position >= 1)
                    break;

                // A stop at offset 1 ends the list. If more stops follow it, the last stop's color
                // is carried to the end instead.
                if (off >= 1)
                {
                    if (i + 1 < mStops.Count)
                    {
                        lastStop = mStops[mStops.Count - 1].ShallowCopy(position);
                        bBefore = true;
                    }
                    break;
                }
            }

            if (lastStop.Offset < 1)
            {
                if (bBefore)
                    newStops.Add(lastStop);
                newStops.Add(lastStop.ShallowCopy(1));
            }

            return newStops;
        }
    }
}
