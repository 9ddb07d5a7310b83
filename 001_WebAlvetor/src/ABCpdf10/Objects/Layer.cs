using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf10.Atoms;

namespace WebAlvetor.ABCpdf10.Objects
{
	#pragma warning disable 1591

	/// <summary>
	/// Represents a Layer inside an ObjectSoup.
	/// </summary>
	[Category("Component"), Description("A layer of visible content.")]
	public class Layer : StreamObject, IEquatable<Layer>
	{
		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects): base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Tests whether two Layers are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Pages are the same.")]
		new public bool Equals(Layer other)
		{
			// The cast picks the IndirectObject overload. Without it, this method would call
			// itself.
			return base.Equals((IndirectObject)other);
		}

		/// <summary>
		/// Gets the Page on which the Layer is located.
		/// </summary>
		[Category("Settings"), Description("The Page on which the Layer is located")]
		public Page Page
		{
			get
			{
				// Zero means the layer has no page, and without a soup the ID cannot be resolved,
				// so both cases return null.
				int ptr = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
				return (ptr != 0 && mObjects != null) ? mObjects[ptr] as Page : null;
			}
		}

		/// <summary>
		/// Gets the transform which has been applied to the visible content.
		/// </summary>
		[Category("Settings"), Description("The transform which has been applied to the visible content.")]
		public XTransform Transform
		{
			get
			{
				return new XTransform(XUtils.KeepAlive(this,  mIndirectObject.get_PropString(ObjectMethod.Transform, 0)));
			}
		}

		/// <summary>
		/// Transformed rect defining the bounds of the visible content on the page.
		/// </summary>
		[Category("Settings"), Description("The transformed rect defining the bounds of the visible content on the page.")]
		public XRect Rect
		{
			get
			{
				// The four corners are transformed and then bounded again, so a rotated layer
				// gives a larger axis-aligned rect than BaseRect.
				return XRect.FromPoints(Transform.TransformPoints(BaseRect.GetCorners()));
			}
		}

		/// <summary>
		/// Untransformed rect defining the bounds of the visible content on the page.
		/// </summary>
		[Category("Settings"), Description("The untransformed rect defining the bounds of the visible content on the page.")]
		public XRect BaseRect
		{
			get
			{
				return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
			}
		}

		internal void SetRect(double x, double y, double w, double h)
		{
			ObjectUtils.SetRect(mIndirectObject, x, y, w, h);
			// Keeps the wrapper, and so its native object, alive until the native call has
			// returned.
			GC.KeepAlive(this);
		}

		internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<Layer>(inIDs, inObjects);
        }

	}	

}
