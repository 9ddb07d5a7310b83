/*
 * Script accessors and methods of the geometry Rectangle prototype, all working on the fields xx,
 * yy, ww and hh of the rectangle in args.Object. Most methods pass a lambda to one of four
 * helpers: Get and Set for single numbers, GetPoint and SetPoint for pairs. Each helper checks the
 * receiver's type, reads the argument and applies the lambda. Numbers and points are read through
 * Flash_Geom_Point.GetNumber and GetPoint, and rectangles through GetRectangle. A failed read
 * leaves the rectangle unchanged and goes to PushUndefinedIfSilent, and methods that give a
 * rectangle build a new one through New.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal abstract partial class SwfData : SwfFreeData {

		public partial class Flash_Geom_Rectangle {

			internal sealed partial class RectanglePrototype {

				// The accessors and methods work on the rectangle they are called on and give
				// undefined on any other object.

				static SwfData Get(SwfContext context, ref CallArgs args, Func<Flash_Geom_Rectangle, double> get) {
					// The lambda runs only on a real rectangle; any other receiver, including none
					// at all, gives undefined.
					return args.Object is Flash_Geom_Rectangle r ? context.Push(get(r)) : context.PushUndefined();
				}

				static SwfData Set(SwfContext context, ref CallArgs args, Action<Flash_Geom_Rectangle, double> set) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					SwfData error = Flash_Geom_Point.GetNumber(context, ref args, 0, out double v);
					// The field is written only when the argument was read without error.
					if(error == null)
						set(r, v);
					return context.PushUndefinedIfSilent(error);
				}

				static SwfData GetPoint(SwfContext context, ref CallArgs args, Func<Flash_Geom_Rectangle, (double, double)> get) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					(double x, double y) = get(r);
					// The pair is copied into a new point, so changing that point does not change
					// the rectangle.
					return context.Push(new Flash_Geom_Point(context.GlobalObject, x, y));
				}

				static SwfData SetPoint(SwfContext context, ref CallArgs args, Action<Flash_Geom_Rectangle, Flash_Geom_Point> set) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					SwfData error = Flash_Geom_Point.GetPoint(context, ref args, 0, out Flash_Geom_Point p);
					// A failed read, or no point, leaves the rectangle as it is.
					if(error == null && p != null)
						set(r, p);
					return context.PushUndefinedIfSilent(error);
				}

				/// <summary>
				/// The argument at i as a rectangle, or null when it is none.
				/// </summary>
				static SwfData GetRectangle(SwfContext context, ref CallArgs args, uint i, out Flash_Geom_Rectangle rectangle) {
					rectangle = null;
					// A missing argument gives a null rectangle and no error; an argument of
					// another type also gives null, together with any error from Get.
					if(args.Length <= i)
						return null;
					SwfData error = args.Get(context, i, out SwfData value);
					rectangle = value as Flash_Geom_Rectangle;
					return error;
				}

				static SwfData New(SwfContext context, double x, double y, double width, double height) {
					return context.Push(new Flash_Geom_Rectangle(context.GlobalObject, x, y, width, height));
				}

				SwfData qvq(SwfContext context, ref CallArgs args) { return Get(context, ref args, r => r.xx); }
				SwfData qvr(SwfContext context, ref CallArgs args) { return Set(context, ref args, (r, v) => r.xx = v); }
				SwfData qvs(SwfContext context, ref CallArgs args) { return Get(context, ref args, r => r.yy); }
				SwfData qvt(SwfContext context, ref CallArgs args) { return Set(context, ref args, (r, v) => r.yy = v); }
				SwfData qvu(SwfContext context, ref CallArgs args) { return Get(context, ref args, r => r.ww); }
				SwfData qvv(SwfContext context, ref CallArgs args) { return Set(context, ref args, (r, v) => r.ww = v); }
				SwfData qvw(SwfContext context, ref CallArgs args) { return Get(context, ref args, r => r.hh); }
				SwfData qvx(SwfContext context, ref CallArgs args) { return Set(context, ref args, (r, v) => r.hh = v); }
				/// <summary>
				/// qvy and qwa read the same fields as qvq and qvs; only their setters differ.
				/// </summary>
				SwfData qvy(SwfContext context, ref CallArgs args) { return Get(context, ref args, r => r.xx); }
				/// <summary>
				/// Moves xx while keeping xx + ww fixed; ww is changed first, while xx is still
				/// old. With xx 10, ww 20 and v 4, ww becomes 26 and xx becomes 4, so the sum stays
				/// 30.
				/// </summary>
				SwfData qvz(SwfContext context, ref CallArgs args) { return Set(context, ref args, (r, v) => { r.ww += r.xx - v; r.xx = v; }); }
				SwfData qwa(SwfContext context, ref CallArgs args) { return Get(context, ref args, r => r.yy); }
				/// <summary>
				/// The same rule as qvz for yy and hh: yy moves to v and hh absorbs the difference.
				/// </summary>
				SwfData qwb(SwfContext context, ref CallArgs args) { return Set(context, ref args, (r, v) => { r.hh += r.yy - v; r.yy = v; }); }
				SwfData qwc(SwfContext context, ref CallArgs args) { return Get(context, ref args, r => r.xx + r.ww); }
				/// <summary>
				/// Sets ww so that xx + ww equals v and leaves xx as it is: xx 10 and v 25 give ww
				/// 15, and a v below xx gives a negative ww.
				/// </summary>
				SwfData qwd(SwfContext context, ref CallArgs args) { return Set(context, ref args, (r, v) => r.ww = v - r.xx); }
				SwfData qwe(SwfContext context, ref CallArgs args) { return Get(context, ref args, r => r.yy + r.hh); }
				SwfData qwf(SwfContext context, ref CallArgs args) { return Set(context, ref args, (r, v) => r.hh = v - r.yy); }
				SwfData qwg(SwfContext context, ref CallArgs args) { return GetPoint(context, ref args, r => (r.ww, r.hh)); }
				SwfData qwh(SwfContext context, ref CallArgs args) { return SetPoint(context, ref args, (r, p) => { r.ww = p.X; r.hh = p.Y; }); }
				SwfData qwi(SwfContext context, ref CallArgs args) { return GetPoint(context, ref args, r => (r.xx, r.yy)); }
				/// <summary>
				/// Moves xx and yy to the point while keeping xx + ww and yy + hh fixed; the widths
				/// are changed first, while xx and yy are still old.
				/// </summary>
				SwfData qwj(SwfContext context, ref CallArgs args) { return SetPoint(context, ref args, (r, p) => { r.ww += r.xx - p.X; r.hh += r.yy - p.Y; r.xx = p.X; r.yy = p.Y; }); }
				SwfData qwk(SwfContext context, ref CallArgs args) { return GetPoint(context, ref args, r => (r.xx + r.ww, r.yy + r.hh)); }
				/// <summary>
				/// Sets ww and hh so that xx + ww and yy + hh match the point, leaving xx and yy as
				/// they are.
				/// </summary>
				SwfData qwl(SwfContext context, ref CallArgs args) { return SetPoint(context, ref args, (r, p) => { r.ww = p.X - r.xx; r.hh = p.Y - r.yy; }); }

				SwfData qwm(SwfContext context, ref CallArgs args) {
					// The copy shares no state with the receiver.
					return args.Object is Flash_Geom_Rectangle r ? New(context, r.xx, r.yy, r.ww, r.hh) : context.PushUndefined();
				}

				SwfData qwn(SwfContext context, ref CallArgs args) {
					// The text lists xx, yy, ww and hh in that order, after the labels x=, y=, w=
					// and h=.
					return args.Object is Flash_Geom_Rectangle r ? context.Push("(x=" + SwfContext._ToString(r.xx) + ", y=" + SwfContext._ToString(r.yy) + ", w=" + SwfContext._ToString(r.ww) + ", h=" + SwfContext._ToString(r.hh) + ")") : context.PushUndefined();
				}

				SwfData qwo(SwfContext context, ref CallArgs args) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					double y = 0;
					// The second number is read only if the first was read without error.
					SwfData error = Flash_Geom_Point.GetNumber(context, ref args, 0, out double x) ?? Flash_Geom_Point.GetNumber(context, ref args, 1, out y);
					return error != null ? context.PushUndefinedIfSilent(error) : context.Push(r.ContainsPoint(x, y));
				}

				SwfData qwp(SwfContext context, ref CallArgs args) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					SwfData error = Flash_Geom_Point.GetPoint(context, ref args, 0, out Flash_Geom_Point p);
					// An argument that is not a point gives false rather than an error.
					return error != null ? context.PushUndefinedIfSilent(error) : context.Push(p != null && r.ContainsPoint(p.X, p.Y));
				}

				SwfData qwq(SwfContext context, ref CallArgs args) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					SwfData error = GetRectangle(context, ref args, 0, out Flash_Geom_Rectangle q);
					return error != null ? context.PushUndefinedIfSilent(error) : context.Push(q != null && r.ContainsRectangle(q.xx, q.yy, q.ww, q.hh));
				}

				SwfData qwr(SwfContext context, ref CallArgs args) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					SwfData error = GetRectangle(context, ref args, 0, out Flash_Geom_Rectangle q);
					// Each field is compared with ==, so a NaN in any field makes the rectangles
					// unequal.
					return error != null ? context.PushUndefinedIfSilent(error) : context.Push(q != null && r.xx == q.xx && r.yy == q.yy && r.ww == q.ww && r.hh == q.hh);
				}

				/// <summary>
				/// Grows the rectangle by dx on the left and right and by dy on the top and bottom.
				/// </summary>
				static void Inflate(Flash_Geom_Rectangle r, double dx, double dy) {
					// Each side moves out by the delta, so ww grows by twice it: xx 10 and ww 20
					// inflated by 5 give xx 5 and ww 30; negative deltas shrink the rectangle.
					r.xx -= dx;
					r.ww += 2 * dx;
					r.yy -= dy;
					r.hh += 2 * dy;
				}

				SwfData qws(SwfContext context, ref CallArgs args) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					double dy = 0;
					SwfData error = Flash_Geom_Point.GetNumber(context, ref args, 0, out double dx) ?? Flash_Geom_Point.GetNumber(context, ref args, 1, out dy);
					if(error == null)
						Inflate(r, dx, dy);
					return context.PushUndefinedIfSilent(error);
				}

				SwfData qwt(SwfContext context, ref CallArgs args) {
					// The point's X and Y serve as the two deltas for Inflate.
					return SetPoint(context, ref args, (r, p) => Inflate(r, p.X, p.Y));
				}

				SwfData qwu(SwfContext context, ref CallArgs args) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					SwfData error = GetRectangle(context, ref args, 0, out Flash_Geom_Rectangle q);
					if(error != null || q == null)
						return context.PushUndefinedIfSilent(error) ?? context.PushUndefined();
					double x = 0, width = 0, y = 0, height = 0;
					// The y spans are combined only if the x spans intersect; if either call
					// reports false, the result is an all-zero rectangle.
					if(!IntersectSpans(r.xx, r.ww, q.xx, q.ww, ref x, ref width) || !IntersectSpans(r.yy, r.hh, q.yy, q.hh, ref y, ref height))
						return New(context, 0, 0, 0, 0);
					return New(context, x, y, width, height);
				}

				SwfData qwv(SwfContext context, ref CallArgs args) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					SwfData error = GetRectangle(context, ref args, 0, out Flash_Geom_Rectangle q);
					// Both axes must report overlap through SpansIntersect; an argument that is
					// not a rectangle gives false.
					return error != null ? context.PushUndefinedIfSilent(error) : context.Push(q != null && SpansIntersect(r.xx, r.ww, q.xx, q.ww) && SpansIntersect(r.yy, r.hh, q.yy, q.hh));
				}

				SwfData qww(SwfContext context, ref CallArgs args) {
					// Writing it as !(ww > 0) makes a NaN size count as empty, along with zero and
					// negative sizes.
					return args.Object is Flash_Geom_Rectangle r ? context.Push(!(r.ww > 0) || !(r.hh > 0)) : context.PushUndefined();
				}

				SwfData qwx(SwfContext context, ref CallArgs args) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					double dy = 0;
					SwfData error = Flash_Geom_Point.GetNumber(context, ref args, 0, out double dx) ?? Flash_Geom_Point.GetNumber(context, ref args, 1, out dy);
					if(error == null) {
						r.xx += dx;
						r.yy += dy;
					}
					return context.PushUndefinedIfSilent(error);
				}

				SwfData qwy(SwfContext context, ref CallArgs args) {
					return SetPoint(context, ref args, (r, p) => { r.xx += p.X; r.yy += p.Y; });
				}

				SwfData qwz(SwfContext context, ref CallArgs args) {
					if(args.Object is Flash_Geom_Rectangle r)
						r.xx = r.yy = r.ww = r.hh = 0;
					return context.PushUndefined();
				}

				/// <summary>
				/// The smallest rectangle holding both; an empty one adds nothing.
				/// </summary>
				SwfData qxa(SwfContext context, ref CallArgs args) {
					if(!(args.Object is Flash_Geom_Rectangle r))
						return context.PushUndefined();
					SwfData error = GetRectangle(context, ref args, 0, out Flash_Geom_Rectangle q);
					if(error != null || q == null)
						return context.PushUndefinedIfSilent(error) ?? context.PushUndefined();
					// An empty argument gives a copy of the receiver, and an empty receiver gives
					// a copy of the argument, so UnionSpans only ever combines two non-empty
					// rectangles.
					if(!(q.ww > 0) || !(q.hh > 0))
						return New(context, r.xx, r.yy, r.ww, r.hh);
					if(!(r.ww > 0) || !(r.hh > 0))
						return New(context, q.xx, q.yy, q.ww, q.hh);
					double x = 0, width = 0, y = 0, height = 0;
					// Each axis is combined on its own: the x spans into x and width, the y spans
					// into y and height.
					UnionSpans(r.xx, r.ww, q.xx, q.ww, ref x, ref width);
					UnionSpans(r.yy, r.hh, q.yy, q.hh, ref y, ref height);
					return New(context, x, y, width, height);
				}
			}
		}
	}
}
