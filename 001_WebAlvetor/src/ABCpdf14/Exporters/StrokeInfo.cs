/*
 * Holds the stroke settings for one path as a read-only bundle: the constructor takes every value
 * once and each property returns its field unchanged. Nothing is validated, converted or defaulted
 * here, so any range rules for width, miter limit, dash pattern, flatness or smoothness belong to
 * the code that builds it.
 */
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class StrokeInfo {
		private XTransform m_lineMatrix;
		private double m_lineWidth;
		private double m_miterLimit;
		private PathObject.LineCapType m_lineCap;
		private PathObject.LineJoinType m_lineJoin;
		/// <summary>
		/// Kept by reference: DashArray returns the caller's array, so changes made to it after
		/// construction show through.
		/// </summary>
		private double[] m_dashArray;
		private double m_dashPhase;
		private double m_flatness;
		private double m_smoothness;

		internal StrokeInfo(XTransform lineMatrix, double lineWidth, double miterLimit, PathObject.LineCapType lineCap, PathObject.LineJoinType lineJoin, double[] dashArray, double dashPhase, double flatness, double smoothness) {
			this.m_lineMatrix = lineMatrix;
			this.m_lineWidth = lineWidth;
			this.m_miterLimit = miterLimit;
			this.m_lineCap = lineCap;
			this.m_lineJoin = lineJoin;
			this.m_dashArray = dashArray;
			this.m_dashPhase = dashPhase;
			this.m_flatness = flatness;
			this.m_smoothness = smoothness;
		}

		public XTransform LineMatrix {
			get { return this.m_lineMatrix; }
		}
		public double LineWidth {
			get { return this.m_lineWidth; }
		}
		public double MiterLimit {
			get { return this.m_miterLimit; }
		}
		public PathObject.LineCapType LineCap {
			get { return this.m_lineCap; }
		}
		public PathObject.LineJoinType LineJoin {
			get { return this.m_lineJoin; }
		}
		public double[] DashArray {
			get { return this.m_dashArray; }
		}
		public double DashPhase {
			get { return this.m_dashPhase; }
		}
		public double Flatness {
			get { return this.m_flatness; }
		}
		public double Smoothness {
			get { return this.m_smoothness; }
		}
	}
}
