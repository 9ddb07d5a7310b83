/*
 * Turns page content into a WebGL scene and writes it out. Page background quads, images and
 * tessellated 2D paths each become a mesh that refers by index to entries in four managers:
 * geometry, texture, material and shader. The scene is then written as JSON, as OBJ with an MTL
 * file, or with its textures as HTML script elements, hidden img elements or image files. A page
 * mesh must be added first with AddPageMeshColor or AddPageMeshTexture, because AddImage and
 * Add2DGeometry attach their meshes as children of the current page mesh and throw when there is
 * none. Add2DGeometry can also merge consecutive same-coloured triangle paths into one geometry,
 * using the last inserted mesh and colour it remembers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using WebAlvetor.ABCpdf14.Exporters;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

using WebAlvetor.FlashEngine;

using PathTessellation = WebAlvetor.ABCpdf14.Exporters.PathTessellation;
using PathObject = WebAlvetor.ABCpdf14.Exporters.PathObject;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
    using WebAlvetor.ABCpdf14.Internal;

    /// <summary>
    /// Holds the managers plus the mesh tree built from them. ProxyFactoryT needs a parameterless
    /// constructor because AddImage creates a factory to measure clip geometry. Dispose releases
    /// only the texture manager.
    /// </summary>
    internal sealed class WebGLAssetManager<ProxyFactoryT, PathT> : IDisposable where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        /// <summary>
        /// Passed to the constructor and copied into mSettings, then read by the loading and
        /// writing methods; none of these values is changed afterwards.
        /// </summary>
        public struct Settings
        {
            /// <summary>
            /// Names the linked texture script file (prefix + TextureID + ".js") and is the id of
            /// the embedded script element.
            /// </summary>
            public string TextureID;
            /// <summary>
            /// JavaScript variable that the linked texture file assigns the texture JSON to.
            /// </summary>
            public string TextureVariable;
            /// <summary>
            /// Folder on disk where texture files and the linked script are written; must be
            /// non-empty for every texture writer.
            /// </summary>
            public string AssetFolder;
            /// <summary>
            /// Path put in the linked script element's src, combined with the file name;
            /// WriteTexturesAsJson and WriteTexturesAsHiddenImages also require it to be non-empty.
            /// </summary>
            public string AssetFolderRelative;
            /// <summary>
            /// Folder that LoadDiffuseMap and LoadNormalMap are given when loading page diffuse
            /// maps and normal maps.
            /// </summary>
            public string TextureFolder;
            public bool UseFallbackDiffuseMap;
            public bool UseFallbackNormalMap;
            /// <summary>
            /// Selects the lit shader variants and makes geometry generate normals; normal maps
            /// affect shaders only when this is on.
            /// </summary>
            public bool EnableLighting;
            /// <summary>
            /// Lets Add2DGeometry append a triangle path to the previous triangle geometry instead
            /// of creating a new mesh.
            /// </summary>
            public bool AllowMeshConsolidation;
        }

        /// <summary>
        /// Settings arrives by readonly reference and is copied into mSettings, so later changes to
        /// the caller's struct have no effect here.
        /// </summary>
        public WebGLAssetManager(in WebGLAssetManager<ProxyFactoryT, PathT>.Settings settings)
        {
            mSettings = settings;
            ShaderManager = new WebGLShaderManager();
            GeometryManager = new GeometryManager();
            TextureManager = new TextureManager<ProxyFactoryT, PathT>();
            MaterialManager = new MaterialManager();

            // Meshes
            mMeshes = new List<WebGLMesh>();

            // Flags
            SetHasAlpha(false);

            // Bump reset
            mPageCount = mGeometryCount = mIndicesCount = 1;
            // No page mesh and no consolidation target exist yet, so the first AddImage or
            // Add2DGeometry call before a page mesh throws, and the first path can never be
            // merged.
            mCurrentPageMesh = null;
            mLastGeoInsert = null;
            mLastColor = null;

            // Misc Init
            SetHasDiffuseTexture(false);
        }

        /// <summary>
        /// Only the texture manager is disposed; the geometry, material and shader managers are
        /// left alone.
        /// </summary>
        public void Dispose()
        {
            if (TextureManager != null)
                TextureManager.Dispose();
        }

        /// <summary>
        /// Builds one textured quad for a bitmap, trimmed to the clip bounds if there is a clip,
        /// and adds it as a child of the current page mesh. The texture, geometry, material and
        /// shader are each registered with their manager, and the resulting mesh stores the three
        /// indices.
        /// </summary>
        public void AddImage(ImageBitmap inBitmap, ColorSpaces supportedCSs, MatrixD pageTransform, GraphicsStack<ProxyFactoryT, PathT>.Snapshot graphicsState, XRect pageBox, double pageOffset, bool useNormalMap)
        {
            if (mCurrentPageMesh == null)
                throw new GraphicsException("Cannot add 2D geometry when no page mesh has been set");

            RectD clipRectTransformed, imageRectTransformed;
            // Copy so that the multiply below does not change pageTransform, which is still needed
            // on its own for the texture and for the clip bounds.
            MatrixD transform = pageTransform.Clone();
            if (inBitmap.Transform != null && !inBitmap.Transform.IsIdentity)
                transform.Multiply(inBitmap.Transform.mTrans, inBitmap.Transform);

            // Texture
            int textureManagerIndex = TextureManager.CreateTexture(inBitmap, supportedCSs, graphicsState, pageTransform, true);
            // The texture is looked up again by index because its stored Width and Height, not the
            // bitmap's, drive the texture coordinates below.
            Texture<ProxyFactoryT, PathT> tex = TextureManager.GetTexture(textureManagerIndex);

            // Alpha                
            if (inBitmap.HasEmbeddedAlpha || (graphicsState.Clip != null))
                SetHasAlpha(true);

            // Processing
            double origWidth = inBitmap.Width, origHeight = inBitmap.Height;
            // Fraction of the texture that holds image pixels. For example, a 300-pixel-wide image
            // in a 512-wide texture gives 300/512 ≈ 0.586, so u runs only from 0 to 0.586.
            float clippedRight = (float)tex.OriginalWidth / tex.Width;
            float clippedBottom = (float)tex.OriginalHeight / tex.Height;

            Vector3D[] points;
            TextureCoord[] coords;

            // Clip
            if (graphicsState.Clip != null)
            {
                // A fresh factory is created only to get the bounds of the clip geometry.
                var proxyFactory = new ProxyFactoryT();
                clipRectTransformed = proxyFactory.GetBounds(graphicsState.Clip.Geometry);

                // The clip bounds are mapped through pageTransform alone (not the image's own
                // transform); all four corners are transformed and re-boxed, so a rotation still
                // yields an axis-aligned box.
                MatrixD mtTransform = pageTransform;
                clipRectTransformed = Vector3D.BoundingBoxFromPoints(new PointD[]
                {
                    mtTransform.TransformPoint(new PointD(clipRectTransformed.X                     , clipRectTransformed.Y)),
                    mtTransform.TransformPoint(new PointD(clipRectTransformed.X+clipRectTransformed.Width, clipRectTransformed.Y)),
                    mtTransform.TransformPoint(new PointD(clipRectTransformed.X+clipRectTransformed.Width, clipRectTransformed.Y+clipRectTransformed.Height)),
                    mtTransform.TransformPoint(new PointD(clipRectTransformed.X                     , clipRectTransformed.Y+clipRectTransformed.Height)),
                });

                // Same corner-and-rebox step for the image rectangle, but through the combined
                // page and image transform.
                imageRectTransformed = Vector3D.BoundingBoxFromPoints(new PointD[]
                {
                    transform.TransformPoint(new PointD(0        ,0         )),
                    transform.TransformPoint(new PointD(0        ,origHeight)),
                    transform.TransformPoint(new PointD(origWidth,origHeight)),
                    transform.TransformPoint(new PointD(origWidth,0         )),
                });

                // Start with the texture window that covers exactly the image pixels; each clip
                // side below narrows it.
                float texLeft = 0, texRight = clippedRight, texTop = 1.0f - clippedBottom, texBottom = 1.0f;

                // From here on Width and Height hold the right and bottom edges (max coordinates)
                // of both boxes, not their sizes, so the edge comparisons below are direct.
                clipRectTransformed.Width += clipRectTransformed.X;
                clipRectTransformed.Height += clipRectTransformed.Y;

                imageRectTransformed.Width += imageRectTransformed.X;
                imageRectTransformed.Height += imageRectTransformed.Y;

                // When the clip cuts into a side, the texture edge moves by the cut distance
                // divided by the texture size in pixels. For example, clip X 110, image X 100 and
                // texture width 512 add 10/512 ≈ 0.0195 to texLeft.
                if (clipRectTransformed.X > imageRectTransformed.X)
                {
                    texLeft += (float)(clipRectTransformed.X - imageRectTransformed.X) / tex.Width;
                    imageRectTransformed.X = clipRectTransformed.X;
                }

                if (clipRectTransformed.Width < imageRectTransformed.Width)
                {
                    texRight -= (float)(imageRectTransformed.Width - clipRectTransformed.Width) / tex.Width;
                    imageRectTransformed.Width = clipRectTransformed.Width;
                }

                // v is flipped relative to y here: the low-y edge pairs with texBottom (which
                // starts at 1), so cutting from low y lowers texBottom.
                if (clipRectTransformed.Y > imageRectTransformed.Y)
                {
                    texBottom -= (float)(clipRectTransformed.Y - imageRectTransformed.Y) / tex.Height;
                    imageRectTransformed.Y = clipRectTransformed.Y;
                }

                if (clipRectTransformed.Height < imageRectTransformed.Height)
                {
                    texTop += (float)(imageRectTransformed.Height - clipRectTransformed.Height) / tex.Height;
                    imageRectTransformed.Height = clipRectTransformed.Height;
                }

                // Corners of the trimmed box, already in page space, with pageOffset added to y
                // after transformation; their order matches the coords array below.
                points = new Vector3D[]
                {
                    new Vector3D(imageRectTransformed.X       , imageRectTransformed.Y        + pageOffset,  0.0),
                    new Vector3D(imageRectTransformed.X       , imageRectTransformed.Height   + pageOffset,  0.0),
                    new Vector3D(imageRectTransformed.Width   , imageRectTransformed.Height   + pageOffset,  0.0),
                    new Vector3D(imageRectTransformed.Width   , imageRectTransformed.Y        + pageOffset,  0.0),
                };

                // Each texture coordinate pairs with the point at the same index, e.g. point 0 at
                // (X, Y) takes (texLeft, texBottom).
                coords = new TextureCoord[]
                {
                    new TextureCoord(texLeft , texBottom),
                    new TextureCoord(texLeft , texTop),
                    new TextureCoord(texRight, texTop),
                    new TextureCoord(texRight, texBottom),
                };
            }
            else
            {
                // Without a clip, the untransformed image rectangle corners, with pageOffset added
                // to y, are passed with the combined transform into Vector3D.
                points = new Vector3D[]
                {
                    new Vector3D(0        , pageOffset             , 0.0, transform),
                    new Vector3D(0        , origHeight + pageOffset, 0.0, transform),
                    new Vector3D(origWidth, origHeight + pageOffset, 0.0, transform),
                    new Vector3D(origWidth, pageOffset             , 0.0, transform),
                };

                // The corner at y = 0 takes v = 1 and the corner at origHeight takes v = 1 −
                // clippedBottom, so the image is read flipped vertically from the top part of v.
                coords = new TextureCoord[]
                {
                    new TextureCoord(0, 1),
                    new TextureCoord(0, 1.0f - clippedBottom),
                    new TextureCoord(clippedRight, 1.0f - clippedBottom),
                    new TextureCoord(clippedRight, 1)
                };
            }

            // Two triangles sharing the 0–2 diagonal cover the quad.
            int[] indices = new int[]
            {
                0,1,2,
                0,2,3
            };

            // Normal Map
            int normalIndex = -1;
            TextureCoord[] normalCoords = null;
            // Normal-map coordinates come from each vertex's page position in 1024-unit tiles,
            // with v measured down from the page top. For example, with a page height of 792, the
            // point (512, 536) maps to (0.5, 0.25).
            if (mSettings.EnableLighting && useNormalMap)
            {
                normalIndex = TextureManager.LoadNormalMap(mSettings.TextureFolder, mSettings.UseFallbackNormalMap);
                double halfSize = 1024.0, pageHeight = pageBox.Height;   // In Line with how we create normal maps now for our 4 layered page
                normalCoords = new TextureCoord[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    double u = points[i].X / halfSize;
                    double v = (pageHeight - points[i].Y) / halfSize;
                    normalCoords[i] = new TextureCoord(u, v);
                }
            }

            // Geometry
            TriangleSet triangleSet = new TriangleSet();
            // NextGeoName increments a counter, so each image geometry gets a distinct name.
            triangleSet.SetName(NextGeoName());
            triangleSet.AddVerticesAndIndices(points, indices);
            triangleSet.AddTextureCoords(coords);

            if (mSettings.EnableLighting)
            {
                // Tangents are generated alongside the normals; normal-map coordinates are
                // attached only when a normal map was requested, and normalCoords was filled under
                // the same two conditions.
                triangleSet.GenerateNormalsAndTangents(GeometryBase.NormalAttributes.PerMesh, true);

                if (useNormalMap)
                    triangleSet.AddNormalMapCoords(normalCoords);
            }

            // The returned index is what the mesh stores; geometry is never referenced by object.
            int geoManagerIndex = GeometryManager.AddObject(triangleSet);

            // Material
            MaterialInfo miInfo = MaterialManager.GetMaterialInfo();
            // The bitmap's alpha goes into the material, which is how it reaches the alpha field
            // of the material JSON.
            miInfo.Alpha = inBitmap.Alpha;

            // A new material is added for every image; page meshes pass true as the last argument
            // here, while images and paths pass false.
            int materialIndex = MaterialManager.AddTextureMaterial(textureManagerIndex, normalIndex, miInfo, false);
            
            // Shader
            ShaderBase.ShaderCreationFlags flags = ShaderBase.ShaderCreationFlags.None;

            // The normal-map flag is set only when the lit shader is used, so with lighting off
            // useNormalMap changes nothing here.
            if (mSettings.EnableLighting && useNormalMap)
                flags |= ShaderBase.ShaderCreationFlags.UseNormalMaps;

            int shaderManagerIndex;
            if (mSettings.EnableLighting)
            {
                // GetCreateShaderForType is called for each image with the same type and flags;
                // the returned index is what the mesh keeps.
                shaderManagerIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Texture_Light, flags);
            }
            else
            {
                shaderManagerIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Texture, flags);
            }

            // Mesh
            WebGLMesh newMesh = new WebGLMesh(geoManagerIndex, materialIndex, shaderManagerIndex);

            // The image mesh goes only under the page mesh, not into mMeshes, so the JSON writer
            // reaches it through the children recursion while the OBJ writer, which walks mMeshes
            // alone, does not.
            mCurrentPageMesh.AddChild(newMesh);
        }

        /// <summary>
        /// Starts a new page with a solid colour background; the normal map is loaded whenever
        /// useNormalMap is true, and lighting only decides later whether it is used.
        /// </summary>
        public void AddPageMeshColor(XRect pageRect, Argb pageColor, bool useNormalMap, double pageOffset)
        {
            // Normal Map
            int normalIndex = -1;
            if (useNormalMap)
                normalIndex = TextureManager.LoadNormalMap(mSettings.TextureFolder, mSettings.UseFallbackNormalMap);

            // Material
            VertexColor color = new VertexColor(pageColor);

            MaterialInfo materialInfo = MaterialManager.GetMaterialInfo();
            int materialIndex = MaterialManager.AddColorMaterial(color, normalIndex, materialInfo, true);
            AddPageMeshFinalize(pageRect, materialIndex, pageOffset);
        }

        /// <summary>
        /// Starts a new page textured with the diffuse map from TextureFolder; a result below zero
        /// leaves the material without a diffuse texture, and the page then gets a texture shader
        /// without texture coordinates.
        /// </summary>
        public void AddPageMeshTexture(XRect pageRect, bool useNormalMap, double pageOffset)
        {
            // Diffuse Map
            int diffuseIndex = TextureManager.LoadDiffuseMap(mSettings.TextureFolder, mSettings.UseFallbackDiffuseMap);

            // Normal Map
            int normalIndex = -1;
            if (useNormalMap)
                normalIndex = TextureManager.LoadNormalMap(mSettings.TextureFolder, mSettings.UseFallbackNormalMap);

            MaterialInfo materialInfo = MaterialManager.GetMaterialInfo();
            int materialIndex = MaterialManager.AddTextureMaterial(diffuseIndex, normalIndex, materialInfo, true);
            AddPageMeshFinalize(pageRect, materialIndex, pageOffset);
        }

        /// <summary>
        /// Builds the page quad for an existing material, picks the shader from the material's
        /// colour and maps, and makes the new mesh both the current page mesh and a new top-level
        /// entry in mMeshes. The previous page mesh stays in mMeshes with its children.
        /// </summary>
        private void AddPageMeshFinalize(XRect pageRect, int materialIndex, double pageOffset)
        {
            // Corners go left-bottom, right-bottom, right-top, left-top, each shifted vertically
            // by pageOffset so pages can be placed at different heights.
            Vector3D[] protoPagePoints = new Vector3D[]
           {
                new Vector3D(pageRect.Left,  pageRect.Bottom + pageOffset, 0.0),
                new Vector3D(pageRect.Right, pageRect.Bottom + pageOffset, 0.0),
                new Vector3D(pageRect.Right, pageRect.Top    + pageOffset, 0.0),
                new Vector3D(pageRect.Left,  pageRect.Top    + pageOffset, 0.0)
           };

            TriangleSet triangleSet;
            ShaderBase.ShaderCreationFlags flags = ShaderBase.ShaderCreationFlags.None;
            Material material = MaterialManager.GetMaterialByIndex(materialIndex);

            // The shader and the vertex data are chosen from these three facts about the material,
            // not from which Add method was called.
            bool hasColor = material.Color != null;
            bool hasDiffuse = material.DiffuseTextureIndex >= 0;
            bool hasNormalMap = material.NormalMapIndex >= 0;

            // Texture coordinates
            double TEXTURE_SIZE = 1024.0;

            // The larger of two corner differences is used for each extent, so it stays positive
            // whichever way the rectangle is oriented.
            double unalignedWidth = Math.Max(Math.Abs(protoPagePoints[1].X - protoPagePoints[0].X), Math.Abs(protoPagePoints[2].X - protoPagePoints[0].X));
            double unalignedHeight = Math.Max(Math.Abs(protoPagePoints[2].Y - protoPagePoints[0].Y), Math.Abs(protoPagePoints[2].Y - protoPagePoints[1].Y));

            // Texture coordinates tile the 1024-pixel map at one unit per texel instead of
            // stretching it. For example, a 612 × 792 page gives highestU ≈ 0.598 and highestV ≈
            // 0.773.
            double highestU = unalignedWidth / TEXTURE_SIZE;
            double highestV = unalignedHeight / TEXTURE_SIZE;

            TextureCoord[] textureCoords = new TextureCoord[]
            {
                new TextureCoord(0.0     , highestV ),
                new TextureCoord(highestU, highestV ),
                new TextureCoord(highestU, 0.0      ),
                new TextureCoord(0.0     , 0.0      )
            };

            // Attributes
            if (mSettings.EnableLighting && hasNormalMap)
                flags |= ShaderBase.ShaderCreationFlags.UseNormalMaps;

            // Two triangles split along the 0–2 diagonal, listed in 0,2,1 and 0,3,2 order.
            int[] pageIndices = new int[] { 0, 2, 1, 0, 3, 2 };

            // Create Geometry
            triangleSet = new TriangleSet();
            triangleSet.SetName(NextPageName());

            triangleSet.AddVerticesAndIndices(protoPagePoints, pageIndices);

            // Texture coordinates are attached only when some texture, diffuse or normal, will
            // sample them.
            if (hasDiffuse || hasNormalMap)
                triangleSet.AddTextureCoords(textureCoords);

            if (hasColor)
            {
                VertexColor vCol = material.Color;
                // Colour materials give their colour to the vertices as a uniform colour.
                triangleSet.AddUniformColor(vCol, false);
            }

            if (mSettings.EnableLighting)
            {
                // Tangents are needed only for normal mapping; otherwise plain per-mesh normals
                // are enough.
                if (hasNormalMap)
                    triangleSet.GenerateNormalsAndTangents(GeometryBase.NormalAttributes.PerMesh, true);
                else
                    triangleSet.GenerateNormals(GeometryBase.NormalAttributes.PerMesh);
            }

            int geoManagerIndex = GeometryManager.AddObject(triangleSet);

            // Shader
            int shaderManagerIndex;
            // A colour material selects a colour shader and anything else a texture shader, each
            // in a lit or unlit variant depending on EnableLighting.
            if (mSettings.EnableLighting)
            {
                if (hasColor)
                {
                    shaderManagerIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Color_Light, flags);
                }
                else
                {
                    shaderManagerIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Texture_Light, flags);
                }
            }
            else
            {
                if (hasColor)
                {
                    shaderManagerIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Color, flags);
                }
                else
                {
                    shaderManagerIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Texture, flags);
                }
            }

            // From here on, AddImage and Add2DGeometry attach to this mesh until the next page
            // mesh replaces it.
            mCurrentPageMesh = new WebGLMesh(geoManagerIndex, materialIndex, shaderManagerIndex);
            mMeshes.Add(mCurrentPageMesh);
        }

        /// <summary>
        /// Adds one tessellated path (triangles, lines or points) to the current page, coloured or
        /// filled with a pattern texture. Compatible triangle paths may be appended to the previous
        /// triangle geometry instead of forming a new mesh.
        /// </summary>
        public void Add2DGeometry(PathTessellation inGeo, GraphicsStack<ProxyFactoryT, PathT>.Snapshot snapshot, XRect pageBox, MatrixD pageTransform, VertexColor color, BlendInfo blendInfo, PatternBitmap pattern, double pageOffset, bool useNormalMap)
        {
            if (mCurrentPageMesh == null)
                throw new GraphicsException("Cannot add 2D geometry when no page mesh has been set");

            // Empty or untyped tessellations are skipped silently rather than raising an error.
            if (inGeo.Vertices == null || inGeo.Indices == null || inGeo.Type == PathObject.GeometryType.None)
                return;

            // HasAlpha is only ever set to true here, never cleared, so one translucent path marks
            // the whole scene.
            if (blendInfo.Alpha < 1.0)
                SetHasAlpha(true);

            // Mesh Consolidation
            bool consolidate = mSettings.AllowMeshConsolidation && pattern == null && inGeo.Type == PathObject.GeometryType.Triangles && mLastGeoInsert != null && GeometryManager.GetObject(mLastGeoInsert.GeometryIndex).GeometryType == PathObject.GeometryType.Triangles && mLastColor != null && mLastColor.IsSameColor(color);
            // For example, 65,000 existing indices plus 600 new ones is 65,600, which is not below
            // 65,535, so a new geometry is started instead.
            if (consolidate && GeometryManager.GetObject(mLastGeoInsert.GeometryIndex).Indices.Count + inGeo.Indices.Length >= IndicesUShortMax)  // By making strict inequality we avoid reset to the point when all indices made up of single triangle
                consolidate = false;

            double boundsMinX = 0.0, boundsMinY = 0.0, boundsMaxX = 0.0, boundsMaxY = 0.0;
            // The path's untransformed bounds, which give the frame for pattern texture
            // coordinates.
            inGeo.Bounds.DirectRect.GetRect(ref boundsMinX, ref boundsMinY, ref boundsMaxX, ref boundsMaxY);

            // Only the scale entries Matrix00 and Matrix11 are used, together with the translation
            // entries below; the shear and rotation entries play no part in the pattern mapping.
            double boundsWidthTransformed = boundsMaxX * pageTransform.Matrix00;
            double boundsHeightTransformed = boundsMaxY * pageTransform.Matrix11;

            // Negated so that adding it to a transformed vertex coordinate subtracts the
            // transformed bounds minimum.
            double translateTransformWidth = -(boundsMinX * pageTransform.Matrix00 + pageTransform.Matrix20);
            double translateTransformHeight = -(boundsMinY * pageTransform.Matrix11 + pageTransform.Matrix21);

            // Pattern
            bool usePattern = (pattern != null);
            int patternIndex = -1;
            Texture<ProxyFactoryT, PathT> tex = null;

            if (usePattern)
            {
                // Each patterned path adds its own texture to the manager; an alpha channel in the
                // pattern pixels marks the scene as having alpha.
                patternIndex = TextureManager.CreateTexture(pattern, snapshot, pageTransform, true);
                tex = TextureManager.GetTexture(patternIndex);

                if (pattern.Pixels.HasAlpha)
                    SetHasAlpha(true);
            }

            // Pattern coordinates are made only for triangles; lines and points with a pattern
            // still get a texture material but no coordinates.
            bool isPatternCoord = (tex != null && inGeo.Type == PathObject.GeometryType.Triangles);
            double texMinMaxX = 1.0, texMinMaxY = 1.0;
            if (isPatternCoord)
            {
                // Same used-fraction ratio as in AddImage, so u and v stop at the part of the
                // texture that holds pattern pixels.
                texMinMaxX = (double)tex.OriginalWidth / tex.Width;
                texMinMaxY = (double)tex.OriginalHeight / tex.Height;
            }

            // Reuse Geometry            
            int[] indices = inGeo.Indices;
            if (consolidate)
            {
                // New indices are offset by the number of vertices already in the reused geometry.
                // For example, with 300 existing vertices, an incoming index of 2 becomes 302.
                indices = new int[inGeo.Indices.Length];
                int indexBlockAmount = GeometryManager.GetObject(mLastGeoInsert.GeometryIndex).Vertices.Count;
                for (int i = 0; i < inGeo.Indices.Length; i++)
                    indices[i] = inGeo.Indices[i] + indexBlockAmount;
            }

            // Point Set
            Vector3D[] points = new Vector3D[inGeo.Vertices.Length];
            // Null unless pattern coordinates are needed, so the coords[i] write below happens
            // only when it was allocated.
            TextureCoord[] coords = isPatternCoord ? new TextureCoord[inGeo.Vertices.Length] : null;
            for (int i = 0; i < inGeo.Vertices.Length; i++)
            {
                // pageOffset is added to y, and the sum is passed with pageTransform into
                // Vector3D, as in the unclipped image path.
                points[i] = new Vector3D(inGeo.Vertices[i].X, inGeo.Vertices[i].Y + pageOffset, 0.0, pageTransform);

                if (isPatternCoord)
                {
                    // For example, points[i].X = 160, translateTransformWidth = −100 and
                    // boundsWidthTransformed = 200 give 60/200 = 0.3, which is then multiplied by
                    // texMinMaxX; results outside 0 to 1 are clamped first.
                    double normalizedU = AdjustAndClamp((points[i].X + translateTransformWidth) / boundsWidthTransformed) * texMinMaxX;
                    double normalizedV = AdjustAndClamp((points[i].Y + translateTransformHeight) / boundsHeightTransformed) * texMinMaxY;

                    coords[i] = new TextureCoord(normalizedU, normalizedV);
                }
            }

            // Lighting
            bool enableLighting = false;
            // Lighting applies only to triangle paths; lines and points stay unlit even when
            // EnableLighting is set.
            if (inGeo.Type == PathObject.GeometryType.Triangles)
                enableLighting = mSettings.EnableLighting;

            // Vertex Collection
            GeometryBase vecGeo;
            if (inGeo.Type == PathObject.GeometryType.Triangles)
            {
                // When merging, the existing TriangleSet that the manager already holds is reused,
                // so the appends below change geometry that another mesh already refers to.
                if (consolidate)
                    vecGeo = GeometryManager.GetObject(mLastGeoInsert.GeometryIndex);
                else
                    vecGeo = new TriangleSet();
            }
            else if (inGeo.Type == PathObject.GeometryType.Lines)
            {
                vecGeo = new LineSet();
            }
            else if (inGeo.Type == PathObject.GeometryType.Points)
            {
                vecGeo = new PointSet();
            }
            else
                throw new GraphicsException("Unknown GeometryType");

            // Normal Map
            int normalIndex = -1;
            TextureCoord[] normalCoords = null;
            // enableLighting can only be true when EnableLighting is set, so the first test adds
            // nothing for triangles but keeps lines and points from loading a normal map.
            if (mSettings.EnableLighting && useNormalMap && enableLighting)
            {
                normalIndex = TextureManager.LoadNormalMap(mSettings.TextureFolder, mSettings.UseFallbackNormalMap);
                double halfSize = 1024.0, pageHeight = pageBox.Height;   // In Line with how we create normal maps now for our 4 layered page
                normalCoords = new TextureCoord[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    double u = points[i].X / halfSize;
                    double v = (pageHeight - points[i].Y) / halfSize;
                    normalCoords[i] = new TextureCoord(u, v);
                }
            }

            // Material            
            int materialIndex;
            // A merged path reuses the earlier mesh's material; the consolidation check already
            // ensured its colour matches.
            if (consolidate)
                materialIndex = mLastGeoInsert.MaterialIndex;
            else
            {
                MaterialInfo miInfo = MaterialManager.GetMaterialInfo();
                materialIndex = tex == null ? MaterialManager.AddColorMaterial(color, normalIndex, miInfo, false) : MaterialManager.AddTextureMaterial(patternIndex, normalIndex, miInfo, false);
            }

            // Recorded after every call. A texture material's Color may be null, and a null
            // mLastColor blocks the next merge.
            mLastColor = MaterialManager.GetMaterialByIndex(materialIndex).Color;

            // Vertex Collection Init
            if (!consolidate)
            {
                // Only new geometry gets a name and a uniform colour; a merged geometry keeps
                // those of its first path.
                vecGeo.SetName(NextIndiciesName());
                if (mLastColor != null)
                    vecGeo.AddUniformColor(mLastColor, false);
            }

            // On a merge this appends to the earlier geometry, using the offset indices computed
            // above.
            vecGeo.AddVerticesAndIndices(points, indices);

            if (enableLighting)
            {
                if (!consolidate)
                {
                    if (useNormalMap)
                        vecGeo.GenerateNormalsAndTangents(GeometryBase.NormalAttributes.PerMesh, true);
                    else
                        vecGeo.GenerateNormals(GeometryBase.NormalAttributes.PerMesh);
                }
            }

            // Normal coords are non-null only when all three conditions of the loading step held.
            if (useNormalMap && normalCoords != null)
                vecGeo.AddNormalMapCoords(normalCoords);

            // Pattern coordinates follow the vertices they were computed for, in the same order.
            if (isPatternCoord)
                vecGeo.AddTextureCoords(coords);

            // Manager Index
            int geoManagerIndex;
            // A merged path adds no geometry and reuses the earlier index, so the manager's object
            // count does not grow.
            if (consolidate)
                geoManagerIndex = mLastGeoInsert.GeometryIndex;
            else
                geoManagerIndex = GeometryManager.AddObject(vecGeo);

            // Shader Index
            int shaderManagerIndex;
            if (consolidate)
            {
                // A merge never creates a shader; the earlier mesh's shader already fits the same
                // triangle and colour setup.
                shaderManagerIndex = mLastGeoInsert.ShaderIndex;
            }
            else if (inGeo.Type == PathObject.GeometryType.Triangles)
            {
                ShaderBase.ShaderCreationFlags flags = ShaderBase.ShaderCreationFlags.None;

                if (mSettings.EnableLighting && useNormalMap)
                    flags |= ShaderBase.ShaderCreationFlags.UseNormalMaps;

                ShaderBase.ShaderType type;
                // A pattern selects a texture shader and a plain colour a colour shader, each lit
                // or unlit depending on EnableLighting.
                if (usePattern)
                    type = mSettings.EnableLighting ? ShaderBase.ShaderType.TriangleSet_Texture_Light : ShaderBase.ShaderType.TriangleSet_Texture;
                else
                    type = mSettings.EnableLighting ? ShaderBase.ShaderType.TriangleSet_Color_Light : ShaderBase.ShaderType.TriangleSet_Color;

                shaderManagerIndex = ShaderManager.GetCreateShaderForType(type, flags);
            }
            else if (inGeo.Type == PathObject.GeometryType.Lines)
                shaderManagerIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.Lineset_Color, ShaderBase.ShaderCreationFlags.None);
            else if (inGeo.Type == PathObject.GeometryType.Points)
                shaderManagerIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.Pointset_Color, ShaderBase.ShaderCreationFlags.None);
            else
                throw new GraphicsException("Cannot create shader for geometry");

            // Mesh
            if (!consolidate)
            {
                // Each new mesh, including line and point meshes, becomes the merge candidate;
                // because consolidation checks for Triangles, a line or point mesh never receives
                // merged vertices.
                WebGLMesh newMesh = new WebGLMesh(geoManagerIndex, materialIndex, shaderManagerIndex);
                mLastGeoInsert = newMesh;
                mCurrentPageMesh.AddChild(newMesh);
            }
        }

        /// <summary>
        /// Clamps to the range 0 to 1. For example, −0.2 becomes 0, 1.3 becomes 1 and 0.4 stays
        /// 0.4.
        /// </summary>
        private static double AdjustAndClamp(double value)
        {
            if (value < 0.0)    // Adjust
                return 0.0;
            if (value > 1.0)    // Adjust
                return 1.0;

            return value;
        }

        /// <summary>
        /// Both asset folder settings must be non-empty even for embedded output, which does not
        /// use them; embedded selects the inline script, otherwise a separate .js file plus a
        /// script link.
        /// </summary>
        public void WriteTexturesAsJson(XmlWriter writer, bool embedded, in RenderImage.EncodeParam param, TextureImageType imgType)
        {
            // Check Settings
            if ((mSettings.AssetFolder.Length == 0) || (mSettings.AssetFolderRelative.Length == 0))
                throw new GraphicsException("Asset folder must be set in settings");

            // Write
            if (embedded)
                WriteTexturesAsJsonEmbedded(writer, in param, imgType);
            else
                WriteTexturesAsJsonLinked(writer, in param, imgType);
        }

        /// <summary>
        /// Writes one img element per texture in manager order, with id "texture" followed by the
        /// index and the encoded image inline as base64, and a class used to hide it.
        /// </summary>
        public void WriteTexturesAsHiddenImages(XmlWriter writer, in RenderImage.EncodeParam param, TextureImageType imgType)
        {
            // Check Settings
            if ((mSettings.AssetFolder.Length == 0) || (mSettings.AssetFolderRelative.Length == 0))
                throw new GraphicsException("Asset folder must be set in settings");

            for (int i = 0; i < TextureManager.NumTextures; i++)
            {
                string id = "texture" + i.ToString();

                Texture<ProxyFactoryT, PathT> tex = TextureManager.GetTexture(i);
                writer.WriteStartElement("img");
                writer.WriteAttributeString("id", id);
                writer.WriteAttributeString("width", tex.Width.ToString());
                writer.WriteAttributeString("height", tex.Height.ToString());
                writer.WriteAttributeString("class", "abcpdf-hide-image");
                writer.WriteAttributeString("src", tex.GetAsBase64String(true, in param, imgType));
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Only AssetFolder is checked here, because the relative path is needed only for links.
        /// </summary>
        public void WriteTexturesToFiles(in RenderImage.EncodeParam param, TextureImageType imgType)
        {
            // Check Settings
            if (mSettings.AssetFolder.Length == 0)
                throw new GraphicsException("Asset folder must be set in settings");

            TextureManager.WriteTexturesAsImageFiles(mSettings.AssetFolder, in param, imgType);
        }

        /// <summary>
        /// Appends a "materials" JSON array with one object per material, in index order. Numbers
        /// use "0.0####" style formats: 1 prints as 1.0 and 0.1234567 as 0.12346.
        /// </summary>
        public void WriteAllMaterialsAsJSON(StringBuilder outstr, in Indent indent)
        {
            outstr.Append(indent.String).Append("\"materials\":").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '['));

            // Write all materials
            for (int i = 0; i < MaterialManager.NumMaterials; i++)
            {
                Material material = MaterialManager.GetMaterialByIndex(i);

                // Open a block to write the current material
                outstr.Append(indent.OpenBlock(1, '{'));

                // Write the name
                outstr.Append(indent.String).Append("\"Name\":\"").Append(material.Name).Append("\",").Append(indent.LineDelimiter);

                // Write the other attributes
                outstr.Append(indent.String).Append("\"specularColor\":").Append('[');
                JSONUtils.VertexColorToJSON(material.SpecularColor, outstr, true);
                outstr.Append("],").Append(indent.LineDelimiter);

                outstr.Append(indent.String).Append("\"alpha\":").Append(material.Alpha.ToString("0.0####")).Append(',').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("\"shininess\":").Append(material.Shininess.ToString("0.0###")).Append(',').Append(indent.LineDelimiter);
                // doubleSided is written as the digit 1 or 0, not as a JSON boolean.
                outstr.Append(indent.String).Append("\"doubleSided\":").Append(material.Doublesided ? '1' : '0').Append(indent.LineDelimiter);

                // Close block
                outstr.Append(indent.CloseBlock(0, '}'));
                // A comma goes after every element except the last, so the array stays valid JSON.
                if (i < MaterialManager.NumMaterials - 1)
                    outstr.Append(',');
                outstr.Append(indent.LineDelimiter);
            }

            // A comma follows the array because the page section is written next by
            // WriteAllMeshesAsJSON.
            outstr.Append(indent.CloseBlock(0, ']')).Append(',').Append(indent.LineDelimiter);              // Close array brace
        }

        /// <summary>
        /// Writes one JSON object in this order: materials, page media box, grid, then the meshes
        /// array. The grid and axis writers add new geometry, material and shader entries to the
        /// managers each time this runs.
        /// </summary>
        public void WriteAllMeshesAsJSON(DocData docData, StringBuilder outstr, string lineDelimiter, ushort initialIndent)
        {
            // indent.More(initialIndent) raises the indentation by the caller's level before
            // anything is written.
            Indent indent = new Indent(lineDelimiter, 4);
            indent.More(initialIndent);
            outstr.Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));

            // Write out a section for materials
            WriteAllMaterialsAsJSON(outstr, in indent);

            // Write out a section for the page
            outstr.Append(indent.String).Append("\"page\":").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
            // Width and Height come from docData totals, and Offset is always written as 0.0.
            outstr.Append(indent.String).Append("\"mediaBox\":").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'))
                .Append(indent.String).Append("\"dimensions\":").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'))
                .Append(indent.String).Append("\"Width\":").Append(docData.TotalWidth.ToString("0.0####")).Append(',').Append(indent.LineDelimiter)
                .Append(indent.String).Append("\"Height\":").Append(docData.TotalHeight.ToString("0.0####")).Append(',').Append(indent.LineDelimiter)
                .Append(indent.String).Append("\"Offset\":").Append((0.0).ToString("0.0####")).Append(indent.LineDelimiter)
                .Append(indent.CloseBlock(1, '}')).Append(indent.CloseBlock(0, '}')).Append(',').Append(indent.LineDelimiter);

            // Write out a section for the grid
            outstr.Append(indent.String).Append("\"grid\":").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
            // "xAxis" holds the axis-lines mesh from WriteGridAxis and "yAxis" holds the grid mesh
            // from WriteGridMesh.
            outstr.Append(indent.String).Append("\"xAxis\":").Append(indent.LineDelimiter);
            WriteGridAxis(outstr, in indent);
            outstr.Append(',').Append(indent.LineDelimiter).Append(indent.String).Append("\"yAxis\":").Append(indent.LineDelimiter);
            WriteGridMesh(outstr, in indent);
            outstr.Append(indent.LineDelimiter).Append(indent.CloseBlock(0, '}')).Append(',').Append(indent.LineDelimiter);

            // Write out a section for the pDF scene               
            outstr.Append(indent.String).Append("\"meshes\":").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '['));

            // Only page meshes sit in mMeshes; the image and path meshes on each page are written
            // inside it by WriteMeshToJSON's recursion.
            for (int i = 0; i < mMeshes.Count; i++)
            {
                WriteMeshToJSON(mMeshes[i], outstr, in indent);

                if (i < mMeshes.Count - 1)
                    outstr.Append(',');

                outstr.Append(indent.LineDelimiter);
            }
            outstr.Append(indent.CloseBlock(1, ']'));

            // Write out initial scene data
            outstr.Append(indent.CloseBlock(1, '}')).Append(indent.CloseBlock(1, '}'));
        }

        /// <summary>
        /// Writes each page mesh as a named OBJ object. OBJ indices count across the whole file, so
        /// running vertex and texture-coordinate totals are passed in; for example, if the first
        /// mesh has 4 vertices, the second mesh's vertex indices start after 4. Child meshes are
        /// not written.
        /// </summary>
        public void WriteAllMeshesAsOBJ(StringBuilder outstr)
        {
            int vertexCount = 0;
            int coordCount = 0;

            for (int i = 0; i < mMeshes.Count; i++)
            {
                WebGLMesh mesh = mMeshes[i];
                String objectName = "pdfmesh" + i.ToString();

                GeometryBase geometry = GeometryManager.GetObject(mesh.GeometryIndex);
                Material material = MaterialManager.GetMaterialByIndex(mesh.MaterialIndex);

                OBJUtils.GeometryToOBJ(geometry, outstr, objectName, material.Name, vertexCount, coordCount);
                outstr.Append("\n\n");

                vertexCount += geometry.Vertices.Count;
                coordCount += geometry.TextureCoords.Count;
            }
        }

        /// <summary>
        /// Writes the texture image files first so the file names referenced in the MTL exist, then
        /// one material per entry: a texture material when there is a diffuse texture, otherwise a
        /// colour material. The file at matFilePath is replaced.
        /// </summary>
        public void WriteAllMaterialsAsMTL(string matFilePath, in RenderImage.EncodeParam param, TextureImageType imgType)
        {
            WriteTexturesToFiles(in param, imgType);
            StringBuilder outstr = new StringBuilder("\n");
            for (int i = 0; i < MaterialManager.NumMaterials; i++)
            {
                Material material = MaterialManager.GetMaterialByIndex(i);

                if (material.DiffuseTextureIndex >= 0)
                {
                    OBJUtils.CreateSimpleTextureMaterial(outstr, material.Name, TextureManager.GetTextureFilename(material.DiffuseTextureIndex, imgType), material.Alpha);
                }
                else
                {
                    OBJUtils.CreateSimpleColorMaterial(outstr, material.Name, material.Color, material.Alpha);
                }
            }

            System.IO.File.WriteAllText(matFilePath, outstr.ToString());
        }

        /// <summary>
        /// Rounds up to a power of ten above twice NearClip plus maxZLevel. For example, maxZLevel
        /// 0 gives 2, log10 ≈ 0.30, floor(1.30) = 1, so 10; maxZLevel 500 gives 502, floor(3.70) =
        /// 3, so 1000; exactly 100 gives 1000.
        /// </summary>
        public double CalculateFarClip(double maxZLevel = 0.0)
        {
            double expectedDist = NearClip * 2 + maxZLevel;
            return Math.Pow(10.0, Math.Floor(Math.Log10(expectedDist) + 1.0));
        }

        /// <summary>
        /// Probes TextureFolder without the fallback, so HasDiffuseTexture is true only when a real
        /// diffuse map was found (result not −1).
        /// </summary>
        public void CheckForDiffuseTexture()
        {
            int result = TextureManager.LoadDiffuseMap(mSettings.TextureFolder, false);
            SetHasDiffuseTexture(result != -1);
        }

        private bool mHasDiffuseTexture;
        public bool HasDiffuseTexture
        {
            get { return mHasDiffuseTexture; }
        }
        private void SetHasDiffuseTexture(bool x) { mHasDiffuseTexture = x; }

        /// <summary>
        /// Writes one mesh as a JSON object and recurses into its children. Each optional section
        /// is written only when its data exists, and the separator after a section is a comma only
        /// if a later section will follow, since JSON allows no trailing comma.
        /// </summary>
        private void WriteMeshToJSON(WebGLMesh inMesh, StringBuilder outstr, in Indent indent)
        {
            // Lookups            
            GeometryBase geometry = GeometryManager.GetObject(inMesh.GeometryIndex);
            ShaderBase shader = ShaderManager.GetShader(inMesh.ShaderIndex);

            string shaderName = shader.Name;
            ShaderBase.MeshAttributes meshAttributes = shader.UsedMeshAttributes;
            ShaderBase.MeshUniforms meshUniforms = shader.UsedMeshUniforms;

            // Material
            Material material = MaterialManager.GetMaterialByIndex(inMesh.MaterialIndex);

            // Texture Data            
            int diffuseTextureIndex = material.DiffuseTextureIndex;
            int normalMapTextureIndex = material.NormalMapIndex;

            // Texture Coords
            bool hasDiffuseTextureCoords = ((meshUniforms & ShaderBase.MeshUniforms.DiffuseTexture) != 0) && diffuseTextureIndex >= 0 && geometry.HasTextureCoords;
            // Normal-map sections need the shader's normal-map uniform and a material normal map;
            // the geometry may supply either its own normal-map coordinates or its shared texture
            // coordinates.
            bool hasNormalMapTextureCoords = ((meshUniforms & ShaderBase.MeshUniforms.NormalMap) != 0) && normalMapTextureIndex >= 0 && (geometry.HasNormalMapCoords || geometry.HasTextureCoords);

            // Children
            bool hasChildren = inMesh.Children.Count > 0;

            // Begin mesh
            outstr.Append(indent.OpenBlock(1, '{'))
                .Append(indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.GeometryType)).Append("\":\"")
                .Append(GeometryBase.GetGeometryTypeString(geometry.GeometryType)).Append("\",").Append(indent.LineDelimiter)
                .Append(indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DisplayName)).Append("\":\"")
                .Append(geometry.Name).Append("\",").Append(indent.LineDelimiter)
                .Append(indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Shader)).Append("\":\"")
                .Append(shaderName).Append("\",").Append(indent.LineDelimiter)
                .Append(indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Material)).Append("\":\"")
                .Append(geometry.GeometryType == PathObject.GeometryType.Triangles ? material.Name : string.Empty).Append("\",").Append(indent.LineDelimiter)
                .Append(indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.MeshAttributes)).Append("\":").Append((int)meshAttributes).Append(',').Append(indent.LineDelimiter)
                .Append(indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.MeshUniforms)).Append("\":").Append((int)meshUniforms).Append(',').Append(indent.LineDelimiter);

            // Write vertex data
            JSONUtils.GetPositionsAsJSON(geometry, outstr, in indent);

            outstr.Append(',').Append(indent.LineDelimiter);

            // Write indices
            JSONUtils.GetIndicesAsJSON(geometry, outstr, in indent);

            // The comma here only tests for later sections; the separators written after those
            // sections follow their own conditions.
            if (geometry.HasColors || geometry.HasTextureCoords || geometry.HasNormals || hasDiffuseTextureCoords)
                outstr.Append(',').Append(indent.LineDelimiter);
            else
                outstr.Append(indent.LineDelimiter);

            // Write normals
            if (geometry.HasNormals)
            {
                JSONUtils.GetNormalsAsJSON(geometry, outstr, in indent);

                outstr.Append(',').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalAttributes)).Append("\":").Append((int)geometry.NormalAttr);

                if (geometry.HasTangents || geometry.HasBitangents || geometry.HasColors || hasDiffuseTextureCoords || hasChildren)
                    outstr.Append(',').Append(indent.LineDelimiter);
                else
                    outstr.Append(indent.LineDelimiter);
            }

            // Write tangents
            if (geometry.HasTangents && hasNormalMapTextureCoords)
            {
                JSONUtils.GetTangentsAsJSON(geometry, outstr, in indent);

                if (geometry.HasBitangents || geometry.HasColors || hasDiffuseTextureCoords)
                    outstr.Append(',').Append(indent.LineDelimiter);
                else
                    outstr.Append(indent.LineDelimiter);
            }

            // Write bitangents
            if (geometry.HasBitangents && hasNormalMapTextureCoords)
            {
                JSONUtils.GetBitangentsAsJSON(geometry, outstr, in indent);

                if (geometry.HasColors || hasDiffuseTextureCoords || hasChildren)
                    outstr.Append(',').Append(indent.LineDelimiter);
                else
                    outstr.Append(indent.LineDelimiter);
            }

            // Write colors
            if (geometry.HasColors)
            {
                JSONUtils.GetColorsAsJSON(geometry, outstr, in indent);

                outstr.Append(',').Append(indent.LineDelimiter);           // Has Color Indices

                JSONUtils.GetColorIndicesAsJSON(geometry, outstr, in indent);

                if (hasDiffuseTextureCoords || hasNormalMapTextureCoords || hasChildren)
                    outstr.Append(',').Append(indent.LineDelimiter);
                else
                    outstr.Append(indent.LineDelimiter);
            }

            // Write diffuse coords
            if (hasDiffuseTextureCoords)
            {
                JSONUtils.GetTexCoordsAsJSON(geometry, outstr, in indent);

                outstr.Append(',').Append(indent.LineDelimiter);           // Has Diffuse Texture

                outstr.Append(indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DiffuseTexture)).Append("\":").Append("\"abcpdf-").Append(diffuseTextureIndex).Append('"');

                if (hasNormalMapTextureCoords || hasChildren)
                    outstr.Append(',').Append(indent.LineDelimiter);
                else
                    outstr.Append(indent.LineDelimiter);
            }

            // Write normal coords
            if (hasNormalMapTextureCoords)
            {
                // Write texture coords for the normal map
                if (geometry.NormalMapCoords.Count > 0)
                {
                    JSONUtils.GetNormalMapCoordsAsJSON(geometry, outstr, in indent);
                    outstr.Append(',').Append(indent.LineDelimiter);
                }
                else if (geometry.TextureCoords.Count > 0 && !hasDiffuseTextureCoords)
                {
                    JSONUtils.GetTexCoordsAsJSON(geometry, outstr, in indent);
                    outstr.Append(',').Append(indent.LineDelimiter);
                }

                // The normal map is referenced by its texture index with the same prefix used for
                // the diffuse texture.
                outstr.Append(indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalMap)).Append("\":").Append("\"abcpdf-").Append(normalMapTextureIndex).Append('"');

                if (hasChildren)
                    outstr.Append(',').Append(indent.LineDelimiter);
                else
                    outstr.Append(indent.LineDelimiter);
            }

            // Write children
            if (hasChildren)
            {
                // Children are written with this same method, so nesting can go as deep as the
                // mesh tree.
                outstr.Append(indent.String).Append('"').Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Children)).Append("\":").Append(indent.LineDelimiter);
                outstr.Append(indent.OpenBlock(1, '['));

                for (int i = 0; i < inMesh.Children.Count; i++)
                {
                    WriteMeshToJSON(inMesh.Children[i], outstr, in indent);

                    if (i < inMesh.Children.Count - 1)
                        outstr.Append(',');

                    outstr.Append(indent.LineDelimiter);
                }

                outstr.Append(indent.CloseBlock(1, ']'));
            }

            // End Geometry block
            outstr.Append(indent.CloseBlock(0, '}'));
        }

        /// <summary>
        /// Builds three line segments from −0.5 to 0.5 along x, y and z; each end has its own
        /// colour, dark at the negative end and bright at the positive end, in red, green and blue.
        /// The geometry, a black material and the line shader are added to the managers on every
        /// call, and the mesh exists only for this write.
        /// </summary>
        private void WriteGridAxis(StringBuilder outstr, in Indent indent)
        {
            // Grid Axis Mesh
            Vector3D[] axisPositions = new Vector3D[]
            {
                new Vector3D(-0.5, 0.0, 0.0),
                new Vector3D( 0.5, 0.0, 0.0),
                new Vector3D(0.0,-0.5, 0.0),
                new Vector3D(0.0, 0.5, 0.0),
                new Vector3D(0.0, 0.0,-0.5),
                new Vector3D(0.0, 0.0, 0.5)
            };

            int[] axisVertexIndices = new int[]
{
                0,1,2,3,4,5
};

            VertexColor[] axisColors = new VertexColor[]
            {
                new VertexColor(0.1, 0.0, 0.0, 1.0),
                new VertexColor(1.0, 0.0, 0.0, 1.0),
                new VertexColor(0.0, 0.1, 0.0, 1.0),
                new VertexColor(0.0, 1.0, 0.0, 1.0),
                new VertexColor(0.0, 0.0, 0.1, 1.0),
                new VertexColor(0.0, 0.0, 1.0, 1.0)
            };

            int[] axisColorIndices = new int[]
            {
                0, 1, 2, 3, 4, 5
            };

            LineSet axisLines = new LineSet();
            axisLines.SetName("Axis Lines");
            axisLines.AddVerticesAndIndices(axisPositions, axisVertexIndices);
            axisLines.AddVertexColors(axisColors, axisColorIndices);

            int axisManagerIndex = GeometryManager.AddObject(axisLines);

            // Material    
            VertexColor axisColor = new VertexColor(0.0, 0.0, 0.0, 1.0);
            MaterialInfo axisMaterialInfo = MaterialManager.GetMaterialInfo();
            int axisMaterialIndex = MaterialManager.AddColorMaterial(axisColor, -1, axisMaterialInfo, false);     // Shouldn't have normal map

            // Shader
            int axisShaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.Lineset_Color, ShaderBase.ShaderCreationFlags.None);

            // Mesh
            WebGLMesh axisMesh = new WebGLMesh(axisManagerIndex, axisMaterialIndex, axisShaderIndex);

            // Write data
            WriteMeshToJSON(axisMesh, outstr, in indent);
        }

        /// <summary>
        /// Builds an 11 × 11 line grid in the y = 0 plane, spanning −0.5 to 0.5 in steps of 0.1: 11
        /// lines along z and 11 along x, 44 vertices in all. The coordinate is built by repeated
        /// addition, so the last lines sit at about 0.5, within floating-point rounding.
        /// </summary>
        public void WriteGridMesh(StringBuilder outstr, in Indent indent)
        {
            // Grid
            List<Vector3D> gridPositions = new List<Vector3D>();
            double coordinateValue = -0.5, gridSize = 0.1;

            for (int i = 0; i <= 10; i++)
            {
                gridPositions.Add(new Vector3D(coordinateValue, 0.0, -0.5));
                gridPositions.Add(new Vector3D(coordinateValue, 0.0, 0.5));
                coordinateValue += gridSize;
            }

            coordinateValue = -0.5;
            for (int i = 0; i <= 10; i++)
            {
                gridPositions.Add(new Vector3D(-0.5, 0.0, coordinateValue));
                gridPositions.Add(new Vector3D(0.5, 0.0, coordinateValue));
                coordinateValue += gridSize;
            }

            // Indices simply count 0 to 43, so each consecutive pair of positions forms one line.
            var gridVertexIndices = Enumerable.Range(0, gridPositions.Count);

            // Grid Mesh
            LineSet gridLines = new LineSet();
            gridLines.SetName("MGL Grid");
            gridLines.AddVerticesAndIndices(gridPositions, gridVertexIndices);
            gridLines.AddUniformColor(new VertexColor(0.8, 0.8, 0.8, 1.0), false);

            int gridManagerIndex = GeometryManager.AddObject(gridLines);

            VertexColor gridColor = new VertexColor(0.0, 0.0, 0.0, 1.0);
            MaterialInfo gridMaterialInfo = MaterialManager.GetMaterialInfo();
            int gridMaterialIndex = MaterialManager.AddColorMaterial(gridColor, -1, gridMaterialInfo, false);     // Shouldn't have normal map

            // Shader
            int gridShaderIndex = ShaderManager.GetCreateShaderForType(ShaderBase.ShaderType.Lineset_Color, ShaderBase.ShaderCreationFlags.None);

            // Mesh
            WebGLMesh gridMesh = new WebGLMesh(gridManagerIndex, gridMaterialIndex, gridShaderIndex);

            // Write data
            WriteMeshToJSON(gridMesh, outstr, in indent);
        }

        /// <summary>
        /// Writes all textures as JSON into a file in AssetFolder that assigns them to
        /// TextureVariable, then emits a script element whose src is the relative path to that
        /// file. An existing file of the same name is replaced.
        /// </summary>
        private void WriteTexturesAsJsonLinked(XmlWriter writer, in RenderImage.EncodeParam param, TextureImageType imgType)
        { 
            if (writer == null)
                throw new GraphicsException("Invalid XmlWriter");

            StringBuilder jsonTextures = new StringBuilder();
            JSONUtils.AllTexturesToJSON(TextureManager, in param, imgType, jsonTextures, "\n    ", 0);

            // Write JSON file for texture data
            string filename = "abcpdf-" + mSettings.TextureID + ".js";
            using (System.IO.StreamWriter file = new System.IO.StreamWriter(System.IO.Path.Combine(mSettings.AssetFolder, filename)))
            {
                string data = "var " + mSettings.TextureVariable + " =" + jsonTextures.ToString() + ";";

                file.Write(data);
            }

            // Create link
            string relativeFileName = System.IO.Path.Combine(mSettings.AssetFolderRelative, filename);

            writer.WriteStartElement("script");
            writer.WriteAttributeString("type", "text/javascript");
            writer.WriteAttributeString("src", relativeFileName);
            // WriteFullEndElement forces an explicit closing tag, so the element never collapses
            // to a self-closing script tag.
            writer.WriteFullEndElement();
        }

        /// <summary>
        /// Writes the texture JSON directly inside a script element with id TextureID. WriteRaw
        /// inserts the text without XML escaping.
        /// </summary>
        private void WriteTexturesAsJsonEmbedded(XmlWriter writer, in RenderImage.EncodeParam param, TextureImageType imgType)
        {
            if (writer == null)
                throw new GraphicsException("Invalid XmlWriter");

            StringBuilder jsonTextures = new StringBuilder();
            // The embedded form passes a different delimiter string and starting indent level to
            // AllTexturesToJSON than the linked form, so its JSON is laid out to sit inside the
            // surrounding markup.
            JSONUtils.AllTexturesToJSON(TextureManager, in param, imgType, jsonTextures, "        ", 2);

            writer.WriteStartElement("script");
            writer.WriteAttributeString("type", "text/javascript");
            writer.WriteAttributeString("id", mSettings.TextureID);

            // JSON
            writer.WriteRaw(jsonTextures.ToString());

            writer.WriteFullEndElement();
        }

        /// <summary>
        /// Each counter starts at 1 and is never reset, so names are numbered from 1 in creation
        /// order across all pages.
        /// </summary>
        private string NextPageName() { var name = "MGL Page" + mPageCount; mPageCount++; return name; }
        private string NextGeoName() { var name = "MGL Geometry" + mGeometryCount; mGeometryCount++; return name; }
        private string NextIndiciesName() { var name = "MGL Indicies" + mIndicesCount; mIndicesCount++; return name; }

        /// <summary>
        /// The largest value an unsigned 16-bit integer can hold; consolidation keeps a merged
        /// geometry's index count below it.
        /// </summary>
        private const int IndicesUShortMax = 65535;

        /// <summary>
        /// Fixed at 1.0; CalculateFarClip builds the far plane from it.
        /// </summary>
        public double NearClip
        {
            get { return 1.0; }
        }

        /// <summary>
        /// Set false in the constructor and afterwards only ever set true.
        /// </summary>
        private bool mHasAlpha;
        public bool HasAlpha
        {
            get { return mHasAlpha; }
        }
        private void SetHasAlpha(bool x) { mHasAlpha = x; }

        // Page Mesh
        private int mPageCount, mGeometryCount, mIndicesCount;
        /// <summary>
        /// Null until the first page mesh; the parent of every image and path mesh added while it
        /// is current.
        /// </summary>
        private WebGLMesh mCurrentPageMesh;
        /// <summary>
        /// Meshes hold indices into these managers, so entries must not be removed or reordered
        /// while meshes refer to them.
        /// </summary>
        public readonly TextureManager<ProxyFactoryT, PathT> TextureManager;
        public readonly GeometryManager GeometryManager;
        public readonly WebGLShaderManager ShaderManager;
        public readonly MaterialManager MaterialManager;

        // Settings
        private Settings mSettings;

        /// <summary>
        /// Holds only page meshes, added in AddPageMeshFinalize, in page order; it is the root list
        /// for the JSON and OBJ writers.
        /// </summary>
        private List<WebGLMesh> mMeshes;

        // Mesh Consolidation
        private WebGLMesh mLastGeoInsert;
        /// <summary>
        /// Colour of the material used by the last Add2DGeometry call; consolidation requires the
        /// next path's colour to match it.
        /// </summary>
        private VertexColor mLastColor;
    }
}
