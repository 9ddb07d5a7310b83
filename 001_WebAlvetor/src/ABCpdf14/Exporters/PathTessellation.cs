/*
 * Holds the result of tessellating a path: its geometry type, vertex positions, an index array,
 * bounding rectangle, even-odd flag and a byte flag array. Every value comes in through the
 * constructor and is read-only from outside. Dispose releases only Bounds, since the rest are
 * managed arrays.
 */
using System;
using System.Diagnostics;
using System.Runtime.Versioning;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class PathTessellation : IDisposable
	{
		//Constructors
		internal PathTessellation(PathObject.GeometryType type, PointF[] vertices, int[] indices, XRect bounds, bool evenOdd, byte[] flags)
		{
			Type = type;
			Vertices = vertices;
			Indices = indices;
			Bounds = bounds;
			EvenOdd = evenOdd;
			Flags = flags;
		}
		//IDisposable
		public void Dispose()
		{
			// A null Bounds is allowed and simply skipped.
			if (Bounds != null)
			{
				Bounds.Dispose();
			}
		}
		
		// Public properties
		public PathObject.GeometryType Type
		{
			get
			{
				return type;
			}
			private set
			{
				type = value;
			}
		}
		public PointF[] Vertices
		{
			get
			{
				return vertices;
			}
			private set
			{
				vertices = value;
			}
		}

		public int[] Indices
		{
			get
			{
				return indices;
			}
			private set
			{
				indices = value;
			}
		}

		public XRect Bounds
		{
			get
			{
				return bounds;
			}
			private set
			{
				bounds = value;
			}
		}

		public bool EvenOdd
		{
			get
			{
				return evenOdd;
			}
			private set
			{
				evenOdd = value;
			}
		}

		public byte[] Flags
		{
			get
			{
				return flags;
			}
			private set
			{
				flags = value;
			}
		}

		//Private variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PathObject.GeometryType type;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PointF[] vertices;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int[] indices;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect bounds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool evenOdd;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] flags;
	}
}
