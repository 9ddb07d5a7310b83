/*
 * Turns point, line and triangle geometry into Wavefront OBJ text appended to a caller's
 * StringBuilder, and writes simple MTL material entries. GeometryToOBJ switches on GeometryType
 * and casts to the matching set type, whose writer emits vertices through VertexToOBJ, then group
 * and material lines, then index records. Stored indices are zero-based; writers add 1 plus a
 * caller offset, so one block can point past vertices already written. Numbers use the invariant
 * culture, and no state is kept between calls.
 */
using System.Globalization;
using System.Linq;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class OBJUtils
    {
        /// <summary>
        /// Holds no fields; every other member is static, so an instance carries nothing.
        /// </summary>
        public OBJUtils()
        {
        }

        /// <summary>
        /// Writes "v x y z" with up to six decimals and no trailing newline; ToString uses the
        /// invariant culture, so the decimal separator is the dot that OBJ readers expect.
        /// </summary>
        public static void VertexToOBJ(Vector3D v, System.Text.StringBuilder outstr)
        {

            outstr.Append("v ");
            outstr.Append(v.X.ToString("0.######", CultureInfo.InvariantCulture)).Append(' ');
            outstr.Append(v.Y.ToString("0.######", CultureInfo.InvariantCulture)).Append(' ');
            outstr.Append(v.Z.ToString("0.######", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Five decimals here against six for vertices: U = 0.123456 gives "0.12346", and 1.0 gives
        /// "1". No newline is added; callers append it.
        /// </summary>
        public static void TextureCoordToOBJ(TextureCoord t, System.Text.StringBuilder outstr)
        {
            outstr.Append("vt ");
            outstr.Append(t.U.ToString("0.#####", CultureInfo.InvariantCulture)).Append(' ');
            outstr.Append(t.V.ToString("0.#####", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns false and appends nothing when either list is empty, so a false result leaves
        /// the builder untouched. Otherwise it writes all vertices, then one p record per index.
        /// </summary>
        public static bool PointSetToOBJ(PointSet points, System.Text.StringBuilder outstr,
                                  string groupName, string materialName, int addIndexOffset)
        {
            //can't do anything us if it has no points
            if (points.Vertices.Count == 0 || points.Indices.Count == 0)
            {
                return false;
            }

            int i;
            int indOffset;
            outstr.Append("# no information" + points.Vertices.Count + "\n");

            //print the vertices
            for (i = 0; i < points.Vertices.Count; i++)
            {
                VertexToOBJ(points.Vertices[i], outstr);
                outstr.Append('\n');
            }

            // OBJ indices start at 1. With addIndexOffset = 10, stored index 0 is written as 11.
            indOffset = 1 + addIndexOffset;

            outstr.Append("p ");
            //print the material and group information before first point/index
            outstr.Append("g ").Append(groupName).Append('\n')
                        .Append("usemtl ").Append(materialName).Append('\n');
            for (i = 0; i < points.Indices.Count; i++)
            {
                outstr.Append("p ").Append(points.Indices[i] + indOffset).Append('\n');
            }

            return true;
        }
            /// <summary>
            /// Indices are read two at a time, each pair giving one l record. Indices [0,1,1,2]
            /// with offset 0 give "l 1 2" and "l 2 3". The count is expected to be even, since
            /// index i + 1 is read for every pair.
            /// </summary>
            public static bool LineSetToOBJ(LineSet lines, System.Text.StringBuilder outstr,
                                  string groupName, string materialName, int addIndexOffset)
        {
            //can't do anything us if it has no points
            if (lines.Vertices.Count == 0 || lines.Indices.Count == 0)
            {
                return false;
            }

            int i;
            int indOffset;
            outstr.Append("# no information" + lines.Vertices.Count + "\n");

            //print the vertices
            for (i = 0; i < lines.Vertices.Count; i++)
            {
                VertexToOBJ(lines.Vertices[i], outstr);
                outstr.Append('\n');
            }

            indOffset = 1 + addIndexOffset;

            outstr.Append("l ");
            //print the material and group information before first point/index
            outstr.Append("g ").Append(groupName).Append('\n')
                        .Append("usemtl ").Append(materialName).Append('\n');
            for (i = 0; i < lines.Indices.Count; i += 2)
            {
                outstr.Append("l ").Append(lines.Indices[i] + indOffset).Append(' ').Append(lines.Indices[i + 1] + indOffset).Append('\n');
            }

            return true;
        }


        /// <summary>
        /// Indices are read in threes, one f record per triangle. When texture coordinates exist,
        /// each corner is written as vertex/texture, with both numbers taken from the same stored
        /// index.
        /// </summary>
        public static bool TriangleSetToOBJ(TriangleSet triangles, System.Text.StringBuilder outstr,
                                  string groupName, string materialName, int addIndexOffset, int addTexIdxOffset)
        {

            //can't do anything us if it has no points
            if (triangles.Vertices.Count == 0 || triangles.Indices.Count == 0)
            {
                return false;
            }

            int i;
            int indOffset;
            outstr.Append("# no information" + triangles.Vertices.Count + "\n");

            //print the vertices
            for (i = 0; i < triangles.Vertices.Count; i++)
            {
                VertexToOBJ(triangles.Vertices[i], outstr);
                outstr.Append('\n');
            }

            //print the texture coordinates if there are any
            int j;
            bool useTexs = false;
            // The test is on the texture list alone, so a non-empty list switches every face
            // corner to the v/vt form.
            if (triangles.TextureCoords.Count > 0)
            {
                useTexs = true;
                outstr.Append("# no information" + triangles.TextureCoords.Count + "\n");
                for (j = 0; j < triangles.TextureCoords.Count; j++)
                {
                    TextureCoordToOBJ(triangles.TextureCoords[j], outstr);
                    outstr.Append('\n');
                }
            }

            indOffset = 1 + addIndexOffset;
            // Texture numbering gets its own offset, because the vt list written so far can differ
            // in length from the v list.
            int indOffsetTC = 1 + addTexIdxOffset;

            //print the faces
            int vertCount = 0;
            outstr.Append("t ");
            //print the material and group information before first t/index
            outstr.Append("g ").Append(groupName).Append('\n')
                        .Append("usemtl ").Append(materialName).Append('\n');
            // vertCount runs 0, 1, 2 and then resets. It starts a record on the first corner of a
            // triangle and ends the line on the third.
            for (j = 0; j < triangles.Indices.Count; j++)
            {
                if (vertCount == 0) outstr.Append("f ");

                if (useTexs)
                {
                    // One stored index serves both lists, so texture coordinates are taken as
                    // parallel to vertices. Index 4 with addIndexOffset 10 and addTexIdxOffset 3
                    // gives "15/8 ".
                    outstr.Append(triangles.Indices[j] + indOffset).Append('/').Append(triangles.Indices[j] + indOffsetTC).Append(' ');
                }
                else
                {
                    outstr.Append(triangles.Indices[j] + indOffset).Append(' ');
                }
                if (vertCount == 2) outstr.Append('\n');

                vertCount++;

                // Resets after the third corner, so the next index opens a new f record.
                if (vertCount > 2) vertCount = 0;
            }

            return true;
        }


        /// <summary>
        /// Each cast relies on GeometryType matching the object's real type. A mismatch raises
        /// InvalidCastException before any text is written.
        /// </summary>
        public static bool GeometryToOBJ(GeometryBase geo, System.Text.StringBuilder outstr,
                                  string groupName, string materialName, int addIndexOffset, int addTexIdxOffset)
        {
            // convert geometry to OBJ format with additional offsets for indices and texture coordindates
            switch (geo.GeometryType)
            {
                case Exporters.PathObject.GeometryType.Points:
                    return PointSetToOBJ((PointSet)geo, outstr, groupName, materialName,
                                  addIndexOffset);
                case Exporters.PathObject.GeometryType.Lines:
                    return LineSetToOBJ((LineSet)geo, outstr, groupName, materialName,
                                  addIndexOffset);
                case Exporters.PathObject.GeometryType.Triangles:
                    return TriangleSetToOBJ((TriangleSet)geo, outstr, groupName, materialName,
                                  addIndexOffset, addTexIdxOffset);
                // Any GeometryType other than the three handled ones throws, and nothing is
                // appended.
                default:
                    // should not happen
                    throw new GraphicsException("Invalid object");
            }
        }

        public static void CreateSimpleColorMaterial(System.Text.StringBuilder outstr, string materialName, VertexColor materialDiffuseColor,
                                                            double alpha)
        {

            outstr.Append("newmtl ").Append(materialName).Append('\n')
                        .Append("# ").Append("# ");
            // Components use the same six-decimal invariant format as vertices. A red of 0.5 is
            // written as "0.5".
            outstr.Append("Kd ").Append(materialDiffuseColor.R.ToString("0.######", CultureInfo.InvariantCulture)).Append(' ')
                        .Append(materialDiffuseColor.G.ToString("0.######", CultureInfo.InvariantCulture)).Append(' ')
                        .Append(materialDiffuseColor.B.ToString("0.######", CultureInfo.InvariantCulture)).Append('\n')
                        .Append("# ");
            // The alpha value goes out as the MTL d value, formatted like the colour components.
            outstr.Append("d ").Append(alpha.ToString("0.######", CultureInfo.InvariantCulture)).Append('\n')
                        .Append("# ");
        }


        /// <summary>
        /// texturePath is appended as given, with no quoting or escaping, so spaces or other
        /// characters pass straight into the output.
        /// </summary>
        public static void CreateSimpleTextureMaterial(System.Text.StringBuilder outstr, string materialName,
                                                        string texturePath, double alpha)
        {
            outstr.Append("newmtl ").Append(materialName).Append('\n')
                        .Append("# ").Append("# ");
            outstr.Append("Kd 1 1 1 ")
                        .Append("# ")
                        .Append("map_Kd ").Append(texturePath).Append('\n');
            outstr.Append("d ").Append(alpha.ToString("0.######", CultureInfo.InvariantCulture)).Append('\n')
                        .Append("# ");
        }
    }
}
