using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf14.Operations {
	/// <summary>
	/// Point helpers for clip paths given as SVG-style path data.
	/// </summary>
	internal static class DrawingUtils {
		public static PointV Scale(PointV pt, double scale) {
			return new PointV(pt.X * scale, pt.Y * scale);
		}

		/// <summary>
		/// Reads the numbers of a path command's parameters, separated by spaces or commas, as
		/// x, y pairs. A trailing odd number is ignored.
		/// </summary>
		public static PointV[] StringParamToPointVArray(string parameters) {
			var numbers = new List<double>();
			foreach (string item in parameters.Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
				numbers.Add(double.Parse(item, NumberStyles.Float, CultureInfo.InvariantCulture));
			var points = new PointV[numbers.Count / 2];
			for (int i = 0; i < points.Length; i++)
				points[i] = new PointV(numbers[2 * i], numbers[2 * i + 1]);
			return points;
		}

		public static void TransformPoints(FlashEngine.MatrixD matrix, PointV[] points) {
			for (int i = 0; i < points.Length; i++) {
				double x = points[i].X, y = points[i].Y;
				points[i].X = matrix.Matrix00 * x + matrix.Matrix10 * y + matrix.Matrix20;
				points[i].Y = matrix.Matrix01 * x + matrix.Matrix11 * y + matrix.Matrix21;
			}
		}

		public static void TransformPoints(NTransform transform, PointV[] points) {
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, dx = 0, dy = 0;
			transform.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			for (int i = 0; i < points.Length; i++) {
				double x = points[i].X, y = points[i].Y;
				points[i].X = m11 * x + m21 * y + dx;
				points[i].Y = m12 * x + m22 * y + dy;
			}
		}
	}
}
