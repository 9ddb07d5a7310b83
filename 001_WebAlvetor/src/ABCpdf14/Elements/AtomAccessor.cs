using System;
using System.Drawing;
using WebAlvetor.ABCpdf14.Atoms;
using System.Reflection;


#if WPF
using vec = System.Windows.Vector;
using pnt = System.Windows.Point;
using rec = System.Windows.Rect;
using mat = System.Windows.Media.Matrix;
using os = WebAlvetor.ABCpdf14.NativeWPF;
#elif GDI
using vec = System.Drawing.SizeF;
using pnt = System.Drawing.PointF;
using rec = System.Drawing.RectangleF;
using mat = System.Drawing.Drawing2D.Matrix;
using os = WebAlvetor.ABCpdf14.NativeGDI;
#endif

namespace WebAlvetor.ABCpdf14.Elements {
	class AtomAccessor {
		public AtomAccessor() {}

		static PropertyInfo UnwrappedAtom = typeof(Atom).GetProperty("UnwrappedAtom", BindingFlags.Public |BindingFlags.NonPublic | BindingFlags.Instance);
		public static IntPtr GetUnwrappedAtom(Atom atom) {
			return (IntPtr)UnwrappedAtom.GetValue(atom, null);
		}

		public static long GetUniqueID(Atom atom) {
			if (atom == null) return 0;
			return GetUnwrappedAtom(atom).ToInt64();
		}

	}
}
