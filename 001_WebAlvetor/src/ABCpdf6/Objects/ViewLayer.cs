using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
    /// <summary>
    /// Layer taller than a page.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   <see cref="ViewLayer"/> objects record information about a view
    ///   onto a larger graphic. For example, this may contain a web page.
    /// </para>
    /// </remarks>
    /// <seealso cref="Layer"/>
    [Description("A view onto a larger underlying graphic.")]
    [Category("Component")]
    public class ViewLayer : Layer
    {
        internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {

        }

        /// <summary>
        /// The entire image width, including offscreen areas.
        /// </summary>
        /// <seealso cref="Layer.Width"/>
        [Description("The entire visible width of the image.")]
        [Category("Settings")]
        public virtual int ScrollWidth
        {
            get {
                // Covers the full underlying graphic, not just the part on the page.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0));
            }
        }

        /// <summary>
        /// The entire image height, including offscreen areas.
        /// </summary>
        /// <seealso cref="Layer.Height"/>
        [Description("The entire visible height of the image.")]
        [Category("Settings")]
        public virtual int ScrollHeight
        {
            get {
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0));
            }
        }

        /// <summary>
        /// The offset to the top of the current page.
        /// </summary>
        [Description("The offset to the top of the current page.")]
        [Category("Settings")]
        public virtual int PageOffset
        {
            get {
                // The offset of this page's slice within the larger graphic.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0));
            }
        }

        /// <summary>
        /// The height of content on the current page.
        /// </summary>
        /// <remarks>
        /// <para>
        ///   This may differ from <see cref="Layer.Height"/> due to whitespace
        ///   at the bottom of the last page.
        /// </para>
        /// </remarks>
        [Description("The height of content on the current page.")]
        [Category("Settings")]
        public virtual int PageHeight
        {
            get {
                // This can be less than the layer height on the last page.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0));
            }
        }

        /// <summary>
        /// Whether the content was truncated.
        /// </summary>
        /// <remarks>
        /// <para>
        ///   This may occur when a page break is not found before the
        ///   limit for the layer height is reached. ABCpdf limits how
        ///   tall a layer can be to avoid excessive memory use. This
        ///   truncation will not affect graphics imported into the PDF.
        /// </para>
        /// </remarks>
        [Description("Whether the image is truncated.")]
        [Category("Settings")]
        public virtual bool Truncated
        {
            get {
                // Set when the height limit is hit before a page break.
                return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
            }
        }

        /// <exclude/>
        internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            // Wraps each object ID in the soup as a ViewLayer.
            return MakeArray<ViewLayer>(inIDs, inObjects);
        }
    }
}
