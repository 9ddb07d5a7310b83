/*
 * Presents a view onto a larger graphic as read-only virtual properties for content size, scroll
 * size, the current page's offset and size, and truncation. Every property reads straight from the
 * native mIndirectObject on each access and nothing is cached, so values reflect the native object
 * at the moment of reading.
 */
namespace WebAlvetor.ABCpdf13.Objects
{
  using System;
  using System.ComponentModel;

  using Interactive;
  using WebAlvetor.ABCpdf14.Internal;

  [Category("Component"), Description("A view onto a larger underlying graphic.")]
  public class ViewLayer : Layer, IEquatable<ViewLayer>
  {

    internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
      : base(inIndirectObject, objects)
    {
    }

    [Category("Settings"), Description("Test whether the two ViewLayers are the same.")]
    public bool Equals(ViewLayer other)
    {
      // Comparison is left to the base class; none of the sizes take part.
      return base.Equals(other);
    }

    /// <summary>
    /// All eight properties are virtual, so a subclass may return its own values instead of the
    /// native ones.
    /// </summary>
    [Category("Settings"), Description("The content width of the image.")]
    public virtual int ContentWidth { get { return mIndirectObject.PropInt32(ObjectMethod.ContentWidth).KeepAlive(this); } }

    [Category("Settings"), Description("The content height of the image.")]
    public virtual int ContentHeight { get { return mIndirectObject.PropInt32(ObjectMethod.ContentHeight).KeepAlive(this); } }

    [Category("Settings"), Description("The scroll width of the image.")]
    public virtual int ScrollWidth { get { return mIndirectObject.PropInt32(ObjectMethod.ScrollWidth).KeepAlive(this); } }

    [Category("Settings"), Description("The scroll height of the image.")]
    public virtual int ScrollHeight { get { return mIndirectObject.PropInt32(ObjectMethod.ScrollHeight).KeepAlive(this); } }

    [Category("Settings"), Description("The offset to the top of the current page.")]
    public virtual int PageOffset { get { return mIndirectObject.PropInt32(ObjectMethod.PageOffset).KeepAlive(this); } }

    [Category("Settings"), Description("The width of the content on the current page.")]
    public virtual int PageWidth { get { return mIndirectObject.PropInt32(ObjectMethod.PageWidth).KeepAlive(this); } }

    [Category("Settings"), Description("The height of the content on the current page.")]
    public virtual int PageHeight { get { return mIndirectObject.PropInt32(ObjectMethod.PageHeight).KeepAlive(this); } }

    [Category("Settings"), Description("Whether the image is truncated.")]
    public virtual bool Truncated { get { return mIndirectObject.PropBool(ObjectMethod.Truncated).KeepAlive(this); } }

    /// <summary>
    /// Turns native object IDs into ViewLayer instances through the inherited generic MakeArray.
    /// </summary>
    internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
    {
      return MakeArray<ViewLayer>(inIDs, inObjects);
    }

  }
}
