using System;
using System.Diagnostics;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Stores geometry data on behalf of a <see cref="PathObject"/>.
	/// </summary>
	internal sealed class PathTessellation : IDisposable
	{
		/// <summary>
		/// Vertices, indices and flags are arrays returned as stored, so callers who change them
		/// change this tessellation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PathObject.GeometryType _type;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PointF[] _vertices;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int[] _indices;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect _bounds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _evenOdd;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] _flags;

		/// <summary>
		/// Values come from the message reader and are stored without checks; any array may be
		/// null.
		/// </summary>
		internal PathTessellation(PathObject.GeometryType type, PointF[] vertices, int[] indices, XRect bounds, bool evenodd, byte[] flags)
		{
			SetType(type);
			SetVertices(vertices);
			SetIndices(indices);
			SetBounds(bounds);
			SetEvenOdd(evenodd);
			SetFlags(flags);
		}

		/// <summary>
		/// See <see cref="IDisposable.Dispose"/>.
		/// </summary>
		public void Dispose()
		{
			// Only the bounds are disposed; the arrays are left to the garbage collector.
			if(Bounds != null)
				Bounds.Dispose();
		}

		/// <summary>
		/// Gets the geometry type.
		/// </summary>
		public PathObject.GeometryType Type
		{
			get { return _type; }
		}
		private void SetType(PathObject.GeometryType value) { _type = value; }

		/// <summary>
		/// Gets the requested vertices, or null.
		/// </summary>
		public PointF[] Vertices
		{
			get { return _vertices; }
		}
		private void SetVertices(PointF[] value) { _vertices = value; }

		/// <summary>
		/// Gets the indices of the requested vertices, or null.
		/// </summary>
		public int[] Indices
		{
			get { return _indices; }
		}
		private void SetIndices(int[] value) { _indices = value; }

		/// <summary>
		/// Gets the bounds of the tessellation.
		/// </summary>
		public XRect Bounds
		{
			get { return _bounds; }
		}
		private void SetBounds(XRect value) { _bounds = value; }

		/// <summary>
		/// Gets a value indicating whether the path was evenodd (or nonzero).
		/// </summary>
		public bool EvenOdd
		{
			get { return _evenOdd; }
		}
		private void SetEvenOdd(bool value) { _evenOdd = value; }

		/// <summary>
		/// Gets the path flags (or a null value).
		/// </summary>
		public byte[] Flags
		{
			get { return _flags; }
		}
		private void SetFlags(byte[] value) { _flags = value; }
	}
}
