using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// <para>The ViewLayer is an annotation containing the results from a call to the 
	/// <see cref="Doc.AddImageView(Boolean)"/> function.</para>
	/// <para>ViewLayers are similar to <see cref="TextLayer"/>s in that they form 
	/// a chain so all the dimensions specified works across linked pages.  However
	/// they have a potentially large number of interactive or dynamic states, and 
	/// though the basic rendering of the original image can be included there are 
	/// strict limits on how rich a ViewLayer can be.</para>
	/// </summary>
	[Category("Component")]
	[Description("A view onto a larger underlying graphic.")]
	public class ViewLayer : Layer, IEquatable<ViewLayer>
	{
		/// <summary>
		/// <para>Test whether the two ViewLayers are the same.</para>
		/// </summary>
		/// <param name="other">The other ViewLayer.</param>
		/// <returns>True whether the two ViewLayers are the same.</returns>
		[Category("Settings")]
		[Description("Test whether the two ViewLayers are the same.")]
		public bool Equals(ViewLayer other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// <para>The content width of the image.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The content width of the image.")]
		public virtual int ContentWidth
		{ get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, 0)); } }
		/// <summary>
		/// <para>The content height of the image.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The content height of the image.")]
		public virtual int ContentHeight
		{ get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, 0)); } }
		/// <summary>
		/// <para>The scroll width of the image.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The scroll width of the image.")]
		public virtual int ScrollWidth
		{ get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0)); } }
		/// <summary>
		/// <para>The scroll height of the image.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The scroll height of the image.")]
		public virtual int ScrollHeight
		{ get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0)); } }
		/// <summary>
		/// <para>The offset to the top of the current page.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The offset to the top of the current page.")]
		public virtual int PageOffset
		{ get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0)); } }
		/// <summary>
		/// <para>The width of the content on the current page.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The width of the content on the current page.")]
		public virtual int PageWidth
		{ get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, 0)); } }
		/// <summary>
		/// <para>The height of the content on the current page.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The height of the content on the current page.")]
		public virtual int PageHeight
		{ get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0)); } }
		/// <summary>
		/// <para>Whether the image is truncated.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Whether the image is truncated.")]
		public virtual bool Truncated
		{ get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); } }

		/// <summary>
		/// Wraps the generic Layer helper so callers get a ViewLayer-typed array.
		/// </summary>
		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<ViewLayer>(inIDs, inObjects);
		}

		internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
	}
}
