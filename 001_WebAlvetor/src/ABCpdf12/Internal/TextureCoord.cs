/*
 * TextureCoord holds a U,V pair. TextureManager keeps an ordered list of Texture objects, and each
 * one's list index serves as its ID. Textures are built from exporter bitmaps, from pattern
 * bitmaps, from image files in a folder, or from built-in base64 defaults. Diffuse and normal map
 * IDs are cached after the first successful load. Each Texture keeps an image input, a style
 * snapshot and matrices, and it can pad its size to powers of two. Through the proxy factory, a
 * Texture renders itself to an image file or to a base64 string at that padded size.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WebAlvetor.ABCpdf12.Internal {
	//Texture -----------------------------------------------------------------
	//
	internal sealed class TextureCoord {
		//properties -----
		//
		private double mU, mV;

		//constructors -----
		//
		public TextureCoord() { U = V = 0; }
		public TextureCoord(double dU, double dV) {
			U = dU;
			V = dV;
		}

		//properties -----
		//
		public double U { get { return mU; } set { mU = value; } }
		public double V { get { return mV; } set { mV = value; } }
	}

	//Texture -----------------------------------------------------------------
	//
	internal sealed class TextureManager<ProxyFactoryT,PathT> : IDisposable where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT,PathT>, new() {
		//add -----
		//
		private struct TextureParam {
			/// <summary>
			/// One built-in default image: its pixel size, bit depth, image type and base64 data,
			/// which the Texture string constructor decodes.
			/// </summary>
			private int mOriginalWidth;
			private int mOriginalHeight;
			private int mMaxBits;
			private string mImageData;
			private TextureImageType mTextureImageType;

			public TextureParam(int nWidth, int nHeight, int nMaxBits, TextureImageType pType, string pData) : this() {
				this.OriginalWidth = nWidth;
				this.OriginalHeight = nHeight;
				this.MaxBits = nMaxBits;
				this.TextureImageType = pType;
				this.ImageData = pData;
			}

			public int OriginalWidth { get { return mOriginalWidth; } private set { mOriginalWidth = value; } }
			public int OriginalHeight { get { return mOriginalHeight; } private set { mOriginalHeight = value; } }
			public int MaxBits { get { return mMaxBits; } private set { mMaxBits = value; } }
			public string ImageData { get { return mImageData; } private set { mImageData = value; } }
			public TextureImageType TextureImageType { get { return mTextureImageType; } private set { mTextureImageType = value; } }
		}
		//
		private List<Texture<ProxyFactoryT,PathT>> mTexture;

		//constructors -----
		//
		public TextureManager() {
			// A texture's position in this list is its ID; AddTexture appends and nothing shown
			// here removes entries, so IDs stay stable.
			mTexture = new List<Texture<ProxyFactoryT,PathT>>();
			// A value of -1 means the map has not been loaded, and LoadDiffuseMap and
			// LoadNormalMap use it as their cache flag.
			mDiffuseMapIndex = mNormalMapIndex = -1;
		}

		//dispose -----
		//
		public void Dispose() {
			if(mTexture!=null) {
				int i = mTexture.Count;
				// Textures are disposed from last to first, each releasing its image input.
				while(i>0) {
					--i;
					mTexture[i].Dispose();
				}
			}
		}

		//properties -----
		//
		private int mDiffuseMapIndex, mNormalMapIndex;
		/// <summary>
		/// These are leaf names without an extension; LoadMap appends each candidate extension in
		/// turn.
		/// </summary>
		private string mDiffuseMapLeaf = AH.mB6i[27];
		private string mNormalMapLeaf = AH.mB6i[28];
		/// <summary>
		/// Index 0 is the diffuse default and index 1 the normal default, as LoadDefaultMap
		/// selects.
		/// </summary>
		private readonly TextureParam[] mTextureImage = new TextureParam[] {
			new TextureParam(128, 128, 3, TextureImageType.Png, AH.mB6i[29]), // default diffuse map
			new TextureParam(128, 128, 3, TextureImageType.Png, AH.mB6i[30]) // default normal map
		};

		//--------------------------------------------------------------------
		//creating textures -----
		//
		public int CreateTexture(Exporters.ImageBitmap pBitmap, GraphicsStack<ProxyFactoryT,PathT>.Snapshot pStyleSnapshot, FlashEngine.MatrixD pMatrixFinal, bool pPowerOfTwoAdjustedSize) {
			// A null bitmap throws instead of returning an ID.
			if(pBitmap==null) throw new GraphicsException(AH.mB6i[31]);
			Texture<ProxyFactoryT,PathT> pTexture = new Texture<ProxyFactoryT,PathT>(pBitmap, pStyleSnapshot, pMatrixFinal, pPowerOfTwoAdjustedSize);
			return AddTexture(pTexture);
		}
		//
		public int CreateTexture(Exporters.PatternBitmap pBitmap, GraphicsStack<ProxyFactoryT,PathT>.Snapshot pStyleSnapshot, FlashEngine.MatrixD pMatrixFinal, bool pPowerOfTwoAdjustedSize) {
			if(pBitmap==null) throw new GraphicsException(AH.mB6i[32]);
			Texture<ProxyFactoryT,PathT> pTexture = new Texture<ProxyFactoryT,PathT>(pBitmap, pStyleSnapshot, pMatrixFinal, pPowerOfTwoAdjustedSize);
			return AddTexture(pTexture);
		}
		//
		public int LoadDiffuseMap(string pPath, bool pPowerOfTwoAdjustedSize) {
			// retrieve if cached ...
			//
			if(mDiffuseMapIndex==-1)
				mDiffuseMapIndex = LoadMap(pPath, mDiffuseMapLeaf, false, pPowerOfTwoAdjustedSize);
			// If LoadMap returned -1, the cache stays unset, so the next call searches the folder
			// again.
			return mDiffuseMapIndex;
		}
		//
		public int LoadNormalMap(string pPath, bool pPowerOfTwoAdjustedSize) {
			// retrieve if cached ...
			//
			if(mNormalMapIndex==-1)
				mNormalMapIndex = LoadMap(pPath, mNormalMapLeaf, true, pPowerOfTwoAdjustedSize);
			return mNormalMapIndex;
		}
		//
		private int LoadMap(string pPath, string mLeaf, bool bIsNormalMap, bool pPowerOfTwoAdjustedSize) {
			// support multiple file types
			string[] mExt = new string[]{AH.mB6i[33],AH.mB6i[34],AH.mB6i[35]};
			// Extensions are tried in array order, and the first file that exists wins. If none
			// exists, the built-in default is used only when power-of-two sizing was requested;
			// otherwise -1 means no map.
			for(int i = 0; i<mExt.Length; ++i) {
				string pFP = Path.Combine(pPath,mLeaf+mExt[i]);
				if(File.Exists(pFP)) {
					Texture<ProxyFactoryT,PathT> pTexture = new Texture<ProxyFactoryT,PathT>(pFP);
					return AddTexture(pTexture);
				}
			}
			//
			// load built-in default if asked ...
			if(pPowerOfTwoAdjustedSize)
				return LoadDefaultMap(bIsNormalMap);
			else
				return -1;
		}
		//
		private int LoadDefaultMap(bool bIsNormalMap) {
			// Each call builds a fresh Texture from the base64 data.
			TextureParam pParam = bIsNormalMap ? mTextureImage[1] : mTextureImage[0];
			Texture<ProxyFactoryT,PathT> pTexture = new Texture<ProxyFactoryT,PathT>(
				pParam.ImageData,
				pParam.OriginalWidth, pParam.OriginalHeight,
				pParam.MaxBits,
				pParam.TextureImageType
			);
			return AddTexture(pTexture);
		}
		//
		private int AddTexture(Texture<ProxyFactoryT,PathT> pTexture) {
			if(pTexture==null) throw new GraphicsException(AH.mB6i[36]);
			// The ID is the count before adding: the first texture gets 0 and the next gets 1.
			int i = mTexture.Count;
			mTexture.Add(pTexture);
			return i;
		}
		//
		public Texture<ProxyFactoryT,PathT> GetTexture(int i) {
			// Any index outside 0 to Count-1, including -1 from a failed map load, throws
			// GraphicsException.
			if(i>=0 && i<mTexture.Count) return mTexture[i];
			throw new GraphicsException(AH.mB6i[37]);
		}
		//
		public int NumTextures { get { return mTexture.Count; } }
		//
		public string GetTextureFilename(int nID, TextureImageType nTextureImageType) { return AH.mB6i[38]+nID.ToString()+((nTextureImageType==TextureImageType.Png)?AH.mB6i[39]:AH.mB6i[40]); }
		//
		public void WriteTexturesAsImageFiles(string pFolder, in RenderImage.EncodeParam pExportParam, TextureImageType nTextureImageType) {
			for(int i = 0; i<mTexture.Count; ++i) {
				// The file name is built from the list index plus a suffix chosen by image type.
				// SaveAsImageFile uses FileMode.Create, so existing files are overwritten.
				string pFP = Path.Combine(pFolder,AH.mB6i[41]+i.ToString()+((nTextureImageType==TextureImageType.Png)?AH.mB6i[42]:AH.mB6i[43]));
				mTexture[i].SaveAsImageFile(pFP,pExportParam,nTextureImageType);
			}
		}
	}

	//Texture -----------------------------------------------------------------
	//
	internal sealed class Texture<ProxyFactoryT,PathT> : IDisposable where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT,PathT>, new() {
		/// <summary>
		/// The original size is the source image size; mWidth and mHeight equal it or its
		/// power-of-two padding.
		/// </summary>
		private int mOriginalWidth, mOriginalHeight;
		private int mWidth, mHeight;
		private ImageInput mImageInput;
		private GraphicsStack<ProxyFactoryT,PathT>.Snapshot mStyleSnapshot;
		private FlashEngine.MatrixD mMatrixFinal;
		/// <summary>
		/// Keeps the caller's final matrix apart from mMatrixFinal; GetRenderDrawing applies it as
		/// ClipMatrix.
		/// </summary>
		private FlashEngine.MatrixD mMatrixClip;
		private bool bFlipY;

		//constructor -----
		//
		public Texture(string pImageData, int nWidth, int nHeight, int mMaxBits, TextureImageType imageType = TextureImageType.Png) {
			mStyleSnapshot = new GraphicsStack<ProxyFactoryT,PathT>.Snapshot();
			mMatrixFinal = new FlashEngine.MatrixD();
			mMatrixClip = new FlashEngine.MatrixD();
			//
			SetSize(nWidth,nHeight,false);
			//
			ProxyFactoryT pFactory = new ProxyFactoryT();
			// Convert.FromBase64String throws FormatException on invalid base64.
			byte[] pData = Convert.FromBase64String(pImageData);
			mImageInput = pFactory.NewImageInput(imageType,pData);
		}
		//
		public Texture(string pPath) {
			TextureImageType mTextureImageType;
			// The extension is lowercased, so matching ignores case; any other extension throws
			// GraphicsException.
			string pExt = Path.GetExtension(pPath).ToLower();
			if(pExt==AH.mB6i[44])
				mTextureImageType = TextureImageType.Png;
			else if(pExt==AH.mB6i[45] || pExt==AH.mB6i[46])
				mTextureImageType = TextureImageType.Jpeg;
			else throw new GraphicsException(AH.mB6i[47]);
			//
			ProxyFactoryT pFactory = new ProxyFactoryT();
			mImageInput = pFactory.NewImageInput(mTextureImageType,pPath);
			mStyleSnapshot = new GraphicsStack<ProxyFactoryT,PathT>.Snapshot();
			mMatrixFinal = new FlashEngine.MatrixD();
			mMatrixClip = new FlashEngine.MatrixD();
			//
			SetSize(mImageInput.PixelWidth,mImageInput.PixelHeight,false);
		}
		//
		public Texture(Exporters.ImageBitmap pBitmap, GraphicsStack<ProxyFactoryT,PathT>.Snapshot pStyleSnapshot, FlashEngine.MatrixD pMatrixFinal, bool pPowerOfTwoAdjustedSize) {
			// The bitmap's own transform is combined with a clone of the caller's matrix by
			// post-multiplication. The multiply is skipped when that matrix is the identity.
			mMatrixFinal = new FlashEngine.MatrixD(pBitmap.Transform.mTrans,pBitmap.Transform);
			mMatrixClip = pMatrixFinal.Clone();
			if(!mMatrixClip.IsIdentity)
				mMatrixFinal.PostMultiply(mMatrixClip);
			mStyleSnapshot = new GraphicsStack<ProxyFactoryT,PathT>.Snapshot(pStyleSnapshot);
			SetSize(pBitmap.Width,pBitmap.Height,pPowerOfTwoAdjustedSize);
			//
			Exporters.BitmapPixels pPixels = pBitmap.Pixels;
			// The colour space passed on comes from BitmapProxy.ConvertIfNeeded, given the
			// bitmap's colour space and alpha flag.
			Objects.ColorSpaceType mColorSpaceType = ProxyObjects.BitmapProxy.ConvertIfNeeded(false,pBitmap.ColorSpace,pPixels.HasAlpha);
			mImageInput = NewImageInput(pBitmap,mColorSpaceType,pPixels.HasAlpha,ProxyObjects.BitmapProxy.IsLossless(pBitmap),pPixels);
		}
		//
		public Texture(Exporters.PatternBitmap pBitmap, GraphicsStack<ProxyFactoryT,PathT>.Snapshot pStyleSnapshot, FlashEngine.MatrixD pMatrixFinal, bool pPowerOfTwoAdjustedSize) {
			mMatrixFinal = new FlashEngine.MatrixD(pBitmap.Transform.mTrans,pBitmap.Transform);
			mMatrixClip = pMatrixFinal.Clone();
			if(!mMatrixClip.IsIdentity)
				mMatrixFinal.PostMultiply(mMatrixClip);
			mStyleSnapshot = new GraphicsStack<ProxyFactoryT,PathT>.Snapshot(pStyleSnapshot);
			//
			mOriginalWidth = pBitmap.Width;
			mOriginalHeight = pBitmap.Height;
			mWidth = NextPow2(mOriginalWidth);
			mHeight = NextPow2(mOriginalHeight);
			//
			SetSize(pBitmap.Width,pBitmap.Height,pPowerOfTwoAdjustedSize);
			//
			Exporters.BitmapPixels pPixels = pBitmap.Pixels;
			// Unlike ImageBitmap, the pattern's own ColorSpaceType is passed through without
			// ConvertIfNeeded.
			mImageInput = NewImageInput(pBitmap,pBitmap.ColorSpaceType,pPixels.HasAlpha,ProxyObjects.BitmapProxy.IsLossless(pBitmap),pPixels);
		}
		//
		private ImageInput NewImageInput(Exporters.Bitmap pBitmap, Objects.ColorSpaceType nColorSpace, bool pHasAlpha, bool pIsLossless, Exporters.BitmapPixels pPixels) {
			int nStride = pPixels.Stride;
			byte[] pBuffer = pPixels.Buffer;
			// When padding applies, each source row is copied into a wider zeroed buffer. For
			// example, 100x60 RGB padded to 128x64 gives a stride of 128*3=384 and 384*64=24576
			// bytes; 60 rows are copied and the rest stays zero.
			if(mOriginalWidth!=mWidth || mOriginalHeight!=mHeight) {
				nStride = mWidth*(pHasAlpha?4:3);
				pBuffer = new byte[nStride*mHeight];
				//
				int nSrc = 0, nDst = 0;
				for(int i = 0; i<mOriginalHeight; ++i) {
					Array.Copy(pPixels.Buffer,nSrc,pBuffer,nDst,pPixels.Stride);
					nSrc += pPixels.Stride;
					nDst += nStride;
				}
			}
			Exporters.PaletteRGBA pPaletteRGBA = pBitmap.GetPaletteRGBA();
			ProxyFactoryT pFactory = new ProxyFactoryT();
			// The padded width, height and stride describe the buffer handed over, not the
			// original image.
			ProxyObjects.ImageInputParam pParam = new ProxyObjects.ImageInputParam(mWidth,mHeight,96,nColorSpace,pHasAlpha,pIsLossless,pPaletteRGBA,pBuffer,nStride);
			return pFactory.NewImageInput(pParam);
		}
		//
		public void Dispose() {
			if(mImageInput!=null)
				mImageInput.Dispose();
		}

		//render to certain sizes -----
		//
		public bool SaveAsImageFile(string pTextureFilename, in RenderImage.EncodeParam pExportParam, TextureImageType nTextureImageType) {
			// An empty file name returns false without rendering; failures while rendering or
			// writing propagate as exceptions.
			if(pTextureFilename.Length==0) return false;
			using(RenderDrawing pDrawing = GetRenderDrawing(nTextureImageType)) {
				// The image is rendered at the padded size, while GetRenderDrawing draws only the
				// original-size rectangle.
				using(RenderImage pImage = pDrawing.Render(pExportParam.ProxyOptions,mWidth,mHeight)) {
					using(Stream pStream = new FileStream(pTextureFilename,FileMode.Create,FileAccess.Write)) {
						pImage.Write(pStream, pExportParam);
					}
				}
			}
			return true;
		}
		//
		public string GetAsBase64String(bool bIncludeSrc, in RenderImage.EncodeParam pExportParam, TextureImageType nTextureImageType) {
			string pSrc;
			MemoryStream pStream;
			using(RenderDrawing pDrawing = GetRenderDrawing(nTextureImageType)) {
				using(RenderImage pImage = pDrawing.Render(pExportParam.ProxyOptions,mWidth,mHeight)) {
					pStream = new MemoryStream();
					pImage.Write(pStream, pExportParam);
					// With bIncludeSrc, the result starts with a prefix built around the encoder's
					// content type; otherwise it is bare base64.
					pSrc = bIncludeSrc ? AH.mB6i[48]+pImage.GetContentType(pExportParam)+AH.mB6i[49] : string.Empty;
				}
			}
			// GetBuffer can return an array longer than the data, so only Length bytes are
			// encoded.
			return pSrc+Convert.ToBase64String(pStream.GetBuffer(),0,(int)pStream.Length);
		}

		//properties -----
		//
		public int Width { get { return mWidth; } }
		public int Height { get { return mHeight; } }
		public int OriginalWidth { get { return mOriginalWidth; } }
		public int OriginalHeight { get { return mOriginalHeight; } }
		//
		private RenderDrawingClipped<PathT> GetRenderDrawing(TextureImageType nTextureImageType) {
			ProxyFactoryT pFactory = new ProxyFactoryT();
			// The source rectangle is the original size, so padding pixels are not drawn from the
			// input.
			RenderDrawingClipped<PathT> pDrawing = pFactory.DrawImage(mImageInput,new FlashEngine.RectD(0,0,mOriginalWidth,mOriginalHeight));
			pDrawing.SetStyle(mStyleSnapshot);
			pDrawing.Matrix = mMatrixFinal;
			// Only PNG output is made transparent; JPEG output is left as drawn.
			if(nTextureImageType==TextureImageType.Png)
				pDrawing.MakeTransparent();
			pDrawing.ClipMatrix = mMatrixClip;
			pDrawing.FlipY = bFlipY;
			return pDrawing;
		}

		//helpers -----
		//
		private void SetSize(int nWidth, int nHeight, bool pPowerOfTwoAdjustedSize) {
			mOriginalWidth = nWidth;
			mOriginalHeight = nHeight;
			// With padding, 300x200 becomes 512x256; without it, the size is kept as is.
			if(pPowerOfTwoAdjustedSize) {
				mWidth = NextPow2(mOriginalWidth);
				mHeight = NextPow2(mOriginalHeight);
			}
			else {
				mWidth = mOriginalWidth;
				mHeight = mOriginalHeight;
			}	
		}
		//
		private static int NextPow2(int x) {
			// This rounds up to a power of two by smearing the highest bit rightward: 100 gives
			// 99, then 127, then 128. Exact powers stay the same (128 gives 128), and 0 gives 0.
			--x;
			x |= x>>1;
			x |= x>>2;
			x |= x>>4;
			x |= x>>8;
			x |= x>>16;
			++x;
			return x;
		}
	}
}
