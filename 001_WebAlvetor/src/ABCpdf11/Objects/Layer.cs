/*
 * Exposes where a layer of visible content sits: the page it belongs to, the transform applied to
 * it, and its bounds both before and after that transform. Each property is read fresh from the
 * native object's properties on every access. KeepAlive keeps the wrapper reachable until the
 * native call has returned.
 */
using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
    [Category("Component"), Description("A layer of visible content.")]
    public class Layer : StreamObject, IEquatable<Layer>
    {
        internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        #region methods
        [Category("Settings"), Description("Test whether the two Pages are the same.")]
        public bool Equals(Layer other)
        {
            return base.Equals(other);
        }
        #endregion

        #region properties
        [Category("Settings"), Description("The Page on which the Layer is located")]
        public Page Page
        {
            get
            {
                // A page id of 0 means the layer has no page. A missing soup also gives null, as
                // does an id whose object is not a Page.
                int tmpPage = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
                return (tmpPage == 0 || mObjects == null) ? null : mObjects[tmpPage] as Page;
            }
        }
        [Category("Settings"), Description("The transform which has been applied to the visible content.")]
        public XTransform Transform
        {
            get { return new XTransform(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Transform, 0))); }
        }
        [Category("Settings"), Description("The transformed rect defining the bounds of the visible content on the page.")]
        public XRect Rect
        {
            get
            {
                // Rect is derived on every call by passing the four corners of BaseRect through
                // Transform and building a rect from the transformed points. It therefore changes
                // whenever either stored property changes.
                XRect bbox = BaseRect;
                var corners = Transform.TransformPoints(bbox.GetCorners());
                return XRect.FromPoints(corners);
            }
        }
        [Category("Settings"), Description("The untransformed rect defining the bounds of the visible content on the page.")]
        public XRect BaseRect
        {
            get { return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))); }
        }
        internal void SetRect(double x, double y, double w, double h)
        {
            ObjectUtils.SetRect(mIndirectObject, x, y, w, h);
            // Keeps this wrapper reachable until the native write has finished.
            GC.KeepAlive(this);
        }
        #endregion

        #region internal
        /// <summary>
        /// Typed shortcut over the generic MakeArray that resolves each id in the soup as a Layer.
        /// </summary>
        internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<Layer>(inIDs, inObjects);
        }
        #endregion
    }
}
