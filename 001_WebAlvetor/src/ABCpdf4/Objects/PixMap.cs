using System;
#if WPFCOMPAT
using System.Windows;
#endif
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf4.Objects {
	///<summary>
	///A bitmap based image.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A bitmap based image.")]
	public class PixMap : WebAlvetor.ABCpdf4.Objects.StreamObject {
		internal PixMap(NIndirectObject inIndirectObject,ObjectSoup objects): base(inIndirectObject,objects) {
		}
		private NPixMap GetPixMap() {
			return new NPixMap(mStreamObj);
		}
		///<summary>
		///The width of the image in pixels.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The width of the image in pixels.")]
		public int Width {
			get {
				return XUtils.KeepAlive(this,GetPixMap().Width);
			}
		}
		///<summary>
		///The height of the image in pixels.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The height of the image in pixels.")]
		public int Height {
			get {
				return XUtils.KeepAlive(this,GetPixMap().Height);
			}
		}
		///<summary>
		///The number of color components for each pixel.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The number of color components for each pixel.")]
		public int Components {
			get {
				return XUtils.KeepAlive(this,GetPixMap().Components);
			}
		}
		///<summary>
		///The ColorSpace for this image.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The ColorSpace for this image.")]
		public WebAlvetor.ABCpdf4.Objects.ColorSpace ColorSpace {
			get {
				return (mObjects!=null)?(mObjects[XUtils.KeepAlive(this,GetPixMap().ColorSpaceID)] as WebAlvetor.ABCpdf4.Objects.ColorSpace):null;
			}
		}
		///<summary>
		///Sets a constant alpha value (0-255) for this image.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sets a constant alpha value (0-255) for this image.")]
		public void SetAlpha(double alpha) {
			GetPixMap().SetAlpha(alpha);
			GC.KeepAlive(this);
		}
		///<summary>
		///Sets a chromakey transparent color for this image.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sets a chromakey transparent color for this image.")]
		public void SetChromakey(string chromakey) {
			GetPixMap().SetChromakey(chromakey);
			GC.KeepAlive(this);
		}
		///<summary>
		///Converts the image to grayscale.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Converts the image to grayscale.")]
		public void ToGrayscale() {
			GetPixMap().ToGrayscale();
			GC.KeepAlive(this);
		}
		internal static PixMap[] MakeArray(int[] inIDs,ObjectSoup inObjects) {
			return WebAlvetor.ABCpdf4.Objects.IndirectObject.MakeArray<PixMap>(inIDs,inObjects);
		}
	}
}
