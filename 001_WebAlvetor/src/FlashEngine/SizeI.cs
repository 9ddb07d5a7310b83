/*
 * Width and height stored as 32-bit ints. Equals(SizeI), == and != compare both fields, so two
 * sizes match only when width and height are each equal. Equals(object) and GetHashCode defer to
 * the base ValueType implementations.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// A pair containing two 32-bit integer values that represent a size.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct SizeI : IEquatable<SizeI>
	{
		public int Width;
		public int Height;

		public SizeI(int width, int height)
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

		public bool Equals(SizeI v)
		{
			return Width.Equals(v.Width) && Height.Equals(v.Height);
		}

		public static bool operator ==(SizeI v0, SizeI v1)
		{
			return v0.Width == v1.Width && v0.Height == v1.Height;
		}

		public static bool operator !=(SizeI v0, SizeI v1)
		{
			return v0.Width != v1.Width || v0.Height != v1.Height;
		}
	}
}
