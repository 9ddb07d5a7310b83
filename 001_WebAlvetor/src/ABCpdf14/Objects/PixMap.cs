using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.ComponentModel;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.XRendering;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Objects {
///<summary>
/// A bitmap based image.
///</summary>
[Category("Component"),Description("A bitmap based image.")]
public class PixMap: StreamObject, IEquatable<PixMap> {
	
	// INTERNAL
	
	internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject,objects) {
	}
	
	// PUBLIC
	
	///<summary>
	/// PixMap constructor.
	///</summary>
	[Category("Settings"),Description("PixMap constructor.")]
	public PixMap(ObjectSoup soup) : base(am.bkj(1512975040)) {
		if (soup!=null) {
			soup.Add(this);
		}
	}

	///<summary>
	/// PixMap static constructor.
	///</summary>
	[Category("Settings"),Description("PixMap static constructor.")]
	public static PixMap FromXImage(ObjectSoup soup, XImage image) {
		// Transparency is kept only when the image's read options ask for it.
		int pixID=soup.Doc.AddImageObj(image,image.mReadOptions!=null && image.mReadOptions.PreserveTransparency,false,true);
		return soup.Doc.ObjectSoup[pixID] as PixMap;
	}
	
	///<summary>
	/// PixMap static constructor.
	///</summary>
	[Category("Settings"),Description("PixMap static constructor.")]
	internal static PixMap FromData(ObjectSoup soup, ColorSpaceType colorspace, int bitsPerComponent, int width, int height, byte[] data) {
		// The soup is set on creation, so the new image becomes part of the document right away.
		PixMap pixMap=new PixMap(soup);
		pixMap.ColorSpaceType=colorspace;
		pixMap.BitsPerComponent=bitsPerComponent;
		pixMap.SetData(data);
		pixMap.Width=width;
		pixMap.Height=height;
		return pixMap;
	}

	private NPixMap CreateNObject() {
		return new NPixMap(mStreamObj);
	}
	
	///<summary>
	/// Test whether the two PixMaps are the same.
	///</summary>
	[Category("Settings"),Description("Test whether the two PixMaps are the same.")]
	public bool Equals(PixMap other) {
		return base.Equals(other);
	}

	///<summary>
	/// The width of the image in pixels.
	///</summary>
	[Category("Settings"),Description("The width of the image in pixels.")]
	public int Width {
		get {
			return XUtils.KeepAlive(this,CreateNObject().Width);
		}
		set {
			Atom.SetItem(Atom,am.bkj(1512975010),new NumAtom(value));
		}
	}
	
	///<summary>
	/// The height of the image in pixels.
	///</summary>
	[Category("Settings"),Description("The height of the image in pixels.")]
	public int Height {
		get {
			return XUtils.KeepAlive(this,CreateNObject().Height);
		}
		set {
			Atom.SetItem(Atom,am.bkj(1512975038),new NumAtom(value));
		}
	}
	
	///<summary>
	/// The number of color components for each pixel.
	///</summary>
	[Category("Settings"),Description("The number of color components for each pixel.")]
	public int Components {
		get {
			return XUtils.KeepAlive(this,CreateNObject().Components);
		}
	}
	
	///<summary>
	/// The number of bits per color component.
	///</summary>
	[Category("Settings"),Description("The number of bits per color component.")]
	public int BitsPerComponent {
		get {
			return XUtils.KeepAlive(this,CreateNObject().BitsPerComponent);
		}
		set {
			Atom.SetItem(Atom,am.bkj(1512974987),new NumAtom(value));
		}
	}
	
	///<summary>
	/// The type of color space for this image.
	///</summary>
	[Category("Settings"),Description("The type of color space for this image.")]
	public ColorSpaceType ColorSpaceType {
		get {
			return (ColorSpaceType)XUtils.KeepAlive(this,CreateNObject().ColorSpaceType);
		}
		set {
			Atom.SetItem(Atom,am.bkj(1512977562),Atom.FromString(ColorSpace.GetColorSpaceString(value)));
		}
	}
	
	///<summary>
	/// The ColorSpace for this image.
	///</summary>
	[Category("Settings"),Description("The ColorSpace for this image.")]
	public ColorSpace ColorSpace {
		get {
			return mObjects==null ? null : mObjects[XUtils.KeepAlive(this,CreateNObject().ColorSpaceID)] as ColorSpace;
		}
		set {
			// Assigning the color space already in use does nothing. Otherwise the space is added
			// to the soup if it is not there, and its component count must match the image before
			// the ID is stored.
			if (Object.Equals(value,this.ColorSpace)) return;
			if (mObjects==null) throw PDFException.Create(am.bkj(1512974994));
			int colorSpaceID;
			if (!mObjects.Contains(value)) {
				colorSpaceID=mObjects.Add(value);
			} else {
				colorSpaceID=value.ID;
			}
			// The check comes after the add, so a mismatched space that is rejected still stays in
			// the soup.
			if (value.Components!=Components) {
				throw PDFException.Create(am.bkj(1512974912));
			}
			CreateNObject().SetColorSpaceID(colorSpaceID);
			GC.KeepAlive(this);
		}
	}
	
	///<summary>
	/// Whether corrupt data should automatically be fixed.
	///</summary>
	[Category("Settings"),Description("Whether corrupt data should automatically be fixed.")]
	public bool AutoFix {
		get {
			return XUtils.KeepAlive(this,CreateNObject().AutoFix);
		}
		set {
			CreateNObject().SetAutoFix(value);
			GC.KeepAlive(this);
		}
	}
	
	///<summary>
	/// Whether this image is a one bit image mask.
	///</summary>
	[Category("Settings"),Description("Whether this image is a one bit image mask.")]
	public bool ImageMask {
		get {
			return XUtils.KeepAlive(this,CreateNObject().ImageMask);
		}
		set {
			// Turning on the one bit mask needs no explicit Mask and one bit per component. It
			// removes the color space entry, because a stencil mask carries none. Turning it off
			// restores a color space name.
			if (ImageMask==value) return;
			if (value) {
				if (Mask!=null) throw PDFException.Create(am.bkj(1512974853));
				if (BitsPerComponent!=1) throw PDFException.Create(am.bkj(1512975325));
				Atom.RemoveItem(Atom,am.bkj(1512977562));
				Atom.SetItem(Atom,am.bkj(1512975215),new BoolAtom(true));
			} else {
				Atom.RemoveItem(Atom,am.bkj(1512975215));
				Atom.SetItem(Atom,am.bkj(1512977562),new NameAtom(am.bkj(1512979277)));
			}
		}
	}
   
	///<summary>
	/// Any one bit image mask associated with this image.
	///</summary>
	[Category("Settings"),Description("Any one bit image mask associated with this image.")]
	public PixMap Mask {
		get {
			return ResolveObj(Atom.GetItem(Atom,am.bkj(1512975231))) as PixMap;
		} set {
			SetIndirectObject(am.bkj(1512975178),value);
		}
	}

	///<summary>
	/// Any soft image mask associated with this image.
	///</summary>
	[Category("Settings"),Description("Any soft image mask associated with this image.")]
	public PixMap SMask {
		get {
			return ResolveObj(Atom.GetItem(Atom,am.bkj(1512975174))) as PixMap;
		} set {
			SetIndirectObject(am.bkj(1512975186),value);
		}
	}
	
	///<summary>
	/// Any matte associated with this soft mask.
	///</summary>
	[Category("Settings"),Description("Any matte associated with this soft mask.")]
	public ArrayAtom Matte {
		get {
			return Resolve(Atom.GetItem(Atom,am.bkj(1512975151))) as ArrayAtom;
		} set {
			Atom.SetItem(Atom,am.bkj(1512975151),value);
		}
	}

	///<summary>
	/// Sets a constant alpha value (0-255) for this image.
	///</summary>
	[Category("Settings"),Description("Sets a constant alpha value (0-255) for this image.")]
	public void SetAlpha(double alpha) {
		CreateNObject().SetAlpha(alpha);
		GC.KeepAlive(this);
	}

	///<summary>
	/// Sets a chromakey transparent color for this image.
	///</summary>
	[Category("Settings"),Description("Sets a chromakey transparent color for this image.")]
	public void SetChromakey(string chromakey) {
		CreateNObject().SetChromakey(chromakey);
		GC.KeepAlive(this);
	}

	///<summary>
	/// Converts the image to grayscale.
	///</summary>
	[Category("Settings"),Description("Converts the image to grayscale.")]
	public void ToGrayscale() {
		CreateNObject().ToGrayscale();
		GC.KeepAlive(this);
	}

	internal bool IsGrayscale(double tolerance) {
		return XUtils.KeepAlive(this,CreateNObject().RgbIsReallyGrayscale(tolerance));
	}

	internal bool IsBlackAndWhite(double tolerance) {
		return XUtils.KeepAlive(this,CreateNObject().GrayscaleOrRgbIsReallyBlackAndWhite(tolerance));
	}

	///<summary>
	/// Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.
	///</summary>
	[Category("Settings"),Description("Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.")]
	internal bool Decompress(int width, int height) {
		return XUtils.KeepAlive(this,CreateNObject().Decompress(Doc.mDoc,width,height));
	}
	
	///<summary>
	/// Converts the image from indexed color to component color.
	///</summary>
	[Category("Settings"),Description("Converts the image from indexed color to component color.")]
	public void Realize() {
		if (mObjects==null) throw PDFException.Create(am.bkj(1512974994));
		CreateNObject().Realize(Doc.mDoc);
		GC.KeepAlive(this);
	}
	
	///<summary>
	/// Converts the image from one color space to another.
	///</summary>
	[Category("Settings"),Description("Converts the image from one color space to another.")]
	public void Recolor(ColorSpace newSpace) {
		Recolor(newSpace,null,false);
	}
	
	///<summary>
	/// Converts the image from one color space to another.
	///</summary>
	[Category("Settings"),Description("Converts the image from one color space to another.")]
	public void Recolor(ColorSpace newSpace, RenderingIntent intent) {
		Recolor(newSpace,intent,false);
	}

	internal void Recolor(ColorSpace newSpace, RenderingIntent? intent, bool preserveK) {
		if (mObjects==null) throw PDFException.Create(am.bkj(1512974994));
		ObjectUtils.Recolor(CreateNObject(),mObjects.mSoup,mObjects.Doc.mDoc,newSpace.mIndirectObject,intent.HasValue ? (int)intent.Value : -1,preserveK);
		GC.KeepAlive(this);
	}
	
	internal void ReduceColors(string inInfo, int inNumColors, bool inDither) {
		CreateNObject().ReduceColors(mObjects!.Doc.mDoc,inInfo,inNumColors,inDither);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// When the source and destination channel orders are identical, nothing is reordered. Arrays
	/// of different lengths always go through.
	/// </summary>
	internal void Reorder(int[] inSrcChannels, int[] inDstChannels) {
		if (inSrcChannels.Length==inDstChannels.Length) {
			bool equal=true;
			for (int i=0; i<inSrcChannels.Length; i++) {
				equal=inSrcChannels[i]==inDstChannels[i];
				if (!equal) break;
			}
			if (equal) return;
		}
		CreateNObject().Reorder(mObjects!.Doc.mDoc,inSrcChannels,inDstChannels);
		GC.KeepAlive(this);
	}
	
   	///<summary>
	/// Gets the content of the object as a Bitmap.
	///</summary>
	[Category("Settings"),Description("Gets the content of the object as a Bitmap.")]
	public Bitmap GetBitmap() {
		if (mObjects==null) throw PDFException.Create(am.bkj(1512974994));
		Bitmap result=ObjectUtils.GetBitmap(CreateNObject(),mObjects.mSoup,mObjects.Doc.mDoc);
		GC.KeepAlive(this);
		return result;
	}
   	
   	///<summary>
	/// Set the content of the object as a Bitmap.
	///</summary>
	[Category("Settings"),Description("Set the content of the object as a Bitmap.")]
	public void SetBitmap(Bitmap bitmap, bool transparent) {
		// A transparent bitmap needs a soup, because the alpha channel becomes a separate soft
		// mask object.
		if (mObjects==null && transparent) throw PDFException.Create(am.bkj(1512975163));
		byte[] rgba;
		rgba=ImageUtils.GetRGBAData(bitmap);
		// The RGBA buffer is read with a 16 byte header, then the color data, then the alpha data.
		// For a 10x10 bitmap the color data is 300 bytes starting at offset 16, and the alpha data
		// is 100 bytes starting at offset 316.
		int pixels=bitmap.Width*bitmap.Height;
		SetData(rgba,16,pixels*3);
		Width=bitmap.Width;
		Height=bitmap.Height;
		BitsPerComponent=8;
		ColorSpaceType=ColorSpaceType.DeviceRGB;
		if (transparent) {
			PixMap mask=new PixMap(mObjects);
			mask.SetData(rgba,16+pixels*3,pixels);
			mask.Width=bitmap.Width;
			mask.Height=bitmap.Height;
			mask.BitsPerComponent=8;
			mask.ColorSpaceType=ColorSpaceType.DeviceGray;
			SMask=mask;
		}
	}
	
	internal string GetRGB8(Page page, NColorPipeMap pipeMap, bool luminosityAsAlpha, RenderingIntent intent, Argb? fillColor, out int outWidth, out int outHeight, out bool outIsMask, out bool outHasAlpha, out IntPtr outData, out IntPtr outTable, out int outTableMax, out bool outDeleteData, out bool outDeleteTable) {
		string s=ObjectUtils.GetRGB8(page.mIndirectObject,pipeMap,mIndirectObject,luminosityAsAlpha ? 0x00000400 : 0,(int)intent,fillColor,out outWidth,out outHeight,out outIsMask,out outHasAlpha,out outData,out outTable,out outTableMax,out outDeleteData,out outDeleteTable);
		GC.KeepAlive(this);
		GC.KeepAlive(page);
		return s;
	}

	private void Vectorize(bool autoScaleStrokes) {
		if (mObjects==null) throw PDFException.Create(am.bkj(1512974994));
		CreateNObject().Vectorize(Doc.mDoc,autoScaleStrokes);
		GC.KeepAlive(this);
	}

   	///<summary>
	/// Changes the number of bits per color component.
	///</summary>
	[Category("Settings"),Description("Changes the number of bits per color component.")]
	public void Resample(int value) {
		if (mObjects==null) throw PDFException.Create(am.bkj(1512974994));
		CreateNObject().Resample(Doc.mDoc,value);
		GC.KeepAlive(this);
	}
   
   	///<summary>
	/// Resizes the image.
	///</summary>
	[Category("Settings"),Description("Resizes the image.")]
	public void Resize(int width, int height) {
		Resize(width,height,Interpolation.Auto,false);
	}
   
   	///<summary>
	/// Resizes the image.
	///</summary>
	[Category("Settings"),Description("Resizes the image.")]
	public void Resize(int width, int height, Interpolation interpolation) {
		Resize(width,height,interpolation,false);
	}
   
   	///<summary>
	/// Resizes the image.
	///</summary>
	[Category("Settings"),Description("Resizes the image.")]
	public void Resize(int width, int height, Interpolation interpolation, bool allowDepthChange) {
		if (mObjects==null) throw PDFException.Create(am.bkj(1512974994));
		CreateNObject().Resize(Doc.mDoc,width,height,(int)interpolation,allowDepthChange);
		GC.KeepAlive(this);
	}

	///<summary>
	/// JPEG compresses the image.
	///</summary>
	[Category("Settings"),Description("JPEG compresses the image.")]
	public void CompressJpeg(int quality) {
		CreateNObject().CompressJpeg(quality);
		GC.KeepAlive(this);
	}
	
	///<summary>
	/// CCITT compresses the image.
	///</summary>
	[Category("Settings"),Description("CCITT compresses the image.")]
	public void CompressCcitt() {
		CreateNObject().CompressCcitt();
		GC.KeepAlive(this);
	}

	///<summary>
	/// JPEG 2000 compresses the image.
	///</summary>
	[Category("Settings"),Description("JPEG 2000 compresses the image.")]
	public void CompressJpx(int quality) {
		CreateNObject().CompressJpx(quality);
		GC.KeepAlive(this);
	}
	
	///<summary>
	/// JBIG2 compresses the image.
	///</summary>
	[Category("Settings"),Description("JBIG2 compresses the image.")]
	public void CompressJbig2() {
		CreateNObject().CompressJbig2();
		GC.KeepAlive(this);
	}
	
	///<summary>
	/// Rotates the image.
	///</summary>
	public void Rotate(int degrees) {
		// The angle is normalized into 0 to 359 first, so -90 becomes 270 and 450 becomes 90. Only
		// multiples of 90 are accepted. A half turn is done as a flip on both axes.
		degrees = degrees<0 ? degrees%360+360 : degrees%360;
		switch (degrees) {
		case 0:
			break;
		case 90:
			CreateNObject().Rotate90(Doc.mDoc);
			break;
		case 180:
			CreateNObject().FlipX(Doc.mDoc);
			CreateNObject().FlipY(Doc.mDoc);
			break;
		case 270:
			CreateNObject().Rotate270(Doc.mDoc);
			break;
		default:
			throw new ArgumentOutOfRangeException(am.bkj(1512674206));
		}
		// Masks are rotated by the same angle so they stay aligned with the image.
		if (SMask!=null) SMask.Rotate(degrees);
		if (Mask!=null) Mask.Rotate(degrees);
		GC.KeepAlive(this);
	}
	
	///<summary>
	/// Flips the image.
	///</summary>
	public void Flip(bool horizontal, bool vertical) {
		if (horizontal) CreateNObject().FlipX(Doc.mDoc);
		if (vertical) CreateNObject().FlipY(Doc.mDoc);
		// Masks are flipped with the image so transparency stays registered with the pixels.
		if (SMask!=null) SMask.Flip(horizontal,vertical);
		if (Mask!=null) Mask.Flip(horizontal,vertical);
		GC.KeepAlive(this);
	}
   	
	///<summary>
	/// Saves bitmap image to a file.
	///</summary>
	public void Save(string path) {
		SaveInternal(null,path);
	}
	
	///<summary>
	/// Saves bitmap image to a stream.
	///</summary>
	public void Save(Stream stream, string name) {
		if (stream==null) throw new ArgumentNullException(am.bkj(1512674197));
		SaveInternal(stream,name);
	}
   	
   	/// <summary>
   	/// The document's rect, page and rendering settings are saved and then restored in finally.
   	/// This is so the temporary page used for rendering leaves the document as it was, even if
   	/// saving fails.
   	/// </summary>
   	internal void SaveInternal(Stream stream, string path) {
		
		Doc doc=Doc;
		string savedRect=doc.Rect.String;
		int savedPage=doc.Page;
		double savedDpiX=doc.Rendering.DotsPerInchX;
		double savedDpiY=doc.Rendering.DotsPerInchY;
		XRendering.ColorSpaceType savedColorSpaceType=doc.Rendering.ColorSpace;
		int savedBitsPerChannel=doc.Rendering.BitsPerChannel;

		// create a new page and paint this XObject
		int index=doc.AddPage();
		try {
			doc.Page=index;
			doc.Rect.SetRect(0.0,0.0,Width,Height);
			doc.AddXObject(this);
			// At 72 dpi one point equals one pixel, so the Width by Height rect renders at the
			// image's own pixel size.
			doc.Rendering.DotsPerInch=72.0;
			ColorSpaceType colorSpaceType=ColorSpaceType;
			// An ICC based image is rendered in the alternate space of its profile, since
			// rendering only offers gray, Lab, CMYK and RGB.
			if (colorSpaceType==ColorSpaceType.ICCBased) colorSpaceType=ColorSpace.IccProfile.AlternateColorSpaceType;
			switch (colorSpaceType) {
			case ColorSpaceType.DeviceGray:
			case ColorSpaceType.CalGray:
				doc.Rendering.ColorSpace=XRendering.ColorSpaceType.Gray;
				break;
			case ColorSpaceType.Lab:
				doc.Rendering.ColorSpace=XRendering.ColorSpaceType.Lab;
				break;
			case ColorSpaceType.DeviceCMYK:
				doc.Rendering.ColorSpace=XRendering.ColorSpaceType.Cmyk;
				break;
			default:
				doc.Rendering.ColorSpace=XRendering.ColorSpaceType.Rgb;
				break;
			}
			doc.Rendering.BitsPerChannel=BitsPerComponent;
			doc.Rendering.SaveInternal(path,stream!=null,stream,true);
		} catch (Exception e1) {
			// If rendering fails, the image is written through a GDI+ Bitmap instead, in the
			// format chosen from the path or name. If that also fails, both exceptions are thrown
			// together.
			try {
				using (Bitmap b=GetBitmap()) {
					ImageFormat format=ImageUtils.GetImageFormat(path);
					if (stream==null) {
						b.Save(path,format);
					} else {
						b.Save(stream,format);
					}
				}
			} catch (Exception e2) {
				throw new AggregateException(am.bkj(1512974556),e1,e2);
			}
		} finally {
			doc.Delete(index);
			doc.Rect.String=savedRect;
			doc.Page=savedPage;
			doc.Rendering.DotsPerInchX=savedDpiX;
			doc.Rendering.DotsPerInchY=savedDpiY;
			doc.Rendering.ColorSpace=savedColorSpaceType;
			doc.Rendering.BitsPerChannel=savedBitsPerChannel;
		}
	}
   
	internal static new PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
		return MakeArray<PixMap>(inIDs,inObjects);
	}
}

}
