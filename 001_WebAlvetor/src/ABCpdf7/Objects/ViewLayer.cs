namespace WebAlvetor.ABCpdf7.Objects
{
    using WebAlvetor.ABCpdf14.Internal;
    using System;

    /// <summary>
    ///  <para>
    /// 		A view onto a larger underlying graphic. 
    /// 
    ///  </para>
    /// </summary>
    [global::System.ComponentModel.Category("Component")]
    [global::System.ComponentModel.Description("A view onto a larger underlying graphic.")]
    public class ViewLayer : Layer
    {
        /// <summary>
        ///  <para>
        /// 		The content width of the image. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The content width of the image.")]
        public virtual Int32 ContentWidth { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, 0)); } }

        /// <summary>
        ///  <para>
        /// 		The content height of the image. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The content height of the image.")]
        public virtual Int32 ContentHeight { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, 0)); } }

        /// <summary>
        ///  <para>
        /// 		The scroll width of the image. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The scroll width of the image.")]
        public virtual Int32 ScrollWidth { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0)); } }

        /// <summary>
        ///  <para>
        /// 		The scroll height of the image. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The scroll height of the image.")]
        public virtual Int32 ScrollHeight { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0)); } }

        /// <summary>
        ///  <para>
        /// 		The offset to the top of the current page. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The offset to the top of the current page.")]
        public virtual Int32 PageOffset { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0)); } }

        /// <summary>
        ///  <para>
        /// 		The width of the content on the current page. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The width of the content on the current page.")]
        public virtual Int32 PageWidth { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, 0)); } }

        /// <summary>
        ///  <para>
        /// 		The height of the content on the current page. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The height of the content on the current page.")]
        public virtual Int32 PageHeight { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0)); } }

        /// <summary>
        ///  <para>
        /// 		Whether the image is truncated. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Whether the image is truncated.")]
        public virtual Boolean Truncated { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); } }

        /// <summary>
        /// Wraps an existing native layer that belongs to the given soup; this is the only
        /// constructor.
        /// </summary>
        internal ViewLayer(NIndirectObject inIndirectObject,
            ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// Builds typed ViewLayer wrappers for a batch of object IDs.
        /// </summary>
        internal static ViewLayer[] MakeArray(Int32[] inIDs,
            ObjectSoup inObjects)
        {
            return MakeArray<ViewLayer>(inIDs, inObjects);
        }
    }
}
