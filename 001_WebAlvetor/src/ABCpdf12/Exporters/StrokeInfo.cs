using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Stroke information.
	/// </summary>
	internal sealed class StrokeInfo
	{
		/// <summary>
		/// StrokeInfo is immutable after construction, but the dash array and line matrix are
		/// stored by reference and are not copied.
		/// </summary>
		private XTransform _lineMatrix;
		private double _lineWidth;
		private double _miterLimit;
		private PathObject.LineCapType _lineCap;
		private PathObject.LineJoinType _lineJoin;
		private double[] _dashArray;
		private double _dashPhase;
		private double _flatness;
		private double _smoothness;

		/// <summary>
		/// Constructor.
		/// </summary>
		internal StrokeInfo(XTransform lineMatrix, double lineWidth, double miterLimit, PathObject.LineCapType lineCap, PathObject.LineJoinType lineJoin, double[] dash, double dashPhase, double flatness, double smoothness)
		{
			// Flatness and smoothness are stored as given; the stated ranges of 0 to 100 and 0 to
			// 1 are not enforced here.
			SetLineMatrix(lineMatrix);
			SetLineWidth(lineWidth);
			SetMiterLimit(miterLimit);
			SetLineCap(lineCap);
			SetLineJoin(lineJoin);
			SetDashArray(dash);
			SetDashPhase(dashPhase);
			SetFlatness(flatness);
			SetSmoothness(smoothness);
		}

		/// <summary>
		/// Gets the line matrix.
		/// </summary>
		public XTransform LineMatrix
		{
			get { return _lineMatrix; }
		}
		private void SetLineMatrix(XTransform value) { _lineMatrix = value; }

		/// <summary>
		/// Gets the line width.
		/// </summary>
		public double LineWidth
		{
			get { return _lineWidth; }
		}
		private void SetLineWidth(double value) { _lineWidth = value; }

		/// <summary>
		/// Gets the miter limit.
		/// </summary>
		public double MiterLimit
		{
			get { return _miterLimit; }
		}
		private void SetMiterLimit(double value) { _miterLimit = value; }

		/// <summary>
		/// Gets the line cap style.
		/// </summary>
		public PathObject.LineCapType LineCap
		{
			get { return _lineCap; }
		}
		private void SetLineCap(PathObject.LineCapType value) { _lineCap = value; }

		/// <summary>
		/// Gets the line join style.
		/// </summary>
		public PathObject.LineJoinType LineJoin
		{
			get { return _lineJoin; }
		}
		private void SetLineJoin(PathObject.LineJoinType value) { _lineJoin = value; }

		/// <summary>
		/// Gets the stroke dash array.
		/// </summary>
		public double[] DashArray
		{
			get { return _dashArray; }
		}
		private void SetDashArray(double[] value) { _dashArray = value; }

		/// <summary>
		/// Gets the stroke dash phase.
		/// </summary>
		public double DashPhase
		{
			get { return _dashPhase; }
		}
		private void SetDashPhase(double value) { _dashPhase = value; }

		/// <summary>
		/// Gets flatness (0 to 100).
		/// </summary>
		public double Flatness
		{
			get { return _flatness; }
		}
		private void SetFlatness(double value) { _flatness = value; }

		/// <summary>
		/// Gets the smoothness (0 to 1).
		/// </summary>
		public double Smoothness
		{
			get { return _smoothness; }
		}
		private void SetSmoothness(double value) { _smoothness = value; }
	}
}
