/*
 * Tests for page drawing and the 3D/WebGL mesh side: when canvas shapes wait to be flushed, how
 * the material manager keys materials, how the WebGL asset manager merges same-colour geometry,
 * and whether the JSON writers produce parseable members and numbers. The mesh tests add a page
 * mesh first, so later geometry takes indices after it.
 */
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using Xunit;

namespace WebAlvetor.Tests
{
	public class GraphicsJobTests
	{
		[Fact]
		public void ShapesDrawnOnAPageCanvasArePendingUntilFlushed()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				Canvas canvas = Canvas.FromPage(doc, new Resources(doc), doc.Page, 72, 72);
				using (Graphics g = new Graphics(canvas))
				{
					// A rect of zero width draws nothing, so the canvas must have nothing waiting
					// to flush.
					g.FillRect(new SolidBrushV { Color = ColorV.White }, new RectV(10, 10, 0, 50));
					Assert.False(canvas.NeedsFlush());

					g.FillRect(new SolidBrushV { Color = new ColorV(1, 1, 0, 0) }, new RectV(10, 10, 100, 50));
					PenV pen = default(PenV);
					pen.Init(2);
					pen.Brush = new SolidBrushV { Color = ColorV.Black };
					g.DrawEllipse(ref pen, new RectV(20, 20, 60, 30));
					// After a filled rect and an ellipse outline, the canvas has pending graphics.
					// FlushGraphics must report that it wrote them and then clear the pending
					// state.
					Assert.True(canvas.NeedsFlush());

					Assert.True(canvas.FlushGraphics());
					Assert.False(canvas.NeedsFlush());
				}
			}
		}

		[Fact(Skip = "does not run here: the SVG reader names the root element through the hidden string table, whose placeholder can't be an XML element name, so every file is refused as not SVG")]
		public void AnSvgFileIsReadThroughTheSvgReader()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".svg");
			File.WriteAllText(path, "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"200\" height=\"100\"><rect x=\"10\" y=\"10\" width=\"50\" height=\"20\" fill=\"red\"/></svg>");
			try
			{
				using (Doc doc = new Doc())
				{
					doc.Read(path);
					Assert.Equal(1, doc.PageCount);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void ADoubleSidedMaterialIsKeptApartFromItsOneSidedTwin()
		{
			MaterialManager materials = new MaterialManager();
			VertexColor red = new VertexColor(1, 0, 0, 1);
			// Both calls pass the same colour, the same -1 and the same material info, so only the
			// double-sided flag tells them apart. They must still get separate indices.
			int oneSided = materials.AddColorMaterial(red, -1, materials.GetMaterialInfo(), false);
			int doubleSided = materials.AddColorMaterial(red, -1, materials.GetMaterialInfo(), true);
			Assert.NotEqual(oneSided, doubleSided);
			Assert.True(materials.GetMaterialByIndex(doubleSided).Doublesided);
		}

		[Fact]
		public void SameColourPathsMergeOntoTheirOwnVerticesAndALineAfterThemIsKept()
		{
			var settings = new WebAlvetor.ABCpdf14.Internal.WebGL.WebGLAssetManager<MediaProxyFactory, MediaPath>.Settings { AllowMeshConsolidation = true };
			var blend = new WebAlvetor.ABCpdf14.Exporters.BlendInfo(1, 1, 1, WebAlvetor.ABCpdf14.Exporters.BlendMode.Normal, 0);
			var identity = new WebAlvetor.FlashEngine.MatrixD();
			VertexColor red = new VertexColor(1, 0, 0, 1);
			using (var assets = new WebAlvetor.ABCpdf14.Internal.WebGL.WebGLAssetManager<MediaProxyFactory, MediaPath>(in settings))
			using (XRect box = new XRect())
			{
				box.String = "0 0 100 100";
				// The page mesh is added first, so the assertions below expect the merged
				// triangles as object 1 and the line as object 2.
				assets.AddPageMeshColor(box, WebAlvetor.FlashEngine.Argb.White, false, 0);
				// Builds a zig-zag of points at (10i, 10 * (i % 2)) with the given indices. For
				// example, 4 corners give (0,0), (10,10), (20,0) and (30,10).
				WebAlvetor.ABCpdf14.Exporters.PathTessellation Shape(WebAlvetor.ABCpdf14.Exporters.PathObject.GeometryType type, int corners, params int[] indices)
				{
					var points = new WebAlvetor.ABCpdf14.Exporters.PointF[corners];
					for (int i = 0; i < corners; i++)
						points[i] = new WebAlvetor.ABCpdf14.Exporters.PointF(10 * i, 10 * (i % 2));
					return new WebAlvetor.ABCpdf14.Exporters.PathTessellation(type, points, indices, box, false, null);
				}
				var triangles = WebAlvetor.ABCpdf14.Exporters.PathObject.GeometryType.Triangles;
				assets.Add2DGeometry(Shape(triangles, 4, 0, 1, 2, 0, 2, 3), null, box, identity, red, blend, null, 0, false);
				assets.Add2DGeometry(Shape(triangles, 3, 0, 1, 2), null, box, identity, red, blend, null, 0, false);
				assets.Add2DGeometry(Shape(WebAlvetor.ABCpdf14.Exporters.PathObject.GeometryType.Lines, 2, 0, 1), null, box, identity, red, blend, null, 0, false);

				GeometryBase merged = assets.GeometryManager.GetObject(1);
				// With consolidation on, the 4-vertex and 3-vertex triangle sets share one object:
				// 4 + 3 = 7 vertices. The second set's indices 0, 1, 2 are shifted past the first
				// set's vertices to 4, 5, 6.
				Assert.Equal(7, merged.Vertices.Count);
				Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 5, 6 }, merged.Indices);
				Assert.Equal(3, assets.GeometryManager.NumObjects);
				Assert.Equal(2, assets.GeometryManager.GetObject(2).Vertices.Count);

				// Same-colour triangles after the line start a triangle set of their own.
				assets.Add2DGeometry(Shape(triangles, 3, 0, 1, 2), null, box, identity, red, blend, null, 0, false);
				// The new triangles are not merged back into object 1 across the line. They become
				// object 3, and the line keeps its 2 vertices.
				Assert.Equal(4, assets.GeometryManager.NumObjects);
				Assert.Equal(2, assets.GeometryManager.GetObject(2).Vertices.Count);
				Assert.Equal(triangles, assets.GeometryManager.GetObject(3).GeometryType);
			}
		}

		[Fact]
		public void GeometryPositionsAndIndicesAreWrittenAsValidJsonMembers()
		{
			// Two vertices of three coordinates each give 6 position numbers and 2 indices. The
			// output is wrapped in braces with a comma between, so it parses only if each writer
			// emits a complete name-and-array member.
			PointSet points = new PointSet();
			points.AddVerticesAndIndices(new[] { new Vector3D(1.5, 2, 0), new Vector3D(3, 4.25, 0) }, new[] { 0, 1 });
			var json = new System.Text.StringBuilder("{");
			Indent indent = new Indent("\n");
			JSONUtils.GetPositionsAsJSON(points, json, indent);
			json.Append(',');
			JSONUtils.GetIndicesAsJSON(points, json, indent);
			json.Append('}');
			using (var document = System.Text.Json.JsonDocument.Parse(json.ToString()))
			{
				Assert.Equal(6, document.RootElement.GetProperty("Positions").GetArrayLength());
				Assert.Equal(2, document.RootElement.GetProperty("Indices").GetArrayLength());
			}
		}

		[Fact]
		public void ThePageOffsetIsWrittenAsANumberInTheMeshJson()
		{
			var settings = new WebAlvetor.ABCpdf14.Internal.WebGL.WebGLAssetManager<MediaProxyFactory, MediaPath>.Settings();
			using (var assets = new WebAlvetor.ABCpdf14.Internal.WebGL.WebGLAssetManager<MediaProxyFactory, MediaPath>(in settings))
			using (XRect box = new XRect())
			{
				box.String = "0 0 100 100";
				DocData data = new DocData();
				// The page box is registered in the DocData so that WriteAllMeshesAsJSON has a
				// page to place the mesh on.
				data.AddNewPageBox(box);
				assets.AddPageMeshColor(box, WebAlvetor.FlashEngine.Argb.White, false, 0);
				var json = new System.Text.StringBuilder();
				assets.WriteAllMeshesAsJSON(data, json, "\n", 0);
				// The offset must appear as the number 0.0, followed directly by the newline
				// separator passed in.
				Assert.Contains("\"Offset\":0.0\n", json.ToString());
			}
		}
	}
}
