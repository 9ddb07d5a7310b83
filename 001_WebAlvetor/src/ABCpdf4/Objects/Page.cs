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
	///A visible page within the document.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A visible page within the document.")]
	public class Page : WebAlvetor.ABCpdf4.Objects.IndirectObject {
		internal Page(NIndirectObject inIndirectObject,ObjectSoup objects): base(inIndirectObject,objects) {
		}
		///<summary>
		///The parent of this page.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The parent of this page.")]
		public WebAlvetor.ABCpdf4.Objects.Pages Parent {
			get {
				return (mObjects!=null)?(mObjects[XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.Parent,0))] as WebAlvetor.ABCpdf4.Objects.Pages):null;
			}
		}
		///<summary>
		///Gets all the content Layers for the page.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Gets all the content Layers for the page.")]
		public WebAlvetor.ABCpdf4.Objects.StreamObject[] GetLayers() {
			string inXML=mIndirectObject.get_PropString(ObjectMethod.Layers,0);
			GC.KeepAlive(this);
			return WebAlvetor.ABCpdf4.Objects.StreamObject.MakeArray(Utilities.StringToIntArray(inXML),mObjects);
		}
		///<summary>
		///Gets all the Annotations on the page.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Gets all the Annotations on the page.")]
		public WebAlvetor.ABCpdf4.Objects.Annotation[] GetAnnotations() {
			string inXML=mIndirectObject.get_PropString(ObjectMethod.Annotations,0);
			GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(inXML),mObjects);
		}
		internal static Page[] MakeArray(int[] inIDs,ObjectSoup inObjects) {
			return WebAlvetor.ABCpdf4.Objects.IndirectObject.MakeArray<Page>(inIDs,inObjects);
		}
	}
}
