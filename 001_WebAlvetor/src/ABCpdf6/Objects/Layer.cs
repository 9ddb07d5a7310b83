using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects {
	/// <summary>
	/// An layer of visible content within the document.
	/// </summary>
	[Category("Component")]
	[Description("A layer of visible content.")]
	public class Layer : StreamObject {
		/// <summary>
		/// IndirectObjectFactory creates this class directly for both the Gecko and the Layer
		/// object types.
		/// </summary>
		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }	
		/// <summary>
		/// Gets a XRect defining the area occupied by the visible content.
		/// </summary>
		[Category("Settings")]
		[Description("The rect defining the bounds of the visible content.")]
		public XRect Rect { get { return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))); } }

		internal static Layer[] MakeArray(Int32[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Layer>(inIDs, inObjects);
		}
	}
}
