using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Holds path data.
	/// </summary>
	internal sealed class PathObject : ILayoutContent
	{
		/// <summary>
		/// Fill and Stroke are set per path and may be null; FillPattern and StrokePattern check
		/// for that before reading the pattern.
		/// </summary>
		private BrushInfo _fill;
		private BrushInfo _stroke;
		private BlendInfo _blendInfo;
		private StrokeInfo _strokeInfo;

		/// <summary>
		/// The handle belongs to native code and is passed back unchanged to the tessellate
		/// procedure; this class never frees it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr _handle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr _tessellateProcPtr;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TessellateProc _tessellateProc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private OperationFlags _operationFlags;
		private SerializableString _layoutID;

		/// <summary>
		/// All values are stored as given, with no copying or validation, so the caller keeps the
		/// arrays and objects shared with this instance.
		/// </summary>
		internal PathObject(IntPtr handle, IntPtr tessellateProc, BlendInfo blendInfo, OperationFlags flags, BrushInfo fill, StrokeInfo strokeInfo, BrushInfo stroke, SerializableString layoutID)
		{
			_handle = handle;
			_tessellateProcPtr = tessellateProc;
			_tessellateProc = null;
			SetBlendInfo(blendInfo);
			_operationFlags = flags;
			SetFill(fill);
			SetStrokeInfo(strokeInfo);
			SetStroke(stroke);
			SetLayoutID(layoutID);
		}

		/// <summary>
		/// See <see cref="ILayoutContent.AddToLayout"/>.
		/// </summary>
		/// <param name="layout">
		/// The layout ID.
		/// </param>
		/// <returns>
		/// true if handled; false otherwise.
		/// </returns>
		public bool AddToLayout(string layout)
		{
			// The layout ID object is updated in place rather than replaced, so anything already
			// holding it sees the new value. It throws if no layout ID was supplied at
			// construction.
			GetLayoutID().Set(layout);
			return true;
		}

		/// <summary>
		/// Generates a tessellation based on the PDF operators used to create
		/// the path.
		/// </summary>
		/// <param name="type">
		/// The geometry type.
		/// </param>
		/// <param name="flags">
		/// Flags to indicate handling required.
		/// </param>
		/// <param name="segments">
		/// The minimum number of segments to use when resolving curves.
		/// </param>
		/// <returns>
		/// See <see cref="PathTessellation"/>.
		/// </returns>
		public PathTessellation MakeTessellation(GeometryType type, TessellationFlags flags, int segments = 0)
		{
			// A segments value of zero or less is stored as zero by TessellationSettings.
			return GenerateTessellation(new TessellationSettings(type, flags, segments));
		}

		/// <summary>
		/// Generates a tessellation based on the PDF operators used to create
		/// the path.
		/// </summary>
		/// <param name="settings">
		/// Tessellation settings.
		/// </param>
		/// <returns>
		/// See <see cref="PathTessellation"/>.
		/// </returns>
		internal PathTessellation GenerateTessellation(TessellationSettings settings)
		{
			// The native function pointer is wrapped as a delegate only on first use and then
			// cached in the field.
			if (_tessellateProc == null)
				_tessellateProc = (TessellateProc)SafeUtils.Marshal_GetDelegateForFunctionPointer(_tessellateProcPtr, typeof(TessellateProc));

			IntPtr pBuf;
			int length;
			// Settings go by reference to match the native signature; the native side returns a
			// buffer pointer and its length in bytes.
			_tessellateProc(_handle, ref settings, out pBuf, out length);

			// The buffer is read into managed arrays here; this method does not release it.
			MessageReader reader = new MessageReader(pBuf, length);
			return reader.ReadGeometryInfo();
		}


		/// <summary>
		/// Gets a value indicating whether the path caused a fill.
		/// </summary>
		public bool IsFill
		{
			// Both tests compare the masked value to the flag itself, so a path can report fill
			// and stroke together.
			get { return (_operationFlags & OperationFlags.Fill) == OperationFlags.Fill; }
		}

		/// <summary>
		/// Gets a value indicating whether the path caused a stroke.
		/// </summary>
		public bool IsStroke
		{
			get { return (_operationFlags & OperationFlags.Stroke) == OperationFlags.Stroke; }
		}

		/// <summary>
		/// Gets the brush used for fills.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal BrushInfo Fill
		{
			get { return _fill; }
		}
		private void SetFill(BrushInfo value) { _fill = value; }

		/// <summary>
		/// Gets the brush used for strokes.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal BrushInfo Stroke
		{
			get { return _stroke; }
		}
		private void SetStroke(BrushInfo value) { _stroke = value; }

		/// <summary>
		/// Gets the fill pattern.
		/// </summary>
		public PatternBitmap FillPattern
		{
			get { return Fill == null ? null : Fill.Pattern; }
		}

		/// <summary>
		/// Gets the stroke pattern.
		/// </summary>
		public PatternBitmap StrokePattern
		{
			get { return Stroke == null ? null : Stroke.Pattern; }
		}

		/// <summary>
		/// Gets the blend information, or null.
		/// </summary>
		public BlendInfo BlendInfo
		{
			get { return _blendInfo; }
		}
		private void SetBlendInfo(BlendInfo value) { _blendInfo = value; }

		/// <summary>
		/// With no blend information the path is fully opaque: alpha 1.0 and soft mask ID -1.
		/// </summary>
		internal double Alpha
		{
			get { return BlendInfo == null ? 1.0 : BlendInfo.Alpha; }
		}

		internal int SoftMaskID
		{
			get { return BlendInfo == null ? -1 : BlendInfo.SoftMaskID; }
		}

		internal StrokeInfo StrokeInfo
		{
			get { return _strokeInfo; }
		}
		private void SetStrokeInfo(StrokeInfo value) { _strokeInfo = value; }

		/// <summary>
		/// Gets the line matrix.
		/// </summary>
		public XTransform LineMatrix
		{
			// The stroke properties read StrokeInfo directly, so they throw if the path was built
			// with null stroke information.
			get { return StrokeInfo.LineMatrix; }
		}

		/// <summary>
		/// Gets the line width.
		/// </summary>
		public double LineWidth
		{
			get { return StrokeInfo.LineWidth; }
		}

		/// <summary>
		/// Gets the miter limit.
		/// </summary>
		public double MiterLimit
		{
			get { return StrokeInfo.MiterLimit; }
		}

		/// <summary>
		/// Gets the line cap style.
		/// </summary>
		public LineCapType LineCap
		{
			get { return StrokeInfo.LineCap; }
		}

		/// <summary>
		/// Gets the line join style.
		/// </summary>
		public LineJoinType LineJoin
		{
			get { return StrokeInfo.LineJoin; }
		}

		/// <summary>
		/// Gets the stroke dash array.
		/// </summary>
		public double[] DashArray
		{
			get { return StrokeInfo.DashArray; }
		}

		/// <summary>
		/// Gets the stroke dash phase.
		/// </summary>
		public double DashPhase
		{
			get { return StrokeInfo.DashPhase; }
		}

		/// <summary>
		/// Gets the flatness (0-100).
		/// </summary>
		public double Flatness
		{
			get { return StrokeInfo.Flatness; }
		}

		/// <summary>
		/// Gets the smoothness (0-1).
		/// </summary>
		public double Smoothness
		{
			get { return StrokeInfo.Smoothness; }
		}

		/// <summary>
		/// Gets the layout ID associated with this item (if any).
		/// </summary>
		private SerializableString GetLayoutID() { return _layoutID; }
		private void SetLayoutID(SerializableString value) { _layoutID = value; }

		/// <summary>
		/// Describes the geometry.
		/// </summary>
		public enum GeometryType : byte
		{
			/// <summary>
			/// No geometry.
			/// </summary>
			None,
			/// <summary>
			/// Points.
			/// </summary>
			Points,
			/// <summary>
			/// Lines.
			/// </summary>
			Lines,
			/// <summary>
			/// Triangles.
			/// </summary>
			Triangles
		}

		/// <summary>
		/// Describes the line cap style for stroke operations.
		/// </summary>
		public enum LineCapType : byte
		{
			/// <summary>
			/// End of the stroke at the precise end coordinates.
			/// </summary>
			Butt,

			/// <summary>
			/// End of the stroke surrounded by a half disk of diameter equal to the nominal width of the stroke.
			/// </summary>
			Round,

			/// <summary>
			/// End of the stroke surrounded by a square of side equal to the nominal width of the stroke.
			/// </summary>
			Square
		}

		/// <summary>
		/// Describes the line join style for stroke operations.
		/// </summary>
		public enum LineJoinType : byte
		{
			/// <summary>
			/// Shapes formed by extending the outer strokes to meet at a point, limited to 10x the nominal width of the stroke.
			/// </summary>
			Miter,

			/// <summary>
			/// Shapes formed by rounding the corners at a radius half the nominal width of the stroke.
			/// </summary>
			Round,

			/// <summary>
			/// Shapes formed by removing the inside stroke, and then connecting the ends with a triangle.
			/// </summary>
			Bevel
		}

		/// <summary>
		/// Describes the flags for an individual operation. 
		/// </summary>
		[Flags]
		public enum OperationFlags : byte
		{
			/// <summary>
			/// No flags are set.
			/// </summary>
			None,

			/// <summary>
			/// Resulted in a fill.
			/// </summary>
			Fill,

			/// <summary>
			/// Resulted in a stroke.
			/// </summary>
			Stroke
		}

		/// <summary>
		/// Describes flags for the tessellation process.
		/// </summary>
		[Flags]
		public enum TessellationFlags : byte
		{
			/// <summary>
			/// No flags.
			/// </summary>
			None = 0,

			/// <summary>
			/// Triangulates solid paths.
			/// </summary>
			Tesselate = 1,

			/// <summary>
			/// Resolves line joins and caps (implies Resolve Beziers).
			/// </summary>
			ResolveStrokes = 2,

			/// <summary>
			/// Resolves bezier segments into line segments.
			/// </summary>
			ResolveBeziers = 4,

			/// <summary>
			/// Checks cached vertex flag values before performing additional
			/// processing, reusing geometry data where a flag is present.
			/// </summary>
			UseVertexFlags = 8,

			/// <summary>
			/// All flags.
			/// </summary>
			All = 0xFF
		}

		/// <summary>
		/// Describes tessellation settings.
		/// </summary>
		internal struct TessellationSettings
		{
			/// <summary>
			/// The field order and types form the layout passed to native code; reordering or
			/// resizing them changes what the native side reads.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private GeometryType _type;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private TessellationFlags _flags;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _segments;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="type">
			/// The geometry type to generate.
			/// </param>
			/// <param name="flags">
			/// Flags.
			/// </param>
			/// <param name="segments">
			/// The minimum number of line segments.
			/// </param>
			public TessellationSettings(GeometryType type, TessellationFlags flags, int segments = 0)
			{
				// Fields are assigned before the property setters run because a struct constructor
				// must assign every field before calling instance members.
				_type = default(GeometryType);
				_flags = default(TessellationFlags);
				_segments = 0;
				Type = type;
				Flags = flags;
				// Negative segment counts are clamped to zero, so the native side never sees a
				// negative minimum.
				Segments = segments > 0 ? segments : 0;
			}

			/// <summary>
			/// Gets or set the geometry type to generate.
			/// </summary>
			public GeometryType Type
			{
				readonly get { return _type; }
				set { _type = value; }
			}

			/// <summary>
			/// Gets or set flags.
			/// </summary>
			public TessellationFlags Flags
			{
				readonly get { return _flags; }
				set { _flags = value; }
			}

			/// <summary>
			/// Gets or set the minimum number of line segments.
			/// </summary>
			public int Segments
			{
				readonly get { return _segments; }
				set { _segments = value; }
			}
		}

		/// <summary>
		/// The delegate signature must match the native export exactly, including its calling
		/// convention and by-reference settings.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Winapi)]
		private delegate void TessellateProc(IntPtr path, [In] ref TessellationSettings settings, out IntPtr buffer, out int length);
	}
}
