/*
 * Derives face normals, and optionally tangents and bitangents, for a triangle list held in the
 * inherited Vertices and Indices, three indices per triangle. Both generators skip empty, ragged
 * or already-filled data, then produce either one uniform set from the first triangle or
 * per-vertex arrays handed to the base class.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal {
	// TriangleSet
	internal sealed class TriangleSet : GeometryBase {
		#region public TriangleSet()
		// constructor
		public TriangleSet() {
			GeometryType = Exporters.PathObject.GeometryType.Triangles;
		}
		#endregion
		public override void GenerateNormals(NormalAttributes normalAttr) {
			if (Vertices.Count == 0 || Indices.Count == 0 || Indices.Count % 3 != 0)
				return;

			if (Normals.Count > 0)
				return;

			// PerMesh takes the first triangle's face normal as the normal of the whole mesh.
			if (normalAttr == NormalAttributes.PerMesh) {
				Vector3D nor = calculateTriangleNormal(
					Vertices[Indices[0]],
					Vertices[Indices[1]],
					Vertices[Indices[2]]);

				base.AddUniformNormal(nor);
				return;
			}

			// One slot per vertex; a vertex that no triangle uses keeps the array's default value.
			Vector3D[] nors = new Vector3D[Vertices.Count];

			for (int i = 0; i < Indices.Count; i += 3) {
				Vector3D nor = calculateTriangleNormal(
					Vertices[Indices[i]],
					Vertices[Indices[i + 1]],
					Vertices[Indices[i + 2]]);
				// Normals are not averaged: a vertex shared by several triangles ends with the
				// normal of the last triangle listing it.
				nors[Indices[i + 2]] = nors[Indices[i + 1]] = nors[Indices[i]] = nor;
			}

			base.AddNormals(nors, normalAttr);
		}

		public override void GenerateNormalsAndTangents(NormalAttributes normalAttr,
															Boolean tangentsFollowU) {
			if (Vertices.Count == 0 || Indices.Count == 0 || Indices.Count % 3 != 0)
				return;

			if (Normals.Count > 0 || Tangents.Count > 0 || Bitangents.Count > 0)
				return;

			if (normalAttr == NormalAttributes.PerMesh) {
				Vector3D nor, tan, bitan;
				calculateNormalsAndTabs(
					Vertices[Indices[0]],
					Vertices[Indices[1]],
					Vertices[Indices[2]],
					out nor, out tan, out bitan,
					tangentsFollowU);
				base.AddUniformNormal(nor);
				base.AddUniformTangents(tan, bitan);
				return;
			}

			Vector3D[] nors = new Vector3D[Vertices.Count],
				tans = new Vector3D[Vertices.Count],
				bitans = new Vector3D[Vertices.Count];

			for (int i = 0; i < Indices.Count; i += 3) {
				Vector3D nor, tan, bitan;
				calculateNormalsAndTabs(
					Vertices[Indices[i]],
					Vertices[Indices[i + 1]],
					Vertices[Indices[i + 2]],
					out nor, out tan, out bitan,
					tangentsFollowU);
				nors[Indices[i + 2]] = nors[Indices[i + 1]] = nors[Indices[i]] = nor;
				tans[Indices[i + 2]] = tans[Indices[i + 1]] = tans[Indices[i]] = tan;
				bitans[Indices[i + 2]] = bitans[Indices[i + 1]] = bitans[Indices[i]] = bitan;
			}

			base.AddNormals(nors, normalAttr);
			base.AddTangents(tans, bitans);
		}

		private Vector3D calculateTriangleNormal(Vector3D v1, Vector3D v2, Vector3D v3) {
			Vector3D edge1 = v2 - v1;
			Vector3D edge2 = v3 - v1;
			// Winding sets direction: v1=(0,0,0), v2=(1,0,0), v3=(0,1,0) give
			// (1,0,0)×(0,1,0)=(0,0,1); swapping v2 and v3 gives (0,0,-1).
			Vector3D cp = Vector3D.Cross(edge1, edge2);
			cp.Normalize();
			return cp;
		}

		private void calculateNormalsAndTabs(Vector3D v1, Vector3D v2, Vector3D v3,
						out Vector3D nor, out Vector3D tan, out Vector3D bitan,
						Boolean tangentsFollowU) {
			nor = calculateTriangleNormal(v1, v2, v3);

			// With tangentsFollowU the tangent is the fixed x axis; otherwise it runs along the
			// edge v1→v2.
			if (tangentsFollowU)
				tan = new Vector3D(1, 0, 0);
			else {
				tan = (v2 - v1);
				tan.Normalize();
			}
			bitan = Vector3D.Cross(nor, tan);
			bitan.Normalize();
		}
	}
}
