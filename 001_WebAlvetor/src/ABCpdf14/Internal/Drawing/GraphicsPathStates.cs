namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	/// <summary>
	/// The path states that WriteMulti asks, before the first geometry, to write the colour, clip and matrix
	/// operators. Prepare returns true when the points are not covered by the matrix written to the content,
	/// so WriteMulti passes each point through TransformPoint.
	/// </summary>
	internal sealed partial class Graphics {
		private partial struct PenState {
			public bool PrepareClip(ref PenV context, Graphics graphics, ref int level) {
				return Prepare(ref context, graphics, ref level);
			}

			// Fill returns false when the pen matrix went into the content matrix; the points then go through
			// the inverse it hands back.
			public bool Prepare(ref PenV context, Graphics graphics, ref int level) {
				_validScaledTransform = !graphics.Fill(null, context, ref level, out _scaledTransform, false);
				return _validScaledTransform;
			}

			public void TransformPoint(ref PenV context, ref PointV point) {
				_scaledTransform.TransformPoint(point, out point);
			}

			public bool TryGetRightAngleTransform(ref PenV context, ref RightAngleMatrixV m) {
				return _validScaledTransform && m.TryInit(ref _scaledTransform);
			}
		}

		private partial struct RegionState {
			/// <summary>
			/// Every union but the last clips the ones after it: a container is opened once, so that
			/// FillRegion can end it and drop those clips.
			/// </summary>
			public bool PrepareClip(ref BrushV context, Graphics graphics, ref int level) {
				if (!_validStart) {
					graphics.BeginContainer();
					_validStart = true;
				}
				graphics.GdipSetMatrixClip(ref level);
				graphics.TransformState(ref _matrix, false, false, ref level);
				return false;
			}

			/// <summary>
			/// The region points are in the region's space, so its matrix is written with the brush.
			/// </summary>
			public bool Prepare(ref BrushV context, Graphics graphics, ref int level) {
				graphics.Fill(graphics.GetFillOp(), context, false, ref _matrix, false, ref level);
				return false;
			}

			public void TransformPoint(ref BrushV context, ref PointV point) {
			}

			public bool TryGetRightAngleTransform(ref BrushV context, ref RightAngleMatrixV m) {
				return m.TryInit(ref _matrix);
			}
		}

		private partial struct BrushState {
			public bool PrepareClip(ref BrushV context, Graphics graphics, ref int level) {
				return Prepare(ref context, graphics, ref level);
			}

			public bool Prepare(ref BrushV context, Graphics graphics, ref int level) {
				graphics.Fill(_fillOp, context, ref level);
				return false;
			}

			public void TransformPoint(ref BrushV context, ref PointV point) {
			}

			public bool TryGetRightAngleTransform(ref BrushV context, ref RightAngleMatrixV m) {
				m.Init();
				return true;
			}
		}

		/// <summary>
		/// Fills in device space: the content matrix is brought back to the scaled transform (identity).
		/// </summary>
		private partial struct OpaqueBrushState {
			public bool PrepareClip(ref BrushV context, Graphics graphics, ref int level) {
				return Prepare(ref context, graphics, ref level);
			}

			public bool Prepare(ref BrushV context, Graphics graphics, ref int level) {
				graphics.Fill(_fillOp, context, false, ref _scaledTransform, false, ref level);
				return false;
			}

			public void TransformPoint(ref BrushV context, ref PointV point) {
			}

			public bool TryGetRightAngleTransform(ref BrushV context, ref RightAngleMatrixV m) {
				return m.TryInit(ref _scaledTransform);
			}
		}

		/// <summary>
		/// Clip geometry: GdipSetMatrixClip has written the clip's matrix already, so nothing is prepared.
		/// </summary>
		private struct ClipPathState : IPathState<int> {
			public bool PrepareClip(ref int context, Graphics graphics, ref int level) {
				return false;
			}

			public bool Prepare(ref int context, Graphics graphics, ref int level) {
				return false;
			}

			public void TransformPoint(ref int context, ref PointV point) {
			}

			public bool TryGetRightAngleTransform(ref int context, ref RightAngleMatrixV m) {
				m.Init();
				return true;
			}
		}
	}
}
