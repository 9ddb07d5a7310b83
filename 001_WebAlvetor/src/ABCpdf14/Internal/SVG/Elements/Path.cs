/*
 * Turns the d attribute of an SVG path into PDF path operators and a bounding box. Read stores the
 * raw string and any pathLength. ToPDF builds the path in a sub-content through ParsePath, then
 * applies the style and paints. ParsePath walks the string with the shared cursor mI and sends
 * each command to a handler. The handler reads its numbers through ParseDouble and updates fields
 * for the current point, the subpath start and the reflected control vector. A command that throws
 * is skipped by jumping to the next lower-case command letter, and parsing continues from there.
 */
using System;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal sealed class Path : Graphics
	{
		#region Constructor

		public Path(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			mElementType = "path";
			Read();
		}

		#endregion Constructor

		#region Fields

		/// <summary>
		/// Recreated for each ToPDF call. Every endpoint and Bezier control point drawn is added to
		/// it.
		/// </summary>
		private BBoxConstructor mBBoxConstructor;
		private PDFContent mPDFContent;
		/// <summary>
		/// The cursor into mPath is shared by ParsePath and ParseDouble. Handlers move it forward
		/// by consuming numbers, and ParsePath moves it over separators.
		/// </summary>
		private int mI;
		private string mPath;
		private LengthAttribute mPathLength;
		private double mCurrentPointX;
		private double mCurrentPointY;
		/// <summary>
		/// This holds a vector, not a point: the end point minus the last control point of the
		/// previous curve. Adding it to the current point gives the reflected control that S and T
		/// use.
		/// </summary>
		private double mLastQTPointX;
		private double mLastQTPointY;
		private bool mIsNewSubPath = true;
		private double mStartPointX;
		private double mStartPointY;
		/// <summary>
		/// When a command letter is dispatched, this holds the previous command letter. When a
		/// number is dispatched, it holds the current one.
		/// </summary>
		private char mLastCommand;

		#endregion Fields

		#region Methods

		public override void Read()
		{
			base.Read();
			if (mReader.HasAttributes)
			{
				SVGOptions options = this.SVGDoc.SVGOptions;
				string attribute = string.Empty;
				while (mReader.MoveToNextAttribute())
				{
					attribute = mReader.Value;
					string name = mReader.Name;
					if (!(name == "d"))
					{
						if (name == "pathLength")
						{
							mPathLength = LengthAttribute.Parse(attribute, options);
						}
					}
					else
					{
						mPath = attribute;
					}
				}
				// Returns the reader from the last attribute to the element, where it was before
				// the loop.
				mReader.MoveToElement();
			}
		}

		public override sealed void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
			SVGElement.ReparsedStyles oldStyles = (attributes == null) ? null : ReparseStyle(attributes);
			content.SaveState();
			// The path is written into a separate sub-content first, so the bounding box is known
			// before SetStyle runs and the geometry can be dropped when nothing is painted.
			mBBoxConstructor = new BBoxConstructor();
			PDFContent pDFContent = content.CreateSubContent();
			ParsePath(pDFContent);
			mBBox = mBBoxConstructor.BBox;
			Graphics.PaintOperation paintOperation = base.SetStyle(content);
			if (paintOperation != Graphics.PaintOperation.None)
			{
				content.AddContent(pDFContent);
			}
			Paint(content, paintOperation);
			if (oldStyles != null)
			{
				UndoReparseStyle(oldStyles);
			}
		}

		private void ParsePath(PDFContent pdfContent)
		{
			if (mPath == null)
			{
				return;
			}
			mPDFContent = pdfContent;
			// This is the last command letter seen. Its initial space is not a letter, so
			// mLastCommand keeps its prior value on the first character.
			char c = ' ';
			mI = 0;
			while (mI < mPath.Length)
			{
				char c2 = mPath[mI];
				// mLastCommand is taken from c before c is updated, which gives the one-step lag
				// described for mLastCommand.
				if (char.IsLetter(c))
				{
					mLastCommand = c;
				}
				if (char.IsLetter(c2))
				{
					c = c2;
				}
				// A number with no letter repeats the last command, as SVG's implicit repetition
				// requires, except that a repeated moveto becomes a lineto. In "M0 0 10 10", the
				// second pair draws a line to (10,10).
				if (char.IsDigit(c2) || c2 == '-' || c2 == '.' || c2 == '+')
				{
					if (mLastCommand != ' ')
					{
						char c3 = mLastCommand;
						if (c3 != 'M')
						{
							if (c3 != 'm')
							{
								c2 = mLastCommand;
							}
							else
							{
								c2 = 'l';
							}
						}
						else
						{
							c2 = 'L';
						}
					}
				}
				// i keeps the start position so the catch can make sure the cursor always moves
				// forward.
				int i = mI;
				try
				{
					switch (c2)
					{
					case 'm':
						RelativeMoveto();
						break;
					case 'M':
						AbsoluteMoveto();
						break;
					case 'l':
						RelativeLineto();
						break;
					case 'L':
						AbsoluteLineto();
						break;
					case 'h':
						RelativeHorizontalLineto();
						break;
					case 'H':
						AbsoluteHorizontalLineto();
						break;
					case 'v':
						RelativeVerticalLineto();
						break;
					case 'V':
						AbsoluteVerticalLineto();
						break;
					case 'c':
						RelativeBezier();
						break;
					case 'C':
						AbsoluteBezier();
						break;
					case 's':
						RelativeShorthandBezier();
						break;
					case 'S':
						AbsoluteShorthandBezier();
						break;
					case 'q':
						RelativeQuadraticBezier();
						break;
					case 'Q':
						AbsoluteQuadraticBezier();
						break;
					case 't':
						RelativeShorthandQuadraticBezier();
						break;
					case 'T':
						AbsoluteShorthandQuadraticBezier();
						break;
					case 'a':
						RelativeArc();
						break;
					case 'A':
						AbsoluteArc();
						break;
					case 'z':
					case 'Z':
						Closepath();
						break;
					case '\t':
					case '\n':
					case '\r':
					case ' ':
					case ',':
						// Separators are skipped one character at a time. Command handlers leave
						// mI on their letter, and ParseDouble skips it.
						mI++;
						break;
					default:
						// Any other character throws, which sends control into the catch below.
						throw PDFException.Create("SVGIllFormedPath");
					}
				}
				catch (Exception)
				{
					// The search looks only for lower-case command letters. If none is found, or
					// the match is not past i, parsing restarts one character after i, so the loop
					// always ends.
					mI = mPath.IndexOfAny("achlmqstvz".ToCharArray(), mI);
					if (mI <= i)
					{
						mI = i + 1;
					}
				}
			}
		}

		/// <summary>
		/// Scans one number starting at mI and leaves mI just after it. Any characters that cannot
		/// start a number, such as commas, spaces and the command letter, are skipped first.
		/// </summary>
		private double ParseDouble()
		{
			while (mI < mPath.Length && !char.IsDigit(mPath[mI]) && mPath[mI] != '-' && mPath[mI] != '.' && mPath[mI] != '+')
			{
				mI++;
			}
			int num = mI;
			if (num < mPath.Length && (mPath[num] == '+' || mPath[num] == '-'))
			{
				num++;
			}
			// The sign is consumed only at the start, so in "10-5" the digit run stops at '-' and
			// the next call reads -5.
			for (; num < mPath.Length && char.IsDigit(mPath[num]); num++)
			{
			}
			// Only one decimal point is accepted, so ".5.5" is read as 0.5 and then 0.5.
			if (num < mPath.Length && mPath[num] == '.')
			{
				num++;
				for (; num < mPath.Length && char.IsDigit(mPath[num]); num++)
				{
				}
			}
			if (num < mPath.Length && (mPath[num] == 'e' || mPath[num] == 'E'))
			{
				num++;
				if (num < mPath.Length && (mPath[num] == '+' || mPath[num] == '-'))
				{
					num++;
				}
				for (; num < mPath.Length && char.IsDigit(mPath[num]); num++)
				{
				}
			}
			if (mPath.Length == mI && num > mI)
			{
				throw PDFException.Create("SVGIllFormedPath");
			}
			// The invariant culture keeps '.' as the decimal point in every locale. An empty
			// substring at the end of the string makes double.Parse throw, and ParsePath catches
			// it.
			double result = double.Parse(mPath.Substring(mI, num - mI), NumberFormatInfo.InvariantInfo);
			mI = num;
			return result;
		}

		/// <summary>
		/// Records the current point as the subpath start only once per subpath, so only the first
		/// point after a moveto counts.
		/// </summary>
		private void SaveLastPoint()
		{
			if (mIsNewSubPath)
			{
				mStartPointX = mCurrentPointX;
				mStartPointY = mCurrentPointY;
				mIsNewSubPath = false;
			}
		}

		/// <summary>
		/// After a close, the current point goes back to the subpath start, and the next move will
		/// record a new start.
		/// </summary>
		private void ResetLastPoint()
		{
			mIsNewSubPath = true;
			mCurrentPointX = mStartPointX;
			mCurrentPointY = mStartPointY;
		}

		private void RelativeMoveto()
		{
			mCurrentPointX += ParseDouble();
			mCurrentPointY += ParseDouble();
			// Setting the flag before SaveLastPoint makes every moveto, including the repeated
			// pairs after it, record its point as the new subpath start.
			mIsNewSubPath = true;
			mPDFContent.Move(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
			SaveLastPoint();
		}

		private void AbsoluteMoveto()
		{
			mCurrentPointX = ParseDouble();
			mCurrentPointY = ParseDouble();
			mIsNewSubPath = true;
			mPDFContent.Move(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
			SaveLastPoint();
		}

		private void RelativeLineto()
		{
			mCurrentPointX += ParseDouble();
			mCurrentPointY += ParseDouble();
			mPDFContent.Line(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
		}

		private void AbsoluteLineto()
		{
			mCurrentPointX = ParseDouble();
			mCurrentPointY = ParseDouble();
			mPDFContent.Line(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
		}

		private void RelativeHorizontalLineto()
		{
			mCurrentPointX += ParseDouble();
			mPDFContent.Line(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
		}

		private void AbsoluteHorizontalLineto()
		{
			mCurrentPointX = ParseDouble();
			mPDFContent.Line(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
		}

		private void RelativeVerticalLineto()
		{
			mCurrentPointY += ParseDouble();
			mPDFContent.Line(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
		}

		private void AbsoluteVerticalLineto()
		{
			mCurrentPointY = ParseDouble();
			mPDFContent.Line(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
		}

		private void RelativeBezier()
		{
			double num = mCurrentPointX + ParseDouble();
			double num2 = mCurrentPointY + ParseDouble();
			double num3 = mCurrentPointX + ParseDouble();
			double num4 = mCurrentPointY + ParseDouble();
			mCurrentPointX += ParseDouble();
			mCurrentPointY += ParseDouble();
			// Stores the end point minus the second control point, so a following S can mirror
			// that control point about the new current point.
			mLastQTPointX = mCurrentPointX - num3;
			mLastQTPointY = mCurrentPointY - num4;
			mPDFContent.Bezier(num, num2, num3, num4, mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(num, num2);
			mBBoxConstructor.AddPoint(num3, num4);
		}

		private void AbsoluteBezier()
		{
			double num = ParseDouble();
			double num2 = ParseDouble();
			double num3 = ParseDouble();
			double num4 = ParseDouble();
			mCurrentPointX = ParseDouble();
			mCurrentPointY = ParseDouble();
			mLastQTPointX = mCurrentPointX - num3;
			mLastQTPointY = mCurrentPointY - num4;
			mPDFContent.Bezier(num, num2, num3, num4, mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(num, num2);
			mBBoxConstructor.AddPoint(num3, num4);
		}

		private void RelativeShorthandBezier()
		{
			double x;
			double y;
			// As in SVG, reflection applies only after a cubic command. Otherwise the first
			// control point is the current point.
			if (mLastCommand == 'c' || mLastCommand == 'C' || mLastCommand == 's' || mLastCommand == 'S')
			{
				x = mCurrentPointX + mLastQTPointX;
				y = mCurrentPointY + mLastQTPointY;
			}
			else
			{
				x = mCurrentPointX;
				y = mCurrentPointY;
			}
			double num = mCurrentPointX + ParseDouble();
			double num2 = mCurrentPointY + ParseDouble();
			mCurrentPointX += ParseDouble();
			mCurrentPointY += ParseDouble();
			mLastQTPointX = mCurrentPointX - num;
			mLastQTPointY = mCurrentPointY - num2;
			mPDFContent.Bezier(x, y, num, num2, mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(x, y);
			mBBoxConstructor.AddPoint(num, num2);
		}

		private void AbsoluteShorthandBezier()
		{
			double x;
			double y;
			if (mLastCommand == 'c' || mLastCommand == 'C' || mLastCommand == 's' || mLastCommand == 'S')
			{
				x = mCurrentPointX + mLastQTPointX;
				y = mCurrentPointY + mLastQTPointY;
			}
			else
			{
				x = mCurrentPointX;
				y = mCurrentPointY;
			}
			double num = ParseDouble();
			double num2 = ParseDouble();
			mCurrentPointX = ParseDouble();
			mCurrentPointY = ParseDouble();
			mLastQTPointX = mCurrentPointX - num;
			mLastQTPointY = mCurrentPointY - num2;
			mPDFContent.Bezier(x, y, num, num2, mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(x, y);
			mBBoxConstructor.AddPoint(num, num2);
		}

		private void RelativeQuadraticBezier()
		{
			double x = mCurrentPointX;
			double y = mCurrentPointY;
			double num = mCurrentPointX + ParseDouble();
			double num2 = mCurrentPointY + ParseDouble();
			mCurrentPointX += ParseDouble();
			mCurrentPointY += ParseDouble();
			mLastQTPointX = mCurrentPointX - num;
			mLastQTPointY = mCurrentPointY - num2;
			// Converts the quadratic curve to a cubic one: each cubic control point lies
			// two-thirds of the way from an end toward the quadratic control. For start (0,0),
			// control (3,3) and end (6,0), this gives (2,2) and (4,2).
			double x2 = x - 2.0 * (x - num) / 3.0;
			double y2 = y - 2.0 * (y - num2) / 3.0;
			double x3 = mCurrentPointX - 2.0 * (mCurrentPointX - num) / 3.0;
			double y3 = mCurrentPointY - 2.0 * (mCurrentPointY - num2) / 3.0;
			mPDFContent.Bezier(x2, y2, x3, y3, mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(x2, y2);
			mBBoxConstructor.AddPoint(x3, y3);
		}

		private void AbsoluteQuadraticBezier()
		{
			double x = mCurrentPointX;
			double y = mCurrentPointY;
			double num = ParseDouble();
			double num2 = ParseDouble();
			mCurrentPointX = ParseDouble();
			mCurrentPointY = ParseDouble();
			mLastQTPointX = mCurrentPointX - num;
			mLastQTPointY = mCurrentPointY - num2;
			double x2 = x - 2.0 * (x - num) / 3.0;
			double y2 = y - 2.0 * (y - num2) / 3.0;
			double x3 = mCurrentPointX - 2.0 * (mCurrentPointX - num) / 3.0;
			double y3 = mCurrentPointY - 2.0 * (mCurrentPointY - num2) / 3.0;
			mPDFContent.Bezier(x2, y2, x3, y3, mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(x2, y2);
			mBBoxConstructor.AddPoint(x3, y3);
		}

		private void RelativeShorthandQuadraticBezier()
		{
			double x;
			double y;
			// Reflection applies only after a quadratic command; otherwise the implied control
			// point is the current point. Here x,y is the quadratic control, not a vector.
			if (mLastCommand == 'q' || mLastCommand == 'Q' || mLastCommand == 't' || mLastCommand == 'T')
			{
				x = mCurrentPointX + mLastQTPointX;
				y = mCurrentPointY + mLastQTPointY;
			}
			else
			{
				x = mCurrentPointX;
				y = mCurrentPointY;
			}
			double x2 = mCurrentPointX;
			double y2 = mCurrentPointY;
			mCurrentPointX += ParseDouble();
			mCurrentPointY += ParseDouble();
			// The stored vector is the end minus this segment's control point, which is what a
			// chained T reflects.
			mLastQTPointX = mCurrentPointX - x;
			mLastQTPointY = mCurrentPointY - y;
			double x3 = x2 - 2.0 * (x2 - x) / 3.0;
			double y3 = y2 - 2.0 * (y2 - y) / 3.0;
			double x4 = mCurrentPointX - 2.0 * (mCurrentPointX - x) / 3.0;
			double y4 = mCurrentPointY - 2.0 * (mCurrentPointY - y) / 3.0;
			mPDFContent.Bezier(x3, y3, x4, y4, mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(x3, y3);
			mBBoxConstructor.AddPoint(x4, y4);
		}

		private void AbsoluteShorthandQuadraticBezier()
		{
			double x;
			double y;
			if (mLastCommand == 'q' || mLastCommand == 'Q' || mLastCommand == 't' || mLastCommand == 'T')
			{
				x = mCurrentPointX + mLastQTPointX;
				y = mCurrentPointY + mLastQTPointY;
			}
			else
			{
				x = mCurrentPointX;
				y = mCurrentPointY;
			}
			double x2 = mCurrentPointX;
			double y2 = mCurrentPointY;
			mCurrentPointX = ParseDouble();
			mCurrentPointY = ParseDouble();
			mLastQTPointX = mCurrentPointX - x;
			mLastQTPointY = mCurrentPointY - y;
			double x3 = x2 - 2.0 * (x2 - x) / 3.0;
			double y3 = y2 - 2.0 * (y2 - y) / 3.0;
			double x4 = mCurrentPointX - 2.0 * (mCurrentPointX - x) / 3.0;
			double y4 = mCurrentPointY - 2.0 * (mCurrentPointY - y) / 3.0;
			mPDFContent.Bezier(x3, y3, x4, y4, mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(mCurrentPointX, mCurrentPointY);
			mBBoxConstructor.AddPoint(x3, y3);
			mBBoxConstructor.AddPoint(x4, y4);
		}

		private void RelativeArc()
		{
			double rx = ParseDouble();
			double ry = ParseDouble();
			double xAxisRotation = ParseDouble();
			// Both flags are read as numbers. Arc compares them with each other and with 0.0
			// instead of converting them to booleans.
			double largeArcFlag = ParseDouble();
			double sweepFlag = ParseDouble();
			double curx = mCurrentPointX;
			double cury = mCurrentPointY;
			mCurrentPointX += ParseDouble();
			mCurrentPointY += ParseDouble();
			Arc(rx, ry, xAxisRotation, largeArcFlag, sweepFlag, mCurrentPointX, mCurrentPointY, curx, cury);
		}

		private void AbsoluteArc()
		{
			double rx = ParseDouble();
			double ry = ParseDouble();
			double xAxisRotation = ParseDouble();
			double largeArcFlag = ParseDouble();
			double sweepFlag = ParseDouble();
			double curx = mCurrentPointX;
			double cury = mCurrentPointY;
			mCurrentPointX = ParseDouble();
			mCurrentPointY = ParseDouble();
			Arc(rx, ry, xAxisRotation, largeArcFlag, sweepFlag, mCurrentPointX, mCurrentPointY, curx, cury);
		}

		/// <summary>
		/// Converts an SVG endpoint arc to its centre form and draws it as cubic Beziers. Both
		/// endpoints are mapped into a space where the ellipse becomes a unit circle. The centre is
		/// found there, and the sweep is split into segments of about a quarter turn or less. The
		/// current point has already been moved to x,y by the caller.
		/// </summary>
		public void Arc(double rx, double ry, double xAxisRotation, double largeArcFlag, double sweepFlag, double x, double y, double curx, double cury)
		{
			rx = System.Math.Abs(rx);
			ry = System.Math.Abs(ry);
			// With a zero radius the arc becomes a straight line to the endpoint.
			if (rx == 0.0 || ry == 0.0)
			{
				mPDFContent.Line(x, y);
				mBBoxConstructor.AddPoint(x, y);
				return;
			}
			double num = System.Math.Sin(xAxisRotation * 0.017453292519943295);
			double num2 = System.Math.Cos(xAxisRotation * 0.017453292519943295);
			// The half-difference of the endpoints, rotated by -xAxisRotation, is used to check
			// whether the radii are large enough.
			double num3 = (curx - x) / 2.0;
			double num4 = (cury - y) / 2.0;
			double num5 = num2 * num3 + num * num4;
			double num6 = -num * num3 + num2 * num4;
			double num7 = rx * rx;
			double num8 = ry * ry;
			double num9 = num5 * num5;
			double num10 = num6 * num6;
			double num11 = num9 / num7 + num10 / num8;
			// If the radii are too small to join the two endpoints, both are scaled up by the same
			// factor until the ellipse just fits.
			if (num11 > 1.0)
			{
				rx *= System.Math.Sqrt(num11);
				ry *= System.Math.Sqrt(num11);
			}
			// This matrix rotates by -xAxisRotation and divides by the radii, so the ellipse maps
			// to a unit circle.
			double num12 = num2 / rx;
			double num13 = num / rx;
			double num14 = -num / ry;
			double num15 = num2 / ry;
			double num16 = num12 * curx + num13 * cury;
			double num17 = num14 * curx + num15 * cury;
			double num18 = num12 * x + num13 * y;
			double num19 = num14 * x + num15 * y;
			double num20 = (num18 - num16) * (num18 - num16) + (num19 - num17) * (num19 - num17);
			// In unit space, the centre lies on the perpendicular bisector at distance sqrt(1/d² -
			// 1/4) from the midpoint, where d² is the squared chord length. Rounding may make the
			// value slightly negative, so it is clamped to 0.
			double num21 = 1.0 / num20 - 0.25;
			if (num21 < 0.0)
			{
				num21 = 0.0;
			}
			double num22 = System.Math.Sqrt(num21);
			// The flags choose which of the two possible centres to use.
			if (sweepFlag == largeArcFlag)
			{
				num22 = -num22;
			}
			double num23 = 0.5 * (num16 + num18) - num22 * (num19 - num17);
			double num24 = 0.5 * (num17 + num19) + num22 * (num18 - num16);
			double num25 = System.Math.Atan2(num17 - num24, num16 - num23);
			double a = System.Math.Atan2(num19 - num24, num18 - num23) - num25;
			// The sweep is forced to be positive when sweepFlag is set and negative when it is 0,
			// adding or subtracting a full turn as needed.
			if (a < 0.0 && sweepFlag != 0.0)
			{
				a += 6.283185307179586;
			}
			else if (a > 0.0 && sweepFlag == 0.0)
			{
				a -= 6.283185307179586;
			}
			// For example, a half turn of π gives 2 segments, and three quarters of a turn gives
			// 3.
			int num26 = (int)System.Math.Ceiling(System.Math.Abs(a / 1.5717963267948964));
			for (int i = 0; i < num26; i++)
			{
				DrawArcSegment(num23, num24, num25 + i * a / num26, num25 + (i + 1) * a / num26, rx, ry, xAxisRotation);
			}
		}

		/// <summary>
		/// Draws one unit-circle arc from angle th0 to angle th1 as a single cubic. The centre and
		/// the tangent control points are computed in unit space, then mapped back through rotation
		/// by phi and scaling by rx and ry.
		/// </summary>
		private void DrawArcSegment(double xc, double yc, double th0, double th1, double rx, double ry, double phi)
		{
			double num = System.Math.Sin(phi * 0.017453292519943295);
			double num2 = System.Math.Cos(phi * 0.017453292519943295);
			double num3 = num2 * rx;
			double num4 = -num * ry;
			double num5 = num * rx;
			double num6 = num2 * ry;
			double num7 = 0.5 * (th1 - th0);
			// This factor equals (4/3)·tan(Δ/4), where Δ = th1 - th0, and sets the length of each
			// control handle along the tangent. For a quarter turn it is about 0.552.
			double num8 = 2.6666666666666665 * System.Math.Sin(num7 * 0.5) * System.Math.Sin(num7 * 0.5) / System.Math.Sin(num7);
			double num9 = xc + System.Math.Cos(th0) - num8 * System.Math.Sin(th0);
			double num10 = yc + System.Math.Sin(th0) + num8 * System.Math.Cos(th0);
			double num11 = xc + System.Math.Cos(th1);
			double num12 = yc + System.Math.Sin(th1);
			double num13 = num11 + num8 * System.Math.Sin(th1);
			double num14 = num12 - num8 * System.Math.Cos(th1);
			// This matrix rotates by phi and scales by rx and ry, undoing the unit-circle mapping.
			// It is applied to centre and offset together, so the centre is mapped as well.
			double num15 = num3 * num9 + num4 * num10;
			double num16 = num5 * num9 + num6 * num10;
			double num17 = num3 * num13 + num4 * num14;
			double num18 = num5 * num13 + num6 * num14;
			double num19 = num3 * num11 + num4 * num12;
			double num20 = num5 * num11 + num6 * num12;
			mPDFContent.Bezier(num15, num16, num17, num18, num19, num20);
			mBBoxConstructor.AddPoint(num15, num16);
			mBBoxConstructor.AddPoint(num17, num18);
			mBBoxConstructor.AddPoint(num19, num20);
		}

		private void Closepath()
		{
			ResetLastPoint();
			// Close reads no numbers, so it must move the cursor past its own letter itself.
			mI++;
			mPDFContent.Close();
		}

		#endregion Methods
	}
}
