/*
 * Adds rectangle geometry checks and one-axis span arithmetic to Flash_Geom_Rectangle, and builds
 * the RectanglePrototype object that exposes the rectangle's members to scripts. The containment
 * tests compare arguments against the instance's xx, yy, ww and hh fields. The static span helpers
 * each work on a single axis, given as a start and a length, and return results through ref
 * parameters. The prototype's constructor registers every script-visible member by name through
 * AddProperty.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;







namespace WebAlvetor.FlashEngine {
	internal abstract partial class SwfData : SwfFreeData {

		public partial class Flash_Geom_Rectangle : SwfData.Object {

			/// <summary>
			/// The result is typed as the base class but is always a RectanglePrototype. That
			/// constructor passes objectPrototype upward and null as the base constructor's third
			/// argument.
			/// </summary>
			public static Flash_Geom_Rectangle NewRectanglePrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) {
				return new RectanglePrototype(info, funcPrototype, objectPrototype);
			}

			/// <summary>
			/// Half-open test: x equal to xx counts as inside, while x equal to xx + ww does not.
			/// For example, with xx = 0 and ww = 10, x = 0 is inside and x = 10 is outside. A ww or
			/// hh that is not positive, including NaN, makes every point fail.
			/// </summary>
			private bool ContainsPoint(double x, double y) {
				return this.ww > 0 && x >= this.xx && x < this.xx + this.ww && this.hh > 0 && y >= this.yy && y < this.yy + this.hh;
			}

			private bool ContainsRectangle(double x, double y, double width, double height) {
				// When ww is positive, the horizontal fit is closed, so a span ending exactly at
				// xx + ww still fits. With xx = 0 and ww = 10, x = 2 with width 8 fits (2 + 8 =
				// 10), but width 9 fails. When ww is not positive, only a non-positive width at
				// the same x passes.
				if(this.ww > 0 ? !(width > 0 && x >= this.xx && x + width <= this.xx + this.ww) : width > 0 || x != this.xx) {
					return false;
				}
				// The vertical axis follows the same rule: a non-positive hh is matched only by a
				// non-positive height at an identical y.
				if(!(this.hh > 0)) {
					return !(height > 0) && y == this.yy;
				}
				return height > 0 && y >= this.yy && y + height <= this.yy + this.hh;
			}

			/// <summary>
			/// Uses closed comparisons, so spans that only touch count as intersecting: start 0
			/// with length 5 and start 5 with length 3 gives true. A zero, negative or NaN length
			/// gives false.
			/// </summary>
			private static bool SpansIntersect(double start1, double length1, double start2, double length2) {
				return length1 > 0 && length2 > 0 && start1 <= start2 + length2 && start2 <= start1 + length1;
			}

			/// <summary>
			/// Unlike SpansIntersect, the overlap test here is strict, so touching spans return
			/// false. On a false return, resultStart and resultLength keep the values they had on
			/// entry.
			/// </summary>
			private static bool IntersectSpans(double start1, double length1, double start2, double length2, ref double resultStart, ref double resultLength) {
				if(!(length1 > 0) || !(length2 > 0)) {
					return false;
				}
				double end1 = start1 + length1;
				double end2 = start2 + length2;
				if(start1 >= end2 || start2 >= end1) {
					return false;
				}
				// The later start becomes the result start, and the earlier end bounds the length.
				// For example, 0 with length 10 and 4 with length 10 give end1 = 10 and end2 = 14,
				// so the result is start 4 and length 10 - 4 = 6.
				if(start2 > start1) {
					resultStart = start2;
					resultLength = end2 > end1 ? end1 - start2 : length2;
				}
				else {
					resultStart = start1;
					resultLength = end2 < end1 ? end2 - start1 : length1;
				}
				return true;
			}

			/// <summary>
			/// Lengths are not checked here, unlike the intersection helpers, so callers decide how
			/// empty spans are treated. The earlier start and the later end define the result: 0
			/// with length 5 and 3 with length 10 give start 0 and length 13 - 0 = 13.
			/// </summary>
			private static void UnionSpans(double start1, double length1, double start2, double length2, ref double resultStart, ref double resultLength) {
				double end1 = start1 + length1;
				double end2 = start2 + length2;
				if(start2 < start1) {
					resultStart = start2;
					resultLength = end2 < end1 ? end1 - start2 : length2;
				}
				else {
					resultStart = start1;
					resultLength = end2 > end1 ? end2 - start1 : length1;
				}
			}

			internal sealed partial class RectanglePrototype : Flash_Geom_Rectangle {
				/// <summary>
				/// Registration order only fixes the insertion order. Each name comes from am.bkj
				/// and is used as it stands.
				/// </summary>
				public RectanglePrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) : base(info, objectPrototype, null) {
					// Each property entry wraps two callbacks. DontDelete and DontEnum hide the
					// entry from enumeration and block deletion, but because ReadOnly is absent,
					// scripts can still assign through it.
					AddProperty(am.bkj(1513027117), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(this.qvq), new Function.CallMethod(qvr)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512983303), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(qvs), new Function.CallMethod(qvt)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512882013), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(qvu), new Function.CallMethod(qvv)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512881961), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(qvw), new Function.CallMethod(qvx)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512802296), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(qvy), new Function.CallMethod(qvz)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680349), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(qwa), new Function.CallMethod(qwb)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512790361), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(qwc), new Function.CallMethod(qwd)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680299), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(qwe), new Function.CallMethod(qwf)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512867566), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(qwg), new Function.CallMethod(qwh)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680292), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(qwi), new Function.CallMethod(qwj)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680310), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(qwk), new Function.CallMethod(qwl)), PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
					// Methods are registered as DelegateFunction objects and, unlike the property
					// entries, add ReadOnly, so scripts cannot replace them. The trailing integer
					// (0, 1 or 2) differs per method and is passed to DelegateFunction unchanged.
					AddProperty(am.bkj(1512682469), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwm), 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512683280), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwn), 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512680260), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwo), 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512680279), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwp), 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512680251), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwq), 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512680395), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwr), 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512680195), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qws), 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512680221), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwt), 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1513092837), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwu), 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512679648), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwv), 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512679665), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qww), 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512571337), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwx), 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512679619), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwy), 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512679633), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qwz), 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
					AddProperty(am.bkj(1512863803), new Function.DelegateFunction(info, funcPrototype, new Function.CallMethod(qxa), 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
				}
			}
		}
	}
}
