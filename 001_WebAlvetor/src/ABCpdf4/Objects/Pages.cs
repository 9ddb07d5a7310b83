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
	///A Pages node within the document.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A Pages node within the document.")]
	public class Pages : WebAlvetor.ABCpdf4.Objects.IndirectObject {
		internal Pages(NIndirectObject inIndirectObject,ObjectSoup objects): base(inIndirectObject,objects) {
		}
		///<summary>
		///The parent of this node.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The parent of this node.")]
		public WebAlvetor.ABCpdf4.Objects.Pages Parent {
			get {
				return (mObjects!=null)?(mObjects[XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Parent,0))] as WebAlvetor.ABCpdf4.Objects.Pages):null;
			}
		}
		///<summary>
		///The number of visible pages under this node.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The number of visible pages under this node.")]
		public int Count {
			get {
				return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Count,0));
			}
		}
		///<summary>
		///Gets all the visible Page objects under this node.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Gets all the visible Page objects under this node.")]
		public WebAlvetor.ABCpdf4.Objects.Page[] GetPageArray() {
			string inXML=mIndirectObject.get_PropString(ObjectMethod.Pages,0);
			GC.KeepAlive(this);
			return WebAlvetor.ABCpdf4.Objects.Page.MakeArray(Utilities.StringToIntArray(inXML),mObjects);
		}
		internal static Pages[] MakeArray(int[] inIDs,ObjectSoup inObjects) {
			return WebAlvetor.ABCpdf4.Objects.IndirectObject.MakeArray<Pages>(inIDs,inObjects);
		}
	}
}
