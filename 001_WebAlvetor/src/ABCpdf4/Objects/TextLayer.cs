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
	///A multistyled text object appearing on a page.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A multistyled text object appearing on a page.")]
	public class TextLayer : WebAlvetor.ABCpdf4.Objects.Layer {
		internal TextLayer(NIndirectObject inIndirectObject,ObjectSoup objects): base(inIndirectObject,objects) {
		}
		///<summary>
		///The number of characters appearing on the page.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The number of characters appearing on the page.")]
		public int Characters {
			get {
				return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Characters,0));
			}
		}
		///<summary>
		///The number of lines appearing on the page.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The number of lines appearing on the page.")]
		public int Lines {
			get {
				return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Lines,0));
			}
		}
		///<summary>
		///Whether the text had to be truncated.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the text had to be truncated.")]
		public bool Truncated {
			get {
				return XUtils.KeepAlive(this,mIndirectObject.get_PropBool(ObjectMethod.Truncated,0));
			}
		}
		///<summary>
		///The previous text object in the text chain.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The previous text object in the text chain.")]
		public WebAlvetor.ABCpdf4.Objects.TextLayer Previous {
			get {
				return (mObjects!=null)?(mObjects[XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Previous,0))] as WebAlvetor.ABCpdf4.Objects.TextLayer):null;
			}
		}
		///<summary>
		///The position at the end of the text.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the text had to be truncated.")]
		public XPoint EndPos {
			get {
				return new XPoint(XUtils.KeepAlive(this,mIndirectObject.get_PropString(ObjectMethod.EndPos,0)));
			}
		}
		internal static TextLayer[] MakeArray(int[] inIDs,ObjectSoup inObjects) {
			return WebAlvetor.ABCpdf4.Objects.IndirectObject.MakeArray<TextLayer>(inIDs,inObjects);
		}
	}
}
