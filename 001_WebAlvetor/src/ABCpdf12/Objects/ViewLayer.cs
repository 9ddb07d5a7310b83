/*
 * Wraps a native indirect object as a read-only view layer whose dimensions, page placement and
 * truncation flag are each read on demand by property id. Every getter passes 0 as the second
 * argument and hands the value through XUtils.KeepAlive along with this. Equality is whatever the
 * base Layer decides. Instances come only from inside the assembly, through the internal
 * constructor or MakeArray, which maps native ids in an ObjectSoup to typed wrappers.
 */
using global::System;
using global::System.ComponentModel;
using global::System.Drawing;
using global::System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
#nullable enable
namespace WebAlvetor.ABCpdf12.Objects
{
	[Category("Component"), Description("A view onto a larger underlying graphic.")]
	public class ViewLayer : Layer, IEquatable<ViewLayer>
	{
		[Category("Settings"), Description("Test whether the two ViewLayers are the same.")]
		public bool Equals(ViewLayer other) => base.Equals(other);
		internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		[Category("Settings"), Description("The content width of the image.")]
		public virtual int ContentWidth { get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, 0)); }
		[Category("Settings"), Description("The content height of the image.")]
		public virtual int ContentHeight { get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, 0)); }
		[Category("Settings"), Description("The scroll width of the image.")]
		public virtual int ScrollWidth { get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0)); }
		[Category("Settings"), Description("The scroll height of the image.")]
		public virtual int ScrollHeight { get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0)); }
		[Category("Settings"), Description("The offset to the top of the current page.")]
		public virtual int PageOffset { get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0)); }
		[Category("Settings"), Description("The width of the content on the current page.")]
		public virtual int PageWidth { get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, 0)); }
		[Category("Settings"), Description("The height of the content on the current page.")]
		public virtual int PageHeight { get => XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0)); }
		[Category("Settings"), Description("Whether the image is truncated.")]
		public virtual bool Truncated { get => XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); }
		/// <summary>
		/// The result holds one wrapper per id in inIDs, resolved against inObjects.
		/// </summary>
		internal static ViewLayer[] MakeArray( int[] inIDs, ObjectSoup inObjects ) => IndirectObject.MakeArray<ViewLayer>( inIDs, inObjects );
	}
}
