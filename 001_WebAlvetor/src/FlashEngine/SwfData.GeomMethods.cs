/*
 * Native methods of the script classes Point, Matrix and ColorTransform. Each instance method
 * first checks that the object it is called on has the expected type and pushes undefined when it
 * does not. Arguments are read through GetPoint and GetNumber, which return a non-null value only
 * on error. Callers pass such an error to context.PushUndefinedIfSilent and return what it gives,
 * and chained reads use ?? so that a later argument is read only after the earlier ones succeeded.
 * Most methods push a new point, while normalize and offset change the receiver and push
 * undefined. The static Point functions are added to GlobalObject.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	abstract partial class SwfData
	{
		public partial class Flash_Geom_Point
		{
			/// <summary>
			/// The argument at i as a point, or null when it is none.
			/// </summary>
			internal static SwfData GetPoint(SwfContext context, ref CallArgs args, uint i, out Flash_Geom_Point point)
			{
				// A missing argument and an argument that is not a point both leave point null
				// with no error, so callers must check the point as well as the error.
				point = null;
				if (args.Length <= i)
					return null;
				SwfData error = args.Get(context, i, out SwfData value);
				point = value as Flash_Geom_Point;
				return error;
			}

			internal static SwfData GetNumber(SwfContext context, ref CallArgs args, uint i, out double number)
			{
				// A missing argument yields the number that undefined converts to, not zero.
				number = Undefined.Instance.ToDouble(context.GlobalObject);
				if (args.Length <= i)
					return null;
				// The conversion runs only when reading the argument gave no error.
				return args.Get(context, i, out SwfData value) ?? value.ToDouble(context, out number);
			}

			// The point methods; each works on the point it is called on and gives undefined on
			// any other object.

			static SwfData GetLength(SwfContext context, ref CallArgs args)
			{
				// For example, (3, 4) gives 5.
				return args.Object is Flash_Geom_Point p ? context.Push(Math.Sqrt(p.X * p.X + p.Y * p.Y)) : context.PushUndefined();
			}

			static SwfData CallClone(SwfContext context, ref CallArgs args)
			{
				// The clone is a new object, so later changes to it leave the original as it was.
				return args.Object is Flash_Geom_Point p ? context.Push(new Flash_Geom_Point(context.GlobalObject, p.X, p.Y)) : context.PushUndefined();
			}

			static SwfData CallToString(SwfContext context, ref CallArgs args)
			{
				return args.Object is Flash_Geom_Point p ? context.Push("(x=" + SwfContext._ToString(p.X) + ", y=" + SwfContext._ToString(p.Y) + ")") : context.PushUndefined();
			}

			static SwfData CallAdd(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is Flash_Geom_Point p))
					return context.PushUndefined();
				SwfData error = GetPoint(context, ref args, 0, out Flash_Geom_Point q);
				// A missing or non-point argument gives undefined; when PushUndefinedIfSilent
				// gives null, undefined is pushed instead.
				if (error != null || q == null)
					return context.PushUndefinedIfSilent(error) ?? context.PushUndefined();
				return context.Push(new Flash_Geom_Point(context.GlobalObject, p.X + q.X, p.Y + q.Y));
			}

			static SwfData CallSubtract(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is Flash_Geom_Point p))
					return context.PushUndefined();
				SwfData error = GetPoint(context, ref args, 0, out Flash_Geom_Point q);
				if (error != null || q == null)
					return context.PushUndefinedIfSilent(error) ?? context.PushUndefined();
				return context.Push(new Flash_Geom_Point(context.GlobalObject, p.X - q.X, p.Y - q.Y));
			}

			static SwfData CallEquals(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is Flash_Geom_Point p))
					return context.PushUndefined();
				SwfData error = GetPoint(context, ref args, 0, out Flash_Geom_Point q);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// Unlike add and subtract, a missing or non-point argument gives false rather than
				// undefined.
				return context.Push(q != null && p.X == q.X && p.Y == q.Y);
			}

			/// <summary>
			/// Scales the point to the given length, keeping its direction; a zero point stays.
			/// </summary>
			static SwfData CallNormalize(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is Flash_Geom_Point p))
					return context.PushUndefined();
				SwfData error = GetNumber(context, ref args, 0, out double length);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// For example, (3, 4) with length 10 has current length 5, so both coordinates are
				// scaled by 2, giving (6, 8).
				double current = Math.Sqrt(p.X * p.X + p.Y * p.Y);
				// Skipping the zero point avoids dividing by zero, which would set both
				// coordinates to NaN.
				if (current > 0)
				{
					p.X *= length / current;
					p.Y *= length / current;
				}
				return context.PushUndefined();
			}

			static SwfData CallOffset(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is Flash_Geom_Point p))
					return context.PushUndefined();
				// dy needs a value before the call because ?? skips the second read when the first
				// one fails.
				double dy = 0;
				SwfData error = GetNumber(context, ref args, 0, out double dx) ?? GetNumber(context, ref args, 1, out dy);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// The receiver itself is moved; no new point is made.
				p.X += dx;
				p.Y += dy;
				return context.PushUndefined();
			}
		}

		public sealed partial class GlobalObject
		{
			/// <summary>
			/// Point.distance(p1, p2): the distance between two points.
			/// </summary>
			static SwfData distance(SwfContext context, ref CallArgs args)
			{
				// q is assigned beforehand because ?? may skip the second read.
				Flash_Geom_Point q = null;
				SwfData error = Flash_Geom_Point.GetPoint(context, ref args, 0, out Flash_Geom_Point p) ?? Flash_Geom_Point.GetPoint(context, ref args, 1, out q);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// A missing or non-point argument gives undefined rather than a distance.
				if (p == null || q == null)
					return context.PushUndefined();
				// For example, (0, 0) and (3, 4) give 5.
				return context.Push(Math.Sqrt((p.X - q.X) * (p.X - q.X) + (p.Y - q.Y) * (p.Y - q.Y)));
			}

			/// <summary>
			/// Point.interpolate(p1, p2, f): the point f of the way from p2 to p1.
			/// </summary>
			static SwfData interpolate(SwfContext context, ref CallArgs args)
			{
				Flash_Geom_Point q = null;
				double f = 0;
				SwfData error = Flash_Geom_Point.GetPoint(context, ref args, 0, out Flash_Geom_Point p) ?? Flash_Geom_Point.GetPoint(context, ref args, 1, out q) ?? Flash_Geom_Point.GetNumber(context, ref args, 2, out f);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				if (p == null || q == null)
					return context.PushUndefined();
				// f = 1 gives p and f = 0 gives q; for example p = (10, 0), q = (0, 0) and f =
				// 0.25 give (2.5, 0).
				return context.Push(new Flash_Geom_Point(context.GlobalObject, q.X + f * (p.X - q.X), q.Y + f * (p.Y - q.Y)));
			}

			/// <summary>
			/// Point.polar(length, angle): the point at that length and angle (in radians).
			/// </summary>
			static SwfData polar(SwfContext context, ref CallArgs args)
			{
				double angle = 0;
				SwfData error = Flash_Geom_Point.GetNumber(context, ref args, 0, out double length) ?? Flash_Geom_Point.GetNumber(context, ref args, 1, out angle);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// For example, length 2 and angle 0 give (2, 0).
				return context.Push(new Flash_Geom_Point(context.GlobalObject, length * Math.Cos(angle), length * Math.Sin(angle)));
			}
		}

		public partial class Flash_Geom_Matrix
		{
			static SwfData CallClone(SwfContext context, ref CallArgs args)
			{
				// All six matrix values are copied into a new matrix.
				return args.Object is Flash_Geom_Matrix m ? context.Push(new Flash_Geom_Matrix(context.GlobalObject, m.aa, m.bb, m.cc, m.dd, m.tx, m.ty)) : context.PushUndefined();
			}

			/// <summary>
			/// The point mapped by the matrix.
			/// </summary>
			static SwfData CallTransformPoint(SwfContext context, ref CallArgs args)
			{
				return Transform(context, ref args, true);
			}

			/// <summary>
			/// The point mapped by the matrix without its translation.
			/// </summary>
			static SwfData CallDeltaTransformPoint(SwfContext context, ref CallArgs args)
			{
				return Transform(context, ref args, false);
			}

			static SwfData Transform(SwfContext context, ref CallArgs args, bool translate)
			{
				if (!(args.Object is Flash_Geom_Matrix m))
					return context.PushUndefined();
				SwfData error = Flash_Geom_Point.GetPoint(context, ref args, 0, out Flash_Geom_Point p);
				if (error != null || p == null)
					return context.PushUndefinedIfSilent(error) ?? context.PushUndefined();
				// For example, aa = 2, dd = 3, bb = cc = 0, tx = 5, ty = 0 map (1, 1) to (7, 3);
				// without translation the result is (2, 3).
				double x = m.aa * p.X + m.cc * p.Y + (translate ? m.tx : 0.0);
				double y = m.bb * p.X + m.dd * p.Y + (translate ? m.ty : 0.0);
				return context.Push(new Flash_Geom_Point(context.GlobalObject, x, y));
			}
		}

		public partial class Flash_Geom_ColorTransform
		{
			static SwfData CallClone(SwfContext context, ref CallArgs args)
			{
				if (!(args.Object is Flash_Geom_ColorTransform t))
					return context.PushUndefined();
				// The four multipliers and four offsets are copied into a new transform, so
				// changes to the clone leave t as it was.
				var clone = new Flash_Geom_ColorTransform(context.GlobalObject)
				{
					M00 = t.M00, M11 = t.M11, M22 = t.M22, M33 = t.M33,
					M40 = t.M40, M41 = t.M41, M42 = t.M42, M43 = t.M43
				};
				return context.Push(clone);
			}
		}
	}
}
