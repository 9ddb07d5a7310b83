/*
 * Exposes read-only size, scroll and paging values of a layer that shows a view onto a larger
 * graphic. Each property reads its value from the native indirect object on every access, with no
 * caching, and keeps this wrapper alive until the read has returned. The properties are virtual,
 * so a subclass can replace how any value is obtained.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Objects
{
	[Category("Component")]
	[Description("A view onto a larger underlying graphic.")]
	public class ViewLayer : Layer, IEquatable<ViewLayer>
	{
		internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		[Category("Settings"), Description("Test whether the two ViewLayers are the same.")]
		public bool Equals(ViewLayer other)
		{
			// Equality is delegated entirely to Layer.
			return base.Equals(other);
		}

		[Category("Settings"), Description("The content width of the image.")]
		public virtual int ContentWidth 
		{
			get
			{
				// This property reads the value again on each access, so two reads can differ if
				// the native object changes between them.
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, 0));
			}
		}

		[Category("Settings"), Description("The content height of the image.")]
		public virtual int ContentHeight
		{
			get
			{
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, 0));
			}
		}

		[Category("Settings"), Description("The scroll width of the image.")]
		public virtual int ScrollWidth 
		{
			get
			{
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0));
			}
		}

		[Category("Settings"), Description("The scroll height of the image.")]
		public virtual int ScrollHeight
		{
			get
			{
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0));
			}
		}

		[Category("Settings"), Description("The offset to the top of the current page.")]
		public virtual int PageOffset
		{
			get
			{
				// Like the other values here, this is read as an Int32, and the native call
				// provides it with no range check in this class.
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0));
			}
		}

		[Category("Settings"), Description("The width of the content on the current page.")]
		public virtual int PageWidth
		{
			get
			{
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, 0));
			}
		}

		[Category("Settings"), Description("The height of the content on the current page.")]
		public virtual int PageHeight
		{
			get
			{
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0));
			}
		}

		[Category("Settings"), Description("Whether the image is truncated.")]
		public virtual bool Truncated 
		{
			get 
			{
				// This reads the same native Truncated property that TextLayer exposes.
				return XUtils.KeepAlive(this, this.mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
			}
		}

		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Each ID is resolved through the shared IndirectObject helper with ViewLayer as the
			// target type.
			return IndirectObject.MakeArray<ViewLayer>(inIDs, inObjects);
		}
	}
}
