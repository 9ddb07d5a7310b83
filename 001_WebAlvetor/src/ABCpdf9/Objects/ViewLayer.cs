namespace WebAlvetor.ABCpdf9.Objects
{
	using System.ComponentModel;
	using Internal = WebAlvetor.ABCpdf14.Internal;
	/// <summary>
	/// A view onto a larger underlying graphic.
	/// </summary>
	/// <remarks>There are no public constructors for the <b>ViewLayer</b> class.
	/// An object of this type is created by reading it from an existing
	/// document using one of the <b>Read</b> methods of the <see cref="Doc" /> class,
	/// or by getting the object from another object's <b>Objects</b> array.</remarks>
	[Category("Component")]
	[Description("A view onto a larger underlying graphic.")]
	public class ViewLayer : Layer
	{
		/// <summary>
		/// Only built from an indirect object already read into the soup; there is no public way to
		/// construct one.
		/// </summary>
		internal ViewLayer(Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		/// <summary>
		/// The content width of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The content width of the image.")]			
		public virtual int ContentWidth
		{
			// Every getter passes its value through KeepAlive with this object, so the wrapper
			// stays reachable until the native property read has returned.
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.PropInt32(Internal.ObjectMethod.ContentWidth)); }
		}
		/// <summary>
		/// The content height of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The content height of the image.")]			
		public virtual int ContentHeight
		{
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.PropInt32(Internal.ObjectMethod.ContentHeight)); }
		}
		/// <summary>
		/// The scroll width of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The scroll width of the image.")]			
		public virtual int ScrollWidth
		{
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.PropInt32(Internal.ObjectMethod.ScrollWidth)); }
		}
		/// <summary>
		/// The scroll height of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The scroll height of the image.")]			
		public virtual int ScrollHeight
		{
			// Scroll values are read independently of the content values; no relation between them
			// is checked here.
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.PropInt32(Internal.ObjectMethod.ScrollHeight)); }
		}
		/// <summary>
		/// The offset to the top of the current page.
		/// </summary>
		[Category("Settings")]
		[Description("The offset to the top of the current page.")]			
		public virtual int PageOffset
		{
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.PropInt32(Internal.ObjectMethod.PageOffset)); }
		}
		/// <summary>
		/// The width of the content on the current page.
		/// </summary>
		[Category("Settings")]
		[Description("The width of the content on the current page.")]			
		public virtual int PageWidth
		{
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.PropInt32(Internal.ObjectMethod.PageWidth)); }
		}
		/// <summary>
		/// The height of the content on the current page.
		/// </summary>
		[Category("Settings")]
		[Description("The height of the content on the current page.")]			
		public virtual int PageHeight
		{
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.PropInt32(Internal.ObjectMethod.PageHeight)); }
		}
		/// <summary>
		/// Whether the image is truncated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the image is truncated.")]			
		public virtual bool Truncated
		{
			// Read as a boolean property of the same indirect object, with the same lifetime
			// handling as the integer properties.
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.PropBool(Internal.ObjectMethod.Truncated)); }
		}
		/// <summary>
		/// Wraps each object ID in the given soup as a ViewLayer, keeping the order of the input
		/// IDs.
		/// </summary>
		internal	static ViewLayer[]	MakeArray(int[] inIDs, ObjectSoup inObjects)										{return IndirectObject.MakeArray<ViewLayer>(inIDs, inObjects);																														}
	}
}
