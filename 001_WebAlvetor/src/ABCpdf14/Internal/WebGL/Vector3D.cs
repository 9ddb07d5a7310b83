using System;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A point or direction of a 3D mesh (vertices, normals and tangents).
	/// </summary>
	internal struct Vector3D
	{
		public double X, Y, Z;

		public Vector3D(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		/// <summary>
		/// The point (x, y) mapped through the 2D transform, at depth z.
		/// </summary>
		public Vector3D(double x, double y, double z, MatrixD transform)
		{
			PointD pt = transform.TransformPoint(new PointD(x, y));
			X = pt.X;
			Y = pt.Y;
			Z = z;
		}

		public double Length { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }

		public static Vector3D Subtract(in Vector3D a, in Vector3D b)
		{
			return new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}

		public static Vector3D Cross(in Vector3D a, in Vector3D b)
		{
			return new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
		}

		/// <summary>
		/// Scales to unit length; a zero vector stays zero.
		/// </summary>
		public void Normalize()
		{
			double length = Length;
			if (length > 0.0)
			{
				X /= length;
				Y /= length;
				Z /= length;
			}
		}

		/// <summary>
		/// The smallest rectangle holding all the points.
		/// </summary>
		public static RectD BoundingBoxFromPoints(PointD[] points)
		{
			double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
			foreach (PointD pt in points)
			{
				minX = Math.Min(minX, pt.X);
				minY = Math.Min(minY, pt.Y);
				maxX = Math.Max(maxX, pt.X);
				maxY = Math.Max(maxY, pt.Y);
			}
			return new RectD(minX, minY, maxX - minX, maxY - minY);
		}
	}

	/// <summary>
	/// A colour of a mesh or material, its components from 0 to 1; null where there is none.
	/// </summary>
	internal sealed class VertexColor
	{
		public double R, G, B, A;

		public VertexColor(double r, double g, double b, double a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public VertexColor(VertexColor color) : this(color.R, color.G, color.B, color.A)
		{
		}

		public VertexColor(Argb color) : this(color.R / 255.0, color.G / 255.0, color.B / 255.0, color.A / 255.0)
		{
		}

		public bool IsSameColor(VertexColor color)
		{
			return color != null && R == color.R && G == color.G && B == color.B && A == color.A;
		}
	}
}
