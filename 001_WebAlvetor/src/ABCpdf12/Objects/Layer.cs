using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Objects;

/// <summary>
/// A layer of visible content.
/// </summary>
[Category("Component")]
[Description("A layer of visible content.")]
public class Layer : StreamObject, IEquatable<Layer>
{
    /// <summary>
    /// Wraps an existing native object; construction goes through the factory.
    /// </summary>
    internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects)
        : base(inIndirectObject, objects)
    {
    }
    /// <summary>
    /// Test whether the two Pages are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two Pages are the same.")]
    public bool Equals(Layer other)
    {
        return base.Equals(other);
    }
    /// <summary>
    /// The Page on which the Layer is located
    /// </summary>
    [Category("Settings")]
    [Description("The Page on which the Layer is located")]
    public Page Page
    {
        get
        {
            // KeepAlive holds this wrapper until the native read completes, so finalization cannot
            // release the native object mid-call.
            int lPageID = WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<int>((object)this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
            // A page ID of zero, or having no object soup, yields null; the result is also null if
            // the ID resolves to something other than a Page.
            return lPageID != 0 && mObjects != null ? mObjects[lPageID] as Page : (Page)null;
        }
    }
    /// <summary>
    /// The transform which has been applied to the visible content.
    /// </summary>
    [Category("Settings")]
    [Description("The transform which has been applied to the visible content.")]
    public XTransform Transform
    {
        get
        {
            return new XTransform(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<string>((object)this, mIndirectObject.get_PropString(ObjectMethod.Transform, 0)));
        }
    }
    /// <summary>
    /// The transformed rect defining the bounds of the
    /// visible content on the page.
    /// </summary>
    [Category("Settings")]
    [Description("The transformed rect defining the bounds of the visible content on the page.")]
    public XRect Rect
    {
        get
        {
            // Transforms the four corners of BaseRect and takes their bounds, so under rotation
            // the result can be larger than BaseRect itself.
            return XRect.FromPoints(this.Transform.TransformPoints(this.BaseRect.GetCorners()));
        }
    }
    /// <summary>
    /// The untransformed rect defining the bounds of the
    /// visible content on the page.
    /// </summary>
    [Category("Settings")]
    [Description("The untransformed rect defining the bounds of the visible content on the page.")]
    public XRect BaseRect
    {
        get
        {
            return new XRect(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive<string>((object)this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
        }
        set
        {
            // A null value is rejected before any native call is made.
            if (value == null)
                throw new NullReferenceException();
            this.SetRect(value.Left, value.Bottom, value.Width, value.Height);
        }
    }
    internal void SetRect(double x, double y, double w, double h)
    {
        ObjectUtils.SetRect(mIndirectObject, x, y, w, h);
        // Keeps this wrapper alive until the native write has finished.
        GC.KeepAlive((object)this);
    }
    internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
    {
        return WebAlvetor.ABCpdf12.Objects.IndirectObject.MakeArray<Layer>(inIDs, inObjects);
    }
}
