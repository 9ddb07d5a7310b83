using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.Internal.am;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// A Color Space.
	/// </summary>
	[Category("Component"), Description("A color space.")]
	public class ColorSpace : IndirectObject
	{
		internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// The type of color space.
		/// </summary>
		[Category("Settings"), Description("The type of color space.")]
		public virtual string Space
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0));
			}
		}

		/// <summary>
		/// The name of the Color Space.
		/// </summary>
		[Category("Settings"), Description("Any name associated with the color space.")]
		public virtual string Name
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0));
			}
		}

		/// <summary>
		/// The ICC Profile associated with this color space, if any.
		/// </summary>
		[Category("Settings"), Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile
		{
			get
			{
				ObjectSoup soup = mObjects;
				if (soup != null)
				{
					// Null when the color space has no profile or the ID does not resolve to an
					// IccProfile.
					int ptr = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0));
					return soup[ptr] as IccProfile;
				}
				return null;
			}
		}

		/// <summary>
		/// Builds typed wrappers for a list of IDs through the shared helper.
		/// </summary>
		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects);
		}
	}
}
