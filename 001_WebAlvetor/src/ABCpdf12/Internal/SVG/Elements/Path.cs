/*
 * Turns the d attribute of an SVG path into PDF path operators while collecting a bounding box.
 * ToPDF creates a BBoxConstructor and a sub-content. DrawPath walks the path string with the
 * cursor mPos and hands each command letter to a handler. Each handler reads its numbers with
 * ReadNumber, updates the current point, emits Move, Line, Bezier or Close on mContent and feeds
 * points to mConstructor. The sub-content is appended to the real content only when SetStyle
 * reports a paint operation. All parsing state lives in fields shared by the handlers.
 */
using System;
using System.Globalization;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
    /// <summary>
    /// Summary description for Path.
    /// </summary>
    internal sealed class Path : Graphics
    {
        /// <summary>
        /// Converts degrees, the unit of the arc rotation in the path data, to the radians that
        /// Math.Sin and Math.Cos take.
        /// </summary>
        private const double DegToRad = 0.017453292519943295;

        /// <summary>
        /// Both are set on each ToPDF call before DrawPath runs, and the handlers use them
        /// directly.
        /// </summary>
        private BBoxConstructor mConstructor;
        private PDFContent mContent;
        /// <summary>
        /// Cursor into mData. Each handler moves it past the text it consumed.
        /// </summary>
        private int mPos;
        private string mData;
        private LengthAttribute strokeDashOffset;

        /// <summary>
        /// mX and mY are the current point, and mStartX and mStartY are the start of the current
        /// subpath, which ClosePath returns to. mNewSubpath tells the next MarkSubpathStart to
        /// record a new start.
        /// </summary>
        private bool mNewSubpath = true;
        private double mX;
        private double mY;
        private double mStartX;
        private double mStartY;
        /// <summary>
        /// The command before the one being run. It decides implicit repeats and whether smooth
        /// curves reflect.
        /// </summary>
        private char mLastCommand;
        /// <summary>
        /// End point minus the last control point, so that a following smooth command can mirror
        /// that control point.
        /// </summary>
        private double mReflectX;
        private double mReflectY;

        public Path(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            mElementType = "path";
            Read();
        }

        public override void Read()
        {
            base.Read();
            if (mReader.HasAttributes)
            {
                SVGOptions options = SVGDoc.SVGOptions;
                string attribValue = string.Empty;
                while (mReader.MoveToNextAttribute())
                {
                    attribValue = mReader.Value;
                    switch (mReader.Name)
                    {
                        case "d":
                            mData = attribValue;
                            break;
                        case "stroke-dashoffset":
                            strokeDashOffset = LengthAttribute.Parse(attribValue, options);
                            break;
                    }
                }
                mReader.MoveToElement();
            }
        }

        public sealed override void ToPDF(PDFContent content, SVGParams param, AttributesCollection presentation_attributes)
        {
            SVGElement.ReparsedStyles rp = presentation_attributes == null ? null : ReparseStyle(presentation_attributes);

            content.SaveState();

            // A new constructor on every call keeps the box limited to this drawing.
            mConstructor = new BBoxConstructor();
            // path should be generated on a separate context
            PDFContent temp = content.CreateSubContent();
            // Drawing into the sub-content first lets mBBox be set before SetStyle runs. It also
            // lets the path be dropped when nothing is painted.
            DrawPath(temp);

            mBBox = mConstructor.BBox;
            PaintOperation paint = SetStyle(content);
            if (paint != PaintOperation.None)
                content.AddContent(temp);
            Paint(content, paint);

            if (rp != null)
                UndoReparseStyle(rp);
        }

        private void DrawPath(PDFContent ps)
        {
            if (mData == null)
                return;

            mContent = ps;
            // mLastCommand takes the previous letter before lastLetter moves on to the current
            // one, so an S after a C sees C. During a run of numbers both hold the active letter.
            char lastLetter = ' ';
            mPos = 0;
            while (mPos < mData.Length)
            {
                char command = mData[mPos];
                if (char.IsLetter(lastLetter))
                    mLastCommand = lastLetter;
                if (char.IsLetter(command))
                    lastLetter = command;

                // A number where a letter is expected repeats the last command, except that
                // numbers after a move become lines. So 'M 0 0 10 10' moves to 0,0 and then draws
                // a line to 10,10.
                if (char.IsDigit(command) || command == '-' || command == '.' || command == '+')
                {
                    switch (mLastCommand)
                    {
                        case 'M': command = 'L'; break;
                        case 'm': command = 'l'; break;
                        default: command = mLastCommand; break;
                    }
                }

                int bef = mPos;
                try
                {
                    switch (command)
                    {
                        case 'm': MoveRelative(); break;
                        case 'M': MoveAbsolute(); break;
                        case 'l': LineRelative(); break;
                        case 'L': LineAbsolute(); break;
                        case 'h': HorizontalRelative(); break;
                        case 'H': HorizontalAbsolute(); break;
                        case 'v': VerticalRelative(); break;
                        case 'V': VerticalAbsolute(); break;
                        case 'c': CurveRelative(); break;
                        case 'C': CurveAbsolute(); break;
                        case 's': SmoothCurveRelative(); break;
                        case 'S': SmoothCurveAbsolute(); break;
                        case 'q': QuadRelative(); break;
                        case 'Q': QuadAbsolute(); break;
                        case 't': SmoothQuadRelative(); break;
                        case 'T': SmoothQuadAbsolute(); break;
                        case 'a': ArcRelative(); break;
                        case 'A': ArcAbsolute(); break;
                        case 'z': ClosePath(); break;
                        case 'Z': ClosePath(); break;
                        case '\t':
                        case '\r':
                        case '\n':
                        case ' ':
                        // Separators are skipped one character at a time here. ReadNumber also
                        // skips them between the numbers of one command.
                        case ',': ++mPos; break;
                        // Any other character throws, and the catch below turns that into a skip.
                        default: throw PDFException.Create(InvalidArgument);
                    }
                }
                catch (Exception)
                {
                    // After any failure, parsing resumes at the next character from
                    // InvalidCharacters found from the current position. If none is found (-1) or
                    // the position did not move, it steps one past where the command began, so the
                    // loop always advances.
                    mPos = mData.IndexOfAny((InvalidCharacters).ToCharArray(), mPos);
                    if (mPos <= bef)
                        mPos = bef + 1;
                }
            } // end while
        }

        /// <summary>
        /// Reads one number at mPos. It skips anything that cannot start a number, then takes an
        /// optional sign, digits, an optional fraction and an optional exponent. It parses them
        /// with the invariant culture and leaves mPos just after them. For '-1.5e2,3' it returns
        /// -150 and stops at the comma. If no number text is found, the parse throws and DrawPath's
        /// catch handles it.
        /// </summary>
        private double ReadNumber()
        {
            double val;
            while (mPos < mData.Length && !char.IsDigit(mData[mPos]) && mData[mPos] != '-' && mData[mPos] != '.' && mData[mPos] != '+')
                mPos++;
            int end = mPos;

            if (end < mData.Length && (mData[end] == '+' || mData[end] == '-'))
                ++end;
            
            while (end < mData.Length && char.IsDigit(mData[end]))
                end++;

            if (end < mData.Length && mData[end] == '.')
            {
                end ++;
                while (end < mData.Length)
                {
                    if (!char.IsDigit(mData[end]))
                        break;
                    end ++;
                } // end while
            }

            if (end < mData.Length)
            {
                if (mData[end] == 'e' || mData[end] == 'E')
                {
                    end ++;
                    if (end < mData.Length && (mData[end] == '+' || mData[end] == '-'))
                        ++end;

                    while (end < mData.Length)
                    {
                        if (!char.IsDigit(mData[end]))
                            break;
                        end ++;
                    } // end while
                } // end if
            } // end if

            if (mData.Length == mPos && end > mPos)
                throw PDFException.Create(InvalidArgument);

            val = double.Parse(mData.Substring(mPos, end - mPos), NumberFormatInfo.InvariantInfo);
            mPos = end;
            return val;
        }

        /// <summary>
        /// Records the subpath start only once per subpath. Moves set mNewSubpath just before
        /// calling it, so the start is the move's point.
        /// </summary>
        private void MarkSubpathStart()
        {
            if (mNewSubpath)
            {
                mStartX = mX;
                mStartY = mY;
                mNewSubpath = false;
            }
        }

        /// <summary>
        /// After a close the current point goes back to the subpath start, which later relative
        /// commands build on.
        /// </summary>
        private void ReturnToSubpathStart()
        {
            mNewSubpath = true;
            mX = mStartX;
            mY = mStartY;
        }

        private void MoveRelative()
        {
            // Relative values add to the current point: starting at 10,10, 'm 5 -2' moves to 15,8.
            mX += ReadNumber();
            mY += ReadNumber();
            mNewSubpath = true;
            mContent.Move(mX, mY);
            mConstructor.AddPoint(mX, mY);
            MarkSubpathStart();
        }

        private void MoveAbsolute()
        {
            mX = ReadNumber();
            mY = ReadNumber();
            mNewSubpath = true;
            mContent.Move(mX, mY);
            mConstructor.AddPoint(mX, mY);
            MarkSubpathStart();
        }

        private void LineRelative()
        {
            mX += ReadNumber();
            mY += ReadNumber();
            mContent.Line(mX, mY);
            mConstructor.AddPoint(mX, mY);
        }

        private void LineAbsolute()
        {
            mX = ReadNumber();
            mY = ReadNumber();
            mContent.Line(mX, mY);
            mConstructor.AddPoint(mX, mY);
        }

        private void HorizontalRelative()
        {
            mX = mX + ReadNumber();
            mContent.Line(mX, mY);
            mConstructor.AddPoint(mX, mY);
        }

        private void HorizontalAbsolute()
        {
            mX = ReadNumber();
            mContent.Line(mX, mY);
            mConstructor.AddPoint(mX, mY);
        }

        private void VerticalRelative()
        {
            mY = mY + ReadNumber();
            mContent.Line(mX, mY);
            mConstructor.AddPoint(mX, mY);
        }

        private void VerticalAbsolute()
        {
            mY = ReadNumber();
            mContent.Line(mX, mY);
            mConstructor.AddPoint(mX, mY);
        }

        private void CurveRelative()
        {
            double controlX1 = mX + ReadNumber();
            double controlY1 = mY + ReadNumber();
            double controlX = mX + ReadNumber();
            double controlY = mY + ReadNumber();
            mX = mX + ReadNumber();
            mY = mY + ReadNumber();
            // Stores end minus second control point for a following s or S.
            mReflectX = mX - controlX;
            mReflectY = mY - controlY;
            mContent.Bezier(controlX1, controlY1, controlX, controlY, mX, mY);
            mConstructor.AddPoint(mX, mY);
            mConstructor.AddPoint(controlX1, controlY1);
            mConstructor.AddPoint(controlX, controlY);
        }

        private void CurveAbsolute()
        {
            double controlX1 = ReadNumber();
            double controlY1 = ReadNumber();
            double controlX = ReadNumber();
            double controlY = ReadNumber();
            mX = ReadNumber();
            mY = ReadNumber();
            mReflectX = mX - controlX;
            mReflectY = mY - controlY;
            mContent.Bezier(controlX1, controlY1, controlX, controlY, mX, mY);
            mConstructor.AddPoint(mX, mY);
            mConstructor.AddPoint(controlX1, controlY1);
            mConstructor.AddPoint(controlX, controlY);
        }

        private void SmoothCurveRelative()
        {
            double reflX;
            double reflY;
            // The first control point mirrors the previous curve's second control point through
            // the current point, but only after c, C, s or S. Otherwise it is the current point
            // itself. After a curve ending at 5,0 with its second control at 4,0, the mirrored
            // point is 6,0.
            if (mLastCommand == 'c' || mLastCommand == 'C' || mLastCommand == 's' || mLastCommand == 'S')
            {
                reflX = mX + mReflectX;
                reflY = mY + mReflectY;
            }
            else
            {
                reflX = mX;
                reflY = mY;
            }

            double controlX1 = mX + ReadNumber();
            double controlY1 = mY + ReadNumber();
            mX = mX + ReadNumber();
            mY = mY + ReadNumber();
            // In a chain of smooth curves, the next reflection uses this command's own control
            // point.
            mReflectX = mX - controlX1;
            mReflectY = mY - controlY1;
            mContent.Bezier(reflX, reflY, controlX1, controlY1, mX, mY);
            mConstructor.AddPoint(mX, mY);
            mConstructor.AddPoint(reflX, reflY);
            mConstructor.AddPoint(controlX1, controlY1);
        }

        private void SmoothCurveAbsolute()
        {
            double reflX;
            double reflY;
            if (mLastCommand == 'c' || mLastCommand == 'C' || mLastCommand == 's' || mLastCommand == 'S')
            {
                reflX = mX + mReflectX;
                reflY = mY + mReflectY;
            }
            else
            {
                reflX = mX;
                reflY = mY;
            }

            double controlX1 = ReadNumber();
            double controlY1 = ReadNumber();
            mX = ReadNumber();
            mY = ReadNumber();
            mReflectX = mX - controlX1;
            mReflectY = mY - controlY1;
            mContent.Bezier(reflX, reflY, controlX1, controlY1, mX, mY);
            mConstructor.AddPoint(mX, mY);
            mConstructor.AddPoint(reflX, reflY);
            mConstructor.AddPoint(controlX1, controlY1);
        }

        private void QuadRelative()
        {
            double startX = mX;
            double startY = mY;
            double controlX = mX + ReadNumber();
            double controlY = mY + ReadNumber();
            mX = mX + ReadNumber();
            mY = mY + ReadNumber();
            mReflectX = mX - controlX;
            mReflectY = mY - controlY;
            // The quadratic becomes the cubic that the PDF Bezier operator takes. Each cubic
            // control point lies two thirds of the way from an endpoint toward the quadratic
            // control. From 0,0 with control 3,3 to 6,0 this gives 2,2 and 4,2.
            double controlX1 = startX - 2 * (startX - controlX) / 3;
            double controlY1 = startY - 2 * (startY - controlY) / 3;
            double controlX2 = mX - 2 * (mX - controlX) / 3;
            double controlY2 = mY - 2 * (mY - controlY) / 3;
            mContent.Bezier(controlX1, controlY1, controlX2, controlY2, mX, mY);
            mConstructor.AddPoint(mX, mY);
            mConstructor.AddPoint(controlX1, controlY1);
            mConstructor.AddPoint(controlX2, controlY2);
        }

        private void QuadAbsolute()
        {
            double startX = mX;
            double startY = mY;
            double controlX = ReadNumber();
            double controlY = ReadNumber();
            mX = ReadNumber();
            mY = ReadNumber();
            mReflectX = mX - controlX;
            mReflectY = mY - controlY;
            double controlX1 = startX - 2 * (startX - controlX) / 3;
            double controlY1 = startY - 2 * (startY - controlY) / 3;
            double controlX2 = mX - 2 * (mX - controlX) / 3;
            double controlY2 = mY - 2 * (mY - controlY) / 3;
            mContent.Bezier(controlX1, controlY1, controlX2, controlY2, mX, mY);
            mConstructor.AddPoint(mX, mY);
            mConstructor.AddPoint(controlX1, controlY1);
            mConstructor.AddPoint(controlX2, controlY2);
        }

        private void SmoothQuadRelative()
        {
            double reflX;
            double reflY;
            // As with S, the implied control point mirrors the last one only after q, Q, t or T.
            // Otherwise it equals the current point, which makes the segment straight.
            if (mLastCommand == 'q' || mLastCommand == 'Q' || mLastCommand == 't' || mLastCommand == 'T')
            {
                reflX = mX + mReflectX;
                reflY = mY + mReflectY;
            }
            else
            {
                reflX = mX;
                reflY = mY;
            }

            double startX = mX;
            double startY = mY;
            mX = mX + ReadNumber();
            mY = mY + ReadNumber();
            // The implied control point becomes the one that the next T mirrors.
            mReflectX = mX - reflX;
            mReflectY = mY - reflY;
            double controlX1 = startX - 2 * (startX - reflX) / 3;
            double controlY1 = startY - 2 * (startY - reflY) / 3;
            double controlX2 = mX - 2 * (mX - reflX) / 3;
            double controlY2 = mY - 2 * (mY - reflY) / 3;
            mContent.Bezier(controlX1, controlY1, controlX2, controlY2, mX, mY);
            mConstructor.AddPoint(mX, mY);
            mConstructor.AddPoint(controlX1, controlY1);
            mConstructor.AddPoint(controlX2, controlY2);
        }

        private void SmoothQuadAbsolute()
        {
            double reflX;
            double reflY;
            if (mLastCommand == 'q' || mLastCommand == 'Q' || mLastCommand == 't' || mLastCommand == 'T')
            {
                reflX = mX + mReflectX;
                reflY = mY + mReflectY;
            }
            else
            {
                reflX = mX;
                reflY = mY;
            }

            double startX = mX;
            double startY = mY;
            mX = ReadNumber();
            mY = ReadNumber();
            mReflectX = mX - reflX;
            mReflectY = mY - reflY;
            double controlX1 = startX - 2 * (startX - reflX) / 3;
            double controlY1 = startY - 2 * (startY - reflY) / 3;
            double controlX2 = mX - 2 * (mX - reflX) / 3;
            double controlY2 = mY - 2 * (mY - reflY) / 3;
            mContent.Bezier(controlX1, controlY1, controlX2, controlY2, mX, mY);
            mConstructor.AddPoint(mX, mY);
            mConstructor.AddPoint(controlX1, controlY1);
            mConstructor.AddPoint(controlX2, controlY2);
        }

        private void ArcRelative()
        {
            double rx = ReadNumber();
            double ry = ReadNumber();
            double rotation = ReadNumber();
            double largeArc = ReadNumber();
            double sweep = ReadNumber();
            double startX = mX;
            double startY = mY;
            // Only the endpoint is relative; the radii, rotation and flags are used as given.
            mX = mX + ReadNumber();
            mY = mY + ReadNumber();
            Arc(rx, ry, rotation, largeArc, sweep, mX, mY, startX, startY);
        }

        private void ArcAbsolute()
        {
            double rx = ReadNumber();
            double ry = ReadNumber();
            double rotation = ReadNumber();
            double largeArc = ReadNumber();
            double sweep = ReadNumber();
            double startX = mX;
            double startY = mY;
            mX = ReadNumber();
            mY = ReadNumber();
            Arc(rx, ry, rotation, largeArc, sweep, mX, mY, startX, startY);
        }

        /// <summary>
        /// Converts an SVG endpoint arc into center form and emits it as cubic Bezier pieces. The
        /// arc runs from x0,y0 to x,y and is given by its radii, a rotation in degrees and two
        /// flags. A zero radius gives a straight line instead. Any nonzero sweepFlag means the
        /// positive direction, and the two flags are compared for equality.
        /// </summary>
        public void Arc(double rx, double ry, double phi, double largeArcFlag, double sweepFlag, double x, double y, double x0, double y0)
        {
            rx = Math.Abs(rx);
            ry = Math.Abs(ry);
            if (rx == 0 || ry == 0)
            {
                mContent.Line(x, y);
                mConstructor.AddPoint(x, y);
                return;
            }

            double sinPhi = Math.Sin(phi * DegToRad);
            double cosPhi = Math.Cos(phi * DegToRad);
            double dx = (x0 - x) / 2;
            double dy = (y0 - y) / 2;
            double x1p = cosPhi * dx + sinPhi * dy;
            double y1p = -sinPhi * dx + cosPhi * dy;
            double rxSq = rx * rx;
            double rySq = ry * ry;
            double x1pSq = x1p * x1p;
            double y1pSq = y1p * y1p;
            // A lambda above 1 means the radii are too small to reach both endpoints, so both are
            // scaled by its square root. Radii of 1,1 with endpoints 4 apart give a lambda of 4
            // and radii of 2,2, which just span the gap.
            double lambda = (x1pSq / rxSq) + (y1pSq / rySq);
            if (lambda > 1)
            {
                rx *= Math.Sqrt(lambda);
                ry *= Math.Sqrt(lambda);
            }
            
            // This matrix rotates by minus phi and divides by the radii. That turns the ellipse
            // into a unit circle with the endpoints ux0,uy0 and ux1,uy1 on it.
            double a00 = cosPhi / rx;
            double a01 = sinPhi / rx;
            double a10 = -sinPhi / ry;
            double a11 = cosPhi / ry;
            double ux0 = a00 * x0 + a01 * y0;
            double uy0 = a10 * x0 + a11 * y0;
            double ux1 = a00 * x + a01 * y;
            double uy1 = a10 * x + a11 * y;
            double distSq = ((ux1 - ux0) * (ux1 - ux0) + (uy1 - uy0) * (uy1 - uy0));
            // The center sits on the chord's perpendicular, moved from the midpoint by factor
            // times the chord, which is sqrt(1 - d²/4) away. z is clamped at 0 so rounding cannot
            // produce a negative root when the points are a diameter apart.
            double z = (1 / distSq) - 0.25;
            if (z < 0)
                z = 0;
            double factor = Math.Sqrt(z);
            // Of the two possible centers, equal flags pick the one on the other side of the
            // chord.
            if (largeArcFlag == sweepFlag)
                factor = -factor;
            double cx = 0.5 * (ux0 + ux1) - factor * (uy1 - uy0);
            double cy = 0.5 * (uy0 + uy1) + factor * (ux1 - ux0);
            double theta0 = Math.Atan2(uy0 - cy, ux0 - cx);
            double sweep = Math.Atan2(uy1 - cy, ux1 - cx) - theta0;
            // The sweep is forced into the flag's direction by adding or subtracting a full turn.
            // It ends up positive when sweepFlag is nonzero and negative when it is zero.
            if (((sweep < 0) && (sweepFlag != 0)))
                sweep += 2.0 * Math.PI;
            else if (sweep > 0 && sweepFlag == 0)
                sweep -= 2.0 * Math.PI;

            // The sweep is split into equal pieces. The count is the sweep's size divided by this
            // constant, rounded up, so no piece is wider than that angle.
            int segments = (int)Math.Ceiling(Math.Abs(sweep / 1.5717963267948964));

            for (int i = 0; i < segments; i++)
                ArcFragment(cx, cy, theta0 + i * sweep / segments, theta0 + (i + 1) * sweep / segments, rx, ry, phi);
        }

        /// <summary>
        /// Approximates one piece of the unit circle, from angle th0 to th1, by a cubic whose
        /// handles lie t along the tangents, where t = 8/3·sin²(h/2)/sin(h) for the half-angle h.
        /// The three points are then mapped back through the rotation and the radii. The first
        /// Bezier argument is the first handle; the piece starts at the current point.
        /// </summary>
        private void ArcFragment(double cx, double cy, double th0, double th1, double rx, double ry, double xAxisRotation)
        {
            double sinRot = Math.Sin(xAxisRotation * DegToRad);
            double cosRot = Math.Cos(xAxisRotation * DegToRad);
            double m00 = cosRot * rx;
            double m01 = -sinRot * ry;
            double m10 = sinRot * rx;
            double m11 = cosRot * ry;
            double half = 0.5 * (th1 - th0);
            double t = 8.0 / 3.0 * Math.Sin(half * 0.5) * Math.Sin(half * 0.5) / Math.Sin(half);
            double p1x = cx + Math.Cos(th0) - t * Math.Sin(th0);
            double p1y = cy + Math.Sin(th0) + t * Math.Cos(th0);
            double p3x = cx + Math.Cos(th1);
            double p3y = cy + Math.Sin(th1);
            double p2x = p3x + t * Math.Sin(th1);
            double p2y = p3y - t * Math.Cos(th1);
            double x = m00 * p1x + m01 * p1y;
            double y = m10 * p1x + m11 * p1y;
            double controlX = m00 * p2x + m01 * p2y;
            double controlY = m10 * p2x + m11 * p2y;
            double endX = m00 * p3x + m01 * p3y;
            double endY = m10 * p3x + m11 * p3y;
            mContent.Bezier(x, y, controlX, controlY, endX, endY);
            mConstructor.AddPoint(x, y);
            mConstructor.AddPoint(controlX, controlY);
            mConstructor.AddPoint(endX, endY);
        }

        private void ClosePath()
        {
            ReturnToSubpathStart();
            // Steps past the z itself, because a close takes no numbers.
            mPos++;
            mContent.Close();
        }
    }
}
