using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	partial struct SwfStyleReader {
		private sealed partial class PathEdgeSink {
			/// <summary>
			/// An edge continues the open path when it starts where the last one ended and no
			/// style changed since; otherwise the open path is closed and a new one starts at the
			/// edge's start point.
			/// </summary>
			private void MovePathIfNecessary(SwfStyle<SwfFillStyle, SwfLineStyle> style, PointI startPoint) {
				if (path != null && !moveStyle && style.FillStyle0 == prevStyle.FillStyle0 && style.FillStyle1 == prevStyle.FillStyle1 && style.LineStyle == prevStyle.LineStyle && startPoint == prevPoint) {
					return;
				}
				Close();
				path = new SwfPath();
				path.Style = style;
				path.StartPoint = startPoint;
				path.Edges = new List<SwfPath.Edge>();
				prevStyle = style;
				prevPoint = startPoint;
				moveStyle = false;
			}
		}
	}

	partial struct SwfMorphStyleReader {
		private sealed partial class EdgeMorphSink {
			/// <summary>
			/// Starts a new path, at the start shape's point b, unless the edge continues the open
			/// one (same style, no style change, starting where the last edge ended).
			/// </summary>
			private void FixupStartPoint(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> s, PointI b) {
				if (m_path != null && !m_differentStyles && s.FillStyle0 == m_style.FillStyle0 && s.FillStyle1 == m_style.FillStyle1 && s.LineStyle == m_style.LineStyle && b == m_lastPoint) {
					return;
				}
				Close();
				m_path = new SwfMorphPath();
				m_path.Style = s;
				m_path.StartPoint.Value0 = b;
				m_path.Edges = new List<SwfMorphPath.Edge>();
				m_style = s;
				m_lastPoint = b;
				m_differentStyles = false;
			}
		}

		private sealed partial class EdgeMorphSinkRestricted {
			/// <summary>
			/// Moves to the start edge that the next end edge completes: the next edge of the
			/// current path, or the first edge of the next path, whose end point is then b. False
			/// when the start shape has no edge left.
			/// </summary>
			private bool SetEndPath(PointI b) {
				if (m_startPaths == null) {
					return false;
				}
				if (m_edgeIndex >= m_startPaths.Edges.Count) {
					if (m_pathIndex + 1 >= m_endPaths.Count) {
						return false;
					}
					m_startPaths = m_endPaths[++m_pathIndex];
					m_edgeIndex = 0;
					m_docBeginPoint = m_startPaths.StartPoint.Value0;
				}
				if (m_edgeIndex == 0) {
					m_startPaths.StartPoint.Value1 = b;
				}
				return true;
			}
		}
	}
}
