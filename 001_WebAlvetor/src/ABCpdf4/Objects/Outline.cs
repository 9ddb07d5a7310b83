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
	///The top level outline item.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("The top level outline item.")]
	public class Outline : WebAlvetor.ABCpdf4.Objects.IndirectObject {
		internal Outline(NIndirectObject inIndirectObject,ObjectSoup objects): base(inIndirectObject,objects) {
		}
		internal static Outline[] MakeArray(int[] inIDs,ObjectSoup inObjects) {
			return WebAlvetor.ABCpdf4.Objects.IndirectObject.MakeArray<Outline>(inIDs,inObjects);
		}
	}
}
