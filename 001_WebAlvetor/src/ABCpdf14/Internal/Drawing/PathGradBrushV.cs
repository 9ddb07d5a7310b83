/*
 * Describes a path gradient brush whose equality covers every field, with nulls on the
 * reference-typed members matched explicitly. Init sets up defaults from points or a path, and
 * CopyTo copies one brush into another.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	class PathGradBrushV : BrushV {
		public MatrixV Transform;
		public WrapModeT WrapMode;
		public ColorBlendV InterpolationColors;
		public BlendV Blend;
		public GraphicsPathV Path;
		public ColorV[] SurroundColors;
		public ColorV CenterColor;
		public PointV CenterPoint;
		public PointV FocusScales;

		public PathGradBrushV() {
		}

		public override bool Equals(object obj) {
			var brush = obj as PathGradBrushV;
			if(brush==null)
				return false;
			if(!Transform.Equals(brush.Transform))
				return false;
			if(!WrapMode.Equals(brush.WrapMode))
				return false;
			// A null member on just one side makes the brushes unequal; both null counts as equal.
			if((InterpolationColors!=null && brush.InterpolationColors==null) || (InterpolationColors==null && brush.InterpolationColors!=null))
				return false;
			if(InterpolationColors!=null && brush.InterpolationColors!=null && !InterpolationColors.Equals(brush.InterpolationColors))
				return false;
			if((Blend!=null && brush.Blend==null) || (Blend==null && brush.Blend!=null))
				return false;
			if(Blend!=null && brush.Blend!=null && !Blend.Equals(brush.Blend))
				return false;
			if(!Path.Equals(brush.Path))
				return false;
			if(!EqualityUtils.ArraysEqual(SurroundColors, brush.SurroundColors))
				return false;
			if(!CenterColor.Equals(brush.CenterColor))
				return false;
			if(!CenterPoint.Equals(brush.CenterPoint))
				return false;
			if(!FocusScales.Equals(brush.FocusScales))
				return false;
			return true;
		}

		public override int GetHashCode() {
			int r = 0;
			NumAlgorithm.CombineHash(ref r, Transform.GetHashCode());
			NumAlgorithm.CombineHash(ref r, WrapMode.GetHashCode());
			// Null members are skipped, so they add nothing to the hash.
			if(InterpolationColors!=null)
				NumAlgorithm.CombineHash(ref r, InterpolationColors.GetHashCode());
			if(Blend!=null)
				NumAlgorithm.CombineHash(ref r, Blend.GetHashCode());
			NumAlgorithm.CombineHash(ref r, Path.GetHashCode());
			// Folded element by element; a null array leaves the hash unchanged.
			NumAlgorithm.CombineHash(ref r, SurroundColors);
			NumAlgorithm.CombineHash(ref r, CenterColor.GetHashCode());
			NumAlgorithm.CombineHash(ref r, CenterPoint.GetHashCode());
			NumAlgorithm.CombineHash(ref r, FocusScales.GetHashCode());
			return r;
		}

		public void Init<PointT>(AccessiblePoint<PointT> pts) {
			// Transform.Init sets only the diagonal; WrapMode, CenterColor and FocusScales keep
			// their current values.
			Transform.Init();
			InterpolationColors = new ColorBlendV();
			Blend = new BlendV();
			Path.Init(pts);
			SurroundColors = new ColorV[] { ColorV.White };
			var bounds = Path.GetBounds();
			// Centres on the path bounds; e.g. bounds (10,20,100,50) give a center of (60,45).
			CenterPoint.X = bounds.X+bounds.Width/2.0;
			CenterPoint.Y = bounds.Y+bounds.Height/2.0;
		}

		public void Init([In] ref GraphicsPathV path) {
			// Same setup as the point overload, but the path comes from a given GraphicsPathV.
			Transform.Init();
			InterpolationColors = new ColorBlendV();
			Blend = new BlendV();
			Path.Init(ref path);
			SurroundColors = new ColorV[] { ColorV.White };
			var bounds = Path.GetBounds();
			CenterPoint.X = bounds.X+bounds.Width/2.0;
			CenterPoint.Y = bounds.Y+bounds.Height/2.0;
		}

		public void CopyTo(PathGradBrushV brush) {
			// A null target is ignored silently.
			if(brush==null)
				return;
			brush.Transform = this.Transform;
			brush.WrapMode = this.WrapMode;
			// The blend objects and the surround-color array are cloned so the target does not
			// share them; the other fields are assigned directly.
			brush.InterpolationColors = this.InterpolationColors==null ? null : this.InterpolationColors.Clone();
			brush.Blend = this.Blend==null ? null :this.Blend.Clone();
			brush.Path = this.Path;
			brush.SurroundColors = this.SurroundColors==null ? null : (ColorV[])this.SurroundColors.Clone();
			brush.CenterColor = this.CenterColor;
			brush.CenterPoint = this.CenterPoint;
			brush.FocusScales = this.FocusScales;
		}
	}
}
