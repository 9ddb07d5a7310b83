/*
 * Turns a clip path string made of M, L, C and Z commands into a GraphicsPath, built lazily on the
 * first read of GraphicsPath once SvgToPdfTransform is set. Points are mapped by the optional
 * Transform attribute, then by the SVG-to-PDF transform, and scaled by Scale before being added.
 * ClipState scales its test points by the same factor, so both sides must keep using this
 * constant.
 */
using System;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;
using WebAlvetor.ABCpdf10;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf10.Operations
{
    internal sealed class ClipPath
    {
        public PageContents PageContents;
        public int PageID;
        public XTransform SvgToPdfTransform;
        public string ID;
        public string Path;
        public string Transform;
        public const double Scale = 100.0;
        GraphicsPath mGraphicsPath;

        public ClipPath()
{

        }

        public GraphicsPath GraphicsPath
        {
            get
            {
                // The path stays null and is retried on the next read while SvgToPdfTransform is
                // null; once built, later changes to Path or Transform are not picked up.
                if (mGraphicsPath == null && SvgToPdfTransform != null)
                {
                    mGraphicsPath = CreateGraphicsPath(Path, true, SvgToPdfTransform, Transform);
                }
                return mGraphicsPath;
            }
        }

        static GraphicsPath CreateGraphicsPath(string path, bool allow_closed_discontinuity, XTransform svg_to_pdf_xform, string transform)
        {
            char[] split_chars = new char[] { 'M', 'L', 'C', 'Z' };
            PointV[] points;
            int idx0;
            GraphicsPath sg_path = null;
            // A null or empty path returns a null GraphicsPath.
            if (path != null && path.Length > 0)
            {
                TransformAttribute transform_attr = string.IsNullOrEmpty(transform) ? null : new TransformAttribute(transform);
                // An identity matrix counts as no transform.
                MatrixD m = transform_attr != null && !transform_attr.Matrix.IsIdentity ? transform_attr.Matrix : null;
                sg_path = new GraphicsPath();
                int idx = 0;
                PointV pt = new PointV();
                bool need_close_dis = false;
                idx0 = -1;
                while (idx < path.Length && (idx0 = path.IndexOfAny(split_chars, idx)) >= 0)
                {
                    // Each command's coordinates are the text up to the next command letter or the
                    // end of the string; two adjacent letters give an empty point list.
                    int idx1 = (idx0 + 1) < path.Length ? path.IndexOfAny(split_chars, idx0 + 1) : -1;
                    if (idx1 < 0)
                    {
                        idx1 = path.Length;
                    }
                    points = DrawingUtils.StringParamToPointVArray(idx1 > idx0 ? path.Substring(idx0 + 1, idx1 - idx0 - 1) : string.Empty);
                    if (points.Length > 0)
                    {
                        if (m != null)
                        {
                            DrawingUtils.TransformPoints(m, points);
                        }
                        if (svg_to_pdf_xform != null)
                        {
                            DrawingUtils.TransformPoints(svg_to_pdf_xform.mTrans, points);
                            // Keeps the transform wrapper reachable until its inner mTrans has
                            // been used.
                            GC.KeepAlive(svg_to_pdf_xform);
                        }
                    }
                    switch (path[idx0])
                    {
                        case 'M':
                            {
                                // need_close_dis is true while the current figure has segments;
                                // only then does a move start a new figure, and only then does Z
                                // close it.
                                if (need_close_dis)
                                {
                                    sg_path.StartFigure();
                                }
                                pt = points[0];
                                need_close_dis = false;
                                break;
                            }
                        case 'L':
                            {
                                sg_path.AddLine(DrawingUtils.Scale(pt, Scale), DrawingUtils.Scale(points[0], Scale));
                                pt = points[0];
                                need_close_dis = true;
                                break;
                            }
                        case 'C':
                            {
                                // C takes three points, two controls and the end, and the end
                                // becomes the current point.
                                sg_path.AddBezier(DrawingUtils.Scale(pt, Scale), DrawingUtils.Scale(points[0], Scale), DrawingUtils.Scale(points[1], Scale), DrawingUtils.Scale(points[2], Scale));
                                pt = points[2];
                                need_close_dis = true;
                                break;
                            }
                        case 'Z':
                            {
                                if (need_close_dis)
                                {
                                    sg_path.CloseFigure();
                                }
                                need_close_dis = false;
                                break;
                            }
                    }
                    idx = idx1 > idx0 ? idx1 : idx0 + 1;
                }
                // With allow_closed_discontinuity, an unfinished last figure is closed as well.
                if (allow_closed_discontinuity && need_close_dis)
                {
                    sg_path.CloseFigure();
                }
            }
            return sg_path;
        }
    }
}
