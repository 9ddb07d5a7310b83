/*
 * Builds a WebGL scene from a rendered page and writes it out as JSON, OBJ/MTL and texture assets.
 * Callers first create a page mesh with AddPageMeshColor or AddPageMeshTexture. Images and
 * tessellated paths added after that become children of the newest page mesh, and AddImage and
 * Add2DGeometry throw while no page mesh exists. Each added item registers geometry, a material
 * and a shader in four managers and keeps only their indices in a WebGLMesh, so every writer looks
 * the data up again by index. Consecutive same-coloured triangle paths may be merged into one
 * geometry to reduce the mesh count, tracked through ConsolidatedMesh and PrevColor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.ProxyObjects;
using WebAlvetor.FlashEngine;
using System.IO;
using System.Text;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
	/// <summary>
	/// The managers are exposed as properties, but only the constructor assigns them, so the
	/// indices stored in every WebGLMesh refer to the same four managers for the object's lifetime.
	/// </summary>
	internal sealed class WebGLAssetManager<ProxyFactoryT, PathT> : IDisposable
		where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		public struct Settings
		{
			/// <summary>
			/// Options copied into m_Settings at construction. TextureFolder is where diffuse and
			/// normal maps are looked up, AssetFolder is where texture files and the texture script
			/// file are written, and AssetFolderRelative is the folder path placed in the emitted
			/// script element.
			/// </summary>
			public string TextureID { readonly get; set; }

			public string TextureVariable { readonly get; set; }

			public string AssetFolder { readonly get; set; }

			public string AssetFolderRelative { readonly get; set; }

			public string TextureFolder { readonly get; set; }

			/// <summary>
			/// The two fallback flags are passed to LoadDiffuseMap and LoadNormalMap;
			/// CheckForDiffuseTexture ignores UseFallbackDiffuseMap and passes false.
			/// </summary>
			public bool UseFallbackDiffuseMap { readonly get; set; }

			public bool UseFallbackNormalMap { readonly get; set; }

			/// <summary>
			/// EnableLighting switches triangle shaders to their _Light variants and turns on
			/// normal generation. AddImage and Add2DGeometry use normal maps only when this and the
			/// caller's a_Normalmaps flag are both set, while AddPageMeshColor and
			/// AddPageMeshTexture load a normal map from a_Normalmaps alone.
			/// </summary>
			public bool EnableLighting { readonly get; set; }

			/// <summary>
			/// When false, Add2DGeometry never merges a path into ConsolidatedMesh.
			/// </summary>
			public bool AllowMeshConsolidation { readonly get; set; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool m_HasDiffuseTexture;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool m_HasAlpha;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TextureManager<ProxyFactoryT, PathT> m_TextureManager;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GeometryManager m_GeometryManager;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebGLShaderManager m_ShaderManager;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private MaterialManager m_MaterialManager;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Settings m_Settings;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<WebGLMesh> m_PageMeshes;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_PageMeshCounter;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_MeshCounter;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_PGeoCounter;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebGLMesh m_PageMesh;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebGLMesh m_ConsolidatedMesh;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private VertexColor m_PrevColor;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool m_CalcAutoClip;

		public WebGLAssetManager(Settings a_Settings)
		{
			// Settings is a struct, so later changes to the caller's copy do not reach this
			// manager.
			m_Settings = a_Settings;

			ShaderManager = new WebGLShaderManager();

			GeometryManager = new GeometryManager();

			TextureManager = new TextureManager<ProxyFactoryT, PathT>();

			MaterialManager = new MaterialManager();

			m_PageMeshes = new List<WebGLMesh>();

			HasAlpha = false;

			// All three name counters start at 1, so the first names produced end in 1.
			IncrementCurrentPGeoCounter(1);

			IncrementCurrentMeshCounter(1);

			IncrementCurrentPageMeshCounter(1);

			// No page mesh exists yet; AddImage and Add2DGeometry throw until AddPageMeshColor or
			// AddPageMeshTexture has run.
			PageMesh = null;

			ConsolidatedMesh = null;

			PrevColor = null;

			HasDiffuseTexture = false;
		}

		public void Dispose()
		{
			// Only the texture manager is disposed; the geometry, shader and material managers
			// have no disposal step here.
			if (TextureManager != null)
			{
				TextureManager.Dispose();
			}
		}

		public void AddImage(ImageBitmap a_Image, MatrixD a_CTM, GraphicsStack<ProxyFactoryT, PathT>.Snapshot a_Snapshot, XRect a_MasterViewBox, double a_ZOffset, bool a_Normalmaps)
		{
			// Images are attached as children of the current page mesh, so one must have been
			// created first.
			if (PageMesh == null)
			{
				throw new GraphicsException(ae.amy(-1438782055));
			}

			MatrixD tempCTM = a_CTM.Clone();

			// The image's own transform is folded into tempCTM for the image corners, while the
			// clip bounds below are mapped with a_CTM alone.
			if (a_Image.Transform != null && !a_Image.Transform.IsIdentity)
			{
				tempCTM.Multiply(a_Image.Transform.mTrans, a_Image.Transform);
			}

			// initialize the texture and alpha channels

			int textIndex = TextureManager.CreateTexture(a_Image, a_Snapshot, a_CTM, true);

			// The texture may be larger than the image; OriginalWidth and OriginalHeight give the
			// part actually filled.
			Texture<ProxyFactoryT, PathT> texture = TextureManager.GetTexture(textIndex);

			// Once raised here, HasAlpha stays set for the rest of the scene as far as this class
			// is concerned, so one image with embedded alpha or a clip marks the whole scene as
			// needing material alpha.
			if (a_Image.HasEmbeddedAlpha || a_Snapshot.Clip != null)
			{
				// track whether we need to write the material alpha as well
				HasAlpha = true;
			}

			// calculate vertex and index positions

			double pixelWidth = (double)a_Image.Width;
			double pixelHeight = (double)a_Image.Height;

			// The texture system may allocate a larger texture than the input image (for example with power of two dimensions),
			// so the texture coordinates are calculated to index into the used part of the allocated texture.

			float originalRatioWidth = (float)texture.OriginalWidth / (float)texture.Width;

			// For a 300x200 image in a 512x256 texture the ratios are about 0.586 and 0.781, so
			// the quad uses U from 0 to 0.586 and V from 0.219 to 1.
			float originalRatioHeight = (float)texture.OriginalHeight / (float)texture.Height;

			Vector3D[] pos;

			TextureCoord[] texCoords;

			if (a_Snapshot.Clip != null)
			{
				// A new factory instance is created just to measure the clip path's bounds.
				RectD clipRect = new ProxyFactoryT().GetBounds(a_Snapshot.Clip.Geometry);

				MatrixD ctm = a_CTM;

				// The clip rectangle's corners are transformed by the CTM and boxed again, so a
				// rotated clip becomes its axis-aligned bounding box in page space.
				XRect clipZone = Vector3D.BoundingBoxFromPoints(
					new Vector3D[]
					{
					new Vector3D(clipRect.X, clipRect.Y, 0.0, ctm),
					new Vector3D(clipRect.X + clipRect.Width, clipRect.Y, 0.0, ctm),
					new Vector3D(clipRect.X + clipRect.Width, clipRect.Y + clipRect.Height, 0.0, ctm),
					new Vector3D(clipRect.X, clipRect.Y + clipRect.Height, 0.0, ctm)
					});

				// The image's transformed corners give the unclipped quad in page space.
				XRect texZone = Vector3D.BoundingBoxFromPoints(
					new Vector3D[]
					{
					new Vector3D(0.0, 0.0, 0.0, tempCTM),
					new Vector3D(0.0, pixelHeight, 0.0, tempCTM),
					new Vector3D(pixelWidth, pixelHeight, 0.0, tempCTM),
					new Vector3D(pixelWidth, 0.0, 0.0, tempCTM),
					});

				// Clip by converting clip rect to UV space, and clamping.
				float UStart = 0.0f;
				// These start values equal the unclipped case, the full used part of the texture.
				float UEnd = originalRatioWidth;
				float VStart = 1.0f - originalRatioHeight;
				float VEnd = 1.0f;

				// Each edge of the quad is pulled in to the clip edge where the clip lies inside
				// it, and the matching UV bound moves by the page-space distance divided by the
				// texture's pixel size. For example, a clip left edge 10 units inside the quad on
				// a 512-wide texture raises UStart by 10/512, about 0.0195. Edges where the clip
				// lies outside stay put, so the quad never grows.
				if (clipZone.Left > texZone.Left)
				{
					UStart += (float)(clipZone.Left - texZone.Left) / texture.Width;
					texZone.Left = clipZone.Left;
				}

				if (clipZone.Right < texZone.Right)
				{
					UEnd -= (float)(texZone.Right - clipZone.Right) / texture.Width;
					texZone.Right = clipZone.Right;
				}

				// Bottom is treated as the lower edge, like Left, and Top as the upper edge, like
				// Right; because V falls as Y rises, raising Bottom lowers VEnd and lowering Top
				// raises VStart.
				if (clipZone.Bottom > texZone.Bottom)
				{
					VEnd -= (float)(clipZone.Bottom - texZone.Bottom) / texture.Height;
					texZone.Bottom = clipZone.Bottom;
				}

				if (clipZone.Top < texZone.Top)
				{
					VStart += (float)(texZone.Top - clipZone.Top) / texture.Height;
					texZone.Top = clipZone.Top;
				}

				// The clipped quad is built straight from the box without a transform, because
				// texZone is already in page space.
				pos = new Vector3D[]
				{
					new Vector3D(texZone.Left, texZone.Bottom, 0.0),
					new Vector3D(texZone.Left, texZone.Top, 0.0),
					new Vector3D(texZone.Right, texZone.Top, 0.0),
					new Vector3D(texZone.Right, texZone.Bottom, 0.0)
				};

				// Texture coordinates follow the same corner order as pos: bottom-left, top-left,
				// top-right, bottom-right.
				texCoords = new TextureCoord[]
				{
					new TextureCoord(UStart, VEnd),
					new TextureCoord(UStart, VStart),
					new TextureCoord(UEnd, VStart),
					new TextureCoord(UEnd, VEnd)
				};
			}
			else
			{
				// Corner order is origin, up the height, far corner, along the width, each mapped
				// by tempCTM.
				pos = new Vector3D[]
				{
					new Vector3D(0, 0, 0, tempCTM),
					new Vector3D(0, pixelHeight, 0, tempCTM),
					new Vector3D(pixelWidth, pixelHeight, 0, tempCTM),
					new Vector3D(pixelWidth, 0, 0, tempCTM),
				};

				// V is 1 at the image origin and 1 - originalRatioHeight at the far edge, matching
				// the used slice of the texture computed above.
				texCoords = new TextureCoord[]
				{
					new TextureCoord(0, 1),
					new TextureCoord(0, 1.0f - originalRatioHeight),
					new TextureCoord(originalRatioWidth, 1.0f - originalRatioHeight),
					new TextureCoord(originalRatioWidth, 1)
				};
			}

			// position

			for (int i = 0; i < pos.Length; i++)
			{
				// modify the y position by the z offset
				pos[i].Y += a_ZOffset;
			}

			// Two triangles, 0-1-2 and 0-2-3, cover the four corners.
			int[] inds = new int[] { 0, 1, 2, 0, 2, 3 };

			// normal
			// NOTE: only used if the shader uses this data

			int normalIndex = -1;
			TextureCoord[] normTexCoords = null;

			// Normal map coordinates tile the map every 1024 page units, with V measured down from
			// the top of the master view box. For a 792-high view box, a vertex at x 512, y 0
			// gives u 0.5 and v about 0.773.
			if (m_Settings.EnableLighting && a_Normalmaps)
			{
				normalIndex = TextureManager.LoadNormalMap(m_Settings.TextureFolder, m_Settings.UseFallbackNormalMap);

				double unitsPerTile = 1024;

				double containerHeight = a_MasterViewBox.Height;

				normTexCoords = new TextureCoord[pos.Length];

				for (int i = 0; i < pos.Length; i++)
				{
					double u = pos[i].X / unitsPerTile;
					double v = (containerHeight - pos[i].Y) / unitsPerTile;
					normTexCoords[i] = new TextureCoord(u, v);
				}
			}

			// add the vertices

			TriangleSet set = new TriangleSet();

			set.SetName(GetNextMeshName());

			set.AddVerticesAndIndices(pos, inds);

			set.AddTextureCoords(texCoords);

			// Normals and tangents are generated only when lighting is on; normal map coordinates
			// are attached only when lighting and a_Normalmaps are both set, the same condition
			// that filled normTexCoords.
			if (m_Settings.EnableLighting)
			{
				set.GenerateNormalsAndTangents(GeometryBase.NormalAttributes.PerMesh, true);

				if (a_Normalmaps)
				{
					set.AddNormalMapCoords(normTexCoords);
				}
			}

			int geoIndex = GeometryManager.AddObject(set);

			// The image's own alpha goes into the material, separately from the per-pixel alpha
			// tracked by HasAlpha.
			MaterialInfo materialInfo = MaterialManager.GetMaterialInfo();

			materialInfo.Alpha = a_Image.Alpha;
			int mi = MaterialManager.AddTextureMaterial(textIndex, normalIndex, materialInfo, false);

			// add a mesh object that refers to the shader, geometry and material

			ShaderBase.ShaderCreationFlags creationFlags = ShaderBase.ShaderCreationFlags.None;

			if (m_Settings.EnableLighting && a_Normalmaps)
			{
				creationFlags |= ShaderBase.ShaderCreationFlags.UseNormalMaps;
			}

			int shaderIndex;

			// The lit and unlit texture shaders differ only in shader type; creationFlags adds
			// normal mapping when it applies.
			if (m_Settings.EnableLighting)
			{
				shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Texture_Light, creationFlags);
			}
			else
			{
				shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Texture, creationFlags);
			}

			WebGLMesh mesh = new WebGLMesh(geoIndex, mi, shaderIndex);

			// The image joins the current page mesh's children rather than m_PageMeshes, so it is
			// written nested under that page mesh.
			PageMesh.AddChild(mesh);
		}

		public void AddPageMeshColor(XRect a_Rect, Argb a_Color, bool a_Normalmaps, double a_ZOffset)
		{
			// The normal map is loaded whenever a_Normalmaps is set, regardless of EnableLighting;
			// AddPageMeshGeometry adds the normal map shader flag only when lighting is on.
			int normalIndex = a_Normalmaps ? TextureManager.LoadNormalMap(m_Settings.TextureFolder, m_Settings.UseFallbackNormalMap) : -1;
			MaterialInfo materialInfo = MaterialManager.GetMaterialInfo();
			int mi = MaterialManager.AddColorMaterial(new VertexColor(a_Color), normalIndex, materialInfo, true);

			// AddPageMeshGeometry replaces PageMesh, so later images and paths become children of
			// this new page mesh.
			AddPageMeshGeometry(a_Rect, mi, a_ZOffset);
		}

		public void AddPageMeshTexture(XRect a_Rect, bool a_Normalmaps, double a_ZOffset)
		{
			// An index of -1 from LoadDiffuseMap leaves hasDiffuse false in AddPageMeshGeometry,
			// as CheckForDiffuseTexture also treats -1 as no map.
			int textureIndex = TextureManager.LoadDiffuseMap(m_Settings.TextureFolder, m_Settings.UseFallbackDiffuseMap);
			int normalMapIndex = a_Normalmaps ? TextureManager.LoadNormalMap(m_Settings.TextureFolder, m_Settings.UseFallbackNormalMap) : -1;
			MaterialInfo materialInfo = MaterialManager.GetMaterialInfo();
			int mi = MaterialManager.AddTextureMaterial(textureIndex, normalMapIndex, materialInfo, true);

			AddPageMeshGeometry(a_Rect, mi, a_ZOffset);
		}

		private void AddPageMeshGeometry(XRect a_Rect, int materialIndex, double a_ZOffset)
		{
			// create the page geometry
			Vector3D[] vertices =
			{
				new Vector3D(a_Rect.Left, a_Rect.Bottom + a_ZOffset, 0.0),
				new Vector3D(a_Rect.Right, a_Rect.Bottom + a_ZOffset, 0.0),
				new Vector3D(a_Rect.Right, a_Rect.Top + a_ZOffset, 0.0),
				new Vector3D(a_Rect.Left, a_Rect.Top + a_ZOffset, 0.0),
			};

			// Units per texture tile. This must be consistent with the same value in the AddImage function.
			double unitsPerTile = 1024.0;

			// Width and height are taken as the largest spread between the quad's corners, which
			// stays positive whichever way the rectangle is oriented. For a 612 by 792 page, uMax
			// is about 0.598 and vMax about 0.773, the same 1024-unit tiling used for normal maps
			// in AddImage.
			double containerWidth = Math.Max(Math.Abs(vertices[1].X - vertices[0].X), Math.Abs(vertices[2].X - vertices[0].X));
			double containerHeight = Math.Max(Math.Abs(vertices[2].Y - vertices[0].Y), Math.Abs(vertices[2].Y - vertices[1].Y));

			double uMax = containerWidth / unitsPerTile;
			double vMax = containerHeight / unitsPerTile;

			// V is vMax along the Bottom edge and 0 along the Top edge, so the tiling is anchored
			// at the top of the page.
			TextureCoord[] uv =
			{
				new TextureCoord(0.0, vMax),
				new TextureCoord(uMax, vMax),
				new TextureCoord(uMax, 0.0),
				new TextureCoord(0.0, 0.0)
			};

			Material materialInfo = MaterialManager.GetMaterialByIndex(materialIndex);

			// The material decides what the geometry carries: a colour gives a uniform colour, and
			// a diffuse or normal map index of 0 or more gives texture coordinates.
			bool hasColor = materialInfo.Color != null;
			bool hasDiffuse = materialInfo.DiffuseTextureIndex >= 0;
			bool hasNormalMap = materialInfo.NormalMapIndex >= 0;

			ShaderBase.ShaderCreationFlags creationFlags = ShaderBase.ShaderCreationFlags.None;

			if (m_Settings.EnableLighting && hasNormalMap)
			{
				creationFlags |= ShaderBase.ShaderCreationFlags.UseNormalMaps;
			}

			// The triangles 0-2-1 and 0-3-2 wind the opposite way from the image quads in
			// AddImage.
			int[] inds = new int[]
			{
				0, 2, 1,
				0, 3, 2,
			};

			TriangleSet set = new TriangleSet();

			set.SetName(GetNextPageMeshName());

			set.AddVerticesAndIndices(vertices, inds);

			if (hasDiffuse || hasNormalMap)
			{
				set.AddTextureCoords(uv);
			}

			if (hasColor)
			{
				VertexColor color = materialInfo.Color;
				set.AddUniformColor(color, false);
			}

			// Set the normals.
			if (m_Settings.EnableLighting)
			{
				// Tangents are needed only for normal mapping; otherwise plain per-mesh normals
				// are generated.
				if (hasNormalMap)
				{
					set.GenerateNormalsAndTangents(GeometryBase.NormalAttributes.PerMesh, true);
				}
				else
				{
					set.GenerateNormals(GeometryBase.NormalAttributes.PerMesh);
				}
			}

			int geoIndex = GeometryManager.AddObject(set);

			// add a mesh object that refers to the shader, geometry and material

			int shaderIndex;

			// A colour material picks a colour shader even if a normal map index is also present;
			// only a material without colour gets a texture shader.
			if (m_Settings.EnableLighting)
			{
				if (hasColor)
				{
					shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Color_Light, creationFlags);
				}
				else
				{
					shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Texture_Light, creationFlags);
				}
			}
			else
			{
				if (hasColor)
				{
					shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Color, creationFlags);
				}
				else
				{
					shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Texture, creationFlags);
				}
			}

			// The new page mesh becomes the parent for following AddImage and Add2DGeometry calls
			// and is appended to the list that the JSON and OBJ writers walk.
			PageMesh = new WebGLMesh(geoIndex, materialIndex, shaderIndex);

			m_PageMeshes.Add(PageMesh);
		}

		public void Add2DGeometry(PathTessellation a_Tess, GraphicsStack<ProxyFactoryT, PathT>.Snapshot a_Snapshot, XRect a_ContainerRect, MatrixD a_CTM, VertexColor a_Color, BlendInfo a_BlendInfo, PatternBitmap a_Pattern, double a_ZOffset, bool a_Normalmaps)
		{
			// Paths, like images, hang off the current page mesh, so a page mesh must exist.
			if (PageMesh == null)
			{
				throw new GraphicsException(ae.amy(-1438781989));
			}

			// something wrong
			if (a_Tess.Vertices == null || a_Tess.Indices == null || a_Tess.Type == PathObject.GeometryType.None)
			{
				// A tessellation without vertices, without indices or with no geometry type adds
				// nothing.
				return;
			}

			// Blend alpha below 1 marks the scene as transparent, as image alpha does in AddImage.
			if (a_BlendInfo.Alpha < 1.0)
			{
				HasAlpha = true;
			}

			GeometryBase geometry;
			// A path is merged into the last newly created mesh only when consolidation is
			// allowed, it has no pattern, both it and that mesh's geometry are triangles, and its
			// colour matches PrevColor, the colour of the previous path's material.
			bool mergeable = m_Settings.AllowMeshConsolidation && a_Pattern == null && a_Tess.Type == PathObject.GeometryType.Triangles && ConsolidatedMesh != null && GeometryManager.GetObject(ConsolidatedMesh.GeometryIndex).GeometryType == PathObject.GeometryType.Triangles && PrevColor != null && PrevColor.IsSameColor(a_Color);

			// also confirm the total number of indices doesn't exceed the maximum size
			if (mergeable && GeometryManager.GetObject(ConsolidatedMesh.GeometryIndex).Indices.Count + a_Tess.Indices.Length >= ushort.MaxValue)
			{
				// Merging stops once the combined index count would reach ushort.MaxValue (65535).
				// For example, 65000 existing indices plus 600 new ones gives 65600, so the path
				// starts a fresh mesh instead.
				mergeable = false;
			}

			// bounds of the path in page space, used to map the pattern onto the shape
			double boundsX = 0.0;
			double boundsY = 0.0;
			double boundsWidth = 0.0;
			double boundsHeight = 0.0;

			// The tessellation bounds are in path space; the lines below map them to page space
			// using only the CTM's scale entries Matrix00 and Matrix11 and its translation entries
			// Matrix20 and Matrix21.
			a_Tess.Bounds.DirectRect.GetRect(ref boundsX, ref boundsY, ref boundsWidth, ref boundsHeight);

			double scaledWidth = boundsWidth * a_CTM.Matrix00;
			double scaledHeight = boundsHeight * a_CTM.Matrix11;
			// offsetX and offsetY are the negated page-space origin of the bounds, so adding them
			// to a transformed vertex gives its distance from that corner. With bounds x 10, width
			// 100, Matrix00 2 and Matrix20 5, scaledWidth is 200 and offsetX is -25, so a vertex
			// at page x 125 maps to (125 - 25) / 200 = 0.5.
			double offsetX = -(boundsX * a_CTM.Matrix00 + a_CTM.Matrix20);
			double offsetY = -(boundsY * a_CTM.Matrix11 + a_CTM.Matrix21);

			// texture

			bool diffuse = a_Pattern != null;

			int textIndex = -1;
			Texture<ProxyFactoryT, PathT> texture = null;

			if (diffuse)
			{
				// Only patterned paths get a texture, and the pattern's pixel alpha raises
				// HasAlpha.
				textIndex = TextureManager.CreateTexture(a_Pattern, a_Snapshot, a_CTM, true);

				texture = TextureManager.GetTexture(textIndex);

				// track whether we need to write the material alpha as well
				if (a_Pattern.Pixels.HasAlpha)
				{
					HasAlpha = true;
				}
			}

			// Texture coordinates are produced only for triangles; a patterned line or point set
			// still gets a texture material below but no UVs.
			bool textured = texture != null && a_Tess.Type == PathObject.GeometryType.Triangles;

			// account for, and adjust for, excess texture space
			double originalRatioWidth = 1.0;

			double originalRatioHeight = 1.0;

			if (textured)
			{
				originalRatioWidth = (double)texture.OriginalWidth / (double)texture.Width;

				originalRatioHeight = (double)texture.OriginalHeight / (double)texture.Height;
			}

			// indices
			int[] inds = a_Tess.Indices;

			if (mergeable)
			{
				// rebuild indices
				inds = new int[a_Tess.Indices.Length];

				// Each tessellation's indices are zero-based, so they are shifted past the
				// existing data. The shift uses the consolidated geometry's vertex count as the
				// vertex offset. For example, 300 existing vertices turn incoming index 0 into 300.
				int eix = GeometryManager.GetObject(ConsolidatedMesh.GeometryIndex).Vertices.Count;

				for (int ix = 0; ix < a_Tess.Indices.Length; ix++)
				{
					inds[ix] = a_Tess.Indices[ix] + eix;
				}
			}

			// vertices and texture coords
			Vector3D[] vertices = new Vector3D[a_Tess.Vertices.Length];

			// uv stays null unless textured, and it is read only under that same condition.
			TextureCoord[] uv = textured ? new TextureCoord[a_Tess.Vertices.Length] : null;

			for (int i = 0; i < a_Tess.Vertices.Length; i++)
			{
				// The Z offset is added to the path-space Y before the CTM is applied, whereas
				// AddImage adds it after transforming.
				vertices[i] = new Vector3D((double)a_Tess.Vertices[i].X, a_Tess.Vertices[i].Y + a_ZOffset, 0, a_CTM);

				if (textured)
				{
					// GetUVCoord clamps the position within the bounds to 0..1, then the ratio
					// restricts it to the used part of the texture, as in AddImage.
					double u = GetUVCoord((vertices[i].X + offsetX) / scaledWidth) * originalRatioWidth;
					double v = GetUVCoord((vertices[i].Y + offsetY) / scaledHeight) * originalRatioHeight;
					uv[i] = new TextureCoord(u, v);
				}
			}

			// create geometry
			bool needsLighting = false;

			// Only triangle sets are lit; lines and points keep needsLighting false, so they get
			// no normals and no normal map.
			if (a_Tess.Type == PathObject.GeometryType.Triangles)
			{
				needsLighting = m_Settings.EnableLighting;

				if (mergeable)
				{
					// A merged path's vertices are appended to the existing geometry object
					// itself, so no new geometry is registered.
					geometry = GeometryManager.GetObject(ConsolidatedMesh.GeometryIndex);
				}
				else
				{
					geometry = new TriangleSet();
				}
			}
			else if (a_Tess.Type == PathObject.GeometryType.Lines)
			{
				geometry = new LineSet();
			}
			else if (a_Tess.Type == PathObject.GeometryType.Points)
			{
				geometry = new PointSet();
			}
			else
			{
				// Any other geometry type is rejected; the None type already returned earlier.
				throw new GraphicsException(ae.amy(-1438782202));
			}

			// normal map
			int normalMap = -1;

			TextureCoord[] nUV = null;

			// Same 1024-unit tiling as AddImage, but with V measured from the container
			// rectangle's height.
			if (m_Settings.EnableLighting && a_Normalmaps && needsLighting)
			{
				normalMap = TextureManager.LoadNormalMap(m_Settings.TextureFolder, m_Settings.UseFallbackNormalMap);

				double unitsPerTile = 1024;

				double containerHeight = a_ContainerRect.Height;

				nUV = new TextureCoord[vertices.Length];

				for (int i = 0; i < vertices.Length; i++)
				{
					double u = vertices[i].X / unitsPerTile;
					double v = (containerHeight - vertices[i].Y) / unitsPerTile;
					nUV[i] = new TextureCoord(u, v);
				}
			}

			int materialIndex;

			if (mergeable)
			{
				// A merged path reuses the target mesh's material, which by the merge rule has the
				// same colour.
				materialIndex = ConsolidatedMesh.MaterialIndex;
			}
			else
			{
				MaterialInfo materialInfo = MaterialManager.GetMaterialInfo();

				// Without a pattern texture the path gets a colour material built from a_Color;
				// with one, a texture material.
				materialIndex = texture == null ? MaterialManager.AddColorMaterial(a_Color, normalMap, materialInfo, false) : MaterialManager.AddTextureMaterial(textIndex, normalMap, materialInfo, false);
			}

			// PrevColor records the colour of the material just used and is what the next call
			// compares against; if that material has no colour this is null, and the next path
			// cannot merge.
			PrevColor = MaterialManager.GetMaterialByIndex(materialIndex).Color;

			// set geometry
			if (mergeable == false)
			{
				// Name and uniform colour are set only on a new geometry; a merged path shares
				// those of the target.
				geometry.SetName(GetNextPGeoName());

				if (PrevColor != null)
				{
					geometry.AddUniformColor(PrevColor, false);
				}
			}

			// For a merged path this appends to the existing geometry using the shifted indices
			// computed above.
			geometry.AddVerticesAndIndices(vertices, inds);

			// Set the normals.
			if (needsLighting && !mergeable)
			{
				// Tangents are generated when normal maps are requested, plain normals otherwise;
				// merged paths skip this step.
				if (a_Normalmaps)
				{
					geometry.GenerateNormalsAndTangents(GeometryBase.NormalAttributes.PerMesh, true);
				}
				else
				{
					geometry.GenerateNormals(GeometryBase.NormalAttributes.PerMesh);
				}
			}

			// nUV is non-null only when lighting and a_Normalmaps are both set and the path is
			// triangles.
			if (a_Normalmaps && nUV != null)
			{
				geometry.AddNormalMapCoords(nUV);
			}

			if (textured)
			{
				geometry.AddTextureCoords(uv);
			}

			// create the mesh
			int geoIndex;

			if (mergeable)
			{
				geoIndex = ConsolidatedMesh.GeometryIndex;
			}
			else
			{
				geoIndex = GeometryManager.AddObject(geometry);
			}

			int shaderIndex;

			// Triangle shaders follow the pattern and lighting settings; lines and points always
			// use unlit colour shaders.
			if (mergeable)
			{
				shaderIndex = ConsolidatedMesh.ShaderIndex;
			}
			else if (a_Tess.Type == PathObject.GeometryType.Triangles)
			{
				ShaderBase.ShaderCreationFlags creationFlags = ShaderBase.ShaderCreationFlags.None;

				if (m_Settings.EnableLighting && a_Normalmaps)
				{
					creationFlags |= ShaderBase.ShaderCreationFlags.UseNormalMaps;
				}

				ShaderBase.ShaderType setType = diffuse ? (m_Settings.EnableLighting ? ShaderBase.ShaderType.TriangleSet_Texture_Light : ShaderBase.ShaderType.TriangleSet_Texture) : (m_Settings.EnableLighting ? ShaderBase.ShaderType.TriangleSet_Color_Light : ShaderBase.ShaderType.TriangleSet_Color);

				shaderIndex = ShaderManager.GetCreateShaderForType(setType, creationFlags);
			}
			else if (a_Tess.Type == PathObject.GeometryType.Lines)
			{
				shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.Lineset_Color, ShaderBase.ShaderCreationFlags.None);
			}
			else if (a_Tess.Type == PathObject.GeometryType.Points)
			{
				shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.Pointset_Color, ShaderBase.ShaderCreationFlags.None);
			}
			else
			{
				throw new GraphicsException(ae.amy(-1438782141));
			}

			if (mergeable == false)
			{
				WebGLMesh mesh = new WebGLMesh(geoIndex, materialIndex, shaderIndex);

				// Only a newly created mesh becomes the merge target for following paths. Lines
				// and points also become the target, but a later triangle path merges only into
				// a triangle set.
				ConsolidatedMesh = mesh;

				// The new mesh goes under the current page mesh, like images in AddImage.
				PageMesh.AddChild(mesh);
			}
		}

		public void WriteTexturesAsJson(XmlWriter a_Writer, bool includeInSelf, in RenderImage.EncodeParam a_Encode, TextureImageType a_ImageType)
		{
			// Both folder settings must be non-empty; a null value fails on .Length before this
			// check can report it.
			if ((m_Settings.AssetFolder.Length == 0 || m_Settings.AssetFolderRelative.Length == 0))
			{
				throw new GraphicsException(ae.amy(-1438782325));
			}

			// With includeInSelf the texture JSON is embedded directly in the output; otherwise it
			// is written to a separate script file in the asset folder that the output links to.
			if (includeInSelf)
			{
				WriteTexturesAsJsonJS(a_Writer, a_Encode, a_ImageType);
			}
			else
			{
				WriteTexturesAsJsonHTML(a_Writer, a_Encode, a_ImageType);
			}
		}

		public void WriteTexturesAsHiddenImages(XmlWriter a_Writer, in RenderImage.EncodeParam a_Encode, TextureImageType a_ImageType)
		{
			if ((m_Settings.AssetFolder.Length == 0 || m_Settings.AssetFolderRelative.Length == 0))
			{
				throw new GraphicsException(ae.amy(-1438782442));
			}

			// Each texture becomes one element whose id is a fixed prefix plus the texture index,
			// with the texture's width and height and its image encoded as Base64 in an attribute.
			for (int t = 0; t < TextureManager.NumTextures; t++)
			{
				string id = ae.amy(-1438739391) + t.ToString();

				Texture<ProxyFactoryT, PathT> tempTexture = TextureManager.GetTexture(t);

				a_Writer.WriteStartElement(ae.amy(-1438674873));

				a_Writer.WriteAttributeString(ae.amy(-1438965690), id);

				a_Writer.WriteAttributeString(ae.amy(-1438667038), tempTexture.Width.ToString());

				a_Writer.WriteAttributeString(ae.amy(-1438667242), tempTexture.Height.ToString());

				a_Writer.WriteAttributeString(ae.amy(-1438667133), ae.amy(-1438782339));

				a_Writer.WriteAttributeString(ae.amy(-1438674673), tempTexture.GetAsBase64String(true, a_Encode, a_ImageType));

				a_Writer.WriteEndElement();
			}
		}

		public void WriteTexturesToFiles(in RenderImage.EncodeParam a_Encode, TextureImageType a_ImageType)
		{
			// Only AssetFolder is required here, since no relative path is written.
			if ((m_Settings.AssetFolder.Length == 0))
			{
				throw new GraphicsException(ae.amy(-1438782360));
			}

			TextureManager.WriteTexturesAsImageFiles(m_Settings.AssetFolder, a_Encode, a_ImageType);
		}

		public void WriteAllMaterialsAsJSON(StringBuilder a_Builder, Indent a_Indent)
		{
			// Writes a named array of material objects, each with name, specular colour, alpha,
			// shininess and a 1 or 0 double-sided flag.
			a_Builder.Append(a_Indent.String).Append(ae.amy(-1438781487)).Append(a_Indent.LineDelimiter).Append(a_Indent.OpenBlock(1, '['));

			for (int i = 0; i < MaterialManager.NumMaterials; i++)
			{
				Material material = MaterialManager.GetMaterialByIndex(i);

				a_Builder.Append(a_Indent.OpenBlock(1, '{')).Append(a_Indent.String).Append(ae.amy(-1438781492)).Append(material.Name).Append(ae.amy(-1438677048)).Append(a_Indent.LineDelimiter).Append(a_Indent.String).Append(ae.amy(-1438781444)).Append('[');

				JSONUtils.VertexColorToJSON(material.SpecularColor, a_Builder, true);

				a_Builder.Append(ae.amy(-1438781461)).Append(a_Indent.LineDelimiter).Append(a_Indent.String).Append(ae.amy(-1438781680)).Append(material.Alpha.ToString(ae.amy(-1438831218))).Append(',').Append(a_Indent.LineDelimiter).Append(a_Indent.String).Append(ae.amy(-1438781682)).Append(material.Shininess.ToString(ae.amy(-1438751482))).Append(',').Append(a_Indent.LineDelimiter).Append(a_Indent.String).Append(ae.amy(-1438781638)).Append(material.Doublesided ? '1' : '0').Append(a_Indent.LineDelimiter).Append(a_Indent.CloseBlock(0, '}'));

				// A comma separates entries but none follows the last one; with no materials the
				// array is empty.
				if (i < MaterialManager.NumMaterials - 1)
				{
					a_Builder.Append(',');
				}

				a_Builder.Append(a_Indent.LineDelimiter);
			}

			// The trailing comma is there because WriteAllMeshesAsJSON writes more fields after
			// the materials.
			a_Builder.Append(a_Indent.CloseBlock(0, ']')).Append(',').Append(a_Indent.LineDelimiter);
		}

		public void WriteAllMeshesAsJSON(DocData a_Doc, StringBuilder a_Builder, string a_TabStr, ushort a_Indent)
		{
			Indent indent = new Indent(4, a_TabStr);
			indent.More(a_Indent);

			// The output is one object: materials, then a content object holding the document's
			// total width and height with a zero third value, the axis and grid helper meshes, and
			// the page meshes with their nested children.
			a_Builder.Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));

			// write materials lookup

			WriteAllMaterialsAsJSON(a_Builder, indent);

			// write content

			a_Builder.Append(indent.String).Append(ae.amy(-1438781612)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));

			a_Builder.Append(indent.String).Append(ae.amy(-1438781630)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append(ae.amy(-1438781579)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append(ae.amy(-1438781586)).Append(a_Doc.TotalWidth.ToString(ae.amy(-1438831218))).Append(',').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(-1438781806)).Append(a_Doc.TotalHeight.ToString(ae.amy(-1438831218))).Append(',').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(-1438781818)).Append((0.0).ToString(ae.amy(-1438831218))).Append(indent.LineDelimiter).Append(indent.CloseBlock(1, '}')).Append(indent.CloseBlock(0, '}')).Append(',').Append(indent.LineDelimiter);

			a_Builder.Append(indent.String).Append(ae.amy(-1438781814)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));

			// grid geometry
			a_Builder.Append(indent.String).Append(ae.amy(-1438781765)).Append(indent.LineDelimiter);
			// The helper meshes register new geometry, materials and shaders in the managers each
			// time they are written, so each call to this method adds more objects to them.
			WriteAxisMesh(a_Builder, indent);
			a_Builder.Append(',').Append(indent.LineDelimiter).Append(indent.String).Append(ae.amy(-1438781779)).Append(indent.LineDelimiter);
			WriteGridMesh(a_Builder, indent);
			a_Builder.Append(indent.LineDelimiter).Append(indent.CloseBlock(0, '}')).Append(',').Append(indent.LineDelimiter);

			// page geometry
			a_Builder.Append(indent.String).Append(ae.amy(-1438781729)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '['));

			// Only page meshes are listed at this level; images and paths appear inside them
			// through WriteMesh's recursion into children.
			for (int i = 0; i < m_PageMeshes.Count; i++)
			{
				WebGLMesh mesh = m_PageMeshes[i];

				WriteMesh(mesh, a_Builder, indent);

				if (i < m_PageMeshes.Count - 1)
				{
					a_Builder.Append(',');
				}

				a_Builder.Append(indent.LineDelimiter);
			}

			a_Builder.Append(indent.CloseBlock(1, ']'));

			a_Builder.Append(indent.CloseBlock(1, '}')).Append(indent.CloseBlock(1, '}'));
		}

		public void WriteAllMeshesAsOBJ(StringBuilder a_Builder)
		{
			// OBJ indices count across the whole file, so each mesh is written with the totals of
			// the meshes before it. If the first mesh has 4 vertices and 4 texture coordinates,
			// the second is written with offsets 4 and 4.
			int numVertices = 0;
			int numTexCoords = 0;

			for (int i = 0; i < m_PageMeshes.Count; i++)
			{
				WebGLMesh mesh = m_PageMeshes[i];

				string meshName = ae.amy(-1438781745) + i.ToString();

				// Each page mesh's own geometry is written here; its children are not visited by
				// this loop.
				GeometryBase geometry = GeometryManager.GetObject(mesh.GeometryIndex);

				Material materialInfo = MaterialManager.GetMaterialByIndex(mesh.MaterialIndex);

				OBJUtils.GeometryToOBJ(geometry, a_Builder, meshName, materialInfo.Name, numVertices, numTexCoords);

				a_Builder.Append(ae.amy(-1438781709));

				// update for next mesh
				numVertices += geometry.Vertices.Count;
				numTexCoords += geometry.TextureCoords.Count;
			}
		}

		public void WriteAllMaterialsAsMTL(string a_OBJFile, in RenderImage.EncodeParam a_Encode, TextureImageType a_ImageType)
		{
			// Texture files are written to AssetFolder first, which also throws if AssetFolder is
			// empty, before the material library text is assembled.
			WriteTexturesToFiles(a_Encode, a_ImageType);

			StringBuilder builder = new StringBuilder(ae.amy(-1438781704));

			for (int i = 0; i < MaterialManager.NumMaterials; i++)
			{
				Material material = MaterialManager.GetMaterialByIndex(i);

				// A material with a diffuse texture index refers to that texture's file name; any
				// other material is written by its colour.
				if (material.DiffuseTextureIndex >= 0)
				{
					OBJUtils.CreateSimpleTextureMaterial(builder, material.Name, TextureManager.GetTextureFilename(material.DiffuseTextureIndex, a_ImageType), material.Alpha);
				}
				else
				{
					OBJUtils.CreateSimpleColorMaterial(builder, material.Name, material.Color, material.Alpha);
				}
			}

			// File.WriteAllText replaces any existing file at a_OBJFile with the material library
			// text.
			File.WriteAllText(a_OBJFile, builder.ToString());
		}

		public double CalculateFarClip(double offset = 0.0)
		{
			// NearClip is fixed at 1, so camDist is 2 plus offset, and the result is the next
			// power of ten above it. Offset 0 gives log10(2) about 0.301 and floor(1.301) is 1, so
			// 10; offset 500 gives 502, floor(3.70) is 3, so 1000. A camDist of exactly 100 gives
			// 1000. A camDist of 0 yields 0, and a negative one yields NaN.
			double camDist = NearClip * 2.0 + offset;

			return Math.Pow(10.0, Math.Floor(Math.Log10(camDist) + 1.0));
		}

		public void CheckForDiffuseTexture()
		{
			// Fallback is disabled here, so HasDiffuseTexture reports only a real diffuse map in
			// TextureFolder; an index of -1 means none was loaded.
			int index = TextureManager.LoadDiffuseMap(m_Settings.TextureFolder, false);

			if (index == -1)
			{
				HasDiffuseTexture = false;
			}
			else
			{
				HasDiffuseTexture = true;
			}
		}

		public bool HasDiffuseTexture
		{
			get { return m_HasDiffuseTexture; }
			private set
			{
				m_HasDiffuseTexture = value;
			}
		}

		private void WriteMesh(WebGLMesh a_CurrentMesh, StringBuilder a_Builder, Indent a_Indent)
		{
			// All of a mesh's data is fetched by index from the managers this class owns.
			GeometryBase geo = GeometryManager.GetObject(a_CurrentMesh.GeometryIndex);
			ShaderBase shader = ShaderManager.GetShader(a_CurrentMesh.ShaderIndex);
			string sName = shader.Name;
			ShaderBase.MeshAttributes meshAttributes = shader.UsedMeshAttributes;
			ShaderBase.MeshUniforms meshUniforms = shader.UsedMeshUniforms;

			bool writeDiffuseMap, writeNormalMap, hasChildren;
			int i;
			Material material = MaterialManager.GetMaterialByIndex(a_CurrentMesh.MaterialIndex);
			int diffuseTextureIndex = material.DiffuseTextureIndex;
			int normalMapIndex = material.NormalMapIndex;

			// A diffuse map is written only if the shader declares the diffuse uniform, the
			// material has a texture and the geometry has coordinates for it; a normal map may
			// instead use the geometry's texture coordinates.
			writeDiffuseMap = (meshUniforms & ShaderBase.MeshUniforms.DiffuseTexture) != 0 && diffuseTextureIndex >= 0 && geo.HasTextureCoords;
			writeNormalMap = (meshUniforms & ShaderBase.MeshUniforms.NormalMap) != 0 && normalMapIndex >= 0 && (geo.HasNormalMapCoords || geo.HasTextureCoords);
			hasChildren = a_CurrentMesh.Children.Count > 0;

			a_Builder.Append(a_Indent.OpenBlock(1, '{'));

			a_Builder.Append(a_Indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.GeometryType)).Append(ae.amy(-1438781922)).Append(GeometryBase.GetGeometryTypeString(geo.GeometryType)).Append(ae.amy(-1438677048)).Append(a_Indent.LineDelimiter);

			a_Builder.Append(a_Indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DisplayName)).Append(ae.amy(-1438781922)).Append(geo.Name).Append(ae.amy(-1438677048)).Append(a_Indent.LineDelimiter);

			a_Builder.Append(a_Indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Shader)).Append(ae.amy(-1438781922)).Append(sName).Append(ae.amy(-1438677048)).Append(a_Indent.LineDelimiter);

			// Lines and points are written with an empty material name.
			a_Builder.Append(a_Indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Material)).Append(ae.amy(-1438781922)).Append(geo.GeometryType == PathObject.GeometryType.Triangles ? material.Name : string.Empty).Append(ae.amy(-1438677048)).Append(a_Indent.LineDelimiter);

			// Attribute and uniform flag sets are written as their integer values.
			a_Builder.Append(a_Indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.MeshAttributes)).Append(ae.amy(-1438781947)).Append((int)meshAttributes).Append(',').Append(a_Indent.LineDelimiter);

			a_Builder.Append(a_Indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.MeshUniforms)).Append(ae.amy(-1438781947)).Append((int)meshUniforms).Append(',').Append(a_Indent.LineDelimiter);

			JSONUtils.GetPositionsAsJSON(geo, a_Builder, a_Indent);

			a_Builder.Append(',').Append(a_Indent.LineDelimiter);

			JSONUtils.GetIndicesAsJSON(geo, a_Builder, a_Indent);

			// Each optional block below chooses its trailing separator by checking which later
			// blocks may also be written.
			if ((geo.HasColors || geo.HasTextureCoords || geo.HasNormals) || writeDiffuseMap)
			{
				a_Builder.Append(',').Append(a_Indent.LineDelimiter);
			}
			else
			{
				a_Builder.Append(a_Indent.LineDelimiter);
			}

			if (geo.HasNormals)
			{
				// The normals block is always followed by the normal attributes field.
				JSONUtils.GetNormalsAsJSON(geo, a_Builder, a_Indent); a_Builder.Append(',').Append(a_Indent.LineDelimiter);

				a_Builder.Append(a_Indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalAttributes)).Append(ae.amy(-1438781947)).Append((int)geo.NormalAttr);

				if ((geo.HasTangents || geo.HasBitangents || geo.HasColors) || writeDiffuseMap || hasChildren)
				{
					a_Builder.Append(',').Append(a_Indent.LineDelimiter);
				}
				else
				{
					a_Builder.Append(a_Indent.LineDelimiter);
				}
			}

			// Tangents and bitangents are written only together with a normal map.
			if (geo.HasTangents && writeNormalMap)
			{
				JSONUtils.GetTangentsAsJSON(geo, a_Builder, a_Indent);

				if ((geo.HasBitangents || geo.HasColors) || writeDiffuseMap)
				{
					a_Builder.Append(',').Append(a_Indent.LineDelimiter);
				}
				else
				{
					a_Builder.Append(a_Indent.LineDelimiter);
				}
			}

			if (geo.HasBitangents && writeNormalMap)
			{
				JSONUtils.GetBitangentsAsJSON(geo, a_Builder, a_Indent);

				if (geo.HasColors || writeDiffuseMap || hasChildren)
				{
					a_Builder.Append(',').Append(a_Indent.LineDelimiter);
				}
				else
				{
					a_Builder.Append(a_Indent.LineDelimiter);
				}
			}

			if (geo.HasColors)
			{
				// Colours are written together with their own index list.
				JSONUtils.GetColorsAsJSON(geo, a_Builder, a_Indent); a_Builder.Append(',').Append(a_Indent.LineDelimiter);

				JSONUtils.GetColorIndicesAsJSON(geo, a_Builder, a_Indent);

				if (writeDiffuseMap || writeNormalMap || hasChildren)
				{
					a_Builder.Append(',').Append(a_Indent.LineDelimiter);
				}
				else
				{
					a_Builder.Append(a_Indent.LineDelimiter);
				}
			}

			if (writeDiffuseMap)
			{
				JSONUtils.GetTexCoordsAsJSON(geo, a_Builder, a_Indent); a_Builder.Append(',').Append(a_Indent.LineDelimiter);

				// The diffuse texture is referenced as a string made of a fixed prefix and the
				// texture index.
				a_Builder.Append(a_Indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DiffuseTexture)).Append(ae.amy(-1438781947)).Append(ae.amy(-1438781941)).Append(diffuseTextureIndex).Append('"');

				if (writeNormalMap || hasChildren)
				{
					a_Builder.Append(',').Append(a_Indent.LineDelimiter);
				}
				else
				{
					a_Builder.Append(a_Indent.LineDelimiter);
				}
			}

			if (writeNormalMap)
			{
				// Dedicated normal map coordinates are preferred; otherwise the texture
				// coordinates are written, unless the diffuse block already wrote them.
				if (geo.NormalMapCoords.Count > 0)
				{
					JSONUtils.GetNormalMapCoordsAsJSON(geo, a_Builder, a_Indent);
					a_Builder.Append(',').Append(a_Indent.LineDelimiter);
				}
				else if (geo.TextureCoords.Count > 0 && !writeDiffuseMap)
				{
					JSONUtils.GetTexCoordsAsJSON(geo, a_Builder, a_Indent);
					a_Builder.Append(',').Append(a_Indent.LineDelimiter);
				}

				a_Builder.Append(a_Indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalMap)).Append(ae.amy(-1438781947)).Append(ae.amy(-1438781941)).Append(normalMapIndex).Append('"');

				if (hasChildren)
				{
					a_Builder.Append(',').Append(a_Indent.LineDelimiter);
				}
				else
				{
					a_Builder.Append(a_Indent.LineDelimiter);
				}
			}

			// recursively write children
			if (hasChildren)
			{
				// Children are written by this same method, so the nesting depth follows the mesh
				// tree.
				a_Builder.Append(a_Indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Children)).Append(ae.amy(-1438781947)).Append(a_Indent.LineDelimiter).Append(a_Indent.OpenBlock(1, '['));

				for (i = 0; i < a_CurrentMesh.Children.Count; i++)
				{
					WriteMesh(a_CurrentMesh.Children[i], a_Builder, a_Indent);

					if (i < a_CurrentMesh.Children.Count - 1)
					{
						a_Builder.Append(',');
					}

					a_Builder.Append(a_Indent.LineDelimiter);
				}

				a_Builder.Append(a_Indent.CloseBlock(1, ']'));
			}

			a_Builder.Append(a_Indent.CloseBlock(0, '}'));
		}

		private void WriteCubeMesh(StringBuilder a_Builder, Indent a_Indent)
		{
			// create a cube mesh as triangle geometry, four vertices per face

			Vector3D[] positions = new Vector3D[]
			{
				new Vector3D(250.0, -250.0, -250.0), new Vector3D(-250.0, -250.0, -250.0), new Vector3D(-250.0, 250.0, -250.0), new Vector3D(250.0, 250.0, -250.0),
				new Vector3D(-250.0, -250.0, -250.0), new Vector3D(-250.0, -250.0, 250.0), new Vector3D(-250.0, 250.0, 250.0), new Vector3D(-250.0, 250.0, -250.0),
				new Vector3D(-250.0, -250.0, 250.0), new Vector3D(250.0, -250.0, 250.0), new Vector3D(250.0, 250.0, 250.0), new Vector3D(-250.0, 250.0, 250.0),
				new Vector3D(250.0, -250.0, 250.0), new Vector3D(250.0, -250.0, -250.0), new Vector3D(250.0, 250.0, -250.0), new Vector3D(250.0, 250.0, 250.0),
				new Vector3D(-250.0, 250.0, 250.0), new Vector3D(250.0, 250.0, 250.0), new Vector3D(250.0, 250.0, -250.0), new Vector3D(-250.0, 250.0, -250.0),
				new Vector3D(-250.0, -250.0, -250.0), new Vector3D(250.0, -250.0, -250.0), new Vector3D(250.0, -250.0, 250.0), new Vector3D(-250.0, -250.0, 250.0),
			};

			// The cube spans -250 to 250 on each axis with 24 vertices, four per face, so each
			// face carries its own tangents and texture coordinates; each face is two triangles,
			// such as 0-1-2 and 2-3-0.
			int[] inds = new int[]
			{
				0, 1, 2, 2, 3, 0,
				4, 5, 6, 6, 7, 4,
				8, 9, 10, 10, 11, 8,
				12, 13, 14, 14, 15, 12,
				16, 17, 18, 18, 19, 16,
				20, 21, 22, 22, 23, 20
			};

			// Tangents and bitangents are given directly rather than generated, one constant pair
			// per face.
			Vector3D[] tangents = new Vector3D[]
			{
				new Vector3D(-1.0, 0.0, 0.0), new Vector3D(-1.0, 0.0, 0.0), new Vector3D(-1.0, 0.0, 0.0), new Vector3D(-1.0, 0.0, 0.0),
				new Vector3D(0.0, 0.0, 1.0), new Vector3D(0.0, 0.0, 1.0), new Vector3D(0.0, 0.0, 1.0), new Vector3D(0.0, 0.0, 1.0),
				new Vector3D(1.0, 0.0, 0.0), new Vector3D(1.0, 0.0, 0.0), new Vector3D(1.0, 0.0, 0.0), new Vector3D(1.0, 0.0, 0.0),
				new Vector3D(0.0, 0.0, -1.0), new Vector3D(0.0, 0.0, -1.0), new Vector3D(0.0, 0.0, -1.0), new Vector3D(0.0, 0.0, -1.0),
				new Vector3D(1.0, 0.0, 0.0), new Vector3D(1.0, 0.0, 0.0), new Vector3D(1.0, 0.0, 0.0), new Vector3D(1.0, 0.0, 0.0),
				new Vector3D(1.0, 0.0, 0.0), new Vector3D(1.0, 0.0, 0.0), new Vector3D(1.0, 0.0, 0.0), new Vector3D(1.0, 0.0, 0.0),
			};

			Vector3D[] bitangents = new Vector3D[]
			{
				new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0),
				new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0),
				new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0),
				new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0), new Vector3D(0.0, 1.0, 0.0),
				new Vector3D(0.0, 0.0, -1.0), new Vector3D(0.0, 0.0, -1.0), new Vector3D(0.0, 0.0, -1.0), new Vector3D(0.0, 0.0, -1.0),
				new Vector3D(0.0, 0.0, 1.0), new Vector3D(0.0, 0.0, 1.0), new Vector3D(0.0, 0.0, 1.0), new Vector3D(0.0, 0.0, 1.0),
			};

			TextureCoord[] texCoords = new TextureCoord[]
			{
				new TextureCoord(0.0, 0.0), new TextureCoord(1.0, 0.0), new TextureCoord(1.0, 1.0), new TextureCoord(0.0, 1.0),
				new TextureCoord(0.0, 0.0), new TextureCoord(1.0, 0.0), new TextureCoord(1.0, 1.0), new TextureCoord(0.0, 1.0),
				new TextureCoord(0.0, 0.0), new TextureCoord(1.0, 0.0), new TextureCoord(1.0, 1.0), new TextureCoord(0.0, 1.0),
				new TextureCoord(0.0, 0.0), new TextureCoord(1.0, 0.0), new TextureCoord(1.0, 1.0), new TextureCoord(0.0, 1.0),
				new TextureCoord(0.0, 0.0), new TextureCoord(1.0, 0.0), new TextureCoord(1.0, 1.0), new TextureCoord(0.0, 1.0),
				new TextureCoord(0.0, 0.0), new TextureCoord(1.0, 0.0), new TextureCoord(1.0, 1.0), new TextureCoord(0.0, 1.0),
			};

			TriangleSet set = new TriangleSet();

			set.SetName(ae.amy(-1438781893));

			set.AddVerticesAndIndices(positions, inds);

			set.AddTangents(tangents, bitangents);

			set.AddTextureCoords(texCoords);

			set.AddUniformColor(new VertexColor(1.0, 1.0, 1.0, 1.0), false);

			int geoIndex = GeometryManager.AddObject(set);

			// add the diffuse and normal maps as a material

			int diffuseIndex = TextureManager.LoadDiffuseMap(m_Settings.TextureFolder, m_Settings.UseFallbackDiffuseMap);

			int normalIndex = TextureManager.LoadNormalMap(m_Settings.TextureFolder, m_Settings.UseFallbackNormalMap);

			MaterialInfo materialInfo = MaterialManager.GetMaterialInfo();

			int mi = MaterialManager.AddTextureMaterial(diffuseIndex, normalIndex, materialInfo, true);

			int shaderIndex;

			// Colour shaders are chosen here even though the material carries diffuse and normal
			// map indices; WriteMesh writes those maps only when the shader declares the matching
			// uniforms.
			if (m_Settings.EnableLighting)
			{
				shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Color_Light, ShaderBase.ShaderCreationFlags.None);
			}
			else
			{
				shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Color, ShaderBase.ShaderCreationFlags.None);
			}

			ShaderManager.GetShader(shaderIndex);

			// add a mesh object that refers to the shader, geometry and material

			WebGLMesh mesh = new WebGLMesh(geoIndex, mi, shaderIndex);

			// Like the axis and grid helpers, this registers its objects in the managers before
			// writing them.
			WriteMesh(mesh, a_Builder, a_Indent);
		}

		private void WriteAxisMesh(StringBuilder a_Builder, Indent a_Indent)
		{
			// create an axis mesh as line geometry

			Vector3D[] positions = new Vector3D[]
			{
				new Vector3D(-1 / 2.0, 0.0, 0.0),
				new Vector3D(1 / 2.0, 0.0, 0.0),
				new Vector3D(0.0, -1 / 2.0, 0.0),
				new Vector3D(0.0, 1 / 2.0, 0.0),
				new Vector3D(0.0, 0.0, -1 / 2.0),
				new Vector3D(0.0, 0.0, 1 / 2.0),
			};

			// Three line segments, one per axis from -0.5 to 0.5, as vertex pairs 0-1, 2-3 and
			// 4-5.
			int[] inds = new int[]
			{
				0, 1, 2, 3, 4, 5
			};

			// colours based on red = x, green = y, blue = z

			VertexColor[] colors = new VertexColor[]
			{
				new VertexColor(0.1, 0.0, 0.0, 1.0),
				new VertexColor(1.0, 0.0, 0.0, 1.0),
				new VertexColor(0.0, 0.1, 0.0, 1.0),
				new VertexColor(0.0, 1.0, 0.0, 1.0),
				new VertexColor(0.0, 0.0, 0.1, 1.0),
				new VertexColor(0.0, 0.0, 1.0, 1.0),
			};

			// Each vertex has its own colour index; the negative end of each axis uses 0.1 and the
			// positive end 1.0 in that axis's channel, so each axis darkens toward its negative
			// end.
			int[] cinds = new int[]
			{
				0, 1, 2, 3, 4, 5
			};


			LineSet set = new LineSet();

			set.SetName(ae.amy(-1438781910));

			set.AddVerticesAndIndices(positions, inds);

			set.AddVertexColors(colors, cinds);

			int geoIndex = GeometryManager.AddObject(set);

			// add a color and a material

			VertexColor color = new VertexColor(0, 0, 0, 1);

			MaterialInfo materialInfo = MaterialManager.GetMaterialInfo();

			// A normal map index of -1 means the material has no normal map.
			int mi = MaterialManager.AddColorMaterial(color, -1, materialInfo, false);

			int shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.Lineset_Color, ShaderBase.ShaderCreationFlags.None);

			// add a mesh object that refers to the shader, geometry and material

			WebGLMesh mesh = new WebGLMesh(geoIndex, mi, shaderIndex);

			WriteMesh(mesh, a_Builder, a_Indent);
		}

		public void WriteGridMesh(StringBuilder a_Builder, Indent a_Indent)
		{
			// create a grid mesh as line geometry
			List<Vector3D> positions = new List<Vector3D>();

			double currPos = -1 / 2.0;
			double step = 0.1;
			int rowNum = 0;

			// Eleven lines along Z at X from -0.5 to 0.5 in steps of 0.1, then eleven along X,
			// give 44 vertices; currPos is accumulated by repeated addition, so the last positions
			// can differ from 0.5 by floating-point rounding.
			for (; rowNum <= 10; rowNum++)
			{
				positions.Add(new Vector3D(currPos, 0, -1 / 2.0));
				positions.Add(new Vector3D(currPos, 0, 1 / 2.0));
				currPos += step;
			}

			// reset and go the other way
			currPos = -1 / 2.0;

			for (rowNum = 0; rowNum <= 10; rowNum++)
			{
				positions.Add(new Vector3D(-1 / 2.0, 0, currPos));
				positions.Add(new Vector3D(1 / 2.0, 0, currPos));
				currPos += step;
			}

			// Indices are just 0 to 43, pairing consecutive vertices into segments.
			IEnumerable<int> inds = Enumerable.Range(0, positions.Count);

			LineSet set = new LineSet();

			set.SetName(ae.amy(-1438781871));

			set.AddVerticesAndIndices(positions, inds);

			set.AddUniformColor(new VertexColor(0.8, 0.8, 0.8, 1), false);

			int geoIndex = GeometryManager.AddObject(set);

			// add a color and a material

			VertexColor color = new VertexColor(0, 0, 0, 1);

			MaterialInfo materialInfo = MaterialManager.GetMaterialInfo();

			int mi = MaterialManager.AddColorMaterial(color, -1, materialInfo, false);

			int shaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.Lineset_Color, ShaderBase.ShaderCreationFlags.None);

			// add a mesh object that refers to the shader, geometry and material

			WebGLMesh mesh = new WebGLMesh(geoIndex, mi, shaderIndex);

			WriteMesh(mesh, a_Builder, a_Indent);
		}

		private void WriteTexturesAsJsonHTML(XmlWriter a_Writer, in RenderImage.EncodeParam a_Encode, TextureImageType a_ImageType)
		{
			if (a_Writer == null)
			{
				throw new GraphicsException(ae.amy(-1438781884));
			}

			StringBuilder builder = new StringBuilder();

			// The JSON for all textures is wrapped in a script that assigns it to TextureVariable,
			// then written to a file named from TextureID in AssetFolder; an existing file of that
			// name is overwritten.
			JSONUtils.AllTexturesToJSON(TextureManager, a_Encode, a_ImageType, builder, ae.amy(-1438783050), 0);

			string assetJS = ae.amy(-1438783044) + m_Settings.TextureID + ae.amy(-1439093002);

			using (StreamWriter writer = new StreamWriter(Path.Combine(m_Settings.AssetFolder, assetJS)))
			{
				string js = ae.amy(-1439088856) + m_Settings.TextureVariable + ae.amy(-1438783057) + builder.ToString() + ae.amy(-1438783022);

				writer.Write(js);
			}

			// add link to script slot of XML

			string scriptRelative = Path.Combine(m_Settings.AssetFolderRelative, assetJS);

			// The script element points at that file through AssetFolderRelative, joined with
			// Path.Combine.
			a_Writer.WriteStartElement(ae.amy(-1438673806));

			a_Writer.WriteAttributeString(ae.amy(-1438938145), ae.amy(-1438673817));

			a_Writer.WriteAttributeString(ae.amy(-1438674673), scriptRelative);

			// WriteFullEndElement forces a separate closing tag instead of a self-closing one,
			// which script elements in HTML need.
			a_Writer.WriteFullEndElement();
		}

		private void WriteTexturesAsJsonJS(XmlWriter a_Writer, in RenderImage.EncodeParam a_Encode, TextureImageType a_ImageType)
		{
			if (a_Writer == null)
			{
				throw new GraphicsException(ae.amy(-1438783013));
			}

			StringBuilder builder = new StringBuilder();

			JSONUtils.AllTexturesToJSON(TextureManager, a_Encode, a_ImageType, builder, ae.amy(-1438834144), 2);

			// Write out a code section to be included directly

			a_Writer.WriteStartElement(ae.amy(-1438673806));
			a_Writer.WriteAttributeString(ae.amy(-1438938145), ae.amy(-1438783219));
			// The embedded element's id comes from TextureID.
			a_Writer.WriteAttributeString(ae.amy(-1438965690), m_Settings.TextureID);
			// WriteRaw inserts the JSON without escaping, so it is emitted exactly as built.
			a_Writer.WriteRaw(builder.ToString());
			a_Writer.WriteFullEndElement();
		}

		/// <summary>
		/// Name for the next page mesh object in the sequence.
		/// </summary>
		/// <returns>The next page mesh object name in a sequence.</returns>
		private string GetNextPageMeshName()
		{
			// This is a string sequence used for the page geometry mesh objects.

			string name = ae.amy(-1438783196);
			int ixCounter = CurrentPageMeshCounter;

			// Returns the name with the current counter, then stores counter + 1: the first call
			// yields suffix 1 and leaves the counter at 2.
			string result = name + ixCounter.ToString();
			ixCounter = CurrentPageMeshCounter + 1;

			IncrementCurrentPageMeshCounter(ixCounter);

			return result;
		}

		/// <summary>
		/// Name for the next mesh object in the sequence.
		/// </summary>
		/// <returns>The next mesh object name in a sequence.</returns>
		private string GetNextMeshName()
		{
			// This is a string sequence used for the image mesh objects.

			string name = ae.amy(-1438783192);
			int ixCounter = CurrentMeshCounter;

			// Same pattern as the page mesh names, with a separate counter used for image meshes.
			string result = name + ixCounter.ToString();
			ixCounter = CurrentMeshCounter + 1;

			IncrementCurrentMeshCounter(ixCounter);

			return result;
		}

		/// <summary>
		/// Name for the next page geometry object in the sequence.
		/// </summary>
		/// <returns>The next geometry object name in a sequence.</returns>
		private string GetNextPGeoName()
		{
			// This is a string sequence used for the path geometry objects.

			string name = ae.amy(-1438783139);
			int ixCounter = CurrentPGeoCounter;

			// Same pattern again, with a separate counter used for new path geometry; merged paths
			// take no name.
			string result = name + ixCounter.ToString();
			ixCounter = CurrentPGeoCounter + 1;

			IncrementCurrentPGeoCounter(ixCounter);

			return result;
		}

		private double GetUVCoord(double value)
		{
			// Clamps to 0..1. A NaN, such as 0/0 from zero-size bounds, fails both tests and is
			// returned unchanged, while an infinity clamps to 0 or 1.
			if (value < 0)
			{
				return 0.0;
			}

			if (value > 1)
			{
				return 1.0;
			}

			return value;
		}

		public double NearClip
		{
			// Fixed near clip distance used by CalculateFarClip.
			get { return 1.0; }
		}

		public bool HasAlpha
		{
			// Raised by AddImage and Add2DGeometry; within this class only the constructor sets it
			// false.
			get { return m_HasAlpha; }
			set { m_HasAlpha = value; }
		}

		public TextureManager<ProxyFactoryT, PathT> TextureManager
		{
			get { return m_TextureManager; }
			private set { m_TextureManager = value; }
		}

		public GeometryManager GeometryManager
		{
			get { return m_GeometryManager; }
			private set { m_GeometryManager = value; }
		}

		public WebGLShaderManager ShaderManager
		{
			get { return m_ShaderManager; }
			private set { m_ShaderManager = value; }
		}

		public MaterialManager MaterialManager
		{
			get { return m_MaterialManager; }
			private set { m_MaterialManager = value; }
		}

		private int CurrentPageMeshCounter
		{
			get { return m_PageMeshCounter; }
		}

		private void IncrementCurrentPageMeshCounter(int a_ix)
		{
			// Stores the given value rather than adding to it; the GetNext name methods pass the
			// current value plus one.
			m_PageMeshCounter = a_ix;
		}

		private int CurrentMeshCounter
		{
			get { return m_MeshCounter; }
		}

		private void IncrementCurrentMeshCounter(int a_ix)
		{
			m_MeshCounter = a_ix;
		}

		private int CurrentPGeoCounter
		{
			get { return m_PGeoCounter; }
		}

		private void IncrementCurrentPGeoCounter(int a_ix)
		{
			m_PGeoCounter = a_ix;
		}

		private WebGLMesh PageMesh
		{
			get { return m_PageMesh; }
			// Replaced by each AddPageMeshGeometry call; AddImage and Add2DGeometry attach their
			// meshes to whichever page mesh is current.
			set { m_PageMesh = value; }
		}

		private WebGLMesh ConsolidatedMesh
		{
			get { return m_ConsolidatedMesh; }
			// Set only when Add2DGeometry creates a new mesh, and used as the merge target for the
			// next path.
			set { m_ConsolidatedMesh = value; }
		}

		private VertexColor PrevColor
		{
			get { return m_PrevColor; }
			set { m_PrevColor = value; }
		}

		private bool CalcAutoClip
		{
			get { return m_CalcAutoClip; }
			set { m_CalcAutoClip = value; }
		}
	}
}
