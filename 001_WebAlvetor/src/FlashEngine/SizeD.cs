/*
 * Width and height stored as doubles. Equals(SizeD), == and != compare both fields with
 * Double.Equals, which treats NaN as equal to NaN, unlike double's == operator. Equals(object) and
 * GetHashCode defer to the base ValueType implementations, not to these field comparisons.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// A pair containing two double-precision floating-point values that
	/// represent a size.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct SizeD : IEquatable<SizeD>
	{
		public double Width;
		public double Height;

		public SizeD(double width, double height)
		{
			Width = width;
			Height = height;
		}

		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public bool Equals(SizeD v)
		{
			return Width.Equals(v.Width) && Height.Equals(v.Height);
		}

		public static bool operator ==(SizeD v0, SizeD v1)
		{
			return v0.Width.Equals(v1.Width) && v0.Height.Equals(v1.Height);
		}

		public static bool operator !=(SizeD v0, SizeD v1)
		{
			return !v0.Width.Equals(v1.Width) || !v0.Height.Equals(v1.Height);
		}
	}
}
