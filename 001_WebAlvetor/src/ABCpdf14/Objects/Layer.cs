using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// Provides access to the underlying PDF objects on a page.
    /// </summary>
    [Category("Component"), Description("A layer of visible content.")]
    public class Layer : WebAlvetor.ABCpdf14.Objects.StreamObject, IEquatable<Layer>
    {
        internal Layer(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf14.Objects.ObjectSoup objects) : base(inIndirectObject, objects) { }

        /// <summary>
        /// Test whether the two Pages are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two Pages are the same.")]
        public bool Equals(Layer other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Get the page on which the Layer is located.
        /// </summary>
        [Category("Settings"), Description("The Page on which the Layer is located")]
        public WebAlvetor.ABCpdf14.Objects.Page Page
        {
            get
            {
                // Page number 0 means the layer has no page. KeepAlive holds this wrapper until
                // the native read returns.
                int iPage = WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf14.Internal.ObjectMethod.Page, 0));

                // A layer without an ObjectSoup, or whose page entry is not a Page, reports no
                // page rather than throwing.
                if (iPage != 0 && mObjects != null)
                    return mObjects[iPage] as WebAlvetor.ABCpdf14.Objects.Page;

                return null;
            }
        }
        /// <summary>
        /// Get the transform which has been applied to the visible content. 
        /// </summary>
        [Category("Settings"), Description("The transform which has been applied to the visible content.")]
        public XTransform Transform
        {
            get { return new XTransform(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(WebAlvetor.ABCpdf14.Internal.ObjectMethod.Transform, 0))); }
        }
        /// <summary>
        /// Get the transformed rect defining the bounds of the visible content. 
        /// </summary>
        [Category("Settings"), Description("The transformed rect defining the bounds of the visible content on the page.")]
        public XRect Rect
        {
            // Maps all four corners and takes their bounds. For example, rotating a 100 by 50 base
            // rect 90 degrees gives a 50 by 100 rect.
            get { return XRect.FromPoints(this.Transform.TransformPoints(this.BaseRect.GetCorners())); }
        }
        /// <summary>
        /// Get the untransformed rect defining the bounds of the visible content. 
        /// </summary>
        [Category("Settings"), Description("The untransformed rect defining the bounds of the visible content on the page.")]
        public XRect BaseRect
        {
            get { return new XRect(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(WebAlvetor.ABCpdf14.Internal.ObjectMethod.Rect, 0))); }
            // Only the untransformed rect is writable. Rect follows from it through the existing
            // Transform.
            set
            {
                if (value == null)
                    throw new NullReferenceException();

                this.SetRect(value.Left, value.Bottom, value.Width, value.Height);
            }
        }
        internal void SetRect(double x, double y, double w, double h)
        {
            WebAlvetor.ABCpdf14.Internal.ObjectUtils.SetRect(mIndirectObject, x, y, w, h);

            // Keeps this wrapper, and so the native object, alive until the native call has
            // finished.
            GC.KeepAlive(this);
        }
        internal static WebAlvetor.ABCpdf14.Objects.Layer[] MakeArray(int[] inIDs, WebAlvetor.ABCpdf14.Objects.ObjectSoup inObjects)
        {
            return WebAlvetor.ABCpdf14.Objects.IndirectObject.MakeArray<WebAlvetor.ABCpdf14.Objects.Layer>(inIDs, inObjects);
        }
    }
}
