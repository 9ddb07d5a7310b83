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
	///A view onto a larger underlying graphic.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A view onto a larger underlying graphic.")]
	public class ViewLayer : WebAlvetor.ABCpdf4.Objects.Layer {
		internal ViewLayer(NIndirectObject inIndirectObject,ObjectSoup objects): base(inIndirectObject,objects) {
		}
		///<summary>
		///The entire visible width of the image.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The entire visible width of the image.")]
		public virtual int ScrollWidth {
			get {
				return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth,0));
			}
		}
		///<summary>
		///The entire visible height of the image.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The entire visible height of the image.")]
		public virtual int ScrollHeight {
			get {
				return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight,0));
			}
		}
		///<summary>
		///The offset to the top of the current page.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The offset to the top of the current page.")]
		public virtual int PageOffset {
			get {
				return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.PageOffset,0));
			}
		}
		///<summary>
		///The height of content on the current page.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The height of content on the current page.")]
		public virtual int PageHeight {
			get {
				return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.PageHeight,0));
			}
		}
		///<summary>
		///Whether the image is truncated.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the image is truncated.")]
		public virtual bool Truncated {
			get {
				return XUtils.KeepAlive(this,mIndirectObject.get_PropBool(ObjectMethod.Truncated,0));
			}
		}
		internal static ViewLayer[] MakeArray(int[] inIDs,ObjectSoup inObjects) {
			return WebAlvetor.ABCpdf4.Objects.IndirectObject.MakeArray<ViewLayer>(inIDs,inObjects);
		}
	}
}
