/*
 * Writes point, line and triangle geometry as Wavefront OBJ text, and simple materials as MTL
 * text, into a StringBuilder owned by the caller. GeometryToOBJ dispatches on GeometryType to the
 * matching set writer. Each set writer emits a vertex block, an optional texture block, an object
 * declaration and element lines. Element indices are shifted from zero-based to OBJ's one-based,
 * file-wide numbering using the caller's offsets. An empty set produces no text and a false
 * result.
 */
namespace WebAlvetor.ABCpdf12.Internal
{
	using System; 
	using System.Globalization;
	using WebAlvetor.ABCpdf12;
	using System.Text; 
	using WebAlvetor.ABCpdf12.Exporters.PathObject;
	using WebAlvetor.ABCpdf12.Exporters.PathObject.OBJ;
	using WebAlvetor.ABCpdf12.Exporters.PathObject.SVG;
	
	internal sealed class OBJUtils { 
		public OBJUtils() { 
		} 
		public static void VertexToOBJ(Vector3D vertex, StringBuilder strbuild) { 
			// OBJ expects a space after the "v" keyword, which is written with it here; numbers
			// use the invariant culture, so the decimal separator is always a dot.
			// "0.#####" keeps up to five decimals, e.g. 1.234567 becomes 1.23457 and 2.0 becomes
			// 2.
			strbuild.Append("v ").Append(vertex.X.ToString("0.#####", CultureInfo.InvariantCulture)).Append(' ').Append(vertex.Y.ToString("0.#####", CultureInfo.InvariantCulture)).Append(' ').Append(vertex.Z.ToString("0.#####", CultureInfo.InvariantCulture)); 
		} 
 
		public static void TextureCoordToOBJ(TextureCoord t, StringBuilder strbuild) { 
			// The same layout applies to "vt" as to "v": a space after the keyword, five
			// decimals at most.
			strbuild.Append("vt ").Append(t.U.ToString("0.#####", CultureInfo.InvariantCulture)).Append(' ').Append(t.V.ToString("0.#####", CultureInfo.InvariantCulture)); 
		} 
 
		/// <summary>
		/// Writes one "p" line per index. It returns false before appending anything when either
		/// Vertices or Indices is empty.
		/// </summary>
		public static bool PointSetToOBJ(PointSet p, StringBuilder strbuild, string colorsetname, string ns, int vertexOffset) { 
			if (p.Vertices.Count == 0 || p.Indices.Count == 0) { 
				return false; 
			} 
			
			strbuild.Append("# Vertices: ").Append(p.Vertices.Count).Append('\n'); 
 
			//vertices 
			for (int i = 0; i < p.Vertices.Count; i++) { 
				VertexToOBJ(p.Vertices[i], strbuild); 
				strbuild.Append('\n'); 
			} 
 
			//offset the indices 
			int io = 1+vertexOffset; 
 
			//object declaration and set commands 
			strbuild.Append("o ").Append(colorsetname).Append('\n').Append("s off").Append(ns).Append('\n'); 
 
			//indices 
			for (int i = 0; i < p.Indices.Count; i++) { 
				// OBJ indices start at 1 and count across the whole file, so io adds 1 plus
				// vertexOffset. For example, with vertexOffset 10, index 0 is written as 11.
				strbuild.Append("p ").Append(p.Indices[i]+io).Append('\n'); 
			}
 
			return true; 
		} 
 
		/// <summary>
		/// Same early exit as PointSetToOBJ. Here, though, the indices are read in pairs, and each
		/// pair becomes one "l" segment.
		/// </summary>
		public static bool LineSetToOBJ(LineSet p, StringBuilder strbuild, string colorsetname, string ns, int vertexOffset) { 
			if (p.Vertices.Count == 0 || p.Indices.Count == 0) { 
				return false; 
			} 
			
			strbuild.Append("# Vertices: ").Append(p.Vertices.Count).Append('\n'); 
 
			//vertices 
			for (int i = 0; i < p.Vertices.Count; i++) { 
				VertexToOBJ(p.Vertices[i], strbuild); 
				strbuild.Append('\n'); 
			} 
 
			//offset the indices 
			int io = 1+vertexOffset; 
 
			//object declaration and set commands 
			strbuild.Append("o ").Append(colorsetname).Append('\n').Append("s off").Append(ns).Append('\n'); 
 
			//indices 
			for (int i = 0; i < p.Indices.Count; i+=2) { 
				strbuild.Append("l ").Append(p.Indices[i]+io).Append(' ').Append(p.Indices[i+1]+io).Append('\n'); 
			}
			
			return true; 
		} 
 
		public static bool TriangleSetToOBJ(TriangleSet p, StringBuilder strbuild, string colorsetname, string ns, int vertexOffset, int textureOffset) { 
			if (p.Vertices.Count == 0 || p.Indices.Count == 0) { 
				return false; 
			} 
			
			strbuild.Append("# Vertices: ").Append(p.Vertices.Count).Append('\n'); 
 
			//vertices 
			int i; 
			for (i = 0; i < p.Vertices.Count; i++) { 
				VertexToOBJ(p.Vertices[i], strbuild); 
				strbuild.Append('\n'); 
			} 
 
			//texture vertices 
			bool hasTextureVertices = false; 
			// The vt block is written only when texture coordinates exist, and the same test
			// decides whether faces use the v/vt form below.
			if (p.TextureCoords.Count > 0) { 
				hasTextureVertices = true; 
				strbuild.Append("# Texture Vertices: ").Append(p.TextureCoords.Count).Append('\n'); 
				for (i = 0; i < p.TextureCoords.Count; i++) { 
					TextureCoordToOBJ(p.TextureCoords[i], strbuild); 
					strbuild.Append('\n'); 
				} 
			} 
 
			//offset the indices 
			int io = 1+vertexOffset; 
			// Texture indices take their own offset because vt lines are numbered separately from
			// v lines in OBJ.
			int to = 1+textureOffset; 
			 
			//object declaration and set commands 
			strbuild.Append("o ").Append(colorsetname).Append('\n').Append("s off").Append(ns).Append('\n'); 
 
			//faces 
			int fboundary = 0; 
			// Indices are consumed three at a time. The counter fboundary runs 0, 1, 2: it writes
			// "f " at 0 and ends the line after 2. For example, indices 0, 1, 2 with no textures
			// and a zero offset give "f 1 2 3 " followed by a newline.
			for (i = 0; i < p.Indices.Count; i++) { 
				if (fboundary == 0) { 
					strbuild.Append("f "); 
				} 
				if (hasTextureVertices) { 
					// The same index picks both the vertex and the texture coordinate, so texture
					// coordinates are taken to line up one-to-one with vertices. For example, with
					// offsets 0 and 4, index 2 is written as "3/7".
					strbuild.Append(p.Indices[i]+io).Append('/').Append(p.Indices[i]+to).Append(' '); 
				} else { 
					strbuild.Append(p.Indices[i]+io).Append(' '); 
				} 
				if (fboundary == 2) { 
					strbuild.Append('\n'); 
				} 
				fboundary++; 
				if (fboundary > 2) { 
					fboundary = 0; 
				} 
			} 
			
			return true; 
		} 
 
		/// <summary>
		/// Casts according to GeometryType, so the runtime type of base0 must agree with it. Any
		/// other GeometryType throws a GraphicsException.
		/// </summary>
		public static bool GeometryToOBJ(GeometryBase base0, StringBuilder strbuild, string colorsetname, string ns, int vertexOffset, int textureOffset) { 
			switch (base0.GeometryType) { 
				case GeometryType.Points: 
					return PointSetToOBJ((PointSet)base0, strbuild, colorsetname, ns, vertexOffset); 
				case GeometryType.Lines: 
					return LineSetToOBJ((LineSet)base0, strbuild, colorsetname, ns, vertexOffset); 
				case GeometryType.Triangles: 
					return TriangleSetToOBJ((TriangleSet)base0, strbuild, colorsetname, ns, vertexOffset, textureOffset); 
				default: 
					throw new GraphicsException("ABCpdf12-1044"); 
			} 
		} 
 
		/// <summary>
		/// Writes a newmtl entry with the color as Kd, trans as the d value and illum 0. The text
		/// ends without a newline, so the caller must separate entries.
		/// </summary>
		public static void CreateSimpleColorMaterial(StringBuilder strbuild, string name, VertexColor c, double trans) { 
			strbuild.Append("newmtl ").Append(name ).Append("\nKd "  ).Append(c.R.ToString("0.#####", CultureInfo.InvariantCulture)).Append(' ').Append(c.G.ToString("0.#####", CultureInfo.InvariantCulture)).Append(' ').Append(c.B.ToString("0.#####", CultureInfo.InvariantCulture)).Append("\nd ").Append(trans.ToString("0.#####", CultureInfo.InvariantCulture)).Append("\nillum 0"); 
		} 
 
		/// <summary>
		/// Kd is fixed to white, and the file name is appended to map_Kd exactly as given, without
		/// quoting.
		/// </summary>
		public static void CreateSimpleTextureMaterial(StringBuilder strbuild, string name, string filename, double trans) { 
			strbuild.Append("newmtl ").Append(name ).Append("\nKd 1 1 1\nmap_Kd "  ).Append(filename).Append("\nd ").Append(trans.ToString("0.#####", CultureInfo.InvariantCulture)).Append("\nillum 0"); 
		} 
	}
}
