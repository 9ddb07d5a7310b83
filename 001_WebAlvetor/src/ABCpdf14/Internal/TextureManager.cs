/*
 * Owns a growing list of textures and hands out their positions in the list as integer handles.
 * Textures come from bitmaps, from named diffuse and normal map files in a folder, or from two
 * built-in PNG fallbacks. The diffuse and normal map handles are cached after the first successful
 * load. GetTexture resolves a handle, WriteTexturesAsImageFiles writes every texture under the
 * same names that GetTextureFilename produces, and Dispose disposes every texture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf14.Internal {
	using WebAlvetor.ABCpdf14.Exporters;
	using WebAlvetor.ABCpdf14.Objects;
	using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;
	internal sealed class TextureManager<ProxyFactoryT, PathT> : IDisposable where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {

		/// <summary>
		/// Describes a built-in fallback texture: its size, bit depth, format and base64 image
		/// data.
		/// </summary>
		struct TextureParam {
			public TextureParam(int width, int height, int bpp, TextureImageType imgType, string base64Data) {
				Width = width; Height = height; Bpp = bpp; ImgType = imgType; Base64Data = base64Data;
			}
			public int Width { get; }
			public int Height { get; }
			public int Bpp { get; }
			public string Base64Data { get; }
			public TextureImageType ImgType { get; }
		}

		//We use two textures when drawing, represent here.
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] List<Texture<ProxyFactoryT, PathT>> texList;
		/// <summary>
		/// Cached handles into texList, where -1 means not loaded yet.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] int diffuseMapIndex;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] int normalMapIndex;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] readonly string defaultDiffuseMapFilename = "diffuseMap";
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] readonly string defaultNormalMapFilename = "normalMap";

		/// <summary>
		/// Entry 0 is the diffuse-map fallback and entry 1 the normal-map fallback, as
		/// AddFallbackTexture picks them.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] readonly TextureParam[] fallbackTextures = {
			new TextureParam(128, 128, 3, TextureImageType.Png, @"iVBORw0KGgoAAAANSUhEUgAAAIAAAACACAYAAADDPmHLAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAALiIAAC4iAari3ZIAAAAZSURBVHhe7cEBDQAAAMKg909tDwcEAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAADCsAQTTAAGpoWqzAAAAAElFTkSuQmCC"),
			new TextureParam(128, 128, 3, TextureImageType.Png, @"iVBORw0KGgoAAAANSUhEUgAAAIAAAACACAIAAABMXPacAAAAA3NCSVQICAjb4U/gAAAAFUlEQVR4nO3BMQEAAADCoPVPbQhfoAAAAAAAvA5I/wABpEsleQAAAABJRU5ErkJggg==")
		};

		public TextureManager() {
			texList = new List<Texture<ProxyFactoryT, PathT>>();
			diffuseMapIndex = normalMapIndex = -1;
		}
		public void Dispose() {
			if (texList != null) {
				int i = texList.Count;
				// Textures are disposed from last to first, and the list is not cleared
				// afterwards.
				while (i > 0) { --i; texList[i].Dispose(); }
			}
		}
		public int CreateTexture(ImageBitmap inBitmap, ColorSpaces supportedCSs, GraphicsStack<ProxyFactoryT, PathT>.Snapshot snapshot, MatrixD pageTransform, bool padToNextPow2) {
			if (inBitmap == null) throw new GraphicsException("Invalid ImageBitmap");

			Texture<ProxyFactoryT, PathT> tex = new Texture<ProxyFactoryT, PathT>(inBitmap, supportedCSs, snapshot, pageTransform, padToNextPow2);
			return this.AddTexture(tex);
		}
		public int CreateTexture(PatternBitmap inBitmap, GraphicsStack<ProxyFactoryT, PathT>.Snapshot snapshot, MatrixD pageTransform, bool padToNextPow2) {
			if (inBitmap == null) throw new GraphicsException("Invalid inBitmap");

			Texture<ProxyFactoryT, PathT> tex = new Texture<ProxyFactoryT, PathT>(inBitmap, snapshot, pageTransform, padToNextPow2);
			return this.AddTexture(tex);
		}

		/// <summary>
		/// The cache stays at -1 when no file was found and no fallback was allowed, so a later
		/// call searches the folder again.
		/// </summary>
		public int LoadDiffuseMap(string textureFolder, bool useFallbackIfNotFound) {
			if (diffuseMapIndex == -1)
				diffuseMapIndex = LoadTexture(textureFolder, defaultDiffuseMapFilename, false, useFallbackIfNotFound);
			return diffuseMapIndex;
		}
		public int LoadNormalMap(string textureFolder, bool useFallbackIfNotFound) {
			if (normalMapIndex == -1)
				normalMapIndex = LoadTexture(textureFolder, defaultNormalMapFilename, true, useFallbackIfNotFound);
			return normalMapIndex;
		}
		private int LoadTexture(string textureFolder, string filename, bool isNormalMap, bool useFallbackIfNotFound) {

			// Tries .jpg, then .jpeg, then .png, and the first file that exists wins. For example,
			// with both diffuseMap.jpg and diffuseMap.png present, the .jpg is loaded.
			string[] exts = { ".jpg", ".jpeg", ".png" };
			for (int i = 0; i < exts.Length; i++) {
				string filepath = System.IO.Path.Combine(textureFolder, filename + exts[i]);
				if (System.IO.File.Exists(filepath)) {
					Texture<ProxyFactoryT, PathT> tex = new Texture<ProxyFactoryT, PathT>(filepath);
					return this.AddTexture(tex);
				}
			}
			if (useFallbackIfNotFound) {
				return this.AddFallbackTexture(isNormalMap);
			}
			// -1 signals that there is no texture. Passing it to GetTexture throws.
			return -1;
		}
		private int AddFallbackTexture(bool isNormalMap) {
			TextureParam param = isNormalMap ? fallbackTextures[1] : fallbackTextures[0];
			Texture<ProxyFactoryT, PathT> tex = new Texture<ProxyFactoryT, PathT>(param.Base64Data, param.Width, param.Height, param.Bpp, param.ImgType);
			return this.AddTexture(tex);
		}
		private int AddTexture(Texture<ProxyFactoryT, PathT> tex) {
			if (tex == null) throw new GraphicsException("Invalid Texture");

			// Handles stay valid because textures are only appended and never removed, so each
			// index keeps its position.
			int texIndex = texList.Count;
			texList.Add(tex);
			return texIndex;
		}
		public Texture<ProxyFactoryT, PathT> GetTexture(int index) {
			if (index < 0 || index >= texList.Count) throw new GraphicsException("Invalid index");

			return texList[index];
		}
		public int NumTextures { get { return texList.Count; } }
		/// <summary>
		/// Must produce the same names that WriteTexturesAsImageFiles writes; for example, handle 3
		/// as PNG gives texImg3.png.
		/// </summary>
		public string GetTextureFilename(int textureIndex, TextureImageType imgType) { return "texImg" + textureIndex.ToString() + (imgType == TextureImageType.Png ? ".png" : ".jpg"); }
		public void WriteTexturesAsImageFiles(string targetFolder, in RenderImage.EncodeParam param, TextureImageType imgType) {
			for (int i = 0; i < texList.Count; i++) {
				string filename = "texImg" + i.ToString() + (imgType == TextureImageType.Png ? ".png" : ".jpg");
				string targetFile = System.IO.Path.Combine(targetFolder, filename);
				// The bool from SaveAsImageFile is ignored. A write that throws leaves the
				// remaining textures unwritten.
				texList[i].SaveAsImageFile(targetFile, in param, imgType);
			}
		}
	}
}
