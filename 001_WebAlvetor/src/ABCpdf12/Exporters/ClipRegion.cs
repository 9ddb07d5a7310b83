using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Represents a clipping region.
	/// </summary>
	internal sealed class ClipRegion
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _evenOdd;

		/// <summary>
		/// Gets the clipping path fill policy.
		/// </summary>
		[DefaultValue(true)]
		public bool EvenOdd
		{
			get
			{
				return _evenOdd;
			}
			private set
			{
				_evenOdd = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ClipRegion.PointType[] _pointTypes;

		/// <summary>
		/// Gets the clipping path point types.
		/// </summary>
		public ClipRegion.PointType[] PointTypes
		{
			get
			{
				return _pointTypes;
			}
		}

		private void SetPointTypes(ClipRegion.PointType[] pointTypes)
		{
			_pointTypes = pointTypes;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PointF[] _points;

		/// <summary>
		/// Gets the clipping path points.
		/// </summary>
		public PointF[] Points
		{
			get
			{
				return _points;
			}
		}

		private void SetPoints(PointF[] points)
		{
			_points = points;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect _bounds;

		/// <summary>
		/// Gets the bounding rectangle of the clipping path.
		/// </summary>
		public XRect Bounds
		{
			get
			{
				return _bounds;
			}
		}

		private void SetBounds(XRect bounds)
		{
			_bounds = bounds;
		}

		/// <summary>
		/// Indicates the kind of point types.
		/// </summary>
		[Flags]
		public enum PointType : byte
		{
			/// <summary>
			/// PointType start.
			/// </summary>
			Start = 0,
			/// <summary>
			/// PointType line.
			/// </summary>
			Line = 1,
			/// <summary>
			/// PointType bezier.
			/// </summary>
			Bezier = 3,
			/// <summary>
			/// PointType closed.
			/// </summary>
			Closed = 128
		}

		internal ClipRegion(bool evenOdd, ClipRegion.PointType[] pointTypes, System.Drawing.PointF[] points, XRect bbox)
		{
			EvenOdd = evenOdd;
			SetPointTypes(pointTypes);
			SetPoints(points);
			SetBounds(bbox);
		}
	}
} 
