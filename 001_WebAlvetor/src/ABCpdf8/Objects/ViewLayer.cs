/*
 * ViewLayer exposes read-only measurements of a layer that shows part of a larger graphic:
 * content, scroll and page sizes, the offset to the current page, and whether the graphic was
 * truncated. Each getter reads one value from the underlying indirect object with get_PropInt32 or
 * get_PropBool, both called with a second argument of 0. The getter then passes that value to
 * XUtils.KeepAlive together with this. Because this is an argument of that outer call, the wrapper
 * stays referenced while the property read runs.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf8.Objects {
	/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ViewLayer/class[@name="ViewLayer"]/doc/*'/>
	[Category("Component"), Description("A view onto a larger underlying graphic.")]
	public class ViewLayer : Layer {
		/// <summary>
		/// Instances can only be created inside this assembly, from an existing indirect object and
		/// the soup that owns it. Both are handed unchanged to the Layer base.
		/// </summary>
		internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		
		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ViewLayer/prop[@name="ContentWidth"]/doc/*'/>
		[Category("Settings"), Description("The content width of the image.")]
		public virtual int ContentWidth { get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, 0)); } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ViewLayer/prop[@name="ContentHeight"]/doc/*'/>
		[Category("Settings"), Description("The content height of the image.")]
		public virtual int ContentHeight { get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, 0)); } }
		
		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ViewLayer/prop[@name="ScrollWidth"]/doc/*'/>
		[Category("Settings"), Description("The scroll width of the image.")]
		public virtual int ScrollWidth { get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0)); } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ViewLayer/prop[@name="ScrollHeight"]/doc/*'/>
		[Category("Settings"), Description("The scroll height of the image.")]
		public virtual int ScrollHeight { get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0)); } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ViewLayer/prop[@name="PageOffset"]/doc/*'/>
		[Category("Settings"), Description("The offset to the top of the current page.")]
		public virtual int PageOffset { get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0)); } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ViewLayer/prop[@name="PageWidth"]/doc/*'/>
		[Category("Settings"), Description("The width of the content on the current page.")]
		public virtual int PageWidth { get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, 0)); } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ViewLayer/prop[@name="PageHeight"]/doc/*'/>
		[Category("Settings"), Description("The height of the content on the current page.")]
		public virtual int PageHeight { get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0)); } }

		/// <include file='ABCpdfNET_Comments.xml' path='ABCpdfNET/ViewLayer/prop[@name="Truncated"]/doc/*'/>
		[Category("Settings"), Description("Whether the image is truncated.")]
		public virtual bool Truncated { get { return XUtils.KeepAlive<bool>(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); } }

		/// <summary>
		/// Turns an array of object IDs into ViewLayer wrappers resolved against the given soup, by
		/// delegating to the generic IndirectObject.MakeArray with ViewLayer as the type argument.
		/// </summary>
		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray<ViewLayer>(inIDs, inObjects); }
	}
}
