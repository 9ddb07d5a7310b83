using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Objects {
    /// <summary>
    /// A bitmap view layer.  Returned by GetWebPages.
    /// </summary>
    [Category("Component")]
	[Description("A view onto a larger underlying graphic.")]
    public class ViewLayer : Layer {

		#region Implementation			
        /// <summary>
        /// Internal; the factory creates view layers with their owning collection.
        /// </summary>
        internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}
		#endregion
	
        /// <summary>
		/// The entire visible width of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The entire visible width of the image.")]
		public virtual int ScrollWidth {
			// Virtual so subclasses can override. Each read queries the native object, with no
			// caching.
			get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0));
		}
	
		/// <summary>
		/// The entire visible height of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The entire visible height of the image.")]
		public virtual int ScrollHeight {
			get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0));
		}
		
		/// <summary>
		/// The offset to the top of the current page.
		/// </summary>
		[Category("Settings")]
		[Description("The offset to the top of the current page.")]
		public virtual int PageOffset {
			// Offset and height together describe the slice of the larger graphic that falls on
			// the current page.
			get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0));
		}
	
		/// <summary>
		/// The height of content on the current page.
		/// </summary>
		[Category("Settings")]
		[Description("The height of content on the current page.")]
		public virtual int PageHeight {
			get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0));
		}
	
		/// <summary>
		/// Whether the image is truncated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the image is truncated.")]
		public virtual bool Truncated {
			get => XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
		}

		internal new static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<ViewLayer>(inIDs, inObjects);
		}
	}
}
