namespace WebAlvetor.ABCpdf13.Objects
{
	using WebAlvetor.ABCpdf14.Internal;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The <b>Layer</b> class represents layers of visible content.
	/// </summary>

	[Category("Component")]
	[Description("A layer of visible content.")]
	public class Layer : StreamObject, IEquatable<Layer>
	{
		/// <summary>
		/// Test whether the two Layers are the same.
		/// </summary>
		/// 
		/// <seealso cref="System.IEquatable{T}.Equals(T)"/>

		[Category("Settings")]
		[Description("Test whether the two Pages are the same.")]
		public new bool Equals(Layer other)
			=> base.Equals(other);

		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{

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
				// Zero means the layer is not on any page.
				int pv = mIndirectObject.get_PropInt32(ObjectMethod.Page, 0);
				// Keeping this alive until the native read has finished stops the finalizer from
				// releasing the raw object mid-call.
				XUtils.KeepAlive(this, pv);
				// With no owning soup the page ID cannot be resolved, so null is returned; an ID
				// that maps to something other than a Page also gives null.
				return pv == 0 || mObjects == null ? null : mObjects[pv] as Page;
			}
		}

		/// <summary>
		/// The transform which has been applied to the visible content.
		/// </summary>

		[Category("Settings")]
		[Description("The transform which has been applied to the visible content.")]
		public XTransform Transform
		{
			get =>
				new XTransform(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Transform, 0)));
		}

		/// <summary>
		/// The transformed rect defining the bounds of the visible content on the page.
		/// </summary>

		[Category("Settings")]
		[Description("The transformed rect defining the bounds of the visible content on the page.")]
		public XRect Rect
			=> XRect.FromPoints(Transform.TransformPoints(BaseRect.GetCorners()));

		/// <summary>
		/// The untransformed rect defining the bounds of the visible content on the page.
		/// </summary>

		[Category("Settings")]
		[Description("The untransformed rect defining the bounds of the visible content on the page.")]
		public XRect BaseRect
		{
			get
			{
				string value = mIndirectObject.get_PropString(ObjectMethod.Rect, 0);
				System.GC.KeepAlive(this);
				return new XRect(value);
			}
			set
			{
				// A null rectangle throws NullReferenceException rather than
				// ArgumentNullException.
				if (value == null)
					throw new System.NullReferenceException();
				SetRect(value.Left, value.Bottom, value.Width, value.Height);
			}
		}

		internal void SetRect(double x, double y, double w, double h)
		{
			ObjectUtils.SetRect(mIndirectObject, x, y, w, h);
			System.GC.KeepAlive(this);
		}

		internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Layer>(inIDs, inObjects);
		}
	}
}
