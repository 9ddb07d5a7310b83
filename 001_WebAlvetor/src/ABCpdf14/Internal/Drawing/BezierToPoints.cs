namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	/// <summary>
	/// Bezier curve defined by control to, control from and end point.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct BezierToPoints {
		/// <summary>
		/// Both control points come before the end point, matching the constructor's argument
		/// order.
		/// </summary>
		public PointV CtrlPt0,CtrlPt1,Pt;
		public BezierToPoints(double ctrl0x,double ctrl0y,double ctrl1x,double ctrl1y,double x,double y) {
			CtrlPt0=new PointV(ctrl0x,ctrl0y);
			CtrlPt1=new PointV(ctrl1x,ctrl1y);
			Pt=new PointV(x,y);
		}
	}
}
