/*
 * Small drawing value types with no links between them except the shared dash and region state
 * noted here. PenV gives its fixed dash styles arrays that are built lazily in a caller-owned
 * SharedCacheV, so every pen using one cache receives the same array instances. PointLine tests
 * whether segments cross a ray. RegionObj and RegionRef let several holders share one region's
 * data through a one-element int array that counts the holders; a holder leaves that group before
 * it may change the data.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	/// <summary>
	/// Tracks the one IPath this object is attached to; Set detaches from the old path first, while
	/// Move only swaps the reference without telling the old path.
	/// </summary>
	internal sealed class PathValueId
	{
		private IPath currentPath;

		public PathValueId()
		{
		}

		public IPath Path
		{
			get
			{
				return currentPath;
			}
		}

		/// <summary>
		/// The clone starts empty, and its path, if any, is supplied by the current path's
		/// CopyValue, not assigned here.
		/// </summary>
		public PathValueId Clone()
		{
			PathValueId pathValueId = new PathValueId();
			if (currentPath != null)
			{
				currentPath.CopyValue(pathValueId);
			}
			return pathValueId;
		}

		public void Clear()
		{
			if (currentPath != null)
			{
				currentPath.Detach(this);
				currentPath = null;
			}
		}

		public void Set(IPath path)
		{
			if (currentPath != null)
			{
				currentPath.Detach(this);
			}
			currentPath = path;
		}

		internal void Move(IPath path)
		{
			currentPath = path;
		}
	}

	internal struct PdfLineCaps
	{
		public PdfLineCap Start;

		public PdfLineCap End;

		public PdfLineCaps(PdfLineCap start, PdfLineCap end)
		{
			Start = start;
			End = end;
		}
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct PenV
	{
		public BrushV Brush;

		public MatrixV Transform;

		public double Width;

		public LineCapT StartCap;

		public LineCapT EndCap;

		public CustomLineCapV CustomStartCap;

		public CustomLineCapV CustomEndCap;

		public LineJoinT LineJoin;

		public double MiterLimit;

		public DashStyleT DashStyle;

		public DashCapT DashCap;

		public double DashOffset;

		public double[] DashPattern;

		/// <summary>
		/// Resets only the transform, width and miter limit; every other field keeps whatever it
		/// held.
		/// </summary>
		public void Init(double width)
		{
			Transform.Init();
			Width = width;
			MiterLimit = 10.0;
		}

		public bool IsVisible(IColorSystem csystem)
		{
			return Brush.IsVisible(csystem);
		}

		/// <summary>
		/// A plain struct copy of PenV still refers to the source's brush and dash array, so both
		/// are reassigned through their copy helpers.
		/// </summary>
		public void NewCopy()
		{
			Brush = Brush.Clone();
			if (DashPattern != null)
			{
				ListUtil.NewArray<double>(ref DashPattern);
			}
		}

		public void SetMiterLimit(double v)
		{
			// Values below 1 become 1, and so does NaN because the comparison fails; for example
			// 0.5 gives 1.0.
			MiterLimit = v >= 1.0 ? v : 1.0;
		}

		public void SetDashStyle(DashStyleT v)
		{
			if (v == DashStyle)
			{
				return;
			}
			if (v != DashStyleT.Custom)
			{
				DashPattern = null;
			}
			else if (DashPattern == null)
			{
				// DashStyle still holds the old style here, so NewDashPattern turns the preset
				// being left into the new custom pattern; this is why DashStyle is assigned only
				// afterwards.
				DashPattern = DashStyle == DashStyleT.Solid ? new double[0] : NewDashPattern();
			}
			DashStyle = v;
		}

		/// <summary>
		/// An explicit DashPattern always wins; a Custom style without one, Solid, or any other
		/// style returns null.
		/// </summary>
		public double[] GetDashPattern(ref PenV.SharedCacheV cache)
		{
			if (DashPattern != null)
			{
				return DashPattern;
			}
			double[] pattern;
			switch (DashStyle)
			{
				case DashStyleT.Custom:
					return DashPattern;
				case DashStyleT.Dash:
					if (cache.DashPattern == null)
					{
						pattern = new double[] { 3.0, 1.0 };
						// The barrier orders the writes of the array's elements before its
						// publication in the cache, so another thread that reads the field sees a
						// filled array; if two threads race, one array replaces the other, and
						// both hold the same values.
						Thread.MemoryBarrier();
						cache.DashPattern = pattern;
					}
					return cache.DashPattern;
				case DashStyleT.Dot:
					if (cache.DotPattern == null)
					{
						pattern = new double[] { 1.0, 1.0 };
						Thread.MemoryBarrier();
						cache.DotPattern = pattern;
					}
					return cache.DotPattern;
				case DashStyleT.DashDot:
					if (cache.DashDotPattern == null)
					{
						pattern = new double[] { 3.0, 1.0, 1.0, 1.0 };
						Thread.MemoryBarrier();
						cache.DashDotPattern = pattern;
					}
					return cache.DashDotPattern;
				case DashStyleT.DashDotDot:
					if (cache.DashDotDotPattern == null)
					{
						pattern = new double[] { 3.0, 1.0, 1.0, 1.0, 1.0, 1.0 };
						Thread.MemoryBarrier();
						cache.DashDotDotPattern = pattern;
					}
					return cache.DashDotDotPattern;
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns a fresh array on each call, unlike GetDashPattern; Solid has no pattern and
		/// throws.
		/// </summary>
		public double[] NewDashPattern()
		{
			switch (DashStyle)
			{
				case DashStyleT.Solid:
					throw new ArgumentException();
				case DashStyleT.Dash:
					return new double[] { 3.0, 1.0 };
				case DashStyleT.Dot:
					return new double[] { 1.0, 1.0 };
				case DashStyleT.DashDot:
					return new double[] { 3.0, 1.0, 1.0, 1.0 };
				case DashStyleT.DashDotDot:
					return new double[] { 3.0, 1.0, 1.0, 1.0, 1.0, 1.0 };
				case DashStyleT.Custom:
					return ListUtil.NewArray<double>(DashPattern);
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		public void SetDashPattern(double[] v)
		{
			if (v.Length == 0)
			{
				throw new ArgumentException();
			}
			// Every entry must pass GdipMath.IsPositive, or an ArgumentException is thrown and the
			// pen is unchanged.
			for (int i = 0; i < v.Length; i++)
			{
				if (!GdipMath.IsPositive(v[i]))
				{
					throw new ArgumentException();
				}
			}
			DashStyle = DashStyleT.Custom;
			// The caller's array is stored as given, so later edits to it change this pen's
			// pattern.
			DashPattern = v;
		}

		/// <summary>
		/// One array slot per fixed dash style, filled on first use by GetDashPattern.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct SharedCacheV
		{
			public double[] DashPattern;

			public double[] DotPattern;

			public double[] DashDotPattern;

			public double[] DashDotDotPattern;
		}
	}

	/// <summary>
	/// A ray from a point at a given angle: (VecX, VecY) is its unit direction, VecV is the point's
	/// projection on it, and NormV is the point's projection on the normal (NormX, NormY).
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct PointLine
	{
		public double VecX;

		public double VecY;

		public double VecV;

		public double NormV;

		public PointLine(PointV pt, double angle)
		{
			VecX = Math.Cos(angle);
			VecY = Math.Sin(angle);
			VecV = pt.X * VecX + pt.Y * VecY;
			NormV = pt.Y * VecX - pt.X * VecY;
		}

		public double NormX
		{
			get
			{
				return -VecY;
			}
		}

		public double NormY
		{
			get
			{
				return VecX;
			}
		}

		/// <summary>
		/// Returns 1 when the segment passes from the positive side of the line to the negative
		/// side, -1 for the reverse, and 0 when it touches or misses the line or meets it at or
		/// behind the ray's start. Example with pt (0,0), angle 0 and segment (2,1) to (4,-1):
		/// d0=1, d1=-1, direction 1, position (2*1+4*1)/2=3 &gt; 0, result 1.
		/// </summary>
		public int CrossesLine(PointV pt0, PointV pt1)
		{
			double distance0 = pt0.X * NormX + pt0.Y * NormY - NormV;
			if (distance0 == 0.0)
			{
				return 0;
			}
			double distance1 = pt1.X * NormX + pt1.Y * NormY - NormV;
			int direction = 0;
			if (distance0 > 0.0)
			{
				if (!(distance1 < 0.0))
				{
					return 0;
				}
				direction = 1;
				distance1 = -distance1;
			}
			else if (distance0 < 0.0)
			{
				if (!(distance1 > 0.0))
				{
					return 0;
				}
				direction = -1;
				distance0 = -distance0;
			}
			else
			{
				// Reached only when distance0 is NaN.
				return 0;
			}
			double position = 0.0;
			// When one endpoint lies almost on the line compared with the other, that endpoint's
			// projection is used directly instead of the weighted average.
			if (ExMath.DoubleIsZeroRelativeToOne(distance0 / distance1))
			{
				position = pt0.X * VecX + pt0.Y * VecY;
			}
			else if (ExMath.DoubleIsZeroRelativeToOne(distance1 / distance0))
			{
				position = pt1.X * VecX + pt1.Y * VecY;
			}
			else
			{
				// Both distances are positive here, so each endpoint's projection is weighted by
				// the other's distance, which yields where the segment meets the line.
				position = ((pt0.X * VecX + pt0.Y * VecY) * distance1 + (pt1.X * VecX + pt1.Y * VecY) * distance0) / (distance0 + distance1);
			}
			if (!(position > VecV))
			{
				return 0;
			}
			return direction;
		}
	}

	[StructLayout(LayoutKind.Auto)]
	[DebuggerDisplay("{X}, {Y}")]
	internal struct PointVInt
	{
		public int X;

		public int Y;

		public PointVInt(int x, int y)
		{
			X = x;
			Y = y;
		}
	}

	[StructLayout(LayoutKind.Auto)]
	[DebuggerDisplay("{X}, {Y}, {Width}, {Height}")]
	internal struct RectVInt
	{
		public int X;

		public int Y;

		public int Width;

		public int Height;

		public RectVInt(int x, int y, int width, int height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
	}

	/// <summary>
	/// Counts its holders, starting at 1; when the count drops to zero the region data leaves its
	/// sharing group.
	/// </summary>
	internal sealed class RegionObj : RegionV.ICopiesOnChange
	{
		public RegionRef Ref;

		private int refCount;

		public RegionObj(out RegionV.Cache cache)
		{
			cache = default(RegionV.Cache);
			Ref.Init(ref cache);
			refCount = 1;
		}

		public RegionObj(out RegionV.Cache cache, RectV rect)
		{
			cache = default(RegionV.Cache);
			Ref.Init(ref cache, rect);
			refCount = 1;
		}

		public RegionObj(out RegionV.Cache cache, [In] ref GraphicsPathV path)
		{
			cache = default(RegionV.Cache);
			Ref.Init(ref cache, ref path);
			refCount = 1;
		}

		public bool Shared
		{
			get
			{
				return refCount > 1;
			}
		}

		public void IncRef()
		{
			Interlocked.Increment(ref refCount);
		}

		public void DecRef()
		{
			if (Interlocked.Decrement(ref refCount) <= 0)
			{
				Ref.Unshare();
			}
		}

		/// <summary>
		/// Returns itself only while the data is shared, so a copy-on-change hook runs OnCopy just
		/// when unsharing is needed.
		/// </summary>
		public RegionV.ICopiesOnChange CopiesOnChange
		{
			get
			{
				if (!Ref.Shared)
				{
					return null;
				}
				return this;
			}
		}

		void RegionV.ICopiesOnChange.OnCopy()
		{
			Ref.Unshare();
		}
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct RegionRef
	{
		public RegionV V;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int[] shareCount;

		public void Init(ref RegionV.Cache cache)
		{
			V.Init(ref cache);
		}

		public void Init(ref RegionV.Cache cache, RectV rect)
		{
			V.Init(ref cache, in rect);
		}

		public void Init(ref RegionV.Cache cache, [In] ref GraphicsPathV path)
		{
			V.Init(ref cache, ref path);
		}

		public bool Shared
		{
			get
			{
				return shareCount != null && shareCount[0] > 1;
			}
		}

		public void Set(ref RegionV.Cache cache, ref RegionRef v, [In] ref RegionV.Cache vCache)
		{
			if (Share(ref v))
			{
				// The region is copied only when Share reports that a copy is needed.
				V.Set(ref cache, ref v.V, ref vCache);
			}
		}

		public bool Share(ref RegionRef v)
		{
			if (shareCount != null)
			{
				if (shareCount == v.shareCount)
				{
					return true;
				}
				Unshare();
			}
			// A region without references is copied by value, so no group is formed.
			if (!v.V.ContainsRef)
			{
				return true;
			}
			if (v.shareCount != null)
			{
				Interlocked.Increment(ref v.shareCount[0]);
			}
			else
			{
				v.shareCount = new int[] { 2 };
				// This holds only when this and v are the same storage, because then assigning
				// v.shareCount has also set ours; the count is set back to 1 and false is returned
				// so Set does not copy a region onto itself.
				if (shareCount == v.shareCount)
				{
					shareCount[0] = 1;
					return false;
				}
			}
			shareCount = v.shareCount;
			return true;
		}

		public void Unshare()
		{
			if (!Shared)
			{
				return;
			}
			// If the decrement leaves zero or less, it is undone and the group is kept; otherwise
			// this holder leaves the group.
			if (Interlocked.Decrement(ref shareCount[0]) <= 0)
			{
				Interlocked.Increment(ref shareCount[0]);
				return;
			}
			shareCount = null;
		}
	}
}
