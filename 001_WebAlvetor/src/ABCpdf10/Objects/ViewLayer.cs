using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects
{
    /// <summary>
    /// A view onto a larger underlying graphic.
    /// </summary>
	/// <seealso cref="Doc.Insert(Int32,String,Boolean)">Doc.Insert(nID, sURL, bLink)</seealso>
	/// <seealso cref="Doc.DoContents(String,Boolean)">Doc.DoContents(sContent, bNewContents)</seealso>
	[Category("Component")]
	[Description("A view onto a larger underlying graphic.")]
	public class ViewLayer : Layer, IEquatable<ViewLayer>
	{
        /// <summary>
        /// Every property of this class reads the native object afresh on each access; none are
        /// cached.
        /// </summary>
        internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}
	
   		/// <summary>
		/// Test whether the two ViewLayers are the same.
		/// </summary>
		/// <param name="other">The ViewLayer to compare against.</param>
		[Category("Settings")]
		[Description("Test whether the two ViewLayers are the same.")]
		public bool Equals(ViewLayer other)
		{
			return base.Equals(other);
		}
	
		/// <summary>
		/// The content width of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The content width of the image.")]
		public virtual int ContentWidth
		{
			get
			{
				// KeepAlive holds this wrapper until the native read completes, so finalization
				// cannot free the object during the call.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, 0));
			}
		}

		/// <summary>
		/// The content height of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The content height of the image.")]
		public virtual int ContentHeight
		{
			get
			{
				// Content sizes describe the whole underlying graphic, not the part shown on this
				// page.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, 0));
			}
		}

		/// <summary>
		/// The scroll width of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The scroll width of the image.")]
		public virtual int ScrollWidth
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0));
			}
		}

		/// <summary>
		/// The scroll height of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The scroll height of the image.")]
		public virtual int ScrollHeight
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0));
			}
		}

		/// <summary>
		/// The offset to the top of the current page.
		/// </summary>
		[Category("Settings")]
		[Description("The offset to the top of the current page.")]
		public virtual int PageOffset
		{
			get
			{
				// Together with PageWidth and PageHeight this gives the slice of the larger
				// graphic placed on the current page.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0));
			}
		}

		/// <summary>
		/// The width of the content on the current page.
		/// </summary>
		[Category("Settings")]
		[Description("The width of the content on the current page.")]
		public virtual int PageWidth
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, 0));
			}
		}

		/// <summary>
		/// The height of the content on the current page.
		/// </summary>
		[Category("Settings")]
		[Description("The height of the content on the current page.")]
		public virtual int PageHeight
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0));
			}
		}

		/// <summary>
		/// Whether the image is truncated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the image is truncated.")]
		public virtual bool Truncated
		{
			get
			{
				// The properties are virtual so a derived layer can supply its own values in place
				// of the native reads.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
			}
		}

		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<ViewLayer>(inIDs, inObjects);
		}
	}
}
